/*
 * Game-rule tests that drive the scene with the SessionTests helpers, imported by using static,
 * and check how notes fly, how punches score and cost blood, how pause and return work, what beat
 * events the music synthesizer sends, and edge cases of the leaderboard and achievement panels.
 * Each test starts from ToMenu, directly or through Play.ToMainGame, so the scene, prefs and
 * leaderboard file are fresh. Play then waits on music time and on notes found in the scene, and
 * taps or waits frames to act on them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static SessionTests;

/// <summary>
/// Steps the note tests share to reach a level and act on a given note at a given moment.
/// </summary>
internal static class Play
{
    internal static void ToMainGame()
    {
        // The Level_1 clip is the sign that whatever comes between Start and the main game is
        // over.
        ToMenu();
        Run("click Canvas/UI/Menu/Buttons/Button_Start");
        WaitFor(() => Music.isPlaying && Music.clip.name == "Level_1");
    }

    /// <summary>Waits for a thrown, unpunched note of that side and path.</summary>
    internal static NoteController NextNote(string side, int totalFlyCount = 4)
    {
        NoteController note = null;
        // The assignment inside the lambda keeps the match; the scene is searched again each
        // frame, and isHit excludes notes already punched.
        WaitFor(() => (note = Scene.Find("MainGame").GetComponentsInChildren<NoteController>()
            .FirstOrDefault(n => !n.isHit && n.ThrowDirection == side && n.TotalFlyCount == totalFlyCount)) != null);
        return note;
    }

    /// <summary>The press lands on the frame after the wait, at the given music time.</summary>
    internal static void TapAt(float time, float x)
    {
        // Waiting until one frame before the target makes the next-frame press land on it; the
        // tests tap x 100 for a left note and 1200 for a right one.
        WaitFor(() => Music.time >= time - 1 / 60f);
        Run($"tap {x} 300");
    }

    /// <summary>
    /// Euclidean distance, inclusive of the bound.
    /// </summary>
    internal static bool Near(Vector3 a, Vector3 b, float within) => (a - b).magnitude <= within;
}

public class NoteRules
{
    [Fact]
    public void ADownPathNoteMeetsEachStagePointOnTimeWithSoundAndEffect()
    {
        Play.ToMainGame();
        NoteController note = Play.NextNote("LEFT");
        // The moment the note was thrown, found by going back its whole flight time from the beat.
        float thrown = note.accurateBeatTime - note.TotalflyingTime;
        string output = Capture(() =>
        {
            for (int stage = 1; stage <= 3; stage++)
            {
                Vector3 point = note.NoteEachStagePos[stage];
                // The music-time bound ends the wait even if the note never comes within 0.01 of
                // the point.
                WaitFor(() => Play.Near(note.transform.position, point, 0.01f) || Music.time > note.accurateBeatTime);
                // Stage s is reached one beat after the throw plus s-1 stage flights; the window
                // allows about two frames late because WaitFor checks once a frame.
                Assert.InRange(Music.time - (thrown + note.oneBeatTime + (stage - 1) * note.StageFlyingTime), -0.001f, 2.01f / 60);
            }
        });
        // Splitting on the sound name gives one more piece than there are plays, so three pieces
        // more than one mean three plays, one per stage point.
        Assert.Equal(3, output.Split("PlayOneShot: BigObjectSoundClip").Length - 1);
        Assert.Equal(3, Scene.Find("MainGame/Effects").transform.childCount);
        WaitFor(() => Music.time >= note.accurateBeatTime);
        // At its beat time the note is near the fourth stage point, its punch point.
        Assert.True(Play.Near(note.transform.position, note.NoteEachStagePos[4], 8));
    }

    [Fact]
    public void AStraightPathNoteFliesToItsPunchPointWithoutChangingStage()
    {
        Play.ToMainGame();
        NoteController note = Play.NextNote("LEFT", 1);
        // Remaining seconds times 60, truncated to whole frames: 0.5 s left gives "wait 30".
        string output = Run($"wait {(int)((note.accurateBeatTime - Music.time) * 60)}");
        Assert.True(Play.Near(note.transform.position, NotePositionConfig.LeftPosition[1], 16));
        Assert.DoesNotContain("GrenadeSoundClip", output);
    }

    /// <summary>
    /// Worked cases: on the beat 100, 0.15 s early or late 50, and 0.3 s late nothing plus a miss
    /// that takes blood from 5 to 4.
    /// </summary>
    [Theory]
    [InlineData(0, "100", "5")]
    [InlineData(0.15f, "50", "5")]
    [InlineData(-0.15f, "50", "5")]
    [InlineData(0.3f, "0", "4")]
    public void APunchScoresByItsTimingAndAMissCostsBlood(float offset, string score, string blood)
    {
        Play.ToMainGame();
        NoteController note = Play.NextNote("LEFT");
        Play.TapAt(note.accurateBeatTime + offset, 100);
        // A few frames let the score and blood texts show the result.
        Run("wait 6");
        Assert.Equal(score, TextAt("Canvas/UI/Game/Text_Score"));
        Assert.Equal(blood, TextAt("Canvas/UI/Game/Text_Blood"));
    }

    [Fact]
    public void AnAccuratePunchSendsTheNoteAwayAndAnEarlyOneWaitsThenFalls()
    {
        Play.ToMainGame();
        NoteController left = Play.NextNote("LEFT");
        Play.TapAt(left.accurateBeatTime, 100);
        // About half a second after an accurate punch the note is no longer active.
        Run("wait 31");
        Assert.False(left.gameObject.activeSelf);
        NoteController right = Play.NextNote("RIGHT");
        Play.TapAt(right.accurateBeatTime - 0.15f, 1200);
        // 150 is the left note's 100 plus the early right punch's 50, counted at once.
        Assert.Equal("150", TextAt("Canvas/UI/Game/Text_Score"));
        WaitFor(() => Music.time >= right.accurateBeatTime + 0.45f);
        // The early-punched note has fallen back to between -48 and -38 in z by 0.45 s after its
        // beat.
        Assert.InRange(right.transform.position.z, -48, -38);
    }

    [Fact]
    public void PauseStopsTheGameAndReturnGoesBackToTheMenu()
    {
        Play.ToMainGame();
        NoteController note = Play.NextNote("LEFT");
        Run("click Canvas/UI/Game/Button_Pause");
        Vector3 at = note.transform.position;
        float time = Music.time;
        Run("wait 30");
        // While paused neither the music time nor the note position moves over 30 frames.
        Assert.Equal(time, Music.time);
        Assert.Equal(at, note.transform.position);
        Run("click Canvas/UI/Game/PausePanel/Button_Play", "wait 30");
        Assert.NotEqual(at, note.transform.position);
        Run("click Canvas/UI/Game/Button_Pause", "click Canvas/UI/Game/PausePanel/Button_Return", "wait 1");
        Assert.Null(Scene.Find("MainGame"));
        Assert.Null(Scene.Find("Canvas/UI/Game"));
        Assert.NotNull(Scene.Find("Canvas/UI/Menu/Buttons/Button_Start"));
        Assert.Equal("Menu", Music.clip.name);
        // Return puts the camera back at the menu height of 440.
        Assert.Equal(440, Camera.main.transform.position.y);
    }

    [Fact]
    public void EmptyingTheBloodPostsTheScoreAndEndsTheGame()
    {
        Play.ToMainGame();
        Run("click Canvas/UI/Game/Button_Jianxue", "wait 2");
        // Emptying the blood posts a row on board "score" for the local player with 0 points.
        Assert.Contains("score\tlocal\tPlayer\t0\t", File.ReadAllText("Leaderboard.txt"));
        Assert.Null(Scene.Find("MainGame"));
        Assert.NotNull(Scene.Find("MenuController"));
    }
}

#pragma warning disable xUnit1013 // the test is the listener
/// <summary>
/// The test class itself is the listener, handed to the synthesizer by SetGameController, and
/// records each event in order.
/// </summary>
public class MusicRules : IMusicBeatsListener
{
    readonly List<string> heard = new List<string>();

    public void OnBeat(int wavIndex, int beatIndex, int value, int nextBeatIndex, int nextBeatValue) => heard.Add($"beat {wavIndex} {beatIndex} {value} {nextBeatIndex} {nextBeatValue}");
    public void OnHalfBeat(int wavIndex, int beatIndex, int value) => heard.Add($"half {wavIndex} {beatIndex}");
    public void OnMusicStart() => heard.Add("start");
    public void OnMusicEnd() => heard.Add("end");
    /// <summary>
    /// Loop events are not recorded, so the expected list holds none.
    /// </summary>
    public void OnMusicLoop(int loopIndex, float optRate) { }
    public void OnMusicNextWave(List<Notes> notes, List<Notes> NextNotes) => heard.Add($"wave {notes.Count} {NextNotes.Count}");

    [Fact]
    public void BeatsCarryTheirValuesWavesAndTheEnd()
    {
        ToMenu();
        MusicSynthController synth = Scene.Find("MusicSynthController").GetComponent<MusicSynthController>();
        synth.SetGameController(this);
        // Each note gives a beat index within its wave and a side.
        Notes Note(int beat, string side) => new Notes(beat, side, 1, 1, BigObjectData.GOTypeEnum.BigObject);
        synth.StartPlay(new LevelData("Level_1", 0.5f, 3, new List<List<Notes>>
        {
            new List<Notes> { Note(0, "LEFT"), Note(2, "RIGHT"), Note(2, "LEFT") },
            new List<Notes> { Note(1, "RIGHT") },
        }));
        Run("wait 240");
        // A beat's value adds 1 for a LEFT note and 2 for a RIGHT one, so beat 2 of the first
        // wave, with both, gives 3; the next index is the wave's next beat with a note, or -1 with
        // value 0. Each wave runs three beats with a half beat after each, and a wave event gives
        // the note counts of this wave and the next, 0 after the last.
        Assert.Equal(new[]
        {
            "start", "wave 3 1", "beat 0 0 1 2 3", "half 0 0", "beat 0 1 0 2 3", "half 0 1", "beat 0 2 3 -1 0", "half 0 2",
            "wave 1 0", "beat 1 0 0 1 2", "half 1 0", "beat 1 1 2 -1 0", "half 1 1", "beat 1 2 0 -1 0", "half 1 2", "end",
        }, heard);
        Assert.False(Music.isPlaying);
    }
}

public class PanelRules
{
    [Fact]
    public void WithoutItsOwnScoreThePlayerRowStaysHidden()
    {
        ToMenu();
        // Only another user has a score, so the local player has none to show.
        File.WriteAllText("Leaderboard.txt", $"score\tu1\tUser1\t10\t{System.DateTime.Today:yyyy-MM-dd}\n");
        Run("click Canvas/UI/Menu/Buttons/Button_Rank", "wait 2");
        Assert.Equal("User1", TextAt("Canvas/Leaderboard/Scroll View/Content/ScoreItem/Text_Name"));
        Assert.Null(Scene.Find("Canvas/Leaderboard/MyItem"));
    }

    [Fact]
    public void WithNothingUnlockedNoAchievementIsSelected()
    {
        ToMenu();
        Run("click Canvas/UI/Menu/Buttons/Button_Achievement", "wait 1");
        Assert.Null(Scene.Find("Canvas/Achievement/Image_Content"));
        // Opening the panel has stored "false" for a locked achievement, though ToMenu cleared
        // every pref.
        Assert.Equal("false", PlayerPrefs.GetString("Achievement_8"));
        Run("click Canvas/Achievement/Panel/Scroll View/Viewport/Layout_Icons/Icon_8");
        // A locked icon still selects, showing the locked content image.
        Assert.Equal("Content_Locked", SpriteAt("Canvas/Achievement/Image_Content"));
    }
}
