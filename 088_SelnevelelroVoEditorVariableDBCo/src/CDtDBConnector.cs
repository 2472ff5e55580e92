/*
 * Wraps one OLE DB connector chosen from the file extension and forwards the IDtDBConnector calls
 * to it. Open picks Excel or Text by extension and closes any file already open. It then keeps the
 * existing connector when the type is unchanged, or builds a new one when the type differs.
 * IsOpened, GetTableNames, GetDataTable and Close all delegate to the single m_OleDBConnector.
 * Without a connector, IsOpened returns false, GetTableNames returns an empty collection and
 * GetDataTable throws. Dispose closes and disposes the inner connector and clears the field, which
 * returns the object to that unopened state.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.DBConnector.OleDB;
namespace Selnevel.elroVo.Editor.Variable.DBConnector
{
    //========================================================================
    // 概要 : DBAccesser クラス
    //
    //------------------------------------------------------------------------
    public class CDtDBConnector : IDtDBConnector, IDisposable
    {
        // =============================================================================
        // Variables
        // =============================================================================
        private CDtOleDBConnector m_OleDBConnector = null;
        
        // =============================================================================
        // OutLine: Constructor
        //
        // Arguments: なし
        // Returns:   なし
        // =============================================================================
        //------------------------------------------------------------------------
        /// <summary>コンストラクタ</summary>
        //------------------------------------------------------------------------
        public CDtDBConnector()
        {
            // The constructor only logs. No connector exists until Open, so a new instance behaves
            // as unopened.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }

        //------------------------------------------------------------------------
        /// <summary>デストラクタ</summary>
        //------------------------------------------------------------------------
        ~CDtDBConnector()
        {
            // The finalizer only writes start and end log entries. The inner connector is released
            // only through Dispose, which also suppresses this finalizer.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }
        // =============================================================================
        // OutLine: DB種別取得
        //
        // Arguments: i_FilePath ファイルパス
        // Returns:   DB種別
        // =============================================================================
        private DtDBFileType GetDBFileType(string i_FilePath)
        {
            // Any extension not listed below leaves None. Open throws CDtExtensionException when
            // it has to create a connector for such a type.
            DtDBFileType retVal = DtDBFileType.None;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Path.GetExtension(null) returns null, which would fail at ToLowerInvariant, so
                // null and empty paths are rejected here first with the same argument exception
                // that Open uses.
                if (string.IsNullOrEmpty(i_FilePath))
                {
                    throw new CDtArgumentException("FilePath null", "VDB", MethodBase.GetCurrentMethod());
                }
                // 拡張子による判定（参考：[Workbook.FileFormat @ Excel 2007] http://msdn.microsoft.com/ja-jp/library/Microsoft.Office.Interop.Excel.XlFileFormat.aspx）
                switch (Path.GetExtension(i_FilePath).ToLowerInvariant())
                {
                    // Excel
                    case Common.CDtDefines.EXTENTION_EXCEL_XLS:
                    case Common.CDtDefines.EXTENTION_EXCEL_XLSX:
                    case Common.CDtDefines.EXTENTION_EXCEL_XLSB:
                    case Common.CDtDefines.EXTENTION_EXCEL_XLSM:
                        // All four Excel extensions map to one type, so moving from one Excel
                        // format to another keeps the same connector instance in Open.
                        retVal = DtDBFileType.Excel;
                        break;
                    // Text
                    case Common.CDtDefines.EXTENTION_TEXT_TXT:
                    case Common.CDtDefines.EXTENTION_TEXT_CSV:
                        retVal = DtDBFileType.Text;
                        break;
                }
                // The switch compares the lower-cased extension, leading dot included, with the
                // constants. A path without an extension gives None.
                return retVal;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal);
            }
        }

        // =============================================================================
        // OutLine: ファイルOPEN中判定
        //
        // Arguments: なし
        // Returns:   True:OPEN中 / False:OPEN中でない
        // =============================================================================
        public bool IsOpened()
        {
            bool retVal = false;
            
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);

                // Without a connector nothing can be open, so false is returned instead of
                // throwing.
                if (m_OleDBConnector != null)
                {
                    retVal = m_OleDBConnector.IsOpened();
                }

                return retVal;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal);
            }
        }

        // =============================================================================
        // Outline : DBファイルOPEN
        //
        // Arguments : i_FilePath ファイルパス
        // Returns: なし
        // =============================================================================
        public void Open(string i_FilePath)
        {
            try
            {
                CDtDefines.LogCommentPersonalInfo("i_FilePath:{0}", i_FilePath);
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (string.IsNullOrEmpty(i_FilePath))
                {
                    throw new CDtArgumentException("FilePath null", "VDB", MethodBase.GetCurrentMethod());
                }

                // The type is worked out before the current file is closed. An unknown extension
                // throws only further down, after Close has run, so the previously open file ends
                // up closed even though the new path is rejected.
                DtDBFileType fileType = GetDBFileType(i_FilePath);

                bool needCreateInstance = false;
                if (m_OleDBConnector != null)
                {
                    // すでにOPENしているDBファイルを閉じる
                    this.Close();
                    // When the type matches, the existing connector is reused for the new path.
                    // For example, two Text files in a row keep one instance, while a Text file
                    // after an Excel file replaces the Excel connector with a new Text one.
                    if (m_OleDBConnector.FileType == fileType)
                    {
                        // DB種類に変わりなし 
                        needCreateInstance = false;
                    }
                    else
                    {
                        // DB種類変わっているのでインスタンス再初期化（処理速度が気持ちそちらのほうがよいため
                        // こんなコードになってます
                        needCreateInstance = true;
                    }
                }
                else
                {
                    needCreateInstance = true;
                }


                if (needCreateInstance)
                {
                    // Only Excel and Text have connectors. A None type throws before any
                    // assignment, so m_OleDBConnector keeps its previous value.
                    switch (fileType)
                    {
                        // Excel
                        case DtDBFileType.Excel:
                            m_OleDBConnector = new CDtOleDBExcelConnector();
                            break;
                        // Text
                        case DtDBFileType.Text:
                            m_OleDBConnector = new CDtOleDBTextConnector();
                            break;
                        default:
                            throw new CDtExtensionException("VDB", MethodBase.GetCurrentMethod());
                    }
                }
                // NOTE: これじゃないとthisがローカル変数として使用されているという警告が出る
                var oleDBConnector = m_OleDBConnector;
                // The path goes to the inner connector's own Open, and any failure there reaches
                // the caller. Because m_OleDBConnector stays set, a later Open reuses or replaces
                // it as described above.
                oleDBConnector.Open(i_FilePath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        // =============================================================================
        // Outline : 全テーブル名取得
        //
        // Arguments : なし
        // Returns : 全テーブル名コレクション
        // =============================================================================
        public Collection<string> GetTableNames()
        {
            Collection<string> retTableNames = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // An unopened wrapper yields a new empty collection instead of null.
                if (m_OleDBConnector != null)
                {
                    retTableNames = m_OleDBConnector.GetTableNameCollection();
                }
                else
                {
                    retTableNames = new Collection<string>();
                }

                return retTableNames;
            }
            finally
            {
                CDtDefines.LogCommentPersonalInfo("retTableNames:{0}", retTableNames);
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        // =============================================================================
        // Outline : 指定したテーブルの内容をDataTableとして取得する
        //
        // Arguments : i_TableName テーブル名
        // Returns : DataTable
        // =============================================================================
        public DataTable GetDataTable(string i_TableName)
        {
            DataTable retDataTable = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Unlike IsOpened and GetTableNames, reading a table needs a connector. Calling it
                // before Open or after Dispose throws CDtInvalidOperationException.
                if (m_OleDBConnector == null)
                {
                    throw new CDtInvalidOperationException("Need Open", "VDB", MethodBase.GetCurrentMethod());
                }
                // Only the connector's existence is checked here. Whether a file is currently
                // open, for example after Close, is left to the inner connector.
                retDataTable = m_OleDBConnector.GetDataTable(i_TableName);
                return retDataTable;
            }
            finally
            {
                CDtDefines.LogCommentPersonalInfo("retDataTable:{0}", retDataTable);
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        // =============================================================================
        // Outline : DBファイルClose
        //
        // Arguments : なし
        // Returns : なし
        // =============================================================================
        public void Close()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Close keeps the connector instance so the next Open can reuse it; only Dispose
                // clears the field.
                if (m_OleDBConnector != null)
                {
                    m_OleDBConnector.Close();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Runs the disposing path and then suppresses the finalizer. A second call does nothing,
        /// because the first one leaves m_OleDBConnector null.
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                //Disposeメソッドを呼出す
                Dispose(true);
                //このインスタンスのファイナライズが、実行されないようする
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", disposing);

                // The inner connector is closed before it is disposed, and the field is then set
                // to null so every later call sees the unopened state. An exception from either
                // call is logged and not passed on.
                if (disposing && m_OleDBConnector != null)
                {
                    m_OleDBConnector.Close();
                    m_OleDBConnector.Dispose();
                    m_OleDBConnector = null;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
