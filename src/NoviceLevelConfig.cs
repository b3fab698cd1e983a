using System.Collections.Generic;
using GO = BigObjectData.GOTypeEnum;

/// <summary>
/// The tutorial round: its notes are not thrown, they only light the hints on their beats.
/// </summary>
public class NoviceLevelConfig : LevelConfig
{
    public override void InitConfig()
    {
        levelDatas.Add(new LevelData("Novice", 0.5f, 4, new List<List<Notes>>
        {
            new List<Notes> { new Notes(0, "LEFT", 4, 1, GO.BigObject), new Notes(2, "RIGHT", 4, 1, GO.BigObject) },
            new List<Notes> { new Notes(0, "LEFT", 1, 1, GO.BigObject), new Notes(0, "RIGHT", 1, 1, GO.BigObject) },
            new List<Notes>(),
        }));
    }
}
