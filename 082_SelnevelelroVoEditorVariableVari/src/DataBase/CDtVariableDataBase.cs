/*
 * Wraps a CDtVariableDBConnector so callers can open a variable-data database file, pick a table,
 * apply filtering settings and read field names, types and values at a current record index. Open
 * resolves the path through CDtNetworkPath and keeps both the requested and resolved paths.
 * SetDataTable selects a table and re-applies any active filter, and most getters return empty
 * results when no connector exists. StartSetting and EndSetting bracket an editing session:
 * StartSetting parks the live connector and snapshots path, table, filter and record state.
 * EndSetting then either keeps the session's state or swaps the parked connector back and replays
 * the snapshot.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Reflection;

using Selnevel.elroVo.Editor.Variable.Common;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.DBConnector;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataBase
{
    /// <summary>
    /// 可変I/Fデータベースクラス.
    /// </summary>
    public class CDtVariableDataBase : IDisposable
    {

        #region フィールド

        /// <summary>
        /// Filled by CDtDBAccessEnvironment in the constructor, which replaces None with Wow64, so
        /// after construction this field is not None.
        /// </summary>
        private DtDBArchitecture m_Architecture = DtDBArchitecture.None;
        /// <summary>
        /// Connector used by every read. StartSetting sets it to null, so until Open or
        /// SetDataTable runs in a session, the getters return empty results.
        /// </summary>
        private CDtVariableDBConnector m_VDBConnector = null;
        /// <summary>
        /// Connector parked by StartSetting. EndSetting either restores it or, when the session
        /// kept a connector it created, closes and disposes it.
        /// </summary>
        private CDtVariableDBConnector m_VDBConnectorTmp = null;
        /// <summary>
        /// Path exactly as passed to Open, kept separately from the resolved path below.
        /// </summary>
        private string m_FilePath = "";
        /// <summary>
        /// Result of CDtNetworkPath.GetNetworkPath, or the Open argument itself when resolution
        /// failed or returned empty; Open reuses it when the same path is opened again.
        /// </summary>
        private string m_ActualFilePath = "";
        private string m_TableName = "";
        /// <summary>
        /// Record position passed unchanged to the connector's value getters; SetDataTable and
        /// Initialize reset it to 0.
        /// </summary>
        private int m_RecordIndex = 0;
        private bool m_isFilteringSetting = false;

        /// <summary>
        /// Stays null until the FilteringSettings getter first creates it.
        /// </summary>
        private Collection<CDtFilteringSetting> m_FilteringSettings = null;
        
        /// <summary>
        /// Raised by EndSetting(true) when the session gave a file to an instance whose snapshot
        /// path was empty; it is invoked directly, so it must be assigned before that case occurs.
        /// </summary>
        internal Action OnSetFirstDBSetting = null;

        #region 設定用

        /// <summary>
        /// True from StartSetting until the finally block of EndSetting.
        /// </summary>
        private bool m_SettingNow = false;
        /// <summary>
        /// True when m_VDBConnector is the parked m_VDBConnectorTmp instance rather than one
        /// created during the session; Open and EndSetting use it to decide which instance they may
        /// dispose.
        /// </summary>
        private bool m_IsCopiedVDBConnector;
        /// <summary>
        /// Cloned filter settings taken by StartSetting and replayed by EndSetting(false).
        /// </summary>
        private Collection<CDtFilteringSetting> m_RestoreFilteringSettings = new Collection<CDtFilteringSetting>();
        private bool m_RestoreIsFilteringSetting = false;
        private int m_RestoreRecordIndex = 0;
        /// <summary>
        /// Also compared by Close to decide whether the live connector may be closed during a
        /// session.
        /// </summary>
        private string m_RestoreDBFilePath = "";
        private string m_RestoreTableName = "";
        private string m_RestoreActualFilePath = "";

        #endregion

        #endregion

        #region プロパティ

        /// <summary>
        /// ファイルパスを取得する.
        /// </summary>
        public string FilePath {
            get { return m_FilePath; }
            internal set { m_FilePath = value; }
        }

        /// <summary>
        /// 実際のファイルパスを取得する.
        /// </summary>
        internal string ActualFilePath {
            get { return m_ActualFilePath; }
            set { m_ActualFilePath = value; }
        }
        
        /// <summary>
        /// テーブル名を取得する.
        /// </summary>
        public string CurrentTableName {
            get { return m_TableName; }
            internal set { m_TableName = value; }
        }

        /// <summary>
        /// 絞込み設定が有効かどうかを示す値を取得する.
        /// </summary>
        public bool IsFilteringSetting {
            get { return m_isFilteringSetting; }
            set { m_isFilteringSetting = value; }
        }

        /// <summary>
        /// フィルタ設定を取得または設定する.Get or Set
        /// </summary>
        public Collection<CDtFilteringSetting> FilteringSettings {
            // Creates the list on first read so callers never receive null; the internal setter
            // may store null, and the next read then creates a fresh list.
            get {
                if (m_FilteringSettings == null) {
                    m_FilteringSettings = new Collection<CDtFilteringSetting>();
                }
                return m_FilteringSettings; 
            }
            internal set { m_FilteringSettings = value; }
        }

        /// <summary>
        /// テーブル名一覧を取得する.
        /// </summary>
        public Collection<string> TableNameCollection {
            get {
                // Returns a new empty collection, not null, when there is no open connector.
                if (m_VDBConnector != null && m_VDBConnector.IsOpened) {
                    return m_VDBConnector.GetTableNames();
                }
                return new Collection<string>();
            }
        }

        /// <summary>
        /// レコード数を取得する.
        /// </summary>
        [CLSCompliant(false)]
        public int RecordCount {
            get {
                // Reports 0 both when there is no connector and when it is not open.
                if (m_VDBConnector != null && m_VDBConnector.IsOpened) {
                    return m_VDBConnector.GetRecordCount();

                }
                return 0;
            }
        }

        /// <summary>
        /// レコードインデックスを取得、設定.
        /// </summary>
        [CLSCompliant(false)]
        public int RecordIndex {
            // Not range-checked; the value goes as-is to the connector's getters.
            get { return m_RecordIndex; }
            set { m_RecordIndex = value; }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 可変ファイルデータベースコンストラクタ
        /// </summary>
        public CDtVariableDataBase() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // When no architecture reports database access, Wow64 is assumed rather than
                // leaving None.
                m_Architecture = CDtDBAccessEnvironment.GetArchitectureCanDBAccess();
                if (m_Architecture == DtDBArchitecture.None) {
                    m_Architecture = DtDBArchitecture.Wow64;
                }
                if (m_VDBConnector == null) {
                    m_VDBConnector = new CDtVariableDBConnector();
                }
                // At this point Initialize only resets the state fields, because the new connector
                // is not yet open.
                Initialize();
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The finalizer goes through the public Dispose, so it runs Dispose(true) and also closes
        /// the connectors.
        /// </summary>
        ~CDtVariableDataBase() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                Dispose();
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Disposeメソッド

        /// <summary>
        /// オブジェクトを解放する.
        /// </summary>
        public void Dispose() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Finalization is suppressed after Dispose(true); any exception is logged and not
                // rethrown.
                Dispose(true);
                System.GC.SuppressFinalize(this);
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// オブジェクトを解放する.
        /// </summary>
        /// <param name="disposing">マネージリソースを解放する場合はtrue</param>
        private void Dispose(bool disposing) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", disposing);

                if (disposing) {
                    // The live and the parked connector are each closed, disposed and dropped.
                    if (m_VDBConnector != null) {
                        m_VDBConnector.Close();
                        m_VDBConnector.Dispose();
                        m_VDBConnector = null;
                    }

                    if (m_VDBConnectorTmp != null) {
                        m_VDBConnectorTmp.Close();
                        m_VDBConnectorTmp.Dispose();
                        m_VDBConnectorTmp = null;
                    }
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region public メソッド

        /// <summary>
        /// 可変ファイルデータベースを初期化する.
        /// </summary>
        public void Initialize() {
            // The connector is closed but kept, so a later Open can reuse the same instance. The
            // filter list is emptied but not released.
            if (m_VDBConnector != null) {
                if (m_VDBConnector.IsOpened) {
                    m_VDBConnector.Close();
                }
            }
            m_FilePath = "";
            m_ActualFilePath = "";
            m_TableName = "";
            m_RecordIndex = 0;
            m_isFilteringSetting = false;
            if (m_FilteringSettings != null) {
                m_FilteringSettings.Clear();
            }
        }

        /// <summary>
        /// 可変ファイルデータベースが開かれているかどうかを返します.
        /// </summary>
        /// <returns>可変ファイルデータベースが開かれているときはtrue</returns>
        public bool IsOpened() {
            bool result = false;
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Returns false when there is no connector, for example inside a session before
                // Open.
                if (m_VDBConnector != null) {
                    result = m_VDBConnector.IsOpened;
                }
                return result;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                   "Return = {0}", result);
            }
        }

        /// <summary>
        /// DBファイルパス情報をクリアする.
        /// </summary>
        public void ClearFilePath() {
            // Only forgets the remembered paths and table name; the connector stays open. The next
            // Open of any path resolves its network path again because the path comparison no
            // longer matches.
            m_FilePath = "";
            m_ActualFilePath = "";
            m_TableName = "";
        }

        /// <summary>
        /// 可変ファイルデータベースを開く.
        /// </summary>
        /// <param name="i_FilePath">可変ファイルのフルパス</param>
        public void Open(string i_FilePath) {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Checks run in order: non-empty path, database architecture, then file existence.
                // Each one throws before any state changes.
                if (string.IsNullOrEmpty(i_FilePath)) {
                    throw new CDtArgumentException("FilePath null", "VRL", MethodBase.GetCurrentMethod());
                }
                if (m_Architecture == DtDBArchitecture.None) {
                    throw new CDtAccessDBEngineNotFoundException("VRL", MethodBase.GetCurrentMethod());
                }
                if (!File.Exists(i_FilePath)) {
                    throw new CDtFileNotFoundException(i_FilePath, "VRL", MethodBase.GetCurrentMethod());
                }
                bool createNewVDBConnector = false;
                // Within a session, a brand-new connector is created when none is live or when the
                // live one is the borrowed parked instance. This leaves the parked connector in
                // its pre-session state for rollback.
                if (m_SettingNow) {
                    if (m_VDBConnector == null || m_IsCopiedVDBConnector) {
                        m_VDBConnector = new CDtVariableDBConnector();
                        createNewVDBConnector = true;
                    }
                } // セッティング中は新規にDtVDaBaseConnectorを作らないと
                // セッティング前的情報で設定されてしまう

                string newFilePath = "";
                try {
                    // Reopening the last successfully opened path reuses its resolved path. For
                    // example, a second Open of the same string skips GetNetworkPath.
                    if (i_FilePath == m_FilePath) {
                        newFilePath = m_ActualFilePath;
                    }
                    else {
                        try {
                            newFilePath = CDtNetworkPath.GetNetworkPath(i_FilePath);
                        }
                        catch (Exception ex) {
                            // A failed resolution only logs a warning; the empty result then falls
                            // back to the path as given.
                            CDtDefines.Logger.LogWarning("get NetworkPath fail:" + ex.ToString());
                        }
                    }

                    if (string.IsNullOrEmpty(newFilePath)) {
                        newFilePath = i_FilePath;
                    }
                    m_VDBConnector.Open(newFilePath);
                    // The table name is cleared only when a different file was opened; reopening
                    // the same file keeps it.
                    if (m_FilePath != i_FilePath) {
                        this.CurrentTableName = "";
                    }
                } catch (Exception ex) {
                    CDtDefines.Logger.LogErrorException(ex);

                    // A connector created by this call is disposed. If the session had borrowed
                    // the parked connector, that instance goes back into m_VDBConnector; otherwise
                    // the field stays null. A failure during this cleanup becomes
                    // CDtModelRestoreFailedException. Otherwise the original exception is rethrown
                    // with the paths unchanged.
                    if (createNewVDBConnector) {
                        try {
                            m_VDBConnector.Dispose();
                            m_VDBConnector = null;
                            if (m_IsCopiedVDBConnector) {
                                m_VDBConnector = m_VDBConnectorTmp;
                            }
                        } catch (Exception ex2) {
                            CDtDefines.Logger.LogErrorException(ex2);
                            throw new CDtModelRestoreFailedException("", ex2, "VRL", MethodBase.GetCurrentMethod());
                        }
                    }
                    throw;
                }
                // The paths are committed only after the connector opened successfully.
                m_FilePath = i_FilePath;
                m_ActualFilePath = newFilePath;
                if (createNewVDBConnector) {
                    // The connector now belongs to the session. EndSetting disposes it on cancel,
                    // or disposes the parked one on commit.
                    m_IsCopiedVDBConnector = false;
                }

            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 可変ファイルデータベースを閉じる.
        /// </summary>
        public void Close() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_VDBConnector != null) {
                    // 下記理由で実際に接続してる可変DBに対しCloseをしないでEndSettingにまかせる
                    // ・設定中であるがVDBConnectorがNoneにキャストできずエラーになる可能性がある
                    // ・元のVDBConnectorインスタンスが外部から参照してる可能性がある。
                    if (m_RestoreDBFilePath != m_VDBConnector.FilePath || !m_SettingNow) {
                        m_VDBConnector.Close();
                    }
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 絞込み設定クリアする.
        /// </summary>
        public void ClearFilteringSetting() {
            // Only the stored list is emptied; IsFilteringSetting and whatever filter the
            // connector already applied stay as they are.
            if (m_FilteringSettings != null) {
                m_FilteringSettings.Clear();
            }
        }

        /// <summary>
        /// テーブルを選択する.
        /// </summary>
        /// <param name="i_TableName">テーブル名</param>
        public void SetDataTable(string i_TableName) {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (string.IsNullOrEmpty(i_TableName)) {
                    throw new CDtArgumentException("Need Set i_TableName", "VRL", MethodBase.GetCurrentMethod());
                }

                // Needs a live or parked connector. With only a parked one, it is borrowed and
                // flagged as copied, so a later Open in the session replaces it instead of reusing
                // it.
                if (m_VDBConnector == null && m_VDBConnectorTmp == null) {
                    throw new CDtInvalidOperationException("Need Open File", "VRL", MethodBase.GetCurrentMethod());
                }

                if (m_VDBConnector == null) {
                    m_VDBConnector = m_VDBConnectorTmp;
                    m_IsCopiedVDBConnector = true;
                }
                m_VDBConnector.SetDataTable(i_TableName);
                this.CurrentTableName = i_TableName;
                // Selecting a table moves back to the first record index, 0. Stored filters are
                // re-applied only when filtering is enabled and at least one setting exists.
                m_RecordIndex = 0;

                try {
                    if (m_isFilteringSetting && m_FilteringSettings != null && m_FilteringSettings.Count != 0) {
                        m_VDBConnector.SetFilteredDataTable(m_FilteringSettings);
                    }
                } catch (CDtFilterFailedException filterEx) {

                    // A filter failure is only logged; the table stays selected and the method
                    // returns normally.
                    CDtDefines.Logger.LogWarning("CDtFilterFailedException:" + filterEx.ToString());

                }

            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// 絞込みを行う.
        /// </summary>
        /// <param name="i_filteringSettings">絞込み設定情報</param>
        public void SetFilteredDataTable(Collection<CDtFilteringSetting> i_filteringSettings) {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Returns without doing anything while filtering is disabled, even when the
                // argument is null.
                if (!m_isFilteringSetting) {
                    return;
                }

                if (i_filteringSettings == null) {
                    throw new CDtArgumentException("filteringSettings is null", "VRL", MethodBase.GetCurrentMethod());
                }

                // The current stored settings are cloned before the connector is changed, so they
                // can be re-applied if the copy below fails.
                Collection<CDtFilteringSetting> backupFilteringSettings = new Collection<CDtFilteringSetting>();
                foreach (CDtFilteringSetting fs in FilteringSettings) {
                    backupFilteringSettings.Add(fs.Clone());
                }

                // Borrows the parked connector the same way SetDataTable does.
                if (m_VDBConnector == null) {
                    m_VDBConnector = m_VDBConnectorTmp;
                    m_IsCopiedVDBConnector = true;
                }
                // The connector is filtered first. The stored list is replaced with clones only
                // afterwards, so a connector failure leaves the stored settings as they were.
                m_VDBConnector.SetFilteredDataTable(i_filteringSettings);
                try {
                    FilteringSettings.Clear();
                    foreach (CDtFilteringSetting fs in i_filteringSettings) {
                        FilteringSettings.Add(fs.Clone());
                    }
                } catch(Exception ex) {
                    // When copying fails, the connector is re-filtered with the backup and the
                    // exception is not rethrown. A failure of that re-filter becomes
                    // CDtModelRestoreFailedException.
                    CDtDefines.Logger.LogErrorException(ex);

                    try {

                        m_VDBConnector.SetFilteredDataTable(backupFilteringSettings);
                    } catch (Exception ex2) {
                        CDtDefines.Logger.LogErrorException(ex2);
                        throw new CDtModelRestoreFailedException("", ex2, "VRL", MethodBase.GetCurrentMethod());
                    }
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 可変ファイルデータベースからフィールド情報コレクションを返します.
        /// </summary>
        /// <returns>フィールド情報コレクション</returns>
        public Collection<CDtDBField> GetDBFieldCollection() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                Collection<CDtDBField> result = null;
                // Returns a new empty collection when there is no connector, for example during a
                // session before Open.
                if (m_VDBConnector == null) {
                    result = new Collection<CDtDBField>();
                } else {
                    result = m_VDBConnector.DBFieldCollection;
                }
                return result;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 現在選択されているレコードのフィールドの値を返します.
        /// </summary>
        /// <param name="i_DBField">フィールド情報</param>
        /// <returns>現在選択されているレコードのフィールドの値</returns>
        public string GetDBFieldValueAtCurrentRecord(CDtDBField i_DBField) {

            string result = "";
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // A null field yields an empty string. Otherwise the value is looked up by the
                // field's DBFieldName at m_RecordIndex.
                if (i_DBField == null) {
                    return result;
                }

                if (m_VDBConnector != null) {
                    result = m_VDBConnector.GetDBFieldValueCollection(m_RecordIndex, i_DBField.DBFieldName);
                }

                return result;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0} : Result1 = {1}", result);
            }
        }

        /// <summary>
        /// 可変ファイルデータベースからテーブルを返します.
        /// </summary>
        /// <returns>テーブル</returns>
        public DataTable GetDataTable() {
            DataTable result = null;
            // Unlike the collection getters, this returns null rather than an empty object when
            // there is no connector.
            if (m_VDBConnector != null) {
                result = m_VDBConnector.DataTable;
            }
            return result;
        }

        /// <summary>
        /// 可変ファイルデータベースからフィールド名コレクションを返します.
        /// </summary>
        /// <returns>フィールド名コレクション</returns>
        public Collection<string> GetDBFieldNameCollection() {
            Collection<string> result = null;
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_VDBConnector == null) {
                    result = new Collection<string>();
                } else {
                    result = m_VDBConnector.GetDBFieldNameCollection();
                }
                return result;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        } 
        /// <summary>
        /// 可変ファイルデータベースからフィールド型名コレクションを返します.
        /// </summary>
        /// <returns>フィールド型名コレクション</returns>
        public Collection<Type> GetDBFieldDataTypeCollection() {
            Collection<Type> result = null;
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_VDBConnector == null) {
                    result = new Collection<Type>();
                } else {
                    result = m_VDBConnector.GetDBFieldDataTypeCollection();
                }
                return result;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0} : Result1 = {1}", result);
            }
        }
        /// <summary>
        /// フィールド名に対するインデックスを探索する.
        /// </summary>
        /// <param name="i_dbFieldName">フィールド名</param>
        /// <returns>フィールドインデックス</returns>
        public int SeekDBFieldName(string i_dbFieldName) {
            int result = -1;

            // Returns -1 for no connector or an empty name. Otherwise it does a case-sensitive
            // ordinal scan that returns the first match. For example, with fields ID and Name,
            // "Name" gives 1 and "name" gives -1.
            if (m_VDBConnector == null || string.IsNullOrEmpty(i_dbFieldName)) {
                return result;
            }

            for (int i = 0; i < m_VDBConnector.DBFieldCollection.Count; ++i) {
                if (i_dbFieldName.Equals(m_VDBConnector.DBFieldCollection[i].DBFieldName, StringComparison.Ordinal)) {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 現在選択されているレコードのフィールドの値コレクションを返します.
        /// </summary>
        /// <returns>現在選択されているレコードのフィールドの値コレクション</returns>
        public Collection<string> GetDBFieldValueCollectionAtCurrentRecord() {
            Collection<string> result = null;
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // With no connector the result is a new empty collection. Otherwise all values at
                // RecordIndex come from the connector.
                if (m_VDBConnector == null) {
                    result = new Collection<string>();
                } else {
                    result = m_VDBConnector.GetDBFieldValueCollection(this.RecordIndex);
                }
                return result;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0} : Result1 = {1}", result);
            }
        }

        #endregion

        #region 設定用
        /// <summary>
        /// Lets callers see whether a StartSetting/EndSetting session is active.
        /// </summary>
        public bool SettingNow { get { return m_SettingNow; } }

        public void StartSetting() {
            // The live connector is parked and the live field is cleared, so session edits act on
            // a new or borrowed connector while the parked one can still be restored.
            m_VDBConnectorTmp = m_VDBConnector;
            m_VDBConnector = null;
            m_SettingNow = true;
            m_IsCopiedVDBConnector = false;

            // Settings are cloned so that edits during the session do not change the snapshot.
            if (m_FilteringSettings != null) {
                m_RestoreFilteringSettings.Clear();
                foreach (CDtFilteringSetting fs in m_FilteringSettings) {
                    m_RestoreFilteringSettings.Add(fs.Clone());
                }
            }

            m_RestoreIsFilteringSetting = m_isFilteringSetting;
            m_RestoreRecordIndex = m_RecordIndex;

            m_RestoreDBFilePath = m_FilePath;
            m_RestoreTableName = m_TableName;
            m_RestoreActualFilePath = m_ActualFilePath;
        }

        public void EndSetting(bool i_fixed) {

            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_fixed);


                // On commit, everything set during the session is kept. The callback fires only
                // when the file changed and the snapshot path was empty. The finally block still
                // disposes the parked connector if the session created its own.
                if (i_fixed) {
                    if (!this.m_FilePath.Equals(this.m_RestoreDBFilePath)) {
                        if (string.IsNullOrEmpty(this.m_RestoreDBFilePath)) {
                            this.OnSetFirstDBSetting();
                        }
                    }
                    return;
                }

                // On cancel, a connector created in the session is closed and disposed. A borrowed
                // one is left alone because it is the parked instance itself.
                if (!m_IsCopiedVDBConnector && m_VDBConnector != null) {
                    m_VDBConnector.Close();
                    m_VDBConnector.Dispose();
                    m_VDBConnector = null;
                }
                // The parked connector comes back and is flagged as copied, so the finally block
                // does not dispose it.
                m_VDBConnector = m_VDBConnectorTmp;
                m_IsCopiedVDBConnector = true;
                m_FilePath = m_RestoreDBFilePath;
                m_ActualFilePath = m_RestoreActualFilePath;
                // 元に戻すときはm_VDBConnectorにSetFilteredDataTableしてきた
                // うまくいかなかったときだけtmpに入れるようにする
                if (this.m_TableName != m_RestoreTableName || this.m_isFilteringSetting != m_RestoreIsFilteringSetting) {
                    this.m_TableName = m_RestoreTableName;
                    this.m_isFilteringSetting = m_RestoreIsFilteringSetting;
                    if (!string.IsNullOrEmpty(this.m_TableName) && m_VDBConnector != null && m_VDBConnector.IsOpened) {
                        this.SetDataTable(this.m_TableName);
                    }
                }

                // SetFilteredDataTable does nothing when the restored filter flag is false, so the
                // snapshot filters are replayed only when filtering was on at StartSetting.
                if (!string.IsNullOrEmpty(this.m_TableName) && m_VDBConnector.DataTable != null) {
                    this.SetFilteredDataTable(m_RestoreFilteringSettings);
                }
                // The table name and record index are set last, because SetDataTable above resets
                // the index to 0.
                this.m_TableName = m_RestoreTableName;
                m_RecordIndex = m_RestoreRecordIndex;
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                // Any failure during commit or cancel is logged and rethrown as
                // CDtModelRestoreFailedException.
                throw new CDtModelRestoreFailedException("", ex, "VRL", MethodBase.GetCurrentMethod());
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Runs for commit, cancel and failure. A null live connector takes the parked one.
                // A live connector created during the session causes the parked one to be closed
                // and disposed. The session then ends.
                if (m_VDBConnector == null) {
                    m_VDBConnector = m_VDBConnectorTmp;
                } else {
                    if (!m_IsCopiedVDBConnector) {
                        if (m_VDBConnectorTmp != null) {
                            m_VDBConnectorTmp.Close();
                            m_VDBConnectorTmp.Dispose();
                        }
                    }
                }
                m_VDBConnectorTmp = null;
                m_SettingNow = false;
            }
        }

        #endregion
    }
}
