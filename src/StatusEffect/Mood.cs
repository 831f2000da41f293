/// <summary>
/// Three states; Neutral is 0 and so the default.
/// </summary>
public enum State
{
    Neutral, Happy, Angry
}
