/*
 * Code-behind for the Bates number position dialog. Its constructor only calls
 * InitializeComponent, which builds the layout and bindings declared in the paired XAML file.
 */
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog {

    /// <summary>
    /// Bates番号印刷位置設定ダイアログ
    /// </summary>
    public partial class CDtBatesNumberPositionSettingDialog {
        #region "コンストラクタ"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberPositionSettingDialog() {
            InitializeComponent();
        }

        #endregion
    }
}
