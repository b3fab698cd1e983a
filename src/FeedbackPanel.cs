/*
 * Closes the feedback panel or opens the app's store page, using the Android address on Android
 * and the other address on every other platform, the editor included.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackPanel : MonoBehaviour {


    const string URL_TREASURE_HUNTER_ANDROID = "https://play.google.com/store/apps/details?id=com.example.app";
    const string URL_TREASURE_HUNTER_IOS = "https://itunes.apple.com/app/idYOUR_APP_ID";

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }

    public void OpenURL()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL(URL_TREASURE_HUNTER_ANDROID);
        }
        else
        {
            Application.OpenURL(URL_TREASURE_HUNTER_IOS);
        }
    }




}
