namespace core
{
    /// <summary>
    /// Holds the platform services (IApp) the program sets at start, before the engine is used.
    /// </summary>
    public static class AppManagerAccess
    {
        public static IApp Manager { get; set; }
    }

    /// <summary>
    /// Holds the settings manager the program sets at start.
    /// </summary>
    public static class ConfigurationManagerAccess
    {
        public static IConfigurationManager Manager { get; set; }
    }
}
