/// <summary>
/// One config row of four skill values keyed by level.
/// </summary>
public class CSkillCost
{
    public ushort level;         //等级
    public uint skill1;
    public uint skill2;
    public uint skill3;
    public uint skill4;
    public CSkillCost()
    {
    }
}
