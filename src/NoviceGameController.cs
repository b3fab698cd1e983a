using UnityEngine;

/// <summary>
/// The tutorial round: nothing is thrown; each beat lights a hint with the sides of its notes, a tap
/// plays the lit hint's animation, and the end of the music hands over to the main game.
/// </summary>
public class NoviceGameController : GameController
{
    public ImageEffect imageEffect;
    public MainGameController mainGameController;

    int hintIndex = -1;

    void OnEnable()
    {
        Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen("Novice", "NoviceGameController");
        _OnEnable();
        ShowCountDown(() =>
        {
            StartGame();
            SetTouchActive(true);
        });
        CustomTouch.SwipeEventDispatcher += QuickSwipe;
        CustomTouch.DownEventDispatcher += OnTouchStart;
    }

    void OnDisable()
    {
        CustomTouch.SwipeEventDispatcher -= QuickSwipe;
        CustomTouch.DownEventDispatcher -= OnTouchStart;
        _OnDisable();
    }

    public override void InitConfig()
    {
        config = new NoviceLevelConfig();
        config.InitConfig();
    }

    /// <summary>
    /// The hints take the beats in turn; the one lit before goes back to normal.
    /// </summary>
    public override void OnBeat(int wavIndex, int beatIndex, int value, int nextBeatIndex, int nextBeatValue)
    {
        if (hintIndex >= 0)
        {
            imageEffect.SetNoviceColor(hintIndex, false);
        }
        hintIndex = beatIndex % imageEffect.MyAnimation.Length;
        imageEffect.SetNoviceColor(hintIndex, value != 0, value == 1 ? "left" : value == 2 ? "Right" : "leftAndRight");
    }

    public override void OnTouchStart(Vector2 position)
    {
        if (hintIndex >= 0)
        {
            imageEffect.EnlargeEffectFunc(hintIndex);
        }
    }

    public override void UpdateLevelEvaluate(int _level = 1)
    {
        gameObject.SetActive(false);
        mainGameController.gameObject.SetActive(true);
    }
}
