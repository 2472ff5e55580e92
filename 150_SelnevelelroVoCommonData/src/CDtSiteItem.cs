/*
 * Represents a site item holding string-keyed icon entries. IconGroup hands out the live
 * dictionary, and SetIconGroup swaps its contents for a copy of the given entries.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Common.Data
{
    /// <summary>
    /// サイト配下のライブラリを表示するインスタンスのクラスです。
    /// </summary>
    [Serializable]
    public class CDtSiteItem : CDtItem
    {
        /// <summary>
        /// Created with the instance and never replaced, so it is never null.
        /// </summary>
        private IDictionary<String, String> m_iconGroup = new Dictionary<String, String>();

        /// <summary>
        /// CDtSiteItem のインスタンスを初期化します。
        /// </summary>
        /// <param name="i_location">ライブラリのURI。</param>
        public CDtSiteItem(String i_location)
            : base(i_location, DtItemType.SITE)
        {
        }

        /// <summary>
        /// CDtSiteItem のインスタンスを初期化します。
        /// </summary>
        /// <param name="i_basics">基本プロパティの情報の列挙可能なコレクション。</param>
        /// <param name="i_extensions">拡張プロパティの情報の列挙可能なコレクション。</param>
        public CDtSiteItem(IList<CDtItemProperty> i_basics, IList<CDtItemProperty> i_extensions)
            : base(i_basics, i_extensions)
        {
        }

        /// <summary>
        /// Siteに紐付くアイコンの取得を行います
        /// </summary>
        public IDictionary<String, String> IconGroup
        {
            get { return m_iconGroup; }
        }

        /// <summary>
        /// Siteに紐付くアイコン情報を設定します
        /// </summary>
        /// <param name="sourceList">設定するアイコン情報</param>
        public void SetIconGroup(IDictionary<String, String> sourceList)
        {
            // Passing null keeps the existing entries. Any other source first empties the
            // dictionary and then copies every key and value, so no old keys survive.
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
