/*
 * Static tables of note path points and of effect, hide and miss positions, with left and right
 * mirrored by the sign of X. The down paths have five points, with Z falling from 200 to 0. The
 * collide effect tables have one entry per stage change, which NoteController indexes by
 * FlyingStage - 2.
 */
using UnityEngine;

public class NotePositionConfig
{
    private const float _BallPosZ = 200.0f;
    //打击位置

    public static Vector3[] LeftDownPosition =
    {
    new Vector3(-60.0f, 427.0f, _BallPosZ),new Vector3(-60.0f, 154.0f, _BallPosZ),
   new Vector3(-80.0f, 60.0f, 133.3f),new Vector3(-90.0f, -18.0f, 66.6f),
  new Vector3(-77.0f, -13.0f, 0)
};

    public static Vector3[] RightDownPosition =
    {
    new Vector3(60.0f, 427.0f, _BallPosZ),new Vector3(60.0f, 154.0f, _BallPosZ),
    new Vector3(80.0f, 60.0f, 133.3f),new Vector3(90.0f, -18.0f, 66.6f),
    new Vector3(77.0f, -13.0f, 0)
};

    /// <summary>
    /// Two-point paths: a single arc from the far side at Z 200 to near the centre at Z 0.
    /// </summary>
    public static Vector3[] LeftPosition =
    {
        new Vector3(-402f, -4.3f, _BallPosZ),new Vector3(-87.8f, -5.0f, 0),
    };
    public static Vector3[] RightPosition =
    {
        new Vector3(402f, -4.3f, _BallPosZ),new Vector3(87.8f, -5.0f, 0)
    };
    //划水隐藏的地方
    public static Vector3 RightSwipeHide = new Vector3(440, -60, _BallPosZ + 0.85513f);
    public static Vector3 LeftSwipeHide = new Vector3(-440, -60, _BallPosZ + 0.85513f);

    //Miss时候落点
    public static Vector3 Miss_LeftDownPosition = new Vector3(-60.6f, -60.2f, -40f);
    /// <summary>
    /// Miss fall points lie below the hit points, at negative Z.
    /// </summary>
    public static Vector3 Miss_RightDownPosition = new Vector3(60.6f, -60.2f, -40f);
    public static Vector3 Miss_LeftPosition = new Vector3(-48, -40, -20);
    public static Vector3 Miss_RightPosition = new Vector3(48, -40, -20);

    #region 轨迹坐标配置

    public static Vector2 LeftNotelastposition;//左键音符的最后一个点的位置
    public static Vector2 RightNotelastposition;//右键音符的最后一个点的位置
    #endregion

    #region feedback effect 的位置配置

    /// <summary>
    /// Each entry lies close to down-path points 1 to 3, so the effect appears where the note
    /// changes direction.
    /// </summary>
    public static Vector3[] CollideEffectPosLeft =
    {
       new Vector3 (-60.0f, 155.0f, _BallPosZ),
       new Vector3 (-80.0f, 61.0f, 133.3f),
       new Vector3 (-90.0f, -20.0f, 66.6f),
    };

    public static Vector3[] CollideEffectPosRight =
   {
       new Vector3 (60.0f, 155.0f, _BallPosZ),
       new Vector3 (80.0f, 61.0f, 133.3f),
       new Vector3 (90.0f, -20.0f, 66.6f),
    };

    #endregion
}
