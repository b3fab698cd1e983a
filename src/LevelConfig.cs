using System.Collections.Generic;
using GO = BigObjectData.GOTypeEnum;

/// <summary>
/// The levels of the main game, played in order from level 1. Each level ends with an empty wave,
/// so its last notes land before the music ends.
/// </summary>
public class LevelConfig
{
    public List<LevelData> levelDatas = new List<LevelData>();

    public virtual void InitConfig()
    {
        levelDatas.Add(new LevelData("Level_1", 0.5f, 8, new List<List<Notes>>
        {
            new List<Notes> { new Notes(0, "LEFT", 4, 1, GO.BigObject), new Notes(4, "RIGHT", 4, 1, GO.DIAMOND_Gem) },
            new List<Notes>
            {
                new Notes(0, "LEFT", 1, 1, GO.Grenade), new Notes(2, "RIGHT", 1, 0.5f, GO.RedBlood),
                new Notes(4, "LEFT", 4, 0.5f, GO.BigObject), new Notes(4, "RIGHT", 4, 0.5f, GO.BigObject),
            },
            new List<Notes>(),
        }));
        levelDatas.Add(new LevelData("Level_2", 0.4f, 8, new List<List<Notes>>
        {
            new List<Notes> { new Notes(0, "RIGHT", 4, 1, GO.Grenade), new Notes(2, "LEFT", 1, 0.5f, GO.DIAMOND_Gem), new Notes(4, "RIGHT", 1, 1, GO.RedBlood) },
            new List<Notes> { new Notes(0, "LEFT", 4, 0.5f, GO.RedBlood), new Notes(0, "RIGHT", 4, 0.5f, GO.Grenade), new Notes(4, "LEFT", 4, 1, GO.BigObject) },
            new List<Notes>(),
        }));
    }

    /// <summary>
    /// Levels count from 1; past the last one they start again from the first.
    /// </summary>
    public LevelData GetLevelDataWithLevel(int level)
    {
        return levelDatas[(level - 1) % levelDatas.Count];
    }
}
