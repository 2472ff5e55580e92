using System;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane {
    /// <summary>
    /// CDtWorkPaneView 
    /// </summary>
    public partial class CDtWorkPaneView : UserControl {
        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private static Object s_LockObject = new Object();
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtWorkPaneView() {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dataContext">WorkPaneOperateUIよりコントローラオブジェクトの初期化・Binding</param>
        public CDtWorkPaneView(Object i_dataContext) {
            // The static lock serializes construction across all instances. DataContext is set
            // first so the elements built by InitializeComponent inherit the view model from the
            // start.
            lock (s_LockObject) {
                //DataContextにコントロールのViewModel情報を設定
                this.DataContext = i_dataContext;  
                
                InitializeComponent();
            }
        }
        #endregion
    }
}
