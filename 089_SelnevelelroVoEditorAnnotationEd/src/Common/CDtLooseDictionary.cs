/*
 * A Dictionary whose indexer does not throw: reading a missing or null key gives default(TValue),
 * and writing with a null key is silently dropped. The four constructors only pass their arguments
 * to the matching Dictionary constructors.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// Key存在チェックをしなくても、key検索をできるDictionary
    /// </summary>
    /// <typeparam name="TKey">Keyの型</typeparam>
    /// <typeparam name="TValue">Valueの型</typeparam>
    internal class CDtLooseDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        /// <summary>
        /// Value取得、設定
        /// </summary>
        /// <param name="i_key">Key</param>
        /// <returns>Value</returns>
        public new TValue this[TKey i_key]
        {
            // The indexer is declared with new, so this lenient behaviour only applies through a
            // CDtLooseDictionary reference; through a Dictionary or IDictionary reference the base
            // indexer still throws on a missing or null key.
            get
            {
                // An absent key and a stored default look the same, e.g. for Int32 values both
                // read as 0, so use ContainsKey or TryGetValue when the difference matters.
                TValue result = default(TValue);
                // Keyがnullであることは許容しない
                if (i_key != null && base.ContainsKey(i_key))
                {
                    result = base[i_key];
                }
                return result;
            }

            set
            {
                // A null key is ignored instead of reaching the base, where it would throw
                // ArgumentNullException.
                if (i_key != null)
                {
                    base[i_key] = value;
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtLooseDictionary()
            : base()
        { }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_comparer">IEqualityComparer≪TKey≫</param>
        public CDtLooseDictionary(IEqualityComparer<TKey> i_comparer)
            : base(i_comparer)
        { }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dictionary">IDictionary≪TKey, TValue≫</param>
        public CDtLooseDictionary(IDictionary<TKey, TValue> i_dictionary)
            : base(i_dictionary)
        { }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dictionary">IDictionary≪TKey, TValue≫</param>
        /// <param name="i_comparer">IEqualityComparer≪TKey≫</param>
        public CDtLooseDictionary(
            IDictionary<TKey, TValue> i_dictionary,
            IEqualityComparer<TKey> i_comparer)
            : base(i_dictionary, i_comparer)
        { }
    }
}
