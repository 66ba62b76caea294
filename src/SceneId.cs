/// <summary>
/// Scenes by build index (build list: Loader, MainMenu, Game, Editor).
/// </summary>
public enum SceneId {
    Menu = 1,
    Game = 2,
    Editor = 3,
    DailyChallengeEditor = 4
}
