/*
 * Holds a database field's name and data type; after construction only code in the same assembly
 * can change them, and IsSameDBField compares two such descriptors by both values.
 */
using System;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataBase
{
    public class CDtDBField
    {
        /// <summary>
        /// DBフィールド名
        /// </summary>
        private string m_DBFieldName;
        /// <summary>
        /// DBフィールド名を取得する
        /// </summary>
        public string DBFieldName
        {
            get
            {
                return this.m_DBFieldName;
            }
            internal set
            {
                this.m_DBFieldName = value;
            }
        }

        /// <summary>
        /// データタイプ
        /// </summary>
        private DtDBDataType m_DataType;
        /// <summary>
        /// データタイプを取得する
        /// </summary>
        public DtDBDataType DataType
        {
            get
            {
                return this.m_DataType;
            }
            internal set
            {
                this.m_DataType = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDBField()
        {
            // An empty name and the String type are the defaults, so a descriptor created without
            // arguments never starts with a null name.
            this.m_DBFieldName = "";
            this.m_DataType = DtDBDataType.String;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDBField(string i_DBFIeldName)
        {
            // Only the name is taken from the argument; the type still starts as String and can
            // change only through the internal setter.
            this.m_DBFieldName = i_DBFIeldName;
            this.m_DataType = DtDBDataType.String;
        }


        /// <summary>
        /// i_field 項目と DBフィールド名 データタイプ が等しいかどうかを判定する
        /// </summary>
        public bool IsSameDBField
            (CDtDBField i_field)
        {
            // A null argument raises an exception rather than being treated as a different field.
            if (i_field == null)
            {
                throw new Selnevel.elroVo.Editor.Variable.Common.Exception.CDtArgumentException("i_setting is null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }

            bool same = false;

            // The names are compared with ordinal, case-sensitive string equality, so "Name" and
            // "name" count as different; both name and type must match for true.
            if (i_field.DBFieldName != this.DBFieldName || i_field.DataType != this.DataType)
            {
                return same;
            }

            same = true;

            return same;
        }
    }
}
