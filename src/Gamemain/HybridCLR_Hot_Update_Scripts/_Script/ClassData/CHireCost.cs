/// <summary>
/// Plain record pairing a ushort level with uint price and time.
/// </summary>
public class CHireCost
{
    public ushort level;
    public uint price;
    public uint time;
}
