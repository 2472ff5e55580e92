//  ==========================================================================
//
//  File        :CDtAnnotationGeneralPanelView.xaml.cs
//  Description :Edit annotation system settings general item view class.
//
//  @(s)CDtAnnotationGeneralPanelView.xaml.cs   1.0.0.0   2016/03/01
//
//  ==========================================================================
//
namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.View
{
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Model;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.ViewModel;
    using System.Windows.Controls;

    /// <summary>
    /// CDtAnnotationGeneralPanelView.xaml 的互動邏輯
    /// </summary>
    public partial class CDtAnnotationGeneralPanelView : UserControl
    {
        /// <summary>
        /// CDtAnnotationGeneralPanelView class Constructor.
        /// </summary>
        /// <param name="i_model">System setting model.</param>
        public CDtAnnotationGeneralPanelView(CDtAnnotationSystemSettingsModel i_model)
        {
            this.InitializeComponent();
            // The view model is created after InitializeComponent so the controls exist before
            // bindings resolve. It wraps the plugin's shared model, so edits here reach the
            // plugin's dictionary.
            this.DataContext = new CDtAnnotationGeneralViewModel(i_model);
        }
    }
}
