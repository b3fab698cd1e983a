/*
 * Drives the achievement panel. Each time it is enabled, it binds eight icon objects, marks each
 * one unlocked or locked from saved player preferences, and selects the first unlocked icon.
 * Clicking an icon swaps the selection background, putting the previous icon's own background
 * back, and shows either that achievement's content image or a shared locked image.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AchievementUI : MonoBehaviour
{
    
    public Sprite ImageActivateBG;
    public Sprite ImageSelect;
    /// <summary>
    /// Index 0 is the image for a locked achievement, and indices 1 to 8 match icon ids, so eight
    /// icons need nine entries.
    /// </summary>
    public Sprite[] ContentImages = new Sprite[0];
    /// <summary>
    /// Indexed by icon id minus one, unlike ContentImages.
    /// </summary>
    public Sprite[] IconActivate = new Sprite[0];

    public Image ImageContent;
    AchievementManager achievementManager = new AchievementManager();

    private GameObject SelectedIcon;
    /// <summary>
    /// Background sprite the selected icon had before it got ImageSelect, restored when another
    /// icon is selected.
    /// </summary>
    private Sprite SelectedIconBG;

    List<AchievementIcon> achievementIcons = new List<AchievementIcon>();

    public ScrollRect ScrollRect;
       
    // Use this for initialization
    void Start()
    {
        achievementManager.InitAchs();
    }

    void OnEnable()
    {
        // Only the first unlocked icon found is selected automatically; if no icon is unlocked,
        // nothing is selected and ImageContent is left as it was.
        bool isInit = false;
        for (int i = 1; i <= 8; i++)
        {
            AchievementIcon item = transform.Find("Panel/Scroll View/Viewport/Layout_Icons/Icon_" + i).GetComponent<AchievementIcon>();
            // The panel can be enabled many times, but the list is filled only on the first pass,
            // which keeps Icon_i at index i-1.
            if (achievementIcons.Count < 8)
            {
                achievementIcons.Add(item);
            }
            
            item.scrollRect = ScrollRect;

            // An achievement counts as unlocked only when its key Achievement_i holds exactly the
            // string true.
            if (PlayerPrefs.HasKey("Achievement_"+i) && PlayerPrefs.GetString("Achievement_" + i)=="true")
            {
                item.AchievementActivate = true;
                item.transform.Find("Image_Icon").GetComponent<Image>().sprite = IconActivate[i-1];
                item.transform.Find("Image_Bg").GetComponent<Image>().sprite = ImageActivateBG;

                item.transform.Find("Image_Bg").GetComponent<Image>().SetNativeSize();
                if (!isInit)
                {
                    isInit = true;
                    onClickHandler(i);
                    
                }
            }
            else
            {
                item.AchievementActivate = false;
            }

        }
        ScrollRect.verticalNormalizedPosition = 1;
    }

    public void OnBeginDrag()
    {
        
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void onClickHandler(int id)
    {
        Debug.Log("onClickHandler  "+id);

        if(SelectedIcon!=null && SelectedIcon!= achievementIcons[id - 1].gameObject)
        {
            SelectedIcon.transform.Find("Image_Bg").GetComponent<Image>().sprite = SelectedIconBG;
            SelectedIcon.transform.Find("Image_Bg").GetComponent<Image>().SetNativeSize();
        }
        // Saving the background only on a new selection stops a repeat click on the same icon from
        // storing ImageSelect as that icon's own background.
        if (SelectedIcon != achievementIcons[id - 1].gameObject)
        {
            SelectedIconBG = achievementIcons[id - 1].transform.Find("Image_Bg").GetComponent<Image>().sprite;
        }

        achievementIcons[id - 1].transform.Find("Image_Bg").GetComponent<Image>().sprite = ImageSelect;
        achievementIcons[id - 1].transform.Find("Image_Bg").GetComponent<Image>().SetNativeSize();

      
        SelectedIcon = achievementIcons[id - 1].gameObject;

        // For example, id 3 shows ContentImages[3] if unlocked and ContentImages[0] if locked.
        if(achievementIcons[id - 1].AchievementActivate)
        {
            ImageContent.sprite= ContentImages[id];
            ImageContent.gameObject.SetActive(true);
        }
        else
        {
            ImageContent.sprite = ContentImages[0];
            ImageContent.gameObject.SetActive(true);
        }

       
    }

    public void OnClose()
    {
        this.gameObject.SetActive(false);
    }


}
