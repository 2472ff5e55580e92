/*
 * Implicit values run from 0 for COLUMN_DATA_TYPE_UNKNOWN, the default, to 5 for
 * COLUMN_DATA_TYPE_IMAGE.
 */
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ファイル一覧の列のデータ型 (並べ替えの比較方法を決める)。
    /// </summary>
    public enum DtColumnDataType
    {
        COLUMN_DATA_TYPE_UNKNOWN,
        COLUMN_DATA_TYPE_STRING,
        COLUMN_DATA_TYPE_NUMERIC,
        COLUMN_DATA_TYPE_DATETIME,
        COLUMN_DATA_TYPE_BOOLEAN,
        COLUMN_DATA_TYPE_IMAGE,
    }
}
