/*
 * Connects to an Excel workbook through OLE DB by supplying the Excel-specific steps of an OLE DB
 * connector. The constructor tags the instance as the Excel file type. GetConnectionString builds
 * the provider string with the workbook path as data source. SetTableNames fills the inherited
 * table-name collection from the open connection's schema, so it works only after a connection has
 * been opened.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using Selnevel.elroVo.Editor.Variable.Common.Exception;

namespace Selnevel.elroVo.Editor.Variable.DBConnector.OleDB
{
    // OLEDB Excel接続クラス
    internal class CDtOleDBExcelConnector : CDtOleDBConnector
    {
        //定数
        //拡張プロパティ
        private const string DT_OLEDB_EXCEL_EXTENDED_PROPERTIES = "Excel 12.0;HDR=YES";

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public CDtOleDBExcelConnector()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name);

                // Marks this instance as an Excel source in the inherited file-type field.
                m_FileType = DtDBFileType.Excel;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///     デストラクタ
        /// </summary>
        ~CDtOleDBExcelConnector()
        {
            // The finalizer only logs entry and exit and releases no connection itself.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        ///     接続用文字列作成処理
        /// </summary>
        /// <param name="i_FilePath">[in]ファイルパス</param>
        /// <returns>作成した文字列</returns>
        protected override String GetConnectionString(String i_FilePath)
        {
            var ret = "";
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name);

                // Null and empty paths are rejected before any connection string is built, so the
                // builder never receives a missing data source.
                if (String.IsNullOrEmpty(i_FilePath))
                {
                    throw new CDtArgumentException("filePath null", "VDB",
                        MethodBase.GetCurrentMethod());
                }

                // The builder quotes values as needed, so a workbook path containing a semicolon
                // stays one value instead of splitting into extra keys.
                var builder = new OleDbConnectionStringBuilder();
                builder["Provider"] = DT_OLEDB_PROVIDER_NAME;
                builder["Data Source"] = i_FilePath;
                // HDR=YES makes the provider read the first row of each sheet as column names
                // rather than as data.
                builder["Extended Properties"] = DT_OLEDB_EXCEL_EXTENDED_PROPERTIES;
                builder["Mode"] = DT_OLEDB_MODE;
                ret = builder.ToString();
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0} : Result1 = {1}", ret);
            }
        }


        /// <summary>
        ///     テーブル名集合設定処理
        /// </summary>
        protected override void SetTableNames()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name);
                // A missing connection and one not in the Open state are both rejected, because
                // GetSchema needs a live connection.
                if (m_Connection == null)
                {
                    throw new CDtInvalidOperationException("Need Open", "VDB",
                        MethodBase.GetCurrentMethod());
                }
                if (m_Connection.State != ConnectionState.Open)
                {
                    throw new CDtInvalidOperationException("Need Open", "VDB",
                        MethodBase.GetCurrentMethod());
                }
                // The collection is created lazily and cleared before filling, so calling this
                // again replaces the earlier names instead of appending duplicates.
                if (m_TableNameCollection == null)
                {
                    m_TableNameCollection = new Collection<String>();
                }
                m_TableNameCollection.Clear();

                // Each row of the Tables schema describes one worksheet or named range as the
                // provider reports it, and its TABLE_NAME value becomes one entry.
                var dt = m_Connection.GetSchema("Tables");

                foreach (DataRow row in dt.Rows)
                {
                    m_TableNameCollection.Add(row["TABLE_NAME"].ToString());
                }
            }
            catch (CDtInvalidOperationException exception)
            {
                // Only these precondition failures are logged as errors before being rethrown;
                // provider errors from GetSchema pass through without this log.
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
