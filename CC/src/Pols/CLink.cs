namespace System.Data
{
    /// <summary>
    /// The database Pols.Data runs on, set by each data class before its query: Source is the
    /// connection string ("Data Source=&lt;file&gt;"), SourceProviderName the provider ("sqlite").
    /// </summary>
    public static class CLink
    {
        public static string Source { get; set; }

        public static string SourceProviderName { get; set; }
    }
}
