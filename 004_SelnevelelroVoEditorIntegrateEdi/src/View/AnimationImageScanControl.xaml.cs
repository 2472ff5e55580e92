/*
 * Code-behind for a control defined in XAML; its constructor only loads that markup through
 * InitializeComponent and sets up nothing else.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// スキャン中のアニメーション表示コントロール
    /// </summary>
    public partial class CDtAnimationImageScanControl
    {
        public CDtAnimationImageScanControl()
        {
            InitializeComponent();
        }
    }
}
