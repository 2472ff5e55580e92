/*
 * A resource dictionary that merges the browser glossary resources only inside a design tool, so
 * glossary references resolve while designing.
 */
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 用語集ResourceDictionayクラスです。
    /// </summary>
    public class CDtGlossaryPreviewResourceDictionary : System.Windows.ResourceDictionary
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtGlossaryPreviewResourceDictionary()
        {
            // Reads the default of the design-mode property for DependencyObject, which is false
            // at run time and true inside the designer.
            if ((bool)System.ComponentModel.DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(System.Windows.DependencyObject)).DefaultValue)
            {
                // デザイナ表示時のみ用語集の参照リソースを追加する。
                CDtGlossaryHelper.AddGlossaryResource(MergedDictionaries, "gl_elrovo_browser.xaml");
            }
        }
    }
}
