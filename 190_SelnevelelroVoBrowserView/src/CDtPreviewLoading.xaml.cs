/*
 * Plays the "Storyboard_loading" animation while the control is visible and stops it when it is
 * hidden. The storyboard is looked up on the first visibility change and cached; while the lookup
 * finds nothing, it is retried on each later change and nothing animates.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// PreviewLoading.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtPreviewLoading : UserControl
    {
        /// <summary>
        /// アニメーションを保持するストーリーボード。
        /// </summary>
        Storyboard m_storyboard;


        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPreviewLoading"/> class.
        /// </summary>
        public CDtPreviewLoading()
        {
            InitializeComponent();
        }

        #region eventhandler

        /// <summary>
        /// 回転アイコンを開始，停止するUserControlの表示で発生するイベントのハンドラ。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">DependencyPropertyChangedEventArgsオブジェクト。</param>
        private void userControlIsVisibleChangedEventHandler(
            object sender,
            DependencyPropertyChangedEventArgs e)
        {
            if (m_storyboard == null) // 初回無条件に
            {
                m_storyboard = this.TryFindResource("Storyboard_loading") as Storyboard;
            }

            if (m_storyboard != null)
            {
                // NewValue is the boxed IsVisible value, so Equals(true) is true only when the
                // control becomes visible.
                if (e.NewValue.Equals(true))
                {
                    m_storyboard.Begin();
                }
                else
                {
                    m_storyboard.Stop();
                }
            }
        }

        #endregion
    }
}
