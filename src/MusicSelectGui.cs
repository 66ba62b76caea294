using System.Collections;
using UnityEngine;

/// <summary>
/// The music select of the daily challenge: a choice goes to GameController.SelectMusic (which
/// saves it), shows on the DJ deck and closes the select.
/// </summary>
public class MusicSelectGui : MenuPanel {

    public DjDeck djDeck;

    public override void OnOpened(Hashtable data) {
        base.OnOpened(data);
        Show(SaveManager.Instance.GetSelectedMusic());
    }

    public void ButtonGroove() {
        Select(MusicType.Groove);
    }

    public void ButtonElectro() {
        Select(MusicType.Electro);
    }

    public void ButtonRock() {
        Select(MusicType.Rock);
    }

    void Select(MusicType music) {
        GameController.Instance.SelectMusic(music);
        Show(music);
        MenuSystem.popupLayer.CloseCurrent();
        GameGuiController.Instance.SetBackground(false, 0);
    }

    void Show(MusicType music) {
        djDeck.SelectMusic(music.ToString(), null, Database.Instance.GetColor(ColorType.ButtonGreen));
    }
}
