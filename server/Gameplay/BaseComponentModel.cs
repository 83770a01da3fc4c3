/*
 * Holds an object's basic identity and appearance data (name, template id, client id, hue, color,
 * scale, cloak flag, tag, custom asset bundle) and the requests that change it. Each request class
 * names BaseComponentModel as its ComponentType, writes its field or fields in
 * ExecuteComponentUpdate and then calls CommitUpdate. BuildComponentEntity copies a subset of the
 * fields into a BaseEntity for clients; templateId and tag are left out. All requests broadcast to
 * users except SetTagRequest. SetTagRequest also queues an UpdateObjectTagRequest carrying the old
 * and new tag in PostUpdate.
 */
using System;

using CoreUtil;
using CoreUtil.ShardEngineMath;
using ShardsMessages;
using ShardsMessages.RegionToClient;

using Message = CoreUtil.CombinedMessageId;

namespace Gameplay
{
    /// <summary>
    /// The ProtoMember numbers 10 to 18 identify each field in serialized data. Renumbering or
    /// reusing one makes previously stored or sent data decode into the wrong fields.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class BaseComponentModel : ObjectComponentModel
    {
        public override ObjectComponentModel.Category ModelCategory
        { get { return ObjectComponentModel.Category.Base; } }

        [ProtoBuf.ProtoMember(10)]
        protected string name = "";
        [ProtoBuf.ProtoMember(11)]
        protected string templateId;
        [ProtoBuf.ProtoMember(12)]
        protected uint clientId;
        [ProtoBuf.ProtoMember(13)]
        protected uint hue;
        [ProtoBuf.ProtoMember(14)]
        protected bool isCloaked;
        [ProtoBuf.ProtoMember(15)]
        protected string tag;
        [ProtoBuf.ProtoMember(16)]
        protected Vec3 scale = new Vec3(1, 1, 1);
        [ProtoBuf.ProtoMember(17)]
        protected string customAssetBundle;
        [ProtoBuf.ProtoMember(18)]
        protected uint color;

        public string TemplateId
        {
            get { return templateId; }
            set { templateId = value; }
        }
        public uint ClientId
        {
            get { return clientId; }
            set { clientId = value; }
        }
        public string CustomAssetBundle
        {
            get { return customAssetBundle; }
            set { customAssetBundle = value; }
        }
        public string Name // empty is not the same as null
        {
            get { return name; }
            set { name = value; }
        }
        public uint Hue
        {
            get { return hue; }
            set { hue = value; }
        }
        public uint Color
        {
            get { return color; }
            set { color = value; }
        }
        public Vec3 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public bool IsCloaked
        {
            get { return isCloaked; }
            set { isCloaked = value; }
        }

        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        // Targeted at client...
        public override ComponentEntity BuildComponentEntity(ThreadSafeObjectHandle _targetAttachedObj, bool _isLocalPlayer, bool _isCreate)
        {
            // None of the three parameters are consulted, so every viewer, whether creating or
            // updating and whether local player or not, receives the same entity.
            return new BaseEntity
                {
                    ClientId = clientId,
                    CustomAssetBundle = customAssetBundle,
                    Hue = hue,
                    Color = color,
                    Name = name,
                    IsCloaked = isCloaked,
                    Scale = scale
                };
        }
    }

    internal class NameChangeRequest : ComponentModelUpdateRequest
    {
        public override Type ComponentType { get { return typeof(BaseComponentModel); } }
        public string NewName;
        public override bool BroadcastToUsers { get { return true; } }

        /// <summary>
        /// The as-cast is used directly, relying on ComponentType to select a BaseComponentModel
        /// for this request.
        /// </summary>
        protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            (_componentModel as BaseComponentModel).Name = NewName;
            // Commits even when the new name equals the current one, unlike the tag and scale
            // requests.
            this.CommitUpdate(_objectHandle, _componentModel);
        }

        public NameChangeRequest(string _newName)
        {
            NewName = _newName;
        }
    }
    
    internal class SetAppearanceRequest : ComponentModelUpdateRequest
    {
        public override bool BroadcastToUsers { get { return true; } }
        public uint NewClientId;
        public string NewCustomAssetBundle;
        public override Type ComponentType { get { return typeof(BaseComponentModel); } }

        /// <summary>
        /// Client id and custom asset bundle are replaced together, so passing a null bundle clears
        /// any existing one.
        /// </summary>
        protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            (_componentModel as BaseComponentModel).ClientId = NewClientId;
            (_componentModel as BaseComponentModel).CustomAssetBundle = NewCustomAssetBundle;
            this.CommitUpdate(_objectHandle, _componentModel);
        }

        public SetAppearanceRequest(uint _clientId, string _customAssetBundle)
        {
            NewClientId = _clientId;
            NewCustomAssetBundle = _customAssetBundle;
        }
    }

    internal class SetHueRequest : ComponentModelUpdateRequest
    {
        public override bool BroadcastToUsers { get { return true; } }

        public uint NewClientId;

        public string NewCustomAssetBundle;

        /**< @brief Hue to use to modify the appearance of the rendered model */
        public uint NewHue;

        public override Type ComponentType { get { return typeof(BaseComponentModel); } }

        /// <summary>
        /// Only Hue is written to the model.
        /// </summary>
        protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            (_componentModel as BaseComponentModel).Hue = this.NewHue;
            this.CommitUpdate(_objectHandle, _componentModel);
        }

        public SetHueRequest(uint _hue)
        {
            NewHue = _hue;
        }
    }
    
    internal class SetColorRequest : ComponentModelUpdateRequest
    {
        public override bool BroadcastToUsers { get { return true; } }

        /**< @brief Sets the color of the rendered model */
        public uint NewColor;

        public override Type ComponentType { get { return typeof(BaseComponentModel); } }

        /// <summary>
        /// Overwrites Color with no comparison to the current value, and always commits.
        /// </summary>
        protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            (_componentModel as BaseComponentModel).Color = this.NewColor;
            this.CommitUpdate(_objectHandle, _componentModel);
        }

        public SetColorRequest(uint _color)
        {
            NewColor = _color;
        }
    }

    /// <summary>
    /// No constructor is declared, so callers set isCloaked after construction; left at its default
    /// of false, the request uncloaks the object.
    /// </summary>
    public class CloakObjectRequest : ComponentModelUpdateRequest
    {
        public bool isCloaked;   
        public override Type ComponentType { get { return typeof(BaseComponentModel); } }
        public override bool BroadcastToUsers { get { return true; } }

        protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            (_componentModel as BaseComponentModel).IsCloaked = this.isCloaked;
            CommitUpdate(_objectHandle, _componentModel);
        }
    }

    public class SetTagRequest : ComponentModelUpdateRequest
    {
        public override Type ComponentType { get { return typeof(BaseComponentModel); } }
        /// <summary>
        /// Tag is not part of the BaseEntity sent to clients, and this request does not broadcast
        /// to users.
        /// </summary>
        public override bool BroadcastToUsers { get { return false; } }

        public string newTag;
        /// <summary>
        /// Filled in ExecuteComponentUpdate just before the tag is overwritten and read later in
        /// PostUpdate; it stays null if the tag never changed.
        /// </summary>
        string oldTag;

        protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            BaseComponentModel model = _componentModel as BaseComponentModel;
            // String inequality compares by value, so setting the same tag again neither changes
            // nor commits anything.
            if (model.Tag != newTag)
            {
                // Must be captured before the assignment below, otherwise the old value is lost.
                oldTag = model.Tag;
                model.Tag = newTag;
                CommitUpdate(_objectHandle, _componentModel);
            }
        }

        protected override void PostUpdate(ThreadSafeObjectHandle _targetObject)
        {
            // Sends both tags so the database-side request can act on the previous tag as well as
            // the new one.
            ObjectDatabase.Instance.EnqueueMessage(new UpdateObjectTagRequest() { ObjectHandle = _targetObject, NewTag = this.newTag, OldTag = this.oldTag }, false);   
        }
    }

    public class ScaleComponentUpdateRequest : ComponentModelUpdateRequest
    {
        public Vec3 NewScale;

        public override Type ComponentType { get { return typeof(BaseComponentModel); } }
        public override bool BroadcastToUsers { get { return true; } }

        protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            BaseComponentModel model = _componentModel as BaseComponentModel;
            // Skips the write and the commit when the scale is unchanged.
            if (model.Scale != NewScale)
            {
                model.Scale = NewScale;
                CommitUpdate(_objectHandle, _componentModel);
            }
        }
    }
}
