/*
 * Serializable level data: a tile list plus six rules, created empty so code reading rules[0] to
 * rules[5] works on a new level.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class Level
{
    public List<TileInfo> tiles = new List<TileInfo>();
    public List<Rule> rules = new List<Rule>();

    public Level()
    {
        for (int i = 0; i < 6; i++)
        {
            rules.Add(new Rule());
        }
    }
}
