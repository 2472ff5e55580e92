using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// オブジェクトパレットです (プロパティペインの下段)。
    /// </summary>
    /// <remarks>
    /// The property pane shows it with CDtObjectpalletViewModel as DataContext; the field detail
    /// setting command opens its dialog only while a pallet is in the editor window.
    /// </remarks>
    public partial class CDtObjectpallet : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtObjectpallet()
        {
            InitializeComponent();
        }
    }
}
