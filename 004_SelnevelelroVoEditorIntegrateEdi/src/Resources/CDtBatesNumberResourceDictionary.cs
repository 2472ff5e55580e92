/*
 * Lazily loads the Bates number ribbon ResourceDictionary from a XAML component in this assembly,
 * then hands back the cached copy on later reads from the same thread.
 */
using System;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Resources
{
    /// <summary>
    /// ビューの割り当てを行うリソース
    /// </summary>
    static class CDtBatesNumberResourceDictionary
    {
        /// <summary>
        /// ThreadStatic gives each thread its own cache, so each UI thread loads its own
        /// dictionary. If the loaded object is not a ResourceDictionary, the field stays null and
        /// the next read tries the load again.
        /// </summary>
        [ThreadStatic]
        private static ResourceDictionary _batesNumberRibbonResource;

        public static ResourceDictionary BatesNumberRibbonResource
        {
            get
            {
                if (null == _batesNumberRibbonResource)
                {
                    Uri resourceLocater = new Uri("/elroVo.Editor.Integrate.Editor;component/Resources/BatesNumberResource.xaml", UriKind.Relative);
                    _batesNumberRibbonResource = Application.LoadComponent(resourceLocater) as ResourceDictionary;
                }
                return _batesNumberRibbonResource;
            }
        }
    }
}
