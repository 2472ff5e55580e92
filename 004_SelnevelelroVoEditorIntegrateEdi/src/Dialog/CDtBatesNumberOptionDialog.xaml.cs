/*
 * Code-behind for the Bates No. settings window, which only loads the XAML-defined layout through
 * InitializeComponent and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates No. 設定ダイアログ
    /// </summary>
    public partial class CDtBatesNumberOptionDialog : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberOptionDialog()
        {
            InitializeComponent();
        }
    }
}
