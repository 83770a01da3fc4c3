using System.Collections.Generic;

namespace Gameplay.Net
{
    /// <summary>The config's update section: whether this build must be replaced, and where to get one (by store type).</summary>
    public sealed class CompulsoryUpdate
    {
        public bool NeedUpdate;
        public Dictionary<string, string> AppUrl;
    }
}
