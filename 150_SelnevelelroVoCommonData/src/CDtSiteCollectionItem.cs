/*
 * Represents a site collection folder item with a dictionary of icon entries keyed by string. The
 * dictionary is created with the instance and exposed directly through IconGroup. SetIconGroup
 * replaces its contents as a whole.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Common.Data
{
    /// <summary>
    /// サイトコレクションフォルダを表現するクラスです。
    /// </summary>
    [Serializable]
    public class CDtSiteCollectionItem : CDtItem
    {
        /// <summary>
        /// Never null. The same instance lives for the object's lifetime, so callers holding
        /// IconGroup see later SetIconGroup changes.
        /// </summary>
        private IDictionary<String, String> m_iconGroup = new Dictionary<String, String>();

        /// <summary>
        /// CDtSiteCollectionItem のインスタンスを初期化します。
        /// </summary>
        /// <param name="i_location">サイトコレクションフォルダのURL。</param>
        public CDtSiteCollectionItem(String i_location)
            : base(i_location, DtItemType.SITECOLLECTION)
        {
        }

        /// <summary>
        /// CDtSiteCollectionItem のインスタンスを初期化します。
        /// </summary>
        /// <param name="i_basics">基本プロパティの情報の列挙可能なコレクション。</param>
        /// <param name="i_extensions">拡張プロパティの情報の列挙可能なコレクション。</param>
        public CDtSiteCollectionItem(IList<CDtItemProperty> i_basics, IList<CDtItemProperty> i_extensions)
            : base(i_basics, i_extensions)
        {
        }

        /// <summary>
        /// サイトコレクションに紐付くアイコンの取得を行います
        /// </summary>
        public IDictionary<String, String> IconGroup
        {
            get { return m_iconGroup; }
        }

        /// <summary>
        /// サイトコレクションに紐付くアイコン情報を設定します
        /// </summary>
        /// <param name="sourceList">設定するアイコン情報</param>
        public void SetIconGroup(IDictionary<String, String> sourceList)
        {
            // A null source leaves the current entries untouched. Otherwise the old entries are
            // cleared and each pair is copied, so the result has exactly the source's keys.
            if (sourceList != null)
            {
                m_iconGroup.Clear();
                foreach (var item in sourceList)
                {
                    m_iconGroup.Add(item);
                }
            }
        }
    }
}
