/*
 * Holds per-account string properties on an object and changes them through a queued component
 * update. AccountPropComponentModel keeps a name-to-value dictionary that is not persistent, plus
 * a cached data size guarded by a dirty flag. SetAccountPropUpdate writes one property into that
 * dictionary and marks the size stale. In PostUpdate it sends the same name and value to the user
 * attached to the target object, if there is one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil;
using ProtoBuf;
using ShardsMessages;

namespace Gameplay
{
    [ProtoContract]
    public class AccountPropComponentModel : ObjectComponentModel
    {
        override public ObjectComponentModel.Category ModelCategory { get { return ObjectComponentModel.Category.AccountProps; } }

        override public bool IsPersistent { get { return false;} }

        [ProtoMember(10)]
        protected Dictionary<string, string> accountProperties = new Dictionary<string, string>();
        public Dictionary<string, string> AccountProperties { get { return this.accountProperties; } set { this.accountProperties = value; } }

        /// <summary>
        /// The cached size is valid only while m_DataSizeDirty is false. It starts dirty,
        /// SetDataSize stores a value and clears the flag, and SetDataSizeDirty raises the flag
        /// again.
        /// </summary>
        [NonSerialized]
        int m_DataSize = 0;
        [NonSerialized]
        bool m_DataSizeDirty = true;

        override public int DataSize() { return m_DataSize; }
        override public void SetDataSize(int value) { m_DataSize = value; m_DataSizeDirty = false; }
        override public bool IsDataSizeDirty() { return m_DataSizeDirty; }
        override public void SetDataSizeDirty() { m_DataSizeDirty = true; }
    }

    public class SetAccountPropUpdate : ComponentModelUpdateRequest
    {
        public string PropertyName;
        public string PropertyValue;
        public override Type ComponentType { get { return typeof(AccountPropComponentModel); } }
        public override bool BroadcastToUsers { get { return false; } /* Don't broadcast to users as AccountProps are strictly async from local environment */ }

        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response )
        {
            AccountPropComponentModel component = _componentModel as AccountPropComponentModel;
            // The indexer adds a new key or overwrites an existing one; a null PropertyName makes
            // Dictionary throw.
            component.AccountProperties[ PropertyName ] = PropertyValue;
            component.SetDataSizeDirty();
        }

        protected override void PostUpdate( ThreadSafeObjectHandle _targetObject )
        {
            User user = _targetObject.GetAttachedUser();
            // With no attached user the change stays only in the component and no message is sent.
            if( user != null )
            {
                var message = new UserAccountPropUpdateMessage();
                message.PropertyName = PropertyName;
                message.PropertyValue = PropertyValue;
                user.EnqueueMessage( message );
            }
        }
    }
}
