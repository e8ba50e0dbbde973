/*
 * Keeps a forward map (the inherited Dictionary) and a private reverse map in step, so a value can
 * be turned back into its key. Every member that adds, replaces, removes or clears changes both
 * maps together. Saving writes each pair as a KeyValueObject under the names "0", "1", "2" and so
 * on. The serialization constructor reads those names back in the same order and rebuilds both
 * maps from them.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace TIME.Core
{
    [Serializable()]
    [DebuggerDisplay("Count = {Count}")]
    public class BiDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IDictionary<TKey, TValue>, ICollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>, IDictionary, ICollection, IEnumerable
    {
        #region INST VARs

        /// <summary>
        /// Maps each value back to its key, so every value may appear only once in the table.
        /// </summary>
        private readonly Dictionary<TValue, TKey> backwards;

        #endregion

        public BiDictionary()
            : base()
        {
            backwards = new Dictionary<TValue, TKey>();
        }

        /// <summary>
        /// Serialization constructor: it trusts that every entry in si is a pair that GetObjectData
        /// wrote, named by index, so three pairs are read back as "0", "1" and "2".
        /// </summary>
        public BiDictionary(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext sc)
            : base()
        {
            backwards = new Dictionary<TValue, TKey>();
            for (int i = 0; i < si.MemberCount; i++)
            {
                string curName = i.ToString();
                KeyValueObject<TKey, TValue> kvo = (KeyValueObject<TKey, TValue>)si.GetValue(curName, typeof(KeyValueObject<TKey, TValue>));
                // Both maps use Add, so saved data holding a repeated key or a repeated value
                // throws here.
                base.Add(kvo.kValue, kvo.vValue);
                backwards.Add(kvo.vValue, kvo.kValue);
            }
        }

        /// <summary>
        /// Each pair gets the next counter value as its name, in the order the forward map
        /// enumerates.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            int i = 0;
            foreach (KeyValuePair<TKey, TValue> kvp in this)
            {
                string curName = i.ToString();
                KeyValueObject<TKey, TValue> kvo = new KeyValueObject<TKey, TValue>(kvp.Key, kvp.Value);
                info.AddValue(curName, kvo, typeof(KeyValueObject<TKey, TValue>));
                i++;
            }
        }

        /// <summary>
        /// Carries one key and value pair through serialization as a single object.
        /// </summary>
        [Serializable]
        public class KeyValueObject<K, V>
        {
            public K kValue;
            public V vValue;

            public KeyValueObject(K kValue, V vValue)
            {
                this.kValue = kValue;
                this.vValue = vValue;
            }
        }

        #region PROPERTYs

        public new TValue this[TKey key]
        {
            get
            {
                return base[key];
            }
            set
            {
                // The old value's reverse entry is dropped before overwriting. For example, if key
                // 1 maps to "a" and is set to "b", the entry "a"→1 is removed and "b"→1 is added,
                // so no stale reverse entry is left behind.
                if (base.ContainsKey(key))
                {
                    if (backwards.ContainsKey(this[key]))
                    {
                        backwards.Remove(this[key]);
                    }
                }

                TKey otherKey;
                if (backwards.TryGetValue(value, out otherKey) && !base.Comparer.Equals(otherKey, key))
                {
                    base.Remove(otherKey);
                }

                base[key] = value;
                // Uses the indexer, so a value that is already present is repointed to this key
                // instead of throwing; the key that held it before is dropped from the forward map.
                backwards[value] = key;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region METHODs

        public void Add(TKey key, TValue value)
        {
            // The forward Add runs first, so a duplicate key throws before the reverse map is
            // touched.
            base.Add(key, value);
            backwards.Add(value, key);
        }


        public void Add(KeyValuePair<TKey, TValue> item)
        {
            this.Add(item.Key, item.Value);
        }


        public bool Contains(TKey key)
        {
            return base.ContainsKey(key);
        }

        /// <summary>
        /// Throws KeyNotFoundException when the value is not present.
        /// </summary>
        public TKey GetKey(TValue value)
        {
            return backwards[value];
        }


        public TValue GetValue(TKey key)
        {
            return this[key];
        }

        public void Clear()
        {
            base.Clear();
            backwards.Clear();
        }


        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            if (base.ContainsKey(item.Key))
            {
                // A pair matches only when its key is present and the stored value Equals the
                // given value.
                return this[item.Key].Equals(item.Value);
            }

            return false;
        }


        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            if (arrayIndex < 0)
            {
                throw new System.ArgumentOutOfRangeException("arrayIndex", " Was less than zero.");
            }
            if (array == null)
            {
                throw new System.ArgumentNullException("array", "Was null.");
            }
            // The space from arrayIndex to the end must hold every pair. For example, with length
            // 5 and index 3 there is room for only 2 pairs, so a table of 3 pairs is rejected.
            if (((array.Length - arrayIndex) < this.Count) || (array.Rank != 1))
            {
                throw new System.ArgumentException("Destination Array is too small");
            }

            int i = arrayIndex;
            foreach (KeyValuePair<TKey, TValue> k in this)
            {
                array[i] = k;
                i += 1;
            }

            throw new NotImplementedException("Has not yet been tested.  Remove this exception from the BiDictionary.CopyTo method when you are ready to test and ensure that this code works.");
        }


        public bool Remove(TKey key)
        {
            // The value must be read through the key before the forward entry is removed, because
            // it is needed to find the reverse entry. A missing key returns false.
            if (!base.ContainsKey(key))
            {
                return false;
            }
            bool removedBack = backwards.Remove(this[key]);
            bool removedForward = base.Remove(key);
            if (removedBack != removedForward)
            {
                throw new System.InvalidOperationException("Object successfully removed from one list but not both.");
            }
            return removedForward;
        }


        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when the key is present and its stored value matches item.Value.
            return Contains(item) && Remove(item.Key);
        }

        #endregion
    }
}
