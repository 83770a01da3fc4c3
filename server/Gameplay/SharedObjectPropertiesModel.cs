/*
 * Keeps a dictionary of named properties on an object, each stored as a LuaTableItem, together
 * with the request that changes one of them. SetEntry rejects values that
 * LuaTableProxyExtensionMethods cannot serialize for Lua. UpdateSharedObjectPropertyRequest
 * changes only names that are already present, then marks the cached data size stale and commits.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

using ShardsMessages.RegionToClient;

using Gameplay.PublicLua;
using CoreUtil;



namespace Gameplay
{
    [ProtoContract]
    class SharedObjectPropertiesModel : ObjectComponentModel
    {
        public override Category ModelCategory { get { return Category.SharedObjectProperties; } }

        [NonSerialized]
        private bool m_DataSizeDirty = true;          //Set to true for first execution
        [NonSerialized]
        private int m_DataSize;

        [ProtoMember( 10 )]
        private Dictionary<string, LuaTableItem> objectProperties = new Dictionary<string, LuaTableItem>();
        public Dictionary<string, LuaTableItem> ObjectProperties { get { return objectProperties; } set { objectProperties = value; } }
        public override int DataSize()
        {
            return m_DataSize;
        }

        public override void SetDataSize( int value )
        {
            m_DataSize      = value;
            m_DataSizeDirty = false;
        }

        public override bool IsDataSizeDirty()
            {
                return m_DataSizeDirty;
            }

        public override void SetDataSizeDirty()
        {
            m_DataSizeDirty = true;
        }

        public SharedObjectPropertiesModel()
        {
            objectProperties = new Dictionary<string, LuaTableItem>();
        }

        /// <summary>
        /// Keeps the given dictionary instance itself rather than a copy, so later changes made
        /// through either reference appear in both.
        /// </summary>
        public SharedObjectPropertiesModel( Dictionary<string, LuaTableItem> _initialEntries )
        {
            objectProperties = _initialEntries;
        }

        /// <summary>
        /// Throws InvalidSharedStateEntryType for an unsupported value before anything is stored;
        /// otherwise it adds or replaces the named entry.
        /// </summary>
        public void SetEntry( string _name, object _value )
        {
            if( LuaTableProxyExtensionMethods.IsLuaSerializableType( _value ) == false )
                throw new InvalidSharedStateEntryType( "Attempted to set non-serializable value on shared object property.  Name: " + _name + ", " + _value );

            objectProperties[ _name ] = LuaTableItem.CreateDynamic( _value );
        }

    }


    class UpdateSharedObjectPropertyRequest : ComponentModelUpdateRequest
    {
        public string Name;
        public object Value;

        public         override bool         BroadcastToUsers { get { return true; } }
        public         override System.Type   ComponentType   { get { return typeof (SharedObjectPropertiesModel); } }

        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel  _componentModel,
                                                        ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as SharedObjectPropertiesModel;

            // A name with no existing entry is ignored without committing, so this request cannot
            // add properties; if SetEntry throws, the model is unchanged and nothing is committed.
            if (model.ObjectProperties.ContainsKey(Name))
            {
                model.SetEntry(Name, Value);
                model.SetDataSizeDirty();
                CommitUpdate(_objectHandle, _componentModel);
            }
          
            
        }

        public UpdateSharedObjectPropertyRequest( string _name, object _value)
        {
            Name  = _name;
            Value = _value;
        }
    }



  

}
