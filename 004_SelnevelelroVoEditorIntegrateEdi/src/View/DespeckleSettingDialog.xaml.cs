using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// Interaction logic for DespeckleSettingDialog.xaml
    /// </summary>
    public partial class CDtDespeckleSettingDialog : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtDespeckleSettingDialog" /> class.
        /// </summary>
        public CDtDespeckleSettingDialog()
        {
            // 初期化
            InitializeComponent();
        }
    }
}
