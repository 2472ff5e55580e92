/*
 * Import result that maps each original ID to the ID it got from the import. The constructor seeds
 * the table so each original ID first maps to itself. SetId later replaces an entry, and GetId
 * looks one up, returning null for IDs outside the original list.
 */
using Selnevel.elroVo.Common.Configuration.Import;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.SettingImport
{
    /// <summary>
    /// インポート結果クラス(アウトプットバー用)
    /// </summary>
    [CLSCompliant(false)]
    public class CDtImportResultExForOutputBar : CDtImportResultEx
    {
        /// <summary>
        /// 元情報
        /// </summary>
        private IList<string> m_originalIdList;

        /// <summary>
        /// インポート結果ID対応表
        /// </summary>
        private IDictionary<string, string> m_idTable;

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="i_result">結果</param>
        /// <param name="i_idList">元情報</param>
        internal CDtImportResultExForOutputBar(DtImportResultKinds i_result, IList<string> i_idList)
            : base(i_result)
        {
            // 元情報を退避する
            m_originalIdList = i_idList;

            // IDテーブルを構築する
            m_idTable = new Dictionary<string, string>();
            foreach (var id in m_originalIdList)
            {
                // Add throws ArgumentException if the list holds the same ID twice.
                m_idTable.Add(id, id);
            }
        }

        /// <summary>
        /// 元情報を返す
        /// </summary>
        public IList<string> OriginalIdList
        {
            // Returns the list reference given to the constructor, so changes made through it are
            // shared.
            get { return m_originalIdList; }
        }

        /// <summary>
        /// 元情報からインポート結果情報を抽出する
        /// </summary>
        /// <param name="i_originalId">元のID</param>
        /// <returns>インポート結果のID(nullの場合は対象外)</returns>
        public string GetId(string i_originalId)
        {
            // A null argument makes ContainsKey throw instead of returning null.
            if (m_idTable.ContainsKey(i_originalId))
            {
                return m_idTable[i_originalId];
            }

            return null;
        }

        /// <summary>
        /// インポート情報からインポート結果情報を設定する
        /// </summary>
        /// <param name="i_originalId">元のID</param>
        /// <param name="i_newId">新しいID</param>
        internal void SetId(string i_originalId, string i_newId)
        {
            // Only IDs from the original list are updated, and an unknown ID is ignored, so the
            // key set never grows. For example, with list [a, b], SetId(a, x) makes GetId(a)
            // return x, while SetId(c, y) changes nothing.
            if (m_idTable.ContainsKey(i_originalId))
            {
                m_idTable[i_originalId] = i_newId;
            }
        }
    }
}
