/*
 * Deletes one component record of an object from storage when committed.
 */
using ProtoBuf;

namespace Gameplay
{
    public class WSURemoveComponent : WorldStateUpdate
    {
        public override void Commit(IWorldStateStorage _storageSystem)
        {
            _storageSystem.DeleteComponentRecord(ObjectId, ComponentCategory.ToString());
        }
    }
}
