/*
 * Holds an object's named stat values and the rules for which viewers may see each stat, along
 * with the update requests that change them. Each request's ExecuteComponentUpdate edits the
 * model, usually marks the cached data size stale, and calls CommitUpdate. A request that would
 * change nothing returns before committing. Visibility is decided in two steps: GetUserVis ranks a
 * viewer as Global, Restricted or Private, and HasStatVisibility then compares that rank with the
 * stat's level in SharedStats. A stat missing from SharedStats counts as Private, and a viewer
 * missing from RestrictedStatUpdateList counts as Global.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CoreUtil;
using ShardsMessages.RegionToClient;


namespace Gameplay
{


    [ProtoContract]
    public class ObjectStatsComponentModel : ObjectComponentModel
    {
        /// <summary>
        /// Starts true, so the size counts as unknown until SetDataSize first stores one; requests
        /// below set it again through SetDataSizeDirty after changing content.
        /// </summary>
        [NonSerialized]
        private bool m_DataSizeDirty = true;
        [NonSerialized]
        private int m_DataSize;

        public override ObjectComponentModel.Category ModelCategory
        {
            get { return ObjectComponentModel.Category.ObjectStats; }
        }

        /// <summary>
        /// Returns the last value passed to SetDataSize; it matches the current contents only while
        /// IsDataSizeDirty returns false.
        /// </summary>
        public override int DataSize()
        {
            return m_DataSize;
        }

        public override void SetDataSize(int value)
        {
            m_DataSize = value;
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

        /// <summary>
        /// Ordered from widest to narrowest audience; HasStatVisibility compares the underlying
        /// values Global 0, Restricted 1 and Private 2 numerically.
        /// </summary>
        public enum StatVisibilityOption
        {
            Global,
            Restricted,
            Private
        }

       

        /// <summary>
        /// Maps a stat name to its current entry, which may be simple or regenerating; the
        /// max-value and regen-rate requests replace a non-regenerating entry with a regenerating
        /// one.
        /// </summary>
        [ProtoMember(1)]
        private Dictionary<string, ObjectStatsEntry> statsEntries = new Dictionary<string, ObjectStatsEntry>();
        public Dictionary<string, ObjectStatsEntry> StatsEntries { get { return statsEntries; } set { statsEntries = value; } }

        /// <summary>
        /// Maps a stat name to the lowest viewer rank allowed to see it; both lookups below treat a
        /// stat missing here as Private.
        /// </summary>
        [ProtoMember(2)]
        private Dictionary<string, StatVisibilityOption> sharedStats = new Dictionary<string, StatVisibilityOption>();
        public Dictionary<string, StatVisibilityOption> SharedStats { get { return sharedStats; } set { sharedStats = value; } }


        /// <summary>
        /// Keyed by a viewer's attached object id and giving that viewer a rank other than Global;
        /// UpdateRestrictedStatUpdateList removes a key rather than storing Global.
        /// </summary>
        [ProtoMember(3)]
        private Dictionary<ulong, StatVisibilityOption> restrictedStatUpdateList = new Dictionary<ulong, StatVisibilityOption>();
        public Dictionary<ulong, StatVisibilityOption> RestrictedStatUpdateList { get { return restrictedStatUpdateList; } set { restrictedStatUpdateList = value; } }

        /// <summary>
        /// Ranks a viewer: the local player always gets Private, a viewer listed in
        /// RestrictedStatUpdateList gets its listed rank, and anyone else gets Global.
        /// </summary>
        public  StatVisibilityOption GetUserVis(ulong _targetAttachedObjId, bool _isLocalPlayer)
        {
            if (_isLocalPlayer) return StatVisibilityOption.Private; //local player is attached 

            var result = StatVisibilityOption.Global;
            if (RestrictedStatUpdateList.TryGetValue(_targetAttachedObjId, out result))
            {
                return result;
            }
            return StatVisibilityOption.Global;
        }

        /// <summary>
        /// A stat is visible when its shared level is at or below the viewer's rank. Example: a
        /// stat shared as Restricted (1) is shown to a Restricted (1) or Private (2) viewer but not
        /// to a Global (0) one, and an unshared stat is shown only to a Private viewer.
        /// </summary>
        public  bool HasStatVisibility(StatVisibilityOption userVis, string _statName)
        {
            var result = StatVisibilityOption.Private;
            if (SharedStats.TryGetValue(_statName, out result))
            {
                return ((int)result <= (int)userVis);
            }
            return StatVisibilityOption.Private == userVis;
        }

        /// <summary>
        /// Returns the stat's stored level, or Private when the stat has no SharedStats entry,
        /// matching the default HasStatVisibility uses.
        /// </summary>
        public StatVisibilityOption GetStatVisibility(string _statName)
        {
            var result = StatVisibilityOption.Private;
            if (SharedStats.TryGetValue(_statName, out result))
                return result;
            else return StatVisibilityOption.Private;
        }

    }

    /// <summary>
    /// Sets one stat's sharing level. Private on a stat with no SharedStats key is skipped without
    /// committing, because a missing key already reads as Private; Private on a listed stat keeps
    /// the key with the value Private.
    /// </summary>
    class SetObjectStatVisibilityRequest : ComponentModelUpdateRequest
    {
        public string                            StatName;
        public ObjectStatsComponentModel.StatVisibilityOption StatVisibility;

        public         override bool         BroadcastToUsers { get { return true; } }
        public         override System.Type   ComponentType   { get { return typeof (ObjectStatsComponentModel); } }
        protected override void   ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle,    ObjectComponentModel _componentModel,
                                                          ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as ObjectStatsComponentModel;
            bool removeRedundantRequest = false;
            if (StatVisibility == ObjectStatsComponentModel.StatVisibilityOption.Private)
            {
                if (model.SharedStats.ContainsKey(StatName))
                {
                    model.SharedStats[StatName] = StatVisibility;
                }
                else
                {
                    removeRedundantRequest = true;
                }
            }
            else
            {
                // Any wider level is stored or overwritten, and the cached data size is marked
                // stale because the dictionary may have grown.
                model.SharedStats[StatName] = StatVisibility;
                model.SetDataSizeDirty();
            }

            if (removeRedundantRequest == false)
            {
                CommitUpdate( _objectHandle, _componentModel );
            }
        }

        public SetObjectStatVisibilityRequest( string _statName, ObjectStatsComponentModel.StatVisibilityOption _statVisiblity )
        {
            StatName = _statName;
            StatVisibility = _statVisiblity;
        }
    }


    /// <summary>
    /// Sets a stat's current value and commits only when it differs, by exact float comparison,
    /// from the stored value. A missing stat is created as a SimpleObjectStatsEntry; an existing
    /// entry keeps its type and only its CurValue changes.
    /// </summary>
    class SetObjectStatValueRequest : ComponentModelUpdateRequest
    {
        public string    StatName;
        public Single StatValue;

        public         override bool         BroadcastToUsers { get { return true; } }
        public         override System.Type   ComponentType   { get { return typeof (ObjectStatsComponentModel); } }
        protected override void   ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle,    ObjectComponentModel _componentModel,
                                                          ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as ObjectStatsComponentModel;
            ObjectStatsEntry entry;
            if (model.StatsEntries.TryGetValue(StatName, out entry))
            {
                if (entry.CurValue == StatValue)
                {
                    return;
                }
            }

            // entry is still null here when TryGetValue found no key, so this check chooses
            // between updating and creating.
            if( entry != null )
            {
                entry.CurValue = StatValue;
            }
            else
            {
                model.StatsEntries[StatName] = new SimpleObjectStatsEntry { CurValue = StatValue };
            }

            model.SetDataSizeDirty();
            CommitUpdate( _objectHandle, _componentModel );
        }

        public SetObjectStatValueRequest( string _statName, Single _statValue )
        {
            StatName    = _statName;
            StatValue = _statValue;
        }
    }

    /// <summary>
    /// Sets a stat's maximum. An existing regenerating entry is updated in place, returning early
    /// if the max is unchanged; otherwise the key gets a new RegeneratingObjectStatsEntry, so a
    /// simple entry changes type here.
    /// </summary>
    class SetObjectStatMaxValueRequest : ComponentModelUpdateRequest
    {
        public string    StatName;
        public Single    MaxValue;

        public         override bool         BroadcastToUsers { get { return true; } }
        public         override System.Type   ComponentType   { get { return typeof (ObjectStatsComponentModel); } }
        protected override void   ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle,    ObjectComponentModel _componentModel,
                                                          ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as ObjectStatsComponentModel;
            ObjectStatsEntry entry;
            model.StatsEntries.TryGetValue( StatName, out entry );
            if( entry is RegeneratingObjectStatsEntry)
            {
                var entry2 = (RegeneratingObjectStatsEntry) entry;
                if (entry2.MaxValue == MaxValue)
                {
                    return;
                }

                entry2.MaxValue = MaxValue;
                entry2.CurValue = entry2.CurValue;
            }
            else
            {
                // The carried-over value is clamped to the new max: a current value of 150 with
                // max 100 becomes 100, a value of 40 stays 40, and a missing stat starts at 0.
                var curValue = entry != null ? Math.Min( entry.CurValue, MaxValue )  : 0f;
                model.StatsEntries[StatName] = ( new RegeneratingObjectStatsEntry { CurValue = curValue, MaxValue = MaxValue } );
            }

            model.SetDataSizeDirty();
            CommitUpdate( _objectHandle, _componentModel );
        }

        public SetObjectStatMaxValueRequest( string _statName, Single _maxValue )
        {
            StatName    = _statName;
            MaxValue = _maxValue;
        }
    }

    /// <summary>
    /// Sets a stat's regeneration rate, using the same split as the max-value request: update a
    /// regenerating entry in place, or replace anything else with a new regenerating entry.
    /// </summary>
    class SetObjectStatRegenRateRequest : ComponentModelUpdateRequest
    {
        public string    StatName;
        public Single    RegenRate;

        public         override bool         BroadcastToUsers { get { return true; } }
        public         override System.Type   ComponentType   { get { return typeof (ObjectStatsComponentModel); } }
        protected override void   ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle,    ObjectComponentModel _componentModel,
                                                          ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as ObjectStatsComponentModel;
            ObjectStatsEntry entry;
            model.StatsEntries.TryGetValue( StatName, out entry );
            if( entry is RegeneratingObjectStatsEntry)
            {
                var entry2 = (RegeneratingObjectStatsEntry) entry;
                if (entry2.RegenRate == RegenRate)
                {
                    return;
                }

                entry2.CurValue = entry2.CurValue;
                entry2.RegenRate = RegenRate;
            }
            else
            {
                // Unlike the max-value case, the current value is carried over unclamped, and the
                // new entry's MaxValue is not set here.
                var curValue = entry != null ? entry.CurValue : 0f;
                model.StatsEntries[StatName] = ( new RegeneratingObjectStatsEntry { CurValue = curValue, RegenRate = RegenRate } );
            }

            model.SetDataSizeDirty();
            CommitUpdate( _objectHandle, _componentModel );
        }

        public SetObjectStatRegenRateRequest( string _statName, Single _regenRate  )
        {
            StatName    = _statName;
            RegenRate = _regenRate;
        }
    }

    /// <summary>
    /// Sets the viewer rank stored for one attached object id in RestrictedStatUpdateList.
    /// </summary>
    class UpdateRestrictedStatUpdateList : ComponentModelUpdateRequest
    {
        public ulong UserAttachedObjectId;
        public ObjectStatsComponentModel.StatVisibilityOption StatVisibility;

        public         override bool BroadcastToUsers { get { return true; } }
        public         override System.Type   ComponentType   { get { return typeof (ObjectStatsComponentModel); } }
        protected override void   ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle,    ObjectComponentModel _componentModel,
                                                          ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as ObjectStatsComponentModel;

            var removeRedundantRequest = false;
            // Global is stored by removing the key, since GetUserVis returns Global for unlisted
            // viewers; if the key is already absent, nothing changes and the commit is skipped.
            if (StatVisibility == ObjectStatsComponentModel.StatVisibilityOption.Global)
            {
                if (model.RestrictedStatUpdateList.ContainsKey(UserAttachedObjectId))
                {
                    model.RestrictedStatUpdateList.Remove(UserAttachedObjectId);
                    model.SetDataSizeDirty();
                }
                else
                {
                    removeRedundantRequest = true;
                }
            }
            else
            {
                model.RestrictedStatUpdateList[UserAttachedObjectId] = StatVisibility;
                model.SetDataSizeDirty();
            }

            if (removeRedundantRequest == false)
            {
                CommitUpdate(_objectHandle, _componentModel);
            }

        }

        public UpdateRestrictedStatUpdateList( ulong _userAttachedObjectId, ObjectStatsComponentModel.StatVisibilityOption _statVisibility  )
        {
            UserAttachedObjectId    = _userAttachedObjectId;
            StatVisibility = _statVisibility;
        }
    }
}
