/*
 * Shows per-hero damage bars. Init finds the largest damage across both sides so every bar shares
 * one scale, fills the OurHero slots in dictionary order, and hides the unused slots.
 */
using UnityEngine;
using System.Collections.Generic;




public class FightDataPanel : MonoBehaviour {
	public Transform Btn_Quit;
	public DamageItem[] OurHero;
	public DamageItem[] TheyHero;
	
	public void Init(Dictionary<string,uint> heroDamage,Dictionary<string,uint> theyDamage)
	{
		// If both dictionaries are empty, max stays 0.
		uint max = 0;
		foreach(uint damage in heroDamage.Values)
		{
			if(damage>max)max = damage;
		}
		foreach(uint damage in theyDamage.Values)
		{
			if(damage>max)max = damage;
		}
		
		int i=0;
		// Keys must parse as uint hero ids.
		foreach(string key in heroDamage.Keys)
		{
			HeroInfo heroInfo = UtilManager.GetHeroManager().GetHeroInfo(uint.Parse(key));
			OurHero[i].Init(uint.Parse(key),heroDamage[key],max);
			NGUITools.SetActive(OurHero[i].gameObject,true);
			++i;
		}
		for(int j=i;j<OurHero.Length;j++)
		{
			NGUITools.SetActive(OurHero[j].gameObject,false);
		}
	}
	
	void Start () 
	{
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Quit),OnQuit);
	}
	
	private void OnQuit(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		Destroy(gameObject);
	}
	
	void Update () {
	
	}
}
