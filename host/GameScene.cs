/*
 * Builds the Game scene in code. The GameController receives two kinds of object: templates made
 * by Ui.Prefab for its databases, managers and audio, and objects made by Ui.Add for its per-run
 * controllers, including a CameraController added to the main camera. A single canvas then
 * receives the floating numbers, the GUI controller and its menu system, and the overlays. The HUD
 * and results screens go on the menu's GUI layer, and the music select and shield store go on its
 * popup layer. The helper methods each build one subtree and return the component the caller
 * stores. The menu system is built before those screens because they are parented under its
 * layers.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The Game scene's objects, as its scene file would hold them: the game controller with its prefabs
/// and controllers, and the canvas with the HUD, the results, their popups and the overlays.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        GameController game = Ui.Add<GameController>("GameController", null);
        // The fields ending in Prefab take templates from Ui.Prefab; the controllers below take
        // objects made by Ui.Add with a null parent.
        game.prefabDatabasePrefab = Ui.Prefab<Database>("Database");
        game.configDatabasePrefab = Ui.Prefab<ConfigDatabase>("ConfigDatabase");
        game.saveDatabasePrefab = Ui.Prefab<SaveDatabase>("SaveDatabase");
        game.sectionDatabasePrefab = Ui.Prefab<SectionDatabase>("SectionDatabase");
        game.saveManagerPrefab = Ui.Prefab<SaveManager>("SaveManager");
        // Audio is assembled by the Audio method rather than by a plain Ui.Prefab call, because it
        // needs sources and a character sound table attached.
        game.audioControllerPrefab = Audio();
        game.achievementControllerPrefab = Ui.Prefab<AchievementController>("AchievementController");
        game.qualityManagerPrefab = Ui.Prefab<QualityManager>("QualityManager");
        game.dailyEventControllerPrefab = Ui.Prefab<DailyEventController>("DailyEventController");

        game.beatController = Ui.Add<BeatController>("BeatController", null);
        game.levelController = Ui.Add<LevelController>("LevelController", null);
        game.ballController = Ui.Add<BallController>("BallController", null);
        game.inputController = Common.InputController();
        // CameraController is added onto the object Common.MainCamera creates, so the game's
        // camera controller sits on the camera tagged MainCamera.
        game.cameraController = Common.MainCamera().gameObject.AddComponent<CameraController>();
        game.backgroundController = Ui.Add<BackgroundShaderController>("BackgroundShader", null);
        game.playStatsController = Ui.Add<PlayStatsController>("PlayStatsController", null);
        game.startMachine = Ui.Add<StartMachineController>("StartMachine", null);

        // Called with no argument, so this canvas takes the default name "Canvas".
        Canvas canvas = Common.Canvas();
        game.floatingNumberController = Ui.Add<FloatingNumberController>("FloatingNumbers", canvas.transform);
        game.floatingNumberController.numberText = Ui.Label("FloatingNumber", game.floatingNumberController.transform);

        GameGuiController gui = Ui.Add<GameGuiController>("GameGui", canvas.transform);
        // The background is a CanvasGroup directly under the canvas, as a sibling of GameGui, not
        // a child of it.
        gui.background = Ui.Add<CanvasGroup>("Background", canvas.transform);
        // This must come before the next four lines, which read guiLayer and popupLayer from the
        // menu system it returns.
        gui.menuSystem = Common.MenuSystem(canvas);
        gui.ingameGui = Ingame(gui.menuSystem.guiLayer.transform);
        // Results takes the whole menu system, not just a layer: it needs guiLayer for its screens
        // and ShowRateItDialog for the Rate button.
        gui.resultsGui = Results(gui.menuSystem);
        gui.musicSelectGui = MusicSelect(gui.menuSystem.popupLayer.transform);
        gui.preGameStoreGui = ShieldStore(gui.menuSystem.popupLayer.transform);
        // Nothing in this scene stores or wires the SecretCorner component.
        Ui.Add<SuperSecret>("SecretCorner", canvas.transform);
        // The overlays are created under the same canvas after all the GUI above.
        Common.Overlays(canvas);
        Common.EventSystem();
    }

    /// <summary>
    /// The audio prefab: silent music and sound sources, and the characters' sounds on a child.
    /// </summary>
    static AudioEvents Audio()
    {
        // Holds the two audio source templates and the character sound table; the CharacterSounds
        // manager is added as a child of this prefab.
        AudioEvents audio = Ui.Prefab<AudioEvents>("AudioEvents");
        // The music loops for as long as a run lasts.
        audio.musicSourcePrefab = Source("MusicSource", AudioClip.Silent("Music", 120f));
        audio.musicSourcePrefab.loop = true;
        audio.soundSourcePrefab = Source("SoundSource", AudioClip.Silent("Sound", 0.5f));
        CharacterSoundsManager sounds = Ui.Add<CharacterSoundsManager>("CharacterSounds", audio.transform);
        audio.characterSounds = sounds;
        // Default and Blob play the Blob sounds; Smurf has no forward jump of its own and borrows Blob's.
        CharacterSound[] blob = {
            Sound(BallActionType.JumpUp, new[] { 1f, 1.06f, 1.12f }, SoundType.Game_Blob_JumpUp_01, SoundType.Game_Blob_JumpUp_02, SoundType.Game_Blob_JumpUp_03),
            Sound(BallActionType.JumpUp, new float[0], SoundType.Game_Blob_JumpUp_03, SoundType.Game_Blob_JumpUp_02),
            Sound(BallActionType.JumpForward, new[] { 0.95f, 1.05f, 1.1f }, SoundType.Game_Blob_JumpForward_01, SoundType.Game_Blob_JumpForward_02),
            Sound(BallActionType.SpringNow, new float[0], SoundType.Game_Blob_Spring_01)
        };
        // Default and Blob both point at the same blob array object, so a change to one of its
        // entries changes both characters. The blob table has two JumpUp entries: the first has
        // three pitches, so its pitch list is applied, and the second has none, so its pitch list
        // is not applied.
        sounds.characterSoundsList = new[] {
            Character(CharacterId.Default, blob),
            Character(CharacterId.Blob, blob),
            Character(CharacterId.Smurf,
                Sound(BallActionType.JumpUp, new[] { 1f, 1.1f }, SoundType.Game_Smurf_JumpUp_01, SoundType.Game_Smurf_JumpUp_02),
                Sound(BallActionType.SpringNow, new float[0], SoundType.Game_Smurf_Spring_01))
        };
        // Pairs SpringNext with SpringNow. No sound list above has a SpringNext entry; only
        // SpringNow entries exist.
        sounds.equivalentActionTypes = new[] {
            new EquivalentActionType { actionType = BallActionType.SpringNext, equivalentType = BallActionType.SpringNow }
        };
        return audio;
    }

    static AudioSource Source(string name, AudioClip clip)
    {
        // The returned AudioSource is used as a template that AudioEvents keeps.
        AudioSource source = Ui.Prefab<AudioSource>(name);
        source.clip = clip;
        source.playOnAwake = false;
        return source;
    }

    /// <summary>
    /// Because the list is a params parameter, Smurf's sounds can be passed inline while Default
    /// and Blob pass the ready-made blob array.
    /// </summary>
    static CharacterSounds Character(CharacterId id, params CharacterSound[] list)
    {
        return new CharacterSounds { characterID = id, characterSoundList = list };
    }

    static CharacterSound Sound(BallActionType action, float[] pitches, params SoundType[] sound)
    {
        // applyPitchList comes from the array length alone. For example, new float[0] gives false
        // and { 1f, 1.1f } gives true. The pitches argument must be non-null, because Length is
        // read directly.
        return new CharacterSound { eventType = action, sound = sound, applyPitchList = pitches.Length > 0, pitchList = pitches };
    }

    /// <summary>
    /// The HUD: stage info, progress, coins, lane arrow, tap circle, tutorial line, shields and the
    /// menu, music, play and shield buttons.
    /// </summary>
    static IngameGui Ingame(Transform layer)
    {
        // Each HUD element below is parented to this object's transform and stored in an IngameGui
        // field.
        IngameGui hud = Ui.Add<IngameGui>("IngameGui", layer, false);
        Transform t = hud.transform;
        hud.progressBar = Progress(t);
        // The lane arrow has its "Lane" label as a child and its Image added onto its own object.
        hud.difficutlyArrow = Ui.Add<DifficultyArrow>("DifficultyArrow", t, false);
        hud.difficutlyArrow.text = Ui.Label("Lane", hud.difficutlyArrow.transform);
        hud.difficutlyArrow.image = hud.difficutlyArrow.gameObject.AddComponent<Image>();
        hud.coinsProgress = Ui.Node("Coins", t);
        hud.coinsText = Ui.Label("CoinsText", hud.coinsProgress.transform);
        hud.dailyProgress = Percent("Percent", t);
        hud.stageInfo = Ui.Add<StageInfo>("StageInfo", t);
        hud.stageInfo.titleText = Ui.Label("Stage", hud.stageInfo.transform);
        hud.stageInfo.tryText = Ui.Label("Try", hud.stageInfo.transform);
        hud.tutorialMessage = Ui.Add<TutorialMessage>("TutorialMessage", t);
        hud.tutorialMessage.message = Ui.Label("TutorialText", hud.tutorialMessage.transform);
        // Only the label's GameObject is stored, not the Text component, and its text is "Tap to
        // jump".
        hud.tutorialControllerHelp = Ui.Label("ControllerHelp", t, "Tap to jump").gameObject;
        hud.tapCircle = Ui.Add<TapCircle>("TapCircle", t);
        hud.tapCircle.image = hud.tapCircle.gameObject.AddComponent<Image>();
        hud.tapCircle.mark = Ui.Label("TapMark", hud.tapCircle.transform);
        // HudButton labels each button with its own name, so this button reads "Menu".
        hud.menuButton = HudButton("Menu", t, hud.ButtonReturnToMainMenu);
        // IngameGui binds the music button itself when a daily challenge begins.
        hud.musicButton = HudButton("Music", t, null);
        // MusicBase is a child of the music button, while MusicImage, MusicParticle and the hand
        // pointer hang directly under the HUD.
        hud.musicBase = Ui.Add<Image>("MusicBase", hud.musicButton.transform);
        hud.playButton = HudButton("Play", t, hud.ButtonPlayGame);
        hud.musicHandPointer = Ui.Node("MusicHandPointer", t);
        hud.musicImage = Ui.Add<Image>("MusicImage", t);
        hud.musicParticle = Ui.Add<ParticleSystem>("MusicParticle", t);
        // The shield button itself is not stored; only its icon, through shieldImage, is kept.
        Button shieldButton = Ui.Button("Shield", t, "Shield", hud.ButtonShieldSelectPressed);
        hud.shieldImage = Ui.Add<Image>("ShieldIcon", shieldButton.transform);
        hud.shield = Ui.Add<ShieldCounter>("Shields", t);
        hud.shield.shieldText = Ui.Label("ShieldsText", hud.shield.transform);
        hud.shield.shieldImage = Ui.Add<Image>("ShieldsImage", hud.shield.transform);
        return hud;
    }

    static IngameMenuButton HudButton(string name, Transform parent, UnityAction onClick)
    {
        // The IngameMenuButton is added onto the same object as the Button. onClick may be null,
        // as it is for the music button.
        return Ui.Button(name, parent, name, onClick).gameObject.AddComponent<IngameMenuButton>();
    }

    static ProgressBar Progress(Transform parent)
    {
        // Both the HUD and the results screen call this, and each call builds its own bar with its
        // own Points and Stars labels.
        ProgressBar bar = Ui.Add<ProgressBar>("ProgressBar", parent);
        bar.pointsText = Ui.Label("Points", bar.transform);
        bar.starsText = Ui.Label("Stars", bar.transform);
        return bar;
    }

    static DailyProgressPercent Percent(string name, Transform parent)
    {
        DailyProgressPercent percent = Ui.Add<DailyProgressPercent>(name, parent);
        // The label's name is derived from the node's name. For example, "DailyPercent" gets a
        // child named "DailyPercentText".
        percent.percentText = Ui.Label(name + "Text", percent.transform);
        return percent;
    }

    /// <summary>
    /// The results screen with its buttons, the slot machine screen beside it on the screen layer,
    /// and its popup prefabs.
    /// </summary>
    static ResultsGui Results(MenuSystem menuSystem)
    {
        // Both the results screen and the slot machine screen are placed on the GUI layer.
        Transform layer = menuSystem.guiLayer.transform;
        ResultsGui results = Ui.Add<ResultsGui>("ResultsGui", layer, false);
        Transform t = results.transform;
        // The slot machine screen is a sibling of the results screen, not its child, so turning
        // off results does not turn it off too.
        results.slotmachineGui = Ui.Add<SlotmachineGui>("SlotmachineGui", layer, false);
        Ui.Label("SlotmachineTitle", results.slotmachineGui.transform, "Slot machine");
        Ui.Button("Back", results.slotmachineGui.transform, "Back", results.slotmachineGui.ButtonBackToPreviousScreen);

        results.progressBar = Progress(t);
        results.dailyProgress = Percent("DailyPercent", t);
        results.percentProgress = Percent("Percent", t);
        results.coinProgress = Ui.Node("Coins", t);
        results.coinsText = Ui.Label("CoinsText", results.coinProgress.transform);
        results.warningToCoinsImage = Ui.Add<Image>("CoinsGlow", results.coinProgress.transform);
        results.hintText = Ui.Label("Tip", t);
        results.cloudSaveIndicator = Ui.Add<CloudSaveIndicator>("CloudSave", t, false);
        results.cloudSaveIndicator.text = Ui.Label("CloudSaveText", results.cloudSaveIndicator.transform);

        results.restartButton = Ui.Button("Restart", t, "Restart", results.ButtonRestartGame);
        results.nextButon = Ui.Button("Next", t, "Next", results.ButtonNextLevel);
        Ui.Button("Menu", t, "Menu", results.ButtonReturnToMainMenu);
        Ui.Button("SlotMachine", t, "Slot machine", results.ButtonSlotMachine);
        // The More games and Leaderboard buttons get no click handler here. Only their Button
        // references are stored.
        results.moreGamesButton = Ui.Button("MoreGames", t, "More games");
        // Rate calls the menu system's dialog directly rather than a ResultsGui method.
        results.rateButton = Ui.Button("Rate", t, "Rate", menuSystem.ShowRateItDialog);
        results.leaderboardButton = Ui.Button("Leaderboard", t, "Leaderboard");

        results.doubleCoinSubbuttons = Ui.Add<Subbuttons>("DoubleCoinGroup", t);
        Transform group = results.doubleCoinSubbuttons.transform;
        results.doubleCoinSubbuttons.animator = group.gameObject.AddComponent<Animator>();
        results.doubleCoinButton = Ui.Button("DoubleCoins", group, "Double coins", results.ButtonDoubleCoins);
        // The group's hide list holds just the double coins button, which is created inside the
        // group.
        results.doubleCoinSubbuttons.objectsToHide = new[] { results.doubleCoinButton };
        results.dubleCoinButtonCoinsText = Ui.Label("DoubleCoinsAmount", results.doubleCoinButton.transform);
        results.doubleCoinsButtonIcon = Ui.Add<Image>("DoubleCoinsIcon", results.doubleCoinButton.transform);
        results.doubleCoinsGrayIcon = Ui.Add<Image>("DoubleCoinsGrayIcon", results.doubleCoinButton.transform);
        // The button's background is an Image on the button's own object, while the icon and gray
        // icon are separate children.
        results.doubleCoinsButtonBackground = results.doubleCoinButton.gameObject.AddComponent<Image>();

        // The checkpoint panel: hidden with no checkpoint; its button shows the cost or "Free".
        CheckpointButtonReferences checkpoint = Ui.Add<CheckpointButtonReferences>("CheckpointPanel", t);
        Transform panel = checkpoint.transform;
        Ui.Button("Checkpoint", panel, "Checkpoint", results.ButtonCheckpointPressed);
        checkpoint.checkpointCostText = Ui.Label("CheckpointCost", panel);
        // costObject and freeObject are the two label objects, the cost text and the "Free" text,
        // inside the checkpoint panel.
        checkpoint.costObject = checkpoint.checkpointCostText.gameObject;
        checkpoint.freeObject = Ui.Label("CheckpointFree", panel, "Free").gameObject;
        // The results screen holds a one-element array pointing at this single checkpoint panel.
        results.checkpointButtonReferences = new[] { checkpoint };
        results.videoRewardButton = Ui.Button("CheckpointVideo", panel, "Checkpoint (video)", results.ButtonCheckpointRewardVideo);
        results.videoRewardButtonIcon = Ui.Add<Image>("VideoIcon", results.videoRewardButton.transform);
        results.videoRewardGrayIcon = Ui.Add<Image>("VideoGrayIcon", results.videoRewardButton.transform, false);
        results.videoRewardButtonBackground = results.videoRewardButton.gameObject.AddComponent<Image>();
        results.checkpointFreeButton = Ui.Button("FreeCheckpoints", panel, "Free checkpoints", results.ButtonFreePoint);
        // Only the Text found on the Buy button's own object is stored, not the Button.
        results.purchaseCost = Ui.Button("BuyCheckpoints", panel, "Buy free checkpoints", results.ButtonPurchaseCheckpointPressed).GetComponent<Text>();

        // All three popups are templates from Popup, each already holding an OK close button.
        // Their message and stars or background parts are added here.
        PackLockedPopup locked = Popup<PackLockedPopup>("PackLockedPopup");
        locked.messageText = Ui.Label("Message", locked.transform);
        locked.starsText = Ui.Label("Stars", locked.transform);
        results.packLockedPopup = locked;
        ComingSoonPopup soon = Popup<ComingSoonPopup>("ComingSoonPopup");
        soon.messageText = Ui.Label("Message", soon.transform);
        soon.starsText = Ui.Label("Stars", soon.transform);
        results.comingSoonPopup = soon;
        NotEnoughCoinsPopup coins = Popup<NotEnoughCoinsPopup>("NotEnoughCoinsPopup");
        coins.messageText = Ui.Label("Message", coins.transform);
        coins.background = Ui.Node("PopupBackground", coins.transform);
        results.coinPopup = coins;
        return results;
    }

    static T Popup<T>(string name) where T : MenuPanel
    {
        // The MenuPanel constraint is what gives access to ButtonCloseCurrentPopup. Every popup
        // built here gets a Close button that reads "OK".
        T popup = Ui.Prefab<T>(name);
        Ui.Button("Close", popup.transform, "OK", popup.ButtonCloseCurrentPopup);
        return popup;
    }

    /// <summary>
    /// The daily challenge's music select: one button a music, the chosen one on the DJ deck.
    /// </summary>
    static MusicSelectGui MusicSelect(Transform layer)
    {
        MusicSelectGui select = Ui.Add<MusicSelectGui>("MusicSelectGui", layer, false);
        select.djDeck = Ui.Add<DjDeck>("DjDeck", select.transform);
        // The deck's MusicName label is the only text stored; the three genre buttons are not kept
        // in fields.
        select.djDeck.musicNameText = Ui.Label("MusicName", select.djDeck.transform);
        Ui.Button("Groove", select.transform, "Groove", select.ButtonGroove);
        Ui.Button("Electro", select.transform, "Electro", select.ButtonElectro);
        Ui.Button("Rock", select.transform, "Rock", select.ButtonRock);
        return select;
    }

    /// <summary>
    /// The pre-game shield store: a button a shield, each showing its lives and price.
    /// </summary>
    static PreGameStoreGui ShieldStore(Transform layer)
    {
        PreGameStoreGui store = Ui.Add<PreGameStoreGui>("PreGameStoreGui", layer, false);
        // The store's size is set by this array alone: itemTexts gets one slot per handler. Index
        // i makes a button named "Shield" + (i + 1) bound to buy[i]. For example, i = 0 gives
        // "Shield1", which calls ButtonShield1.
        UnityAction[] buy = { store.ButtonShield1, store.ButtonShield2, store.ButtonShield3 };
        store.itemTexts = new Text[buy.Length];
        for (int i = 0; i < buy.Length; i++)
        {
            // Each item text is the Text on the shield button's own object, and the button's label
            // starts empty.
            store.itemTexts[i] = Ui.Button("Shield" + (i + 1), store.transform, "", buy[i]).GetComponent<Text>();
        }
        Ui.Button("Close", store.transform, "Close", store.ButtonClose);
        return store;
    }
}
