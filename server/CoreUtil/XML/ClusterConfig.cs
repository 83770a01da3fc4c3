/*
 * Maps the cluster config XML onto plain classes with XmlSerializer. Load reads a ClusterConfig
 * from a file, and its nested sections are arrays of small classes that hold every value as a
 * string for later parsing.
 */
using System.Xml.Serialization;

namespace CoreUtil.XML
{
}

namespace CoreUtil.XML.ClusterConfig
{
    /// <summary>The cluster config file (XmlSerializer). Values are kept as text; the settings parse them.</summary>
    [XmlRoot("ClusterConfig")]
    public class ClusterConfig
    {
        /// <summary>
        /// With XmlElement on an array, each repeated Region element sits directly under the root
        /// with no wrapping element.
        /// </summary>
        [XmlElement("Region")] public ClusterConfigRegion[] Region = new ClusterConfigRegion[0];
        [XmlElement("HackProtection")] public ClusterConfigHackProtection[] HackProtection;
        [XmlElement("Performance")] public ClusterConfigPerformance[] Performance;
        [XmlElement("InGameShop")] public ClusterConfigInGameShop[] InGameShop;
        /// <summary>
        /// Each StartingTemplate element adds one string.
        /// </summary>
        [XmlElement("StartingTemplate")] public string[] StartingTemplate;
        [XmlElement("FloodProtection")] public ClusterConfigFloodProtection[] FloodProtection;
        [XmlElement("ModBundle")] public ClusterConfigModBundle[] ModBundle;
        /// <summary>
        /// Fields without an attribute map to child elements of the same name; an absent element
        /// leaves the field at its initializer, or null.
        /// </summary>
        public string ClusterId;
        /// <summary>
        /// Stays empty instead of null when the element is missing, as LogLevel stays
        /// "Information".
        /// </summary>
        public string ServerAccessCode = "";
        public string ServerAddress;
        public string ObjectThreads;
        public string AllowedCharacterSlots;
        public string ServerName;
        public string ServerDescription;
        public string EditMode;
        public string CameraMode;
        public string WhitelistRequired;
        public string ServerListVisibility;
        public string LogLevel = "Information";
        public string AccessRestriction;
        public string LuaEventTrackingLocalRedis;
        public string DataDirectory;
        public string ModDirectory;
        public string ModName;
        public string LogPath;
        public string LoginServerAddress;
        public string AuthenticationEnabled;
        public string StatsEnabled;
        public string ProductLevelRestriction;

        public static ClusterConfig Load(string _path)
        {
            // A missing file makes File.OpenRead throw; malformed XML makes Deserialize throw
            // InvalidOperationException.
            using (var stream = System.IO.File.OpenRead(_path))
                return (ClusterConfig)new XmlSerializer(typeof(ClusterConfig)).Deserialize(stream);
        }
    }

    public class ClusterConfigRegion
    {
        public string Address;
        public string WorldName;
        public string Subregion;
        public string ServerIndex;
        public string ObjectThreads;
        public string MaxUsers;
        public string MapPreset;
        public string MapSeed;
        public string MapSize;
        public string MapHeight;
    }

    /// <summary>
    /// Each section class reads its values from child elements of the section's element.
    /// </summary>
    public class ClusterConfigHackProtection { public string PlayerPositionTolerance; }

    public class ClusterConfigPerformance
    {
        public string SimulationTickRateMS;
        public string UserUpdateFrequencyMS;
    }

    public class ClusterConfigInGameShop
    {
        public string Enabled;
        public string CommerceServerURL;
        public string CommerceServerKey;
        public string FrontEndURL;
    }

    public class ClusterConfigFloodProtection
    {
        public string WindowSizeMS;
        public string MaxEvents;
    }

    public class ClusterConfigModBundle
    {
        /// <summary>
        /// These three fields are read from attributes of the ModBundle element, not from child
        /// elements.
        /// </summary>
        [XmlAttribute] public string Name;
        [XmlAttribute] public string Type;
        [XmlAttribute] public string Path;
    }
}
