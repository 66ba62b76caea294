using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level: its tiles, where the ball starts and its checkpoints (position -> value).
///
/// Text format of a level file (src/Resources/NAME.txt), one line per column from index 0:
///   start I H     the ball's start position (column I, height H); any line of the file
///   3             a tile at height 3 in this column
///   3c  3p        with a coin, with a point
///   3k2           a checkpoint of value 2 (may follow c or p: 3pk2)
///   1 5p          several tiles in one column, separated by spaces
///   -             an empty column (a gap)
/// Lines starting with # are comments.
/// </summary>
public class LevelData {
    public Position startPosition;
    public List<TileData> tiles = new List<TileData>();
    public Dictionary<Position, int> checkpoints = new Dictionary<Position, int>();

    public static LevelData CreateFromSave(string resourceName) {
        LevelData data = new LevelData();
        int index = 0;
        foreach (string rawLine in Resources.Load<TextAsset>(resourceName).text.Split('\n')) {
            string[] words = rawLine.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) {
                continue;
            }
            if (words[0] == "start") {
                data.startPosition = new Position(int.Parse(words[1]), int.Parse(words[2]));
                continue;
            }
            foreach (string word in words) {
                if (word != "-") {
                    data.AddTile(index, word);
                }
            }
            index++;
        }
        return data;
    }

    void AddTile(int index, string word) {
        int end = 0;
        while (end < word.Length && char.IsDigit(word[end])) {
            end++;
        }
        TileData tile = new TileData();
        tile.position = new Position(index, int.Parse(word.Substring(0, end)));
        for (; end < word.Length; end++) {
            if (word[end] == 'c') {
                tile.pickupData = new PickupData(PickupType.Coin);
            } else if (word[end] == 'p') {
                tile.pickupData = new PickupData(PickupType.Point);
            } else if (word[end] == 'k') {
                checkpoints[tile.position] = int.Parse(word.Substring(end + 1));
                break;
            }
        }
        tiles.Add(tile);
    }
}
