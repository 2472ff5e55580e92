/*
 * Reads a fax address book from a database file whose tables are treated as sheets, and turns each
 * row into fax address records. GetInstance hands out one shared instance, and DBFileRead is the
 * entry point. DBFileRead opens the file through fileOpen, lists tables with getTableNames and
 * loads one or more tables into m_dataTable. It then calls setAddressBook, which checks column
 * types, rewrites date/time columns as text and adds up to two ISDN records and one IP-FAX record
 * per row to m_faxAddressBook. Records that fail validation are skipped and flagged in
 * m_DBFileRecordErrorFlg, which callers read after the call together with DBFileReadResult and
 * SelectSheetName.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.DBConnector;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{    
    /// <summary>
    /// DBファイル管理クラスです。
    /// </summary>
    internal class CDtFaxDBFileManager
        : IDisposable
    {

        #region "定数"

        /// <summary>
        /// Every row is read by position through ItemArray, never by header name, so a sheet's
        /// columns must follow this order for the fields to land in the right properties.
        /// </summary>
        private const int TABLE_COLUMN_INDEX_SENDTONAME         = 0;                    //テーブルの区分名インデックス値
        private const int TABLE_COLUMN_INDEX_COMPANYNAME        = 1;                    //テーブルの第1会社名インデックス値
        private const int TABLE_COLUMN_INDEX_DEPARTMENTNAME     = 2;                    //テーブルの第1部署名インデックス値
        private const int TABLE_COLUMN_INDEX_FAXNUMBER1         = 3;                    //テーブルのFAX番号1インデックス値
        private const int TABLE_COLUMN_INDEX_FAXNUMBER2         = 4;                    //テーブルのFAX番号2インデックス値
        private const int TABLE_COLUMN_INDEX_IPFAXMODE          = 5;                    //テーブルのIP-FAXモードインデックス値
        private const int TABLE_COLUMN_INDEX_IPFAXDIALTYPE      = 6;                    //テーブルのIP-FAXダイアルタイプインデックス値
        private const int TABLE_COLUMN_INDEX_IPFAXNUMBER        = 7;                    //テーブルのIP-FAX番号インデックス値

        /// <summary>
        /// Column counts that switch features on: fewer than 4 columns rejects a table, 5 or more
        /// enables the second fax number, and 8 or more enables IP-FAX. For example, a 6-column
        /// sheet yields fax 1 and fax 2 records but never an IP-FAX record, since 6 &lt; 8.
        /// </summary>
        private const int TABLE_COLUMN_MINIMUM                  = 4;                    //テーブルのカラム数(FAX番号1まで)
        private const int TABLE_COLUMN_MINIMUM_NUM2             = 5;                    //テーブルのカラム数(FAX番号2まで)
        private const int TABLE_COLUMN_MINIMUM_IPFAXNUM         = 8;                    //テーブルのカラム数(IP-FAX番号まで)

        /// <summary>
        /// Inclusive ranges enforced in setIPFaxData: mode 1 to 4 and dial type 0 to 1. A value
        /// outside them, or one that does not parse, sets the no-number error bit instead of adding
        /// a record.
        /// </summary>
        private const int IPFAXMODE_MIN_NUM                     = 1;                    //IP-FAXモード最小値
        private const int IPFAXMODE_MAX_NUM                     = 4;                    //IP-FAXモード最大値
        private const int IPFAXDIALTYPE_MIN_NUM                 = 0;                    //IP-FAXダイアルタイプ最小値
        private const int IPFAXDIALTYPE_MAX_NUM                 = 1;                    //IP-FAXダイアルタイプ最大値

        /// <summary>
        /// These bits are OR-ed into m_DBFileRecordErrorFlg and never stop the read. If one row has
        /// a non-ASCII number and another has an over-long name, the flag ends as 0x3.
        /// </summary>
        internal const int RECORD_ERROR_BIT_NOFAXNUMBER         = 0x00000001;           //FAX番号の値なしエラービット

        internal const int RECORD_ERROR_BIT_PARAMTOOLONG        = 0x00000002;           //パラメータ長値エラービット

        #endregion

        #region "メンバ変数"

        /// <summary>
        /// Created on the first GetInstance call and reused afterwards, so every field below
        /// carries over from one read to the next unless DBFileRead resets it.
        /// </summary>
        private static CDtFaxDBFileManager m_faxDBFileManager;                          //DBファイル管理クラスインスタンス

        /// <summary>
        /// Replaced with a new, empty book at the start of each DBFileRead and set to null when a
        /// read fails with a generic exception.
        /// </summary>
        private CDtFaxAddressBook m_faxAddressBook;                                     //FAXアドレス帳インスタンス

        /// <summary>
        /// The table setAddressBook reads from, so it must be assigned just before each call.
        /// adjustDateTime may swap it for a converted copy and dispose the one loaded.
        /// </summary>
        private DataTable m_dataTable;                                                  //テーブル結果格納用のDataTable

        /// <summary>
        /// Created by the constructor or lazily by fileOpen, according to m_architecture. Dispose
        /// closes it and sets it to null, and the next fileOpen builds a fresh one.
        /// </summary>
        private IDtDBConnector m_dBConnector;                                           //DB接続用のDtDBConnector(Fax)
        /// <summary>
        /// Resolved once in the constructor. fileOpen narrows NormalOrWow64 to whichever connector
        /// actually opened the file, so later reads skip the trial.
        /// </summary>
        private DtDBArchitecture m_architecture = DtDBArchitecture.None;                //OSアーキテクチャ

        private bool m_disposed = false;                                                //このインスタンスがDisposeされているか

        /// <summary>
        /// Reset to 0 when DBFileRead reaches the single-table or multi-table branch, then only
        /// ever gains bits for the rest of that read, across all sheets read.
        /// </summary>
        private int m_DBFileRecordErrorFlg = 0;                                         //DBファイルのレコードエラーフラグ

        /// <summary>
        /// Set to None at the start of each read, Cancel when the sheet dialog is dismissed and
        /// Success on normal completion. It stays None when the read ends in an exception.
        /// </summary>
        private CDtFaxResultData.DtResultType m_dbFileReadResult = CDtFaxResultData.DtResultType.None;                  //DBファイルリード結果

        /// <summary>
        /// Empty after a single-table read, the only valid sheet when exactly one qualifies, and
        /// otherwise the name chosen or passed in, which can be combo item 0 for all sheets.
        /// </summary>
        private string m_selectSheetName;
        #endregion

        #region "プロパティ"
        
        /// <summary>
        /// このシステムで使用するアドレス帳の形式(FT or iW)
        /// </summary>
        internal FaxAddressBookType FaxAddressBookType { get; set; }

        /// <summary>
        /// アドレス帳のレコードエラーフラグ
        /// この値をRead後にチェックして適切なエラーメッセージを出す
        /// </summary>
        internal int DBFileRecordErrorFlg
        {
            get 
            { 
                return m_DBFileRecordErrorFlg; 
            }
        }

        internal CDtFaxResultData.DtResultType DBFileReadResult
        {
            get
            {
                return m_dbFileReadResult;
            }
        }

        /// <summary>
        /// Passing this value back as i_selectSheetName on a later read lets DBFileRead take the
        /// same choice without the user picking again, provided the name is still among the valid
        /// sheets.
        /// </summary>
        internal string SelectSheetName
        {
            get
            {
                return m_selectSheetName;
            }
        }

        #endregion

        #region "メソッド"

        /// <summary>
        /// プライベートコンストラクタ<br />
        /// 当コンストラクタはプライベートスコープです。<br />
        /// インスタンス作成はGetInstanceを使用して下さい
        /// </summary>
        private CDtFaxDBFileManager()
        {
            // The field initializer leaves this at None, so the architecture lookup runs once per
            // instance, which for the singleton means once per process.
            if (m_architecture == DtDBArchitecture.None)
            {
                m_architecture = CDtDBAccessEnvironment.GetArchitectureCanDBAccess();
            }

            if (m_dBConnector != null)
            {
                m_dBConnector.Dispose();
                m_dBConnector = null;
            }
            // For NormalOrWow64, and for any other value, no connector is built here. fileOpen
            // then creates one at open time, trying the Wow64 connector first.
            switch (m_architecture)
            {
                case DtDBArchitecture.Normal:
                    m_dBConnector = new CDtDBConnector();
                    break;
                case DtDBArchitecture.Wow64:
                    m_dBConnector = new CDtDBConnectorForWow64();
                    break;
                default:
                    break;
            }

            m_DBFileRecordErrorFlg = 0;
        }

        /// <summary>
        /// Passing false skips the connector and table cleanup and only marks the instance
        /// disposed; releasing them requires an explicit Dispose().
        /// </summary>
        ~CDtFaxDBFileManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// インスタンス取得メソッド
        /// </summary>
        /// <returns>アドレス帳管理クラスのシングルトンインスタンス</returns>
        public static CDtFaxDBFileManager GetInstance()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
                // Later calls get the same object even after Dispose, which remains usable because
                // fileOpen recreates the connector and clears m_disposed.
                if (CDtFaxDBFileManager.m_faxDBFileManager == null)
                {
                    CDtFaxDBFileManager.m_faxDBFileManager = new CDtFaxDBFileManager();
                }

                return CDtFaxDBFileManager.m_faxDBFileManager;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DBファイルリードメソッド
        /// </summary>
        /// <param name="i_dbFilePath">DBファイルのパスを指定します。</param>
        /// <returns>このクラスのインスタンスが持つFAX宛先情報</returns>
        internal CDtFaxAddressBook DBFileRead(string i_dbFilePath, Window i_ownerWindow)
        {
            // An empty sheet name means that a file with several valid sheets always goes to the
            // selection dialog.
            return DBFileRead(i_dbFilePath, string.Empty, i_ownerWindow);
        }

        internal CDtFaxAddressBook DBFileRead(string i_dbFilePath, string i_selectSheetName, Window i_ownerWindow)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
                // The new book takes FaxAddressBookType, so that property must be set before
                // reading. Clearing the sheet name and result keeps values from an earlier read
                // from leaking into this one.
                m_faxAddressBook = new CDtFaxAddressBook(FaxAddressBookType);
                m_selectSheetName = string.Empty;
                m_dbFileReadResult = CDtFaxResultData.DtResultType.None;

                // The existence check runs before opening so the message can name the missing
                // path. It also rejects null or empty paths before fileOpen sees them.
                if (!File.Exists(i_dbFilePath))
                {
                    string errorCodes = CDtFaxSendSetException.UFX20001;
                    throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0091", i_dbFilePath, errorCodes), errorCodes);
                }
                fileOpen(i_dbFilePath);
                // If fileOpen left no connector, which happens when the architecture matched no
                // case, this comes back empty and the no-table error below follows.
                Collection<string> tableNames = getTableNames();

                // テーブルが何もない？
                if (tableNames.Count == 0)
                {
                    string errorCode = CDtFaxSendSetException.UFX02002;
                    throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0040", errorCode), errorCode);
                }

                // テーブルがひとつだけ
                if (tableNames.Count == 1)
                {
                    // データを読み込み、データテーブルをセット
                    m_dataTable = m_dBConnector.GetDataTable(tableNames[0]);
                    // Only the column count is checked here. The type check happens inside
                    // setAddressBook, where a wrong type raises UFX20021. A table with columns but
                    // no rows succeeds with an empty book.
                    if (m_dataTable.Columns.Count < TABLE_COLUMN_MINIMUM)
                    {
                        string errorCode = CDtFaxSendSetException.UFX02003;
                        throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0129", errorCode), errorCode);
                    }
                    m_DBFileRecordErrorFlg = 0;
                    if (m_dataTable.Rows.Count > 0) setAddressBook();
                }
                // テーブルがふたつ以上
                else if (tableNames.Count > 1)
                {
                    // With several tables, each one is loaded and kept only if it has at least 4
                    // columns, at least one row and string-typed number columns. The others are
                    // dropped without any error bit. For example, sheets A (3 columns), B (valid)
                    // and C (valid but empty) leave only B, which is read without a dialog.
                    m_DBFileRecordErrorFlg = 0;
                    Collection<string> rightSheets = new Collection<string>();
                    foreach (string tableName in tableNames)
                    {
                        DataTable sheetTable = m_dBConnector.GetDataTable(tableName);
                        if (sheetTable.Columns.Count >= TABLE_COLUMN_MINIMUM && sheetTable.Rows.Count != 0 && checkAddressBookSheetFormat(sheetTable) == -1)
                        {
                            rightSheets.Add(tableName);
                        }
                    }
                    if (rightSheets.Count == 0)
                    {
                        string errorCode = CDtFaxSendSetException.UFX02004;
                        throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0129", errorCode), errorCode);
                    }
                    if (rightSheets.Count == 1)
                    {
                        // The table examined in the loop was not kept, so the one valid sheet is
                        // loaded again here.
                        m_dataTable = m_dBConnector.GetDataTable(rightSheets[0]);
                        setAddressBook();
                        m_selectSheetName = rightSheets[0];
                    }
                    else
                    {
                        // Sheet names are appended after any items the dialog already holds. Item
                        // 0 is compared against the chosen name below and read as the all-sheets
                        // choice.
                        CDtFaxAddressBookSelectSheetDialog ownWindow = new CDtFaxAddressBookSelectSheetDialog(i_ownerWindow);
                        foreach (string sheetName in rightSheets)
                        {
                            ownWindow.m_sheetComboBox.Items.Add(sheetName);
                        }
                        m_selectSheetName = string.Empty;
                        // A non-blank name from the caller is accepted only if it is still a valid
                        // sheet or equals item 0. Otherwise the selection stays blank, which leads
                        // to the dialog.
                        if (!string.IsNullOrWhiteSpace(i_selectSheetName))
                        {
                            if (rightSheets.Contains(i_selectSheetName)
                                || ownWindow.m_sheetComboBox.Items[0].ToString().Equals(i_selectSheetName))
                            {
                                m_selectSheetName = i_selectSheetName;
                                ownWindow.DialogResult = true;
                            }
                            else
                            {
                                m_selectSheetName = string.Empty;
                            }
                        }
                        // The dialog opens only when no name was taken over. Its combo selection
                        // becomes the sheet name only when it closes with DialogResult true; any
                        // other close leaves the name blank, which is read as a cancel.
                        if (string.IsNullOrWhiteSpace(m_selectSheetName))
                        {
                            ownWindow.ShowDialog();
                            if (ownWindow.DialogResult == true)
                            {
                                m_selectSheetName = ownWindow.m_sheetComboBox.SelectionBoxItem.ToString();
                            }
                        }
                        else
                        {
                            // A name was taken over, so the dialog that was never shown is closed.
                            ownWindow.Close();
                        }

                        // 「すべてのシート」を選択したとき
                        if (!string.IsNullOrWhiteSpace(m_selectSheetName))
                        {
                            // For all sheets, every valid sheet is loaded in list order and
                            // appended to the same book, with error bits adding up across sheets.
                            // m_dataTable is left holding the last sheet.
                            if (ownWindow.m_sheetComboBox.Items[0].ToString().Equals(m_selectSheetName))
                            {
                                foreach (string sheetName in rightSheets)
                                {
                                    m_dataTable = m_dBConnector.GetDataTable(sheetName);                                
                                    setAddressBook();
                                }
                            }
                            else
                            {
                                m_dataTable = m_dBConnector.GetDataTable(m_selectSheetName);
                                setAddressBook();
                            }
                        }

                        // ダイアログがキャンセルされたとき。処理をキャンセルする。
                        else
                        {
                            // The book returned here is the empty one created at the start. The
                            // Cancel result lets callers tell a dismissed dialog apart from a file
                            // that read successfully with no usable rows.
                            m_dbFileReadResult = CDtFaxResultData.DtResultType.Cancel;
                            return m_faxAddressBook;
                        }
                    }
                }

                // Also reached by a single table with zero rows, which returns an empty book
                // marked Success.
                m_dbFileReadResult = CDtFaxResultData.DtResultType.Success;
                return m_faxAddressBook;
            }
            catch (CDtAlreadyOpenAnotherProcessException ex)
            {
                // Another process holding the file maps to UFX20031. Unlike the generic catch,
                // this path does not null the book.
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtFaxSendSetException.UFX20031;
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0171", errorCode), errorCode);
            }
            catch (Exception ex)
            {
                // The partial book is discarded. A CDtFaxSendSetException keeps its original code
                // by being rethrown unchanged, and any other failure becomes UFX02005.
                m_faxAddressBook = null;
                if (ex is CDtFaxSendSetException) throw;        // メッセージボックス表示済みなので再スローのみ

                // FAXアドレス帳ファイルの読込取得失敗
                string errorCodes = CDtFaxSendSetException.UFX02005;
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0040", errorCodes), errorCodes);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        /// <param name="disposing">Disposeメソッドが使用されているかどうか。</param>
        private void Dispose(bool disposing)
        {
            // Repeat calls are no-ops once the flag is set.
            if (m_disposed) return;

            // Only an explicit Dispose releases the connector and table. The finalizer path skips
            // straight to setting the flag.
            if (disposing)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                    if (m_dBConnector != null)
                    {
                        // The connector is closed before it is disposed and then set to null, so
                        // fileOpen treats the next read as needing a new connector.
                        m_dBConnector.Close();
                        m_dBConnector.Dispose();
                        m_dBConnector = null;
                    }

                    if (m_dataTable != null)
                    {
                        m_dataTable.Clear();
                        m_dataTable.Dispose();
                        m_dataTable = null;
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogComment(65535u, "UnexpectedException:" + ex.ToString());

                    // 発行元が他のねじに関与するためエラーダイアログの出力は行わない。
                    // Disposeの途中であったとしてもDisposeが完了しないと他のねじが処理を
                    // 完了出来ないため処理は継続する。
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
                }
            }

            // Set even when cleanup threw and was logged above. fileOpen clears it again when it
            // builds a new connector.
            m_disposed = true;
        }

        /// <summary>
        /// FAX宛先ファイル OPEN
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        private void fileOpen(string i_filePath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                // DBFileRead's existence check normally rejects null or empty paths first; this
                // guards direct use of fileOpen.
                if (string.IsNullOrEmpty(i_filePath))
                {
                    string errorCodes = CDtFaxSendSetException.UFX20011;
                    throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0040", errorCodes), errorCodes);
                }

                // Having no connector means first use or a use after Dispose, so the instance is
                // marked live again before a connector is built.
                if (m_dBConnector == null)
                {
                    m_disposed = false;
                    switch (m_architecture)
                    {
                        case DtDBArchitecture.Normal:
                            m_dBConnector = new CDtDBConnector();
                            m_dBConnector.Open(i_filePath);
                            break;
                        case DtDBArchitecture.Wow64:
                            m_dBConnector = new CDtDBConnectorForWow64();
                            m_dBConnector.Open(i_filePath);
                            break;
                        // The Wow64 connector is tried first, and any exception falls back to the
                        // normal one. The winner is stored in m_architecture so later opens go
                        // straight to it. If the fallback also fails, its exception goes up to
                        // DBFileRead.
                        case DtDBArchitecture.NormalOrWow64:
                            // 2 times Try to switch x64/x86
                            try
                            {
                                m_dBConnector = new CDtDBConnectorForWow64();
                                m_dBConnector.Open(i_filePath);
                                m_architecture = DtDBArchitecture.Wow64;
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogComment(65535u, "DBConnectorWow64 failed:" + ex.ToString());
                                if (m_dBConnector != null)
                                {
                                    m_dBConnector.Dispose();
                                    m_dBConnector = null;
                                }
                                m_dBConnector = new CDtDBConnector();
                                m_dBConnector.Open(i_filePath);
                                m_architecture = DtDBArchitecture.Normal;
                            }
                            break;
                    }
                }
                else
                {
                    // An existing connector is reopened on the new path, and the table from the
                    // previous read is released.
                    m_dBConnector.Open(i_filePath);
                    if (m_dataTable != null)
                    {
                        m_dataTable.Clear();
                        m_dataTable.Dispose();
                        m_dataTable = null;
                    }
                }
            }
            catch (CDtAccessDBEngineNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string errorCodes = CDtFaxSendSetException.UFX20012;
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0131", errorCodes), errorCodes);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// データテーブルの名前を取得します。
        /// </summary>
        /// <returns>テーブルの名前を文字列配列で返します。</returns>
        private Collection<string> getTableNames()
        {
            Collection<string> retTableNames = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                // A missing connector yields an empty list rather than null, which DBFileRead
                // reports as a file with no tables.
                if (m_dBConnector != null)
                {
                    retTableNames = m_dBConnector.GetTableNames();
                }
                else
                {
                    retTableNames = new Collection<string>();
                }

                return retTableNames;
            }
            finally
            {
                // Logged in finally, so a failed GetTableNames call logs the initial null.
                CDtDefines.Logger.LogComment(1u, "retTableNames:{0}", retTableNames);
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// FAX宛先ファイルの列に従って列情報を保持します。
        /// </summary>
        private void setAddressBook()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
                CDtFaxAddress faxAddress = null;

                // 列の型チェック
                int errorIndex = checkAddressBookSheetFormat(m_dataTable);
                if (errorIndex != -1)
                {
                    CDtDefines.Logger.LogComment(65535u, "Error: {0} is wrong type.", m_dataTable.Columns[errorIndex].ColumnName);
                    string errorCode = CDtFaxSendSetException.UFX20021;
                    throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0122", m_dataTable.Columns[errorIndex].ColumnName, errorCode), errorCode);
                }

                // 日付/時刻表記の場合は文字列型に変換する
                m_dataTable = adjustDateTime(m_dataTable);

                foreach (DataRow row in m_dataTable.Rows)
                {
                    // A row is flagged and skipped only when the table has 8 or more columns, both
                    // ISDN numbers are empty and at least one IP field is empty. In a 4 to 7
                    // column table, a row with no numbers sets no bit and simply produces no
                    // record. With 8 columns, fax 1 and fax 2 empty, mode "2" and a blank dial
                    // type, the row is flagged.
                    if (String.IsNullOrEmpty(row.ItemArray[TABLE_COLUMN_INDEX_FAXNUMBER1].ToString())
                        && m_dataTable.Columns.Count >= TABLE_COLUMN_MINIMUM_NUM2
                        && String.IsNullOrEmpty(row.ItemArray[TABLE_COLUMN_INDEX_FAXNUMBER2].ToString())
                        && m_dataTable.Columns.Count >= TABLE_COLUMN_MINIMUM_IPFAXNUM)
                    {
                        if (String.IsNullOrEmpty(row.ItemArray[TABLE_COLUMN_INDEX_IPFAXMODE].ToString())
                            || String.IsNullOrEmpty(row.ItemArray[TABLE_COLUMN_INDEX_IPFAXDIALTYPE].ToString())
                            || String.IsNullOrEmpty(row.ItemArray[TABLE_COLUMN_INDEX_IPFAXNUMBER].ToString()))
                        {
                            m_DBFileRecordErrorFlg |= RECORD_ERROR_BIT_NOFAXNUMBER;
                            continue;
                        }
                    }

                    // FAX番号1(ISDN)
                    if (!String.IsNullOrEmpty(row.ItemArray[TABLE_COLUMN_INDEX_FAXNUMBER1].ToString()))
                    {
                        faxAddress = new CDtFaxAddress();
                        faxAddress.FaxSendToName = row.ItemArray[TABLE_COLUMN_INDEX_SENDTONAME].ToString();
                        faxAddress.FaxNumber = row.ItemArray[TABLE_COLUMN_INDEX_FAXNUMBER1].ToString();
                        faxAddress.CompanyName = row.ItemArray[TABLE_COLUMN_INDEX_COMPANYNAME].ToString();
                        faxAddress.DepartmentName = row.ItemArray[TABLE_COLUMN_INDEX_DEPARTMENTNAME].ToString();
                        faxAddress.CommunicationMode = 0;
                        faxAddress.DialNumberType = 0;
                        if (!CDtFaxSendDialogCommon.IsValueOfAscII(faxAddress.FaxNumber))
                        {
                            m_DBFileRecordErrorFlg |= RECORD_ERROR_BIT_NOFAXNUMBER;
                        }
                        else if (isByteCountRight(faxAddress) == false)
                        {
                            m_DBFileRecordErrorFlg |= RECORD_ERROR_BIT_PARAMTOOLONG;
                        }
                        else
                        {
                            m_faxAddressBook.AddFaxAddressRecord(faxAddress);
                        }
                    }

                    // FAX番号2(ISDN)
                    if (m_dataTable.Columns.Count >= TABLE_COLUMN_MINIMUM_NUM2 && !String.IsNullOrEmpty(row.ItemArray[TABLE_COLUMN_INDEX_FAXNUMBER2].ToString()))
                    {
                        CDtFaxAddress faxAddress2 = new CDtFaxAddress();
                        faxAddress2.FaxSendToName = row.ItemArray[TABLE_COLUMN_INDEX_SENDTONAME].ToString();
                        faxAddress2.FaxNumber = row.ItemArray[TABLE_COLUMN_INDEX_FAXNUMBER2].ToString();
                        faxAddress2.CompanyName = row.ItemArray[TABLE_COLUMN_INDEX_COMPANYNAME].ToString();
                        faxAddress2.DepartmentName = row.ItemArray[TABLE_COLUMN_INDEX_DEPARTMENTNAME].ToString();
                        faxAddress2.CommunicationMode = 0;
                        faxAddress2.DialNumberType = 0;

                        if (!CDtFaxSendDialogCommon.IsValueOfAscII(faxAddress2.FaxNumber))
                        {
                            m_DBFileRecordErrorFlg |= RECORD_ERROR_BIT_NOFAXNUMBER;
                        }
                        else if (isByteCountRight(faxAddress2) == false)
                        {
                            m_DBFileRecordErrorFlg |= RECORD_ERROR_BIT_PARAMTOOLONG;
                        }
                        else
                        {
                            m_faxAddressBook.AddFaxAddressRecord(faxAddress2);
                        }
                    }

                    // IP-FAX
                    setIPFaxData(row);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// IP-FAX情報を設定します。
        /// </summary>
        /// <param name="i_row">行情報</param>
        private void setIPFaxData(DataRow i_row)
        {
            // All three IP fields must be non-blank in a table of 8 or more columns. Otherwise the
            // method does nothing and sets no bit.
            if (m_dataTable.Columns.Count >= TABLE_COLUMN_MINIMUM_IPFAXNUM 
                && !String.IsNullOrEmpty(i_row.ItemArray[TABLE_COLUMN_INDEX_IPFAXMODE].ToString())      // Shee2003
                && !String.IsNullOrEmpty(i_row.ItemArray[TABLE_COLUMN_INDEX_IPFAXDIALTYPE].ToString())  // Shee2003
                && !String.IsNullOrEmpty(i_row.ItemArray[TABLE_COLUMN_INDEX_IPFAXNUMBER].ToString()))   // Shee2003
            {
                CDtFaxAddress ipFaxAddress = new CDtFaxAddress();

                ipFaxAddress.FaxSendToName = i_row.ItemArray[TABLE_COLUMN_INDEX_SENDTONAME].ToString();
                ipFaxAddress.FaxNumber = i_row.ItemArray[TABLE_COLUMN_INDEX_IPFAXNUMBER].ToString();
                ipFaxAddress.CompanyName = i_row.ItemArray[TABLE_COLUMN_INDEX_COMPANYNAME].ToString();
                ipFaxAddress.DepartmentName = i_row.ItemArray[TABLE_COLUMN_INDEX_DEPARTMENTNAME].ToString();

                short ipFaxMode;
                // An unparsable value becomes Int16.MinValue, which always fails the range check
                // below. For example, mode "abc" gives -32768 < 1 and sets the bit.
                if (!Int16.TryParse(i_row.ItemArray[TABLE_COLUMN_INDEX_IPFAXMODE].ToString(), out ipFaxMode))
                {
                    ipFaxMode = Int16.MinValue;
                }
                short ipFaxDialType;
                if (!Int16.TryParse(i_row.ItemArray[TABLE_COLUMN_INDEX_IPFAXDIALTYPE].ToString(), out ipFaxDialType))
                {
                    ipFaxDialType = Int16.MinValue;
                }

                bool isError = false;
                // A range failure is flagged here, but the record is only suppressed later through
                // isError, after the checks below have had their chance to return.
                if (ipFaxDialType < IPFAXDIALTYPE_MIN_NUM || IPFAXDIALTYPE_MAX_NUM < ipFaxDialType
                    || ipFaxMode < IPFAXMODE_MIN_NUM || IPFAXMODE_MAX_NUM < ipFaxMode)
                {
                    m_DBFileRecordErrorFlg |= RECORD_ERROR_BIT_NOFAXNUMBER;
                    isError = true;
                }
                else
                {
                    // The values have already passed TryParse and the range check, so these Parse
                    // calls receive in-range numbers.
                    ipFaxAddress.CommunicationMode = Int16.Parse(i_row.ItemArray[TABLE_COLUMN_INDEX_IPFAXMODE].ToString(), CultureInfo.InvariantCulture);
                    ipFaxAddress.DialNumberType = Int16.Parse(i_row.ItemArray[TABLE_COLUMN_INDEX_IPFAXDIALTYPE].ToString(), CultureInfo.InvariantCulture);
                }

                // Dial type 1 is accepted only with mode 1. For example, mode 3 with dial type 1
                // sets the bit and adds nothing.
                if (ipFaxAddress.DialNumberType == 1 && ipFaxAddress.CommunicationMode != 1)
                {
                    m_DBFileRecordErrorFlg |= RECORD_ERROR_BIT_NOFAXNUMBER;
                    return;
                }

                if (!CDtFaxSendDialogCommon.IsValueOfAscII(ipFaxAddress.FaxNumber))
                {
                    m_DBFileRecordErrorFlg |= RECORD_ERROR_BIT_NOFAXNUMBER;
                    return;
                }

                // Valid IP modes are 1 to 4, never 0, so the 120 limit for IP numbers applies
                // here.
                if (isByteCountRight(ipFaxAddress) == false)
                {
                    m_DBFileRecordErrorFlg |= RECORD_ERROR_BIT_PARAMTOOLONG;
                    return;
                }

                // A range error was already flagged above; skipping the add keeps that row out of
                // the book.
                if (!isError)
                {
                    m_faxAddressBook.AddFaxAddressRecord(ipFaxAddress);
                }
            }
        }

        /// <summary>
        /// アドレス帳の型を検査します。
        /// </summary>
        /// <param name="i_dataTable">アドレス帳</param>
        /// <returns>型が不正な列のインデックス。適正な型であれば-1</returns>
        private static int checkAddressBookSheetFormat(DataTable i_dataTable)
        {
            // The loop stops at the table's own column count, so optional number columns that are
            // absent are never checked. Only indexes 3, 4 and 7 must be string typed, and other
            // columns may have any type. If column 3 is not a string, 3 is returned before columns
            // 4 or 7 are looked at.
            int maxI = i_dataTable.Columns.Count;
            for (int i = 0; i < maxI; i++)
            {
                if (i == TABLE_COLUMN_INDEX_FAXNUMBER1 || i == TABLE_COLUMN_INDEX_FAXNUMBER2 || i == TABLE_COLUMN_INDEX_IPFAXNUMBER)
                {
                    if (i_dataTable.Columns[i].DataType != typeof(string))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// 入力文字数の上限を調べます。
        /// </summary>
        /// <param name="i_address">FAX設定サーバーのFAX宛先情報クラスのインスタンス</param>
        /// <returns>入力した文字数が上限内ならTrue</returns>
        private static bool isByteCountRight(CDtFaxAddress i_address)
        {
            // Text limits are 85 for the destination name and 40 each for company and department.
            // Empty fields are never measured.
            if (!string.IsNullOrEmpty(i_address.FaxSendToName) && CDtFaxSendDialogCommon.IsByteCountOver(i_address.FaxSendToName, 85))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(i_address.CompanyName) && CDtFaxSendDialogCommon.IsByteCountOver(i_address.CompanyName, 40))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(i_address.DepartmentName) && CDtFaxSendDialogCommon.IsByteCountOver(i_address.DepartmentName, 40))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(i_address.FaxNumber))
            {
                if (i_address.CommunicationMode == 0)           // ISDN
                {
                    // An ISDN number must pass twice: 45 as written and 38 after ReplaceFaxNumber
                    // rewrites it. Failing either check rejects the record.
                    bool isNumberOver = CDtFaxSendDialogCommon.IsByteCountOver(i_address.FaxNumber, 45);
                    bool isReplacedNumberOver = CDtFaxSendDialogCommon.IsByteCountOver(CDtFaxSendDialogCommon.ReplaceFaxNumber(i_address.FaxNumber), 38);
                    if (isNumberOver | isReplacedNumberOver)
                    {
                        return false;
                    }
                }
                else                                            // IP-FAX
                {
                    // Numbers with any non-zero communication mode count as IP-FAX and get the
                    // larger limit of 120.
                    if (CDtFaxSendDialogCommon.IsByteCountOver(i_address.FaxNumber, 120))
                    {
                        return false;
                    }
                }
            }
            
            // A record with no number also passes, although callers only build records that have
            // one.
            return true;
        }

        /// <summary>
        /// 日付/時刻表記からタイプを変更する
        /// </summary>
        private static DataTable adjustDateTime(DataTable i_dataTable)
        {
            // データテーブルを指定
            DataTable retTable = i_dataTable;

            // 日付/時刻表記の情報取得
            Dictionary<string, Collection<string>> dateTimeDictionary = getAdjustDateTimeDictionary(i_dataTable);
            // The table is replaced only when at least one DateTime column held a date-only or
            // time-only value. Otherwise the original is returned untouched.
            if (0 < dateTimeDictionary.Count)
            {
                // 日付/時刻表記のデータテーブルを取得
                retTable = getAdjustDataTable(i_dataTable, dateTimeDictionary);
            }

            return retTable;
        }

        /// <summary>
        /// 日付/時刻表記の情報取得
        /// </summary>
        private static Dictionary<string, Collection<string>> getAdjustDateTimeDictionary(DataTable i_DataTable)
        {
            Dictionary<string, Collection<string>> dateTimeDictionary = new Dictionary<string, Collection<string>>();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                // 1899/12/30を取得
                DateTime serialDate = new DateTime(1899, 12, 30, 0, 0, 0);

                // 日時型に変換した場合に1899/12/30の場合は日付/時刻表記らしい
                foreach (DataColumn column in i_DataTable.Columns)
                {
                    // Only DateTime-typed columns are examined; all other columns keep their
                    // values.
                    if (column.DataType == typeof(DateTime))
                    {
                        string columnName = column.ColumnName;
                        Collection<string> dtValues = new Collection<string>();
                        bool isSerialDate = false;
                        for (int rowCount = 0; rowCount < i_DataTable.Rows.Count; rowCount++)
                        {
                            DataRow row = i_DataTable.Rows[rowCount];
                            DateTime changeDate = new DateTime();

                            // 日時型かどうか
                            try
                            {
                                // A null cell (DBNull) fails the cast and gets an empty
                                // placeholder. This keeps each list aligned with row indexes,
                                // which getAdjustDataTable relies on.
                                changeDate = (DateTime)row[columnName];
                            }
                            catch (InvalidCastException)
                            {
                                dtValues.Add("");
                                continue;
                            }

                            string dtValue = "";

                            // 日付部分が1899/12/30かどうか
                            if (changeDate.Year == serialDate.Year && changeDate.Month == serialDate.Month && changeDate.Day == serialDate.Day)
                            {
                                // 時刻表記
                                dtValue = changeDate.ToLongTimeString();
                                isSerialDate = true;
                            }
                            // 時刻部分が0:00:00かどうか
                            else if (changeDate.Hour == serialDate.Hour && changeDate.Minute == serialDate.Minute && changeDate.Second == serialDate.Second)
                            {
                                // 日付表記
                                dtValue = changeDate.ToShortDateString();
                                isSerialDate = true;
                            }

                            // 文字列型に変更したときのテーブル用
                            dtValues.Add(dtValue);
                        }

                        // A column is added only if at least one row matched, with one text entry
                        // per row.
                        if (isSerialDate)
                        {
                            dateTimeDictionary.Add(columnName, dtValues);
                        }
                    }
                }
                return dateTimeDictionary;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 日付/時刻表記のデータテーブルを取得
        /// </summary>
        private static DataTable getAdjustDataTable(DataTable i_dataTable, Dictionary<string, Collection<string>> i_dateTimeDictionary)
        {
            if (i_dateTimeDictionary.Count != 0)
            {
                // Clone copies the schema without rows, because a column's DataType cannot be
                // changed once the table holds data.
                DataTable newTable = i_dataTable.Clone();

                // 型の差し替えるカラム設定
                foreach (string columnName in i_dateTimeDictionary.Keys)
                {
                    newTable.Columns[columnName].DataType = typeof(string);
                }

                // データのコピー
                for (int i = 0; i < i_dataTable.Rows.Count; i++)
                {
                    // ImportRow copies each row into the string-typed columns, and the next loop
                    // overwrites the date cells with the formatted text.
                    newTable.ImportRow(i_dataTable.Rows[i]);
                }

                // 文字列型に変更
                for (int rowCount = 0; rowCount < newTable.Rows.Count; rowCount++)
                {
                    DataRow row = newTable.Rows[rowCount];
                    foreach (KeyValuePair<string, Collection<string>> keyValue in i_dateTimeDictionary)
                    {
                        string dateValue = keyValue.Value[rowCount];
                        // Empty entries, from null cells or ordinary date-times, keep whatever
                        // ImportRow copied.
                        if (!string.IsNullOrEmpty(dateValue))
                        {
                            row[keyValue.Key] = dateValue;
                        }
                    }
                }

                // The source table is cleared and disposed here. The caller must use the returned
                // table, as setAddressBook does by reassigning m_dataTable.
                i_dataTable.Clear();
                i_dataTable.Dispose();
                i_dataTable = null;
                i_dataTable = newTable;
            }
            return i_dataTable;
        }

        #endregion

    }
}
