namespace cfg
{
    /// <summary>The guide's config (GuideHelper reaches it as GuideCfg.DataGuideCfg under `using cfg`).</summary>
    public static class GuideCfg
    {
        /// <summary>A guide step's config row (a guide's completion condition keeps it).</summary>
        public class DataGuideCfg { }
    }
}
