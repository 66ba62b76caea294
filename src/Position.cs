using System;

/// <summary>
/// A tile slot: index counts columns from the level start, height counts rows from the bottom.
/// Compared by value, so it serves as a Dictionary key.
/// </summary>
[Serializable]
public struct Position : IEquatable<Position> {
    public int index;
    public int height;

    public Position(int index, int height) {
        this.index = index;
        this.height = height;
    }

    public bool Equals(Position other) {
        return index == other.index && height == other.height;
    }

    public override bool Equals(object obj) {
        return obj is Position && Equals((Position)obj);
    }

    public override int GetHashCode() {
        return index * 397 ^ height;
    }

    public static bool operator ==(Position a, Position b) {
        return a.Equals(b);
    }

    public static bool operator !=(Position a, Position b) {
        return !a.Equals(b);
    }
}
