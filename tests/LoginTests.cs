/*
 * Drives the client through its login panel against the shared GameServer, then checks what the
 * main panel shows and what a wrong password produces.
 */
using UnityEngine;
using Xunit;

public class LoginTests
{
    [Fact]
    public void LoginEntersTheGameAndTheMainPanelShowsTheAccount()
    {
        // Scene.Login waits for the main panel and then one more second, so these labels are
        // already filled from the login reply.
        Scene.Login("login_test");
        Assert.Equal("login_test", GameObject.Find("UI Root/Camera/MainPanel/player_name").GetComponent<UILabel>().text);
        PlayerInfo pi = UtilManager.GetPlayerInfo();
        Assert.Equal(pi.level.ToString(), GameObject.Find("UI Root/Camera/MainPanel/player_lv").GetComponent<UILabel>().text);
        Assert.Equal(pi.gold.ToString(), GameObject.Find("UI Root/Camera/MainPanel/CoinScript/gold").GetComponent<UILabel>().text);
        Assert.NotEqual(0u, GameCenter.serverTime);
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        // Login runs first so the shared server is up and LoginPanel points at it. Start then
        // rebuilds the client back to the login panel so the wrong password can be typed.
        Scene.Login("login_pw");
        Scene.Start();
        Player.Run("type UI Root/Camera/LoginPanel/userName_ login_pw");
        Player.Run("type UI Root/Camera/LoginPanel/password_ wrong");
        Player.Run("click UI Root/Camera/LoginPanel/enterGame_");
        // WaitFor keeps running frames so the refusal reply can arrive. The tip is searched among
        // all active labels.
        Assert.True(Scene.WaitFor(() => System.Array.IndexOf(Scene.Labels(), "账户或者密码错误，请重新输入") >= 0));
    }
}
