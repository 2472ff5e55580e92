using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// バリアブルの編集モードのステータスバーです。
    /// </summary>
    /// <remarks>
    /// CDtVariableEditingMode creates it for the status bar pane and sets
    /// CDtStatusBarViewModel as its DataContext.
    /// </remarks>
    public partial class CDtStatusBar : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtStatusBar()
        {
            InitializeComponent();
        }
    }
}
