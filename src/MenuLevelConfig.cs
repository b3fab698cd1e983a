using System.Collections.Generic;

/// <summary>
/// The menu music: beats to nod to, with no notes.
/// </summary>
public class MenuLevelConfig : LevelConfig
{
    public override void InitConfig()
    {
        levelDatas.Add(new LevelData("Menu", 0.5f, 8, new List<List<Notes>> { new List<Notes>(), new List<Notes>() }));
    }
}
