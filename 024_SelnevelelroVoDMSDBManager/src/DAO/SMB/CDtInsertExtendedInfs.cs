/*
 * Rewrites one document's extended information by running child commands on the connection it is
 * given; it has no SQL of its own. ExecuteInnerTran first deletes the document's annotations and
 * thumbnails. Only when the state carries the ExtendedCompleted bits does it then insert the
 * annotation texts and replace the L, M and S thumbnails. Finally it updates the Document row's
 * annotation flag, page count and state. The child commands are fields reused on every run, and
 * the thumbnail command's parameter object is filled in stages across several calls.
 */
using System.Data.Common;

using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// [SMB]ドキュメントの拡張情報(アノテーション、サムネイル、ページ数)を登録する
    /// </summary>
    public class CDtInsertExtendedInfs : CDtDaoCommandNonQuery<CDtInsertExtendedInfs.Param>
    {
        #region メンバ変数
        /// <summary>
        /// ログ
        /// </summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// These child commands live as long as this instance and are reused on every run, so each
        /// field of their parameters must be assigned before every execution.
        /// </summary>
        private CDtDeleteAnnotation m_delAno = new CDtDeleteAnnotation();
        private CDtDeleteThumbnail m_delThum = new CDtDeleteThumbnail();
        private CDtInsertAnnotation m_insAno = new CDtInsertAnnotation();
        private CDtReplaceThumbnail m_repThum = new CDtReplaceThumbnail();
        private CDtUpdateDocExt m_upDoc = new CDtUpdateDocExt();
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtInsertExtendedInfs()
            : base(true)
        {
        }
        #endregion

        /// <summary>
        /// パラメータ
        /// </summary>
        protected override Param NewParameters()
        {
            // Each call gives a fresh Param; the caller must fill DocumentId and ExtendedInfs
            // before execution.
            return new Param();
        }

        /// <summary>
        /// 既存のアノテーションとサムネイルを削除し、拡張情報の取得が完了していればそれを登録して、
        /// Document の HasAnnotation / TotalPages / ExtendedInfoState を更新する。
        /// </summary>
        /// <param name="con">DBコネクション</param>
        /// <returns>0、DB例外のときは -1</returns>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().Name,
                        "{0} - DbConnection : {1}", GetType().Name, con != null ? con.DataSource : "null");
            try
            {
                Param param = Parameters;
                // With no Param the method returns 0 without running any child command.
                if (param == null)
                {
                    return 0;
                }

                // The deletes always run, so a state that is not completed leaves the document
                // with no annotations and no thumbnails.
                using (DisposableCommand da = InternalConnectedCmd(con, m_delAno))
                using (DisposableCommand dt = InternalConnectedCmd(con, m_delThum))
                {
                    m_delAno.Parameters = param.DocumentId;
                    InternalExecuteParam(m_delAno);
                    m_delThum.Parameters = param.DocumentId;
                    InternalExecuteParam(m_delThum);
                }

                CDtExtendedInfo ext = param.ExtendedInfs;
                // The test passes only when every bit of ExtendedCompleted is set in State, not
                // just some of them.
                bool completed = (ext.State & DtExtendedInfoState.ExtendedCompleted) == DtExtendedInfoState.ExtendedCompleted;
                using (DisposableCommand tupdoc = InternalConnectedCmd(con, m_upDoc))
                {
                    if (completed)
                    {
                        using (DisposableCommand tia = InternalConnectedCmd(con, m_insAno))
                        using (DisposableCommand tir = InternalConnectedCmd(con, m_repThum))
                        {
                            // A null or empty text array inserts no annotations; otherwise
                            // SetParameters receives the whole array at once.
                            string[] anos = ext.GetTexts();
                            if (anos != null && anos.Length > 0)
                            {
                                m_insAno.DocumentId = param.DocumentId;
                                m_insAno.SetParameters(anos);
                                InternalExecuteParam(m_insAno);
                            }

                            // DocumentId and the creation time are set once and shared by all
                            // three sizes; ReplaceThumbnail then changes only Size and Data before
                            // each run.
                            m_repThum.Parameters.DocumentId = param.DocumentId;
                            m_repThum.Parameters.Created = ext.ThumbnaiCreateTime;
                            ReplaceThumbnail('L', ext.GetThumbnailL());
                            ReplaceThumbnail('M', ext.GetThumbnailM());
                            ReplaceThumbnail('S', ext.GetThumbnailS());
                        }
                    }

                    m_upDoc.Parameters.DocumentId = param.DocumentId;
                    // When not completed, HasAnnotation and TotalPages are written as null while
                    // State is still written, so the row records the incomplete state.
                    m_upDoc.Parameters.HasAnnotation = completed ? ext.HasAnnotation : null;
                    m_upDoc.Parameters.TotalPages = completed ? ext.TotalPages : null;
                    m_upDoc.Parameters.ExtendedInfoState = ext.State;
                    InternalExecuteParam(m_upDoc);
                }
                return 0;
            }
            catch (DbException ex)
            {
                // Only DbException becomes -1; other exceptions propagate, and the finally block
                // logs the end in both cases.
                s_logger.LogErrorException(ex);
                return -1;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// サムネイルがあればそのサイズのサムネイルを登録する
        /// </summary>
        /// <param name="size">サイズ('L','M','S')</param>
        /// <param name="data">サムネイル</param>
        private void ReplaceThumbnail(char size, byte[] data)
        {
            // A missing size is skipped. Since the delete already removed every size, the document
            // ends up without that size.
            if (data == null)
            {
                return;
            }
            m_repThum.Parameters.Size = size;
            m_repThum.Parameters.Data = data;
            InternalExecuteParam(m_repThum);
        }

        /// <summary>
        /// このコマンド自身のパラメータは無い
        /// </summary>
        protected override void CreateParameters()
        {
        }

        /// <summary>
        /// このコマンド自身のパラメータは無い
        /// </summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
        }

        /// <summary>
        /// このコマンド自身のSQLは無く、子コマンドを実行する
        /// </summary>
        public override string CommandText
        {
            // Empty because ExecuteInnerTran runs the child commands instead; CreateParameters and
            // SetDbParameters are empty for the same reason.
            get { return ""; }
        }

        /// <summary>
        /// 拡張情報登録パラメータ
        /// </summary>
        public class Param
        {
            /// <summary>ドキュメントのパス</summary>
            internal string Path { get; set; }

            /// <summary>ドキュメントID</summary>
            internal long DocumentId { get; set; }

            /// <summary>作成日時</summary>
            internal long Created { get; set; }

            /// <summary>更新日時</summary>
            internal long Modified { get; set; }

            /// <summary>ファイルサイズ</summary>
            internal long FileSize { get; set; }

            /// <summary>ファイル属性</summary>
            internal int FileAttributes { get; set; }

            /// <summary>拡張情報</summary>
            internal CDtExtendedInfo ExtendedInfs { get; set; }
        }
    }
}
