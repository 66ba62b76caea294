/// <summary>
/// A shield choice of the pre-game store: the lives it gives for the run and its price in coins.
/// </summary>
public class shieldItem {
    public preGameStore type;
    public int life;
    public int coinNumber;

    public shieldItem(preGameStore type, int life, int coinNumber) {
        this.type = type;
        this.life = life;
        this.coinNumber = coinNumber;
    }

    /// <summary>
    /// The one-run shields offered for coins.
    /// </summary>
    public static readonly shieldItem[] buyable = {
        new shieldItem(preGameStore.shield1, 1, 20),
        new shieldItem(preGameStore.shield2, 2, 35),
        new shieldItem(preGameStore.shield3, 3, 50)
    };

    /// <summary>
    /// One of the buyable shields; the forever shield's 3 lives come from IngameGui.
    /// </summary>
    public static shieldItem GetItem(preGameStore type) {
        return System.Array.Find(buyable, item => item.type == type);
    }
}
