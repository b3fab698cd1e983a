using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the music's time into half beats and tells the listener of each one passed: waves, beats
/// with their values, half beats, and the end of the music one beat after the last.
/// </summary>
public class MusicSynthController : MonoBehaviour, IMusicInterface
{
    public MapController mapController;

    IMusicBeatsListener listener;
    LevelData levelData;
    bool isPlaying;
    int lastHalfBeat;

    public void SetGameController(IMusicBeatsListener musicBeatsListener)
    {
        listener = musicBeatsListener;
    }

    public void StartPlay(LevelData data)
    {
        levelData = data;
        lastHalfBeat = -1;
        isPlaying = true;
        mapController.MusicPlay(data.MusicName);
        listener.OnMusicStart();
    }

    public void StopPlay()
    {
        isPlaying = false;
        mapController.MusicStop();
    }

    public void PausePlay()
    {
        mapController.audioSource.Pause();
    }

    public void Resume()
    {
        mapController.audioSource.UnPause();
    }

    public MapController GetMapcontroller()
    {
        return mapController;
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }

        int halfBeat = (int)(mapController.audioSource.time * 2 / levelData.OneBeatTime);
        while (isPlaying && lastHalfBeat < halfBeat)
        {
            lastHalfBeat++;
            int beat = lastHalfBeat / 2;
            int wave = beat / levelData.BeatsOfWave;
            int beatIndex = beat % levelData.BeatsOfWave;

            // A listener may start new music from OnMusicEnd, so nothing of this music runs after it.
            if (wave >= levelData.Waves.Count)
            {
                StopPlay();
                listener.OnMusicEnd();
                return;
            }

            List<Notes> notes = levelData.Waves[wave];
            if (lastHalfBeat % 2 == 1)
            {
                listener.OnHalfBeat(wave, beatIndex, BeatValue(notes, beatIndex));
                continue;
            }

            if (beatIndex == 0)
            {
                listener.OnMusicNextWave(notes, wave + 1 < levelData.Waves.Count ? levelData.Waves[wave + 1] : new List<Notes>());
            }

            int nextBeatIndex = -1;
            foreach (Notes note in notes)
            {
                if (note.BeatIndex > beatIndex && (nextBeatIndex < 0 || note.BeatIndex < nextBeatIndex))
                {
                    nextBeatIndex = note.BeatIndex;
                }
            }
            listener.OnBeat(wave, beatIndex, BeatValue(notes, beatIndex), nextBeatIndex, nextBeatIndex < 0 ? 0 : BeatValue(notes, nextBeatIndex));
        }
    }

    /// <summary>
    /// 1 for a LEFT note on the beat, 2 for a RIGHT one, 3 for both, 0 for none.
    /// </summary>
    static int BeatValue(List<Notes> notes, int beatIndex)
    {
        int value = 0;
        foreach (Notes note in notes)
        {
            if (note.BeatIndex == beatIndex)
            {
                value |= note.ThrowDirection == "LEFT" ? 1 : 2;
            }
        }
        return value;
    }
}
