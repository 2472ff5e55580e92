/*
 * Wraps a database connector so a caller can open a database file, load one named table into a
 * DataTable, and read its column names, types, row values and a filtered view. Call Open first,
 * then SetDataTable or SetRawDataTable, then the getters or SetFilteredDataTable; Close or Dispose
 * releases the connector's file and the tables. SetDataTable removes rows whose fields are all
 * empty. Unless DateTimeRawDataMode is set, it also turns DateTime columns holding only a time or
 * only a date into string columns, and remembers their names so type queries still report
 * DateTime. Filtering keeps one unfiltered copy of the loaded table and refills the current table
 * from it each time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Reflection;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.DBConnector;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataBase
{
    /// <summary>
    /// Owns the connector, the current table and its unfiltered copy; Close and Dispose release
    /// them, and the finalizer runs Dispose for instances that were never disposed explicitly.
    /// </summary>
    internal class CDtVariableDBConnector : IDisposable
    {
        /// <summary>
        /// Created in the constructor for Normal or Wow64, or in Open otherwise; Close keeps it so
        /// the next Open reuses it, while Dispose sets it to null.
        /// </summary>
        private Selnevel.elroVo.Editor.Variable.DBConnector.IDtDBConnector m_DBConnector;
        private string m_FilePath = "";
        private string m_TableName = "";
        /// <summary>
        /// The table every getter reads from; after SetFilteredDataTable it holds only the matching
        /// rows.
        /// </summary>
        private DataTable m_DataTable;
        /// <summary>
        /// Starts as None so the constructor asks the environment; Open narrows NormalOrWow64 to
        /// whichever connector actually opened the file.
        /// </summary>
        private DtDBArchitecture m_Architecture = DtDBArchitecture.None;
        /// <summary>
        /// Names of every DateTime column met during the last SetDataTable adjustment; such columns
        /// may now hold strings, but GetDBDataType and GetDBFieldDataTypeCollection still report
        /// them as DateTime.
        /// </summary>
        private Collection<string> m_ColumnNamesAdjustedData;
        /// <summary>
        /// Snapshot of the loaded table taken on the first filter, so each filter starts from every
        /// loaded row rather than from the previous result; null until then and again after each
        /// load or Close.
        /// </summary>
        private DataTable m_OriginalDataTable;
        public DataTable DataTable
        {
            get { return m_DataTable; }
        }
        public string FilePath
        {
            get { return m_FilePath; }
        }
        public string TableName
        {
            get { return m_TableName; }
        }
        private bool m_IsOpened;
        public bool IsOpened
        {
            get { return m_IsOpened; }
            set { m_IsOpened = value; }
        }
        /// <summary>
        /// Maps each filter condition to its operator in DataTable.Select expression syntax; a
        /// condition missing from the map adds no operator to the expression.
        /// </summary>
        private Dictionary<DtFilterCondition, string> m_FilterConditionDictionary;
        /// <summary>
        /// Chooses the connector build once per instance. For NormalOrWow64 no connector is created
        /// here, and Open probes which one works; for None (no usable database engine found) none is ever created and Open
        /// throws.
        /// </summary>
        public CDtVariableDBConnector()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Always true for a new instance because of the field initializer, so the
                // environment is queried once per object.
                if (m_Architecture == DtDBArchitecture.None)
                {
                    m_Architecture = CDtDBAccessEnvironment.GetArchitectureCanDBAccess();
                }
                m_DBFieldCollection = new Collection<CDtDBField>();
                if (m_DBConnector != null)
                {
                    m_DBConnector.Dispose();
                    m_DBConnector = null;
                }
                // NormalOrWow64 creates nothing here, so Open can try both connectors; None
                // creates nothing either, and Open throws for it.
                switch (m_Architecture)
                {
                    case DtDBArchitecture.Normal:
                        m_DBConnector = new CDtDBConnector();
                        break;
                    case DtDBArchitecture.Wow64:
                        m_DBConnector = new CDtDBConnectorForWow64();
                        break;
                }
                m_FilterConditionDictionary = new Dictionary<DtFilterCondition, string>();
                m_FilterConditionDictionary.Add(DtFilterCondition.Less, "<");
                m_FilterConditionDictionary.Add(DtFilterCondition.Greater, ">");
                m_FilterConditionDictionary.Add(DtFilterCondition.LessOrEqual, "<=");
                m_FilterConditionDictionary.Add(DtFilterCondition.GreaterOrEqual, ">=");
                m_FilterConditionDictionary.Add(DtFilterCondition.Equal, "=");
                m_FilterConditionDictionary.Add(DtFilterCondition.NotEqual, "<>");
                m_FilterConditionDictionary.Add(DtFilterCondition.LIKE, "LIKE");
                m_ColumnNamesAdjustedData = new Collection<string>();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Dispose calls GC.SuppressFinalize when it completes, so after an explicit Dispose this
        /// finalizer does not run.
        /// </summary>
        ~CDtVariableDBConnector()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                this.Dispose();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // The connector is closed, then disposed and set to null, so an Open after Dispose
                // builds a new connector from m_Architecture.
                if (m_DBConnector != null)
                {
                    m_DBConnector.Close();
                    m_DBConnector.Dispose();
                    m_DBConnector = null;
                }
                if (m_DataTable != null)
                {
                    m_DataTable.Clear();
                    m_DataTable.Dispose();
                    m_DataTable = null;
                }
                if (m_OriginalDataTable != null)
                {
                    m_OriginalDataTable.Clear();
                    m_OriginalDataTable.Dispose();
                    m_OriginalDataTable = null;
                }
                if (this.DBFieldCollection != null)
                {
                    this.DBFieldCollection.Clear();
                }
                // Inside the try, so if an earlier step throws this is skipped and the finalizer
                // will run Dispose again later.
                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so Dispose, also when called from the
                // finalizer, does not pass exceptions out from here.
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        public void Open(string i_FilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (string.IsNullOrEmpty(i_FilePath))
                {
                    throw new CDtArgumentException("FilePath null", "VRL", MethodBase.GetCurrentMethod());
                }
                if (m_Architecture == DtDBArchitecture.None)
                {
                    throw new CDtAccessDBEngineNotFoundException("VRL", MethodBase.GetCurrentMethod());
                }
                // Reached on the first Open for NormalOrWow64, or for any architecture after
                // Dispose cleared the connector; None has already thrown above.
                if (m_DBConnector == null)
                {
                    switch (m_Architecture)
                    {
                        case DtDBArchitecture.Normal:
                            m_DBConnector = new CDtDBConnector();
                            m_DBConnector.Open(i_FilePath);
                            break;
                        case DtDBArchitecture.Wow64:
                            m_DBConnector = new CDtDBConnectorForWow64();
                            m_DBConnector.Open(i_FilePath);
                            break;
                        case DtDBArchitecture.NormalOrWow64:
                            // Wow64 is tried first; on any failure it is logged, its connector
                            // disposed, and a Normal connector opens the file instead. Whichever
                            // works is stored in m_Architecture. If the Normal attempt also
                            // throws, the exception leaves Open and IsOpened is not set.
                            try
                            {
                                m_DBConnector = new CDtDBConnectorForWow64();
                                m_DBConnector.Open(i_FilePath);
                                m_Architecture = DtDBArchitecture.Wow64;
                            }
                            catch (Exception e)
                            {
                                CDtDefines.Logger.LogWarning("DBConnectorWow64 failed:" + e.ToString());
                                if (m_DBConnector != null)
                                {
                                    m_DBConnector.Dispose();
                                }
                                m_DBConnector = new CDtDBConnector();
                                m_DBConnector.Open(i_FilePath);
                                m_Architecture = DtDBArchitecture.Normal;
                            }
                            break;
                    }
                }
                else
                {
                    // An existing connector, built by the constructor or kept by Close, is
                    // reopened on the new path and the previously loaded table is dropped.
                    m_DBConnector.Open(i_FilePath);
                    if (m_DataTable != null)
                    {
                        m_DataTable.Clear();
                        m_DataTable = null;
                    }
                }
                // Reached only when opening did not throw. The table name is reset, so
                // SetDataTable or SetRawDataTable must follow before any getter returns rows.
                this.m_IsOpened = true;
                m_FilePath = i_FilePath;
                m_TableName = "";
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }

        public void Close()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The connector is closed but kept, so the next Open takes the reuse branch
                // instead of choosing an architecture again.
                m_FilePath = "";
                m_TableName = "";
                this.m_IsOpened = false;
                if (m_DBConnector != null)
                {
                    m_DBConnector.Close();
                }
                if (m_DataTable != null)
                {
                    m_DataTable.Clear();
                    m_DataTable.Dispose();
                    m_DataTable = null;
                }
                if (m_OriginalDataTable != null)
                {
                    m_OriginalDataTable.Clear();
                    m_OriginalDataTable.Dispose();
                    m_OriginalDataTable = null;
                }
                if (this.DBFieldCollection != null)
                {
                    this.DBFieldCollection.Clear();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Loads a table, drops its all-empty rows and, unless DateTimeRawDataMode is set, converts
        /// DateTime columns whose values are only a time or only a date into string columns holding
        /// those texts.
        /// </summary>
        public void SetDataTable(string i_TableName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (string.IsNullOrEmpty(i_TableName))
                {
                    throw new CDtArgumentException("TableName null", "VRL", MethodBase.GetCurrentMethod());
                }
                if (m_DBConnector == null)
                {
                    throw new CDtInvalidOperationException("Not Open", "VRL", MethodBase.GetCurrentMethod());
                }
                // Both the previous table and any filter snapshot are dropped, so a newly loaded
                // table always starts unfiltered.
                if (m_DataTable != null)
                {
                    m_DataTable.Dispose();
                    m_DataTable = null;
                }
                if (m_OriginalDataTable != null)
                {
                    m_OriginalDataTable.Dispose();
                    m_OriginalDataTable = null;
                }
                m_DataTable = m_DBConnector.GetDataTable(i_TableName);
                // Cleared before AdjustDataTable because getAdjustDateTimeDictionary appends to
                // it; SetDBFieldCollection then reads it to report converted columns as DateTime.
                m_ColumnNamesAdjustedData.Clear();
                // AdjustDataTable may dispose the table it receives and return a new one, hence
                // the reassignment.
                m_DataTable = AdjustDataTable(m_DataTable);
                m_TableName = i_TableName;
                SetDBFieldCollection(m_DataTable);
            }
            finally
            {
                // Runs in finally, so when loading fails it logs the table name left from before.
                CDtDefines.LogCommentPersonalInfo("m_TableName:{0}", m_TableName);
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Loads the table exactly as the connector returns it: no rows are removed and no column
        /// types change.
        /// </summary>
        public void SetRawDataTable(string i_TableName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                if (string.IsNullOrEmpty(i_TableName))
                {
                    throw new CDtArgumentException("TableName null", "VRL", MethodBase.GetCurrentMethod());
                }
                if (m_DBConnector == null)
                {
                    throw new CDtInvalidOperationException("Not Open", "VRL", MethodBase.GetCurrentMethod());
                }
                if (m_DataTable != null)
                {
                    m_DataTable.Dispose();
                    m_DataTable = null;
                }
                if (m_OriginalDataTable != null)
                {
                    m_OriginalDataTable.Dispose();
                    m_OriginalDataTable = null;
                }
                m_DataTable = m_DBConnector.GetDataTable(i_TableName);
                m_TableName = i_TableName;
                SetDBFieldCollection(m_DataTable);
            }
            finally
            {
                CDtDefines.LogCommentPersonalInfo("m_TableName:{0}", m_TableName);
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Rebuilds m_DataTable from the unfiltered snapshot, keeping only rows that match the
        /// settings joined by each setting's AND or OR operator.
        /// </summary>
        public void SetFilteredDataTable(Collection<CDtFilteringSetting> filteringSettings)
        {
            if (m_DataTable == null)
            {
                throw new CDtInvalidOperationException("Need SetDataTable", "VRL", MethodBase.GetCurrentMethod());
            }

            // Example: settings (Name, Equal, it's) and then (Age, Greater, 30, AND) give [Name] =
            // 'it''s' AND [Age] > '30'. The first setting's LogicOperator is never read.
            string filterExpression = "";
            for (int i = 0; i < filteringSettings.Count; i++)
            {
                if (i != 0)
                {
                    filterExpression += " ";
                    if (filteringSettings[i].LogicOperator == DtLogicOperator.AND)
                    {
                        filterExpression += "AND ";
                    }
                    if (filteringSettings[i].LogicOperator == DtLogicOperator.OR)
                    {
                        filterExpression += "OR ";
                    }
                }

                string dbFieldName = filteringSettings[i].DBFieldName;
                // Square brackets let the expression use field names that contain spaces or other
                // special characters.
                filterExpression += "[" + dbFieldName + "] ";

                string filterCondition = "";
                m_FilterConditionDictionary.TryGetValue(filteringSettings[i].FilterCondition, out filterCondition);
                filterExpression += filterCondition + " ";

                string filteringValue = filteringSettings[i].FilteringValue;
                // Single quotes are doubled so the value stays one string literal inside the
                // expression.
                filteringValue = filteringValue.Replace("'", "''");

                if (filteringSettings[i].FilterCondition == DtFilterCondition.LIKE)
                {
                    // LIKE wraps the value in % wildcards so it matches anywhere in the field: 12
                    // becomes LIKE '%12%'.
                    filterExpression += "'%" + filteringValue + "%'";
                }
                else
                {
                    // Every other condition compares against a quoted string literal, whatever the
                    // column's type.
                    filterExpression += "'" + filteringValue + "'";
                }

            }

            // Taken only once per loaded table; later filters reuse the same snapshot.
            if (m_OriginalDataTable == null)
            {
                m_OriginalDataTable = m_DataTable.Copy();
            }
            DataRow[] dataRows;
            try
            {
                // An empty settings list gives an empty expression, which Select treats as no
                // filter, so every row comes back.
                dataRows = m_OriginalDataTable.Select(filterExpression);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogWarning(e.ToString());
                // A bad expression, such as an unknown field or a value that cannot convert to the
                // column type, is logged and rethrown as CDtFilterFailedException; m_DataTable is
                // unchanged because it is cleared only after Select succeeds.
                throw new CDtFilterFailedException("VRL", MethodBase.GetCurrentMethod());
            }
            m_DataTable.Clear();
            foreach (DataRow dataRow in dataRows)
            {
                // The rows belong to the snapshot, so ImportRow copies them into m_DataTable,
                // which has the same schema.
                m_DataTable.ImportRow(dataRow);
            }
        }

        /// <summary>
        /// Returns an empty collection rather than null when there is no connector.
        /// </summary>
        public Collection<string> GetTableNames()
        {
            Collection<string> retTableNames = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                if (m_DBConnector != null)
                {
                    retTableNames = m_DBConnector.GetTableNames();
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
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private Collection<CDtDBField> m_DBFieldCollection;
        public Collection<CDtDBField> DBFieldCollection
        {
            get { return m_DBFieldCollection; }
        }

        /// <summary>
        /// Column names of the current table in column order; empty when no table is loaded.
        /// GetDBFieldNameCollection returns the same list.
        /// </summary>
        public Collection<string> GetDBFieldCollection()
        {
            Collection<string> ret = new Collection<string>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_DataTable != null && 0 < m_DataTable.Columns.Count)
                {
                    foreach (DataColumn dataColumn in m_DataTable.Columns)
                    {
                        ret.Add(dataColumn.ColumnName);
                    }
                }
                return ret;
            }
            finally
            {
                CDtDefines.LogCommentPersonalInfo("ret:{0}", ret);
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public Collection<string> GetDBFieldNameCollection()
        {
            Collection<string> ret = new Collection<string>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_DataTable != null && 0 < m_DataTable.Columns.Count)
                {
                    foreach (DataColumn dataColumn in m_DataTable.Columns)
                    {
                        ret.Add(dataColumn.ColumnName);
                    }
                }
                return ret;
            }
            finally
            {
                CDtDefines.LogCommentPersonalInfo("ret:{0}", ret);
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Columns listed in m_ColumnNamesAdjustedData are reported as DateTime even when
        /// SetDataTable turned them into string columns, so callers see the type the database
        /// supplied.
        /// </summary>
        public Collection<Type> GetDBFieldDataTypeCollection()
        {
            Collection<Type> ret = new Collection<Type>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_DataTable != null)
                {
                    foreach (DataColumn dataColumn in m_DataTable.Columns)
                    {
                        if (m_ColumnNamesAdjustedData.Contains(dataColumn.ColumnName))
                        {
                            ret.Add(typeof(DateTime));
                        }
                        else
                        {
                            ret.Add(dataColumn.DataType);
                        }
                    }
                }
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", ret);
            }
        }

        /// <summary>
        /// One string per column in column order, with DBNull becoming an empty string. An index
        /// outside 0 to Rows.Count - 1 throws, but with no table loaded an empty collection is
        /// returned.
        /// </summary>
        public Collection<string> GetDBFieldValueCollection(int i_RecordIndex)
        {
            Collection<string> ret = new Collection<string>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_RecordIndex);

                if (m_DataTable != null)
                {
                    if (i_RecordIndex < 0 || m_DataTable.Rows.Count <= i_RecordIndex)
                    {
                        throw new CDtArgumentException("RecordIndex OutOf RecordCount", "VRL", MethodBase.GetCurrentMethod());
                    }
                    for (int i = 0; i < m_DataTable.Columns.Count; i++)
                    {
                        ret.Add(m_DataTable.Rows[i_RecordIndex][i].ToString());
                    }
                }
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Same range check; a field name not in the table makes the DataRow indexer throw. Returns
        /// an empty string when no table is loaded.
        /// </summary>
        public string GetDBFieldValueCollection(int i_RecordIndex, string i_DBFieldName)
        {
            string ret = "";
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_RecordIndex);
                CDtDefines.LogCommentPersonalInfo("i_DBFieldName:{0}", i_DBFieldName);

                if (m_DataTable != null)
                {
                    if (i_RecordIndex < 0 || m_DataTable.Rows.Count <= i_RecordIndex)
                    {
                        throw new CDtArgumentException("RecordIndex OutOf RecordCount", "VRL", MethodBase.GetCurrentMethod());
                    }
                    ret = m_DataTable.Rows[i_RecordIndex][i_DBFieldName].ToString();
                }
                return ret;
            }
            finally
            {
                CDtDefines.LogCommentPersonalInfo("DBFieldValue:{0}", ret);
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Counts the rows of the current table, which after filtering means matching rows only; 0
        /// with no table.
        /// </summary>
        public int GetRecordCount()
        {
            int ret = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                if (m_DataTable != null)
                {
                    ret = m_DataTable.Rows.Count;
                }
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }
        }
        /// <summary>
        /// Refills DBFieldCollection with one entry per column in column order; the collection
        /// instance is kept, so references callers already hold see the new fields.
        /// </summary>
        private void SetDBFieldCollection(DataTable i_DataTable)
        {
            m_DBFieldCollection.Clear();
            foreach (DataColumn dataColumn in i_DataTable.Columns)
            {
                CDtDBField dbField = new CDtDBField();
                dbField.DBFieldName = dataColumn.ColumnName;
                dbField.DataType = GetDBDataType(dataColumn);
                m_DBFieldCollection.Add(dbField);
            }

        }

        /// <summary>
        /// Only double and int map to Number and only decimal to Currency; types such as long,
        /// float or bool become String unless the column name was recorded as adjusted, in which
        /// case a column now holding strings is still reported as DateTime.
        /// </summary>
        private DtDBDataType GetDBDataType(DataColumn i_DataColumn)
        {
            DtDBDataType ret = DtDBDataType.String;
            Type dataType = i_DataColumn.DataType;

            if (dataType == typeof(double) || dataType == typeof(int))
            {
                ret = DtDBDataType.Number;
            }
            else if (dataType == typeof(decimal))
            {
                ret = DtDBDataType.Currency;
            }
            else if (dataType == typeof(DateTime))
            {
                ret = DtDBDataType.DateTime;
            }
            else if (m_ColumnNamesAdjustedData != null && m_ColumnNamesAdjustedData.Contains(i_DataColumn.ColumnName))
            {
                ret = DtDBDataType.DateTime;
            }
            else
            {
                ret = DtDBDataType.String;
            }
            return ret;
        }

        /// <summary>
        /// Returns the input unchanged when no row is all-empty and no DateTime column needs text;
        /// otherwise returns a new table, and the input is disposed.
        /// </summary>
        private DataTable AdjustDataTable(DataTable i_DataTable)
        {
            DataTable retDataTable = i_DataTable;
            // Empty rows are found first because the date-time pass skips them, which keeps its
            // value lists aligned with the rows that survive.
            Collection<int> emptyIndexs = getEmptyValueRecordIndex(i_DataTable);

            Dictionary<string, Collection<string>> ajustDateTimeDictionary
                = getAdjustDateTimeDictionary(i_DataTable, emptyIndexs);


            if (0 < ajustDateTimeDictionary.Count || 0 < emptyIndexs.Count)
            {
                retDataTable = getAdjustDataTable(i_DataTable, emptyIndexs, ajustDateTimeDictionary);
            }
            return retDataTable;
        }
        /// <summary>
        /// Example: a row (empty string, DBNull, empty string) is recorded; a row (empty string, x)
        /// stops at the second field and is kept. A table with no columns records nothing, since
        /// the inner loop never runs.
        /// </summary>
        private Collection<int> getEmptyValueRecordIndex(DataTable i_DataTable)
        {
            Collection<int> emptyRecordIndexs = new Collection<int>();
            try
            {
                //すべてのフィールド値で、空の場合、削除recordIndexを格納する
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                for (int recordIndex = 0; recordIndex < i_DataTable.Rows.Count; recordIndex++)
                {
                    for (int dbFieldIndex = 0; dbFieldIndex < i_DataTable.Rows[recordIndex].ItemArray.Length; dbFieldIndex++)
                    {
                        //一つでも空でないときはbreak
                        if (!string.IsNullOrEmpty(i_DataTable.Rows[recordIndex][dbFieldIndex].ToString()))
                        {
                            break;
                        }
                        //最後のフィールド値が空の場合
                        if (dbFieldIndex == i_DataTable.Rows[recordIndex].ItemArray.Length - 1)
                        {
                            emptyRecordIndexs.Add(recordIndex);
                            break;
                        }
                    }
                }
                return emptyRecordIndexs;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "EmptyCount={0}",
                    emptyRecordIndexs.Count);
            }
        }
        /// <summary>
        /// For each DateTime column, builds one string per non-empty row in order: a time-only text
        /// when the value's date equals the date held in empty, a date-only text when its time is
        /// 00:00:00, or an empty string otherwise. Only columns with at least one such text enter
        /// the dictionary.
        /// </summary>
        private Dictionary<string, Collection<string>> getAdjustDateTimeDictionary(DataTable i_DataTable,
        Collection<int> i_EmptyRecordIndexs)
        {
            Dictionary<string, Collection<string>> Dictionary = new Dictionary<string, Collection<string>>();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // With DateTimeRawDataMode on, nothing is converted and no column names are
                // recorded.
                if (CDtDefaultSetting.DefaultProperty.DateTimeRawDataMode)
                {
                    return Dictionary;
                }
                System.DateTime empty = new System.DateTime(1899, 12, 30, 0, 0, 0);
                //AdjustColumnData
                foreach (DataColumn dataColumn in i_DataTable.Columns)
                {
                    if (dataColumn.DataType == typeof(DateTime))
                    {
                        string fieldName = dataColumn.ColumnName;
                        Collection<string> adjustedColumnValues = new Collection<string>();
                        // Each DateTime column name is recorded here, even if the column ends up
                        // unconverted.
                        m_ColumnNamesAdjustedData.Add(fieldName);
                        bool hasAdjustData = false;
                        for (int recordIndex = 0; recordIndex < i_DataTable.Rows.Count; recordIndex++)
                        {
                            if (!i_EmptyRecordIndexs.Contains(recordIndex))
                            {
                                DataRow record = i_DataTable.Rows[recordIndex];
                                // DBNull or any non-DateTime value fails the cast and gets an
                                // empty entry, so the list stays aligned with the surviving rows.
                                DateTime origColumnValue = default(DateTime);
                                try
                                {
                                    origColumnValue = (DateTime)record[fieldName];
                                }
                                catch (InvalidCastException)
                                {
                                    adjustedColumnValues.Add("");
                                    continue;
                                }

                                string adjustColumnValue = "";
                                // The date check comes first, so a value on that date at midnight
                                // yields the time text. Both texts follow the current culture's
                                // patterns.
                                if (origColumnValue.Year == empty.Year
                                    && origColumnValue.Month == empty.Month
                                    && origColumnValue.Day == empty.Day
                                    )
                                {
                                    adjustColumnValue = origColumnValue.ToLongTimeString();
                                    hasAdjustData = true;
                                }
                                else if (origColumnValue.Hour == empty.Hour
                                    && origColumnValue.Minute == empty.Minute
                                    && origColumnValue.Second == empty.Second
                                    )
                                {
                                    adjustColumnValue = origColumnValue.ToShortDateString();
                                    hasAdjustData = true;
                                }
                                adjustedColumnValues.Add(adjustColumnValue);
                            }
                        }
                        if (hasAdjustData)
                        {
                            Dictionary.Add(fieldName, adjustedColumnValues);
                        }
                    }
                }

                return Dictionary;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "dictionaryCount={0}",
                    Dictionary.Count);
            }


        }
        /// <summary>
        /// Clone copies the schema without rows, and converted columns switch to string before any
        /// row is imported, because a DataColumn's DataType cannot change once the column holds
        /// data.
        /// </summary>
        private static DataTable getAdjustDataTable(DataTable i_DataTable, Collection<int> i_EmptyRecordIndexs, Dictionary<string, Collection<string>> i_Dictionary)
        {
            if (i_Dictionary.Count != 0)
            {
                DataTable retDataTable = i_DataTable.Clone();
                foreach (string fieldName in i_Dictionary.Keys)
                {
                    retDataTable.Columns[fieldName].DataType = typeof(string);
                }
                for (int recordIndex = 0; recordIndex < i_DataTable.Rows.Count; recordIndex++)
                {
                    if (!i_EmptyRecordIndexs.Contains(recordIndex))
                    {
                        retDataTable.ImportRow(i_DataTable.Rows[recordIndex]);
                    }
                }
                // recordIndex counts surviving rows, which matches the dictionary lists because
                // both skipped the same empty rows. An empty entry leaves the imported value in
                // place.
                for (int recordIndex = 0; recordIndex < retDataTable.Rows.Count; recordIndex++)
                {
                    DataRow record = retDataTable.Rows[recordIndex];
                    foreach (KeyValuePair<string, Collection<string>> keyValuePair in i_Dictionary)
                    {
                        string adjustColunmValue = keyValuePair.Value[recordIndex];
                        if (!string.IsNullOrEmpty(adjustColunmValue))
                        {
                            record[keyValuePair.Key] = adjustColunmValue;
                        }
                    }
                }
                // The input table is cleared and disposed, so callers must use only the returned
                // table; reassigning the parameter does not change the caller's variable.
                i_DataTable.Clear();
                i_DataTable.Dispose();
                i_DataTable = null;
                i_DataTable = retDataTable;
            }
            else if (i_EmptyRecordIndexs.Count != 0)
            {
                // No column needs text, so only the empty rows are dropped.
                DataTable retDataTable = i_DataTable.Clone();
                for (int recordIndex = 0; recordIndex < i_DataTable.Rows.Count; recordIndex++)
                {
                    if (!i_EmptyRecordIndexs.Contains(recordIndex))
                    {
                        retDataTable.ImportRow(i_DataTable.Rows[recordIndex]);
                    }
                }
                i_DataTable.Clear();
                i_DataTable.Dispose();
                i_DataTable = null;
                i_DataTable = retDataTable;
            }
            return i_DataTable;
        }

    }

}
