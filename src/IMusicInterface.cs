/// <summary>
/// Plays a level's music and tells one listener of its beats.
/// </summary>
public interface IMusicInterface
{
    void SetGameController(IMusicBeatsListener listener);
    void StartPlay(LevelData levelData);
    void StopPlay();
    void PausePlay();
    void Resume();
    MapController GetMapcontroller();
}
