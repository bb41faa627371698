/// <summary>
/// Plain record pairing a byte buyCount with a uint cost.
/// </summary>
public class CSkillPoint
{
    public byte buyCount;
    public uint cost;
}
