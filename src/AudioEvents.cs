using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's audio: the chosen music, played with the game and changed when another is chosen,
/// and the used character's sound for each ball action, as CharacterSoundsManager picks it.
/// The AudioSource prefabs carry the (silent placeholder) clips.
/// </summary>
public class AudioEvents : MonoBehaviour {

    public AudioSource musicSourcePrefab;
    public AudioSource soundSourcePrefab;
    public CharacterSoundsManager characterSounds;

    NativeMusicSource music;
    Dictionary<SoundType, NativeSoundSource> sounds = new Dictionary<SoundType, NativeSoundSource>();

    public void InitializeGameAudio(MusicType type) {
        GameController game = GameController.Instance;
        music = new NativeMusicSource(musicSourcePrefab, this, transform, type, false);
        foreach (SoundType sound in characterSounds.GetAllSoundForCharacter(SaveManager.Instance.GetUsedCharacter())) {
            GetSound(sound);
        }
        game.onGameStarted += () => music.Play();
        game.onGameEnded += (success) => music.StopAudio();
        game.onMusicSelected += OnMusicSelected;
        game.onBallAppeared += (character) => PlayBallAction(new BallAction(BallActionType.Reveal, 0));
        game.ballController.onBallAction += PlayBallAction;
    }

    void OnMusicSelected(MusicType type) {
        music.Release();
        Destroy(music.audioSource.gameObject);
        // The music select closes before a run starts, so the new music starts with the game.
        music = new NativeMusicSource(musicSourcePrefab, this, transform, type, false);
    }

    // The music source leaves the static pause and resume events with the scene.
    void OnDestroy() {
        if (music != null) {
            music.Release();
        }
    }

    void PlayBallAction(BallAction action) {
        float pitch;
        SoundType? type = characterSounds.GetSoundType(SaveManager.Instance.GetUsedCharacter(), action, out pitch);
        if (type == null) {
            return;
        }
        NativeSoundSource sound = GetSound(type.Value);
        // 4 means no pitch list applies: the sound keeps its own pitch.
        sound.SetPitch(pitch == 4f ? 1f : pitch);
        sound.SetVolume(NativeAudioSource.GetGameSoundVolume());
        sound.Play();
    }

    NativeSoundSource GetSound(SoundType type) {
        NativeSoundSource sound;
        if (!sounds.TryGetValue(type, out sound)) {
            sound = new NativeSoundSource(soundSourcePrefab, this, transform, type);
            sounds[type] = sound;
        }
        return sound;
    }
}
