/*
 * Replaces the extended information of one document by driving several child commands on the
 * connection passed to ExecuteInnerTran. It first deletes the document's existing annotations,
 * thumbnails and user index rows. Then, only when the extended info is complete, it inserts the
 * new annotations, thumbnails and index entries. Finally it updates the Document row with either
 * the extended values or nulls. The child commands are fields reused across executions, and each
 * is bound to the connection only for the span of a using block. The command has no SQL of its
 * own: its CommandText is empty and its parameter methods do nothing.
 */
using System.Data.Common;

using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// DM-Convert拡張情報挿入パラメータクラス
    /// </summary>
    public class CDtInsertExtendedInfs : CDtDaoCommandNonQuery<CDtInsertExtendedInfs.Param>
    {
        #region メンバ変数
        /// <summary>
        /// ログ関連
        /// </summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        #endregion

        #region フィールド
        /// <summary>
        /// Child commands are reused across calls, and their Parameters are overwritten on each
        /// call.
        /// </summary>
        private CDtDeleteAnnotation m_delAno = new CDtDeleteAnnotation();
        private CDtDeleteThumbnail m_delThum = new CDtDeleteThumbnail();
        private CDtDeleteUserIndex m_delUser = new CDtDeleteUserIndex();

        private CDtInsertAnnotation m_insAno = new CDtInsertAnnotation();
        private CDtReplaceThumbnail m_repThum = new CDtReplaceThumbnail();
        private CDtInsertUserIndex m_insUser = new CDtInsertUserIndex();

        private CDtUpdateDocExt m_upDoc = new CDtUpdateDocExt();
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtInsertExtendedInfs()
            :
            base(true)
        {
        }
        #endregion

        /// <summary>
        /// パラメータを宣言して返す
        /// </summary>
        /// <returns>パラメータ</returns>
        protected override Param NewParameters()
        {
            return new Param();
        }

        /// <summary>
        /// DBトランザクションが必要な処理の本体
        /// </summary>
        /// <param name="con">DBコネクション</param>
        /// <returns>更新件数</returns>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().Name,
                        "{0} - DbConnection : {1}",
                        new object[] { GetType().Name, con != null ? con.DataSource : "null" });

            try
            {
                // result is not changed below, so a successful run returns 0 and a caught
                // DbException returns -1.
                int result = 0;
                Param param = Parameters as Param;
                // With no parameters set, nothing is deleted or written and 0 is returned.
                if (param == null)
                {
                    return result;
                }

                // 既存アノテーション、サムネイル、インデックス削除
                using (DisposableCommand to = InternalConnectedCmd(con, m_delAno))
                using (DisposableCommand td = InternalConnectedCmd(con, m_delThum))
                using (DisposableCommand tu = InternalConnectedCmd(con, m_delUser))
                {
                    // The old rows are removed unconditionally first. After this block the
                    // document has no annotations, thumbnails or user index entries until the
                    // inserts below run.
                    m_delAno.Parameters = param.DocumentId;
                    InternalExecuteParam(m_delAno);
                    m_delThum.Parameters = param.DocumentId;
                    InternalExecuteParam(m_delThum);
                    m_delUser.Parameters = param.DocumentId;
                    InternalExecuteParam(m_delUser);
                }

                CDtExtendedInfo ext = param.ExtendedInfs;

                // LongContentか否かで処理を分岐
                using (DisposableCommand tupdoc = InternalConnectedCmd(con, m_upDoc))
                {
                    // Only the completed state writes new child rows and real values. Any other
                    // state leaves the child rows deleted and nulls the Document fields.
                    if (ext.State == DtExtendedInfoState.ExtendedCompleted)
                    {
                        // These commands are connected only here, because they run only in the
                        // completed branch.
                        using (DisposableCommand tia = InternalConnectedCmd(con, m_insAno))
                        using (DisposableCommand tir = InternalConnectedCmd(con, m_repThum))
                        using (DisposableCommand tii = InternalConnectedCmd(con, m_insUser))
                        {
                            // アノテーションを挿入
                            string[] anos = ext.GetTexts();
                            // A null or empty text array skips the annotation insert. Otherwise
                            // DocumentId is set first, then the texts, then the command is
                            // executed.
                            if (anos != null && anos.Length > 0)
                            {
                                m_insAno.DocumentId = param.DocumentId;
                                m_insAno.SetParameters(anos);
                                InternalExecuteParam(m_insAno);
                            }

                            // サムネイルを挿入（更新を含む）
                            ReplaceThumbnail(param);

                            // インデックスを挿入
                            CDtIwzProperty[] idxes = ext.GetUserIndexes();
                            // The same guard applies to user indexes; m_insUser writes this
                            // DocumentId into each row it inserts.
                            if (idxes != null && idxes.Length > 0)
                            {
                                m_insUser.DocumentId = param.DocumentId;
                                m_insUser.SetParameters(idxes);
                                InternalExecuteParam(m_insUser);
                            }
                        } // アノテーション、サムネイル、インデックス挿入終わり

                        // DOCUMENTのHS_アノテーション有、ラージコンテント有を設定
                        m_upDoc.Parameters.DocumentId = param.DocumentId;
                        // Copies the extended values into the Document update. The state is
                        // written as well, so the row records the completed extension.
                        m_upDoc.Parameters.HasAnnotation = ext.HasAnnotation;
                        m_upDoc.Parameters.TotalPages = ext.TotalPages;
                        m_upDoc.Parameters.HasMemo = ext.HasMemo;
                        m_upDoc.Parameters.Memo = ext.Memo;
                        m_upDoc.Parameters.MemoColor = ext.MemoColor;
                        m_upDoc.Parameters.ConvertCategory1 = ext.ConvertCategory1;
                        m_upDoc.Parameters.ConvertCategory2 = ext.ConvertCategory2;
                        m_upDoc.Parameters.ConvertCategory3 = ext.ConvertCategory3;
                        m_upDoc.Parameters.ConvertTag = ext.ConvertTag;
                        m_upDoc.Parameters.ConvertAuthor = ext.ConvertAuthor;
                        m_upDoc.Parameters.ConvertComment = ext.ConvertComment;
                        m_upDoc.Parameters.ExtendedInfoState = ext.State;
                    }
                    else
                    {
                        // DOCUMENTのHS_アノテーション有、ラージコンテント有を未設定
                        m_upDoc.Parameters.DocumentId = param.DocumentId;
                        // Every extended column is cleared to null, while the actual state is
                        // still stored.
                        m_upDoc.Parameters.HasAnnotation = null;
                        m_upDoc.Parameters.TotalPages = null;
                        m_upDoc.Parameters.HasMemo = null;
                        m_upDoc.Parameters.Memo = null;
                        m_upDoc.Parameters.MemoColor = null;
                        m_upDoc.Parameters.ConvertCategory1 = null;
                        m_upDoc.Parameters.ConvertCategory2 = null;
                        m_upDoc.Parameters.ConvertCategory3 = null;
                        m_upDoc.Parameters.ConvertTag = null;
                        m_upDoc.Parameters.ConvertAuthor = null;
                        m_upDoc.Parameters.ConvertComment = null;
                        m_upDoc.Parameters.ExtendedInfoState = ext.State;
                    }
                    // The Document update runs in both branches, after the child rows have been
                    // handled.
                    InternalExecuteParam(m_upDoc);
                }

                return result;
            }
            catch (DbException ex)
            {
                // Database errors are logged and reported as -1 instead of propagating. Exceptions
                // of other types are not caught here.
                s_logger.LogErrorException(ex);
                return -1;
            }
            finally
            {
                // The end log runs on every exit path, including the early return for null
                // parameters.
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// サムネイルを入れ替える
        /// </summary>
        /// <param name="ext">ファイル拡張情報クラス</param>
        private void ReplaceThumbnail(Param ext)
        {
            // DocumentId is set once here; the per-size overload below only changes Size and Data.
            m_repThum.Parameters.DocumentId = ext.DocumentId;

            // Each of the L, M and S thumbnails is written only when present, so a missing size
            // stays deleted from the earlier step.
            if (ext.ExtendedInfs.GetThumbnailL() != null)
            {
                ReplaceThumbnail('L', ext.ExtendedInfs.GetThumbnailL());
            }

            if (ext.ExtendedInfs.GetThumbnailM() != null)
            {
                ReplaceThumbnail('M', ext.ExtendedInfs.GetThumbnailM());
            }

            if (ext.ExtendedInfs.GetThumbnailS() != null)
            {
                ReplaceThumbnail('S', ext.ExtendedInfs.GetThumbnailS());
            }
        }

        /// <summary>
        /// サムネイルを入れ替える
        /// </summary>
        /// <param name="size">サイズ</param>
        /// <param name="data">サムネイルデータ</param>
        private void ReplaceThumbnail(char size, byte[] data)
        {
            // Size and Data overwrite the previous call's values on the shared parameter object
            // before the replace command executes.
            m_repThum.Parameters.Size = size;
            m_repThum.Parameters.Data = data;

            InternalExecuteParam(m_repThum);
        }

        /// <summary>
        /// パラメータDBパラメータコレクション作成
        /// </summary>
        protected override void CreateParameters()
        {
        }

        /// <summary>
        /// パラメータの値を設定
        /// </summary>
        /// <param name="dbParameters">DBパラメータコレクション</param>
        /// <param name="parameters">INSERTパラメータ</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
        }

        /// <summary>
        /// SQLコマンドテキストのプロパティ
        /// </summary>
        public override string CommandText
        {
            get
            {
                // Empty text, because all the work is done by the child commands in
                // ExecuteInnerTran.
                return "";
            }
        }

        /// <summary>
        /// DM-Convert拡張情報挿入パラメータ
        /// </summary>
        public class Param
        {
            /// <summary>
            /// DBに登録されているパス
            /// </summary>
            internal string Path { get; set; }

            /// <summary>
            /// DOCUMENT.DOCUMENT_ID
            /// </summary>
            internal long DocumentId { get; set; }

            /// <summary>
            /// DOCUMENT.HS_拡張子
            /// </summary>
            internal string FileExtension { get; set; }

            /// <summary>
            /// DOCUMENT.HS_作成日時
            /// </summary>
            internal long Created { get; set; }

            /// <summary>
            /// DOCUMENT.HS_更新日時
            /// </summary>
            internal long Modified { get; set; }

            /// <summary>
            /// DOCUMENT.HS_ファイルサイズ
            /// </summary>
            internal long FileSize { get; set; }

            /// <summary>
            /// DOCUMENT.HS_ファイル属性値
            /// </summary>
            internal int FileAttributes { get; set; }

            /// <summary>
            /// 拡張情報
            /// </summary>
            internal CDtExtendedInfo ExtendedInfs { get; set; }
        }
    }
}
