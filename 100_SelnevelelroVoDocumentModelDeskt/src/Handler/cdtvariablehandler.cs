/*
 * Runs variable printing for one binder file. InitializeVariablePrintMode starts export on the
 * binder's variable manager, caches its field DataTable and turns known database failures into a
 * CDtOutputInitializeResult instead of an exception. FinalizeVariablePrintMode undoes this and
 * clears the table. GetVariableDataTable only works between those two calls. The
 * m_isInitializeExport flag is the state they share, so FinalizeExport is called only after
 * InitializeExport has returned. Other members check pages for variable fields, draw their
 * rectangles and bracket edits of the variable library.
 */
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    using CDtDefines = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.CDtDefines;
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Windows.Media;
    using Selnevel.elroVo.Binder;
    using Selnevel.elroVo.Binder.Preview;
    using Selnevel.elroVo.Binder.Prepress;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.PDFModel;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
    using Selnevel.elroVo.Editor.Variable.VariableLib;
    using Selnevel.iW.Common.Exception;
    using Selnevel.elroVo.Editor.Variable.Common.Exception;

    /// <summary>
    /// バリアブル印刷に関する処理
    /// </summary>
    internal class CDtVariableHandler
    {
        /// <summary>
        /// ログ用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtVariableHandler";

        /// <summary>
        /// バインダファイル処理クラス
        /// </summary>
        private CDtBinderFile m_binderFile = null;

        /// <summary>
        /// パラメータ無しのコンストラクタ
        /// </summary>
        private CDtVariableHandler()
        {
            // Being private, this constructor leaves m_binderFile null and cannot be used from
            // outside the class, so instances must be built from a binder file.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".CDtVariableHandler");

                m_binderFile = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".CDtVariableHandler");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderFile">バインダ処理クラス</param>
        internal CDtVariableHandler(CDtBinderFile i_binderFile)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".CDtVariableHandler");

                // The exception is logged before it is thrown, and the finally block still logs
                // the function end.
                if (i_binderFile == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_binderFile", "i_binderFileがnull.");
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw exception;
                }

                // Most instance methods dereference m_binderFile without checking it, so this null
                // check keeps them from failing later with a NullReferenceException.
                m_binderFile = i_binderFile;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".CDtVariableHandler");
            }
        }

        /// <summary>
        /// バリアブル印刷のフィールドデータを取得する
        /// </summary>
        public DataTable VariableDataTable
        {
            // InitializeVariablePrintMode sets this and FinalizeVariablePrintMode sets it back to
            // null; GetVariableDataTable treats null as not initialized.
            get;            
            private set;
        }

        /// <summary>
        /// バリアブル印刷用に初期化したかどうか
        /// </summary>
        private bool m_isInitializeExport = false;
        /// <summary>
        /// バリアブル印刷リソースを開放する
        /// </summary>
        internal void FinalizeVariablePrintMode()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".FinalizeVariablePrintMode");

                // FinalizeExport runs only if InitializeExport returned earlier; if
                // InitializeExport threw, the flag stayed false and nothing is finalized here.
                if (this.m_isInitializeExport)
                {
                    if (m_binderFile.VariableManager != null)
                    {
                        m_binderFile.VariableManager.FinalizeExport();
                    }
                    // A second call skips FinalizeExport and only sets the table to null again, so
                    // calling this twice is harmless.
                    this.m_isInitializeExport = false;
                }

                // バリアブルDataTableをnullで初期化
                VariableDataTable = null;
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown unchanged, and the function end is still logged.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".FinalizeVariablePrintMode");
            }
        }

        /// <summary>
        /// バリアブル印刷リソースを初期化する。
        /// </summary>
        /// <returns>初期化結果</returns>
        internal CDtOutputInitializeResult InitializeVariablePrintMode()
        {
            // On an unexpected exception this is still null when the finally block logs it, and
            // the method rethrows instead of returning.
            CDtOutputInitializeResult result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InitializeVariablePrintMode");

                // バリアブルマネージャ
                m_binderFile.GetVariableManagerInstance().InitializeExport();

                // The flag is set before the table is read, so if the table is empty or reading it
                // fails, a later finalize still calls FinalizeExport.
                this.m_isInitializeExport = true;

                this.VariableDataTable = m_binderFile.VariableManager.GetVariableDataTable();

                // An empty table counts as a table error. The exception thrown here is caught by
                // the CDtTableErrorException handler below, so the caller gets
                // VariableDBTableError and the DB path. The empty table stays cached.
                if (this.VariableDataTable.Rows.Count == 0)
                {
                    throw new CDtTableErrorException(m_binderFile.VariableManager.GetDBFilePath(), this.VariableDataTable.TableName, "MBL", System.Reflection.MethodBase.GetCurrentMethod());
                }
                result = new CDtOutputInitializeResult("MBL", DtOutputInitializeResult.Success, m_binderFile.VariableManager.GetDBFilePath());
            }
            catch (CDtAlreadyOpenAnotherProcessException aoape)
            {
                CDtDefines.LOGGER.LogErrorException(aoape);
                // Each known failure maps to its own DtOutputInitializeResult code, always tagged
                // "MBL"; this one and the next two take the file path from the exception.
                result = new CDtOutputInitializeResult("MBL", DtOutputInitializeResult.VariableDBAlreadyOpenAnotherProcess, aoape.FilePath);
            }
            catch (CDtTableErrorException tee)
            {
                CDtDefines.LOGGER.LogErrorException(tee);
                result = new CDtOutputInitializeResult("MBL", DtOutputInitializeResult.VariableDBTableError, tee.FilePath);
            }
            catch (CDtFileNotFoundException fnfe)
            {
                CDtDefines.LOGGER.LogErrorException(fnfe);
                result = new CDtOutputInitializeResult("MBL", DtOutputInitializeResult.VariableDBFileNotFound, fnfe.FilePath);
            }
            catch (CDtTableNotFoundException tnfe)
            {
                CDtDefines.LOGGER.LogErrorException(tnfe);
                // For a missing table or a missing Access database engine, the path comes from the
                // manager and not from the exception.
                result = new CDtOutputInitializeResult("MBL", DtOutputInitializeResult.VariableDBTableNotFound, m_binderFile.GetVariableManagerInstance().GetDBFilePath());
            }
            catch (CDtAccessDBEngineNotFoundException adbenfe)
            {
                CDtDefines.LOGGER.LogErrorException(adbenfe);
                result = new CDtOutputInitializeResult("MBL", DtOutputInitializeResult.AccessDBEngineNotFound, m_binderFile.GetVariableManagerInstance().GetDBFilePath());
            }
            catch (Exception ex)
            {
                // Any other exception is logged and propagates, so callers get either a result
                // object or this exception.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InitializeVariablePrintMode", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// バリアブル印刷フィールドのコピー
        /// </summary>
        public DataTable GetVariableDataTable()
        {
            // Null means initialization never set the table or finalization has cleared it.
            if (VariableDataTable == null)
            {
                throw new InvalidOperationException("バリアブル印刷について未初期化状態です");
            }

            // DataTable.Copy returns a new table with the same structure and rows, so callers can
            // change it without touching the cached table.
            return VariableDataTable.Copy();

        }

        /// <summary>
        /// バリアブル印刷DBファイルの存在の有無
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>Result</returns>
        internal static bool HasVariableDBFeild(string i_filePath)
        {
            // This static overload needs no instance; it checks a file path and forwards the
            // question to CDtBinderFile.
            return CDtBinderFile.HasVariableDBFeild(i_filePath);
        }

        /// <summary>
        /// ページにバリアブル印刷フィールドが存在するかどうか
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>Result</returns>
        internal bool HasVariableDBFeild(int i_pageIndex)
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".HasVariableDBFeild", "Argument1 = {0}", i_pageIndex);

                // The cast assumes EditDocument is a CDtDocumentCompositionEditor; any other type
                // throws InvalidCastException.
                int totalPageCount = ((CDtDocumentCompositionEditor)m_binderFile.EditDocument).GetTotalPageCount();
                // Valid indices run from 0 to the page count minus one; with 3 pages, index 3
                // throws.
                if (i_pageIndex < 0 || i_pageIndex >= totalPageCount)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                // The result is true when the page has at least one variable field ID. There is no
                // catch here, so exceptions propagate without an error log entry.
                result = m_binderFile.EditDocument.GetVariableFieldIDList(i_pageIndex).Count > 0;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".HasVariableDBFeild", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// バリアブル印刷矩形画像の生成
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_zoom">倍率</param>
        /// <param name="i_width">画像の横幅</param>
        /// <param name="i_height">画像の縦幅</param>
        /// <returns>Result</returns>
        public ImageSource CreateVariableRectangleImage(
            int i_pageIndex,
            double i_zoom,
            double i_width,
            double i_height)
        {
            ImageSource result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateVariableRectangleImage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageIndex, i_zoom, i_width, i_height);

                // A negative page index is rejected here.
                if (i_pageIndex < 0)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                // The zoom must be strictly positive; 0 throws.
                if (i_zoom <= 0)
                {
                    throw new ArgumentOutOfRangeException("i_zoom");
                }

                // With no binder file the method returns null and draws nothing.
                if (m_binderFile != null)
                {
                    Collection<String> fieldIDList = null;
                    // The page's field ID list is wrapped in a Collection<String>, which is the
                    // form the drawer takes.
                    fieldIDList = new Collection<String>(m_binderFile.EditDocument.GetVariableFieldIDList(i_pageIndex));
                    result = CDtImageDrawer.CreateVariableRectangleImage(m_binderFile.GetVariableManagerInstance(), i_pageIndex, i_zoom, i_width, i_height, fieldIDList);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateVariableRectangleImage", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// This fetches the variable library through the manager and prepares it for editing.
        /// EndEditVariableLibrary should follow when editing is done.
        /// </summary>
        internal CDtVariableLib PrepareEditVariableLibrary()
        {
            CDtVariableLib lib = m_binderFile.GetVariableManagerInstance().GetVariableLib();
            lib.PrepareEditVariableLibrary();
            return lib;
        }

        internal void EndEditVariableLibrary()
        {
            // Ending is skipped when no manager exists, while PrepareEditVariableLibrary obtains
            // one through GetVariableManagerInstance.
            if(m_binderFile.VariableManager != null)
            {
                m_binderFile.VariableManager.GetVariableLib().EndEditVariableLibrary();
            }
        }
    }

}
