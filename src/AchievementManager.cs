using UnityEngine;

/// <summary>
/// Achievements 1 to 8 are kept in PlayerPrefs as "true" or "false".
/// </summary>
public class AchievementManager
{
    public void InitAchs()
    {
        for (int i = 1; i <= 8; i++)
        {
            if (!PlayerPrefs.HasKey("Achievement_" + i))
            {
                PlayerPrefs.SetString("Achievement_" + i, "false");
            }
        }
    }
}
