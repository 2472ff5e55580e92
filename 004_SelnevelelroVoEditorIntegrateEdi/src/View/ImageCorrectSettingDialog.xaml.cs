using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// 画像補正設定ダイアログ View
    /// </summary>
    public partial class CDtImageCorrectSettingDialog : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageCorrectSettingDialog" /> class.
        /// </summary>
        public CDtImageCorrectSettingDialog()
        {
            // Builds the dialog's element tree from its XAML; it has no content before this.
            InitializeComponent();
        }
    }
}
