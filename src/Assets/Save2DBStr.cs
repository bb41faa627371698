/// <summary>
/// Float pair, triple and quadruple holders; each use gives the fields their meaning, such as
/// equipment id and level.
/// </summary>
public class Save2DBStr
{
     public float first;
     public float second;  
}
public class ThirdStr
{
    public float first;
    public float second;
    public float third;
}
public class FourthStr
{
    public float first;
    public float second;
    public float third;
    public float fourth;
}
