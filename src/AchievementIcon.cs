/*
 * Forwards begin, drag and end-drag events from an achievement icon to the scroll view that holds
 * it, so a drag that starts on an icon still scrolls the list, and holds whether that achievement
 * is unlocked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AchievementIcon : MonoBehaviour ,IBeginDragHandler,IDragHandler,IEndDragHandler
{

    public bool AchievementActivate;

    public ScrollRect scrollRect;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        scrollRect.OnBeginDrag(eventData);
        Debug.Log("AchievementIcon OnDragStart");
    }

    public void OnDrag(PointerEventData eventData)
    {
        scrollRect.OnDrag(eventData);
        Debug.Log("AchievementIcon OnDrag");
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        scrollRect.OnEndDrag(eventData);
        Debug.Log("AchievementIcon OnEndDrag");
    }




}
