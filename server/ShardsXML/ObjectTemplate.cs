/*
 * XmlSerializer mapping for an object template file. Plain public fields such as Name or Hue map
 * to child elements of the same name. Array fields marked XmlElement read every repeated element
 * of that name directly under the parent, with no wrapper element, and XmlAttribute fields read
 * attributes. Every leaf value stays as text, so numbers, colors and flags are parsed by whichever
 * code consumes the template.
 */
using System.Xml.Serialization;

// Schema of a template file, templates/<id>.xml (XmlSerializer).
namespace ShardsXML.ObjectTemplate
{
    [XmlRoot("ObjectTemplate")]
    public class ObjectTemplate
    {
        public string Name;
        public string TemplateName;
        public string ClientId;
        public string CustomAssetBundle;
        public string Hue;
        public string Color;
        public string ScaleModifier;
        public string Tag;
        [XmlElement("SharedStateEntry")] public ObjectTemplateSharedStateEntry[] SharedStateEntry;
        [XmlElement("MobileComponent")] public ObjectTemplateMobileComponent[] MobileComponent;
        [XmlElement("ScriptEngineComponent")] public ObjectTemplateScriptEngineComponent[] ScriptEngineComponent;
        [XmlElement("ObjectVariableComponent")] public ObjectTemplateObjectVariableComponent[] ObjectVariableComponent;
    }

    public class ObjectTemplateSharedStateEntry
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public string type;
        [XmlAttribute] public string value;
    }

    public class ObjectTemplateMobileComponent
    {
        public string BaseRunSpeed;
        public string MobileType;
    }

    public class ObjectTemplateScriptEngineComponent
    {
        [XmlElement("LuaModule")] public ObjectTemplateScriptEngineComponentLuaModule[] LuaModule;
    }

    public class ObjectTemplateScriptEngineComponentLuaModule
    {
        [XmlAttribute] public string Name;
        public string Initializer;
    }

    public class ObjectTemplateObjectVariableComponent
    {
        /// <summary>
        /// All four variable kinds share one class, so a variable's kind is known only from the
        /// array that holds it, and nothing here checks the text in Value against that kind.
        /// </summary>
        [XmlElement("DoubleVariable")] public ObjectTemplateVariable[] DoubleVariable;
        [XmlElement("StringVariable")] public ObjectTemplateVariable[] StringVariable;
        [XmlElement("BoolVariable")] public ObjectTemplateVariable[] BoolVariable;
        [XmlElement("LocVariable")] public ObjectTemplateVariable[] LocVariable;
    }

    public class ObjectTemplateVariable
    {
        [XmlAttribute] public string Name;
        [XmlText] public string Value;
    }
}
