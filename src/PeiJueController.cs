using UnityEngine;

/// <summary>
/// The monkeys beside the stage; index is 1-based.
/// </summary>
public class PeiJueController : MonoBehaviour
{
    public Animation[] Monkeys;

    public void Play_Monkey_shengqi_Ani(int index)
    {
        Monkeys[index - 1].Play("Monkey_shengqi");
    }

    public void Play_Monkey_touzhi_Ani(int index)
    {
        Monkeys[index - 1].Play("Monkey_touzhi");
    }

    /// <summary>
    /// Without isForce the nod waits for the running animation to finish rather than cut it.
    /// </summary>
    public void Play_Monkey_diantou_Ani(int index, bool isForce)
    {
        if (isForce || !Monkeys[index - 1].isPlaying)
        {
            Monkeys[index - 1].Play("Monkey_diantou");
        }
    }
}
