/// <summary>
/// Six members; None is 0, so it is the default value.
/// </summary>
public enum ColorType
{
    None, Health, Hunger, Energy, Damage, Luck
} 
