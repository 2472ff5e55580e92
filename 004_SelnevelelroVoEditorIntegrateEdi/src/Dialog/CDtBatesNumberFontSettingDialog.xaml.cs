/*
 * Window code-behind for the font setting dialog; its constructor only calls InitializeComponent,
 * which builds the layout declared in the matching XAML.
 */
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// CDtBatesNumberFontSettingDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtBatesNumberFontSettingDialog : Window
    {
        public CDtBatesNumberFontSettingDialog()
        {
            InitializeComponent();
        }
    }
}
