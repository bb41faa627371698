/// <summary>
/// Plain record of public fields with no constructor, so strings start null, bools false and
/// numbers zero until assigned.
/// </summary>
public class CFirstHelp
{
    public uint id;
    public string targetName;
    public uint targetID;
    public bool isAutoTurn;
    public bool isShowPoint;
    public bool isDynamic;
    public bool isAutoDrag;
    public float pointX;
    public float pointY;
    public string talk;
    public float talkX;
    public float talkY;
    public uint nextID;
    public string clickName;
}
