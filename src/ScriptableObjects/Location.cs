/// <summary>
/// Values start at 1, so the default value 0 names no member.
/// </summary>
public enum Location { McleansHouse = 1, Airship = 2 }
