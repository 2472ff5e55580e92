/*
 * Represents a library-type item and keeps a map of string keys to string values for icons beside
 * the properties held by the base item. The location constructor fixes the item type to LIBRARY.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Common.Data {
    /// <summary>
    /// LIBRARY属性群とLIBRARYタイプのアイテムの値群を保持するクラス.
    /// </summary>
    [Serializable]
    public class CDtLibraryItem : CDtItem {

        private IDictionary<string, string> m_iconGroup = new Dictionary<string, string>();

        public CDtLibraryItem(string i_location)
            : base(i_location, DtItemType.LIBRARY) {
        }

        public CDtLibraryItem(
            IList<CDtItemProperty> i_basics,
            IList<CDtItemProperty> i_extensions) : base(i_basics, i_extensions) {
        }

        public IDictionary<string, string> IconGroup {
            get {
                return this.m_iconGroup;
            }
        }

        public void SetIconGroup(IDictionary<string, string> sourceList) {
            // A null source leaves the current icons unchanged. Otherwise the map is cleared and
            // refilled with the source's pairs, so it ends up holding the same pairs as the
            // source.
            if (sourceList != null) {
                this.m_iconGroup.Clear();
                foreach (KeyValuePair<string, string> pair in sourceList) {
                    this.m_iconGroup.Add(pair);
                }
            }
        }

    }
}
