/*
 * Like the style preview dictionary, merges resources only when the design-mode default value
 * reads true; here it adds the browser glossary file through CDtGlossaryHelper, leaving the
 * dictionary empty at run time.
 */
using System.ComponentModel;
using System.Windows;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Resource
{
    /// <summary>
    /// Preview Resource Files
    /// </summary>
    public class GlossaryPreviewResourceDictionary : ResourceDictionary
    {
        public GlossaryPreviewResourceDictionary()
        {
            if ((bool)DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty,
                typeof(DependencyObject)).Metadata.DefaultValue)
            {
                CDtGlossaryHelper.AddGlossaryResource(this.MergedDictionaries, "gl_elrovo_browser.xaml");
            }

        }
    }
}
