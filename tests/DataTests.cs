/*
 * Checks the data tables in two ways: direct lookups against known rows, and the in-game TestData
 * panel, whose format checker reports bad fields to the log. CheckTable drives that panel and
 * returns what it logged.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void TablesLoadAndTheLookupsReturnTheShippedRows()
    {
        DataManager.Load();
        Assert.Equal("大锡尔", DataManager.GetHeroInfo(2).name);
        Assert.Equal(7u, DataManager.GetEquipInfo(7).id);
        // A map point's map field must resolve to a map whose own id is the same value.
        Assert.Equal(DataManager.GetMapPoint(1).map, DataManager.GetMapInfo(DataManager.GetMapPoint(1).map).id);
        Assert.Equal(3u, DataManager.GetMonster(3).heroId);
        Assert.Equal(ItemType.Exp, (ItemType)DataManager.GetItemInfo(1).type);
    }

    // TestData：在输入框写表名，按回车，检查每个字段的格式
    static string CheckTable(string table)
    {
        Scene.Start();
        GameObject go = ResourceManager.GetPrefabInstance(GamePath.S_PATH_UI + "TestData", ResourceManager.GetDefaultParent(), 0, 0, "TestData");
        go.GetComponent<TestData>().fileName_.value = table;
        StringWriter log = new StringWriter();
        TextWriter old = UnityEngine.Debug.Out;
        // Debug.Out is swapped for the capture only around the key press and one 0.05 frame, then
        // put back.
        UnityEngine.Debug.Out = log;
        Input.PressKey(KeyCode.Return);
        EngineHost.Frame(0.05f);
        UnityEngine.Debug.Out = old;
        return log.ToString();
    }

    [Fact]
    public void TestDataFindsNoBadFieldInTheShippedTables()
    {
        foreach (string file in Directory.GetFiles(Path.Combine(EngineHost.ResourcesPath, "XmlData"), "*.xml"))
        {
            string log = CheckTable(Path.GetFileNameWithoutExtension(file));
            // The first string shows the Return handler ran; any "cur is" text is a bad-field
            // report.
            Assert.Contains("Return key was pressed", log);
            Assert.DoesNotContain("cur is", log);
        }
    }

    [Fact]
    public void TestDataLogsTheRowAndFieldOfABadValue()
    {
        string file = Path.Combine(EngineHost.ResourcesPath, "XmlData", "bad_table.xml");
        File.WriteAllText(file, "<root><row><a>1,2,</a><b>1:2;</b></row><row><a>1:2,3;</a><b>1:x;</b></row></root>");
        try
        {
            string log = CheckTable("bad_table");
            // Only the b field of row 2 holds a letter; the trailing separators in row 1 must
            // pass, so row 1 is never reported.
            Assert.Contains("cur is 2", log);
            Assert.Contains("name is b", log);
            Assert.DoesNotContain("cur is 1", log);
        }
        finally { File.Delete(file); }
    }
}
