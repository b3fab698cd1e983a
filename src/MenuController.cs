/*
 * Runs the main menu. On start it wires five buttons to their panels or to starting the game,
 * preloads a rewarded ad and signs in to the social service if needed. Each time it is enabled, it
 * hides the touch controller and plays menu music, making the monkey nod on each beat and
 * restarting the track whenever it ends. Starting the game plays a camera move, stops the map
 * music and, once the move is 90 percent done, hands control to NoviceGameController and disables
 * the menu. Escape quits after stopping the music and, on Android, releasing the native sound
 * pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dq.LogSystem;
using Firebase.Analytics;

public class MenuController : MonoBehaviour,IMusicBeatsListener {

    //开始游戏按钮
    public Button StartGameBtn;

    //排行榜按钮
    public Button RankinglistBtn;

    //设置按钮
    public Button SettingBtn;

    //反馈按钮
    public Button FeedbackBtn;

    public Button AchievementBtn;

    //排行榜ui对象
    public GameObject Leaderboard;

    //设置ui对象
    public GameObject Setting;

    //反馈ui对象
    public GameObject Feedback;

    public GameObject Achievement;

    //新手游戏对象
    public NoviceGameController noviceGameController;

    //主游戏对象
    public MainGameController mainGameController;

    //设置是否是UI相机
    public UIController uIController;

    public PeiJueController peiJueController;
   

    IMusicInterface musicInterface;

    //初始化音频数据信息
    LevelData levelData;

    //google mobile广告控制脚本
    GoogleMobileAdsScript googleMobileAdsScript;

    //touch控制器-用于手势接口扩展
    public GameObject TouchController; 

    void Start()
    {
        StartGameBtn.gameObject.SetActive(true);
        // RemoveAllListeners drops only listeners added from script, not those set in the
        // Inspector, before the handler is added.
        StartGameBtn.onClick.RemoveAllListeners();
        StartGameBtn.onClick.AddListener(BeginGame);

        RankinglistBtn.gameObject.SetActive(true);
        RankinglistBtn.onClick.RemoveAllListeners();
        RankinglistBtn.onClick.AddListener(ShowRankinglist);

        SettingBtn.gameObject.SetActive(true);
        SettingBtn.onClick.RemoveAllListeners();
        SettingBtn.onClick.AddListener(ShowSetting);

        FeedbackBtn.gameObject.SetActive(true);
        FeedbackBtn.onClick.RemoveAllListeners();
        FeedbackBtn.onClick.AddListener(ShowFeedback);

        AchievementBtn.gameObject.SetActive(true);
        AchievementBtn.onClick.RemoveAllListeners();
        AchievementBtn.onClick.AddListener(ShowAchievement);

        //释放谷歌广告控制脚本对象
        GetGoogleMobileAdsScript();

        //switch to the main menu
        FirebaseAnalytics.SetCurrentScreen("MainMenu", "MenuController");

     

        // The authentication callback ShowLeaderBoard is empty, so the sign-in result is not acted
        // on.
        if (!GameSocialManager.Authenticated())
        {
            LogManager.OnLog("开始登陆", true);
            GameSocialManager.Init();
            GameSocialManager.Authenticating(ShowLeaderBoard);
        }

    }
    

    void OnEnable()
    {
      
        TouchController.SetActive(false);
        StartPlayMusic();
    }

    /// <summary>
    /// 开始播放菜单背景音乐
    /// </summary>
    void StartPlayMusic()
    {
        musicInterface = GameObject.FindWithTag("MusicSynthController").GetComponent<MusicSynthController>();
        musicInterface.SetGameController(this);


        MenuLevelConfig config = new MenuLevelConfig();
        config.InitConfig();
        // The menu always plays the level 1 data of the menu config, and OnMusicEnd replays that
        // same data so the track loops.
        levelData = config.GetLevelDataWithLevel(1);
        musicInterface.StartPlay(levelData);

    }

    /// <summary>
    /// 初始化释放谷歌广告脚本对象
    /// </summary>
    void GetGoogleMobileAdsScript()
    {
        googleMobileAdsScript = GameObject.FindWithTag("GoogleMobileAdsScript").GetComponent<GoogleMobileAdsScript>();
        // A rewarded video is requested only when none is already loaded.
        if(!googleMobileAdsScript.RewardAdIsLoaded())
        {
            googleMobileAdsScript.RequestRewardBasedVideo();
         }
    }

    void Update()
    {
        // On Android the back button reports as Escape, so it also quits the app.
        if (Input.GetKey(KeyCode.Escape))
        {
            musicInterface.StopPlay();

            releaseAndroidRes();

            Application.Quit();
        }
    }

    /// <summary>
    /// 释放SoundPool控制对象的内存
    /// </summary>
    void releaseAndroidRes()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Static calls on the plugin release the pool that LoadingController created under the
            // same name and then call Release.
            AndroidJavaObject soundPoolPlugin = new AndroidJavaObject("com.callavik.nativesoundpool.UnityAndroidPlugin");
            soundPoolPlugin.CallStatic("releaseSoundPool", GameController.SOUNDPOOLNAME);
            soundPoolPlugin.CallStatic("Release");
        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void BeginGame()
    {
        // The pre-increment raises the shared start counter before it is logged; a counter at 3
        // becomes 4 and is sent as the string 4.
        Parameter[] parameters = new Parameter[]
        {
              new Parameter("startCount",""+ ++FirebaseAnalyticsCount.GetInstance().Analytics_Start_Count),
        };
          
        FirebaseAnalytics.LogEvent("start", parameters);

        Camera.main.GetComponent<Animation>().Stop();
        // The camera pose is reset before StartGame_MainCameraMove plays, and StartGame then waits
        // on that clip.
        Camera.main.transform.position = new Vector3(0,0,-100);
        Camera.main.fieldOfView = 88;
        Camera.main.GetComponent<Animation>().Play("StartGame_MainCameraMove");

        musicInterface.GetMapcontroller().SetLoop(false);
        musicInterface.GetMapcontroller().MusicStop();
       
        uIController.SetMenuGameUI(false, false);
     
        StartCoroutine(StartGame());
        peiJueController.Play_Monkey_diantou_Ani(1,true);
    }

    IEnumerator StartGame()
    {
        // Polls each frame until the camera clip is 90 percent through, then activates the novice
        // game, initialises both game controllers and disables this menu.
        yield return new WaitUntil(()=> Camera.main.GetComponent<Animation>()["StartGame_MainCameraMove"].normalizedTime > 0.9f);
        //新手游戏管理类激活，运行新手游戏
        noviceGameController.gameObject.SetActive(true);
        noviceGameController.InitAnyGameData();
        mainGameController.InitAnyGameData();
        //菜单游戏管理类取消运动
        gameObject.SetActive(false);
    }


    private void ShowLeaderBoard(bool ok)
    {
    }

    #region UI
    public void ShowRankinglist()
    {
       Leaderboard.SetActive(true);
    }

    public void ShowSetting()
    {
        Setting.SetActive(true);
    }

    public void ShowFeedback()
    {
        Feedback.SetActive(true);
    }

    public void ShowAchievement()
    {
        Achievement.SetActive(true);
    }
    #endregion

    #region 实现主界面music接口

    public void OnBeat(int wavIndex, int beatIndex, int value,int nextBeatIndex,int nextBeatValue)
    {

        // Each beat plays the monkey nod animation; BeginGame calls the same animation with true
        // instead of false.
        peiJueController.Play_Monkey_diantou_Ani(1, false);
    }

    public void OnHalfBeat(int wavIndex, int beatIndex, int value)
    {
    }

    public void OnMusicStart()
    {
    }

    public void OnMusicEnd()
    {
        musicInterface.StartPlay(levelData);
    }

    public void OnMusicLoop(int loopIndex, float optRate)
    {

    }


    public void OnMusicNextWave(List<Notes> notes,List<Notes> NextNotes)
    {
    }
    #endregion


    void OnApplicationFocus(bool hasFocus)
    {
        if(!hasFocus)
        {
            musicInterface.PausePlay();
        }
        else
        {
            musicInterface.Resume();
        }
       
    }

}
