public enum GameState : ushort
{
    LOGIN_STATE = 0,        //登录界面
    GAME_STATE = 2,         //已连上游戏服务器
}
