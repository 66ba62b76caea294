/// <summary>
/// Sound ids; the name is the sound's resource id.
/// </summary>
public enum SoundType {
    Game_Blob_Reveal_01,
    Game_Blob_JumpUp_01,
    Game_Blob_JumpUp_02,
    Game_Blob_JumpUp_03,
    Game_Blob_JumpForward_01,
    Game_Blob_JumpForward_02,
    Game_Blob_Spring_01,
    Game_Smurf_JumpUp_01,
    Game_Smurf_JumpUp_02,
    Game_Smurf_Spring_01
}
