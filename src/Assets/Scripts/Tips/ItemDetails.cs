/*
 * Shows a tooltip above a pressed icon, filled from a BagItem, a HeroHeadItem or a Sett_Item.
 * Layout is built bottom-up. The details text sets the height of its background, the header block
 * (icon, name, requirement) sits 5 units above that background, and the frame height is the
 * header's y plus the icon height plus a margin. SetDetails also shifts the tooltip down so its
 * top stays at or below y 320.
 */
using UnityEngine;

public class ItemDetails : MonoBehaviour
{
	/// <summary>
	/// Gap between the icon and the tooltip, and padding added under the details text.
	/// </summary>
	private const int spacing = 10;

	public UISprite ItemDetails_spr;

	public Transform AboutHead;
	public UITexture Head_Detail;
	public UILabel Name_Detail;
	public UILabel SomeNeed_Detail;    

	public UISprite DetailsLabel_Bg;
	public UILabel DetailsLabel;

	public UILabel haveNum;
	public UILabel SellMoney;
	public Transform GoldIcon;

	public UISprite Border;

	/// <summary>
	/// With isShow false the tooltip is only hidden and its contents are left as they were.
	/// </summary>
	public void SetDetails(CtrlEventAcceptor acceptor, bool isShow)
	{
		NGUITools.SetActive (gameObject, isShow);
		if(isShow) 
		{
			BagItem item = acceptor.GetComponent<BagItem>();
			// Any acceptor without a BagItem is read as a hero head.
			if (item == null)
			{
				HeroHeadItem HeroItem = acceptor.GetComponent<HeroHeadItem>();
				// Sums the local positions of the acceptor and three ancestors to place the
				// tooltip, then raises it by spacing plus half the icon height. For example, an
				// 80-high icon gives an upward offset of 10 + 40 = 50.
				transform.localPosition = acceptor.transform.localPosition + acceptor.transform.parent.localPosition + acceptor.transform.parent.parent.localPosition + acceptor.transform.parent.parent.parent.localPosition + Vector3.up * (spacing + HeroItem.hero_head.height / 2);
				
				// Hero tooltips show no count or price, and the gold icon is hidden.
				haveNum.text = string.Empty;
				SellMoney.text = string.Empty;
				
				DetailsLabel.text = HeroItem.itemDetails;
				DetailsLabel_Bg.height = DetailsLabel.height + spacing;
				
				Head_Detail.mainTexture = HeroItem.hero_head.mainTexture;
				Name_Detail.text = HeroItem.itemName;
				SomeNeed_Detail.text = "Lv." + HeroItem.hero_lv.text;
				GoldIcon.gameObject.SetActive(false);
				
				// For example, a label 60 high gives a background of 70, so the header sits at the
				// background's y plus 75.
				AboutHead.localPosition = DetailsLabel_Bg.transform.localPosition + Vector3.up * (DetailsLabel_Bg.height + 5);
				
				// For example, a header at y 75 with a 64-high icon gives a frame of 75 + 64 + 20
				// = 159.
				ItemDetails_spr.height = (int)AboutHead.localPosition.y + Head_Detail.height + 20;
				
				// Clamps the top edge to 320. For example, y 200 with height 159 gives 359, which
				// is over 320, so y becomes 161.
				if (transform.localPosition.y + ItemDetails_spr.height > 320 )
				{
					transform.localPosition = new Vector3(transform.localPosition.x ,320 - ItemDetails_spr.height );
				}
				
				// Border is optional. Without it, the quality border and the BOSS tag below are
				// both skipped.
				if (Border == null)
					return;
				
				Border.atlas = HeroItem.hero_color.atlas;
				Border.spriteName = HeroItem.hero_color.spriteName;
				
				if(HeroItem.bossIcon.gameObject.activeSelf)
				{
					// Appends a tab and a BOSS tag tinted with an NGUI colour code.
					SomeNeed_Detail.text += "\t [c5683d]BOSS";
				}
			}
			else
			{
				transform.localPosition = acceptor.transform.localPosition + acceptor.transform.parent.localPosition + acceptor.transform.parent.parent.localPosition + acceptor.transform.parent.parent.parent.localPosition + Vector3.up * (spacing + acceptor.GetComponent<UISprite>().height / 2);
				
				SellMoney.text = item.SellMoney;
				haveNum.text = item.HaveNum;
				
				DetailsLabel.text = item.ItemDetails;
				DetailsLabel_Bg.height = DetailsLabel.height + spacing;
				
				Head_Detail.mainTexture = item.tex_item.mainTexture;
				Name_Detail.text = item.ItemName;
				SomeNeed_Detail.text = item.SomeNeed;
				GoldIcon.gameObject.SetActive(true);
		
				// Places the gold icon to the left of the price label, offset by the label's
				// width.
				GoldIcon.localPosition = SellMoney.transform.localPosition + Vector3.left * SellMoney.width;
				
				AboutHead.localPosition = DetailsLabel_Bg.transform.localPosition + Vector3.up * ( DetailsLabel_Bg.height + 5);
				
				ItemDetails_spr.height = (int)AboutHead.localPosition.y + Head_Detail.height + 20;
				
				if (transform.localPosition.y + ItemDetails_spr.height > 320 )
				{
					transform.localPosition = new Vector3(transform.localPosition.x ,320 - ItemDetails_spr.height );
				}
				
				if (Border == null)
					return;
				
				Border.atlas = item.item_color.atlas;
				Border.spriteName = item.item_color.spriteName;
			}
		}
	}

	/// <summary>
	/// Settlement variant: it sums only two levels of positions, uses a 10-unit bottom margin
	/// instead of 20, and does not clamp to 320.
	/// </summary>
	public void SetDetails_Sett(CtrlEventAcceptor acceptor, int flag, bool isShow)
	{
		NGUITools.SetActive(gameObject, isShow);
		if(isShow)
		{
			Sett_Item item = acceptor.GetComponent<Sett_Item>();
			transform.localPosition = acceptor.transform.localPosition + 
										acceptor.transform.parent.localPosition + 
										Vector3.up * (spacing + acceptor.GetComponent<UITexture>().height / 2);
			if(flag == 0)
			{
				// With flag 0 the tooltip is shifted right by half the frame's current width.
				transform.localPosition += Vector3.right * ItemDetails_spr.width / 2;
			}
			SellMoney.text = item.SellMoney;
			haveNum.text = item.HaveNum;
			
			DetailsLabel.text = item.ItemDetails;
			DetailsLabel_Bg.height = DetailsLabel.height + spacing;
			
			AboutHead.localPosition = DetailsLabel_Bg.transform.localPosition +
										Vector3.up * ( DetailsLabel_Bg.height + 5);
			Head_Detail.mainTexture = item.Head.mainTexture;
			Name_Detail.text = item.ItemName;
			SomeNeed_Detail.text = item.SomeNeed;
			
			ItemDetails_spr.height = (int)AboutHead.localPosition.y + Head_Detail.height + spacing;
			
			GoldIcon.localPosition = SellMoney.transform.localPosition + Vector3.left * SellMoney.width;
			
			if (Border == null)
				return;
			
			Border.atlas = item.Pinzhi.atlas;
			Border.spriteName = item.Pinzhi.spriteName;
		}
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
