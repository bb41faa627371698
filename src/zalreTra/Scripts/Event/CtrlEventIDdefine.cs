/// <summary>
/// Integer ids for the control events that CtrlEventManager routes callbacks by.
/// </summary>
public class CtrlEventId
{
    public static int ON_CLICK = 1;
    public static int ON_INPUT_CHANGE = 2;
    public static int ON_SUBMIT = 3;
    public static int ON_DRAG = 4;   //拖放
    public static int ON_DROP = 5;
    public static int ON_PRESS = 6 ;
}
