/*
 * Code-behind for a window that lets the user pick files for the Bates Number format settings. The
 * constructor shares the window's name scope with its drop-down menu. The add button's click
 * handler opens that menu below whichever button was pressed.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates Number書式設定ダイアログのファイル選択ダイアログ
    /// </summary>
    public partial class CDtBatesNumberFileSelectionDialog : Window
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberFileSelectionDialog()
        {
            InitializeComponent();
            // The drop-down menu sits outside the window's visual tree, so names inside it cannot
            // resolve the window's named elements. Giving it the window's name scope lets names
            // and ElementName bindings inside the menu find elements declared in the window. This
            // has to run after InitializeComponent, because that call creates the name scope being
            // shared.
            NameScope.SetNameScope(this.DropDownMenuButtonContext, NameScope.GetNameScope(this));
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// 追加ボタン押下時、追加方法のドロップダウンメニューをボタンの下に開く
        /// </summary>
        /// <param name="i_sender">押されたボタン</param>
        /// <param name="i_args">イベント引数</param>
        private void dropDownMenuButtonClickHandler(object i_sender, RoutedEventArgs i_args)
        {
            // Anchors the menu to the sender, so the same menu can serve any button that uses this
            // handler.
            this.DropDownMenuButtonContext.PlacementTarget = i_sender as UIElement;
            this.DropDownMenuButtonContext.Placement = PlacementMode.Bottom;
            // Target and placement are set before opening, so the menu appears directly under the
            // pressed button.
            this.DropDownMenuButtonContext.IsOpen = true;
        }
        #endregion
    }
}
