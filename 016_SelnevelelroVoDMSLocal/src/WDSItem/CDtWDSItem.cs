/*
 * Supplies item property values from a search-result DataRow rather than from the file system. The
 * abstract base maps each property name to a column name and reads the row through a
 * case-insensitive column index built when the row is assigned. The file and folder subclasses
 * differ only in how they build the item and which extension properties they skip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;


namespace Selnevel.elroVo.DMS.Local.WDSItem
{
    /*
     * 
     * 
     * レコード用の抽象クラス 中
     * 
     * 
     */
    internal abstract class CDtAbstractWDSItemData : CDtAbstractItemData
    {
        protected DataRow m_dataRow;
        /// <summary>
        /// Maps column name to index, ignoring case; rebuilt from m_dataColumnsCollection each time
        /// ItemDataRow is set.
        /// </summary>
        private Dictionary<string, int> m_rowIndexDic = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private DataColumnCollection m_dataColumnsCollection;

        public DataRow ItemDataRow
        {
            set
            {
                m_dataRow = value;

                // ColumnCollection must be set before ItemDataRow, or the index stays empty and
                // GetValue falls back to lookup by name. Dictionary.Add throws if two columns
                // differ only in case.
                m_rowIndexDic = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                if (m_dataColumnsCollection != null)
                {
                    int columnCount = m_dataColumnsCollection.Count;
                    for (int i = 0; i < columnCount; i++)
                    {
                        m_rowIndexDic.Add(m_dataColumnsCollection[i].ColumnName, i);
                    }
                }
            }
        }

        public DataColumnCollection ColumnCollection
        {
            set
            {
                m_dataColumnsCollection = value;
            }
        }

        public override object GetValue(string i_itemPropertyName, Type i_type)
        {
            string dataColumnName = CDtSearchAPIWDS.GetDataSetColumnName(i_itemPropertyName,
                                                                         true, false);

            object value = null;

            try
            {
                int rowIndex = -1;
                // A DBNull cell is returned as null.
                if (m_rowIndexDic.TryGetValue(dataColumnName, out rowIndex))
                {
                    value = m_dataRow[rowIndex];
                    if (DBNull.Value.Equals(value))
                    {
                        value = null;
                    }
                }

                // 値が取得できず、ColumnCollection 情報も無い場合は、
                // ColumnName をキーにして値を取得する。

                if (value == null && m_dataColumnsCollection == null)
                {
                    // This fallback applies only when no column collection was given, which leaves
                    // the index empty; with a collection, an unmapped name simply gives null.
                    value = m_dataRow[dataColumnName];

                    if (!(DBNull.Value.Equals(value)))
                    {
                        return value;
                    }
                    value = null;
                }
            }
            catch (ArgumentException)
            {
                // 該当するカラムが無い場合は null を返す。
            }

            // DataRow's string indexer throws ArgumentException for an unknown column; that is
            // caught above, so a missing column yields null.
            return value;
        }

        public override bool HasIwzFile()
        {
            // Always true for row-based items; no file check is made.
            return true;
        }
    }





    /*
     * 
     * 
     * ファイル
     * 
     * 
     */

    internal class CDtFileInfoData : CDtAbstractWDSItemData
    {
        public override CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {

            return GetFileItem(i_requestingProperties, i_itemPropertyDefinition, i_silent);
        }

        protected override bool isSkippedExtensionProperty(CDtItemProperty i_property)
        {
            // フォルダーカラーは除外対象とする。
            return (i_property.Item == "Selnevel.elroVo.FolderColor");
        }

    }


    /*
     * 
     * 
     * フォルダ
     * 
     * 
     */

    internal class CDtDirectoryInfoData : CDtAbstractWDSItemData
    {
        public override CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            return GetFolderItem(i_requestingProperties, i_itemPropertyDefinition, i_silent);
        }

        protected override bool isSkippedExtensionProperty(CDtItemProperty i_property)
        {

            // Folders skip annotation, title, text, comment, date and number properties.
            // Annotation is matched as a case-insensitive prefix, so "Selnevel.elroVo.Annotation"
            // and any name starting with it are skipped. Every other name must match exactly,
            // including case.
            return (i_property.Item == "Selnevel.elroVo.HasAnnotation" ||
                    i_property.Item.StartsWith("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase) ||
                    i_property.Item == "Selnevel.elroVo.Title" ||
                    i_property.Item == "Selnevel.elroVo.Text1" ||
                    i_property.Item == "Selnevel.elroVo.Text2" ||
                    i_property.Item == "Selnevel.elroVo.Text3" ||
                    i_property.Item == "Selnevel.elroVo.Text4" ||
                    i_property.Item == "Selnevel.elroVo.Text5" ||
                    i_property.Item == "Selnevel.elroVo.Comment" ||
                    i_property.Item == "Selnevel.elroVo.DateTime" ||
                    i_property.Item == "Selnevel.elroVo.Double1" ||
                    i_property.Item == "Selnevel.elroVo.Double2");

        }
    }
}
