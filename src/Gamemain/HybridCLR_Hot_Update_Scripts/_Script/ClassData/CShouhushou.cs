/*
 * Holds one record of byte level and jie, five uint values and two Save2DBStr lists, both created
 * empty by the constructor.
 */
using System.Collections.Generic;

public class CShouhushou
{
    public byte level;
    public byte jie;
    public uint totalExp;
    public uint goldExp;
    public uint baoshiExp;
    public uint goldValue;
    public uint baoshiValue;
    public List<Save2DBStr> playerAdd;
    public List<Save2DBStr> monsterAdd;

    public CShouhushou()
    {
        playerAdd = new List<Save2DBStr>();
        monsterAdd = new List<Save2DBStr>();
    }
}
