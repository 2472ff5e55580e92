/*
 * Looks up, by full path, one document whose extended information still needs reading, and returns
 * the values needed to store that information. SetDbParameters splits the path into folder
 * location and file name. The SQL joins Document to Folder on folder_id and filters on both parts
 * plus the state. Read turns the single result row back into a CDtInsertExtendedInfs.Param with
 * the path rebuilt. The parameter order from CreateParameters must match the positional assignment
 * in SetDbParameters.
 */
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// [DMConvert]SELECT処理
    /// </summary>
    public class CDtSelectDocExtendedInf : CDtDaoCommandQuery<CDtSelectDocExtendedInf.Param, CDtInsertExtendedInfs.Param>
    {
        /// <summary>
        /// ロガー
        /// </summary>
        static private CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// 追加情報取得処理で使用されるテーブル名
        /// </summary>
        private const string TABLE_NAME = "Document";

        /// <summary>
        /// COMMAND文字列
        /// </summary>
        private static readonly string COMMAND = DaoUtility.AND(DaoUtility.AND(DaoUtility.OR(DaoUtility.AND(DaoUtility.WHERE(DaoUtility.FROM(DaoUtility.SELECT(new StringBuilder())   // SELECT
                                                    .Append(" ")                                                                                                // 選択リストの前に半角スペースを挿入
                                                    .Append("d.").Append(CDtCreateDocTable.Columns.DocumentId).Append(",")                                      // d.document_id
                                                    .Append("d.").Append(CDtCreateDocTable.Columns.FileLeafName).Append(",")                                    // d.file_leaf_name
                                                    .Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(",")                           // f.encoded_abs_location
                                                    .Append("d.").Append(CDtCreateDocTable.Columns.Created).Append(",")                                         // d.created
                                                    .Append("d.").Append(CDtCreateDocTable.Columns.Modified).Append(",")                                        // d.modified
                                                    .Append("d.").Append(CDtCreateDocTable.Columns.FileSize).Append(",")                                        // d.file_size
                                                    .Append("d.").Append(CDtCreateDocTable.Columns.FileAttributes).Append(",")                                  // d.file_attributes
                                                    .Append("d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState))                                          // d.extended_info_state
                                                    .Append(TABLE_NAME).Append(" d,").Append(CDtCreateFolderTable.TABLE_NAME).Append(" f"))                     // FROM Document d, Folder f
                                                    .Append(" d.").Append(CDtCreateDocTable.Columns.FolderId)                                                   // WHERE d.folder_id
                                                    .Append("=f.").Append(CDtCreateFolderTable.Columns.FolderId))                                               // =f.folder_id
                                                    .Append("(")                                                                                                // AND (
                                                        .Append("d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState)                                       // d.extended_info_state
                                                        .Append("=").Append(1L))                                                                                // =1
                                                        .Append("d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState)                                       // OR d.extended_info_state
                                                        .Append("=").Append(131072L)                                                                            // =131072
                                                    .Append(")"))                                                                                               // )
                                                    .Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)                                       // AND f.encoded_abs_location
                                                    .Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation))                                      // =@encoded_abs_location
                                                    .Append("d.").Append(CDtCreateDocTable.Columns.FileLeafName)                                                // AND d.file_leaf_name
                                                    .Append("=@").Append(CDtCreateDocTable.Columns.FileLeafName)                                                // =@file_leaf_name
                                                    .ToString();

        /// <summary>
        /// Parameterクラス
        /// </summary>
        public class Param
        {
            /// <summary>
            /// パラメータ - フォルダパス
            /// </summary>
            public string Path { get; set; }
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtSelectDocExtendedInf()
            : base(false)
        {
        }

        /// <summary>
        /// 実行するSQLの文字列表現を返します。
        /// </summary>
        public override string CommandText
        {
            // The SQL joins Document d and Folder f on folder_id, keeps rows with
            // extended_info_state 1 or 131072, and filters on @encoded_abs_location and
            // @file_leaf_name. Its select list fixes the positions Read uses: 0 document_id, 1
            // file_leaf_name, 2 encoded_abs_location, 3 created, 4 modified, 5 file_size, 6
            // file_attributes, 7 extended_info_state. A document in state 4, or in any state other
            // than 1 or 131072, is not returned.
            get
            {
                return COMMAND;
            }
        }

        /// <summary>
        /// パラメータ新規作成処理
        /// </summary>
        /// <returns>パラメータのインスタンス</returns>
        protected override Param NewParameters()
        {
            return new Param();
        }

        /// <summary>
        /// DBパラメータ作成処理
        /// </summary>
        protected override void CreateParameters()
        {
            // Declared in the order SetDbParameters fills them by index: 0 is the folder location
            // and 1 the file name. Each takes its type from its table's type array.
            this.ParameterAdd("@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, CDtCreateFolderTable.COLUMNES_TYPE[(int)CDtCreateFolderTable.Columns.EncodedAbsLocation]);
            this.ParameterAdd("@" + CDtCreateDocTable.Columns.FileLeafName, CDtCreateDocTable.COLUMNES_TYPE[(int)CDtCreateDocTable.Columns.FileLeafName]);
        }

        /// <summary>
        /// 取得したいExtendedInfoStateの値を取得または設定
        /// </summary>
        public DtExtendedInfoState SelectState { get; set; }

        /// <summary>
        /// DBパラメータ設定処理
        /// </summary>
        /// <param name="dbParameters">DBパラメータコレクション</param>
        /// <param name="parameters">パラメータ</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            if (dbParameters == null)
            {
                throw new System.ArgumentNullException("dbParameters");
            }
            if (parameters == null)
            {
                throw new System.ArgumentNullException("parameters");
            }

            // Values are set by position, so this order must mirror CreateParameters. Example:
            // Path C:\docs\a.pdf gives C:\docs for the location and a.pdf for the file name.
            int n = 0;
            // The join matches only when encoded_abs_location equals this directory string
            // exactly, so the stored location and the path passed in must use the same form.
            dbParameters[n++].Value = System.IO.Path.GetDirectoryName(parameters.Path);
            // GetFileName returns the part after the last separator, which is matched against
            // file_leaf_name.
            dbParameters[n++].Value = System.IO.Path.GetFileName(parameters.Path);

            // DBパラメータのログ出力
            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        /// <summary>
        /// データリーダー読み込み処理
        /// </summary>
        /// <param name="r">データリーダー</param>
        /// <returns>CDtInsertExtendedInfs.Paramを返します。</returns>
        protected override CDtInsertExtendedInfs.Param Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new System.ArgumentNullException("r");
            }

            // Stays null when no row matches, for example when the file is unknown or its state is
            // neither 1 nor 131072, so callers must handle a null result. Only the first row is
            // read, but the unique index on folder_id and file_leaf_name, together with the unique
            // folder location, allows at most one match.
            CDtInsertExtendedInfs.Param ret = null;
            if (r.Read())                        // 取得できなかった場合、nullを返す
            {
                ret = new CDtInsertExtendedInfs.Param();
                ret.DocumentId = r.GetInt64(0);    // Document.document_id
                // Rebuilds the full path from columns 2 and 1 with Path.Combine, reversing the
                // split in SetDbParameters: C:\docs and a.pdf give C:\docs\a.pdf.
                ret.Path = System.IO.Path.Combine(r.GetString(2), r.GetString(1));    // Folder.encoded_abs_location/Document.file_leaf_name
                ret.Created = r.GetInt64(3);    // Document.created
                ret.Modified = r.GetInt64(4);    // Document.modified
                ret.FileSize = r.GetInt64(5);    // Document.file_size
                // file_attributes is read with GetInt32, matching its Int32 parameter type; the
                // other numeric columns use GetInt64.
                ret.FileAttributes = r.GetInt32(6);    // Document.file_attributes
                ret.ExtendedInfs = new CDtExtendedInfo();
                // Only State is filled in the new CDtExtendedInfo. The stored integer, 1 or 131072
                // given the filter, is cast straight to DtExtendedInfoState.
                ret.ExtendedInfs.State = (DtExtendedInfoState)r.GetInt64(7);    // Document.extended_info_state
            }
            return ret;
        }
    }
}
