/*
 * Holds one monster record; the constructor allocates only skills, empty, and every numeric field
 * starts at zero.
 */
using System.Collections.Generic;

public class CMonster
{
    public uint id;
    public uint heroId;
    public ushort level;
    public byte star;
    public byte jie;
    public uint nl;
    public byte boss;
    public uint hp;
    public uint baseHp;
    public List<Save2DBStr> skills;

    public CMonster()
    {
        skills = new List<Save2DBStr>();
    }
}
