using System;

namespace Gameplay
{
    /// <summary>
    /// Flags for the reasons (with multiple) affecting each object per tick to help OrderOfOperations update the
    /// handlers correctly.
    /// </summary>
    [Flags]
    public enum ObjectUpdateTypeFlags
    {
        Created = 1 << 0, 
        Destroyed = 1 << 1, 
        ComponentUpdate = 1 << 2
    }
}
