/// <summary>
/// Fixed background size: 960 wide by 640 high.
/// </summary>
public class GameScreen
{
    public static int SCREEN_WIDTH = 960;  //背景宽
    public static int SCREEN_HEIGHT = 640; //背景高
}
