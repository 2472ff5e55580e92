/*
 * Updates a document row only when it has changed. It looks the document up by folder path and
 * file name, then compares Modified, FileSize and CrawlState with the caller's values. The update
 * command runs only when one of them differs, and both inner commands run on the connection handed
 * to AbstruactExecute.
 */
using Selnevel.elroVo.DMS.DBManager.SMB;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// 指定対象のデータ取得を行い<br />
    /// 対象ドキュメントのModified,CrawlState情報、取得したドキュメントデータの状態を比較し、<br />
    /// 違いあれば、更新処理を行う.
    /// </summary>
    public class CDtCompUpdate : CDtDaoCommandMulti<CDtDbmItemInfo, int>
    {
        /// <summary>DB取得.</summary>
        private CDtSelectCompDoc m_comp = new CDtSelectCompDoc();

        /// <summary>パラメータ内情報実施.</summary>
        private CDtUpdateDoc m_update = new CDtUpdateDoc();

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CDtCompUpdate() : base(false) { }

        /// <summary>
        /// <see cref="CDtDbmItemInfo"/>のnew.
        /// </summary>
        /// <returns>null</returns>
        protected override CDtDbmItemInfo NewParameters()
        {
            // No default parameter object is made, so the caller must assign Parameters before
            // execution; AbstruactExecute reads it directly.
            return null;
        }

        /// <summary>
        /// DBから対象のドキュメントを取得し、その返却値とパラメータ内情報を比較し<br />
        /// 差があるようなら、更新処理を実行する.
        /// </summary>
        /// <param name="con">コネクション.</param>
        /// <returns>ドキュメント取得件数、更新件数が取得件数を超えることはない.</returns>
        protected override int AbstruactExecute(System.Data.Common.DbConnection con)
        {
            // The lookup key is the parent directory of EncodedAbsLocation plus the file leaf
            // name, and both must be set before the select runs.
            m_comp.Parameters.Path = System.IO.Path.GetDirectoryName(Parameters.EncodedAbsLocation);
            m_comp.Parameters.Name = Parameters.FileLeafName;

            // 対象のドキュメントを取得
            var dbDoc = InternalExecuteInnerCmd(con, m_comp);

            // 現行データと DBのデータが同じなら
            if (dbDoc.Modified == Parameters.Modified && dbDoc.FileSize == Parameters.FileSize
                && dbDoc.CrawlState == Parameters.CrawlState)
            {
                // 更新処理を行わない
                return 0;
            }

            // The same parameter object is handed over, so the update writes exactly the values
            // that were compared.
            m_update.Parameters = this.Parameters;

            // The result is whatever the update returns; the unchanged case returns 0 instead.
            return InternalExecuteInnerCmd(con, m_update);
        }
    }
}
