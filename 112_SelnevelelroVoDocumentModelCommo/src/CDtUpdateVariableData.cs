/*
 * Bundles what variable printing needs: the indexes of the pages being edited, the page-to-field
 * pairs in use, and a nullable yes/no on whether variable printing may go ahead. The constructor
 * copies both lists into new lists and keeps null arguments as null. All three properties have
 * private setters, so the values are fixed once built. The copied lists themselves can still be
 * changed through the properties.
 */
using System.Collections.Generic;
using System.Text;


namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    ///     可変印刷に必要なデータを表します。
    /// </summary>
    public class CDtUpdateVariableData
    {
        /// <summary>
        ///     現在編集中のページ (全複合体の全ページ中のインデックス番号で指定)
        /// </summary>
        public IList<int> EditPage
        {
            get;
            private set;
        }

        /// <summary>
        ///     テンプレートで使用しているフィールドのリスト
        /// </summary>
        public IList<CDtPageFieldPair> UpdateVariableField
        {
            get;
            private set;
        }

        /// <summary>
        ///     可変印刷を行っててよいかの判別
        /// </summary>
        public bool? CanVariablePrint
        {
            // Three states: true, false, or null when the caller passed null.
            get;
            private set;
        }

        /// <summary>
        ///     この型の新しいインスタンスを初期化します。
        /// </summary>
        private CDtUpdateVariableData()
        {
        }

        /// <summary>
        ///     指定された値で このクラスの新鮮な客体を初期化します。
        /// </summary>
        /// 
        /// <param name="i_editPage">
        ///     現在編集中のページ (全複合体の全ページ中のインデックス番号で指定)
        /// </param>
        /// 
        /// <param name="i_updateVariableField">
        ///     テンプレートで使用しているフィールドのリスト
        /// </param>
        public CDtUpdateVariableData(IList<int> i_editPage, IList<CDtPageFieldPair> i_updateVariableField,
                                    bool? i_canVariablePrint)
        {
            if (i_editPage != null)
            {
                // Copied so that later changes to the caller's list do not show through. For
                // example, adding page 5 to the original list afterwards leaves EditPage
                // unchanged.
                this.EditPage = new List<int>(i_editPage);
            }
            else
            {
                this.EditPage = null;
            }

            if (i_updateVariableField != null)
            {
                // Shallow copy: the list is new, but the CDtPageFieldPair objects are the same
                // instances the caller holds.
                this.UpdateVariableField = new List<CDtPageFieldPair>(i_updateVariableField);
            }
            else
            {
                this.UpdateVariableField = null;
            }

            this.CanVariablePrint = i_canVariablePrint;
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
                // Lists are formatted with their own ToString, which gives the type name rather
                // than the indexes or pairs.
                hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", EditPage: {0}", this.EditPage);
                hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", UpdateVariableField: {0}", this.UpdateVariableField);
                hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", CanVariablePrint: {0}", this.CanVariablePrint);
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
