/*
 * End-to-end tests that play the scene through typed commands, as a player would, and the helpers
 * that Rules.cs imports by using static. Run sends each command to Program.Run and, through
 * Capture, returns what was printed, so tests can look for Firebase calls, sounds and opened URLs
 * in the output. ToMenu resets the shared state (leaderboard file, prefs, platform), rebuilds the
 * scene and waits out the loading screen; WaitFor steps frames until a condition holds. Scene
 * paths are read through At, TextAt and SpriteAt, and Music gives the one audio source that plays
 * every clip.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example scene as a player would, by typed commands.</summary>
public class SessionTests
{
    internal static string Run(params string[] commands) => Capture(() => commands.ToList().ForEach(Program.Run));

    internal static string Capture(Action action)
    {
        // The old writer is put back in finally, so a failing assertion inside action does not
        // leave later output captured here.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    internal static void ToMenu()
    {
        // Clearing the file and prefs before Build lets the new scene start with no scores and no
        // unlocked achievements; the platform is reset because some tests switch it to Android.
        File.Delete("Leaderboard.txt");
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Scene.Build();
        // 320 frames is what the loading test needs for the menu to appear: 20, then 115, then
        // 185.
        Run("wait 320");
    }

    /// <summary>Runs frames until the condition holds, at most a minute of them.</summary>
    internal static void WaitFor(Func<bool> condition)
    {
        // The condition is checked before each frame, so one already true costs no frame; the
        // assertion fails once 3600 frames have run without it.
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < 3600, "timed out");
            Engine.Frame();
        }
    }

    internal static T At<T>(string path) => Scene.Find(path).GetComponent<T>();
    internal static string TextAt(string path) => At<Text>(path).text;
    internal static string SpriteAt(string path) => At<Image>(path).sprite.name;
    /// <summary>
    /// The same audio source plays the menu clip and each level's clip, so tests tell the stage
    /// apart by clip name.
    /// </summary>
    internal static AudioSource Music => At<MapController>("MapController").audioSource;

    [Fact]
    public void LoadingShowsItsPercentThenTheMenu()
    {
        Scene.Build();
        Run("wait 20");
        // The loading text reads like "100 %", so its first word is the percent.
        int early = int.Parse(TextAt("Canvas/LoadingText").Split(' ')[0]);
        Run("wait 115");
        Assert.Equal("100 %", TextAt("Canvas/LoadingText"));
        Assert.True(early > 0 && early < 100);
        // After 135 frames loading shows 100 % yet the menu still waits.
        Assert.Null(Scene.Find("Canvas/UI/Menu"));
        Run("wait 185");
        Assert.NotNull(Scene.Find("Canvas/UI/Menu/Buttons/Button_Start"));
        Assert.Null(Scene.Find("Canvas/LoadingText"));
        Assert.Null(Scene.Find("Canvas/Loading"));
        Assert.Equal(88, Camera.main.fieldOfView);
    }

    [Fact]
    public void MenuMusicNodsLoopsPausesAndQuitsOnEscape()
    {
        ToMenu();
        // Switched after ToMenu so that Escape below takes the Android path, releasing the sound
        // pool.
        Application.platform = RuntimePlatform.Android;
        // Passing 7.9 s and then dropping under 1 s while still playing shows the menu track
        // looped.
        WaitFor(() => Music.time > 7.9f);
        WaitFor(() => Music.time < 1);
        Assert.True(Music.isPlaying);
        WaitFor(() => At<Animation>("PeiJue/Monkey_1")["Monkey_diantou"].enabled);
        // Losing focus pauses the music; regaining it resumes, so the time only grows.
        Run("focus off", "wait 30");
        float paused = Music.time;
        Assert.False(Music.isPlaying);
        Run("focus on", "wait 30");
        Assert.True(Music.time > paused);
        string output = Run("key Escape");
        Assert.Contains("UnityAndroidPlugin.releaseSoundPool(GameSoundPool)", output);
        Assert.Contains("Application.Quit", output);
        Assert.False(Music.isPlaying);
    }

    [Fact]
    public void MenuButtonsOpenThePanels()
    {
        ToMenu();
        string output = Run("click Canvas/UI/Menu/Buttons/Button_Rank", "click Canvas/UI/Menu/Buttons/Button_Setting",
            "click Canvas/UI/Menu/Buttons/Button_Feedback", "click Canvas/UI/Menu/Buttons/Button_Achievement");
        Assert.All(new[] { "Leaderboard", "Setting", "Feedback", "Achievement" }, panel => Assert.NotNull(Scene.Find("Canvas/" + panel)));
        Assert.Contains("Firebase: LogEvent(OpenLeaderBoard)", output);
    }

    [Fact]
    public void StartPlaysTheNoviceRoundThenTheMainGame()
    {
        ToMenu();
        string output = Run("click Canvas/UI/Menu/Buttons/Button_Start");
        Assert.Contains("Firebase: LogEvent(start, startCount=", output);
        // Start leads first to the novice round, which replaces the menu.
        WaitFor(() => Scene.Find("Novice") != null);
        Assert.Null(Scene.Find("MenuController"));
        WaitFor(() => Music.isPlaying && Music.clip.name == "Novice");
        Run("wait 2");
        Assert.Equal("Novice_Left", SpriteAt("Novice/NoviceHints/Novice_1"));
        // A tap at x 100 hits the left hint, which then plays its hit animation.
        Run("tap 100 300");
        Assert.True(At<Animation>("Novice/NoviceHints/Novice_1")["NoviceHitAnimation"].enabled);
        WaitFor(() => Scene.Find("MainGame") != null);
        Assert.Null(Scene.Find("Novice"));
        // The main game opens with a countdown starting at 3.
        Assert.Equal("3", TextAt("Canvas/UI/Text_CountDown"));
    }

    [Fact]
    public void TheMainGameScoresPunchesCostsMissesAndPlaysTheNextLevel()
    {
        Play.ToMainGame();
        // An accurate punch on the first left note scores 100.
        Play.TapAt(Play.NextNote("LEFT").accurateBeatTime, 100);
        Assert.Equal("100", TextAt("Canvas/UI/Game/Text_Score"));
        WaitFor(() => Music.time > 6);
        // By 6 s of music, missed notes have taken blood down to 2, and Jiaxue refills it to 5.
        Assert.Equal("2", TextAt("Canvas/UI/Game/Text_Blood"));
        Run("click Canvas/UI/Game/Button_Jiaxue");
        Assert.Equal("5", TextAt("Canvas/UI/Game/Text_Blood"));
        WaitFor(() => Music.clip.name == "Level_2");
        // When Level_1 ends its score is posted: board "score", the local user, 100 points.
        Assert.Contains("score\tlocal\tPlayer\t100\t", File.ReadAllText("Leaderboard.txt"));
    }

    [Fact]
    public void TheLeaderboardListsEachScopeAndPages()
    {
        ToMenu();
        string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");
        // User i scores 10·i; even users are dated today, User1 thirty days ago and other odd
        // users three days ago; the local player has 125 and 90 today, and only each user's best
        // counts.
        File.WriteAllLines("Leaderboard.txt", Enumerable.Range(1, 24).Select(i => $"score\tu{i}\tUser{i}\t{i * 10}\t{Day(i % 2 == 0 ? 0 : i == 1 ? 30 : 3)}")
            .Append($"score\tlocal\tPlayer\t125\t{Day(0)}").Append($"score\tlocal\tPlayer\t90\t{Day(0)}"));
        Run("click Canvas/UI/Menu/Buttons/Button_Rank", "wait 2");
        Transform content = Scene.Find("Canvas/Leaderboard/Scroll View/Content").transform;
        // The first view, the Today scope, lists the twelve even users plus the local player, 13
        // rows, led by User24 with 240.
        Assert.Equal(13, content.childCount);
        Assert.Equal("User24", content.GetChild(0).Find("Text_Name").GetComponent<Text>().text);
        Assert.Equal("RankBg_1", content.GetChild(0).Find("Sprite_RankBg").GetComponent<Image>().sprite.name);
        Assert.Equal("ItemBg_4", content.GetChild(3).GetComponent<Image>().sprite.name);
        Assert.Equal("4", content.GetChild(3).Find("Sprite_RankBg/Text_Ranking").GetComponent<Text>().text);
        Assert.Equal("125", TextAt("Canvas/Leaderboard/MyItem/Text_Score"));
        // Six users beat 125 today (140 to 240), so the local player ranks 7.
        Assert.Equal("7", TextAt("Canvas/Leaderboard/MyItem/Sprite_RankBg/Text_Ranking"));
        Run("click Canvas/Leaderboard/Toggle_Week", "wait 2");
        // The week adds the eleven odd users 3 to 23, 24 rows in all, of which the first page
        // shows 20 until a drag loads the rest.
        Assert.Equal(20, content.childCount);
        Run("drag Canvas/Leaderboard/Scroll View 1500");
        Assert.Equal(24, content.childCount);
        Run("click Canvas/Leaderboard/Toggle_AllTime", "wait 2", "drag Canvas/Leaderboard/Scroll View 1500");
        // All time adds User1, for 25.
        Assert.Equal(25, content.childCount);
        Run("click Canvas/Leaderboard/Shade");
        Assert.Null(Scene.Find("Canvas/Leaderboard"));
    }

    [Fact]
    public void AchievementsShowWhatIsUnlocked()
    {
        ToMenu();
        PlayerPrefs.SetString("Achievement_3", "true");
        Run("click Canvas/UI/Menu/Buttons/Button_Achievement");
        string icons = "Canvas/Achievement/Panel/Scroll View/Viewport/Layout_Icons/";
        // The one unlocked achievement is selected on opening and shows its content.
        Assert.Equal("Icon_3", SpriteAt(icons + "Icon_3/Image_Icon"));
        Assert.Equal("Bg_Select", SpriteAt(icons + "Icon_3/Image_Bg"));
        Assert.Equal("Content_3", SpriteAt("Canvas/Achievement/Image_Content"));
        Run("click " + icons + "Icon_1");
        Assert.Equal("Content_Locked", SpriteAt("Canvas/Achievement/Image_Content"));
        // Once another icon is chosen, the unlocked one shows as active, and a locked unselected
        // icon shows as locked.
        Assert.Equal("Bg_Activate", SpriteAt(icons + "Icon_3/Image_Bg"));
        Run("click " + icons + "Icon_2");
        Assert.Equal("Bg_Locked", SpriteAt(icons + "Icon_1/Image_Bg"));
        Assert.Contains("AchievementIcon OnDrag", Run("drag " + icons + "Icon_2 300"));
        // From the starting position 1, a 300-pixel drag on an icon takes off 300/1000, leaving
        // 0.7.
        Assert.Equal(0.7f, At<ScrollRect>("Canvas/Achievement/Panel/Scroll View").verticalNormalizedPosition, 3);
        Run("click Canvas/Achievement/Button_Close");
        Assert.Null(Scene.Find("Canvas/Achievement"));
    }

    [Fact]
    public void FeedbackOpensTheStoreOfThePlatform()
    {
        ToMenu();
        Run("click Canvas/UI/Menu/Buttons/Button_Feedback");
        // The LinuxPlayer platform set by ToMenu gets the App Store address; Android gets the
        // Google Play one.
        Assert.Contains("OpenURL: https://itunes.apple.com/", Run("click Canvas/Feedback/Button_OpenURL"));
        Application.platform = RuntimePlatform.Android;
        Assert.Contains("OpenURL: https://play.google.com/", Run("click Canvas/Feedback/Button_OpenURL"));
        Run("click Canvas/Feedback/Button_Close");
        Assert.Null(Scene.Find("Canvas/Feedback"));
    }

    [Fact]
    public void TheMusicSettingMirrorsItsImage()
    {
        ToMenu();
        Run("click Canvas/UI/Menu/Buttons/Button_Setting", "wait 1", "click Canvas/Setting/Toggle_Music");
        // Turning the music off removes the On image; a second click brings it back.
        Assert.Null(Scene.Find("Canvas/Setting/Toggle_Music/Image_On"));
        Run("click Canvas/Setting/Toggle_Music");
        Assert.NotNull(Scene.Find("Canvas/Setting/Toggle_Music/Image_On"));
        Run("click Canvas/Setting/Button_Close");
        Assert.Null(Scene.Find("Canvas/Setting"));
    }

    [Fact]
    public void TheMenuRequestsARewardedAd()
    {
        ToMenu();
        // By the time the menu is up, a rewarded video is already loaded.
        Assert.True(GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded());
    }
}
