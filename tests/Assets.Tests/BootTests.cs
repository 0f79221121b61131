/*
 * Boot tests run the whole start-up through Host: build the first scene, advance simulated
 * seconds, then check that tables loaded, that one Manager exists, that starting items are granted
 * once through PlayerPrefs flags, and that levels go from Logo to CaptianRoom_01 with its music.
 * Two tests call LocalData.ParseFile directly, one on hand-built bytes and one under a
 * comma-decimal culture.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void BootLoadsTablesGrantsItemsAndEntersTheFirstLevel()
    {
        Player.BuildFirstScene();
        Host.Run(1f);
        Assert.True(GameSceneManager.GetInstance().dataLoadComplete);
        Assert.Single(GameObject.FindObjectsOfType<Manager>());
        // The grant comes a second after loading: the flag is 0 after the first second and 1 after
        // the next, when item 3001 is owned and 10001 is not.
        Assert.Equal(0, PlayerPrefs.GetInt("inititemsave"));
        Host.Run(1f);
        Assert.Equal(1, PlayerPrefs.GetInt("inititemsave"));
        Assert.Equal(1, PlayerPrefs.GetInt("3001have"));
        Assert.Equal(0, PlayerPrefs.GetInt("10001have"));
        Host.Run(15f);
        Assert.Equal("Logo", Application.loadedLevelName);
        Host.Run(2f);
        Assert.Equal("CaptianRoom_01", Application.loadedLevelName);
        var music = GameObject.Find("AuidoManager/BackGroundSound").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("CaptainRoom", music.clip.name);
    }

    [Fact]
    public void ARestartKeepsSavedProgressAndGrantsNothingAgain()
    {
        Boot();
        // Zeroing the count between boots shows whether the second boot would grant the item
        // again.
        PlayerPrefs.SetInt("3001have", 0);
        ResetStatics();
        Player.Setup(saveDir);
        Boot();
        Assert.Equal(0, PlayerPrefs.GetInt("3001have"));
        Assert.Single(Object.FindObjectsOfType<Manager>());
    }

    [Fact]
    public void AGrantTriedBeforeTheEquipmentTableIsLoadedIsMadeLater()
    {
        var early = new GameObject("EarlyStateManager");
        early.SetActive(false);
        early.AddComponent<StateManager>().InitItemSave();   // loading still running: the table is empty
        Boot();
        Assert.Equal(1, PlayerPrefs.GetInt("3001have"));
    }

    [Fact]
    public void ParseFileReadsTablesByClassAndSkipsExtraColumnsAndUnknownTables()
    {
        var bytes = new System.Collections.Generic.List<byte>();
        // Ints are big-endian, and strings are a two-byte big-endian length followed by UTF-8
        // bytes.
        System.Action<int> i32 = v => bytes.AddRange(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        System.Action<string> utf = s => { var b = System.Text.Encoding.UTF8.GetBytes(s); bytes.Add((byte)(b.Length >> 8)); bytes.Add((byte)b.Length); bytes.AddRange(b); };
        i32(2);
        // CaseData has 3 rows of 5 columns, an id then four strings. The second row repeats id 7,
        // and the expected 'a' under 7 means the first row of an id is kept.
        utf("CaseData"); i32(3); i32(5);
        i32(7); utf("a"); utf("b"); utf("c"); utf("x");
        i32(7); utf("d"); utf("e"); utf("f"); utf("y");
        i32(8); utf("g"); utf("h"); utf("i"); utf("z");
        utf("NoSuchTable"); i32(1); i32(1); i32(9);
        LocalData.ParseFile(bytes.ToArray(), "test");
        Assert.Equal(new[] { 7, 8 }, LocalData.CaseDataArray.Keys.ToArray());
        Assert.Equal("a", LocalData.CaseDataArray[7].actionContent);
        Assert.Equal("i", LocalData.CaseDataArray[8].actionLocation);
    }

    [Fact]
    public void ParseFileReadsDecimalPointsUnderACommaCulture()
    {
        var culture = Thread.CurrentThread.CurrentCulture;
        // de-DE writes decimals with a comma, so reading 0.4 requires parsing that ignores the
        // thread culture; the finally restores it for later tests.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try { LocalData.ParseFile(File.ReadAllBytes(Path.Combine(Host.StreamingAssetsPath, "EquitTemplete.bin")), "test"); }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
        Assert.Equal(0.4f, LocalData.EquitTempleteDataArray[5001].Rotateadd);
    }
}
