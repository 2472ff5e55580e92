/*
 * Holds the state of one binder editing mode: the status view models, lazily built view models,
 * the WPF views that show them, and values kept between mode switches such as zoom and the last
 * navigation tab. BinderStatusViewModel and CommonStatusViewModel are assigned from outside. Every
 * lazily built view model depends on BinderStatusViewModel, either directly or through
 * BinderViewModelComponent, so the status view model must be assigned before any of them is first
 * read. The view properties are filled by CDtBinderEditingModeProcessor, which also reads and
 * writes the zoom and tab values when the mode is entered or left. Dispose releases only the work
 * pane view model and the shared component.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.Editor.Binder.Editor.View;
using Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using CDtPropertyPaneViewModel = Selnevel.elroVo.Editor.Binder.Editor.ViewModel.CDtPropertyPaneViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>
    /// ビューモデルや編集モードにとって重要なデータのコンテナクラスです。
    /// ※単純にロジックの塊であるクラスを作ることは禁止する。<br/>
    ///   必ずiWが持つ「あるべきデータ、あるべきルール」を実装すること。
    /// </summary>
    /// <remarks>
    /// <para>※コンテナクラスではあるが、リスト型のプロパティは持たないこと。<br/>
    /// ※パブリックインスタンスプロパティ用のパブリックpartialメソッドは避けること。<br/>
    /// ※プロパティの形式が複数ある場合は、自動生成プロパティ→メソッド化されたプロパティ→フィールドを<br/>
    ///     使った形式の順番で記載すること。</para>
    /// </remarks>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class CDtBinderEditingModeData : IDisposable
    {
        /// <summary>このクラスの名前</summary>
        private const string LOG_CLASS_NAME = "CDtBinderEditingModeData";

        #region メンバ変数

        /// <summary>
        /// Set once the first Dispose(bool) call completes, so later calls do nothing.
        /// </summary>
        private bool m_disposed; //廃棄フラグ

        #endregion メンバ変数

        /// <summary>
        /// バインダーのステータスビューモデルを取得・設定します。
        /// </summary>
        /// <value>バインダーのステータスビューモデル</value>
        public CDtBinderStatusViewModel BinderStatusViewModel { get; set; }

        /// <summary>
        /// 共通ステータスビューモデルを取得・設定します。
        /// </summary>
        /// <value>共通ステータスビューモデル</value>
        public CDtCommonStatusViewModel CommonStatusViewModel { get; set; }

        #region プロパティ

        #region ViewModelComponent

        /// <summary>
        /// バインダーモジュールのコンポーネントのビューモデルを取得・設定します。
        /// </summary>
        /// <value>バインダーのビューモデルのコンポーネント</value>
        public CDtBinderViewModelComponent BinderViewModelComponent
        {
            // Built on first read from whatever BinderStatusViewModel holds at that moment. Later
            // changes to BinderStatusViewModel do not reach an instance that already exists.
            get
            {
                return _binderViewModelComponent ??
                       (_binderViewModelComponent = new CDtBinderViewModelComponent(BinderStatusViewModel));
            }
        }

        /// <summary>
        /// Shared instance passed to most of the other view models, so they all see one component.
        /// </summary>
        private CDtBinderViewModelComponent _binderViewModelComponent;

        #endregion ViewModelComponent

        #region RibbonViewModel

        /// <summary>
        /// 印刷リボンタブのビューモデルを取得・設定します。
        /// </summary>
        /// <value>印刷リボンタブのビューモデル</value>
        public CDtPrintRibbonViewModel PrintRibbonViewModel
        {
            get
            {
                // Reading BinderViewModelComponent here creates the shared component first if it
                // does not exist yet, so reading this property alone is enough to build both.
                return _printRibbonViewModel ??
                       (_printRibbonViewModel = new CDtPrintRibbonViewModel(BinderStatusViewModel,
                                                                            BinderViewModelComponent));
            }

            // A value set here replaces the cached instance, and the getter returns it from then
            // on. Setting null makes the next read build a new one.
            set { _printRibbonViewModel = value; }
        }

        private CDtPrintRibbonViewModel _printRibbonViewModel;

        /// <summary>
        /// 印刷リボンタブのビューモデルを取得・設定します。
        /// </summary>
        /// <value>印刷リボンタブのビューモデル</value>
        public CDtExtraPrintRibbonViewModel ExtraPrintRibbonViewModel
        {
            get
            {
                // Built like PrintRibbonViewModel from the same status and component, but it has
                // no setter, so this cached instance cannot be replaced from outside.
                return _extraPrintRibbonViewModel ??
                       (_extraPrintRibbonViewModel = new CDtExtraPrintRibbonViewModel(BinderStatusViewModel,
                                                                            BinderViewModelComponent));
            }
        }

        private CDtExtraPrintRibbonViewModel _extraPrintRibbonViewModel;

        #endregion RibbonViewModel

        #region PaneViewModel

        /// <summary>
        /// プロパティーペインのビューモデルを取得・設定します。
        /// </summary>
        /// <value>プロパティーペインのビューモデル</value>
        public CDtPropertyPaneViewModel PropertyPaneViewModel
        {
            get
            {
                // The alias at the top of the file fixes which CDtPropertyPaneViewModel type this
                // is, because several imported namespaces are in scope.
                return _propertyPaneViewModel ??
                       (_propertyPaneViewModel =
                        new CDtPropertyPaneViewModel(BinderStatusViewModel, BinderViewModelComponent));
            }

            set { _propertyPaneViewModel = value; }
        }

        private CDtPropertyPaneViewModel _propertyPaneViewModel;

        /// <summary>
        /// ステータスバーのビューモデルを取得・設定します。
        /// </summary>
        /// <value>ステータスバーのビューモデル</value>
        public CDtStatusbarViewModel StatusbarViewModel
        {
            get
            {
                // Needs only the status view model and never reads BinderViewModelComponent, so
                // reading it does not create the component.
                return _statusbarViewModel ??
                       (_statusbarViewModel = new CDtStatusbarViewModel(BinderStatusViewModel));
            }
        }

        private CDtStatusbarViewModel _statusbarViewModel;

        /// <summary>
        /// 文書ツリーのビューモデルを取得・設定します。
        /// </summary>
        /// <value>文書ツリーのビューモデル</value>
        public CDtDocumentTreeViewModel DocumentTreeViewModel
        {
            get
            {
                return _documentTreeViewModel ??
                       (_documentTreeViewModel =
                        new CDtDocumentTreeViewModel(BinderStatusViewModel, BinderViewModelComponent));
            }

            set { _documentTreeViewModel = value; }
        }

        private CDtDocumentTreeViewModel _documentTreeViewModel;

        /// <summary>
        /// 原本ドキュメントリストのビューモデルを取得・設定します。
        /// </summary>
        /// <value>原本ドキュメントリストのビューモデル</value>
        public CDtOriginalDocumentListViewModel OriginalDocumentListViewModel
        {
            get
            {
                // The only view model built from the component alone. It still depends on
                // BinderStatusViewModel, because creating the component reads it.
                return _originalDocumentListViewModel ??
                       (_originalDocumentListViewModel = new CDtOriginalDocumentListViewModel(BinderViewModelComponent));
            }

            set { _originalDocumentListViewModel = value; }
        }

        private CDtOriginalDocumentListViewModel _originalDocumentListViewModel = null;

        #endregion PaneViewModel

        #region WorkpaneViewModel

        /// <summary>
        /// プレビューのプロパティバッグのビューモデルを取得・設定します。
        /// </summary>
        /// <value>プレビューのプロパティバッグのビューモデル</value>
        public CDtWorkPaneViewModel WorkPaneViewModel
        {
            get
            {
                // CDtBinderEditingModeProcessor.GetWorkPaneView passes this instance to the view
                // constructor, so the first view creation also builds this view model.
                return _workPaneViewModel ??
                       (_workPaneViewModel = new CDtWorkPaneViewModel(BinderStatusViewModel, BinderViewModelComponent));
            }
        }

        private CDtWorkPaneViewModel _workPaneViewModel;

        #endregion WorkpaneViewModel

        #region RibbonView

        /// <summary>
        /// 印刷リボンビューの取得・設定を行います。
        /// </summary>
        /// <value>印刷リボンビュー</value>
        public CDtPrintRibbonView PrintRibbonView { get; set; }

        /// <summary>
        /// 印刷リボンビューの取得・設定を行います。
        /// </summary>
        /// <value>印刷リボンビュー</value>
        public CDtExtraPrintRibbonView ExtraPrintRibbonView { get; set; }

        #endregion PaneView

        #region Workpane(中央ペインビュー)

        /// <summary>
        /// プレビュービューを取得・設定します。
        /// </summary>
        /// <value>プレビュービュー</value>
        public CDtWorkPaneView WorkPaneView { get; set; }

        #endregion PaneView

        #region Workpane(中央ペインビュー)

        /// <summary>
        /// リストペインビューを取得・設定します。
        /// </summary>
        /// <value>リストペインビュー</value>
        public CDtDocumentTreeView DocumentTreeView { get; set; }

        /// <summary>
        /// プロパティーペインビューを取得・設定します。
        /// </summary>
        /// <value>プロパティーペインビュー</value>
        public CDtPropertyPaneView PropertyPaneView { get; set; }

        /// <summary>
        /// プロパティーペインタイトルビューを取得・設定します。
        /// </summary>
        /// <value>プロパティーペインタイトルビュー</value>
        public CDtPropertyPaneTitleView PropertyPaneTitleView { get; set; }

        /// <summary>
        /// ステータスバービューを取得・設定します。
        /// </summary>
        /// <value>ステータスバービュー</value>
        public CDtStatusbarView StatusBarView { get; set; }

        /// <summary>
        /// 原本ドキュメントリストビューを取得・設定します。
        /// </summary>
        /// <value>原本ドキュメントリストビュー</value>
        public CDtOriginalDocumentListView OriginalDocumentListView { get; set; }

        #endregion Workpane(中央ペインビュー)

        #region Keep

        /// <summary>
        /// ロード済み設定を取得・設定を行います。
        /// </summary>
        /// <value>ロード済み設定</value>
        public DtPaneKinds LoadedSettingKinds { get; set; }

        /// <summary>
        /// ズーム値を取得・設定を行います。
        /// </summary>
        /// <value>ズーム値</value>
        public double Zoom { get; set; }

        /// <summary>
        /// ズームモードを取得・設定を行います。
        /// </summary>
        /// <value>ズームモード</value>
        public DtZoomModes ZoomMode { get; set; }

        /// <summary>
        /// 最後に選択されたナビゲーションタブ情報を取得・設定を行います。
        /// </summary>
        /// <value>最後に選択されたナビゲーションタブ情報</value>
        public CDtNavigationTabInfo LastSelectedNavigationTabInfo { get; set; }

        #endregion

        #endregion プロパティ

        #region public メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBinderEditingModeData()
        {
            // Starting values for a mode that has never been left.
            // CDtBinderEditingModeProcessor.ModeChangedFinalize overwrites Zoom and ZoomMode with
            // the status view model's current values.
            this.LoadedSettingKinds = DtPaneKinds.None;
            // The default zoom value used until the first mode exit copies a real one back.
            this.Zoom = 0.25;
            this.ZoomMode = Integrate.Editor.DtZoomModes.Select;
        }

        /// <summary>
        /// 自クラスの廃棄処理を行います。
        /// </summary>
        public void Dispose()
        {
            // The finally block writes the end log entry even if disposal throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Dispose");

                // Passing true releases the managed view models. The disposed flag inside makes a
                // repeated Dispose a no-op.
                Dispose(true);
                // The standard dispose pattern: the object was already cleaned up, so the
                // finalizer queue is told to skip it.
                GC.SuppressFinalize(this); //デストラクタを呼ばない

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }

        /// <summary>
        /// 自クラスの廃棄処理を行います。
        /// </summary>
        /// <param name='i_disposing'>ガーベッジコレクタからの呼び出し判定[true:Dispose, false:デストラクタ]</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                // The argument is logged so entries show whether the call came from Dispose or
                // from the finalizer path.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".Dispose",
                                                        CDtDefines.Logger.LogArgFormat, i_disposing);

                //廃棄されていない場合
                if (m_disposed == false)
                {
                    //trueの場合
                    if (i_disposing == true)
                    {
                        //各ViewModelを廃棄する
                        if (_workPaneViewModel != null)
                        {
                            // The field is set to null after disposal, so a later read of
                            // WorkPaneViewModel would build a new instance through its getter.
                            _workPaneViewModel.Dispose();
                            _workPaneViewModel = null;
                        }

                        // The component is disposed after the work pane view model, which was
                        // built with it. Other view models that hold the component are not
                        // disposed here.
                        if (_binderViewModelComponent != null)
                        {
                            _binderViewModelComponent.Dispose();
                            _binderViewModelComponent = null;
                        }
                    }

                    //廃棄フラグをONにする
                    m_disposed = true;
                }
            }
            finally
            {
                // Runs even when a view model's Dispose throws. In that case m_disposed stays
                // false and a later call tries again.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }

        #endregion public メソッド
    }
}
