/*
 * Flag component that ImageEffect sets on hits and reads to choose an animation.
 */
using UnityEngine;
using UnityEngine.UI;
public class Novice : MonoBehaviour
{
    public bool isAccurateHitTime;
}
