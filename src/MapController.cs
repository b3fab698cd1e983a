using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the music of every level at start, reporting LoadingProgress from 0 to 1, and plays it on
/// audioSource.
/// </summary>
public class MapController : MonoBehaviour
{
    public AudioSource audioSource;
    public bool _loadComplete;
    public float LoadingProgress;

    Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    void Start()
    {
        StartCoroutine(LoadMusic());
    }

    /// <summary>
    /// One clip at a time; the progress counts the clips done plus the current clip's progress.
    /// </summary>
    IEnumerator LoadMusic()
    {
        List<string> musicNames = new List<string>();
        foreach (LevelConfig config in new LevelConfig[] { new LevelConfig(), new MenuLevelConfig(), new NoviceLevelConfig() })
        {
            config.InitConfig();
            config.levelDatas.ForEach(data => musicNames.Add(data.MusicName));
        }

        for (int i = 0; i < musicNames.Count; i++)
        {
            ResourceRequest request = Resources.LoadAsync<AudioClip>(musicNames[i]);
            while (!request.isDone)
            {
                LoadingProgress = (i + request.progress) / musicNames.Count;
                yield return null;
            }
            clips[musicNames[i]] = (AudioClip)request.asset;
        }
        LoadingProgress = 1;
        _loadComplete = true;
    }

    public void MusicPlay(string musicName)
    {
        audioSource.clip = clips[musicName];
        audioSource.time = 0;
        audioSource.Play();
    }

    public void MusicStop()
    {
        audioSource.Stop();
    }

    public void SetLoop(bool isLoop)
    {
        audioSource.loop = isLoop;
    }
}
