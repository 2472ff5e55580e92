/*
 * Code-behind for the Bates number format dialog; its constructor only calls InitializeComponent.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// CDtBatesNumberFormatDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtBatesNumberFormatDialog
    {
        public CDtBatesNumberFormatDialog()
        {
            InitializeComponent();
        }
    }
}
