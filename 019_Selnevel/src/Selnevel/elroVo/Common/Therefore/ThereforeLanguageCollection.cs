using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Selnevel.elroVo.Common.Therefore
{
    /// <summary>
    /// Domain Info Language's collection
    /// </summary>
    public class ThereforeLanguageCollection : ICollection<ThereforeLanguage>
    {
        /// <summary>
        /// Number of elements contained in the collection.
        /// </summary>
        public int Count { get { return Items.Count; } }

        /// <summary>
        /// Whether the collection is read-only
        /// </summary>
        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Add a value to the collection
        /// </summary>
        /// <param name="item"></param>
        public void Add(ThereforeLanguage item) { Items.Add(item); }
        /// Empty the collection
        public void Clear() { Items.Clear(); }
        /// <summary>
        /// Whether the collection contains the specified values
        /// </summary>
        /// <param name="item">Specified value</param>
        /// <returns>true: contains, false: not contain</returns>
        public bool Contains(ThereforeLanguage item) { return Items.Contains(item); }

        /// <summary>
        /// Delegates to Collection&lt;T&gt;. A null array, a negative index or too little room
        /// after arrayIndex throws the usual argument exceptions.
        /// </summary>
        public void CopyTo(ThereforeLanguage[] array, int arrayIndex) { Items.CopyTo(array, arrayIndex); }

        public IEnumerator<ThereforeLanguage> GetEnumerator() { return Items.GetEnumerator(); }

        /// <summary>
        /// Only the first match is removed. ThereforeLanguage does not override Equals, so here and
        /// in Contains a match is by reference, not by ELROVOLanguage or Value.
        /// </summary>
        public bool Remove(ThereforeLanguage item) { return Items.Remove(item); }

        /// <summary>
        /// The non-generic form enumerates the same list, so both forms see the same order.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }

        /// <summary>
        /// Collection with Modifying Environment
        /// </summary>
        private Collection<ThereforeLanguage> Items { get; } = new Collection<ThereforeLanguage>();
    }

    /// <summary>
    /// Labelとその言語の関係を保持するクラス
    /// </summary>
    [System.Serializable]
    public class ThereforeLanguage
    {
        /// <summary>
        /// Therefore言語
        /// </summary>
        [XmlAttribute("elroVo")]
        public string ELROVOLanguage { get; set; }
        /// <summary>
        /// Therefore値
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }
}
