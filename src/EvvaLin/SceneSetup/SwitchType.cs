/// <summary>
/// Three switch kinds: Scene at 0, RegularDoor, then InstantDoor.
/// </summary>
public enum SwitchType
{
    Scene, RegularDoor, InstantDoor
}
