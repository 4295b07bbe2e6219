/*
 * Drives a fresh Scene with the console host's commands and checks keys, panels, inventory, sounds
 * and what is saved in PlayerPrefs. xUnit makes a new instance for each test, so the constructor
 * points PLAYERPREFS at a new empty temp file every time. A test that builds a second Scene reuses
 * that file and so sees what the first one saved.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    static readonly string Names = Path.Combine(AppContext.BaseDirectory, "SkinsName.txt");

    public GameTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
    }

    /// <summary>
    /// The first chest click opens the chest and shows a skin, and the second takes it into the
    /// inventory, leaving one item and nine keys.
    /// </summary>
    static Scene Taken()
    {
        var scene = new Scene(Names);
        scene.Run("open");
        scene.Run("case");
        scene.Run("case");
        return scene;
    }

    [Fact]
    public void FirstStartGivesTenKeysAndSavesTheDate()
    {
        var scene = new Scene(Names);
        Assert.Equal(10, scene.Main.Keys);
        Assert.Equal("10", scene.Main.KeysText.text);
        Assert.Equal(10, PlayerPrefs.GetInt("Keys"));
        Assert.Equal(DateTime.Today, DateTime.Parse(PlayerPrefs.GetString("Date")).Date);
    }

    [Fact]
    public void ReturningStartRestoresKeysAndSkinsAndGivesTheBonusOnANewDay()
    {
        // The date saved under one device culture still loads under another.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
        var skin = Taken().Main.Inventory.Items[0].SkinString;
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        var again = new Scene(Names);
        CultureInfo.CurrentCulture = culture;
        // Ten starting keys less the one chest give 9, with no bonus on the same day.
        Assert.Equal(9, again.Main.Keys);
        Assert.Equal(new[] { skin }, again.Main.Inventory.Items.Select(i => i.SkinString));
        Assert.DoesNotContain(again.Main.AllSkins, s => s.name == skin);

        // A date one day back makes the next start add the bonus: 9 + 10 = 19. The original
        // culture is restored by now, so this string is formatted in it.
        PlayerPrefs.SetString("Date", DateTime.Now.AddDays(-1).ToString());
        Assert.Equal(19, new Scene(Names).Main.Keys);
    }

    [Fact]
    public void OpeningTheChestSpendsAKeyAndShowsASkinWithItsName()
    {
        var scene = new Scene(Names);
        scene.Run("open");
        scene.Run("case");
        Assert.Equal(9, scene.Main.Keys);
        var skin = scene.Chest.Skin.GetComponent<Image>().sprite.name;
        // Single throws unless exactly one names line starts with the shown sprite's name and a
        // comma; that line's second field is the name shown.
        var line = File.ReadAllLines(Names).Single(l => l.StartsWith(skin + ","));
        Assert.Equal(line.Split(',')[1], scene.Chest.SkinName.text);
        Assert.Equal(1, scene.Chest.Skin.alpha);

        // A player who owns every skin gets no chest, so no key is spent.
        PlayerPrefsX.SetStringArray("Skins", scene.Main.AllSkins.Select(s => s.name).ToArray());
        // Reads the same prefs file, so it starts with the 9 keys saved above.
        var owned = new Scene(Names);
        owned.Run("open");
        owned.Run("case");
        Assert.Equal(9, owned.Main.Keys);
    }

    [Fact]
    public void TakeMovesTheSkinToTheSavedInventoryAndEnablesOpenWhileKeysRemain()
    {
        var scene = Taken();
        var skin = scene.Main.Inventory.Items.Single().SkinString;
        Assert.DoesNotContain(scene.Main.AllSkins, s => s.name == skin);
        Assert.Equal(new[] { skin }, PlayerPrefsX.GetStringArray("Skins"));
        Assert.True(scene.OpenButton.interactable);

        // With one key, the next chest spends it; at 0 keys after taking, Open is disabled.
        scene.Main.Keys = 1;
        scene.Run("open");
        scene.Run("case");
        scene.Run("case");
        Assert.Equal(2, scene.Main.Inventory.Items.Count);
        Assert.False(scene.OpenButton.interactable);
    }

    [Fact]
    public void CloseHidesTheChestAndStopsTheMusic()
    {
        var scene = new Scene(Names);
        scene.Run("open");
        Assert.True(scene.Main.Player2.isPlaying);
        scene.Run("close");
        Assert.Equal(0, scene.Chest.CaseG.alpha);
        Assert.Equal(0, scene.Chest.CloseButton.alpha);
        Assert.False(scene.Main.Player2.isPlaying);
    }

    [Fact]
    public void ClickingAnItemShowsItsNameAndIcon()
    {
        var scene = Taken();
        scene.Run("item 1");
        var item = scene.Main.Inventory.Items[0];
        Assert.Equal(1, scene.Main.InfCanv.alpha);
        Assert.Equal(item.SkinName, scene.Main.InfCanv.GetComponentInChildren<Text>().text);
        Assert.Equal(item.SkinString, scene.Main.InfCanv.GetComponentInChildren<Image>().sprite.name);
    }

    [Fact]
    public void OnlyAFinishedAdGivesFiveKeys()
    {
        var scene = new Scene(Names);
        scene.Run("ad");
        Assert.Equal(15, scene.Main.Keys);
        // Result is static, so it is set back before the assert can fail; the skipped ad leaves
        // keys at 15.
        Advertisement.Result = ShowResult.Skipped;
        scene.Run("ad");
        Advertisement.Result = ShowResult.Finished;
        Assert.Equal(15, scene.Main.Keys);
    }

    [Fact]
    public void GetSkinNameTrimsCrlfAndIsNullForAnUnknownName()
    {
        var names = Path.GetTempFileName();
        // CRLF line ends: the lookup must return Beta without a trailing carriage return, and a
        // name not in the file gives null.
        File.WriteAllText(names, "a,Alpha\r\nb,Beta\r\n");
        var chest = new Scene(names).Chest;
        Assert.Equal("Beta", chest.GetSkinName("b"));
        Assert.Null(chest.GetSkinName("c"));
    }
}
