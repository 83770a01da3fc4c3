namespace Gameplay
{
    /// <summary>
    /// Selects which data source a data file is read from.
    /// </summary>
    public enum DataFileRequestType
    {
        ModOverride,   // default with mod override
        DefaultOnly,   // base game only
        ModOnly        // mod only
    }
} // namespace Gameplay
