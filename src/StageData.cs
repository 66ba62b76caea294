using System;

/// <summary>
/// A stage to play: its level resource and where it sits (pack and level, both from 0).
/// </summary>
[Serializable]
public class StageData {
    public string levelResource;
    public int levelPackNumber;
    public int levelNumber;

    public StageData() {
    }

    public StageData(string levelResource, int levelPackNumber, int levelNumber) {
        this.levelResource = levelResource;
        this.levelPackNumber = levelPackNumber;
        this.levelNumber = levelNumber;
    }
}
