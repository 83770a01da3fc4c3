/*
 * Lists the event kinds exposed to Lua scripts under the name EventType and made serializable with
 * protobuf-net. Only LoadedFromBackup has an explicit value, 0. Every later member takes the next
 * integer in declaration order, so each event's number depends on its position in the list. For
 * example, ModuleAttached is 4 because four members come before it.
 */
using CoreUtil.LuaCustomAttributes;
using ProtoBuf;

namespace Gameplay
{
    [LuaEnum(Name = "EventType")]
    [ProtoContract]
    public enum LuaEventType
    { 
        /// <summary>
        /// Protobuf encodes enum values by their integer, so inserting or reordering members
        /// changes what already stored or transmitted numbers are read back as.
        /// </summary>
        [ProtoEnum]
        LoadedFromBackup = 0,
        [ProtoEnum]
        DestroyAllComplete,
        [ProtoEnum]
        CreatedObject,
        [ProtoEnum]
        DestroyedObject,
        [ProtoEnum]
        ModuleAttached,
        [ProtoEnum]
        Timer,
        [ProtoEnum]
        Message,
        [ProtoEnum]
        EnterView,
        [ProtoEnum]
        LeaveView,
        [ProtoEnum]
        RequestPickUp,
        [ProtoEnum]
        RequestDrop,
        [ProtoEnum]
        RequestEquip,
        [ProtoEnum]
        ContainerItemAdded,
        [ProtoEnum]
        ContainerItemRemoved,
        [ProtoEnum]
        ItemEquipped,
        [ProtoEnum]
        ItemUnequipped,
        [ProtoEnum]
        StartMoving,
        [ProtoEnum]
        StopMoving,
        [ProtoEnum]
        Arrived,
        [ProtoEnum]
        PathingInterrupted,
        [ProtoEnum]
        Use,
        [ProtoEnum]
        PlayerSpeech,
        [ProtoEnum]
        ClientUserCommand,
        [ProtoEnum]
        ClientObjectCommand,
        [ProtoEnum]
        ClientTargetAnyObjResponse,
        [ProtoEnum]
        ClientTargetGameObjResponse,
        [ProtoEnum]
        ClientTargetLocResponse,
        [ProtoEnum]
        ContextMenuResponse,
        [ProtoEnum]
        DynamicWindowResponse,
        [ProtoEnum]
        UserLogin,
        [ProtoEnum]
        UserLogout,
        [ProtoEnum]
        GlobalVarUpdateResult,
        [ProtoEnum]
        CharacterListRequestResult,
        [ProtoEnum]
        GetBanListResult,
        [ProtoEnum]
        SendItemToStorageResult,
        [ProtoEnum]
        RequestItemFromStorageResult,
        [ProtoEnum]
        HttpResponse,
        [ProtoEnum]
        AccountPropertyUpdate,
        [ProtoEnum]
        UserItemFulfillments,
        [ProtoEnum]
        CompleteItemFulfillmentResponse,
        [ProtoEnum]
        AddCurrencyResult,
        /// <summary>
        /// Adding new events after this last member keeps every existing number unchanged.
        /// </summary>
        [ProtoEnum]
        AddItemFulfillmentResult

    }
} //namespace Gameplay
