/*
 * Byte codes for skill categories; 0 is the invalid default that SkillInfo starts with.
 */
using UnityEngine;

public class SkillType
{
	public static byte S_INVALID = 0;
	public static byte S_ACTIVE = 1;
	public static byte S_TRIGGER = 2;
	public static byte S_AUREOLE = 3;
	public static byte S_ADDVALUE = 4;
	public SkillType ()
	{
		
	}
}
