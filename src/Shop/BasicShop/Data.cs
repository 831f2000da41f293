namespace EasyDialogue.Utilities
{
    /// <summary>
    /// Named by <c>using static</c> in the shops and the old dialogue manager, which use nothing from it yet.
    /// </summary>
    public static class Data
    {
    }
}
