/// <summary>
/// One object thrown in a wave. TotalFlyCount 4 flies the five-point down path, 1 the two-point
/// straight path; StageFlyingBeat is the length of each later stage in beats (1 or 0.5).
/// </summary>
public class Notes
{
    public int BeatIndex;
    public string ThrowDirection;
    public int TotalFlyCount;
    public float StageFlyingBeat;
    public BigObjectData.GOTypeEnum GOType;

    public Notes(int beatIndex, string throwDirection, int totalFlyCount, float stageFlyingBeat, BigObjectData.GOTypeEnum goType)
    {
        BeatIndex = beatIndex;
        ThrowDirection = throwDirection;
        TotalFlyCount = totalFlyCount;
        StageFlyingBeat = stageFlyingBeat;
        GOType = goType;
    }
}
