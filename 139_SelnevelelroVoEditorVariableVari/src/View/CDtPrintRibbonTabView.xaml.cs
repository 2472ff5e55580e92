using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// バリアブルの編集モードのリボンタブです。
    /// </summary>
    /// <remarks>
    /// CDtVariableEditingMode creates it once, sets CDtPrintRibbonTabViewModel as its DataContext
    /// and hands its Resources (the ribbon groups) to the view model.
    /// </remarks>
    public partial class CDtPrintRibbonTabView : RibbonTab
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPrintRibbonTabView()
        {
            InitializeComponent();
        }
    }
}
