/*
 * Shows one hire slot. Init() puts it in the empty state, where only Note is visible, and
 * Init(hire) fills it from a party_hire_t with elapsed time, hero head and a gold amount. The
 * IsHire setter always shows exactly one of ItemDetails and Note.
 */
using UnityEngine;

public class MyHireItem : MonoBehaviour {

	public UITexture Head;
	public GameObject ItemDetails;
	public UILabel GoldNum;
	public UILabel TimesLabel;
	public Transform Btn_Back;
	public GameObject Note;

	internal party_hire_t Hire;

	private bool isHire = false;
	internal bool IsHire {

		get{
			return isHire;
		}

		set{
			isHire = value;
			NGUITools.SetActive(this.ItemDetails, value);
			NGUITools.SetActive(this.Note, !value);
		}
	}

	public void Init()
	{
		IsHire = false;
		Hire = new party_hire_t();
		TimesLabel.text = string.Empty;
		Head.mainTexture = null;
		GoldNum.text = string.Empty;
	}

	public void Init(party_hire_t hire)
	{
		IsHire = true;
		Hire = hire;
		// sec holds the minutes part and min the whole hours of the elapsed seconds. For example,
		// 7500 s gives min 2 and sec 5, shown as 2小时5分钟.
		uint sec = (GameCenter.serverTime - hire.joinTime) % 3600 / 60;
		uint min = (GameCenter.serverTime - hire.joinTime) / 3600;
		TimesLabel.text = min + "小时" + sec + "分钟";
		Head.mainTexture = ResourceManager.GetHeroHeadTexture(hire.hero.heroId.ToString(), false);
		CHireCost chire = DataManager.GetHireCost(hire.hero.level);
		// sec + min * 60 is the total elapsed minutes, divided by 3 in integer math before
		// scaling. For 125 minutes that is 41 * chire.time, added to half of count * price.
		double num = hire.count * chire. price / 2.0 + ((sec + min * 60)/3) * chire.time;
		GoldNum.text = num.ToString();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
