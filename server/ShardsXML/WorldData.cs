using System.Xml.Serialization;

// Schema of mapdata/<World>/WorldData.xml (XmlSerializer): regions, paths and the map extents.
namespace ShardsXML.WorldData
{
    [XmlRoot("WorldData")]
    public class WorldData
    {
        [XmlElement("RegionDefinition", typeof(WorldDataRegionDefinition))]
        [XmlElement("PathDefinition", typeof(WorldDataPathDefinition))]
        [XmlElement("MapDefinition", typeof(WorldDataMapDefinition))]
        public object[] Items;
    }

    public class WorldDataRegionDefinition
    {
        [XmlAttribute] public string RegionName;
        [XmlElement("RegionBounds")] public WorldDataRegionDefinitionRegionBounds[] RegionBounds;
    }

    /// <summary>A box as text: "minX minY minZ maxX maxY maxZ".</summary>
    public class WorldDataRegionDefinitionRegionBounds
    {
        [XmlAttribute] public string Rect;
    }

    public class WorldDataPathDefinition
    {
        [XmlAttribute] public string PathName;
        [XmlElement("PathNode")] public WorldDataPathDefinitionPathNode[] PathNode;
    }

    /// <summary>A point "x,y,z"; nodeName orders the nodes numerically.</summary>
    public class WorldDataPathDefinitionPathNode
    {
        [XmlAttribute] public string nodeName;
        [XmlText] public string Value;
    }

    public class WorldDataMapDefinition
    {
        [XmlAttribute] public string ExtentsX;
        [XmlAttribute] public string ExtentsZ;
    }
}
