/*
 * Fills one guild member row from a party_member_t with the name, level, position title and icon,
 * and keeps the player id on the component for other code to read.
 */
using UnityEngine;

public class GuildMan : MonoBehaviour
{
    public UILabel Identity;
    public UILabel Level;
    public UILabel Name;
    public UITexture Head;

    /// <summary>
    /// This property is write-only: it maps the position byte to a title, and any value other than
    /// Boss or Second clears the label.
    /// </summary>
    public byte IdentityInt
    {
        set
        {
            switch ((PartyPosition)value)
            {
                case PartyPosition.Boss:
                    Identity.text = "会长";
                    break;
                case PartyPosition.Second:
                    Identity.text = "副会长";
                    break;
                default:
                    Identity.text = string.Empty;
                    break;
            }
        }
    }

    internal uint playerID;

    public virtual void Init(party_member_t member)
    {
        Name.text = member.name;
        Level.text = member.level.ToString();
        IdentityInt = member.position;
        // The member icon is loaded through the item texture loader, keyed by the icon number.
        Head.mainTexture =ResourceManager.GetItemTexture( member.icon.ToString());
        playerID = member.playerId;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
