/*
 * Connects to a delimited text file through OLE DB, where the provider treats a folder as the
 * database and each file in it as a table. GetConnectionString therefore points the data source at
 * the file's directory, and SetTableNames reports one table whose name is the file name of the
 * current path. The constructor tags the instance as the text file type in the inherited field.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.OleDb;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.Editor.Variable.Common.Exception;

namespace Selnevel.elroVo.Editor.Variable.DBConnector.OleDB
{
    // OLEDB Text接続クラス
    internal class CDtOleDBTextConnector : CDtOleDBConnector
    {
        //定数
        //拡張プロパティ
        private const string DT_OLEDB_TEXT_EXTENDED_PROPERTIES = "text;HDR=YES";

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public CDtOleDBTextConnector()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name);

                // Marks this instance as a text source in the inherited file-type field.
                m_FileType = DtDBFileType.Text;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///     デストラクタ
        /// </summary>
        ~CDtOleDBTextConnector()
        {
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
                CDtDefines.LogCommentPersonalInfo("i_FilePath:{0}", i_FilePath);

                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name);

                // Null or empty paths are rejected before the directory is derived, so the data
                // source is never built from a missing path.
                if (String.IsNullOrEmpty(i_FilePath))
                {
                    throw new CDtArgumentException("FilePath null", "VDB",
                        MethodBase.GetCurrentMethod());
                }
                // Only the folder becomes the data source; for example C:\data\items.csv gives
                // C:\data, and the file name is used later as the table name. A bare name with no
                // folder gives an empty string.
                var folderPath = Path.GetDirectoryName(i_FilePath);

                var builder = new OleDbConnectionStringBuilder();
                builder["Provider"] = DT_OLEDB_PROVIDER_NAME;
                builder["Data Source"] = folderPath;
                // The text value selects the text format, and HDR=YES makes the first line of the
                // file supply the column names.
                builder["Extended Properties"] = DT_OLEDB_TEXT_EXTENDED_PROPERTIES;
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
                // Only the presence of a connection object is checked here, not its state, because
                // the table name comes from the path rather than from a schema query.
                if (m_Connection == null)
                {
                    throw new CDtInvalidOperationException("Need Open", "VDB",
                        MethodBase.GetCurrentMethod());
                }

                if (m_TableNameCollection == null)
                {
                    m_TableNameCollection = new Collection<String>();
                }

                //ファイル名を取得
                var filename = Path.GetFileName(m_CurrentFilePath);

                // Clearing first leaves exactly one entry; for C:\data\items.csv the collection
                // ends as the single name items.csv, extension included, which is how the text
                // provider names its tables.
                m_TableNameCollection.Clear();
                m_TableNameCollection.Add(filename);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
