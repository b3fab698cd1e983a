/*
 * Shows a leaderboard panel. Opening it clears old rows and forces the daily toggle on, and each
 * toggle that turns on asks GameSocialManager for scores in its time scope, which arrive in
 * ReceiveScoreData. Rows are built from a score template twenty at a time, and later pages are
 * added when the list is dragged past its bottom. The player's own score gets a separate row,
 * profile pictures are filled in by a coroutine once they arrive, and clicking the shade closes
 * the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LeaderBoardUI : MonoBehaviour
{
    public RectTransform contentRect; //content的transform

    public GameObject Shade;         //遮罩对象
    public GameObject ScoreItem;      //分数对象
    public GameObject ItemParent;    //分数对象的父对象
    public GameObject MyItem;        //自己的分数对象
    public ScrollRect ScrollRect;

    /// <summary>
    /// Kept between pages so AddItems can build later pages from the same result; each
    /// ReceiveScoreData call replaces it.
    /// </summary>
    IScore[] scores;                 //全部分数
    IUserProfile[] userPros;         //全部玩家

    /// <summary>
    /// Every row created since the last DestroyItems, so they can all be destroyed together.
    /// </summary>
    List<GameObject> Items = new List<GameObject>();     //分数对象数组

    /// <summary>
    /// Index of the first score in the page that AddItems builds next; it moves forward by 20 per
    /// page.
    /// </summary>
    private int startIndex = 0;          //分数的起始计数
    public ContentSizeFitter contentSizeFitter;          //content的size fitter组件


    public ToggleGroup toggleGroup;        
    public Toggle dayToggle;
    public Toggle WeekToggle;
    public Toggle AllTimeToggle;

    int ItemHeight = 80;
    int ItemOffset = 14;
    private float contentOldPosY;


    #region Image_Rank
    public Sprite Image_RankBg_1;
    public Sprite Image_RankBg_2;
    public Sprite Image_RankBg_3;
    public Sprite Image_RankBg_4;
    #endregion

    #region Image_Item
    public Sprite Image_ItemBg_1;
    public Sprite Image_ItemBg_2;
    public Sprite Image_ItemBg_3;
    public Sprite Image_ItemBg_4;
    #endregion


    // Use this for initialization
    void Start()
    {

        // Adds a click entry to the shade's EventTrigger at runtime, so a click on the shade
        // closes the panel.
        EventTrigger eventTrigger = Shade.GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener((data) =>{ OnCloseClickHandler((PointerEventData)data); });
        eventTrigger.triggers.Add(entry);

        ScrollRect.onValueChanged.AddListener(onValueChanged);

        startIndex = 0;

        MyItem.transform.Find("Text_Name").gameObject.GetComponent<Text>().text = "dasdasdsa";
    }

    void InitScoreItems()
    {
        // Switching the daily toggle off first makes setting it on a real change, so its change
        // event fires on every opening even when it was already on.
        dayToggle.isOn = false;
        WeekToggle.isOn = false;
        AllTimeToggle.isOn = false;
        dayToggle.isOn = true;
    }


    void onValueChanged(Vector2 _position)
    {
        
         // A negative normalized y means the content was dragged past its bottom edge, and each
         // such call asks for the next 20 scores. For example, with 45 scores the pages cover
         // indices 0 to 19, 20 to 39 and then 40 to 44.
         if (_position.y < 0)
         {
             startIndex += 20;

             AddItems();
         }
    }

    void OnEnable()
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent("OpenLeaderBoard");
        // Old rows are removed before the toggles reset, so a reload starts from an empty list.
        DestroyItems();
        InitScoreItems();
    }

    // Update is called once per frame
     void Update()
    {
    }

    #region Methods

    public void OnCloseClickHandler(PointerEventData pointerEventData)
    {
        this.gameObject.SetActive(false);
    }

    GameObject CreateScoreItem(IScore score, IUserProfile user)
    {
        GameObject item = GameObject.Instantiate(ScoreItem);
        item.SetActive(true);
        // SetParent keeps the world transform by default, so the local position and scale are
        // reset afterwards to fit the row into the layout.
        item.transform.SetParent(ItemParent.transform);
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        item.transform.Find("Text_Name").gameObject.GetComponent<Text>().text = user.userName;
        item.transform.Find("Text_Score").gameObject.GetComponent<Text>().text = score.value+"";


        // Ranks 1 to 3 get their own badge and row backgrounds with no number; any other rank
        // shares the fourth pair and shows its rank as text.
        if (score.rank==1)
        {
            item.transform.Find("Sprite_RankBg").gameObject.GetComponent<Image>().sprite = Image_RankBg_1;
            item.transform.GetComponent<Image>().sprite = Image_ItemBg_1;
        }
        else if (score.rank == 2)
        {
            item.transform.Find("Sprite_RankBg").gameObject.GetComponent<Image>().sprite = Image_RankBg_2;
            item.transform.GetComponent<Image>().sprite = Image_ItemBg_2;
        }
        else if (score.rank == 3)
        {
            item.transform.Find("Sprite_RankBg").gameObject.GetComponent<Image>().sprite = Image_RankBg_3;
            item.transform.GetComponent<Image>().sprite = Image_ItemBg_3;
        }
        else
        {
            item.transform.Find("Sprite_RankBg").gameObject.GetComponent<Image>().sprite = Image_RankBg_4;
            item.transform.GetComponent<Image>().sprite = Image_ItemBg_4;

            Text rankText = item.transform.Find("Sprite_RankBg/Text_Ranking").gameObject.GetComponent<Text>();
            rankText.text = score.rank + "";
            rankText.gameObject.SetActive(true);

        }


        // The picture loads separately, so the row is returned before the profile image exists.
        StartCoroutine(SetImage(user, item));

        return item;
    }

    /// <summary>
    /// The profile image can arrive after the score, so the icon stays hidden until it is set, or
    /// until the row is destroyed.
    /// </summary>
    IEnumerator SetImage(IUserProfile user, GameObject item)
    {
        item.transform.Find("Sprite_IconBg").gameObject.SetActive(false);
        // Checked once per frame. A destroyed row compares equal to null in Unity, so the wait
        // also ends when DestroyItems removes the row.
        yield return new WaitUntil(()=> item == null || user.image!=null);
        if (item == null) yield break;
        item.transform.Find("Sprite_IconBg").gameObject.SetActive(true);
        item.transform.Find("Sprite_IconBg/Sprite_IconMask/Sprite_Icon").gameObject.GetComponent<Image>().sprite = Sprite.Create(user.image, new Rect(0, 0, user.image.width, user.image.height), new Vector2(0.5f, 0.5f));
    }

    public IUserProfile GetIUserProfile(IUserProfile[] users,string userid)
    {
        // Linear search that skips null entries and returns the first profile whose id matches, or
        // null when none does.
        foreach(var user in users)
        {
            if(user!=null)
            {
                if (user.id == userid)
                {
                    return user;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Callback passed to GameSocialManager.LoadScore; it rebuilds the list from the first page,
    /// scrolled to the top, and then fills in the player's own row.
    /// </summary>
    public void ReceiveScoreData(IScore[] _scores, IUserProfile[] users, IScore PlayerScore)
    {
        DestroyItems();
        scores = _scores;
        userPros =users;
        ScrollRect.verticalNormalizedPosition=1;
        startIndex = 0;
        AddItems();
        ReceiveMyScore(users, PlayerScore);
    }

    void AddItems()
    {

        // The loop walks every remaining score but builds only those in the 20-slot window
        // starting at startIndex. A score whose user has no profile in userPros is skipped, so a
        // page can hold fewer rows.
        for (int i = startIndex; i < scores.Length; i++)
        {
            if (i < startIndex + 20)
            {
                IUserProfile pro = GetIUserProfile(userPros, scores[i].userID);
                if (pro != null && scores[i] != null)
                {
                    GameObject item = CreateScoreItem(scores[i],pro);
                    Items.Add(item);
                }

            }

         }
        // Makes the content size fitter recompute the height now, so the scroll view covers the
        // new rows.
        contentSizeFitter.SetLayoutVertical();
    }

    //移除分数item
    public void DestroyItems()
    {
        // Destroy takes effect at the end of the frame, while the list is cleared at once.
        for (int i = 0; i < Items.Count; i++)
        {
            Destroy(Items[i]);
        }
        Items.Clear();
        // The player's row stays hidden until ReceiveMyScore shows it again.
        MyItem.SetActive(false);
    }
    #endregion

    /// <summary>
    /// The player's own row is shown only when both the score and its profile are found; otherwise
    /// it stays hidden from DestroyItems.
    /// </summary>
    public void ReceiveMyScore(IUserProfile[] users, IScore score)
    {
        IUserProfile user=null;

        if (score!=null)
        {
             user = GetIUserProfile(users, score.userID);
        }
        else
        {
            Debug.Log("score null");
        }
       
        

        if (user != null && score != null)
        {
            MyItem.transform.Find("Text_Name").gameObject.GetComponent<Text>().text = user.userName;
            MyItem.transform.Find("Text_Score").gameObject.GetComponent<Text>().text = score.value + "";

            // MyItem is reused across loads, so the rank text is hidden first and shown again only
            // for ranks above 3.
            MyItem.transform.Find("Sprite_RankBg/Text_Ranking").gameObject.SetActive(false);
            if (score.rank == 1)
            {
                MyItem.transform.Find("Sprite_RankBg").gameObject.GetComponent<Image>().sprite = Image_RankBg_1;
            }
            else if (score.rank == 2)
            {
                MyItem.transform.Find("Sprite_RankBg").gameObject.GetComponent<Image>().sprite = Image_RankBg_2;
            }
            else if (score.rank == 3)
            {
                MyItem.transform.Find("Sprite_RankBg").gameObject.GetComponent<Image>().sprite = Image_RankBg_3;
            }
            else
            {
                MyItem.transform.Find("Sprite_RankBg").gameObject.GetComponent<Image>().sprite = Image_RankBg_4;

                Text rankText = MyItem.transform.Find("Sprite_RankBg/Text_Ranking").gameObject.GetComponent<Text>();
                rankText.text = score.rank + "";
                rankText.gameObject.SetActive(true);

            }

            
            MyItem.SetActive(true);


            StartCoroutine(SetImage(user, MyItem));

        }
        else
        {
            Debug.Log("user null");
        }


    }

    public void SelectDaily(Toggle toggle)
    {
        // A toggle's change event also fires when the toggle is switched off; only switching it on
        // clears the rows and loads today's scores.
        if (toggle.isOn)
        {
            DestroyItems();
            GameSocialManager.LoadScore(TimeScope.Today, ReceiveScoreData);
            Debug.Log("SelectDaily" + toggle.isOn);
        }
      
    }
    public void SelectWeekly(Toggle toggle)
    {
        if (toggle.isOn)
        {
            DestroyItems();
            GameSocialManager.LoadScore(TimeScope.Week, ReceiveScoreData);
            Debug.Log("SelectWeekly" + toggle.isOn);
        }
       
    }

    public void SelectAllTime(Toggle toggle)
    {
        if (toggle.isOn)
        {
            DestroyItems();
            GameSocialManager.LoadScore(TimeScope.AllTime, ReceiveScoreData);
            Debug.Log("SelectAllTime" + toggle.isOn);
        }
       
    }

}
