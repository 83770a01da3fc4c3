using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using ProtoBuf;
using ShardsMessages.RegionToCharDB;

namespace Gameplay
{
    /// <summary>
    /// Writes a user's character objects for the char DB, in the layout the world state manager
    /// also uses: header, checksum, then per object its id, a component count and the components
    /// (length-prefixed protobuf), deflated. Runs on the object database's thread.
    /// </summary>
    public class CharacterBackupSaveProcessor
    {
        public string UserId;
        public ulong PlayerObjectId;
        public ulong CharacterId;
        public List<ThreadSafeObjectHandle> CharacterObjects;
        public ThreadSafeBool IsComplete = new ThreadSafeBool(false);

        public void SaveCharacterBackup()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                CharacterSerializationHelper writer = new CharacterSerializationHelper(stream);
                // Version 1. The loader reads it but does not check it.
                writer.WriteHeader(1);
                // The checksum slot is always 0 here, and the loader skips it.
                writer.Write(0u);
                // Invalid handles are skipped. The first object written is the one the loader
                // passes to all later objects, so order matters.
                foreach (ThreadSafeObjectHandle handle in CharacterObjects.Where(h => h.IsValid()))
                {
                    ObjectComponentModel[] components = handle.CopyObject();
                    writer.Write(handle.ObjectId);
                    // The count is cast to a byte, so 256 components would be stored as 0.
                    writer.Write((byte)components.Length);
                    foreach (ObjectComponentModel component in components)
                        Serializer.SerializeWithLengthPrefix(stream, component, PrefixStyle.Base128);
                }
                using (MemoryStream compressed = stream.CompressStream())
                {
                    GameplayModule.ServerInstance.MessageSystem.SerializeAndSendMessage(UpdateCharacterMessage.MessageName, new UpdateCharacterMessage
                    {
                        UserId = UserId,
                        CharacterId = CharacterId,
                        PlayerObjectId = PlayerObjectId,
                        CurrentRegionAddress = GameplayModule.ServerInstance.Settings.RegionAddress,
                        CharacterData = compressed.ToArray(),
                    });
                }
            }
            // Set only after the send, so an exception above leaves it false.
            IsComplete.Set(true);
        }
    }

    /// <summary>
    /// Reads a character written as above (off the simulation thread) and asks the object
    /// database to spawn it for its user.
    /// </summary>
    public class CharacterBackupLoadProcessor
    {
        public User AttachedUser;
        public byte[] CharacterData;
        public bool UseRegionStartPos;
        public Vec3 RegionStartPos;
        public float RegionStartFacing;

        public void LoadCharacterBackup()
        {
            try
            {
                List<ThreadSafeObjectHandle> objects = new List<ThreadSafeObjectHandle>();
                using (MemoryStream packed = new MemoryStream(CharacterData))
                using (MemoryStream stream = packed.DecompressStream())
                {
                    BinaryReader reader = new BinaryReader(stream);
                    // Only the magic is checked. The version and checksum must still be read to
                    // reach the first object.
                    if (reader.ReadUInt32() != CharacterSerializationHelper.c_Magic)
                        throw new ShardsException("Not a character backup");
                    reader.ReadInt32();
                    reader.ReadUInt32();
                    // No object count is stored, so reading runs to the end. Truncated data throws
                    // on a short read, and the catch below handles it.
                    while (stream.Position < stream.Length)
                    {
                        ThreadSafeObjectHandle handle = new ThreadSafeObjectHandle(reader.ReadUInt64());
                        // The first object passes its own id; every later object passes the first
                        // object's id.
                        handle.CreateObjectModel(AttachedUser, objects.Count == 0 ? handle.ObjectId : objects[0].ObjectId, true, ObjectModel.BackupType.CHARACTER);
                        int count = reader.ReadByte();
                        for (int i = 0; i < count; i++)
                            handle.AddComponent(Serializer.DeserializeWithLengthPrefix<ObjectComponentModel>(stream, PrefixStyle.Base128), false, false);
                        objects.Add(handle);
                    }
                }
                // The request is queued only after every object has been read, so a failure spawns
                // none of them.
                ObjectDatabase.Instance.EnqueueMessage(new SpawnSavedCharacterRequest
                {
                    CharacterObjects = objects,
                    ResponseUserSessionId = AttachedUser.SessionId,
                    UseRegionStartPos = UseRegionStartPos,
                    RegionStartPos = RegionStartPos,
                    RegionStartFacing = RegionStartFacing,
                }, false);
            }
            catch (Exception e)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[CharacterBackupLoadProcessor] Character " + AttachedUser.UserId + " could not be read");
                ShardEngineDebug.LogException(e);
            }
        }
    }
}
