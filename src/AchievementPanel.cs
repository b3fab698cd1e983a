using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AchievementPanel : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Only hides the panel; it is kept for the next time it is opened.
    /// </summary>
    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }
}
