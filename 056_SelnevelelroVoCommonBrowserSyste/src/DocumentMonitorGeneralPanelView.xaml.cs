/*
 * Code-behind for a panel whose only logic is to build a CDtDocumentMonitorGeneralViewModel from
 * the given model and make it the DataContext for the XAML bindings.
 */
using System.Windows.Controls;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// Document Monitor General Panel View.
    /// </summary>
    public partial class CDtDocumentMonitorGeneralPanelView : UserControl
    {
        #region Constractor

        public CDtDocumentMonitorGeneralPanelView(CDtDocumentMonitorSystemSettingsModel i_model)
        {
            InitializeComponent();
            this.DataContext = new CDtDocumentMonitorGeneralViewModel(i_model);
        }
        #endregion Constractor
    }
}
