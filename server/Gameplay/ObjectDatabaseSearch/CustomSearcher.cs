/*
 * Wraps a caller-supplied predicate as an ObjectSearcher. NewSearch accepts any source object.
 * Match rejects invalid handles before applying the predicate, and accepts every valid handle when
 * no predicate is set. Two searchers are equal when both predicates are null or the delegates
 * compare equal.
 */
using System;

namespace Gameplay.ObjectDatabaseSearch
{
    public class CustomSearcher : ObjectSearcher
    {
        public Func<ThreadSafeObjectHandle, bool > function = null;

        public CustomSearcher(Func<ThreadSafeObjectHandle, bool> _function)
        {
            function = _function;
        }

        #region IObjectSearcher interface
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            return true;
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            if (_targetObj.IsValid() == false)
                return false;

            if (function == null)
                return true;

            return function(_targetObj);
        }

        public override bool Equals(object obj)
        {
            CustomSearcher otherSearcher = obj as CustomSearcher;
            if (otherSearcher == null)
                return false;

            if (function == null && otherSearcher.function == null)
                return true;

            // Delegate equality compares target and method, so two separately written lambdas with
            // identical bodies are not equal.
            if (function == null || function.Equals(otherSearcher.function) == false)
                return false;

            return true;
        }
        #endregion
    } //class CustomSearcher
} //namespace Gameplay.ObjectDatabaseSearch
