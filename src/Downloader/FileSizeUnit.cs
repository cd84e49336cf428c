namespace Downloader
{
    /// <summary>
    /// Units of 1024 steps, in order, for the size line of the directory search.
    /// </summary>
    public enum FileSizeUnit
    {
        B,
        KB,
        MB,
        GB,
        TB,
        PB,
        EB,
        ZB,
        YB
    }
}
