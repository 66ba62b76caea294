/*
 * Holds one run's statistics: progress, the positions of collected points and coins, the last
 * checkpoint, and whether daily coins were doubled. The copy constructor builds new lists so a
 * snapshot stays fixed while the original keeps changing.
 */
using System.Collections.Generic;

public class PlayStats {
    public float progress;
    public LinkedList<Position> pointsCollected = new LinkedList<Position>();
    public LinkedList<Position> coinsCollected = new LinkedList<Position>();
    /// <summary>
    /// -1 together with a null position means no checkpoint has been reached.
    /// </summary>
    public int lastCheckpointValue = -1;
    public Position? lastCheckpointPosition = null;
    public bool dailyCoinsDoubled = false;
    public int NumberOfPointsCollected {
        get { return pointsCollected.Count; }
    }
    public int NumberOfCoinsCollected {
        get { return coinsCollected.Count; }
    }

    /// <summary>
    /// progress = 0
    /// pointsCollected = new LinkedList<Position>()
    /// coinsCollected = new LinkedList<Position>()
    /// </summary>
    public PlayStats() {
        this.progress = 0;
        this.pointsCollected = new LinkedList<Position>();
        this.coinsCollected = new LinkedList<Position>();
        lastCheckpointPosition = null;
        lastCheckpointValue = -1;
        dailyCoinsDoubled = false;
    }
    /// <summary>
    /// Position is used as Position?, so it is a value type, and copying the lists copies the
    /// positions themselves.
    /// </summary>
    public PlayStats(PlayStats other) {
        this.progress = other.progress;
        this.pointsCollected = new LinkedList<Position>();
        foreach (Position position in other.pointsCollected)
            this.pointsCollected.AddLast(position);
        this.coinsCollected = new LinkedList<Position>();
        foreach (Position position in other.coinsCollected) {
            this.coinsCollected.AddLast(position);
        }
        this.lastCheckpointPosition = other.lastCheckpointPosition;
        this.lastCheckpointValue = other.lastCheckpointValue;
        this.dailyCoinsDoubled = other.dailyCoinsDoubled;
    }
}
