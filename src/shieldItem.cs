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
    /// shield3Forever gives 3 lives for nothing (the shieldForever product is already paid);
    /// nil gives no life.
    /// </summary>
    public static shieldItem GetItem(preGameStore type) {
        if (type == preGameStore.shield3Forever) {
            return new shieldItem(type, 3, 0);
        }
        foreach (shieldItem item in buyable) {
            if (item.type == type) {
                return item;
            }
        }
        return new shieldItem(preGameStore.nil, 0, 0);
    }
}
