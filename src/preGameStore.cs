/// <summary>
/// The shield chosen before a run: nil is none, shield1-3 are bought with coins for one run,
/// shield3Forever comes with the bought shieldForever product.
/// </summary>
public enum preGameStore {
    nil,
    shield1,
    shield2,
    shield3,
    shield3Forever
}
