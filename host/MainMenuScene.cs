/*
 * Builds the MainMenu scene in code. It first creates the camera, canvas and menu system, then
 * four empty screens on the menu's GUI layer, so that any screen can reference another before its
 * contents exist. It then creates the back button controller, fills each screen with its buttons
 * and labels, adds two popups to the popup layer, and adds one store item per product. The shared
 * overlays, event system and input controller follow. The MainMenuController comes last and
 * receives database prefabs plus the menu system, main menu and level select built above.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The MainMenu scene's objects, as its scene file would hold them.
/// </summary>
public static class MainMenuScene
{
    public static void Build()
    {
        Common.MainCamera();
        Canvas canvas = Common.Canvas();
        MenuSystem menuSystem = Common.MenuSystem(canvas);
        Transform gui = menuSystem.guiLayer.transform;
        Transform popups = menuSystem.popupLayer.transform;

        // All four screens are created before any of their contents, so the main menu's fields and
        // the Store button's lambda can point at screens that are filled in later.
        MainMenuGui mainMenu = Ui.Add<MainMenuGui>("MainMenuGui", gui, false);
        LevelSelectGui levelSelect = Ui.Add<LevelSelectGui>("LevelSelectGui", gui, false);
        DifficutlySelectGui difficulty = Ui.Add<DifficutlySelectGui>("DifficutlySelectGui", gui, false);
        StoreGui store = Ui.Add<StoreGui>("StoreGui", gui, false);

        // The back button lives directly under the canvas, outside the menu layers, and is given
        // the menu system and main menu to work with.
        BackButtonController backButton = Ui.Add<BackButtonController>("BackButton", canvas.transform);
        backButton.menuSystem = menuSystem;
        backButton.mainMenu = mainMenu;

        // The main menu: logo, daily challenge, play, editor, exit.
        mainMenu.difficultySelectGui = difficulty;
        mainMenu.levelSelectPanel = levelSelect;
        mainMenu.backButton = backButton;
        // The logo is a template from Engine.Prefab with a label child, while logoSpawner is an
        // empty node under the main menu.
        mainMenu.mainMenuLogoPrefab = Engine.Prefab("MainMenuLogo");
        Ui.Label("Logo", mainMenu.mainMenuLogoPrefab.transform, "Jump to the beat");
        mainMenu.logoSpawner = Ui.Node("LogoSpawner", mainMenu.transform).transform;
        Button daily = Ui.Button("DailyChallenge", mainMenu.transform, "Daily challenge", mainMenu.ButtonDailyChallengePressed);
        // The CanvasGroup and the Image are both added onto the daily challenge button's own
        // object; the particles and the two texts are its children.
        mainMenu.dailyChallangeButton = daily.gameObject.AddComponent<CanvasGroup>();
        mainMenu.dailyChallangeColor = daily.gameObject.AddComponent<Image>();
        mainMenu.particleSystem = Ui.Add<ParticleSystem>("DailyParticles", daily.transform).gameObject;
        mainMenu.dailyPercentText = Ui.Label("DailyPercent", daily.transform);
        mainMenu.dailyCountdownText = Ui.Label("DailyCountdown", daily.transform);
        Ui.Button("Play", mainMenu.transform, "Play", mainMenu.ButtonPlayPressed);
        Ui.Button("Editor", mainMenu.transform, "Editor", mainMenu.ButtonEditorPressed);
        Ui.Button("Exit", mainMenu.transform, "Exit", mainMenu.ButtonExitPressed);
        mainMenu.oppoMoreGameButton = Ui.Button("MoreGames", mainMenu.transform, "More games", mainMenu.GoOppoMoreButton).gameObject;
        // The More games button is built and then deactivated. GameObject.Find, which Program's
        // click command uses, returns only active objects, so that command cannot reach this
        // button.
        mainMenu.oppoMoreGameButton.SetActive(false);
        // The lambda captures the StoreGui created above, so this button opens that store screen.
        Ui.Button("Store", mainMenu.transform, "Store", () => mainMenu.ButtonOpenScreen(store));

        // Level select: the pack's grid of level buttons, pack arrows, totals, character, popups.
        LevelButton levelButton = Ui.Prefab<LevelButton>("LevelButton");
        // The level button template carries both its Button and its Text label on its own object,
        // with the Lock image as a child. LevelGrid receives the template and a GridLayoutGroup.
        levelButton.gameObject.AddComponent<Button>();
        levelButton.label = levelButton.gameObject.AddComponent<Text>();
        levelButton.lockImage = Ui.Add<Image>("Lock", levelButton.transform);
        levelSelect.levelGrid = Ui.Add<LevelGrid>("LevelGrid", levelSelect.transform);
        levelSelect.levelGrid.levelButtonprefab = levelButton;
        levelSelect.levelGrid.gridLayout = levelSelect.levelGrid.gameObject.AddComponent<GridLayoutGroup>();
        // Only the GameObjects of the pack arrows are kept, not their Button components.
        levelSelect.previousButton = Ui.Button("PreviousPack", levelSelect.transform, "<", levelSelect.ButtonPreviousLevelPack).gameObject;
        levelSelect.nextButton = Ui.Button("NextPack", levelSelect.transform, ">", levelSelect.ButtonNextLevelPack).gameObject;
        levelSelect.levelPackNameText = Ui.Label("PackName", levelSelect.transform);
        levelSelect.starsText = Ui.Label("Stars", levelSelect.transform);
        levelSelect.coinsText = Ui.Label("Coins", levelSelect.transform);
        GameObject character = Ui.Node("CharacterSelection", levelSelect.transform);
        levelSelect.characterSelectionButtonText = Ui.Label("CharacterName", character.transform);
        levelSelect.characterSelectionButtonBallSpriteAnimator = Ui.Add<BallSpriteAnimation>("CharacterBall", character.transform);
        levelSelect.characterSelectionButtonBallSpriteAnimator.image = levelSelect.characterSelectionButtonBallSpriteAnimator.gameObject.AddComponent<Image>();
        Ui.Button("Tutorial", levelSelect.transform, "Tutorial", levelSelect.ButtonTutorialClicked);
        Ui.Button("Back", levelSelect.transform, "Back", levelSelect.ButtonBackToPreviousScreen);

        // Here the popups are objects on the popup layer, not templates from a prefab. They still
        // get the same Message and Stars labels and an OK close button.
        PackLockedPopup locked = Ui.Add<PackLockedPopup>("PackLockedPopup", popups, false);
        locked.messageText = Ui.Label("Message", locked.transform);
        locked.starsText = Ui.Label("Stars", locked.transform);
        Ui.Button("Close", locked.transform, "OK", locked.ButtonCloseCurrentPopup);
        levelSelect.levelpackLockedPopup = locked;
        ComingSoonPopup comingSoon = Ui.Add<ComingSoonPopup>("ComingSoonPopup", popups, false);
        comingSoon.messageText = Ui.Label("Message", comingSoon.transform);
        comingSoon.starsText = Ui.Label("Stars", comingSoon.transform);
        Ui.Button("Close", comingSoon.transform, "OK", comingSoon.ButtonCloseCurrentPopup);
        levelSelect.comingSoonPopup = comingSoon;

        // Today's difficulty for the daily challenge.
        Ui.Button("Easy", difficulty.transform, "Easy", difficulty.ButtonEasy);
        Ui.Button("Medium", difficulty.transform, "Medium", difficulty.ButtonMedium);
        Ui.Button("Hard", difficulty.transform, "Hard", difficulty.ButtonHard);

        // The store: the player's coins, an item a product with its buy button, exchange, back.
        store.coinsText = Ui.Label("StoreCoins", store.transform);
        // The handler is chosen through a selector because it is a method on the StoreItem that
        // Item creates. Item calls the selector only after that item exists.
        Item(store, Products.shieldForever, item => item.ButtonShieldForever);
        Item(store, Products.smallCoin1000, item => item.ButtonBuyPressed1000);
        Item(store, Products.OpenAllMap, item => item.ButtonOpenAllMap);
        Item(store, Products.FreeCheckpoints, item => item.ButtonBuyFreePoint);
        // The gift pack item is kept so the Exchange button can be bound to that item's Exchange
        // method.
        StoreItem gift = Item(store, Products.GiftPack51, item => item.ButtonBuy51PackGift);
        Ui.Button("Exchange", store.transform, "Exchange", gift.Exchange);
        Ui.Button("Back", store.transform, "Back", store.ButtonBackToPreviousScreen);

        Common.Overlays(canvas);
        Common.EventSystem();
        // The returned controller is not stored, so nothing in this scene is wired to it.
        Common.InputController();

        // The controller is created last, after every object it references.
        MainMenuController controller = Ui.Add<MainMenuController>("MainMenuController", null);
        controller.prefabDatabasePrefab = Ui.Prefab<Database>("Database");
        controller.configDatabasePrefab = Ui.Prefab<ConfigDatabase>("ConfigDatabase");
        controller.saveDatabasePrefab = Ui.Prefab<SaveDatabase>("SaveDatabase");
        controller.saveManagerPrefab = Ui.Prefab<SaveManager>("SaveManager");
        controller.dailyEventControllerPrefab = Ui.Prefab<DailyEventController>("DailyEventController");
        controller.menuSystem = menuSystem;
        controller.mainMenuGui = mainMenu;
        controller.levelSelectGui = levelSelect;
    }

    /// <summary>
    /// A store item: its coins and price texts, its offer title and its buy button.
    /// </summary>
    static StoreItem Item(StoreGui store, Products product, System.Func<StoreItem, UnityEngine.Events.UnityAction> buy)
    {
        // Every name comes from the enum value's text. For example, GiftPack51 yields the node
        // "GiftPack51", the labels "GiftPack51 Coins" and "GiftPack51 Price", and the button "Buy
        // GiftPack51".
        StoreItem item = Ui.Add<StoreItem>(product.ToString(), store.transform);
        item.productToBuy = product;
        item.coinText = Ui.Label(product + " Coins", item.transform);
        item.priceText = Ui.Label(product + " Price", item.transform);
        item.OffTitle = Ui.Node("OffTitle", item.transform);
        Ui.Button("Buy " + product, item.transform, "Buy", buy(item));
        return item;
    }
}
