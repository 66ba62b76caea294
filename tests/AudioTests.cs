/*
 * Exercises the game's audio through the simulated engine. World.Game or World.Start builds a
 * scene, and Press and Click feed input and then advance frames. Engine.Run moves the clock on by
 * a span of seconds. The tests check which music source plays, and at what volume, as a run starts
 * and ends. They check the sound and pitch CharacterSoundsManager picks for each ball action and
 * character, with Blob's sounds filling what Smurf lacks. They also check that NativeSoundSource
 * and NativeMusicSource keep their position through pause and resume, restore the volume after
 * mute and end fades at the right level.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class AudioTests
{
    // The AudioEvents' source of that name: the music is named after its MusicType, a sound after its SoundType.
    static AudioSource Source(string name)
    {
        // FirstOrDefault gives null when no source has the name, which is how the first test sees
        // that Groove's source is gone.
        return World.Find<AudioEvents>().GetComponentsInChildren<AudioSource>().FirstOrDefault(s => s.name == name);
    }

    /// <summary>
    /// The button is held down through one frame and up through the next, so each Press advances
    /// the clock by two frames.
    /// </summary>
    static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
        Engine.Frame();
    }

    static void Click(string name)
    {
        // The target is looked up by name, so two objects with the same name would make the click
        // land on whichever GameObject.Find returns.
        GameObject target = GameObject.Find(name);
        EventSystem.PointerDown(target);
        EventSystem.PointerUp(target);
        Engine.Frame();
    }

    [Fact]
    public void MusicChangesOnASelectionStartsWithTheGameAndStopsAtItsEnd()
    {
        GameController game = World.Game(new Hashtable { { GameController.DailyChallengeData, new DailyChallengeData { difficulty = DailyChallengeDifficulty.Easy } } });
        SaveManager.Instance.MusicVolume = 0.5f;
        SaveManager.Instance.MasterVolume = 0.8f;
        Assert.False(Source("Groove").isPlaying);

        // Picks Rock in the music menu. After a second of frames, Groove's source no longer
        // exists, and a Rock source is ready but silent until the run starts.
        Click("Music");
        Click("Rock");
        Engine.Run(1f);
        Assert.Null(Source("Groove"));
        AudioSource music = Source("Rock");
        Assert.False(music.isPlaying);
        // 0.4 matches the music volume 0.5 times the master volume 0.8, compared to four decimal
        // places.
        Assert.Equal(0.4f, music.volume, 4);

        // This press starts the run, and the music starts with it. Five seconds then pass with no
        // further input, and the run ends as failed, which stops the music.
        Press("jump");
        Assert.Equal(GameState.Playing, game.state);
        Assert.True(music.isPlaying);
        Engine.Run(5f);
        Assert.Equal(GameState.FinishedFailed, game.state);
        Assert.False(music.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    // testtube: the ball on column 0 climbs on beat 1 and jumps the gap on beat 3; beat i falls
    // (i + 1) beats after the tap that starts the game.
    [Fact]
    public void EachBallActionPlaysTheUsedCharactersSoundAtItsPitch()
    {
        GameController game = World.Game(new Hashtable());
        // The first press before the run plays Blob's reveal at 0.95.
        Press("jump");
        AudioSource reveal = Source("Game_Blob_Reveal_01");
        Assert.True(reveal.isPlaying);
        Assert.Equal(0.95f, reveal.pitch);

        Engine.Run(0.2f);
        Press("jump");
        // start is one frame back from now, the frame on which the starting press held the button
        // down.
        float start = Time.time - Engine.FrameTime;
        float beatLength = game.beatController.Timeline.GetBeatLength();
        Action<int> jumpOn = (i) => {
            // Single frames are stepped until the time is within one and a half frames of the
            // target. This places the held frame of the next Press close to the beat, not after
            // it. For i = 1 the target is start plus two beat lengths. Run(0.15f) then lets the
            // action's sound begin.
            while (Time.time + Engine.FrameTime * 1.5f < start + (i + 1) * beatLength)
            {
                Engine.Frame();
            }
            Press("jump");
            Engine.Run(0.15f);
        };
        jumpOn(1);
        // The first jump-up of a chain is 01 or 03, depending on which group is drawn. Either
        // source is expected at pitch 1.
        AudioSource up = Source("Game_Blob_JumpUp_01").isPlaying ? Source("Game_Blob_JumpUp_01") : Source("Game_Blob_JumpUp_03");
        Assert.True(up.isPlaying);
        Assert.Equal(1f, up.pitch);
        jumpOn(3);
        // The forward jump on beat 3 takes the first sound and pitch of Blob's forward sequence.
        // The run is still Playing afterwards.
        AudioSource forward = Source("Game_Blob_JumpForward_01");
        Assert.True(forward.isPlaying);
        Assert.Equal(0.95f, forward.pitch);
        Assert.Equal(GameState.Playing, game.state);
    }

    // The scene's sounds: Default and Blob hold jump-up groups [01 02 03] at pitches 1 1.06 1.12 and
    // [03 02] with none, forward [01 02] at 0.95 1.05 1.1 and a spring; Smurf jump-ups and a spring,
    // no forward.
    static CharacterSoundsManager Sounds()
    {
        World.Start("Game");
        return World.Find<CharacterSoundsManager>();
    }

    static string Choose(CharacterSoundsManager sounds, CharacterId character, BallActionType action, int beat = 0)
    {
        float pitch;
        // GetSoundType gives a nullable SoundType and sets the pitch. The result is formatted with
        // the invariant culture, and the Game_ prefix is cut off. A null sound leaves a leading
        // space, so a step reads " 4".
        SoundType? sound = sounds.GetSoundType(character, new BallAction(action, beat), out pitch);
        return FormattableString.Invariant($"{sound} {pitch}").Replace("Game_", "");
    }

    [Fact]
    public void JumpUpsChainOnConsecutiveBeatsAndStartAGroupAfterAGapOrASpring()
    {
        CharacterSoundsManager sounds = Sounds();
        // Beats 2 to 5 are consecutive, so they form one chain. The first group climbs through its
        // pitches and then holds 03 at 1.12. The second group, which has no pitch list, plays 03
        // and then holds 02, reporting 4 throughout.
        string chain = string.Join(", ", new[] { 2, 3, 4, 5 }.Select(b => Choose(sounds, CharacterId.Blob, BallActionType.JumpUp, b)));
        Assert.Contains(chain, new[] {
            "Blob_JumpUp_01 1, Blob_JumpUp_02 1.06, Blob_JumpUp_03 1.12, Blob_JumpUp_03 1.12",
            "Blob_JumpUp_03 4, Blob_JumpUp_02 4, Blob_JumpUp_02 4, Blob_JumpUp_02 4" });

        // Beat 9 follows beat 5 after a gap, so a fresh group is drawn, and the jump reports that
        // group's first sound.
        string group = Choose(sounds, CharacterId.Blob, BallActionType.JumpUp, 9);
        Assert.Contains(group, new[] { "Blob_JumpUp_01 1", "Blob_JumpUp_03 4" });
        // SpringNext is the equivalent of SpringNow; a spring starts the chain's group again.
        Assert.Equal("Blob_Spring_01 4", Choose(sounds, CharacterId.Blob, BallActionType.SpringNext, 10));
        Assert.Equal(group, Choose(sounds, CharacterId.Blob, BallActionType.JumpUp, 10));

        // Each group starts at its own first pitch, or at none: chains drawn often enough meet every group.
        sounds.characterSoundsList[2].characterSoundList = new[] {
            new CharacterSound { eventType = BallActionType.JumpUp, sound = new[] { SoundType.Game_Smurf_JumpUp_01, SoundType.Game_Smurf_JumpUp_02 }, applyPitchList = true, pitchList = new[] { 0.8f, 0.9f } },
            new CharacterSound { eventType = BallActionType.JumpUp, sound = new[] { SoundType.Game_Smurf_JumpUp_02 }, pitchList = new float[0] },
            new CharacterSound { eventType = BallActionType.JumpUp, sound = new[] { SoundType.Game_Smurf_JumpUp_01 }, applyPitchList = true, pitchList = new[] { 1.2f } } };
        // Beats 20, 22 and so on up to 138 are two apart, so no jump-up follows another on the
        // next beat, and each draws a fresh group. The distinct results are therefore the groups'
        // opening sounds, with the second group's empty pitch list showing as 4.
        Assert.Equal(new[] { "Smurf_JumpUp_01 0.8", "Smurf_JumpUp_01 1.2", "Smurf_JumpUp_02 4" },
            Enumerable.Range(0, 60).Select(i => Choose(sounds, CharacterId.Smurf, BallActionType.JumpUp, 20 + 2 * i)).Distinct().OrderBy(c => c));
    }

    [Fact]
    public void ForwardJumpsWrapAndARevealTakesTheFirstForwardPitch()
    {
        CharacterSoundsManager sounds = Sounds();
        // The last pitch plays on the last sound before the sequence wraps.
        Assert.Equal(new[] { "Blob_JumpForward_01 0.95", "Blob_JumpForward_02 1.05", "Blob_JumpForward_02 1.1", "Blob_JumpForward_01 0.95" },
            new[] { 2, 3, 4, 5 }.Select(b => Choose(sounds, CharacterId.Blob, BallActionType.JumpForward, b)));
        Assert.Equal("Blob_Reveal_01 0.95", Choose(sounds, CharacterId.Blob, BallActionType.Reveal));
        // A step plays nothing.
        Assert.Equal(" 4", Choose(sounds, CharacterId.Blob, BallActionType.Step, 6));
    }

    [Fact]
    public void AMissingForwardJumpTakesBlobsAndACharacterWithoutSoundsTheDefaults()
    {
        CharacterSoundsManager sounds = Sounds();
        Assert.Equal("Smurf_JumpUp_01 1", Choose(sounds, CharacterId.Smurf, BallActionType.JumpUp, 2));
        Assert.Equal("Blob_JumpForward_01 4", Choose(sounds, CharacterId.Smurf, BallActionType.JumpForward, 3));
        // Smurf's reveal takes Blob's sound at pitch 1. Blob itself gives 0.95, as does Smurf once
        // its list is emptied.
        Assert.Equal("Blob_Reveal_01 1", Choose(sounds, CharacterId.Smurf, BallActionType.Reveal));
        // With its spring alone, Smurf's jump-ups are Blob's.
        sounds.characterSoundsList[2].characterSoundList = new[] { sounds.characterSoundsList[2].characterSoundList[1] };
        Assert.Equal("Blob_JumpUp_01 4", Choose(sounds, CharacterId.Smurf, BallActionType.JumpUp, 6));

        // With an empty list, every action of Smurf falls back to Blob's sounds.
        sounds.characterSoundsList[2].characterSoundList = new CharacterSound[0];
        Assert.Equal("Blob_Spring_01 4", Choose(sounds, CharacterId.Smurf, BallActionType.SpringNow, 4));
        Assert.Equal("Blob_Reveal_01 0.95", Choose(sounds, CharacterId.Smurf, BallActionType.Reveal));
    }

    static NativeMusicSource Music()
    {
        AudioEvents audio = World.Find<AudioEvents>();
        // Builds a Rock music source straight from AudioEvents' prefab, outside the music that
        // AudioEvents plays itself.
        return new NativeMusicSource(audio.musicSourcePrefab, audio, audio.transform, MusicType.Rock, false);
    }

    [Fact]
    public void TheClockKeepsItsPositionAcrossPauseAndResumeAndMuteRestoresTheVolume()
    {
        World.Game(new Hashtable());
        AudioEvents audio = World.Find<AudioEvents>();
        NativeSoundSource sound = new NativeSoundSource(audio.soundSourcePrefab, audio, audio.transform, SoundType.Game_Blob_Spring_01);
        NativeMusicSource music = Music();
        sound.Play();
        music.Play();
        Engine.Run(0.2f);
        sound.Pause();
        music.Pause();
        Engine.Run(1f);
        sound.Resume();
        music.Resume();
        Engine.Run(0.1f);
        // The clocks ran 0.2 s, were paused for 1 s and then ran 0.1 s more. A position of 0.3, to
        // two decimals, shows the paused second was not counted.
        Assert.Equal(0.3f, sound.GetPosition(), 2);
        Assert.Equal(0.3f, music.GetPosition(), 2);
        Assert.True(sound.IsPlaying());
        // By a position of 0.6 the spring sound has stopped, while the music plays on.
        Engine.Run(0.3f);
        Assert.False(sound.IsPlaying());
        Assert.True(music.IsPlaying());

        // Nothing pauses a game in this build (GameController.PauseGame is empty): PauseAll and
        // ResumeAll hold and restart every music's clock.
        NativeMusicSource.PauseAll();
        Assert.True(music.IsPaused());
        NativeMusicSource.ResumeAll();
        Assert.False(music.IsPaused());

        SaveManager.Instance.MusicVolume = 0.5f;
        music.Mute(true);
        Assert.True(music.IsMuted());
        music.Mute(false);
        // Unmuting brings the volume back to the saved music volume, 0.5.
        Assert.Equal(0.5f, music.GetVolume());
    }

    [Fact]
    public void AFadeStartsOnItsBeatAndEndsSilentOrAtTheMusicVolumeUnderThePrefabsCeiling()
    {
        World.Game(new Hashtable());
        SaveManager.Instance.MusicVolume = 0.5f;
        // The prefab's volume, 0.5, is the source's ceiling.
        World.Find<AudioEvents>().musicSourcePrefab.volume = 0.5f;
        NativeMusicSource music = Music();
        music.Play();
        music.Fade(false, 0.5f, 2);
        Engine.Run(0.4f);
        // 0.25 is the music volume 0.5 scaled by the prefab's ceiling of 0.5. After 0.4 s the fade
        // has not yet begun.
        Assert.Equal(0.25f, music.GetVolume());
        // The fade goes down from where the volume stands: its first step, a frame in, is just under it.
        for (int i = 0; i < 60 && music.GetVolume() == 0.25f; i++)
        {
            Engine.Frame();
        }
        Assert.InRange(music.GetVolume(), 0.24f, 0.25f);
        // The fade-out ends at exactly 0 and leaves the source marked as directly muted.
        Engine.Run(1.5f);
        Assert.Equal(0f, music.GetVolume());
        Assert.True(music.IsDirectMute());

        // The fade-in comes back to the same 0.25 and clears the direct mute.
        music.Fade(true, 0.5f, 1);
        Engine.Run(1.5f);
        Assert.Equal(0.25f, music.GetVolume());
        Assert.False(music.IsDirectMute());
    }
}
