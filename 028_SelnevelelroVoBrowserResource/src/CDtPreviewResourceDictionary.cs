/*
 * At construction, and only when the design-mode property's default value reads true (as it does
 * inside a XAML designer), merges StyleBase.xaml into this dictionary so previews show the shared
 * styles; at run time it stays empty.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Selnevel.elroVo.Browser.Resource
{
    /// <summary>
    /// Preview Resource Files
    /// </summary>
    public class CDtPreviewResourceDictionary : ResourceDictionary
    {
        public CDtPreviewResourceDictionary()
        {
            if ((bool)DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty,
                typeof(DependencyObject)).Metadata.DefaultValue)
            {
                // StyleBaseをロードしこのディクショナリに追加
                var targetDirecotory = new Uri("/elroVo.CommonUI.Style;component/StyleBase.xaml", UriKind.Relative);
                var libraryDirectory = (ResourceDictionary)Application.LoadComponent(targetDirecotory);
                this.MergedDictionaries.Add(libraryDirectory);

            }

        }
    }
}
