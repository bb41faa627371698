/// <summary>
/// Plain record of three string fields, each null until assigned.
/// </summary>
public class SuijiName
{
    public string ming;
    public string xing;
    public string xingming;
}
