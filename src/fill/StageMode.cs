namespace fill
{
    /// <summary>
    /// The four play modes, in unlock order; the values are saved and used as page offsets, so
    /// the order must not change.
    /// </summary>
    public enum StageMode
    {
        Beginner,
        Expert,
        Professional,
        Master,
    }
}
