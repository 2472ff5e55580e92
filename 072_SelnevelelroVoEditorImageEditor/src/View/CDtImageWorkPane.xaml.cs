/*
 * Hosts the image work pane: the given view model becomes the DataContext before the XAML content
 * is loaded.
 */
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Image.Editor.View
{
    /// <summary>
    /// Page编辑区域
    /// </summary>
    public partial class CDtImageWorkPane : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="i_workPaneViewModel">WorkPaneViewModel</param>
        public CDtImageWorkPane(object i_workPaneViewModel)
        {
            DataContext = i_workPaneViewModel;
            // A static lock shared by all instances lets only one InitializeComponent call run at
            // a time.
            lock (s_LockObject)
            {
                InitializeComponent();
            }
        }

        #region static member

        /// <summary>
        /// Private LockObject。
        /// </summary>
        private static object s_LockObject = new object();
        #endregion
    }
}
