using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// バリアブルの編集モードのプロパティペインです (DBペインとオブジェクトパレット)。
    /// </summary>
    /// <remarks>
    /// CDtVariableEditingMode creates it on request and sets CDtPropertyPaneViewModel as its
    /// DataContext.
    /// </remarks>
    public partial class CDtPropertyPane : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPropertyPane()
        {
            InitializeComponent();
        }
    }
}
