/*
 * Holds one record whose reward list the constructor creates empty.
 */
using System.Collections.Generic;

public class CQiandao
{
    public ushort id;
    public ushort month;
    public List<ThirdStr> reward;
    public ushort doubleVip;

    public CQiandao()
    {
        reward = new List<ThirdStr>();
    }
}
