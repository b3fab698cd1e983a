/*
 * Runs a level through a shared base class for two subclasses. InitAnyGameData calls the
 * subclass's InitConfig and loads level 1, and _OnEnable finds the music synth by tag and
 * registers this controller with it. StartGame, or WaitLoadLevel after a countdown, starts the
 * music. Through IMusicBeatsListener, OnMusicNextWave sets the current wave and OnBeat spawns that
 * beat's notes from the pool into noteList. Punch and Update measure notes against the song
 * position of the map controller's audio source and mark each note hit once, so it is either
 * scored or charged as missed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared by the novice round and the main game: the level data, the countdown, the HUD, notes thrown
/// on their beats, punches, score and blood. Blood starts at 5; an accurate punch scores 100, an
/// inaccurate one 50, and each note missed costs one blood. At no blood the score is posted and the
/// game returns to the menu.
/// </summary>
public abstract class GameController : MonoBehaviour, IMusicBeatsListener
{
    public const string SOUNDPOOLNAME = "GameSoundPool";

    const int MAX_BLOOD = 5;
    const int ACCURATE_SCORE = 100;
    const int NONE_ACCURATE_SCORE = 50;

    public UIController uIController;
    public GameObject buttonjiaxue;
    public GameObject buttonjianxue;
    public GameObject CollideEffect;
    public Transform Creat_EffectsParent;
    public GameObject NotePrefab;
    public GameObject TouchController;
    public GameObject MenuController;
    public bool isTakePause;

    /// <summary>
    /// Filled by the subclass's InitConfig and read by InitAnyGameData and LoadSongAsset.
    /// </summary>
    protected LevelConfig config;
    protected IMusicInterface musicInterface;
    protected LevelData levelData;
    protected int level;
    protected int score;
    protected int blood;

    /// <summary>
    /// The wave now playing, replaced whole by OnMusicNextWave; OnBeat uses only the entries whose
    /// BeatIndex matches.
    /// </summary>
    List<Notes> currentWave = new List<Notes>();
    /// <summary>
    /// Notes spawned since the last ClearAnyNoteList, each held once. Update and Punch skip the
    /// inactive ones.
    /// </summary>
    List<NoteControllerBase> noteList = new List<NoteControllerBase>();

    #region 游戏流程
    public void InitAnyGameData()
    {
        // InitConfig has to run first, because the next lines read config and the base version
        // sets nothing.
        InitConfig();
        level = 1;
        score = 0;
        blood = MAX_BLOOD;
        levelData = config.GetLevelDataWithLevel(level);
    }

    protected void _OnEnable()
    {
        // FindWithTag returns null when no object has the tag, and the call then throws; Scene
        // sets this tag when it builds.
        musicInterface = GameObject.FindWithTag("MusicSynthController").GetComponent<MusicSynthController>();
        musicInterface.SetGameController(this);
        isTakePause = false;
    }

    protected void _OnDisable()
    {
        // Stops the music, then cuts input, then removes notes and effects.
        musicInterface.StopPlay();
        SetTouchActive(false);
        ClearAnyNoteList();
        ClearAnyEffectList();
    }

    public void ShowCountDown(Action action)
    {
        StartCoroutine(CountDown(action));
    }

    IEnumerator CountDown(Action action)
    {
        // Shows 3, 2 and 1 a second apart, then clears the text and runs the action about three
        // seconds after the call. Deactivating this object stops the coroutine before the action
        // runs.
        for (int i = 3; i > 0; i--)
        {
            uIController.CountDownText.text = i.ToString();
            yield return new WaitForSeconds(1);
        }
        uIController.CountDownText.text = "";
        action();
    }

    public void StartGame()
    {
        musicInterface.StartPlay(levelData);
    }

    public void SetTouchActive(bool isActive)
    {
        TouchController.SetActive(isActive);
    }

    public void LoadSongAsset()
    {
        // The level advances and its data loads before the subclass's LoadNextLevel runs, so the
        // subclass sees the new level.
        level++;
        levelData = config.GetLevelDataWithLevel(level);
        LoadNextLevel();
    }

    public void WaitLoadLevel(Action action)
    {
        // The action runs right after StartGame, once the countdown ends.
        ShowCountDown(() =>
        {
            StartGame();
            action?.Invoke();
        });
    }

    public void PostScore()
    {
        GameSocialManager.ReportScore(score);
    }

    public virtual void InitConfig()
    {
    }

    public virtual void UpdateLevelEvaluate(int _level = 1)
    {
    }

    public virtual void LoadNextLevel()
    {
    }
    #endregion

    #region UI
    public void Reset_MainGame_UI()
    {
        uIController.ScoreText.text = score.ToString();
        uIController.BloodText.text = blood.ToString();
        uIController.PausePanel.SetActive(false);
    }

    public void UI_PauseClick()
    {
        uIController.PausePanel.SetActive(true);
        isTakePause = true;
        musicInterface.PausePlay();
        SetTouchActive(false);
    }

    public void OnResumeGameClickHandler()
    {
        uIController.PausePanel.SetActive(false);
        isTakePause = false;
        musicInterface.Resume();
        SetTouchActive(true);
    }

    public void OnReturnGameMenuSceneClick()
    {
        uIController.SetMainGameUI(false, false);
        // Deactivating this object also stops its Update checks and any countdown still running.
        gameObject.SetActive(false);
        Camera.main.transform.position = new Vector3(0, 440, -100);
        Camera.main.fieldOfView = 88;
        uIController.SetMenuGameUI(true, true);
        MenuController.SetActive(true);
    }

    public void jiamanxue()
    {
        SetBlood(MAX_BLOOD);
    }

    public void jianxuewei0()
    {
        SetBlood(0);
    }

    void SetBlood(int value)
    {
        // The value is stored as given, so misses can take it below zero: blood 1 with two misses
        // in one frame becomes -1, and the game ends once.
        blood = value;
        uIController.BloodText.text = blood.ToString();
        if (blood <= 0)
        {
            PostScore();
            OnReturnGameMenuSceneClick();
        }
    }
    #endregion

    #region 音符
    /// <summary>
    /// A note still flying unpunched after its deadline is missed and costs one blood, once.
    /// </summary>
    void Update()
    {
        // Misses across all notes are totalled first and applied in one SetBlood call, so one
        // frame costs one blood per note but can end the game only once.
        int missed = 0;
        float now = getCurrentPlayTime();
        foreach (NoteControllerBase note in noteList)
        {
            // Setting isHit makes a miss count once, and Punch skips hit notes, so a late note can
            // no longer be punched.
            if (note.gameObject.activeSelf && !note.isHit && now > note.deadlineTime)
            {
                note.isHit = true;
                missed++;
            }
        }
        if (missed > 0)
        {
            SetBlood(blood - missed);
        }
    }

    /// <summary>
    /// Throws this wave's notes of this beat. The accurate time counts from the beat's own time, and
    /// the down path takes one beat to its first stage point and StageFlyingTime to each of the others.
    /// </summary>
    public virtual void OnBeat(int wavIndex, int beatIndex, int value, int nextBeatIndex, int nextBeatValue)
    {
        foreach (Notes notes in currentWave)
        {
            if (notes.BeatIndex != beatIndex)
            {
                continue;
            }
            // Only "LEFT" counts as left; any other value takes the right-side positions.
            bool isLeft = notes.ThrowDirection == "LEFT";
            // A TotalFlyCount of 4 selects the down path, and every other count selects the
            // straight path.
            bool isDown = notes.TotalFlyCount == 4;
            NoteControllerBase note = PoolMgr.Instance().GetNote(NotePrefab, transform);
            note.ThrowDirection = notes.ThrowDirection;
            note.NoteEachStagePos = isDown ? (isLeft ? NotePositionConfig.LeftDownPosition : NotePositionConfig.RightDownPosition)
                                           : (isLeft ? NotePositionConfig.LeftPosition : NotePositionConfig.RightPosition);
            note.TotalFlyCount = notes.TotalFlyCount;
            note.StageFlyingBeat = notes.StageFlyingBeat;
            note.oneBeatTime = levelData.OneBeatTime;
            note.StageFlyingTime = notes.StageFlyingBeat * levelData.OneBeatTime;
            // With OneBeatTime 0.5 and StageFlyingBeat 1, StageFlyingTime is 0.5, so the down path
            // takes 0.5 + 3 × 0.5 = 2.0 s and the straight path 0.5 s.
            note.TotalflyingTime = isDown ? levelData.OneBeatTime + 3 * note.StageFlyingTime : note.StageFlyingTime;
            note.GravityY = 2000;
            // With BeatsOfWave 8, wave 2, beat 3 and OneBeatTime 0.5, the beat falls at (16 + 3) ×
            // 0.5 = 9.5 s, and a down note becomes accurate at 11.5 s.
            note.accurateBeatTime = (wavIndex * levelData.BeatsOfWave + beatIndex) * levelData.OneBeatTime + note.TotalflyingTime;
            // A punch within 0.1 s of the accurate time is accurate, within 0.2 s inaccurate, and
            // past 0.2 s late it is a miss. For 11.5 s that means a window from 11.3 to 11.7 and a
            // miss after 11.7.
            note.minAccurateBeatTime = 0.1f;
            note.minDeviationBeatTime = 0.2f;
            note.deadlineTime = note.accurateBeatTime + 0.2f;
            note.SwipeHidePosition = isLeft ? NotePositionConfig.LeftSwipeHide : NotePositionConfig.RightSwipeHide;
            note.MissFallPos = isDown ? (isLeft ? NotePositionConfig.Miss_LeftDownPosition : NotePositionConfig.Miss_RightDownPosition)
                                      : (isLeft ? NotePositionConfig.Miss_LeftPosition : NotePositionConfig.Miss_RightPosition);
            note.GOType = (int)notes.GOType;
            note.isHit = false;
            note.gameObject.SetActive(true);
            note.PopulateInitialValues();
            // The pool can hand out a note again, and this check keeps such a note from appearing
            // twice in noteList.
            if (!noteList.Contains(note))
            {
                noteList.Add(note);
            }
        }
    }

    public virtual void OnTouchStart(Vector2 position)
    {
        // A press on the left half punches left and any other press punches right. With width 1080
        // the split is at 540, so x 540 punches right.
        Punch(position.x < Screen.width / 2 ? "LEFT" : "RIGHT");
    }

    public void QuickSwipe(Vector2 swipe)
    {
        // A negative x punches left; zero or positive punches right.
        Punch(swipe.x < 0 ? "LEFT" : "RIGHT");
    }

    /// <summary>
    /// Punches the side's unpunched note nearest its accurate time, if one is within its deviation window.
    /// </summary>
    void Punch(string throwDirection)
    {
        float now = getCurrentPlayTime();
        NoteControllerBase target = null;
        float targetOffset = 0;
        foreach (NoteControllerBase note in noteList)
        {
            // Only active, unhit notes on this side within minDeviationBeatTime qualify, and the
            // strict < keeps the first one found when two tie.
            float offset = Math.Abs(note.accurateBeatTime - now);
            if (note.gameObject.activeSelf && !note.isHit && note.ThrowDirection == throwDirection && offset <= note.minDeviationBeatTime
                && (target == null || offset < targetOffset))
            {
                target = note;
                targetOffset = offset;
            }
        }
        if (target == null)
        {
            return;
        }

        // The note is marked before scoring, so it cannot be punched again or counted as missed
        // later.
        target.isHit = true;
        // An offset of 0.08 s scores 100, and 0.15 s scores 50.
        if (targetOffset <= target.minAccurateBeatTime)
        {
            target.ChangeToAccuratePunch();
            score += ACCURATE_SCORE;
        }
        else
        {
            target.ChangeToNoneAccuratePunch();
            score += NONE_ACCURATE_SCORE;
        }
        uIController.ScoreText.text = score.ToString();
    }

    public void ClearAnyNoteList()
    {
        foreach (NoteControllerBase note in noteList)
        {
            if (note.gameObject.activeSelf)
            {
                // Only active notes are destroyed, and the list is emptied either way.
                note.Destroyself();
            }
        }
        noteList.Clear();
    }

    public void ClearAnyEffectList()
    {
        for (int i = 0; i < Creat_EffectsParent.childCount; i++)
        {
            // Unity defers Destroy to the end of the frame, so childCount stays fixed during this
            // loop and every child is reached.
            Destroy(Creat_EffectsParent.GetChild(i).gameObject);
        }
    }
    #endregion

    #region 音乐
    public float getCurrentPlayTime()
    {
        // Song position in seconds, the clock that accurate and deadline times are measured on.
        return musicInterface.GetMapcontroller().audioSource.time;
    }

    public float GetOneFrameTime()
    {
        return Time.deltaTime;
    }

    public bool GetMusicPlaying()
    {
        return musicInterface.GetMapcontroller().audioSource.isPlaying;
    }

    /// <summary>
    /// Android plays through the native sound pool loaded at start; elsewhere the clip is played once
    /// on this object's AudioSource.
    /// </summary>
    public void PlayAudio(string clipName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            new AndroidJavaObject("com.callavik.nativesoundpool.UnityAndroidPlugin").CallStatic("playSound", SOUNDPOOLNAME, clipName);
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>(clipName));
        }
    }

    public void OnMusicNextWave(List<Notes> notes, List<Notes> NextNotes)
    {
        // NextNotes is not used, and notes from the previous wave that are still flying stay in
        // noteList.
        currentWave = notes;
    }

    public void OnMusicEnd()
    {
        // When the music ends, the current level goes to the subclass's evaluation.
        UpdateLevelEvaluate(level);
    }

    public void OnHalfBeat(int wavIndex, int beatIndex, int value)
    {
    }

    public void OnMusicStart()
    {
    }

    public void OnMusicLoop(int loopIndex, float optRate)
    {
    }
    #endregion
}
