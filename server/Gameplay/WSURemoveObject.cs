/*
 * Deletes all component records stored for an object when committed.
 */
using ProtoBuf;

namespace Gameplay
{
    public class WSURemoveObject : WorldStateUpdate
    {
        public override void Commit(IWorldStateStorage _storageSystem)
        {
            _storageSystem.DeleteComponentsForObjectId(ObjectId);
        }
    }
}
