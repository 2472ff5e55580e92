/*
 * Code-behind for a XAML resource dictionary; the constructor adds no logic of its own.
 */
using System.Windows;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// CDtUIFieldTemplate.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtUIFieldTemplate : ResourceDictionary
    {

        public CDtUIFieldTemplate()
        {
        }

    }
}
