/*
 * A serializable integer pair that adds component by component, so (1, 2) + (3, 4) gives (4, 6),
 * and prints as "(4, 6)".
 */
using System;

[Serializable]
public struct Vector2I
{
    public int x;
    public int y;

    public Vector2I(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2I operator +(Vector2I a, Vector2I b)
    {
        return new Vector2I(a.x + b.x, a.y + b.y);
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
