/*
 * Applies a rename of a file or folder to the database, starting from the entry stored for the old
 * path. A folder entry is renamed together with its descendants through m_flder. A file entry is
 * renamed through m_doc, or deleted through m_delete when its new path lies in an excluded folder.
 * When no entry exists for the old path, the new path goes to CDtWatcherCreated as a newly
 * appeared item. The document-rename and create paths then refresh the exclude state for NewPath.
 */
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// ファイル・フォルダの名称変更。
    /// </summary>
    public class CDtWatcherRenamed : AbstractDaoSql<CDtWatcherRenamed.Param, Int32>
    {
        #region Fields

        /// <summary>ロガー</summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        #endregion

        /// <summary>ファイル・フォルダのエントリを検索。</summary>
        private CDtWatcherSelect m_sel = new CDtWatcherSelect();

        /// <summary>フォルダエントリを変更。</summary>
        private CDtWatcherRenamedFolder m_flder = new CDtWatcherRenamedFolder();
        /// <summary>文書-ドキュメントエントリを変更。</summary>
        private CDtWatcherRenamedDoc m_doc = new CDtWatcherRenamedDoc();
        /// <summary>新規登録用ファイル・フォルダ一覧生成。</summary>
        private CDtWatcherCreated m_create = new CDtWatcherCreated();
        /// <summary>ファイル・フォルダのエントリを削除。</summary>
        private CDtWatcherDeleted m_delete = new CDtWatcherDeleted();

        ///--------------------------------------------------------------------
        /// <summary>
        /// コンストラクター。
        /// </summary>
        ///--------------------------------------------------------------------
        public CDtWatcherRenamed()
            : base(false)
        {
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// DAOコマンドの引数の(パラメータクラス)のインスタンス生成。
        /// </summary>
        /// <returns>パラメータクラスの新しいインスタンス。</returns>
        ///--------------------------------------------------------------------
        protected override CDtWatcherRenamed.Param NewParameters()
        {
            return new CDtWatcherRenamed.Param();
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// 名称変更されたファイル・フォルダを反映。
        /// </summary>
        /// <param name="con">DBAPIのコネクションオブジェクト。</param>
        /// <returns>更新件数。</returns>
        ///--------------------------------------------------------------------
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "DMS1.2.A-インスペクション対応")]
        protected internal override Int32 ExecuteInnerTran(DbConnection con)
        {
            // Paired with the end entry in the finally block, so both are written on every return
            // and on any exception.
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().Name,
                             "{0} - DbConnection : {1}",
                             GetType().Name,
                             (con != null) ? con.ConnectionString : "null");

            try
            {
                // OldPath is matched against the stored EncodedAbsLocation value below, so it must
                // already be in that stored form.
                String oldPath = Parameters.OldPath;
                String newPath = Parameters.NewPath;

                CDtWatcherSelect.OutParams selected = null;
                // The lookup's scope closes before any change command runs; only its OutParams
                // result is used afterwards.
                using (InternalConnectedCmd< CDtWatcherSelect.Param, CDtWatcherSelect.OutParams>(con, m_sel))
                {
                    m_sel.Parameters.EncodedAbsLocation = oldPath;
                    selected = InternalExecuteParam(m_sel);
                }

                // Every branch below assigns ret, so the final value always comes from an inner
                // command, possibly raised by one.
                Int32 ret = -1;

                //リネーム前のパスのデータが存在する場合。
                if (selected != null)
                {
                    //更新対象がフォルダの場合
                    if (selected.IsDirectory == true)
                    {
                        //フォルダ更新処理。
                        using (InternalConnectedCmd<CDtWatcherRenamedFolder.Param, Int32>(con, m_flder))
                        {
                            // The old and new full paths let m_flder rewrite the folder's own row
                            // and every row beneath it. For example, a new path C:\a\new gives the
                            // new name "new".
                            m_flder.Parameters.OldPath = oldPath;
                            m_flder.Parameters.NewPath = newPath;
                            m_flder.Parameters.NewName = Path.GetFileName(newPath);

                            // The folder branch ends here, without an exclude-state update.
                            ret = InternalExecuteParam(m_flder);
                        }
                    }
                    //更新対象がファイルの場合。
                    else
                    {
                        // The exclusion test receives NewPath, the renamed file's full path, as
                        // its folder argument.
                        if (checkIsInExcludeFolder(con, Parameters.NewPath, Parameters.RootPath))
                        {
                            // A file whose new path is excluded loses its entry: the old path is
                            // deleted rather than renamed.
                            m_delete.Parameters.Path = oldPath;

                            // The delete result becomes ret with no further step.
                            ret = InternalExecuteInnerCmd(con, m_delete);
                        }
                        else
                        {
                            //ドキュメント更新処理
                            using (InternalConnectedCmd<CDtWatcherRenamedDoc.Param, Int32>(con, m_doc))
                            {
                                // The row is located by the stored location and leaf name from the
                                // lookup rather than by the raw OldPath. For example, a new path
                                // C:\data\report.txt gives NewFileLeafName "report.txt" and
                                // NewName "report".
                                m_doc.Parameters.EncodedAbsLocation = selected.EncodedAbsLocation;
                                m_doc.Parameters.FileLeafName = selected.FileLeafName;
                                m_doc.Parameters.NewFileLeafName = Path.GetFileName(newPath);
                                m_doc.Parameters.NewName = Path.GetFileNameWithoutExtension(newPath);

                                ret = InternalExecuteParam(m_doc);
                            }
                            // Adds one only when an exclude-state update command was produced and
                            // run.
                            if (updateExcludeState(con) != -1)
                            {
                                ret++;
                            }
                        }
                    }
                }
                //リネーム前のパスのデータが存在しない場合は、新規登録扱い。
                else
                {
                    // An old path that was never recorded is handled as a creation.
                    // CDtWatcherCreated then checks the disk to decide between file and folder,
                    // and it returns -1 if the new path is excluded or missing.
                    m_create.Parameters.RootPath = Parameters.RootPath;
                    m_create.Parameters.Path = newPath;

                    ret = InternalExecuteInnerCmd(con, m_create);

                    // If the creation returned -1 and the exclude update ran, the result becomes
                    // 0.
                    if (updateExcludeState(con) != -1)
                    {
                        ret++;
                    }
                }
                
                return ret;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 変更フォルダの除外区分を更新。
        /// </summary>
        /// <param name="con">コネクション</param>
        /// <returns>更新件数（正常終了で1）</returns>
        private int updateExcludeState(DbConnection con)
        {
            // -1 is kept when the utility yields no command for NewPath.
            int ret = -1;
            CDtUpdateParentFolderCrawl daoCmd = null;

            //更新対象がない場合は更新不要
            try
            {
                daoCmd = CDtDAOCmdUtility.UpdateExcludeState(Parameters.NewPath, true);

                if (daoCmd != null)
                {
                    using (InternalConnectedCmd<CDtUpdateParentFolderCrawl.Param, int>(con, daoCmd))
                    {
                        ret = InternalExecuteParam(daoCmd);
                    }
                }
            }
            finally
            {
                if (daoCmd != null)
                {
                    // The command is created in this method and is disposed here on success or
                    // exception.
                    daoCmd.Dispose();
                }
            }
            return ret;
        }

        /// <summary>
        /// 除外フォルダに含まれるかどうか確認。
        /// </summary>
        /// <param name="con">DBコネクション。</param>
        /// <param name="i_folderPath">確認対象フォルダパス。</param>
        /// <param name="i_rootPath">収集元ルートパス。</param>
        /// <returns>除外対象：true　除外対象外：false</returns>
        private bool checkIsInExcludeFolder(DbConnection con, string i_folderPath, string i_rootPath)
        {
            bool result = false;

            // A null path or root returns false, which lets the rename go ahead instead of the
            // delete.
            if ((i_folderPath == null) || (i_rootPath == null))
            {
                return result;
            }

            // The paths reach the query only through this static call, since the instance below is
            // created without them, so this call must come first.
            CDtSelectFolderRowIdCaseExclude.CrearteQuery(i_folderPath, i_rootPath);

            using (var daoCheckFolder = new CDtSelectFolderRowIdCaseExclude())
            {
                using (InternalConnectedCmd<IList<Int64>>(con, daoCheckFolder))
                {
                    // Any row id in the list means excluded; a null or empty list means not
                    // excluded.
                    IList<Int64> findResult = InternalExecuteParam(daoCheckFolder);
                    if(findResult != null)
                    {
                        return (findResult.Count > 0);
                    }
                }
            }
            return result;
        }

        /// <summary>引数のネスト構造。</summary>
        public class Param
        {
            /// <summary>収集元ルートパス。</summary>
            public String RootPath
            {
                // Passed on to CDtWatcherCreated and to the exclusion test, where null means not
                // excluded.
                get;
                set;
            }

            #region AutoProperty: OldPath - Folderテーブルのカラム名Encoded_Abs_Location用に変換されたパス。
            /// <summary>
            /// OldPath
            /// </summary>
            public string OldPath
            {
                // Used to find the existing entry by its stored EncodedAbsLocation, and as the old
                // prefix for folder rows.
                get;
                set;
            }
            #endregion //AutoProperty

            /// <summary>Folderテーブルのカラム名Encoded_Abs_Location用に変換されたパス。</summary>
            public string NewPath
            {
                // Its last path segment supplies the new leaf and display names.
                get;
                set;
            }
        }
    }
}
