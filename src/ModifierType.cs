namespace kbdconfig
{
    /// <summary>
    /// Modifier held with a key. Older XML files stored it as a bool whose true meant FN.
    /// </summary>
    public enum ModifierType
    {
        None = 0,
        FN,
        Shift
    }
}
