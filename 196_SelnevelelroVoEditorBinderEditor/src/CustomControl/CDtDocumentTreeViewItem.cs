/*
 * Container type for the document tree. It describes itself through the base string, generates
 * further CDtDocumentTreeViewItem instances for its children, and accepts an item as its own
 * container only when the item already is one. Together with the tree view's container override,
 * this puts every level of the tree in this type, which is what the tree view's hit-test callbacks
 * look for.
 */
using System;
using System.Globalization;
using System.Windows;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// ドキュメントツリービュー用のアイテムクラス
    /// </summary>
    public class CDtDocumentTreeViewItem : CDtMultiSelectTreeViewItem
    {
        #region PublicMethod

        /// <summary>
        /// このオブジェクトのパブリック プロパティの値を表現する文字列を返します。
        /// </summary>
        /// <returns>このインスタンスを表す文字列を返します。</returns>
        public override String ToString()
        {
            //基底クラスのToString()を呼び出す
            return string.Format(
                    CultureInfo.CurrentCulture,
                    "Base : {0}",
                    base.ToString());
        }

        /// <summary>
        /// TreeViewItem を作成します
        /// </summary>
        /// <remarks>
        /// このメソッドは子アイテムのコンテナとして使用する
        /// CDtDocumentTreeViewItem を作成するときに呼び出されます。
        /// </remarks>
        /// <returns>アイテムのコンテナ要素として使用する生成されたオブジェクトへの参照</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            CDtDocumentTreeViewItem item = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Nested levels get the same type, so child rows are also recognized by the tree
                // view's hit tests and drag logic.
                item = new CDtDocumentTreeViewItem();

                return item;
            }
            finally
            {
                // This runs after the return value is fixed, so the log shows the created item. If
                // construction throws, the log shows null.
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name,"Return = {0}",item);
            }
        }

        /// <summary>
        /// 項目が ItemContainerGenerator によってコンテナとして独自にスタイル設定できるかどうかを決定します。
        /// </summary>
        /// <param name="item">項目が独自のコンテナであるかどうかを確認します。</param>
        /// <returns>項目が独自のコンテナであるかどうかに応じて、true または false。</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0}",
                                                   item);

                // A null item is rejected with ArgumentNullException instead of being answered
                // with false.
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }

                // An object that already is a CDtDocumentTreeViewItem is used directly as its own
                // row. Any other object, such as a plain data object, gets a container generated
                // for it.
                ret = item is CDtDocumentTreeViewItem;

                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                    "Return = {0}",
                                                    ret);
            }
        }
        #endregion PublicMethod
    }
}
