/*
 * Loads the ribbon tab resource dictionary from the assembly's XAML component on first access and
 * caches it for later reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Media.Effects;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.SettingsImportExport;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Resources
{
    /// <summary>
    /// アドインペインの UI ResourceDictioneryを定義するための名前空間
    /// </summary>
    public static class CDtAnnotationResourceDictionary
    {
        /// <summary>
        /// アドインペインの UIリソース辞書クラス(xaml のComponentResourceKey への分離を暗黙で行なってくれる)
        /// </summary>
        [ThreadStatic]
        private static ResourceDictionary _annotationRibbonTabResource;

        /// <summary>
        /// アドインペインの UIリソース辞書クラスの Getter
        /// </summary>
        public static ResourceDictionary AnnotationRibbonTabResource
        {
            get
            {
                // The field is [ThreadStatic], so each thread loads and keeps its own instance. If
                // the loaded object is not a ResourceDictionary, the field stays null and the load
                // is tried again on the next access.
                if (_annotationRibbonTabResource == null)
                {
                    // ResourcrDictionaryを読み込む
                    _annotationRibbonTabResource = Application.LoadComponent(new Uri("/elroVo.Editor.Annotation.Editor;component/Resources/AnnotationRibbonTabResource.xaml", UriKind.Relative)) as ResourceDictionary;
                }
                return _annotationRibbonTabResource;
            }
        }
    }
}
