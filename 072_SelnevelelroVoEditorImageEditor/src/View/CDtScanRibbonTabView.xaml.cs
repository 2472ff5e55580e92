/*
 * Builds the scan ribbon tab, merging the shared scan resource dictionary into its own resources
 * before loading the XAML.
 */
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;

namespace Selnevel.elroVo.Editor.Image.Editor.View
{
    /// <summary>
    /// CDtScanRibbonTab.xaml 的交互逻辑
    /// </summary>
    public partial class CDtScanRibbonTabView : RibbonTab
    {
        /// <summary>
        /// 构造
        /// </summary>
        public CDtScanRibbonTabView()
        {
            // A static lock lets only one instance build at a time; the dictionary is added before
            // InitializeComponent so resources are already available while the XAML loads.
            lock (s_LockObject)
            {
                //添加Scan RibbonTab的资源
                this.Resources.MergedDictionaries.Add(CDtScanResourceDictionary.ScanRibbonTabResource);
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
