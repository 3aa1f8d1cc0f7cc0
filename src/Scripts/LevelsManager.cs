/*
 * Holds levels by index. Both methods first pad the list with default Levels until index num
 * exists, so the list grows as needed.
 */
using System.Collections.Generic;

public class LevelsManager : Singleton<LevelsManager>
{
    /// <summary>
    /// 100 is only the starting capacity, not a limit.
    /// </summary>
    public List<Level> levels = new List<Level>(100);

    public Level GetLevel(int num)
    {
        while (levels.Count < num + 1)
        {
            levels.Add(new Level());
        }

        return levels[num];
    }

    public void SaveLavel(int num, Level level)
    {
        while (levels.Count < num + 1)
        {
            levels.Add(new Level());
        }

        levels[num] = level;
    }
}
