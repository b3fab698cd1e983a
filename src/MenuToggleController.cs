/*
 * Shows or hides a given object to match the toggle on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuToggleController : MonoBehaviour {

    private Toggle toggle;

    void Start()
    {
        toggle = GetComponent<Toggle>();
    }

    public void OnToggleChangeed(GameObject image)
    {
        image.SetActive(toggle.isOn);       
    }


}
