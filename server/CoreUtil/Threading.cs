/*
 * Small concurrency helpers: a volatile flag, shutdown flags for cooperating threads, lock-guarded
 * dictionaries whose enumeration works on a snapshot, a recursive reader-writer lock wrapper, a
 * comparer that lets sorted collections keep duplicate keys, and a locked queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace CoreUtil
{
    public class ThreadSafeBool
    {
        /// <summary>
        /// Stored as 0 or 1 and read and written through Volatile, so a write on one thread is seen
        /// by readers on others.
        /// </summary>
        private int value;

        public ThreadSafeBool(bool _value = false) { Set(_value); }

        public bool Get() { return Volatile.Read(ref value) != 0; }

        public void Set(bool _value) { Volatile.Write(ref value, _value ? 1 : 0); }
    }

    /// <summary>Flags one thread uses to ask another to stop, and to report that it has.</summary>
    public class ThreadShutdownState
    {
        public volatile bool ShouldShutdown;
        public volatile bool ShutdownComplete;
        public volatile bool ForceImmediateShutdown;
        public volatile bool ShouldRestart;
        public volatile bool Error;
        public volatile string LastError;

        public void Reset()
        {
            ShouldShutdown = ShutdownComplete = ForceImmediateShutdown = ShouldRestart = Error = false;
            LastError = null;
        }
    }

    /// <summary>A dictionary whose every call takes one lock; enumeration works on a copy.</summary>
    public class ExtendedDictionary<K, V> : IEnumerable<KeyValuePair<K, V>>
    {
        protected readonly Dictionary<K, V> dict = new Dictionary<K, V>();

        public int Count() { lock (dict) return dict.Count; }

        public bool ContainsKey(K _key) { lock (dict) return dict.ContainsKey(_key); }

        public bool TryGet(K _key, out V _value) { lock (dict) return dict.TryGetValue(_key, out _value); }

        /// <summary>
        /// Returns false and keeps the old value when the key is already present.
        /// </summary>
        public bool AddIfNotExist(K _key, V _value) { lock (dict) return dict.TryAdd(_key, _value); }

        public bool RemoveIfExist(K _key) { lock (dict) return dict.Remove(_key); }

        public void ForEach(Action<KeyValuePair<K, V>> _action)
        {
            // Runs over the snapshot from GetEnumerator, so _action can change the dictionary
            // without breaking the loop, and it does not see those changes.
            foreach (var item in this)
                _action(item);
        }

        public IEnumerator<KeyValuePair<K, V>> GetEnumerator()
        {
            KeyValuePair<K, V>[] copy;
            lock (dict) copy = dict.ToArray();
            return ((IEnumerable<KeyValuePair<K, V>>)copy).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Adds reads and writes of a value in place, under the dictionary's lock.</summary>
    public class ThreadSafeDictionary<K, V> : ExtendedDictionary<K, V>
    {
        public bool TryModify(K _key, Action<V> _action) { return TryRead(_key, _action); }

        public bool TryRead(K _key, Action<V> _action)
        {
            // _action runs while the lock is held, so other threads wait on every call to this
            // dictionary until it returns; the same thread may call back in, since Monitor locks
            // are reentrant. A missing key returns false without calling _action.
            lock (dict)
            {
                if (!dict.TryGetValue(_key, out V value))
                    return false;
                _action(value);
                return true;
            }
        }
    }

    public class ShardsReaderWriterLock
    {
        /// <summary>
        /// Recursion is allowed, so a thread that holds the lock may enter it again; each Enter
        /// must be matched by an Exit on the same thread.
        /// </summary>
        private readonly ReaderWriterLockSlim rwLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public void EnterReadLock() { rwLock.EnterReadLock(); }
        public void ExitReadLock() { rwLock.ExitReadLock(); }
        public void EnterWriteLock() { rwLock.EnterWriteLock(); }
        public void ExitWriteLock() { rwLock.ExitWriteLock(); }
    }

    /// <summary>Orders keys but never reports two equal, so a sorted list can hold duplicate keys.</summary>
    public class DuplicateKeyComparer<T> : IComparer<T> where T : IComparable<T>
    {
        public int Compare(T _x, T _y)
        {
            int result = _x.CompareTo(_y);
            // Ties return 1, so an equal key sorts after those already present; because no pair is
            // ever equal, a search by key finds no match.
            return result == 0 ? 1 : result;
        }
    }
}

namespace CoreUtil.Collections
{
    public class ThreadSafeQueue<T>
    {
        protected Queue<T> internalQueue = new Queue<T>();

        public void Enqueue(T _item) { lock (internalQueue) internalQueue.Enqueue(_item); }
    }

    public class ThreadSafePriorityQueue<T>
    {
        public enum QueuePriority { Low, Normal, High }
    }
}
