/*
 * XmlSerializer mapping shared by the seed, permanent and prefab object files. The root holds an
 * ordered mix of Group and StaticObject elements. A group has a name, an Exclude attribute,
 * extents and a set of dynamic objects. Each dynamic object carries its create string plus
 * optional overrides of object variables and shared state. Every value stays as text and is parsed
 * by the caller.
 */
using System.Xml.Serialization;

// Schema of SeedObjects.xml, PermanentObjects.xml and Prefabs.xml (XmlSerializer).
namespace ShardsXML.SeedObject
{
    [XmlRoot("WorldTemplateObjects")]
    public class WorldTemplateObjects
    {
        /// <summary>
        /// Both XmlElement attributes target one object array, so Group and StaticObject elements
        /// land in Items in document order. A reader tells them apart by runtime type, and elements
        /// with any other name are not mapped into Items.
        /// </summary>
        [XmlElement("Group", typeof(WorldTemplateObjectsGroup))]
        [XmlElement("StaticObject", typeof(WorldTemplateObjectsStaticObject))]
        public object[] Items;
    }

    /// <summary>A permanent object: "ObjectCreationParams" is its create string.</summary>
    public class WorldTemplateObjectsStaticObject
    {
        [XmlAttribute] public string ObjectCreationParams;
    }

    public class WorldTemplateObjectsGroup
    {
        [XmlAttribute] public string Name;
        [XmlAttribute] public string Exclude;
        [XmlElement("Extents")] public WorldTemplateObjectsGroupExtents[] Extents;
        [XmlElement("DynamicObject")] public WorldTemplateObjectsGroupDynamicObject[] DynamicObject;
    }

    public class WorldTemplateObjectsGroupExtents
    {
        [XmlAttribute] public string Rect;
    }

    public class WorldTemplateObjectsGroupDynamicObject
    {
        [XmlAttribute] public string Id;
        [XmlAttribute] public string Name;
        [XmlAttribute] public string ObjectCreationParams;
        /// <summary>
        /// Both override fields are arrays, so a dynamic object may list several blocks; nothing
        /// here merges them, and they keep document order.
        /// </summary>
        [XmlElement("ObjVarOverrides")] public WorldTemplateObjectsGroupDynamicObjectObjVarOverrides[] ObjVarOverrides;
        [XmlElement("SharedStateOverrides")] public WorldTemplateObjectsGroupDynamicObjectSharedStateOverrides[] SharedStateOverrides;
    }

    public class WorldTemplateObjectsGroupDynamicObjectObjVarOverrides
    {
        [XmlElement("DoubleVariable")] public WorldTemplateObjectsGroupDynamicObjectObjVarOverridesDoubleVariable[] DoubleVariable;
        [XmlElement("StringVariable")] public WorldTemplateObjectsGroupDynamicObjectObjVarOverridesStringVariable[] StringVariable;
        [XmlElement("BoolVariable")] public WorldTemplateObjectsGroupDynamicObjectObjVarOverridesBoolVariable[] BoolVariable;
        [XmlElement("LocVariable")] public WorldTemplateObjectsGroupDynamicObjectObjVarOverridesLocVariable[] LocVariable;
    }

    public class WorldTemplateObjectsGroupDynamicObjectObjVarOverridesVariable
    {
        [XmlAttribute] public string Name;
        [XmlText] public string Value;
    }

    /// <summary>
    /// These empty subclasses give each element name its own type. Unlike ObjectTemplateVariable, a
    /// variable's kind can be read from its runtime type as well as from the array that holds it.
    /// </summary>
    public class WorldTemplateObjectsGroupDynamicObjectObjVarOverridesDoubleVariable : WorldTemplateObjectsGroupDynamicObjectObjVarOverridesVariable { }
    public class WorldTemplateObjectsGroupDynamicObjectObjVarOverridesStringVariable : WorldTemplateObjectsGroupDynamicObjectObjVarOverridesVariable { }
    public class WorldTemplateObjectsGroupDynamicObjectObjVarOverridesBoolVariable : WorldTemplateObjectsGroupDynamicObjectObjVarOverridesVariable { }
    public class WorldTemplateObjectsGroupDynamicObjectObjVarOverridesLocVariable : WorldTemplateObjectsGroupDynamicObjectObjVarOverridesVariable { }

    public class WorldTemplateObjectsGroupDynamicObjectSharedStateOverrides
    {
        [XmlElement("SharedStateEntry")] public WorldTemplateObjectsGroupDynamicObjectSharedStateOverridesSharedStateEntry[] SharedStateEntry;
    }

    public class WorldTemplateObjectsGroupDynamicObjectSharedStateOverridesSharedStateEntry
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public string type;
        [XmlAttribute] public string value;
    }
}

namespace ShardsXML.StructureMapper { }
namespace ShardsXML { }
