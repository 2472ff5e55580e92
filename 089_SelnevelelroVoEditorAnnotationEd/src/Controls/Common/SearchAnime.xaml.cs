/*
 * Code-behind for a XAML user control that adds no logic of its own; its constructor only loads
 * the markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls.Common
{
    /// <summary>
    /// SearchAnime.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtSearchAnime : UserControl
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSearchAnime()
        {
            InitializeComponent();
        }
        #endregion
    }
}
