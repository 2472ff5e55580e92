/*
 * Backs the outer output icon window. The constructor creates the navigation view model, attaches
 * the given logic view model with a UI agent for the window, requests the outer-process command
 * manager, and then publishes the initialized command. Status and screen type are fixed values.
 * Disposal releases the navigation view model once.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using System;
using System.Windows;

namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// アイコン出力アウター アウトプットウィンドウ ビューモデルクラスです。
    /// </summary>
    public class CDtOuterOutputIconViewModel : CDtWindowViewModelBase
    {
        #region メンバ変数

        /// <summary>
        /// ナビゲーションセクション ビューモデル
        /// </summary>
        private CDtNavigationViewModel m_navigationViewModel;

        /// <summary>
        /// オブジェクトの破棄判定用変数
        /// </summary>
        private bool m_disposed;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="i_window">ウインドウ</param>
        /// <param name="i_logicVM">ロジック ビューモデル</param>
        public CDtOuterOutputIconViewModel(Window i_window, CDtLogicViewModel i_logicVM) : base(DtBrowserType.OuterOutputIcon)
        {
            // Start and end are logged even when construction throws, but the exception itself is
            // not caught here.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                this.m_navigationViewModel = new CDtNavigationViewModel(this);

                this.LogicViewModel = i_logicVM;
                // The agent and the command manager are set up before the initialized command is
                // published, so that command runs against a logic view model already bound to this
                // window.
                this.LogicViewModel.Agent = new CDtUIAgent(this, i_window);
                this.LogicViewModel.GetCommandManager(DtCommandManagerType.OuterProcess);

                this.CommandPublisher.Execute(DtCommandId.OuterOutputIconInitialized);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region アプリケーション ステータス

        /// <summary>
        /// アプリケーション ステータスを取得、設定する
        /// </summary>
        /// <value>アプリケーション ステータス</value>
        public override DtApplicationStatus ApplicationStatus
        {
            get
            {
                // Always reports data extraction, and the setter discards any value, so assigning
                // this property has no effect.
                return DtApplicationStatus.DataExtraction;
            }

            set
            {
            }
        }

        #endregion

        #region 画面種別プロパティ

        /// <summary>
        /// 画面種別を取得します。
        /// </summary>
        /// <value>画面種別</value>
        public override DtBrowserType Type
        {
            get
            {
                return DtBrowserType.OuterOutputIcon;
            }
        }

        #endregion

        #region ナビゲーションセクション ビューモデル

        /// <summary>
        /// ナビゲーションセクション ビューモデルを取得します。
        /// </summary>
        public override CDtNavigationViewModel NavigationViewModel
        {
            get
            {
                return this.m_navigationViewModel;
            }
        }

        #endregion

        #region メソッド

        #region リソースの解放

        /// <summary>
        /// 終了処理を行います。
        /// （共通インターフェース）
        /// </summary>
        /// <param name="i_disposing">デストラクタフラグ</param>
        protected override void Dispose(bool i_disposing)
        {
            // オブジェクトの破棄がされていない場合は破棄処理を行う
            if (!this.m_disposed)
            {
                // The navigation view model is released only on an explicit dispose; a call with
                // false just marks the object as disposed.
                if (i_disposing)
                {
                    if (this.m_navigationViewModel != null)
                    {
                        this.m_navigationViewModel.Dispose();
                    }
                }

                // Set even when nothing was released, so a second call skips the release, while
                // the base class is still called on every call.
                this.m_disposed = true;
            }

            // 親クラスの処理を呼び出す
            base.Dispose(i_disposing);
        }

        #endregion

        #endregion
    }
}
