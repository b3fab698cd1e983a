/*
 * Game-scene controller that wires the pause, return, resume and two health buttons and the touch
 * events when it is enabled, then starts play after a countdown; on disable it unhooks the touch
 * events. It also supplies the level config and the flow between levels. UpdateLevelEvaluate
 * clears notes and effects, posts the score and loads the song asset, and LoadNextLevel waits for
 * the next level and restores the full game UI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainGameController : GameController
{
    #region 生命周期函数
    void OnEnable()
    {
        Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen("Game", "MainGameController");

        Debug.Log("OnEnable");
        _OnEnable();

        // The game starts and touch input turns on only once the countdown callback fires.
        ShowCountDown(() =>
        {
            StartGame();
            SetTouchActive(true);
        });

        //屏幕上主游戏UI的显示
        uIController.SetMainGameUI(true, true);
        Reset_MainGame_UI();
        //按下暂停按钮
        uIController.Pause.GetComponent<Button>().onClick.RemoveAllListeners();
        uIController.Pause.GetComponent<Button>().onClick.AddListener(UI_PauseClick);

        uIController.Return.GetComponent<Button>().onClick.RemoveAllListeners();
        uIController.Return.GetComponent<Button>().onClick.AddListener(OnReturnGameMenuSceneClick);

        uIController.Play.GetComponent<Button>().onClick.RemoveAllListeners();
        uIController.Play.GetComponent<Button>().onClick.AddListener(OnResumeGameClickHandler);


        // Each subscription has a matching removal in OnDisable, so enable and disable cycles keep
        // a single handler attached.
        CustomTouch.SwipeEventDispatcher += QuickSwipe;
        CustomTouch.DownEventDispatcher += OnTouchStart;

        buttonjiaxue.GetComponent<Button>().onClick.RemoveAllListeners();
        buttonjiaxue.GetComponent<Button>().onClick.AddListener(jiamanxue);
        buttonjianxue.GetComponent<Button>().onClick.RemoveAllListeners();
        buttonjianxue.GetComponent<Button>().onClick.AddListener(jianxuewei0);
    }

    void OnDisable()
    {
        CustomTouch.SwipeEventDispatcher -= QuickSwipe;
        CustomTouch.DownEventDispatcher -= OnTouchStart;
        _OnDisable();
    }
    #endregion

    #region 初始化游戏难度设置

    public override void InitConfig()
    {
        config = new LevelConfig();
        config.InitConfig();
    }
    
    public override void UpdateLevelEvaluate(int _level = 1)
    {
        ClearAnyNoteList();
        ClearAnyEffectList();

        PostScore();//在此更新分数相关内容
        
        uIController.SetMainGameUI(true, false);

        LoadSongAsset();
    }

    public override void LoadNextLevel()
    {
        WaitLoadLevel(null);
        uIController.SetMainGameUI(true, true);
    }
    #endregion
}
