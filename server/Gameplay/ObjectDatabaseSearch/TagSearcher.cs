/*
 * Selects objects whose base component tag equals the searcher's tag, using a case-sensitive
 * ordinal string comparison, and treats two searchers with the same tag as equal.
 */
using CoreUtil;
using CoreUtil.ShardEngineMath;
using CoreUtil.LuaCustomAttributes;

namespace Gameplay.ObjectDatabaseSearch
{
    [LuaClass(Name="SearchTag")]
    public class TagSearcher : ObjectSearcher
    {
        private string tag;

        public TagSearcher(string _tag)
        {
            this.tag = _tag;
        }

        public override bool Equals(object obj)
        {
            return (obj is TagSearcher other) && other.tag == tag;

        }

        public override int GetHashCode()
        {
            // Hashes by type alone, so every TagSearcher shares one hash and equal searchers
            // always agree; Equals does the tag comparison.
            return this.GetType().GetHashCode();
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // Stays null if the object has no base component, so a null tag matches such objects.
            string objectTag = null;
            _targetObj.ExecuteReadOnly<BaseComponentModel>(delegate(BaseComponentModel item) {
                objectTag = item.Tag;
            });
            return (this.tag == objectTag);
        }
    }
}
