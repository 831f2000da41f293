/// <summary>
/// Eighteen mouth styles, Mouth1 at 0 through Mouth18 at 17.
/// </summary>
public enum Mouth
{
    Mouth1, Mouth2, Mouth3, Mouth4, Mouth5, Mouth6, Mouth7, Mouth8, Mouth9, 
    Mouth10, Mouth11, Mouth12, Mouth13, Mouth14, Mouth15, Mouth16, Mouth17, 
    Mouth18,
}
