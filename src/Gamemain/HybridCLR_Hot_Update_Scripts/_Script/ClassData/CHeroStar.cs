/// <summary>
/// Plain record pairing a byte star with uint count and cost.
/// </summary>
public class CHeroStar
{
    public byte star;
    public uint count;
    public uint cost;
}
