using System;

/// <summary>
/// A tile slot: index counts columns from the level start, height counts rows from the bottom.
/// A struct of two ints compares by value, so it serves as a Dictionary key.
/// </summary>
[Serializable]
public struct Position {
    public int index;
    public int height;

    public Position(int index, int height) {
        this.index = index;
        this.height = height;
    }
}
