/*
 * Code-behind for the page number setting dialog. Its constructor only calls InitializeComponent,
 * which loads the layout and bindings declared in the paired XAML file.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog {

    /// <summary>
    /// ページ番号設定ダイアログ
    /// </summary>
    public partial class CDtBatesNumberPageNumberSettingDialog {
        #region "コンストラクタ"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberPageNumberSettingDialog() {
            InitializeComponent();
        }

        #endregion
    }
}
