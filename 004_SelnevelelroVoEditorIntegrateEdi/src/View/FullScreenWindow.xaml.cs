using System.Windows;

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
        }
    }
}
