/*
 * Base class for items that come from a search result row, reading property values out of a bound
 * DataRow. Callers must set ColumnCollection before ItemDataRow, because the row setter builds a
 * case-insensitive map from column name to index out of the columns that are already set. GetValue
 * maps a property name to a column name, reads the row by index, and turns DBNull into null.
 */
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections.Generic;
using System.Data;

namespace Selnevel.elroVo.DMS.SMB.WDSItem
{
    abstract class CDtAbstractWDSItemData : CDtAbstractItemData
    {
        protected DataRow m_dataRow;
        private DataColumnCollection m_dataColumnsCollection;
        /// <summary>
        /// Keys compare case-insensitively, so a lookup that differs from a column name only in
        /// letter case still finds it.
        /// </summary>
        private Dictionary<string, int> m_rowIndexDic = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// バインド情報をセットする
        /// </summary>
        public DataRow ItemDataRow
        {
            set
            {
                this.m_dataRow = value;
                // The map is rebuilt on every row assignment from the current ColumnCollection. If
                // the columns are set after the row, the map stays empty until the row is assigned
                // again.
                this.m_rowIndexDic = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                if (this.m_dataColumnsCollection != null)
                {
                    int items_num = this.m_dataColumnsCollection.Count;
                    for (int i = 0; i < items_num; i++)
                    {
                        this.m_rowIndexDic.Add(this.m_dataColumnsCollection[i].ColumnName, i);
                    }
                }
            }
        }

        /// <summary>
        /// バインド情報をセットするに
        /// </summary>
        public DataColumnCollection ColumnCollection
        {
            set
            {
                this.m_dataColumnsCollection = value;
            }
        }

        /// <summary>
        /// Returns (i_propertyName)'s value.
        /// </summary>
        /// <param name="i_propertyName"></param>
        /// <returns></returns>
        public override object GetValue(string i_itemPropertyName, Type i_type)
        {
            String dataColumnName = CDtSearchAPIWDS.GetDataSetColumnName(i_itemPropertyName, true, false);

            Object value = null;

            try
            {
                int index = -1;
                // A name missing from the map leaves value null. When ColumnCollection is set,
                // that null is returned without any further lookup.
                if (this.m_rowIndexDic.TryGetValue(dataColumnName, out index))
                {
                    value = this.m_dataRow[index];
                    // nullに置き換える
                    if (DBNull.Value.Equals(value))
                    {
                        value = null;
                    }
                }
                // 属性リストに存在しないプロパティを取ろうとした場合はここに来る
                if (value == null && this.m_dataColumnsCollection == null)
                {
                    // This lookup by name runs only when ColumnCollection is null. DataRow throws
                    // ArgumentException for a missing column, the catch below swallows it, and
                    // null is returned.
                    value = this.m_dataRow[dataColumnName];
                    if (!DBNull.Value.Equals(value))
                    {
                        return value;
                    }
                    else
                    {
                        value = null;
                    }
                }
            }
            // 取ろうとした列が無い場合はnullを返す
            catch (ArgumentException)
            {
            }

            return value;
        }
    }
}
