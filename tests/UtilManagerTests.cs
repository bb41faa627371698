/*
 * Checks UtilManager helpers: the string codecs for table data, the full transform path used for
 * clicks, and the five-slot team string kept in client storage.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UtilManagerTests
{
    [Fact]
    public void CodecsReadTheTableFormats()
    {
        List<float> single = new List<float>();
        UtilManager.UnSingleStr("1,2.5,3", single);
        Assert.Equal(new List<float> { 1, 2.5f, 3 }, single);

        List<Save2DBStr> pairs = new List<Save2DBStr>();
        // Pairs are id:value entries separated by semicolons, and the trailing semicolon does not
        // add a third entry.
        UtilManager.UnPairStr("1:10;2:5;", pairs);
        Assert.Equal(2, pairs.Count);
        Assert.Equal(5f, pairs[1].second);

        List<ThirdStr> threes = new List<ThirdStr>();
        // Three-field entries read as a:b,c. ThreeStr writes them back in the same form, with a
        // semicolon after every entry, including the last.
        UtilManager.UnThreeStr("1:1001,2;0:3,1", threes);
        Assert.Equal(new[] { 0f, 3f, 1f }, new[] { threes[1].first, threes[1].second, threes[1].third });
        Assert.Equal("1:1001,2;0:3,1;", UtilManager.ThreeStr(threes));

        List<FourthStr> fours = new List<FourthStr>();
        // Four-field entries use a:b,c!d, so the value after ! lands in fourth.
        UtilManager.UnFourStr("101:1,2!3;", fours);
        Assert.Equal(3f, fours[0].fourth);

        // An empty string leaves the list untouched: the two earlier pairs remain and nothing is
        // cleared.
        UtilManager.UnPairStr(string.Empty, pairs);
        Assert.Equal(2, pairs.Count);
    }

    [Fact]
    public void FullNameIsThePathTheClickListenerWasAddedUnder()
    {
        Scene.Start();
        Transform button = GameObject.Find("UI Root/Camera/LoginPanel/enterGame_").transform;
        // GetFullName builds the slash path down from UI Root. Clicking with both fields empty
        // shows the empty account-or-password tip.
        Assert.Equal("UI Root/Camera/LoginPanel/enterGame_", UtilManager.GetFullName(button));
        Player.Click(button.gameObject);
        Assert.Contains("账号或密码不能为空", Scene.Labels());
    }

    [Fact]
    public void TeamIsAlwaysFiveSlotsAndTheRealTeamDropsEmptyOnes()
    {
        Scene.Start();
        PlayerPrefs.SetString("useName", "team");
        UtilManager.SaveDataToClient(UtilManager.GetServerTeamName(), "3,0,7,");
        // The saved 3,0,7, is padded with zeros to five slots, and the arena team, with nothing
        // saved, reads as five zeros.
        Assert.Equal("3,0,7,0,0,", UtilManager.GetServerTeamPos());
        Assert.Equal("0,0,0,0,0,", UtilManager.GetServerTeamPos_JJC());
        GameCenter.instance_.playerMgr_.Info = new PlayerInfo();
        UtilManager.UnSingleStr(UtilManager.GetServerTeamPos(), UtilManager.GetPlayerInfo().herosPos);
        // GetRealTeamHero keeps only the non-zero slots, so 3,0,7,0,0 gives 3 and 7.
        Assert.Equal(new List<float> { 3, 7 }, UtilManager.GetRealTeamHero());
    }
}
