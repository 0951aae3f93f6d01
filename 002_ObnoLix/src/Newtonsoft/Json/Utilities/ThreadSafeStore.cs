using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    /// <summary>
    /// Caches one value per key made by the creator. Reads take no lock; writes replace the whole
    /// dictionary under the lock.
    /// </summary>
    internal class ThreadSafeStore<TKey, TValue>
    {
        private readonly object _lock = new object();
        
        private Dictionary<TKey, TValue> _store;
        
        private readonly Func<TKey, TValue> _creator;

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (_store == null)
            {
                // double check locking
                return AddValue(key);
            }

            TValue value;
            if (!_store.TryGetValue(key, out value))
            {
                // double check locking
                return AddValue(key);
            }

            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so two threads may both build a value for one
            // key. After the first is stored, only that one is returned.
            TValue value = _creator(key);

            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue>();
                    _store[key] = value;
                }
                else
                {
                    // double check locking
                    TValue existingValue;
                    if (_store.TryGetValue(key, out existingValue))
                    {
                        return existingValue;
                    }

                    // Copy-on-write: the new dictionary is published only once filled, so a
                    // lock-free reader in Get never sees a dictionary mid-change.
                    Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(_store);
                    newStore[key] = value;
                    _store = newStore;
                }

                return value;
            }
        }
    }
}
