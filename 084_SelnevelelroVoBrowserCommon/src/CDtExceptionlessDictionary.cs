using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Dictionary class that returns null if key not found.
    /// </summary>
    /// <typeparam name="TKey">The type of the key.</typeparam>
    /// <typeparam name="TValue">The type of the value.</typeparam>
    [Serializable]
    public class CDtExceptionlessDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        /// <summary>
        /// Initializes a new instance of the CDtExceptionlessDictionary class.
        /// </summary>
        public CDtExceptionlessDictionary() : base() { }

        /// <summary>
        /// Initializes a new instance of the CDtExceptionlessDictionary class that contains elements copied from the specified IDictionary
        /// and that uses the default IEqualityComparer.
        /// </summary>
        /// <param name="dictionary">The IDictionary whose elements are copied to the new CDtExceptionlessDictionary.</param>
        public CDtExceptionlessDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }

        /// <summary>
        /// Initializes a new instance of the CDtExceptionlessDictionary class that is empty and uses the specified IEqualityComparer.
        /// </summary>
        /// <param name="comparer">The IEqualityComparer implementation to use when comparing keys, or null to use the default EqualityComparer for the type of the key.</param>
        public CDtExceptionlessDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }

        /// <summary>
        /// Initializes a new instance of the CDtExceptionlessDictionary class that is empty, has the specified initial capacity, and uses the default IEqualityComparer.
        /// </summary>
        /// <param name="capacity">The initial number of elements that the CDtExceptionlessDictionary can contain.</param>
        public CDtExceptionlessDictionary(int capacity) : base(capacity) { }

        /// <summary>
        /// Initializes a new instance of the CDtExceptionlessDictionary class that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.
        /// </summary>
        /// <param name="dictionary">The IDictionary whose elements are copied to the new CDtExceptionlessDictionary.</param>
        /// <param name="comparer">The IEqualityComparer implementation to use when comparing keys, or null to use the default EqualityComparer for the type of the key.</param>
        public CDtExceptionlessDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer) : base(dictionary, comparer) { }
        
        /// <summary>
        /// Initializes a new instance of the CDtExceptionlessDictionary class that is empty, has the specified initial capacity, and uses the specified IEqualityComparer.
        /// </summary>
        /// <param name="capacity">The initial number of elements that the CDtExceptionlessDictionary can contain.</param>
        /// <param name="comparer">The IEqualityComparer implementation to use when comparing keys, or null to use the default EqualityComparer for the type of the key.</param>
        public CDtExceptionlessDictionary(int capacity, IEqualityComparer<TKey> comparer) : base(capacity, comparer) { }

        /// <summary>
        /// Initializes a new instance of the CDtExceptionlessDictionary class with serialized data.
        /// </summary>
        /// <param name="info">A System.Runtime.Serialization.SerializationInfo object containing the information required to serialize the CDtExceptionlessDictionary.</param>
        /// <param name="context">A System.Runtime.Serialization.StreamingContext structure containing the source and destination of the serialized stream associated with the CDtExceptionlessDictionary.</param>
        protected CDtExceptionlessDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info,context) { }

        /// <summary>
        /// Gets or sets the value with the specified key.
        /// </summary>
        /// <param name="key">The key of the value to get or set.</param>
        /// <returns>The value of the key/value pair.</returns>
        public new TValue this[TKey key]
        {
            // The new indexer hides the base indexer. A missing key returns default(TValue)
            // instead of throwing KeyNotFoundException: null for reference types, zero or false
            // for value types. Calls made through a Dictionary<TKey, TValue> or IDictionary
            // reference still reach the base indexer and still throw.
            get
            {
                TValue i_outValue;
                // A stored default value and a missing key look the same from here, so use
                // ContainsKey when the difference matters. A null key still throws, because
                // TryGetValue rejects it.
                if (TryGetValue(key, out i_outValue) == false)
                    return default(TValue);
                return i_outValue;
            }
            set
            {
                // Assigning to an existing key overwrites its value instead of throwing the way
                // Add does.
                base[key] = value;
            }
        }
    }
}
