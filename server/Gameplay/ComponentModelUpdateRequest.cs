#region

using System;
using System.Diagnostics;
using CoreUtil;

#endregion

namespace Gameplay
{
    /// <summary>
    /// Submodule message for updating a ObjectComponentModel
    /// </summary>
    public partial class ComponentModelUpdateRequest : SubmoduleMessage
    {
        /// <summary>
        /// Listener for response to the update request
        /// </summary>
        public SubmoduleMessageListener ResponseListener { get; set; }

        /// <summary>
        /// Does this request require updated all subscriptions?
        /// </summary>
        public virtual bool BroadcastToUsers
        {
            get { return false; }
        }

        /// <summary>
        /// Performs the update request, returns false if request fails.
        /// </summary>
        public bool DoRequest(ThreadSafeObjectHandle _targetObject)
        {
            // Both flags start true, so a request that passes validation and whose component
            // update reports nothing still counts as a success.
            var response = new ComponentUpdateResponse();

            // A failed validation only clears ValidationSuccess; the response is still built and
            // sent to the listener so the caller always hears back.
            if (!ValidateRequest(_targetObject))
                response.ValidationSuccess = false;

            if (response.ValidationSuccess)
            {
                // The component update runs only after validation, which has already checked that
                // the object exists and holds this component type.
                _targetObject.GetComponentModelHandleByType(ComponentType).ExecuteComponentUpdate(_targetObject, ExecuteComponentUpdate, ref response);
            }

            // PostUpdate runs only when both validation and execution succeeded, so overrides can
            // rely on the component having been committed.
            if (response.Success)
            {
                PostUpdate(_targetObject);
            }

            // With no listener the outcome is reported only through the return value.
            if (ResponseListener != null)
                ResponseListener.EnqueueMessage(response, false);

            return response.Success;
        }

        /// <summary>
        /// Override validate to implement specific requirements to perform an update
        /// By default this makes sure the object exists and has the needed component model
        /// </summary>
        protected virtual bool ValidateRequest(ThreadSafeObjectHandle _targetHandle)
        {
            // Handles can outlive their objects, so existence is checked before the component
            // lookup.
            if (!_targetHandle.IsValid())
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning, String.Format("[ComponentModelUpdateRequest::DoRequest] Request of type {0} on object id {1} failed validation. Object no longer exists.", GetType(), _targetHandle.ObjectId));
                return false;
            }

            if (!_targetHandle.HasComponentModelType(ComponentType))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning, String.Format("[ComponentModelUpdateRequest::DoRequest] Request of type {0} on object id {1} failed validation. Object does not have component of type {2}", GetType(), _targetHandle.ObjectId, ComponentType));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Optional override to trigger post component update code once the component model has been committed
        /// </summary>
        protected virtual void PostUpdate(ThreadSafeObjectHandle _targetObject)
        {

        }

        /// <summary>
        /// Commits the update to backup queue if its persistent
        /// </summary>
        protected void CommitUpdate(ThreadSafeObjectHandle _objectHandle,
            ObjectComponentModel _componentModel)
        {
            // need to make sure that the worldstatemanager hasn't shut down.
            if (WorldStateManager.Instance == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[ComponentModelUpdateRequest::CommitUpdate] Ignoring update, last backup has already completed");
                return;
            }

            // Comparing the backup type the object has now with the one this model calls for
            // decides whether to update, add, remove or move the backup entry.
            ObjectModel.BackupType oldType = _objectHandle.GetBackupType();
            ObjectModel.BackupType updateType = _objectHandle.ShouldPersist(_componentModel);

            // Check to make sure object isn't deleted before we backup
            if (ObjectDatabase.Instance.DeletedObjectIDs.Contains(_objectHandle.ObjectId))
            {
				ShardEngineDebug.DebugLog(TraceEventType.Error,
                        "[ComponentModelUpdateRequest::CommitUpdate] Updating deleted object!");
                return;
            }

            if (oldType != ObjectModel.BackupType.NONE && updateType != ObjectModel.BackupType.NONE)
            {
                // Moving from world to character backup needs a full remove and re-add rather than
                // a component update; the component is written by the re-add.
                if (oldType == ObjectModel.BackupType.WORLD && updateType == ObjectModel.BackupType.CHARACTER)
                {
                    _objectHandle.RemoveFromBackup();
                    _objectHandle.AddToBackup(updateType);
                    return;
                }

                // Both the old and new type persist and are otherwise compatible, so only this
                // component is sent as a pooled add-component update.
                var backup = WSUPool.Instance.Get<WSUAddComponent>();
                backup.ObjectId = _objectHandle.ObjectId;
                backup.ComponentCategory = _componentModel.ModelCategory;
                backup.Assign(_componentModel);

                WorldStateManager.Instance.EnqueueUpdate(backup);
            }
            else if (oldType == ObjectModel.BackupType.NONE && updateType != ObjectModel.BackupType.NONE)
            {
                // An object that was not backed up is added whole under the new type.
                _objectHandle.AddToBackup(updateType);
            }
            else if (oldType != ObjectModel.BackupType.NONE && updateType == ObjectModel.BackupType.NONE)
            {
                // An object that no longer needs persisting is dropped from backup.
                _objectHandle.RemoveFromBackup();
            }
        }
    }
}
