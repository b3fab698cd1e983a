using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the notes that have finished flying, to be thrown again.
/// </summary>
public class PoolMgr
{
    static PoolMgr instance;

    List<NoteControllerBase> pool = new List<NoteControllerBase>();

    public static PoolMgr Instance()
    {
        if (instance == null)
        {
            instance = new PoolMgr();
        }
        return instance;
    }

    /// <summary>
    /// A pooled note that still exists, else a new copy of the prefab under parent.
    /// </summary>
    public NoteControllerBase GetNote(GameObject prefab, Transform parent)
    {
        while (pool.Count > 0)
        {
            NoteControllerBase note = pool[0];
            pool.RemoveAt(0);
            if (note != null)
            {
                return note;
            }
        }
        return GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity, parent).GetComponent<NoteControllerBase>();
    }

    public void ReturnNoteToPool(NoteControllerBase note)
    {
        if (!pool.Contains(note))
        {
            pool.Add(note);
        }
    }
}
