/*
 * Chooses the sound and pitch a character plays for a ball action. Each character has a table of
 * rows set in the inspector. GetSoundType first maps the action through the equivalence table,
 * then finds the character's entry, or the Default entry, and picks by action. Springs pick a
 * sound at random. Jump-ups walk through a randomly chosen group of sounds, which changes when a
 * beat is skipped, and forward jumps walk one flat list in order. Progress through both jump
 * sequences lives in static counters, shared by every manager and cleared in OnEnable and by the
 * reset helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

/// <summary>
/// One inspector row: the sounds for one action in one play mode, with optional pitches; the Range
/// attribute keeps each pitch between -3 and 3 when edited in the inspector.
/// </summary>
[Serializable]
public class CharacterSound
{
    public BallActionType eventType;
    public SoundPlayMode playMode;
    public SoundType[] sound;
    /// <summary>
    /// When false, GetSoundType leaves the pitch list of this row unused and the caller gets the
    /// fallback pitch.
    /// </summary>
    public bool applyPitchList;
    [Range(-3, 3)] public float[] pitchList;
}

/// <summary>
/// All rows for one character; the lookups filter rows by action, and some also by play mode, and
/// return sounds or pitches in row order, either flattened or grouped per row.
/// </summary>
[Serializable]
public class CharacterSounds
{
    public CharacterId characterID;
    public CharacterSound[] characterSoundList;

    /// <summary>
    /// Counts rows, not sounds; a character with zero rows is treated as having no sounds and falls
    /// back to the Default entry.
    /// </summary>
    public int GetCount()
    {
        return characterSoundList.Length;
    }

    public List<SoundType> GetAll()
    {
        List<SoundType> result = new List<SoundType>();
        // A null row array gives an empty list.
        if (characterSoundList == null)
        {
            return result;
        }

        for (int i = 0; i < characterSoundList.Length; i++)
        {
            for (int j = 0; j < characterSoundList[i].sound.Length; j++)
            {
                SoundType soundType = characterSoundList[i].sound[j];
                result.Add(soundType);
            }
        }

        return result;
    }

    /// <summary>
    /// Sounds of rows matching both action and mode, in row order: rows of 2 and 3 sounds give a
    /// list of 5 where index 2 is the second row's first sound.
    /// </summary>
    public List<SoundType> GetAllForAction(BallActionType action, SoundPlayMode playMode)
    {
        List<SoundType> result = new List<SoundType>();
        for (int i = 0; i < characterSoundList.Length; i++)
        {
            for (int j = 0; j < characterSoundList[i].sound.Length; j++)
            {
                if (characterSoundList[i].eventType == action &&
                    characterSoundList[i].playMode == playMode)
                {
                    SoundType soundType = characterSoundList[i].sound[j];
                    result.Add(soundType);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// One list per row with this action, whatever its play mode; rows without sounds add no group,
    /// so group numbers count only rows that have sounds.
    /// </summary>
    public List<List<SoundType>> GetAllGroupForAction(BallActionType action)
    {
        List<List<SoundType>> result = new List<List<SoundType>>();
        for (int i = 0; i < characterSoundList.Length; i++)
        {
            List<SoundType> thisList = new List<SoundType>();
            for (int j = 0; j < characterSoundList[i].sound.Length; j++)
            {
                if (characterSoundList[i].eventType == action)
                {
                    SoundType soundType = characterSoundList[i].sound[j];
                    thisList.Add(soundType);
                }
            }

            if (thisList.Count > 0)
            {
                result.Add(thisList);
            }
        }

        return result;
    }

    /// <summary>
    /// Flattened pitches of rows matching action and mode; positions line up with GetAllForAction
    /// only when each matching row has as many pitches as sounds.
    /// </summary>
    public List<float> GetAllPitchForAction(BallActionType action, SoundPlayMode playMode)
    {
        List<float> result = new List<float>();
        for (int i = 0; i < characterSoundList.Length; i++)
        {
            for (int j = 0; j < characterSoundList[i].pitchList.Length; j++)
            {
                if (characterSoundList[i].eventType == action &&
                    characterSoundList[i].playMode == playMode)
                {
                    float pitch = characterSoundList[i].pitchList[j];
                    result.Add(pitch);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Groups of pitches per matching entry with sounds, so group g holds the pitches of
    /// GetAllGroupForAction's group g; its pitch list may be empty.
    /// </summary>
    public List<List<float>> GetAllPitchGroupForAction(BallActionType action)
    {
        List<List<float>> result = new List<List<float>>();
        for (int i = 0; i < characterSoundList.Length; i++)
        {
            List<float> thisList = new List<float>();
            for (int j = 0; j < characterSoundList[i].pitchList.Length; j++)
            {
                if (characterSoundList[i].eventType == action)
                {
                    float pitch = characterSoundList[i].pitchList[j];
                    thisList.Add(pitch);
                }
            }

            if (characterSoundList[i].eventType == action && characterSoundList[i].sound.Length > 0)
            {
                result.Add(thisList);
            }
        }

        return result;
    }

    /// <summary>
    /// Walks matching entries, adding each one's sound count to find which entry holds the flat
    /// index. With entries of 2 and 3 sounds, index 2 selects the second entry.
    /// </summary>
    public bool IsApplyPitchList(BallActionType action, int index = 0)
    {
        int indexAct = 0;
        for (int i = 0; i < characterSoundList.Length; i++)
        {
            if (characterSoundList[i].eventType == action)
            {
                if (indexAct <= index && indexAct + characterSoundList[i].sound.Length > index)
                {
                    return characterSoundList[i].applyPitchList;
                }

                indexAct += characterSoundList[i].sound.Length;
            }
        }

        return false;
    }
}

[Serializable]
public class EquivalentActionType
{
    public BallActionType actionType;
    public BallActionType equivalentType;
}

public class CharacterSoundsManager : MonoBehaviour
{
    /// <summary>
    /// Per-character tables; the CharacterId.Default row serves characters that have no row or an
    /// empty one, and when an ID repeats the later row wins.
    /// </summary>
    public CharacterSounds[] characterSoundsList;
    /// <summary>
    /// Actions that borrow another action's sounds; copied into a dictionary in Awake.
    /// </summary>
    public EquivalentActionType[] equivalentActionTypes;

    /// <summary>
    /// Static, so the position in the jump-up and forward sequences is shared by every manager and
    /// outlives scene changes until OnEnable or a reset helper clears it.
    /// </summary>
    static int jumpUpIndex = 0;
    static int jumpUpPitchIndex = 0;
    /// <summary>
    /// The jump-up group being walked; chosen at random when a jump-up does not directly follow the
    /// previous jump.
    /// </summary>
    static int jumpUpGroupID = 0;

    static int jumpForwardIndex = 0;
    static int jumpForwardPitchIndex = 0;

    /// <summary>
    /// Beat of the last jump-up or forward jump; -1 means none yet, so the next jump-up at any beat
    /// above 0 picks a new group.
    /// </summary>
    static int oldJumpBeatIndex = -1;

    Dictionary<BallActionType, BallActionType> equivalentActionType;

    void Awake()
    {
        
        // Dictionary.Add throws on a repeated key, so each actionType may appear only once in
        // equivalentActionTypes.
        equivalentActionType = new Dictionary<BallActionType, BallActionType>();
        
        foreach (EquivalentActionType e in equivalentActionTypes)
            equivalentActionType.Add(
                e.actionType,
                e.equivalentType
            );
    }

    void OnEnable()
    {
        // Clears the forward sequence and the jump-up group and beat; jumpUpIndex and
        // jumpUpPitchIndex are reset by the next jump-up that picks a new group.
        jumpForwardIndex = 0;
        jumpForwardPitchIndex = 0;

        oldJumpBeatIndex = -1;
        jumpUpGroupID = 0;
    }

    /// <summary>
    /// Every sound of the character's entry, or of the Default entry when the character has none;
    /// empty when neither exists.
    /// </summary>
    public List<SoundType> GetAllSoundForCharacter(CharacterId characterId)
    {
        List<SoundType> result = new List<SoundType>();
        CharacterSounds characterSounds = GetSoundsEntryForCharacter(characterId);
        if (characterSounds != null)
        {
            result.AddRange(characterSounds.GetAll());
        }

        return result;
    }

    /// <summary>
    /// Returns null for steps and for actions without a case. Pitch comes back as 4 unless a pitch
    /// list is applied, while Reveal always sets its own.
    /// </summary>
    public SoundType? GetSoundType(CharacterId characterId, BallAction action, out float pitch, SoundPlayMode playMode = SoundPlayMode.Normal)
    {
        BallActionType actionType = action.action;
        SoundType? result = null;
        pitch = 0f;

        // The mapped action is resolved by calling again, so a chain A to B and B to C ends at C,
        // and the case for the mapped action decides the result.
        if (equivalentActionType.TryGetValue(actionType, out BallActionType equivalentType))
        {
            var newAction = action;
            newAction.action = equivalentType;
            return GetSoundType(characterId, newAction, out pitch, playMode);
        }

        CharacterSounds thisCharacter = GetSoundsEntryForCharacter(characterId);

        pitch = 4f;
        
        switch (actionType)
        {
            // Steps produce no sound.
            case BallActionType.Step:
                return null;
            
            case BallActionType.SpringNow:
            case BallActionType.SpringNext:
                List<SoundType> thisListS = thisCharacter.GetAllForAction(actionType, playMode);

                // With integer arguments Random.Range excludes the upper bound, so for a non-empty
                // list indexS runs from 0 to Count-1.
                var indexS = Random.Range(0, thisListS.Count);
                if (thisCharacter.IsApplyPitchList(actionType, indexS))
                {
                    List<float> pitchListS = thisCharacter.GetAllPitchForAction(actionType, playMode);
                    // A row may list fewer pitches than sounds; then the first pitch is used, so
                    // with 3 sounds, 2 pitches and indexS 2 the pitch is pitchListS[0].
                    if (pitchListS.Count > indexS)
                    {
                        pitch = pitchListS[indexS];
                    }
                    else
                    {
                        pitch = pitchListS[0];
                    }
                }

                result = thisListS[indexS];

                // A spring restarts the jump-up walk at the first sound and pitch of the current
                // group.
                ResetJumpUpIndex();
                break;
            case BallActionType.JumpUp:
                List<List<SoundType>> jumpListsU = thisCharacter.GetAllGroupForAction(actionType);

                // A jump-up more than one beat after the previous jump starts a new random group:
                // after a jump at beat 4, beat 5 continues the group and beat 6 picks again.
                if (oldJumpBeatIndex + 1 < action.beatIndex)
                {
                    jumpUpGroupID = Random.Range(0, jumpListsU.Count);

                    ResetJumpUpIndex();
                }

                oldJumpBeatIndex = action.beatIndex;

                // The pitch flag and pitches are the chosen group's: its sounds follow those of the
                // groups before it.
                if (thisCharacter.IsApplyPitchList(actionType, jumpListsU.Take(jumpUpGroupID).Sum(group => group.Count) + jumpUpIndex))
                {
                    // The pitch walk advances separately from the sound walk and, in Normal mode,
                    // stays on the group's last pitch once reached.
                    pitch = GetPitchValue(actionType, playMode, thisCharacter.GetAllPitchGroupForAction(actionType)[jumpUpGroupID], ref jumpUpPitchIndex);
                }
                
                // When the character has no jump-up sounds, the same group index is taken from the
                // Blob character's groups.
                if (jumpUpGroupID < jumpListsU.Count)
                {
                    result = GetJumpSound(actionType, playMode, jumpListsU[jumpUpGroupID], ref jumpUpIndex);
                }
                else
                {
                    result = GetJumpSound(actionType, playMode, GetSoundsEntryForCharacter(CharacterId.Blob).GetAllGroupForAction(actionType)[jumpUpGroupID], ref jumpUpIndex);
                }
                
                break;
            case BallActionType.JumpForward:

                // Recording the beat here lets a jump-up on the next beat continue its group after
                // a forward jump.
                oldJumpBeatIndex = action.beatIndex;
                List<SoundType> thisList = thisCharacter.GetAllForAction(actionType, playMode);
                List<float> pitchList = thisCharacter.GetAllPitchForAction(actionType, playMode);

                // Resets the forward sequence before reading once the pitch index has passed the last
                // position of the longer list; with 4 sounds and 4 pitches, indices wrap after 3 is
                // played. The sound index stops at its last sound, so where the sounds outnumber the
                // pitches the sequence wraps once it reaches it.
                int maxCount = Mathf.Max(pitchList.Count, thisList.Count);
                maxCount--;
                if (maxCount < jumpForwardPitchIndex || (maxCount <= jumpForwardIndex && thisList.Count > pitchList.Count))
                    ResetJumpForwardIndex();
                
                // The pitch flag is looked up with the current sound index, so it follows the row
                // whose sound is about to play.
                if (thisCharacter.IsApplyPitchList(actionType, jumpForwardIndex))
                {
                    pitch = GetPitchValue(actionType, playMode, pitchList, ref jumpForwardPitchIndex);
                }

                // Without its own forward-jump sounds, the character walks the Blob character's
                // list with the same index.
                if (thisList.Count > 0)
                {
                    result = GetJumpSound(actionType, playMode, thisList, ref jumpForwardIndex);
                }
                else
                {
                    result = GetJumpSound(actionType, playMode, GetSoundsEntryForCharacter(CharacterId.Blob).GetAllForAction(actionType, playMode), ref jumpForwardIndex);
                }

                break;
            case BallActionType.Reveal:
                // Reveal reuses the character's first forward-jump pitch, or 1 when there is none,
                // and always plays the same sound.
                List<float> revealPitchList = thisCharacter.GetAllPitchForAction(BallActionType.JumpForward, playMode);
                pitch = revealPitchList.Count > 0 ? revealPitchList[0] : 1f;

                result = SoundType.Game_Blob_Reveal_01;
                break;
        }


        return result;
    }

    void ResetJumpForwardIndex()
    {
        jumpForwardIndex = 0;
        jumpForwardPitchIndex = 0;
    }

    /// <summary>
    /// Called by springs and by new jump-up groups so the group's walk starts again at position 0.
    /// </summary>
    void ResetJumpUpIndex()
    {
        jumpUpIndex = 0;
        jumpUpPitchIndex = 0;
    }

    /// <summary>
    /// In Normal mode walks the list in order and stays on the last sound, so 3 sounds give 0, 1,
    /// 2, 2 over four calls; an index left past the end by a longer list is pulled back to the last
    /// sound. Random mode picks any sound and leaves the index alone, and any other mode returns
    /// null.
    /// </summary>
    SoundType? GetJumpSound(BallActionType actionType, SoundPlayMode playMode, List<SoundType> sounds, ref int jumpIndex)
    {
        SoundType? result = null;
        switch (playMode)
        {
            case SoundPlayMode.Normal:
                if (jumpIndex >= sounds.Count) jumpIndex = sounds.Count - 1;
                
                result = sounds[jumpIndex];
                if (jumpIndex + 1 < sounds.Count)
                    jumpIndex++;
                break;

            case SoundPlayMode.Random:
                int index = UnityEngine.Random.Range(0, sounds.Count);
                result = sounds[index];
                break;
        }

        return result;
    }

    /// <summary>
    /// Like GetJumpSound, but in Normal mode the index keeps counting past the end and is clamped
    /// on each read: with 3 pitches the fourth call returns the last pitch and leaves the index at
    /// 3. Other modes return 0.
    /// </summary>
    float GetPitchValue(BallActionType actionType, SoundPlayMode playMode, List<float> pitchList, ref int jumpPitchIndex)
    {
        float pitch = 0;
        switch (playMode)
        {
            case SoundPlayMode.Normal:
                if (jumpPitchIndex >= pitchList.Count) jumpPitchIndex = pitchList.Count - 1;
                
                pitch = pitchList[jumpPitchIndex];
                jumpPitchIndex++;
                
                break;

            case SoundPlayMode.Random:
                int index = UnityEngine.Random.Range(0, pitchList.Count);
                pitch = pitchList[index];
                break;
        }

        return pitch;
    }

    /// <summary>
    /// Scans every row, remembering both the match for characterId and the Default row. When the
    /// match is missing or has no rows, it logs a warning and returns the Default row, which is
    /// null when there is none.
    /// </summary>
    CharacterSounds GetSoundsEntryForCharacter(CharacterId characterId)
    {
        CharacterSounds defaultSounds = null, characterSounds = null;

        for (int i = 0; i < characterSoundsList.Length; i++)
        {
            if (characterSoundsList[i].characterID == CharacterId.Default)
                defaultSounds = characterSoundsList[i];
            if (characterSoundsList[i].characterID == characterId)
                characterSounds = characterSoundsList[i];
        }

        if (characterSounds == null || characterSounds.GetCount() < 1)
        {
            Logger.LogWarning("A következő karakternek nincsenek hangjai: " + characterId);
            return defaultSounds;
        }

        return characterSounds;
    }
}
