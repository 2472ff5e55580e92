/*
 * Operations a file connector offers: open a path, list its table names, read one table as a
 * DataTable, close and dispose.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

namespace Selnevel.elroVo.Editor.Variable.DBConnector
{
    // DBへの接続ヘルパインターフェース
    public interface IDtDBConnector
    {
        void Open(String i_FilePath);
        Collection<String> GetTableNames();
        DataTable GetDataTable(String i_TableName);
        void Close();
        void Dispose();
    }
}
