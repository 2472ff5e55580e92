using System;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Resources
{
    /// <summary>
    /// スキャンリボンタブのリソース (072 CDtScanRibbonTabView がタブのリソースに取り込み、
    /// CDtImageEditingMode がリボンタブ情報のリソースとして渡す)
    /// </summary>
    static class CDtScanResourceDictionary
    {
        /// <summary>
        /// Each thread loads and caches its own copy on first access.
        /// </summary>
        [ThreadStatic]
        private static ResourceDictionary _scanRibbonTabResource;

        /// <summary>
        /// スキャンリボンタブのリソース (リボングループ _SCAN_RIBBONTAB_SCAN_GROUP を持つ)
        /// </summary>
        public static ResourceDictionary ScanRibbonTabResource
        {
            get
            {
                if (null == _scanRibbonTabResource)
                {
                    Uri resourceLocater = new Uri("/elroVo.Editor.Integrate.Editor;component/Resources/ScanRibbonTabResource.xaml", UriKind.Relative);
                    _scanRibbonTabResource = Application.LoadComponent(resourceLocater) as ResourceDictionary;
                }
                return _scanRibbonTabResource;
            }
        }
    }
}
