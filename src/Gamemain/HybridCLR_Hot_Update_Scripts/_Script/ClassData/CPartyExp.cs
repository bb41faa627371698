/// <summary>
/// Plain record pairing a ushort level with uint count and exp.
/// </summary>
public class CPartyExp
{
    public ushort level;
    public uint count;
    public uint exp;
}
