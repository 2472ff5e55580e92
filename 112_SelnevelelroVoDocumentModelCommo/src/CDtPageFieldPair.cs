/*
 * Pairs one page index with a list of variable-field names. The list is copied at construction,
 * and both properties are set only by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    ///     可変フィールド名情報を表します。
    /// </summary>
    public class CDtPageFieldPair
    {
        /// <summary>
        ///     1ページに対応するページインデックス (全複合体の全ページ中のインデックス番号で指定)
        /// </summary>
        public int PageIndex
        {
            get;
            private set;
        }

        /// <summary>
        ///     1ページに含まれる可変フィールド名のリスト
        /// </summary>
        public IList<string> VariableFieldList
        {
            get;
            private set;
        }

        /// <summary>
        ///     この型の新しいインスタンスを初期化します。
        /// </summary>
        private CDtPageFieldPair()
        {
        }

        /// <summary>
        ///     指定された値で このクラスの新鮮な客体を初期化します。
        /// </summary>
        /// 
        /// <param name="i_pageIndex">
        ///     1ページに対応するページインデックス (全複合体の全ページ中のインデックス番号で指定)
        /// </param>
        /// 
        /// <param name="i_variableFieldList">
        ///     1ページに含まれる可変フィールド名のリスト
        /// </param>
        public CDtPageFieldPair(int i_pageIndex, IList<string> i_variableFieldList)
        {
            this.PageIndex = i_pageIndex;

            if (i_variableFieldList != null)
            {
                // The copy is taken here, so items later added to or removed from the caller's
                // list are not seen. The copied list itself can still be changed through
                // VariableFieldList.
                this.VariableFieldList = new List<string>(i_variableFieldList);
            }
            else
            {
                // A null list is kept as null, not turned into an empty list, so readers must
                // check for null.
                this.VariableFieldList = null;
            }
        }

        /// <summary>
        ///     この行が属する <see cref="System.Object"/> を表す <see cref="System.String"/> を返します。
        /// </summary>
        /// 
        /// <returns>
        ///     この行が属する <see cref="System.Object"/> の完全修飾名を格納する <see cref="System.String"/>。
        /// </returns>
        public override string ToString()
        {
            string result = string.Empty;

            try
            {
                StringBuilder hint = new StringBuilder();
                hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PageIndex: {0}", this.PageIndex);
                // The list is formatted with its own ToString, which for a List<string> gives the
                // type name rather than the field names.
                hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", VariableFieldList: {0}", this.VariableFieldList);
                result = hint.ToString();
            }
            catch (System.Exception)
            {
                throw;
            }
            return result;
        }
    }
}
