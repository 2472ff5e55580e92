/*
 * Wraps a list of stored-file entries in a read-only view that offers only a count and access by
 * position. The list given to the internal constructor is kept as is, not copied, so Length and
 * the indexer both read that same list.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.Common.BinderTK
{
    /// <summary>
    /// Binderに格納されたファイルの保存情報の一覧（取得時点の写し）です。
    /// </summary>
    public class CDtStoredFileArray
    {
        #region フィールド
        /// <summary>
        /// 保存情報の一覧
        /// </summary>
        private readonly List<CDtStoredFileInfo> m_storedFiles;
        #endregion

        #region プロパティ
        /// <summary>
        /// 件数を取得します。
        /// </summary>
        public int Length
        {
            get { return m_storedFiles.Count; }
        }

        /// <summary>
        /// 指定した位置の保存情報を取得します。
        /// </summary>
        /// <param name="i_index">位置</param>
        /// <returns>保存情報</returns>
        public CDtStoredFileInfo this[int i_index]
        {
            // Positions run from 0 to Length - 1; any other index makes the list throw
            // ArgumentOutOfRangeException.
            get { return m_storedFiles[i_index]; }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        /// <param name="i_storedFiles">保存情報の一覧</param>
        internal CDtStoredFileArray(List<CDtStoredFileInfo> i_storedFiles)
        {
            m_storedFiles = i_storedFiles;
        }
        #endregion
    }
}
