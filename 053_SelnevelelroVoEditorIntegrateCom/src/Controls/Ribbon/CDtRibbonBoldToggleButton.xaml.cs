/*
 * Loads the bold toggle button's markup, running InitializeComponent under a static lock so that
 * no two instances of this class initialize at once, even on different threads.
 */
namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Ribbon
{
    /// <summary>Ribbon太字ボタン</summary>
    public partial class CDtRibbonBoldToggleButton
    {
        #region コンストラクタ

        /// <summary>コンストラクタ</summary>
        public CDtRibbonBoldToggleButton() : base()
        {
            lock (s_LockObject)
            {
                InitializeComponent();
            }
        }

        #endregion

        #region スレッド用オブジェクト

        /// <summary>ロック用オブジェクト</summary>
        private static object s_LockObject = new object();

        #endregion
    }
}
