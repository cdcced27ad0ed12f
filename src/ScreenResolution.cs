namespace PocketCallBouncer
{
    /// <summary>
    /// The screen sizes (width x height) that Utilities.GetCurrentScreenSize recognises.
    /// </summary>
    public enum ScreenResolution
    {
        Unsupported,
        R240x240,
        R240x320,
        R240x400,
        R320x320,
        R480x480,
        R480x640,
        R480x800
    }
}
