/// <summary>
/// What the ball does on a beat; CharacterSoundsManager picks the sound for it.
/// </summary>
public enum BallActionType {
    Step,
    JumpUp,
    JumpForward,
    SpringNow,
    SpringNext,
    Reveal
}
