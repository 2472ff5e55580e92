/*
 * Resource dictionary whose constructor merges the variable editor glossary file into its
 * MergedDictionaries, but only at run time, not in the designer. Entry and exit are logged around
 * the work.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Resources
{
    public partial class CDtVE_Dictionary : ResourceDictionary
    {
        public CDtVE_Dictionary()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Reads the default value of the design-mode property to decide whether to merge.
                // In the designer the glossary is left out and the dictionary stays as loaded.
                if (!(Boolean)DesignerProperties.IsInDesignModeProperty.GetMetadata(
                                    typeof(DependencyObject)).DefaultValue)
                {
                    // 用語集リソースを追加
                    Selnevel.elroVo.Library.UI.CDtGlossaryHelper.AddGlossaryResource(this.MergedDictionaries, "gl_elrovo_variable_editor.xaml");
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        } 
    }
}
