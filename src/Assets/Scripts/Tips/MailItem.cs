/*
 * Fills one mail list row with its date, title and state sprites; the write-only State property
 * swaps the row and icon sprites.
 */
using UnityEngine;

public class MailItem : MonoBehaviour
{
	public UILabel Mail_Date;
	public UISprite Mail_Img;
	public UILabel Mail_Title;
	public UISprite MailItem_sprite;

	internal byte State
	{
		set
		{
			// A value of 1 selects the sprites "1" and "10"; any other byte selects "0" and "9".
			if (value == 1)
			{
				MailItem_sprite.spriteName = "1";
				Mail_Img.spriteName = "10";
			}
			else
			{
				MailItem_sprite.spriteName = "0";
				Mail_Img.spriteName = "9";
			}
		}
	}

	public void Init(string data, string title, byte state)
	{
		Mail_Date.text = data;
		Mail_Title.text = title;
		State = state;
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
