/// <summary>
/// Named colours kept by Database.GetColor: button tints and one tile colour per lane.
/// </summary>
public enum ColorType {
    ButtonGreen,
    ButtonYellow,
    ButtonGray,
    TileEasy,
    TileMedium,
    TileHard,
    TileBonus
}
