using UnityEngine;

/// <summary>
/// One thrown note, set up by the GameController from its Notes and NotePositionConfig. Times are
/// music times in seconds: the note meets its punch point at accurateBeatTime, can be punched within
/// minDeviationBeatTime of it (accurately within minAccurateBeatTime), and is missed after deadlineTime.
/// </summary>
public abstract class NoteControllerBase : MonoBehaviour
{
    protected GameController gameController;

    public string ThrowDirection;
    public Vector3[] NoteEachStagePos;
    public int TotalFlyCount;
    public float StageFlyingBeat;
    public float oneBeatTime;
    public float StageFlyingTime;
    public float TotalflyingTime;
    public float GravityY;
    public float accurateBeatTime;
    public float minAccurateBeatTime;
    public float minDeviationBeatTime;
    public float deadlineTime;
    public Vector3 SwipeHidePosition;
    public Vector3 MissFallPos;
    public int GOType;
    public bool isHit;

    public abstract void PopulateInitialValues(bool defaultPunchPosition = true);
    public abstract void ChangeToAccuratePunch();
    public abstract void ChangeAccuratePunchNotOffset();
    public abstract void ChangeToNoneAccuratePunch();
    public abstract void Destroyself();
}
