/*
 * Holds one bracket level of a search expression as an untyped list of operands and operator
 * strings, with a link to the enclosing level and a NOT flag. ToString renders this level and,
 * through the nested entries' own ToString, everything below it. The typed enumerators pick out
 * operators, subgroups or criteria.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.Common.Data
{
    /// <summary>
    /// 電帳票Webからの要求検索リストを保持しているクラスです。
    /// </summary>
    public class CDtSearchValueList
    {
        private CDtSearchValueList m_parent;
        private Boolean m_isNot;

        /// <summary>
        /// One builder per instance, cleared at the start of every ToString call and reused. Nested
        /// lists use their own builders.
        /// </summary>
        private StringBuilder m_toStb = new StringBuilder();
        /// <summary>
        /// Entries are stored as object. CDtSearchCondition's position rules keep operands and
        /// strings alternating, but this list itself accepts anything.
        /// </summary>
        private ArrayList m_adaptee = new ArrayList();

        public CDtSearchValueList(CDtSearchValueList i_parent, Boolean i_isNot)
        {
            this.m_parent = i_parent;
            this.m_isNot = i_isNot;
        }

        /// <summary>
        /// 親要求検索リストを獲得します。
        /// </summary>
        public CDtSearchValueList Parent
        {
            get { return m_parent; }
        }

        /// <summary>
        /// NOT演算フラグを獲得します。
        /// </summary>
        public Boolean IsNot
        {
            get { return this.m_isNot; }
        }

        /// <summary>
        /// 文字列を返します。
        /// </summary>
        /// <returns>自インスタンスを文字列にしたもの</returns>
        public override String ToString()
        {
            m_toStb.Length = 0;
            // Example: entries [A, "OR", B] with IsNot false render as "(A OR B)", and as "NOT(A
            // OR B)" when IsNot is true.
            m_toStb.Append((this.m_isNot) ? "NOT(" : "(");
            for (Int32 count = 0; count < m_adaptee.Count; count++)
            {
                if (m_adaptee[count] is String)
                {
                    m_toStb.Append(" ").Append(m_adaptee[count]).Append(" ");
                }
                else
                {
                    m_toStb.Append(m_adaptee[count]);
                }
            }
            m_toStb.Append(")");
            return m_toStb.ToString();
        }

        /// <summary>
        /// 対象のオブジェクトをリストに追加します。
        /// </summary>
        /// <param name="value">追加するオブジェクト。</param>
        /// <returns>
        /// オブジェクト値が追加されたインデックス位置
        /// -1: 追加失敗
        /// </returns>
        public int Add(object value)
        {
            // Returns the index from ArrayList.Add, which is the new Count minus one.
            return m_adaptee.Add(value);
        }

        /// <summary>
        /// リストを初期化します。
        /// </summary>
        public void Clear()
        {
            m_adaptee.Clear();
        }

        /// <summary>
        /// 指定されたインデックスのオブジェクトを取得または設定します。
        /// </summary>
        /// <param name="index">オブジェクト値のインデックス。</param>
        /// <returns>指定するインデックスのオブジェクト。</returns>
        public Object this[Int32 index]
        {
            get { return this.m_adaptee[index]; }
            set { this.m_adaptee[index] = value; }
        }

        public Int32 Count
        {
            get { return m_adaptee.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_adaptee.GetEnumerator();
        }

        /// <summary>
        /// String型のデータをすべて取得します。
        /// </summary>
        /// <returns> String型のデータの列挙子。 </returns>
        public IEnumerable<String> OfTypeString()
        {
            // OfType filters by runtime type and is evaluated lazily, so the result reflects the
            // entries present when it is enumerated.
            return m_adaptee.OfType<String>();
        }

        /// <summary>
        /// CDtSearchValueList型のデータをすべて取得します。
        /// </summary>
        /// <returns>CDtSearchValueList型のデータの列挙子。</returns>
        public IEnumerable<CDtSearchValueList> OfTypeSearchValueList()
        {
            return m_adaptee.OfType<CDtSearchValueList>();
        }

        /// <summary>
        /// CDtSearchData型のデータをすべて取得します。
        /// </summary>
        /// <returns>CDtSearchData型のデータの列挙子。</returns>
        public IEnumerable<CDtSearchData> OfTypeSearchData()
        {
            return m_adaptee.OfType<CDtSearchData>();
        }
    }
}
