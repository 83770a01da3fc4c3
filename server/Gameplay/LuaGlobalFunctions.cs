using System.Linq;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using Gameplay.PublicLua;
using NLua;

namespace Gameplay
{
    /// <summary>
    /// The global functions LuaVM publishes to scripts, one per object-database request (and the
    /// global-variable, path and char DB look-ups). Each acts for the object whose script runs
    /// (`this`), which gets the request's answer as its event under the given identifier.
    /// </summary>
    public static class LuaGlobalFunctions
    {
        private static ThreadSafeObjectHandle This { get { return LuaVM.ActiveVM.ThisObjectHandle; } }

        private static ThreadSafeObjectHandle HandleOf(LuaGameObj _object)
        {
            ObjectDatabase.Instance.TryGetObjectById(_object.Id, out ThreadSafeObjectHandle handle);
            return handle;
        }

        /// <summary>Spawns the template at the location; CreatedObject (success, object, extra args...) follows.</summary>
        public static void CreateObject(string _templateId, Vec3 _location, string _eventIdentifier = "", params object[] _extraEventArgs)
        {
            ObjectDatabase.Instance.EnqueueMessage(new SpawnObjectRequest
            {
                CreateParams = new DynamicObjectCreationParams { TemplateId = _templateId, Position = _location },
                ResponseObj = This,
                EventIdentifier = _eventIdentifier,
                ExtraEventArgs = LuaVM.ToSerializableParams(_extraEventArgs),
            }, true);
        }

        /// <summary>Spawns each object of the prefab (Prefabs.xml) around the centre; CreatedObject follows for each.</summary>
        public static void CreatePrefab(string _prefabName, Vec3 _center, Vec3 _rotation, string _eventIdentifier = "", params object[] _extraEventArgs)
        {
            ObjectDatabase.Instance.EnqueueMessage(new CreatePrefabRequest
            {
                PrefabName = _prefabName,
                Center = _center,
                Rotation = _rotation,
                ResponseObj = This,
                EventIdentifier = _eventIdentifier,
                ExtraEventArgs = LuaVM.ToSerializableParams(_extraEventArgs),
            }, true);
        }

        /// <summary>Spawns the seed groups named in the table (GetInitialSeedGroups() when nil).</summary>
        public static void LoadSeeds(LuaTable _groups = null)
        {
            ObjectDatabase.Instance.EnqueueMessage(new LoadSeedsRequest { Groups = _groups?.Values.Cast<object>().Select(g => g.ToString()).ToArray() }, true);
        }

        /// <summary>Puts every permanent object back in its default state.</summary>
        public static void ResetPermanentObject()
        {
            ObjectDatabase.Instance.EnqueueMessage(new ResetPermanentObjectRequest(), true);
        }

        /// <summary>Destroys every object but users' and contained ones (and, unless asked, those with a NoReset objvar).</summary>
        public static void DestroyAllObjects(bool _includeNoReset = false)
        {
            ObjectDatabase.Instance.EnqueueMessage(new DestroyAllObjectsRequest { SourceObj = This, IncludeNoReset = _includeNoReset }, true);
        }

        /// <summary>Sends the object (with its contents) to the char DB under the key; SendItemToStorageResult (success) follows.</summary>
        public static void SendItemToStorage(LuaGameObj _object, string _storageKey, LuaTable _header = null, string _eventIdentifier = "")
        {
            ObjectDatabase.Instance.EnqueueMessage(new SendItemToStorageRequest
            {
                ObjectHandle = HandleOf(_object),
                StorageKey = _storageKey,
                ObjectHeader = _header == null ? new LuaTableProxy() : new LuaTableProxy(_header),
                RequestObj = This,
                RequestIdentifier = _eventIdentifier,
            }, true);
        }

        /// <summary>Sends the object's whole state to every user again.</summary>
        public static void BroadcastObjectUpdateToUsers(LuaGameObj _object)
        {
            ObjectDatabase.Instance.EnqueueMessage(new BroadcastObjectUpdateToUsersRequest { TargetObject = HandleOf(_object), UpdateType = ObjectUpdateTypeFlags.Created }, true);
        }

        /// <summary>The object of that id, or nil.</summary>
        public static LuaGameObj ReadObject(double _objectId)
        {
            SubmoduleMessageListener listener = new SubmoduleMessageListener();
            ReadObjectResponse read = null;
            listener.RegisterHandler(typeof(ReadObjectResponse), m => read = (ReadObjectResponse)m);
            ObjectDatabase.Instance.EnqueueMessage(new ReadObjectRequest { ObjectId = (ulong)_objectId, ResponseListener = listener }, false);
            listener.ProcessMessages();
            return read != null && read.Success ? new LuaGameObj(read.ResultObject.ObjectId) : null;
        }

        /// <summary>Reloads the module's script on every object that has it.</summary>
        public static void EditorCommandReload(string _moduleName)
        {
            ObjectDatabase.Instance.EnqueueMessage(new EditorCommandReloadRequest { ScriptName = _moduleName }, true);
        }

        /// <summary>Shuts the region down (users saved, world backed up).</summary>
        public static void EditorCommandShutdown()
        {
            ObjectDatabase.Instance.EnqueueMessage(new EditorCommandShutdownRequest(), true);
        }

        /// <summary>
        /// Takes the global variable's lock from the char DB, then calls _function(record) on this
        /// object; when it returns true the changed record is written and sent to every region.
        /// </summary>
        public static void WriteGlobalVar(string _recordName, LuaFunction _function)
        {
            GameplayModule.ServerInstance.GlobalVars.RequestWrite(_recordName, This, LuaVM.ActiveVM.CurrentModuleName, _function);
        }

        /// <summary>The global variable's record as last written, or nil.</summary>
        public static LuaTable GetGlobalVar(string _recordName)
        {
            return GameplayModule.ServerInstance.GlobalVars.GetGlobalVar(_recordName)?.ToLuaTable(LuaVM.ActiveVM);
        }

        /// <summary>Asks the char DB for the user's characters; CharacterListRequestResult (name to id) follows.</summary>
        public static void RequestCharactersForUserID(string _userId, string _eventIdentifier)
        {
            GameplayModule.ServerInstance.MessageSystem.SerializeAndSendMessage(GameplayModule.ServerInstance.CharDBSessionId, ShardsMessages.RegionToCharDB.RequestCharactersForUserIDMessage.MessageName,
                new ShardsMessages.RegionToCharDB.RequestCharactersForUserIDMessage { LuaRequestId = LuaNetworkDispatch.AddRequest(This, _eventIdentifier), UserId = _userId });
        }

        /// <summary>The points of the world data's path of that name, in order, or nil.</summary>
        public static LuaTable GetPath(string _pathName)
        {
            Vec3[] points = ObjectDatabase.Instance.WorldDataManagerRef.GetPath(_pathName);
            if (points == null)
                return null;
            LuaTable table = LuaVM.ActiveVM.NewLuaTable();
            for (int index = 0; index < points.Length; index++)
                table[index + 1] = points[index];
            return table;
        }
    }
}
