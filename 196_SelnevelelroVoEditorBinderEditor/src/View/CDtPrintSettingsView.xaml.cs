/*
 * Code-behind for a WPF user control whose constructor builds its XAML-defined content while
 * holding a static lock, so construction is serialized across instances.
 */
using System;
using System.Windows.Controls;


using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Common.SystemSettings;

namespace Selnevel.elroVo.Editor.Binder.Editor.View
{
    /// <summary>
    /// PrintSettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtPrintSettingsView : UserControl
    {
        /// <summary>
        /// Define Lock Object
        /// </summary>
        static object s_lockObject = new object();     

        /// <summary>
        /// CDtPrintSettingsView
        /// </summary>
        public CDtPrintSettingsView()
        {
            // The lock is static, so only one instance at a time runs InitializeComponent, even
            // when views are created on several threads.
            lock (s_lockObject)
            {
                InitializeComponent();             
            }
        }

    }
}
