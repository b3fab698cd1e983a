/*
 * Runs the loading screen. It places a progress label over a point in the 3D scene and eases a
 * flag and a percentage toward the map's load progress. Once loading is done, it waits two seconds
 * and plays a camera move. When that animation is nearly finished, it sets the menu camera pose,
 * turns on the UI and menu, and destroys itself. On Android it also creates and fills a native
 * sound pool, which MenuController releases on quit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour {

    //游戏主界面对象
    public GameObject MenuController;

    public UIController uIController;
    public MapController mapController;
    public GameObject haidao_qizi;
    public PeiJueController peiJueController;

    private float Current_Lerpvalue;
    private bool IsloadComplete;

    //android插件对戏
    private AndroidJavaObject soundPoolPlugin;


    Animation CameraAni;

    public Text LoadingText;

    //控制加载进度文本显示的点
    public GameObject LoadingTextPoint;

    public Camera MainCamera;
    public Canvas Canvas;
    public Camera uicamera;

    private void Awake()
    {
        // The point is projected to screen space with the scene camera and then mapped into the
        // canvas with the UI camera; the label moves only if that mapping succeeds.
        Vector2 screenPoint = MainCamera.WorldToScreenPoint(LoadingTextPoint.transform.position);
        Vector2 localPoint;
                                                         //转换  
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(Canvas.transform as RectTransform,
            screenPoint, uicamera, out localPoint))
            LoadingText.transform.localPosition = localPoint;


        peiJueController.Play_Monkey_shengqi_Ani(1);

        CameraAni = Camera.main.GetComponent<Animation>();

        CameraAni.Stop();

        Camera.main.transform.position = new Vector3(0, 480, -100);
        Camera.main.fieldOfView = 62;


        // The dependency check runs asynchronously, and analytics is enabled and the app-open
        // event logged only if every dependency resolves.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            Firebase.DependencyStatus dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                UnityEngine.Debug.Log("Enabling Firebase data collection.");
                Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
                Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventAppOpen);
            }
            else
            {
                UnityEngine.Debug.LogWarning(System.String.Format(
                    "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                // Firebase Unity SDK is not safe to use here.
            }
        });

        if (Application.platform == RuntimePlatform.Android)
        {
            createSoundPool();
            loadSound();
        }

    }

    void Update()
    {
        // IsloadComplete makes the camera sequence start only once.
        if (mapController._loadComplete && !IsloadComplete)
        {
            IsloadComplete = true;
            StartCoroutine(play_monkey_lookAni(2));
        }
     

        // The camera move is started by play_monkey_lookAni; at 95 percent of the clip it is
        // stopped and the final pose is set directly.
        if (CameraAni["loadingCameraMove"].normalizedTime > 0.95f)
        {
            CameraAni.Stop();
            Camera.main.transform.position = new Vector3(0, 440, -100);
            Camera.main.fieldOfView = 88;
            uIController.SetUICamera(true);
            uIController.SetMenuGameUI(true, true);
            MenuController.SetActive(true);
         
            Destroy(gameObject);
        }
        else
        {
            // The flag climbs until it reaches 560, the height UpdateFlagPosition gives for full
            // progress.
            if (haidao_qizi.transform.position.y < 560)
            {
                UpdateFlagPosition();
            }
        }
    }

    private void UpdateFlagPosition()
    {
        // Each frame closes 5 percent of the gap to the real progress, so the flag eases instead
        // of jumping. Going from 0 toward 1, the first frame gives 0.05, shown as 5 % with the
        // flag at 435 + 0.05 × 125 = 441.25.
        Current_Lerpvalue = Mathf.Lerp(Current_Lerpvalue, mapController.LoadingProgress, 0.05f);

        int progress =(int)(Current_Lerpvalue * 100);
     
        // The eased value only approaches its target, so 99 is shown as 100.
        if(progress >= 99)
        {
            progress = 100;
        }

        LoadingText.text = progress + " %";

        haidao_qizi.transform.position = new Vector3(haidao_qizi.transform.position.x, 435 + Current_Lerpvalue * 125f, haidao_qizi.transform.position.z);
    }


    private IEnumerator play_monkey_lookAni(float time)
    {
        yield return new WaitForSeconds(time);
        LoadingText.gameObject.SetActive(false);
        CameraAni.Play("loadingCameraMove");
        peiJueController.Play_Monkey_touzhi_Ani(1);
    }

    private void createSoundPool()
    {
        soundPoolPlugin = new AndroidJavaObject("com.callavik.nativesoundpool.UnityAndroidPlugin");
        soundPoolPlugin.CallStatic<bool>("createSoundPool", GameController.SOUNDPOOLNAME);
    }

    private void loadSound()
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // The plugin loads sounds into the pool created under the same name and is given the
        // current Unity activity.
        soundPoolPlugin.CallStatic("loadSound", currentActivity, GameController.SOUNDPOOLNAME);
    }



}
