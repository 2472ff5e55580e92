/*
 * Code-behind for a modal save-destination dialog that only loads the content and bindings
 * declared in its XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// ダイアログ「ベイツナンバー原本保存先選択」を定義するクラスの実装を提供します。
    /// </summary>
    public partial class CDtBatesNumberSaveDestinationDialog : Window
    {
        /// <summary>
        /// <see cref="CDtBatesNumberSaveDestinationDialog"/>のインスタンスを初期化します。
        /// </summary>
        public CDtBatesNumberSaveDestinationDialog()
        {
            InitializeComponent();
        }
    }
}
