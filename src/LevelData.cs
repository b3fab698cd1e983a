using System.Collections.Generic;

/// <summary>
/// One song: its clip name, the length of a beat in seconds, the beats of each wave, and the
/// notes of each wave.
/// </summary>
public class LevelData
{
    public string MusicName;
    public float OneBeatTime;
    public int BeatsOfWave;
    public List<List<Notes>> Waves;

    public LevelData(string musicName, float oneBeatTime, int beatsOfWave, List<List<Notes>> waves)
    {
        MusicName = musicName;
        OneBeatTime = oneBeatTime;
        BeatsOfWave = beatsOfWave;
        Waves = waves;
    }
}
