/*
 * Drives UI feedback for a set of child Novice images. Awake gathers the Novice and Animation
 * components under this object and resets each image to the normal sprite. Later calls choose a
 * sprite and an animation by index. SetNoviceColor records whether a hit was accurate, and
 * EnlargeEffectFunc reads that flag, so EnlargeEffectFunc should run after SetNoviceColor for the
 * same index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageEffect : MonoBehaviour
{
    Novice[] MyNovice;
    [HideInInspector]
    public Animation[] MyAnimation;
    public Sprite L_Pressed;
    public Sprite R_Pressed;
    public Sprite LR_Pressed;
    public Sprite normal;
    private void Awake()
    {
        MyNovice = this.GetComponentsInChildren<Novice>();
        // Entry i here is always used together with MyNovice[i], so both lookups must return
        // matching children in the same order.
        MyAnimation = this.GetComponentsInChildren<Animation>(); 
        setspritenormal();
    }

    public void EnlargeEffectFunc(int _index)
    {
        if (MyNovice[_index].isAccurateHitTime)
        {
            MyAnimation[_index].Play("NoviceHitAnimation");    
        }
        else
        {
            MyAnimation[_index].Play("NoviceNomalAnimation");
        } 
    }

    public void SetNoviceColor(int index, bool is_perfect_Hit_time, string HitState = null)
    {
        if (is_perfect_Hit_time)
        {
            MyNovice[index].isAccurateHitTime = true;
            // Matching is exact and case-sensitive, so null or any other string falls through to
            // the normal sprite.
            switch (HitState)
            {
                case "left":
                    MyNovice[index].gameObject.GetComponent<Image>().sprite = L_Pressed;
                    break;
                case "Right":
                    MyNovice[index].gameObject.GetComponent<Image>().sprite = R_Pressed;
                    break;
                case "leftAndRight":
                    MyNovice[index].gameObject.GetComponent<Image>().sprite = LR_Pressed;
                    break;
                default:
                    MyNovice[index].gameObject.GetComponent<Image>().sprite = normal;
                    break;
            }
        }
        else
        {
            MyNovice[index].isAccurateHitTime = false;
            MyNovice[index].gameObject.GetComponent<Image>().sprite = normal;
        }

    }
    public void setspritenormal()
    {
        for (int i =0;i < MyNovice.Length; i++)
        {
            MyNovice[i].gameObject.GetComponent<Image>().sprite = normal;
            MyAnimation[i].Play("NoviceNoneAniamtion");
        }
    }
}
