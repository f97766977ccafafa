namespace SimpleJSON {
    /// <summary>
    /// The byte that starts each node in Serialize's layout.
    /// </summary>
    public enum JSONBinaryTag {
        Array = 1,
        Class = 2,
        Value = 3
    }
}
