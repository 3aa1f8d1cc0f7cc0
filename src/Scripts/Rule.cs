/*
 * Per-colour counts for a level rule; Check needs all three counts to match exactly.
 */
using System;

[Serializable]
public class Rule
{
    public int red = 0;
    public int green = 0;
    public int blue = 0;

    public bool Check(Rule other)
    {
        return red == other.red && green == other.green && blue == other.blue;
    }
}
