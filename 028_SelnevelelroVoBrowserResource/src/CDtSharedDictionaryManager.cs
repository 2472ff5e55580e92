/*
 * Hands out process-wide resource dictionaries for the browser, loading each XAML component on
 * first access and returning the same instance afterwards. Each dictionary's check-and-load runs
 * under a lock, so concurrent first callers load it once. The theme color is stored in
 * CDtSharedColorDictionaryManager; SharedColorDictionary seeds it from the system setting on its
 * first read, and UpdateIconWithColor switches icon sets to match the current color.
 */
using System;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.CommonUI.Style;

namespace Selnevel.elroVo.Browser.Resource
{
    /// <summary>
    /// Manage Resource Files for Browser application
    /// </summary>
    public static class CDtSharedDictionaryManager
    {
        /// <summary>
        /// Guards only the lazy load of s_sharedDictionary; the null check must stay inside the
        /// lock or two threads could both load StyleBase.xaml.
        /// </summary>
        private static object s_sharedDictionaryLock = new Object();
        private static ResourceDictionary s_sharedDictionary = null;
        /// <summary>
        /// StyleBase.xaml
        /// </summary>
        public static ResourceDictionary SharedDictionary
        {
            get
            {
                lock (s_sharedDictionaryLock)
                {
                    if (s_sharedDictionary == null)
                    {
                        var targetDirecotory = new Uri("/elroVo.CommonUI.Style;component/StyleBase.xaml", UriKind.Relative);
                        s_sharedDictionary = (ResourceDictionary)Application.LoadComponent(targetDirecotory);
                    }
                }
                // Read outside the lock; once assigned, the field is never reset, so later callers
                // get the same instance.
                return s_sharedDictionary;
            }
        }

        private static object s_sharedRibbonDictionaryLock = new Object();
        private static ResourceDictionary s_sharedRibbonDictionary = null;
        /// <summary>
        /// RibbonResource.xaml
        /// </summary>
        public static ResourceDictionary SharedRibbonDictionary
        {
            get
            {
                lock (s_sharedRibbonDictionaryLock)
                {
                    if (s_sharedRibbonDictionary == null)
                    {
                        var targetDirecotory = new Uri("/elroVo.CommonUI.Controls;component/Ribbon/Resources/RibbonResource.xaml", UriKind.Relative);
                        s_sharedRibbonDictionary = (ResourceDictionary)Application.LoadComponent(targetDirecotory);
                        
                    }
                }
                return s_sharedRibbonDictionary;
            }
        }

        private static ResourceDictionary s_sharedRibbonDefaultDictionary = null;
        /// <summary>
        /// RibbonDefaultStyle.xaml
        /// </summary>
        public static ResourceDictionary SharedRibbonDefaultDictionary
        {
            get
            {
                // Reuses the lock of SharedRibbonDictionary rather than one of its own, so first
                // loads of these two ribbon dictionaries wait on each other.
                lock (s_sharedRibbonDictionaryLock)
                {
                    if (s_sharedRibbonDefaultDictionary == null)
                    {
                        var targetDirecotory = new Uri("/elroVo.CommonUI.Controls;component/Ribbon/Resources/RibbonDefaultStyle.xaml", UriKind.Relative);
                        s_sharedRibbonDefaultDictionary = (ResourceDictionary)Application.LoadComponent(targetDirecotory);
                    }
                }
                return s_sharedRibbonDefaultDictionary;
            }
        }

        private static object s_sharedRibbonAllTabDictionaryLock = new Object();
        private static ResourceDictionary s_sharedRibbonAllTabDictionary = null;
        /// <summary>
        /// RibbonAllTabResource.xaml
        /// </summary>
        public static ResourceDictionary SharedRibbonAllTabDictionary
        {
            get
            {
                lock (s_sharedRibbonAllTabDictionaryLock)
                {
                    if (s_sharedRibbonAllTabDictionary == null)
                    {
                        var targetDirecotory = new Uri("/elroVo.Browser.View;component/Components/Ribbon/RibbonAllTabResource.xaml", UriKind.Relative);
                        s_sharedRibbonAllTabDictionary = (ResourceDictionary)Application.LoadComponent(targetDirecotory);
                    }
                }
                return s_sharedRibbonAllTabDictionary;
            }
        }
        /// <summary>
        /// Pass-through to CDtSharedColorDictionaryManager; no color state is kept in this class.
        /// </summary>
        public static DtThemeColor StyleColor
        {
            get
            {
                return CDtSharedColorDictionaryManager.StyleColor;
            }
            set
            {
                CDtSharedColorDictionaryManager.StyleColor = value;
                
                return;
            }
        }

        /// <summary>
        /// Set after the first read of SharedColorDictionary; it is not locked, so two first reads
        /// at once may each apply the system color.
        /// </summary>
        private static bool s_setColorFlag = false;
        public static ResourceDictionary SharedColorDictionary
        {
            get
            {
                if (!s_setColorFlag)
                {
                    // Overwrites any StyleColor set before this first read with the browser window
                    // color from system settings; only colors set after this getter has run once
                    // survive.
                    CDtSharedColorDictionaryManager.StyleColor = CDtBasicSystemSettingManager.GetBrowserWindowColor;
                    s_setColorFlag = true;
                }
                return CDtSharedColorDictionaryManager.SharedColorDictionary;
            }
        }

        public static void UpdateIconWithColor()
        {
            // Only BLACK selects the light icon set; every other theme color falls to the base
            // set. Call after changing StyleColor so icons match.
            if (StyleColor == DtThemeColor.BLACK)
            {
                CDtBitmapUriSourceViewModel.SetLightColor();
            }
            else
            {
                CDtBitmapUriSourceViewModel.SetBaseColor();
            }
        }
    }
}
