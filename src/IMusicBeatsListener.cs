using System.Collections.Generic;

/// <summary>
/// Told by the music of its beats. A beat's value is 1 when a LEFT note is thrown on it, 2 for a
/// RIGHT one, 3 for both and 0 for none; nextBeatIndex is the next beat of the wave with notes, or -1.
/// </summary>
public interface IMusicBeatsListener
{
    void OnBeat(int wavIndex, int beatIndex, int value, int nextBeatIndex, int nextBeatValue);
    void OnHalfBeat(int wavIndex, int beatIndex, int value);
    void OnMusicStart();
    void OnMusicEnd();
    void OnMusicLoop(int loopIndex, float optRate);
    void OnMusicNextWave(List<Notes> notes, List<Notes> NextNotes);
}
