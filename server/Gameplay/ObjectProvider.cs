/*
 * Loads object templates and client-id tag definitions from XML data files into static
 * dictionaries, then serves them to the rest of the gameplay code. LoadTemplates must run before
 * any lookup. It clears every store, then reads the base tag files, the tag files of each local
 * mod bundle and every template file, filing each template id under a category taken from its
 * folder. CreateFromTemplate turns a template plus creation params into a set of component models
 * on an object handle, merging shared state from tags, the template and seed overrides. The
 * remaining methods resolve a client id and optional bundle to its tag list, cached per pair, and
 * read bounds, visual states, variables and shared-state values from it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using Gameplay.PublicLua;
using ServerShared;
using ShardsXML.ObjectTemplate;
using ShardsXML.TagDefinitions;

namespace Gameplay
{
    /// <summary>
    /// Every store below is static and shared process-wide; LoadTemplates and UnloadTemplates both
    /// reset all five of them together, so none of them outlives a reload.
    /// </summary>
    public static class ObjectProvider
    {
        // Loaded templates get put into this repository, with a key to match it to the file name.
        private static Dictionary<string, ObjectTemplate> objectTemplates = new Dictionary<string, ObjectTemplate>();

        // The object tags us used to tag a clientId with properties used by the server.
        private static List<ObjectTagsObjectTag> objectTags = new List<ObjectTagsObjectTag>();

        // object tags coming from custom asset bundles
        private static Dictionary<string, List<ObjectTagsObjectTag>> customObjectTags = new Dictionary<string, List<ObjectTagsObjectTag>>();

        // Key is the category, value is the list of template ids in that category.  A template can only appear in one category.
        private static Dictionary<string, List<string>> categories = new Dictionary<string, List<string>>();

        /// <summary>
        /// Memo for GetObjectTagsForClientId, keyed by bundle name and client id; the bundle half
        /// is null for base assets. Entries are dropped only by LoadTemplates or UnloadTemplates,
        /// so a cached tag list stays fixed between reloads.
        /// </summary>
        private static Dictionary<KeyValuePair<string, uint>, List<ObjectTagsObjectTag>> CachedClientIdTags = new Dictionary<KeyValuePair<string, uint>, List<ObjectTagsObjectTag>>();

        public static IEnumerable<string> TemplateIds
        {
            get
            {
                // Returns the dictionary's live key collection, so it reflects later loads and
                // unloads rather than a snapshot taken at call time.
                return objectTemplates.Keys;
            }
        }

        public static IEnumerable<string> TemplateCategories
        {
            get
            {
                return categories.Keys;
            }
        }

        /// <summary>
        /// Hands out the backing dictionary itself, not a copy, so a caller that adds or removes
        /// entries changes what every lookup in this class sees.
        /// </summary>
        public static Dictionary<string, ObjectTemplate> ObjectTemplates
        {
            get
            {
                return objectTemplates;
            }
        }
        
        // Retrieves the category that the template belongs to.  Assumes we have a
        // folder structure in the templates directory with the category names as folders.
        private static string GetTemplateCategory(FileInfo templateFileInfo)
        {
            // Split the foder structure into directories
            string[] pathSplits = templateFileInfo.FullName.Split(new char[2] {Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar} );

            // Iterate through all the children of templates.  This will be the category.
            bool foundTemplates = false;
            // Example: a path ending in templates/weapons/swords/blade.xml yields "weapons", the
            // segment right after the first one named exactly "templates" (case-sensitive). A file
            // lying directly in templates yields its own file name, "blade.xml", because that is
            // the next segment. "base" is returned only when no segment is "templates" or nothing
            // follows it.
            foreach (string dir in pathSplits)
            {
                // We found the templates directory, the next directory was the category.
                if ( dir == "templates" )
                {
                    foundTemplates = true;
                }

                // This is the directory right before our template file means this is the category.
                else if ( foundTemplates )
                {
                    return dir;
                }
            }

            // Hit this point we did not find a category.  Just return base.
            return "base";
        }

        // Load all the XML template files for objects from our Data Content/templates folder.
        // Also loads tags for client ids into the gameplay module.
        // We use this to create objects from our client populator commands.
        public static void LoadTemplates()
        {
            // Unload everything, doesn't matter if it's loaded.
            objectTags.Clear();
            customObjectTags.Clear();
            objectTemplates.Clear();
            categories.Clear();
            // The cache is cleared along with the tag lists because its entries hold tag objects
            // from the previous load and would otherwise keep serving them after a reload.
            CachedClientIdTags.Clear();
            GameplaySettings settings = GameplayModule.ServerInstance.Settings;
            // Both base files deserialize into the same ObjectTags shape and append to one list,
            // so tag order is every entry from ObjectTagDefinitions.xml followed by every entry
            // from ObjectCollisionData.xml; later lookups walk tags in this order. A missing file
            // is simply skipped.
            FileInfo objectTagsInfo = settings.GetDataFile("ObjectTagDefinitions.xml", DataFileRequestType.DefaultOnly);
            if (objectTagsInfo.Exists)
            {
                using (XmlReader reader = XmlReader.Create(objectTagsInfo.OpenRead()))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ObjectTags));
                    var tags = serializer.Deserialize(reader) as ObjectTags;
                    foreach(var item in tags.Items)
                    {
                        objectTags.Add(item);
                    }
                }
            }

            objectTagsInfo = settings.GetDataFile("ObjectCollisionData.xml", DataFileRequestType.DefaultOnly);
            if (objectTagsInfo.Exists)
            {
                using (XmlReader reader = XmlReader.Create(objectTagsInfo.OpenRead()))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ObjectTags));
                    var tags = serializer.Deserialize(reader) as ObjectTags;
                    foreach (var item in tags.Items)
                    {
                        objectTags.Add(item);
                    }
                }
            }

            // load tags for custom asset bundles
            if(settings.Mod != null && settings.Mod.Bundles != null)
            {
                // Only bundles of type mod_Local get tags. Each gets its own list built from
                // ObjectTagDefinitions.xml and ObjectCollisionData.xml under assetbundles/<name>/,
                // and unlike the base files a null Items array is tolerated here.
                foreach(ClientBundle bundle in settings.Mod.Bundles.Where(item => item.Type == ModType.mod_Local))
                {
                    List<ObjectTagsObjectTag> tmpObjectTags = new List<ObjectTagsObjectTag>();

                    objectTagsInfo = settings.GetDataFile(ShardsExtensionMethods.CombinePaths(new string[] { "assetbundles", bundle.Name, "ObjectTagDefinitions.xml" }), DataFileRequestType.ModOnly);
                    // The null check covers GetDataFile returning nothing for a bundle path, in
                    // addition to a file that does not exist.
                    if (objectTagsInfo != null && objectTagsInfo.Exists)
                    {
                        using (XmlReader reader = XmlReader.Create(objectTagsInfo.OpenRead()))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(ObjectTags));
                            var tags = serializer.Deserialize(reader) as ObjectTags;
                            if (tags.Items != null)
                            {
                                foreach (var item in tags.Items)
                                {
                                    tmpObjectTags.Add(item);
                                }
                            }
                        }
                    }

                    objectTagsInfo = settings.GetDataFile(ShardsExtensionMethods.CombinePaths(new string[] { "assetbundles", bundle.Name, "ObjectCollisionData.xml" }), DataFileRequestType.ModOnly);
                    if (objectTagsInfo != null && objectTagsInfo.Exists)
                    {
                        using (XmlReader reader = XmlReader.Create(objectTagsInfo.OpenRead()))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(ObjectTags));
                            var tags = serializer.Deserialize(reader) as ObjectTags;
                            if (tags.Items != null)
                            {
                                foreach (var item in tags.Items)
                                {
                                    tmpObjectTags.Add(item);
                                }
                            }
                        }
                    }

                    // The list is stored even when both files are absent, so a known bundle maps
                    // to an empty list rather than being missing. Dictionary.Add throws if two
                    // local bundles share a name, and with no catch around it that exception
                    // leaves LoadTemplates before any template is read.
                    customObjectTags.Add(bundle.Name, tmpObjectTags);
                }
            }

            // Create a serializer used for each object template.
            XmlSerializer objectTemplateSerializer = new XmlSerializer(typeof(ObjectTemplate));
            // Files are gathered recursively under templates; the two file names checked below are
            // skipped in whatever folder they appear, and every other .xml file is read as one
            // template.
            IList<FileInfo> templateFiles = settings.GetDataFiles("templates", "*.xml", true).ToList();
            foreach (var currentTemplate in templateFiles)
            {
                if (currentTemplate.Name == "ObjectTemplate.xml" || currentTemplate.Name == "TagDefinitions.xml")
                {
                    continue;
                }

                // Each file has its own try block, so a malformed template is logged and skipped
                // while the rest still load. The template is stored only after Deserialize
                // returns, so a failed file leaves no entry.
                try
                {
                    // Open the object template xml file and serialize it into an xml class.
                    using (XmlReader reader = XmlReader.Create(currentTemplate.OpenRead()))
                    {
                        // This is the key we look this template up by.
                        string templateId = currentTemplate.Name.Substring(0, currentTemplate.Name.Length - 4);
                        var objTemplate = objectTemplateSerializer.Deserialize(reader) as ObjectTemplate;
                        // Indexer assignment means a later file with an already-used id replaces
                        // the earlier template, while the id is still appended to its own category
                        // list, so the same id can be listed in two categories.
                        objectTemplates[templateId] = objTemplate;

                        // Figure out what category this should go.  Put in directory structure.
                        string categoryForTemplate = GetTemplateCategory(currentTemplate);
                        if (!categories.ContainsKey(categoryForTemplate))
                        {
                            categories[categoryForTemplate] = new List<string>();
                        }
                        categories[categoryForTemplate].Add(templateId);
                    }
                }
                catch (Exception e)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Error, "Failed to load template: " + currentTemplate.Name);
                    ShardEngineDebug.LogException(e);
                }
            }

            // The count is of distinct ids, so a template replaced by a same-named file is counted
            // once.
            ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Object templates loaded.  Count: " + objectTemplates.Count());
        }

        // Unloads all loaded templates.
        public static void UnloadTemplates()
        {
            // Same reset as the start of LoadTemplates; afterwards every template lookup reports a
            // missing id and tag lookups build and cache empty lists.
            objectTags.Clear();
            customObjectTags.Clear();
            objectTemplates.Clear();
            categories.Clear();
            CachedClientIdTags.Clear();
        }

        // Get the templates used in the given category.  Returns empty list if it doesn't exist.
        public static List<string> GetTemplateIdsForCategory(string category)
        {
            // For a known category the stored list itself is returned, so a caller that changes it
            // changes the category; an unknown category gets a fresh empty list on each call.
            if (!categories.ContainsKey(category))
            {
                return new List<string>();
            }

            return categories[category];
        }

        // Uses a loaded object template to fully create initialize an object by filling in appropriate component models, etc.
        // Will throw if it fails.
        public static void CreateFromTemplate(DynamicObjectCreationParams _params, ThreadSafeObjectHandle _objectHandle)
        {
            // Find the template xml file.
            try
            {
                // A custom template on the params wins; otherwise TemplateId must name a loaded
                // template. The base model below still records _params.TemplateId as its
                // TemplateId even when the custom template is used.
                ObjectTemplate template = _params.CustomObjectTemplate;
                if (template == null)
                {
                    if (!objectTemplates.ContainsKey(_params.TemplateId))
                    {
                        throw new Exception("[ObjectProvider::CreateFromTemplate] Failed to create, template id not found: " + _params.TemplateId);
                    }
                    template = objectTemplates[_params.TemplateId];
                }

                // Create the object and apply base model settings that everything shares.
                ulong characterObjectId = 0;
                // The owner character id is the ObjectId of the first entry in the attached user's
                // CharacterObjects; with no user or no characters it stays 0.
                if (_params.AttachedUser != null && _params.AttachedUser.CharacterObjects != null && _params.AttachedUser.CharacterObjects.Count > 0)
                {
                    characterObjectId = _params.AttachedUser.CharacterObjects[0].ObjectId;
                }
                _objectHandle.CreateObjectModel(_params.AttachedUser, characterObjectId, _params.IsPersistent);
                if (_params.AttachedUser != null)
                {
                    _objectHandle.SetOriginalUser(_params.AttachedUser);
                }
                // Tags are fetched once here and reused for shared state and collision bounds.
                // uint.Parse throws on a null or non-numeric ClientId, which the catch at the end
                // logs and rethrows.
                List<ObjectTagsObjectTag> clientIdTags = GetObjectTagsForClientId(uint.Parse(template.ClientId), template.CustomAssetBundle);

                // Apply optional DimensionScaler - Adjust the height of the object by % from default size.
                Vec3 scale = _params.Scale;
                // The multiplier is parsed with the invariant culture, with no empty check. For example,
                // a ScaleModifier of "1.5" turns a scale of (2,2,2) into (3,3,3).
                scale *= template.ScaleModifier != null ? float.Parse(template.ScaleModifier, CultureInfo.InvariantCulture) : 1;

                // Get the components and sub components
                BaseComponentModel baseModel = new BaseComponentModel
                {
                    Color = template.Color != null && !template.Color.Equals("") ? GetColorFromString(template.Color) : GetColorFromString("FFFFFF"),
                    Hue = template.Hue != null && !template.Hue.Equals("") ? UInt32.Parse(template.Hue) : 0,
                    ClientId = UInt32.Parse(template.ClientId),
                    CustomAssetBundle = template.CustomAssetBundle,
                    TemplateId = _params.TemplateId,
                    Name = _params.Name != null && !_params.Name.Equals("") ? _params.Name : template.Name,
                    Tag = template.Tag,
                    Scale = scale,
                };
                // The base model takes its Color from the template or white: "FFFFFF" goes through
                // GetColorFromString to 0xFFFFFFFF. Hue defaults to 0 when missing or empty, and a
                // null or empty params Name falls back to the template Name.
                _objectHandle.AddComponent(baseModel);

                // Only add a shared object properties model if something actually uses them.  This way we're more generic and allow
                // for client side  assets to be shared objects.
                if(clientIdTags.Any())
                {
                    // Add any shared properties and override them if necessary
                    List<ObjectTagsObjectTagSharedStateEntry> sharedPropertyEntries = GetSharedStateEntriesFromTags(clientIdTags);
                    // Values are built in three passes over one dictionary: tag entries first (a
                    // later tag with the same name overwrites an earlier one), then template
                    // entries, then seed overrides. Only the first pass adds keys; the other two
                    // can only replace existing ones. Example: tags give Capacity=10, the template
                    // sets Capacity=20 and Weight=5, the seed sets Capacity=30; the result is
                    // Capacity=30, and Weight is dropped with a logged error.
                    Dictionary<string, LuaTableItem> objectProperties = new Dictionary<string, LuaTableItem>();
                    foreach (var entry in sharedPropertyEntries)
                    {
                        // "int" entries arrive as doubles from GetSharedObjectEntryValue, so every
                        // numeric property ends up stored as a double.
                        objectProperties[entry.name] = LuaTableItem.CreateDynamic(GetSharedObjectEntryValue(entry.type, entry.value));
                    }

                    // Because clientIdTags now has precedence over template xmls, we have to move templates entrys to the
                    // end of the function.
                    if (template.SharedStateEntry != null)
                    {
                        foreach (var entry in template.SharedStateEntry)
                        {
                            // Don't allow runtime properties, but only if you did set them to a client id
                            if (!objectProperties.ContainsKey(entry.name))
                            {
                                // The skipped entry is logged but creation continues, so a
                                // template can only set properties that some matching or default
                                // tag already declares.
                                ShardEngineDebug.DebugLog(TraceEventType.Error, "Template attempts to override a non existent property template id: " + _params.TemplateId + ", property: " + entry.name
                                    + ", client id: " + template.ClientId + " custom asset bundle: " + template.CustomAssetBundle + " (ignored)");
                                continue;
                            }

                            // Figure out the object shared state entry value type and send that to the client.
                            objectProperties[entry.name] = LuaTableItem.CreateDynamic(GetSharedObjectEntryValue(entry.type, entry.value));
                        }
                    }

                    // Allow overrides when seeding objects
                    if (_params.SharedStateOverrides != null)
                    {
                        // Seed overrides follow the same rule: they only replace existing
                        // properties, and they win over both tags and template.
                        foreach (var entry in _params.SharedStateOverrides)
                        {
                            // Don't allow runtime properties, but only if you did set them to a client id
                            if(!objectProperties.ContainsKey(entry.Key))
                            {
                                ShardEngineDebug.DebugLog(TraceEventType.Error, "Seed object attempts to override a non existent property template id: " + _params.TemplateId + ", property: " + entry.Key
                                    + ", client id: " + template.ClientId + "custom asset bundle: " + template.CustomAssetBundle + " (ignored)");
                                continue;
                            }

                            // Override values are already LuaTableItem instances, so unlike the
                            // entries above they are stored as given with no type conversion.
                            objectProperties[entry.Key] = entry.Value;
                        }
                    }

                    // Apply a shared model used by the scripting system.
                    SharedObjectPropertiesModel sharedPropertiesModel = new SharedObjectPropertiesModel(objectProperties);
                    _objectHandle.AddComponent(sharedPropertiesModel);

                    // Add a container model if the shared props define containers.
                    if (objectProperties.ContainsKey("Capacity"))
                    {
                        // The container and stats models depend only on these property names being
                        // present, whatever their values, so they follow from the tags; neither is
                        // added when no tags match, since this whole block is then skipped.
                        _objectHandle.AddComponent(new ContainerComponentModel());
                    }

                    // Add a damagable object model if properties define this object as damagable
                    if (objectProperties.ContainsKey("IsDestroyed"))
                    {
                        // Adding the stats model here before the mobile branch is what lets that
                        // branch skip its own, so the order of these two steps matters.
                        _objectHandle.AddComponent(new ObjectStatsComponentModel());
                    }
                }

                // Collision bounds are gathered from every tag in the list, defaults included, and
                // each XML entry becomes one Rect3 in a single collision model; no model is added
                // when none exist.
                List<ObjectTagsObjectTagCollisionBounds> bounds = GetCollisionBoundsFromTags(clientIdTags);
                if (bounds.Any())
                {
                    // Add collision bounds.
                    CollisionComponentModel collisionComponentModel = new CollisionComponentModel();
                    foreach (var coll in bounds)
                    {
                        collisionComponentModel.Bounds.Add(CollisionComponentModel.CreateFromXML(coll));
                    }
                    _objectHandle.AddComponent(collisionComponentModel);
                }

                // Add position models if we have them.
                ulong curTimeMs = ShardsSimulationTime.TimeMS;

                // Only create a mobile model if we have a mobile component.  Shouldn't be used on init.
                // Otherwise create a normal world position model.
                if (template.MobileComponent != null)
                {
                    // Run speed falls back to the shared default when the first MobileComponent
                    // has no BaseRunSpeed. Only element 0 of the array is read, and parsing uses
                    // the invariant culture, so "7.5" means 7.5 feet per second in any locale.
                    // Non-mobile objects get a world position model instead.
                    float speed = ShardShared.c_DefaultMoveSpeedFeetPerSecond;
                    if (template.MobileComponent[0].BaseRunSpeed != null && !template.MobileComponent[0].BaseRunSpeed.Equals(""))
                    {
                        speed = float.Parse(template.MobileComponent[0].BaseRunSpeed, CultureInfo.InvariantCulture);
                    }

                    // Initial path elements stuff so that we have a position.
                    _objectHandle.AddComponent(new MobilePositionComponentModel
                    {
                        Origin = _params.Position.Value,
                        Path = new PathElement[0],
                        StartTimeMS = curTimeMs,
                        Rotation = _params.Rotation,
                        FacingAngle = _params.Rotation.Y,
                    });

                    // Initial mobile properties stuff, such as owner, movespeed, and last world used.
                    _objectHandle.AddComponent(new MobileComponentModel
                    {
                        MobileType = template.MobileComponent[0].MobileType != null ? template.MobileComponent[0].MobileType : "",
                        LastWorld = GameplayModule.ServerInstance.Settings.WorldName,
                        MoveSpeedFeetPerSecond = speed
                    });

                    // Mobiles always end up with a stats model; the category check avoids adding a
                    // second one when an IsDestroyed property already caused one.
                    if (!_objectHandle.HasComponentModelCategory(ObjectComponentModel.Category.ObjectStats))
                        _objectHandle.AddComponent(new ObjectStatsComponentModel());
                }
                else
                {
                    // Initial position stuff so that we have a position.
                    _objectHandle.AddComponent(new WorldPositionComponentModel
                    {
                        Position = _params.Position.Value,
                        Rotation = _params.Rotation,
                        ContainerId = _params.ContainerId,
                        IsEquipped = _params.IsEquipped
                    });
                }

                // Now the Script Engine Component - extremely important.
                if (template.ScriptEngineComponent != null)
                {
                    // Only the first script engine component is read; any further ones in the
                    // template are ignored.
                    ObjectTemplateScriptEngineComponent scriptEngineComponent = template.ScriptEngineComponent.First();
                    List<string> luaModules = new List<string>();
                    Dictionary<string, string> templateInitializers = new Dictionary<string, string>();
                    if (scriptEngineComponent.LuaModule != null)
                    {
                        // Modules with a null or empty Name are skipped entirely, including any
                        // initializer they carry. A repeated name is listed twice, and its last
                        // non-empty initializer wins.
                        for (int i = 0; i < scriptEngineComponent.LuaModule.Length; i++)
                        {
                            if (scriptEngineComponent.LuaModule[i].Name == null ||
                                scriptEngineComponent.LuaModule[i].Name.Equals(""))
                            {
                                continue;
                            }

                            var module = scriptEngineComponent.LuaModule[i];
                            luaModules.Add(module.Name);
                            if (module.Initializer != null && !module.Initializer.Equals(""))
                            {
                                templateInitializers[module.Name] = module.Initializer;
                            }
                        }
                    }

                    // An empty initializer map is passed as null rather than as an empty
                    // dictionary.
                    _objectHandle.AddComponent(new ScriptEngineModel
                    {
                        AttachedModules = luaModules,
                        TemplateInitializers = templateInitializers.Count > 0 ? templateInitializers : null,
                    });
                }

                // Now the object variable component still optional.
                if (template.ObjectVariableComponent != null || _params.ObjVarOverrides != null)
                {
                    // The two-argument constructor is used when either the template defines
                    // variables or the params carry overrides; when both are absent the object
                    // still gets an empty variable model, so every created object has one.
                    _objectHandle.AddComponent(new ObjectVariableComponentModel(template.ObjectVariableComponent, _params.ObjVarOverrides));
                }
                else
                {
                    _objectHandle.AddComponent(new ObjectVariableComponentModel());
                }

                // add an account properties component if we are created with a user
                if (_params.AttachedUser != null)
                {
                    // Account properties are taken straight from the attached user; objects
                    // created without a user get no account component.
                    _objectHandle.AddComponent(new AccountPropComponentModel
                    {
                        AccountProperties = _params.AttachedUser.AccountProperties,
                    });
                }
            }
            catch (Exception e)
            {
                // Any failure above, such as an unknown template id or an unparsable number, is
                // logged with the template id and then passed on to the caller.
                ShardEngineDebug.DebugLog(TraceEventType.Error, "Error creating object from template: " + _params.TemplateId);
                throw e;
            }
        }

        /// <summary>
        /// Back-fills shared properties on an existing object. Tag entries whose names are missing
        /// from its property model are added, while values already present, including template and
        /// seed values, are kept. Objects without a shared model, or whose template id is no longer
        /// loaded, are left as they are.
        /// </summary>
        public static void UpdateSharedObjectProperties(ThreadSafeObjectHandle _object)
        {
            // Make sure we have a shared object properties model first - which means this object is shared.
            ThreadSafeComponentModelHandle props = _object.GetComponentModelHandleByType(typeof(SharedObjectPropertiesModel));
            if (props != null)
            {
                // Grab the TemplateId, this will be used to look up what the shared object properties should be based 
                // on the template and the client model id sent from the client.
                string templateId = "";
                // The template id is copied out of the base model through a read-only callback and
                // then used as the key for the template lookup.
                _object.ExecuteReadOnly<BaseComponentModel>((BaseComponentModel model) => {
                    templateId = model.TemplateId;
                });

                if (objectTemplates.ContainsKey(templateId))
                {
                    // pull out the template for the clientId
                    ObjectTemplate template = objectTemplates[templateId];
                    List<ObjectTagsObjectTag> clientIdTags = GetObjectTagsForClientId(UInt32.Parse(template.ClientId), template.CustomAssetBundle);
                    if (clientIdTags.Any())
                    {
                        // Add any shared properties not provided by the template - we lose precedence with these.
                        List<ObjectTagsObjectTagSharedStateEntry> sharedPropertyEntries = GetSharedStateEntriesFromTags(clientIdTags);
                        // The write lock is taken only once a non-empty tag list is found. Missing
                        // entries are added as converted items in tag order, so the first tag
                        // declaring a name supplies its value.
                        SharedObjectPropertiesModel propertyModel = (SharedObjectPropertiesModel)props.AquireWriteLock();
                        foreach (var entry in sharedPropertyEntries)
                        {
                            if (!propertyModel.ObjectProperties.ContainsKey(entry.name))
                            {
                                propertyModel.ObjectProperties[entry.name] = LuaTableItem.CreateDynamic(GetSharedObjectEntryValue(entry.type, entry.value));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same conversion as the collision step of CreateFromTemplate but returns the
        /// rectangles as a plain list instead of a component; an id with no bounds gives an empty
        /// list.
        /// </summary>
        public static List<Rect3> GetLocalCollisionBoundsForClientId(uint _clientId, string _customAssetBundle)
        {
            List<Rect3> boundsList = new List<Rect3>();
            List<ObjectTagsObjectTagCollisionBounds> bounds = GetCollisionBoundsFromTags(GetObjectTagsForClientId(_clientId, _customAssetBundle));
            if (bounds.Any())
            {
                // Add collision bounds.
                CollisionComponentModel collisionComponentModel = new CollisionComponentModel();
                foreach (var coll in bounds)
                {
                    boundsList.Add(CollisionComponentModel.CreateFromXML(coll));
                }
            }

            return boundsList;
        }

        /// <summary>
        /// Object and roof bounds differ from collision bounds: only the first tag that has any
        /// such entries is used, so bounds in later matching tags are ignored.
        /// </summary>
        public static List<Rect3> GetObjectBoundsForClientId(uint _clientId, string _customAssetBundle)
        {
            return GetObjectBoundsFromTags(GetObjectTagsForClientId(_clientId, _customAssetBundle));
        }

        public static List<Rect3> GetRoofBoundsForClientId(uint _clientId, string _customAssetBundle)
        {
            return GetRoofBoundsFromTags(GetObjectTagsForClientId(_clientId, _customAssetBundle));
        }

        /// <summary>
        /// Returns converted values keyed by entry name; when several tags declare the same name
        /// the later one overwrites the earlier, and "int" values come back as doubles.
        /// </summary>
        public static Dictionary<string, object> GetSharedStateEntriesForClientId(uint _clientId, string _customAssetBundle)
        {
            List<ObjectTagsObjectTagSharedStateEntry> sharedPropertyEntries = GetSharedStateEntriesFromTags(GetObjectTagsForClientId(_clientId, _customAssetBundle));
            Dictionary<string, object> objectProperties = new Dictionary<string, object>();
            foreach (var entry in sharedPropertyEntries)
            {
                objectProperties[entry.name] = GetSharedObjectEntryValue(entry.type, entry.value);
            }

            return objectProperties;
        }

        public static object GetStateEntryForClientId(uint _clientId, string _customAssetBundle, string _stateEntryType)
        {
            // FirstOrDefault means the earliest tag declaring the name wins here, the opposite of
            // the dictionary-based lookups, where the latest one does. Returns null when no tag
            // declares it.
            ObjectTagsObjectTagSharedStateEntry entry = GetSharedStateEntriesFromTags(GetObjectTagsForClientId(_clientId, _customAssetBundle)).FirstOrDefault(item => item.name == _stateEntryType);
            if (entry != null)
            {
                return GetSharedObjectEntryValue(entry.type, entry.value);
            }
            return null;
        }

        /// <summary>
        /// Looks in the template's own entries first and falls back to the client id's tags. Unlike
        /// CreateFromTemplate, a template value is returned here even if no tag declares that name.
        /// </summary>
        public static object GetStateEntryForTemplate(string _templateId, string _stateEntryType)
        {
            if (!objectTemplates.ContainsKey(_templateId))
            {
                return null;
            }

            ObjectTemplate template = objectTemplates[_templateId];
            if (template.SharedStateEntry != null)
            {
                var entry = template.SharedStateEntry.FirstOrDefault(item => item.name == _stateEntryType);
                if (entry != null)
                {
                    return GetSharedObjectEntryValue(entry.type, entry.value);
                }
            }

            uint clientId = UInt32.Parse(template.ClientId);
            string customAssetBundle = template.CustomAssetBundle;
            return GetStateEntryForClientId(clientId, customAssetBundle, _stateEntryType);
        }

        public static string GetInitializerFromTemplate(string _templateId, string _moduleName)
        {
            if (! objectTemplates.ContainsKey(_templateId))
            {
                return null;
            }

            ObjectTemplate template = objectTemplates[_templateId];
            // Returns the Initializer of the first Lua module whose Name matches, which may itself
            // be null; an unknown template or no matching module also gives null.
            foreach (var script in template.ScriptEngineComponent.First().LuaModule.Where(item => item.Name == _moduleName))
            {
                return script.Initializer;
            }

            return null;
        }

        public static object GetObjectVariableFromTemplate(string _templateId, string _variable)
        {
            if (!objectTemplates.ContainsKey(_templateId))
            {
                return null;
            }

            ObjectTemplate template = objectTemplates[_templateId];
            if (template.ObjectVariableComponent == null)
            {
                return null;
            }

            // Search order is each variable component in turn, and within one: bool, string,
            // location, then double; the first name match wins. Results are a bool, a string, a
            // Vec3 or a double, each parsed from the stored text, the double with the invariant
            // culture.
            foreach (var varComp in template.ObjectVariableComponent)
            {
                if (varComp.BoolVariable != null)
                {
                    foreach (var boolVar in varComp.BoolVariable)
                    {
                        if (boolVar.Name == _variable)
                        {
                            return Boolean.Parse(boolVar.Value);
                        }
                    }
                }

                if (varComp.StringVariable != null)
                {
                    foreach (var strVar in varComp.StringVariable)
                    {
                        if (strVar.Name == _variable)
                        {
                            return strVar.Value;
                        }
                    }
                }

                if (varComp.LocVariable != null)
                {
                    foreach (var locVar in varComp.LocVariable)
                    {
                        if (locVar.Name == _variable)
                        {
                            return Vec3.ConvertFrom(locVar.Value);
                        }
                    }
                }

                if (varComp.DoubleVariable != null)
                {
                    foreach (var doubleVar in varComp.DoubleVariable)
                    {
                        if (doubleVar.Name == _variable)
                        {
                            return Double.Parse(doubleVar.Value, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Accepts an optional 0x or 0X prefix and six or eight hex digits; six digits get "FF"
        /// prepended as the top byte. Example: "0x00FF00" becomes "FF00FF00", which is 0xFF00FF00.
        /// Null or any other length yields 0xFFFFFFFF, while non-hex characters at a valid length
        /// make Convert.ToUInt32 throw a FormatException.
        /// </summary>
        public static uint GetColorFromString(string _colorStr)
        {
            if (_colorStr != null)
            {
                if (_colorStr.StartsWith("0x") || _colorStr.StartsWith("0X"))
                {
                    _colorStr = _colorStr.Substring(2);
                }

                if (_colorStr.Length == 6)
                {
                    _colorStr = "FF" + _colorStr;
                }

                if (_colorStr.Length == 8)
                {
                    return Convert.ToUInt32(_colorStr, 16);
                }
            }

            return Convert.ToUInt32("FFFFFFFF", 16);
        }

        // Extracts appearance data from the template so the client can see the object.
        // Returns true if the template exists, false otherwise and just initializes to 0.
        public static bool GetAppearanceForTemplate(string _templateId, out uint _clientId, out string _customAssetBundle)
        {
            // Reads only the client id and bundle; an unknown id gives false with 0 and null, and
            // a non-numeric ClientId throws from UInt32.Parse.
            if (!objectTemplates.ContainsKey(_templateId))
            {
                _clientId = 0;
                _customAssetBundle = null;
                return false;
            }

            ObjectTemplate template = objectTemplates[_templateId];
            _clientId = UInt32.Parse(template.ClientId);
            _customAssetBundle = template.CustomAssetBundle;

            return true;
        }

        // Extracts appearance data from the template so the client can see the object.
        // The _hue is optional, it will leave it as 0 if missing.
        // The _bounds is optional, it will leave it as 0 if missing.
        // Returns true if the template exists.
        public static bool GetAppearanceForTemplate(string _templateId, out uint _clientId, out string _customAssetBundle, out uint _hue, out List<Rect3> _bounds)
        {
            // _hue is set before the existence check because every out parameter must be assigned
            // on every return path. _bounds is null for a missing template but an empty list for a
            // template whose tags have no collision bounds.
            _hue = 0;
            if (!objectTemplates.ContainsKey(_templateId))
            {
                _clientId = 0;
                _customAssetBundle = null;
                _bounds = null;
                return false;
            }

            ObjectTemplate template = objectTemplates[_templateId];
            _clientId = UInt32.Parse(template.ClientId);
            _customAssetBundle = template.CustomAssetBundle;
            if (!String.IsNullOrEmpty(template.Hue))
            {
                _hue = UInt32.Parse(template.Hue);
            }

            List<ObjectTagsObjectTag> clientIdTags = GetObjectTagsForClientId(_clientId, _customAssetBundle);
            _bounds = GetCollisionBoundsFromTags(clientIdTags).Select(boundsXml => CollisionComponentModel.CreateFromXML(boundsXml)).ToList();
            return true;
        }

        // Extracts bounds data from the template so the client can see the object.
        public static List<Rect3> GetCollisionBoundsForClientId(uint _iconId, string _customAssetBundle)
        {
            // Collision bounds from every tag matching the id, converted to Rect3; the result is
            // an empty list when none exist.
            List<ObjectTagsObjectTag> iconIdTags = GetObjectTagsForClientId(_iconId, _customAssetBundle);
            return GetCollisionBoundsFromTags(iconIdTags).Select(boundsXml => CollisionComponentModel.CreateFromXML(boundsXml)).ToList();
        }

        // Extracts visual state from the template so the client can see the object.
        public static bool GetVisualStateInfo(uint _clientId, string _customAssetBundle, string _stateName, out byte _stateIndex, out bool _collisionEnabled)
        {
            List<ObjectTagsObjectTag> visualStateTags = GetObjectTagsForClientId(_clientId, _customAssetBundle);
            List<ObjectTagsObjectTagVisualState> visualStates = GetVisualStatesFromTags(visualStateTags);

            // "Default" is answered without reading tags: index 0 with collision on, even if some
            // tag defines a state with that name.
            if (_stateName == "Default")
            {
                _stateIndex = 0;
                _collisionEnabled = true;
                return true;
            }
            else
            {
                ObjectTagsObjectTagVisualState state = visualStates.FirstOrDefault(item => item.name == _stateName);

                if (state != null)
                {
                    // State ids are parsed as bytes, so they must be 0 to 255. A missing
                    // collisionEnabled attribute leaves collision on. Example: a state with id "3"
                    // and no attribute gives index 3 and collision true.
                    _stateIndex = byte.Parse(state.id);
                    _collisionEnabled = state.collisionEnabled != null ? Boolean.Parse(state.collisionEnabled) : true;
                    return true;
                }
            }

            // An unknown name returns false with the same index and collision values as "Default".
            _stateIndex = 0;
            _collisionEnabled = true;
            return false;
        }

        public static string GetVisualStateName(uint _clientId, string _customAssetBundle, byte _stateIndex)
        {
            List<ObjectTagsObjectTag> visualStateTags = GetObjectTagsForClientId(_clientId, _customAssetBundle);
            List<ObjectTagsObjectTagVisualState> visualStates = GetVisualStatesFromTags(visualStateTags);

            // Reverse of GetVisualStateInfo: the first state whose parsed id equals the index
            // supplies the name, and an unmatched index maps back to "Default". Ids are parsed as
            // the search walks the list, so a non-numeric id before the match throws.
            ObjectTagsObjectTagVisualState state = visualStates.FirstOrDefault(item => ((int)byte.Parse(item.id)) == _stateIndex);
            if (state != null)
            {
                return state.name;
            }

            return "Default";
        }
        public static bool GetVisualStateCollisionEnabled(uint _clientId, string _customAssetBundle, byte _stateIndex)
        {
            List<ObjectTagsObjectTag> visualStateTags = GetObjectTagsForClientId(_clientId, _customAssetBundle);
            List<ObjectTagsObjectTagVisualState> visualStates = GetVisualStatesFromTags(visualStateTags);

            ObjectTagsObjectTagVisualState state = visualStates.FirstOrDefault(item => ((int) byte.Parse(item.id)) == _stateIndex);
            // Collision counts as on unless a state with this index exists and its attribute
            // parses to false.
            return state == null || state.collisionEnabled == null || Boolean.Parse(state.collisionEnabled);
        }

        public static string GetTemplateObjectName(string _templateId)
        {
            if (! objectTemplates.ContainsKey(_templateId))
            {
                return null;
            }
            if (objectTemplates[_templateId].Name == null)
            {
                return null;
            }

            return objectTemplates[_templateId].Name;
        }

        public static double GetTemplateObjectScaleModifier(string _templateId)
        {
            if (!objectTemplates.ContainsKey(_templateId))
            {
                return 1d;
            }

            if (objectTemplates[_templateId].Name == null)
            {
                return 1d;
            }

            double result;
            // A null or unparsable modifier gives 1. Float plus AllowThousands under the invariant
            // culture means "1,250.5" parses as 1250.5.
            if (double.TryParse(objectTemplates[_templateId].ScaleModifier, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }

            return 1d;
        }

        public static string GetTemplateName(string _templateId)
        {
            if (!objectTemplates.ContainsKey(_templateId))
            {
                return null;
            }

            if (objectTemplates[_templateId].TemplateName == null)
            {
                // A template without a TemplateName reports its id instead, so only an unknown id
                // gives null.
                return _templateId;
            }

            return objectTemplates[_templateId].TemplateName;
        }

        public static uint GetTemplateClientId(string _templateId)
        {
            if (!objectTemplates.ContainsKey(_templateId))
            {
                return 0;
            }

            // 0 is returned both for an unknown template and for one with no ClientId; a
            // non-numeric value throws from UInt32.Parse.
            if (objectTemplates[_templateId].ClientId == null)
            {
                return 0;
            }

            return UInt32.Parse(objectTemplates[_templateId].ClientId);
        }

        public static string GetTemplateCustomAssedBundle(string _templateId)
        {
            if (!objectTemplates.ContainsKey(_templateId))
            {
                return null;
            }

            // Null for unknown templates; a loaded template may also have a null bundle, which the
            // tag lookup treats as base assets.
            return objectTemplates[_templateId].CustomAssetBundle;
        }
        
        // See GameplayLua.cs:PublicLua for how this works.
        public static object GetSharedObjectEntryValue(string _type, string _value)
        {
            // Converts an entry from its type name and text: "bool" and "double" are parsed (the
            // double with the invariant culture), "int" is parsed as Int32 and then widened, so
            // "5" becomes 5.0, and "string" passes through. Type names match case-sensitively, and
            // any other name throws.
            switch (_type)
            {
                case "bool":
                    return Boolean.Parse(_value);

                case "double":
                    return Double.Parse(_value, CultureInfo.InvariantCulture);

                case "int":
                    return (double)Int32.Parse(_value);

                case "string":
                    return _value;
            }

            throw new Exception("Invalid SharedObjectEntry type: " + _type + ", value: " + _value);
        }

        public static string GetSharedObjectEntryTypeStr(object _value)
        {
            // Maps a value back to a type name. Because int entries were widened on the way in, a
            // value produced by GetSharedObjectEntryValue for "int" is reported here as "double".
            if (_value is Boolean)
            {
                return "bool";
            }
            else if (_value is Double)
            {
                return "double";
            }
            else if (_value is Int32)
            {
                return "int";
            }
            else if (_value is String)
            {
                return "string";
            }

            throw new Exception("Invalid SharedObjectEntry type: " + _value.GetType()?.ToString());
        }

        public static string GetSharedObjectEntryValueStr(object _value, string _type)
        {
            // Unboxes to the named type before formatting, so the value must already be exactly
            // that type: a boxed double passed with type "int" throws InvalidCastException.
            switch(_type)
            {
                case "bool":
                    return ((Boolean)_value).ToString();

                case "double":
                    return ((Double)_value).ToString();

                case "int":
                    return ((Int32)_value).ToString();

                case "string":
                    return (String)_value;
            }

            throw new Exception("Invalid SharedObjectEntry type: " + _type + ", value: " + (_value != null ? _value.ToString() : null));
        }

        public static List<ObjectTagsObjectTag> GetObjectTagsForClientId(uint _clientId, string _customAssetBundle)
        {
            // check cache first
            KeyValuePair<string, uint> key = new KeyValuePair<string, uint>(_customAssetBundle, _clientId);
            List<ObjectTagsObjectTag> cachedTags;
            // A cache hit returns the same list instance every time, so a caller that modifies it
            // changes the result for every later caller with that key.
            if (CachedClientIdTags.TryGetValue(key, out cachedTags))
                return cachedTags;

            // not cached; create new list
            List<ObjectTagsObjectTag> clientIdTags = new List<ObjectTagsObjectTag>();

            // using a custom asset bundle
            if (_customAssetBundle != null)
            {
                // get default from base model
                foreach (ObjectTagsObjectTag tag in objectTags)
                {
                    // With a bundle, base tags contribute only their DefaultProperties entries;
                    // base tags that match just the client id are left out. The bundle's own
                    // matching and default tags follow.
                    if (TagIsDefault(tag))
                        clientIdTags.Add(tag);
                }

                // check custom tags if not default
                if (customObjectTags.ContainsKey(_customAssetBundle))
                {
                    foreach (ObjectTagsObjectTag tag in customObjectTags[_customAssetBundle])
                    {
                        if (TagMatchesClientId(tag, _clientId) || TagIsDefault(tag))
                            clientIdTags.Add(tag);
                    }
                }
                else
                {
                    // A bundle with no loaded tag list yields an empty result, replacing the base
                    // defaults gathered above, and that empty list is what gets cached.
                    clientIdTags = new List<ObjectTagsObjectTag>();
                }
            }
            else
            {
                foreach (ObjectTagsObjectTag tag in objectTags)
                {
                    // Without a bundle, the result is the base tags that list the id or are
                    // DefaultProperties, in load order.
                    if (TagMatchesClientId(tag, _clientId) || TagIsDefault(tag))
                        clientIdTags.Add(tag);
                }
            }

            // cache it for future use
            CachedClientIdTags[key] = clientIdTags;

            return clientIdTags;
        }

        private static bool TagMatchesClientId(ObjectTagsObjectTag _tagEntry, uint _clientId)
        {
            // Each listed client id is parsed on every check, Any stops at the first match, and a
            // tag with no ClientId array never matches.
            return _tagEntry.ClientId != null && _tagEntry.ClientId.Any(clientIdEntry => (UInt32.Parse(clientIdEntry.Value) == _clientId));
        }

        private static bool TagIsDefault(ObjectTagsObjectTag _tagEntry)
        {
            // A tag counts as default only under the exact name "DefaultProperties", and such a
            // tag joins the result for every client id.
            return _tagEntry.Name != null && _tagEntry.Name == "DefaultProperties";
        }

        // Adds any shared state entries from the given tags.
        private static List<ObjectTagsObjectTagSharedStateEntry> GetSharedStateEntriesFromTags(List<ObjectTagsObjectTag> _objectTags)
        {
            // Flattens entries from all tags in list order and keeps duplicates; each caller
            // decides which duplicate wins.
            List<ObjectTagsObjectTagSharedStateEntry> returnList = new List<ObjectTagsObjectTagSharedStateEntry>();
            foreach (var tag in _objectTags)
            {
                // now check for shared entries.
                if (tag.SharedStateEntry != null)
                {
                    foreach (var entry in tag.SharedStateEntry)
                    {
                        returnList.Add(entry);
                    }
                }
            }
            return returnList;
        }

        // Gets any collision bounds from the given tags.
        private static List<ObjectTagsObjectTagCollisionBounds> GetCollisionBoundsFromTags(List<ObjectTagsObjectTag> _objectTags)
        {
            // Same flattening for collision bounds: all tags contribute, in list order.
            List<ObjectTagsObjectTagCollisionBounds> returnList = new List<ObjectTagsObjectTagCollisionBounds>();
            foreach (var tag in _objectTags)
            {
                // process if we have bounds data to be parsed
                if (tag.CollisionBounds != null)
                {
                    foreach (var entry in tag.CollisionBounds)
                    {
                        returnList.Add(entry);
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// Only the first tag carrying ObjectBounds is used, and each entry's Value text goes to
        /// the Rect3 constructor; with no such tag the result is an empty list.
        /// </summary>
        private static List<Rect3> GetObjectBoundsFromTags(List<ObjectTagsObjectTag> _objectTags)
        {
            ObjectTagsObjectTag tag = null;
            foreach (ObjectTagsObjectTag tempTag in _objectTags)
            {
                if (tempTag.ObjectBounds != null)
                {
                    tag = tempTag;
                    break;
                }
            }


            if (tag == null)
            {
                return new List<Rect3>();
            }

            List<Rect3> boundsList = new List<Rect3>();
            foreach (var entry in tag.ObjectBounds)
            {
                boundsList.Add(new Rect3(entry.Value));
            }

            return boundsList;
        }

        // Gets any roof bounds from the given tags.
        private static List<Rect3> GetRoofBoundsFromTags(List<ObjectTagsObjectTag> _objectTags)
        {
            // Same rule as object bounds: the first tag carrying RoofBounds supplies every
            // rectangle.
            ObjectTagsObjectTag tag = null;
            foreach (ObjectTagsObjectTag tempTag in _objectTags)
            {
                if (tempTag.RoofBounds != null)
                {
                    tag = tempTag;
                    break;
                }
            }


            if (tag == null)
            {
                return new List<Rect3>();
            }

            List<Rect3> boundsList = new List<Rect3>();
            foreach (var entry in tag.RoofBounds)
            {
                boundsList.Add(new Rect3(entry.Value));
            }

            return boundsList;
        }

        // Gets any visual states from the given tags.
        private static List<ObjectTagsObjectTagVisualState> GetVisualStatesFromTags(List<ObjectTagsObjectTag> _objectTags)
        {
            // Flattens visual states from all tags in order; duplicate names or ids are kept, and
            // the visual state lookups above take the first match.
            List<ObjectTagsObjectTagVisualState> returnList = new List<ObjectTagsObjectTagVisualState>();
            foreach (var tag in _objectTags)
            {
                // now check for shared entries.
                if (tag.VisualState != null)
                {
                    foreach (var entry in tag.VisualState)
                    {
                        returnList.Add(entry);
                    }
                }
            }
            return returnList;
        }
    }
}
