using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and hides the menu and game parts of the canvas.
/// </summary>
public class UIController : MonoBehaviour
{
    public GameObject MenuGameUI;
    public GameObject MenuButtons;
    public GameObject MainGameUI;
    public GameObject Pause;
    public GameObject Return;
    public GameObject Play;
    public GameObject PausePanel;
    public Text CountDownText;
    public Text ScoreText;
    public Text BloodText;
    public Camera UICamera;

    public void SetUICamera(bool isShow)
    {
        UICamera.enabled = isShow;
    }

    public void SetMenuGameUI(bool isShow, bool isShowButtons)
    {
        MenuGameUI.SetActive(isShow);
        // The buttons flag only shows when isShow is true, as they sit under MenuGameUI.
        MenuButtons.SetActive(isShowButtons);
    }

    public void SetMainGameUI(bool isShow, bool isShowPause)
    {
        MainGameUI.SetActive(isShow);
        // Pause is set on its own; it stays hidden while MainGameUI is inactive, whatever its
        // flag.
        Pause.SetActive(isShowPause);
    }
}
