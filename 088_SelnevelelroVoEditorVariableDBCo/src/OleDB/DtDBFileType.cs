/*
 * File kinds an OLE DB connector handles: Excel workbook, delimited text, or neither.
 */
namespace Selnevel.elroVo.Editor.Variable.DBConnector.OleDB
{
    ///OLEDBのファイル種別列挙型
    internal enum DtDBFileType
    {
        Excel,
        Text,
        None
    }
}
