/*
 * Builds a hero's stat sheet on a UI panel and turns the same stats into a power rating.
 * setHeroStatus fills the description and growth labels from the hero's config and zeroes three
 * shared static arrays. CountHeroInfo then adds equipment, enchant, skill, rank, advancement and
 * config stats into those arrays, and HeroBaseStatusCount derives secondary stats from the first
 * three entries. Last, one label row is laid out per stat that has a positive value, and rows made
 * on earlier calls are reused. The power methods weigh entries 0 to 16 and the skill levels into
 * one integer.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroDetail_Ohter : MonoBehaviour
{
	public UIPanel DetailList;
	public UILabel hero_introduce;
	public UILabel hero_talk;
	public UILabel hero_strup;
	public UILabel hero_intup;
	public UILabel hero_agiup;
	
	/// <summary>
	/// Layout numbers: row n sits at (-145, 20 - 20n), the value label starts at (name length - 1)
	/// * 20 + 5, and the bonus label follows at 12 units per value character.
	/// </summary>
	int strPosX = -145, strPosY = 20, lengthY = -20, fontLength = 5, fontPerSize = 20, numPerSize = 12;
	
	string PREFAB_HEROTEXT = "HeroDetail_Text";
	/// <summary>
	/// Hold the equipment, enchant and skill bonuses, the same bonuses without enchant, and
	/// everything else. They are static, so each call to setHeroStatus overwrites what the previous
	/// hero left.
	/// </summary>
	static public float[] EquipStatus_nofumo;
	static public float[] EquipStatus = null;
	static public float[] BaseStatus;//基础属性+全局属性
	
	HeroInfo heroinfo;
	
	/// <summary>
	/// Keyed by display position, not by stat index, so a later hero with different stats refills
	/// the same rows in order.
	/// </summary>
	Dictionary<int, GameObject> list_StateItem = new Dictionary<int, GameObject> ();
    public static HeroDetail_Ohter instance_;
    void Start()
    {
        instance_ = this;
        UtilManager.SetClipPanelWork(transform);
    }
	public void setHeroStatus (HeroInfo hero)
	{
		this.heroinfo = hero;
        CHeroInfo config = DataManager.GetHeroInfo(hero.heroId);
		hero_introduce.text = config.desc;
		hero_talk.text = config.desc2;
		// star is 1-based and indexes the growth tables as star - 1, so star 0 would throw.
		hero_strup.text = config.liliangcz[hero.star-1].ToString ();
		hero_intup.text = config.zhilicz[hero.star-1].ToString ();
		hero_agiup.text = config.minjiecz[hero.star-1].ToString ();
		
		// The arrays are allocated once and then zeroed in place, because CountHeroInfo adds into
		// them with += and would otherwise keep the previous hero's totals.
		if (EquipStatus == null) {
			EquipStatus = new float[UtilManager.StatusType.Length];
			EquipStatus_nofumo = new float[UtilManager.StatusType.Length];
		} else {
			for(int i = 0 ; i < UtilManager.StatusType.Length ; ++i){
				EquipStatus [i] = 0;
				EquipStatus_nofumo [i] = 0;
			}
		}
	
		if (BaseStatus == null) {
			BaseStatus = new float[UtilManager.StatusType.Length];
		} else {
			for(int i = 0 ; i < UtilManager.StatusType.Length ; ++i){
				BaseStatus [i] = 0;
			}
		}

		CountHeroInfo (hero, ref EquipStatus,ref EquipStatus_nofumo,ref BaseStatus);
		
		string path = GamePath.S_PATH_UI + PREFAB_HEROTEXT;
		int num = 0;
		for(int i = 0 ; i < BaseStatus.Length ; ++i){
			// A stat is shown only if its base or its bonus is positive, and num counts shown rows
			// only, so the rows stack without gaps.
			if(BaseStatus[i] <= 0 && EquipStatus[i] <= 0) continue;
			if(list_StateItem.Count > num){
				UILabel[] labels = list_StateItem[num].GetComponentsInChildren<UILabel>();
				labels[0].text = UtilManager.stateName [i];
				labels[1].text = BaseStatus[i].ToString();
				// Example: a two-character name puts the value at 1 * 20 + 5 = 25, and a value of
				// "120" puts the bonus at 25 + 3 * 12 = 61.
				labels[1].transform.localPosition = new Vector3((UtilManager.stateName[i].Length-1)*fontPerSize + fontLength , labels[1].transform.localPosition.y , 0);
				if(EquipStatus[i] <= 0){
					labels[2].text = string.Empty;
				}else{
					labels[2].text = "+ " + EquipStatus[i].ToString();
					labels[2].transform.localPosition = new Vector3(labels[1].transform.localPosition.x + labels[1].text.Length*numPerSize , labels[2].transform.localPosition.y , 0);
				}
			}else{
				// A new row's y is 20 + num * -20; for example the fourth row (num 3) lands at
				// -40.
				GameObject obj = ResourceManager.CreatePrefabToParent(path,DetailList.transform, strPosX, strPosY + num*lengthY, " ");
				UILabel[] labels = obj.GetComponentsInChildren<UILabel>();
				labels[0].text = UtilManager.stateName [i];
				labels[1].text = BaseStatus[i].ToString();
				labels[1].transform.localPosition = new Vector3((UtilManager.stateName[i].Length-1)*fontPerSize + fontLength , labels[1].transform.localPosition.y , 0);
				if(EquipStatus[i] <= 0){
					labels[2].text = string.Empty;
				}else{
					labels[2].text = "+ " + EquipStatus[i].ToString();
					labels[2].transform.localPosition = new Vector3(labels[1].transform.localPosition.x + labels[1].text.Length*numPerSize , labels[2].transform.localPosition.y , 0);
				}
				list_StateItem.Add(num , obj);
			}
			num++;
		}
	}
	
	
	/// <summary>
	/// Order matters. Equipment and skill bonuses go into the two equipment arrays and get their
	/// secondary stats derived there. Rank, advancement and config base values then go into
	/// BaseStatus, which is derived last. Each array's derived stats come only from its own first
	/// three entries.
	/// </summary>
	public static void CountHeroInfo (HeroInfo hero,ref float[] EquipStatus,ref float[] EquipStatus_nofumo,ref float[] BaseStatus) {
		
		CHeroInfo herodata = DataManager.GetHeroInfo(hero.heroId);                      
		//计算装备属性    有装备就算属性
		for (int j = 0; j < hero.equips.Count; ++j) {                                       
            CEquipInfo equip = DataManager.GetEquipInfo((uint)hero.equips[j].first);                        //得到装备
			// second carries the enchant level. fumostr runs parallel to equip.addInfos, and a
			// non-empty entry is parsed as an integer and added to EquipStatus only.
			int fumolvl = (int)hero.equips[j].second;                                              //符魔等级
            string[] fumostr = FumoPanel.GetEquipFumo(equip, (ushort)fumolvl);     //处理魔化属性类型
            //统计属性
            for (int i = 0; i < equip.addInfos.Count; ++i) {                                
                float type = equip.addInfos[i].first;
                for (int j2 = 0; j2 < UtilManager.StatusType.Length; ++j2) {
                    // The stat type is cast to byte and matched against UtilManager.StatusType to
                    // find its slot; a type with no match is dropped. Values are truncated to int
                    // before adding.
                    if ((byte)type == UtilManager.StatusType[j2]) {
                        EquipStatus[j2] += (int)equip.addInfos[i].second;
                        EquipStatus_nofumo[j2] += (int)equip.addInfos[i].second;
                        if (fumostr[i] != string.Empty) {
                            EquipStatus[j2] += int.Parse (fumostr[i]);
                        }
                        break;
                    }
                }
            }
        }
		
		//技能属性加成
        for (int i = 0; i < herodata.skills.Count; ++i) {                               //计算技能属性
            string skillId = herodata.skills[i];
            SkillInfo skill = SkillData.GetSkillInfo(skillId);
            // hero.skills is read by the same index as the config skill list. A level-0 skill adds
            // nothing, and only the first parameter, base value and per-level value are used.
            // Example: base 10, +2 per level, level 3 adds 16.
            int lvl = (int)hero.skills[i].second;
            if (skill.skillType_ == SkillType.S_ADDVALUE && lvl > 0) {
                for (int j = 0; j < UtilManager.StatusType.Length; ++j) {
                    byte type = UtilManager.StatusType[j];
                    if (skill.parms_.Count > 0 && type == (byte)skill.parms_[0]) {
                        EquipStatus[j] += skill.baseValues_[0] + skill.addValueEveryLevels_[0] * lvl;
                        EquipStatus_nofumo[j] += skill.baseValues_[0] + skill.addValueEveryLevels_[0] * lvl;
                    }
                }
            }
        }
		// Both equipment arrays get the derivation separately, so equipment strength yields HP in
		// the equipment totals, not in BaseStatus.
		EquipStatus = HeroBaseStatusCount(EquipStatus , herodata.czType);
		EquipStatus_nofumo = HeroBaseStatusCount(EquipStatus_nofumo , herodata.czType);
		
		//升阶：		
		for (byte j = 0; j < hero.jie;++j) {
            List<float> jie = herodata.jie[j];
	        foreach(float id in jie){//升阶属性加成
               CEquipInfo equip = DataManager.GetEquipInfo((uint)id);
                for (int i = 0; i < equip.addInfos.Count; ++i){
                    float type = equip.addInfos[i].first;
                    for (int k = 0; k < UtilManager.StatusType.Length; ++k) {
                        if ((byte)type == UtilManager.StatusType[k]) {
                            BaseStatus [k] += (int)equip.addInfos [i].second;
                            break;
                        }
                    }
                }
	        }
        }
		
		//进阶：
        Save2DBStr jindata = herodata.jinjie[hero.jie];//获得进阶属性
		for (int k = 0; k < UtilManager.StatusType.Length; ++k) {
			if ((byte)jindata.first == UtilManager.StatusType[k]) {
				BaseStatus [k] += (int)jindata.second;
				break;
			}
		}
	
        // Slot i maps straight to a config field, so this relies on StatusType listing the stats
        // in this order; slots past 16 get nothing. Primary stats are base + growth * level, e.g.
        // 20 + 2.5 * 10 = 45.
        for (int i = 0; i < BaseStatus.Length; i++) {                                       //角色基础属性加成
            if (i == 0) {
                BaseStatus[i] += herodata.liliang + herodata.liliangcz[hero.star - 1] * (hero.level);
            } else if (i == 1) {
                BaseStatus[i] += herodata.zhili + herodata.zhilicz[hero.star - 1] * (hero.level);
            } else if (i == 2) {
                BaseStatus[i] += herodata.minjie + herodata.minjiecz[hero.star - 1] * (hero.level);
            } else if (i == 3) {
                BaseStatus[i] += herodata.wugong;
            } else if (i == 4) {
                BaseStatus[i] += herodata.hp;
            } else if (i == 5) {
                BaseStatus[i] += herodata.mogong;
            } else if (i == 6) {
                BaseStatus[i] += herodata.wufang;
            } else if (i == 7) {
                BaseStatus[i] += herodata.mofang;
            } else if (i == 8) {
                BaseStatus[i] += herodata.wubao;
            } else if (i == 9) {
                BaseStatus[i] += herodata.mobao;
            } else if (i == 10) {
                BaseStatus[i] += herodata.hphuifu;
            } else if (i == 11) {
                BaseStatus[i] += herodata.nlhuifu;
            } else if (i == 12) {
                BaseStatus[i] += herodata.wuchuan;
            } else if (i == 13) {
                BaseStatus[i] += herodata.mochuan;
            } else if (i == 14) {
                BaseStatus[i] += herodata.xixue;
            } else if (i == 15) {
                BaseStatus[i] += herodata.shanbi;
            } else if (i == 16) {
                BaseStatus[i] += herodata.zhiliao;
            }            
        }
		BaseStatus = HeroBaseStatusCount(BaseStatus , herodata.czType);
	}
	/// <summary>
	/// Changes the array in place and returns the same array. Slots 0 to 2 are only read here, so
	/// the order of the loop does not affect them. Type 1 feeds slot 3 from slot 0, type 2 from
	/// slot 2, type 3 from slot 1, and any other type adds nothing there. Example: strength 45 adds
	/// 1125 to slot 4.
	/// </summary>
	private static float[] HeroBaseStatusCount(float[] status , byte heroType){
		//根据角色类型计算属性
		for (int i = 0; i < status.Length; i++) {
			if (i == 3) {
				if (heroType == (byte)1) {		//武力型
					status [i] += (float)(status [0] * 2.2);
				} else if (heroType == (byte)3) {		//智力型
					status [i] += (float)(status [1] * 2.2);
				} else if (heroType == (byte)2) {		//敏捷型
					status [i] += (float)(status [2] * 2.2);
				}
			} else if (i == 4) {
				status [i] += status [0] * 25;
			} else if (i == 5) {//智力
				status [i] += (float)(status [1] * 2.2);
			} else if (i == 6) {
				status [i] += (float)(status [2] * 0.2);
			} else if (i == 7) {
				status [i] += (float)(status [1] * 0.2);
			} else if (i == 8) {
				status [i] += (float)(status [2] * 0.1);
			} else if (i == 9) {
				status [i] += (float)(status [1] * 0.1);
			} else if (i == 10) {
			} else if (i == 11) {
			} else if (i == 12) {
			} else if (i == 13) {
			} else if (i == 14) {
			} else if (i == 15) {
				status [i] += (float)(status [2] * 0.25);
			} else if (i == 16) {
			}
		}
		return status;
	}
	
	/// <summary>
	/// Reads the static BaseStatus and the heroinfo saved by setHeroStatus, so setHeroStatus must
	/// run first. Each skill's level is multiplied by the factor for its position and truncated.
	/// The total is truncated and integer-divided by 10, e.g. 1234.9 gives 123.
	/// </summary>
	public int getHeroPanelPower (float[] EquipStatus)
	{
		
		double sum = BaseStatus [0]+EquipStatus [0] +
						BaseStatus [1]+EquipStatus [1] +
						BaseStatus [2]+EquipStatus [2] +
						(BaseStatus [3]+EquipStatus [3]) / 25f +
						(BaseStatus [4]+EquipStatus [4]) / 2.2 +
						(BaseStatus [5]+EquipStatus [5]) / 2.2 +
						(BaseStatus [6]+EquipStatus [6])*5 +
						(BaseStatus [7]+EquipStatus [7])*5 +
						(BaseStatus [8]+EquipStatus [8])*4 +
						(BaseStatus [9]+EquipStatus [9])*4 +
						(BaseStatus [10]+EquipStatus [10]) / 10f +
						(BaseStatus [11]+EquipStatus [11]) / 5f +
						(BaseStatus [12]+EquipStatus [12])*5 +
						(BaseStatus [13]+EquipStatus [13])*5 +
						BaseStatus [14]+EquipStatus [14] +
						(BaseStatus [15]+EquipStatus [15])*4 +
						(BaseStatus [16]+EquipStatus [16])*100;
		int[] factor = new int[]{10,10,13,18};
	    int i = 0;
		// Factors 10, 10, 13 and 18 go to skills by position; a level-5 third skill adds 65.
		foreach (Save2DBStr skill in heroinfo.skills) {
			int skillpower = (int)(skill.second * factor[i]);
			sum += skillpower;
			++i;
		}
		int power = (int)sum;
		return power / 10;
	}
	/// <summary>
	/// The same formula as getHeroPanelPower, but every input is passed in, so it does not need
	/// setHeroStatus to have run.
	/// </summary>
	public static int getHeroPower (HeroInfo heroinfo, float[] BaseStatus, float[] EquipStatus)
	{
		double sum = BaseStatus [0]+EquipStatus [0] +
						BaseStatus [1]+EquipStatus [1] +
						BaseStatus [2]+EquipStatus [2] +
						(BaseStatus [3]+EquipStatus [3]) / 25f +
						(BaseStatus [4]+EquipStatus [4]) / 2.2 +
						(BaseStatus [5]+EquipStatus [5]) / 2.2 +
						(BaseStatus [6]+EquipStatus [6])*5 +
						(BaseStatus [7]+EquipStatus [7])*5 +
						(BaseStatus [8]+EquipStatus [8])*4 +
						(BaseStatus [9]+EquipStatus [9])*4 +
						(BaseStatus [10]+EquipStatus [10]) / 10f +
						(BaseStatus [11]+EquipStatus [11]) / 5f +
						(BaseStatus [12]+EquipStatus [12])*5 +
						(BaseStatus [13]+EquipStatus [13])*5 +
						BaseStatus [14]+EquipStatus [14] +
						(BaseStatus [15]+EquipStatus [15])*4 +
						(BaseStatus [16]+EquipStatus [16])*100;
		int[] factor = new int[]{10,10,13,18};
	    int i = 0;
		foreach (Save2DBStr skill in heroinfo.skills) {
			int skillpower = (int)(skill.second * factor[i]);
			sum += skillpower;
			++i;
		}
		int power = (int)sum;
		return power / 10;
	}
	/// <summary>
	/// Returns how much the total growth of one primary stat changes between oldStar (already
	/// 0-based) and the current star. Types 1, 3 and 2 mean strength, intelligence and agility, as
	/// in HeroBaseStatusCount; any other type gives 0. Growth is cast to int before multiplying, so
	/// 2.5 per level counts as 2.
	/// </summary>
	public int getHeroCZUp (int oldStar,HeroInfo hero, int type) {
		int curUpNum = 0, orgUpNum = 0;
		int star = hero.star - 1;
		UtilManager.Log("当前星数：" + star + "旧星数:" + oldStar);
		CHeroInfo herodata = DataManager.GetHeroInfo(hero.heroId);
		if (type == 1) {
			curUpNum = (int)herodata.liliangcz[star] * hero.level;
			orgUpNum = (int)herodata.liliangcz[oldStar] * hero.level;
		} else if (type == 3) {
			curUpNum = (int)herodata.zhilicz[star] * hero.level;
			orgUpNum = (int)herodata.zhilicz[oldStar] * hero.level;
		} else if (type == 2) {
			curUpNum = (int)herodata.minjiecz[star] * hero.level;
			orgUpNum = (int)herodata.minjiecz[oldStar] * hero.level;
		}
		return curUpNum - orgUpNum;
	}
    private void Clear()
    {
        // Destroys only this component; the GameObject and its created rows remain.
        Destroy(this);
    }
}
