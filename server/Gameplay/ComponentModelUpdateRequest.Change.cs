using System;
using CoreUtil;

namespace Gameplay
{
    /// <summary>
    /// The other half of the request base: what a request changes. Each concrete request names
    /// its component type and does the change; a class that only groups requests (as
    /// BaseWorldPositionComponentUpdateRequest does) leaves them to its subclasses.
    /// </summary>
    public partial class ComponentModelUpdateRequest
    {
        public virtual Type ComponentType
        {
            get { throw new NotSupportedException(GetType() + " names no component type"); }
        }

        protected virtual void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            throw new NotSupportedException(GetType() + " makes no update");
        }
    }
}
