/*
 * The root lists ObjectTag elements in document order. Each tag is named by an attribute, and each
 * of its child elements maps to an array, so any of them may repeat. All values stay as text for
 * the caller to parse.
 */
using System.Xml.Serialization;

// Schema of ObjectTagDefinitions.xml (XmlSerializer): per client id, the object's collision,
// bounds, shared state entries and visual states.
namespace ShardsXML.TagDefinitions
{
    [XmlRoot("ObjectTags")]
    public class ObjectTags
    {
        [XmlElement("ObjectTag")] public ObjectTagsObjectTag[] Items;
    }

    public class ObjectTagsObjectTag
    {
        [XmlAttribute] public string Name;
        [XmlElement("ClientId")] public ObjectTagsObjectTagClientId[] ClientId;
        [XmlElement("CollisionBounds")] public ObjectTagsObjectTagCollisionBounds[] CollisionBounds;
        /// <summary>
        /// ObjectBounds and RoofBounds reuse the collision bounds class, so all three are read as
        /// the same six-number box text.
        /// </summary>
        [XmlElement("ObjectBounds")] public ObjectTagsObjectTagCollisionBounds[] ObjectBounds;
        [XmlElement("RoofBounds")] public ObjectTagsObjectTagCollisionBounds[] RoofBounds;
        [XmlElement("SharedStateEntry")] public ObjectTagsObjectTagSharedStateEntry[] SharedStateEntry;
        [XmlElement("VisualState")] public ObjectTagsObjectTagVisualState[] VisualState;
    }

    public class ObjectTagsObjectTagClientId
    {
        [XmlText] public string Value;
    }

    /// <summary>A box as text: "minX minY minZ maxX maxY maxZ".</summary>
    public class ObjectTagsObjectTagCollisionBounds
    {
        [XmlText] public string Value;
    }

    public class ObjectTagsObjectTagSharedStateEntry
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public string type;
        [XmlAttribute] public string value;
    }

    public class ObjectTagsObjectTagVisualState
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public string name;
        /// <summary>
        /// collisionEnabled is a string attribute, so its true or false meaning depends on how the
        /// caller parses the text.
        /// </summary>
        [XmlAttribute] public string collisionEnabled;
    }
}
