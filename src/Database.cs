using System;
using UnityEngine;

/// <summary>
/// Prefab of the game's fixed content: the level packs (pack n, level m is the resource
/// "level_n_m", both from 1), the named colours and the characters.
/// </summary>
public class Database : MonoBehaviour {

    [Serializable]
    public class Character {
        public string spriteResourceName;
    }

    [Serializable]
    public class CharacterEntry {
        public CharacterId id;
        public Character character;
    }

    public static Database Instance;

    public LevelPack[] levelPacks = { Pack(1), Pack(2), Pack(3) };

    /// <summary>
    /// One colour per ColorType, in the enum's order.
    /// </summary>
    public Color[] colors = {
        new Color(0.30f, 0.80f, 0.35f),  // ButtonGreen
        new Color(1.00f, 0.80f, 0.20f),  // ButtonYellow
        new Color(0.55f, 0.55f, 0.55f),  // ButtonGray
        new Color(0.40f, 0.75f, 1.00f),  // TileEasy
        new Color(1.00f, 0.60f, 0.20f),  // TileMedium
        new Color(0.90f, 0.25f, 0.30f),  // TileHard
        new Color(0.75f, 0.40f, 1.00f)   // TileBonus
    };

    public CharacterEntry[] characters = {
        new CharacterEntry { id = CharacterId.Default, character = new Character { spriteResourceName = "ball_default" } },
        new CharacterEntry { id = CharacterId.Blob, character = new Character { spriteResourceName = "ball_blob" } },
        new CharacterEntry { id = CharacterId.Smurf, character = new Character { spriteResourceName = "ball_smurf" } }
    };

    static LevelPack Pack(int number) {
        LevelPack pack = new LevelPack();
        pack.levelResources = new string[9];
        for (int i = 0; i < pack.levelResources.Length; i++) {
            pack.levelResources[i] = "level_" + number + "_" + (i + 1);
        }
        return pack;
    }

    void Awake() {
        Instance = this;
    }

    public Color GetColor(ColorType type) {
        return colors[(int)type];
    }

    public CharacterEntry[] GetAllCharacters() {
        return characters;
    }
}
