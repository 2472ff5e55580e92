using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// 全画面ウィンドウ.
    /// </summary>
    public partial class CDtFullScreenWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFullScreenWindow" /> class.
        /// </summary>
        /// <param name="i_owner">親ウィンドウ</param>
        internal CDtFullScreenWindow(Window i_owner)
        {
            // 親ウィンドウを設定
            Owner = i_owner;
            // 初期化
            InitializeComponent();
            // The view model puts the context menu m_contextMenu on the work pane, whose data context is
            // the work pane's; its items run this window's view model commands.
            ((FrameworkElement)Resources["m_contextMenu"]).SetBinding(DataContextProperty, new Binding("DataContext") { Source = this });
        }
    }
}
