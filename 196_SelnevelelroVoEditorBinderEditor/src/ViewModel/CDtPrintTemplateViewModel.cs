/*
 * Backs the print template list of the binder editor: its properties and most of its commands read
 * through to, or forward to, the PrintTemplate part of a shared binder component, and it adds
 * drag-and-drop reordering of the template buttons inside a ScrollViewer. A press over a template
 * button stores drag-ready data (screen position, template, button size) in
 * m_mouseLeftButtonDownData. A later mouse move beyond the system drag distance wraps that data
 * with the editor ID under a private format and runs DoDragDrop. While the drag is over the list,
 * the over handler auto-scrolls near the edges and draws a red caret line at the target row
 * boundary through an adorner held in m_caretLineAdorner. The drop handler turns the pointer
 * position into a row index and asks the component to move the template. Starting the drag and the
 * enter, over and drop handlers are all gated by canDragDrop, and the receiving side accepts only
 * payloads carrying this editor's ID.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.CommonUI.Controls;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
    using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
    using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
    using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
    using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;

    /// <summary>
    /// プリントテンプレート用のViewModelです。
    /// </summary>
    public class CDtPrintTemplateViewModel : CDtViewModelBase
    {
        #region Constant

        /// <summary>
        /// ログ用のクラス名です。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrintTemplateViewModel";

        /// <summary>
        /// システム定義の印刷テンプレート情報用フォーマットです。
        /// </summary>
        private const string PRINT_TEMPLATE_ITEMS_SOURCE_DATA_FORMAT = "Selnevel-elroVo-Print-Template-Items-Source-Data";

        /// <summary>
        /// オートスクロールする境界線からの距離です。
        /// </summary>
        private const double AUTO_SCROLL_MARGIN = 20;

        /// <summary>
        /// オートスクロールのオフセット値です。
        /// </summary>
        private const double AUTO_SCROLL_OFFSET = 12;
        #endregion

        #region Define class

        /// <summary>
        /// プリントテンプレートのドラッグ開始時に使用される情報の格納クラスです。
        /// </summary>
        private class CDtPrintTemplateDragReadyData {
            /// <summary>
            /// マウスのポジション情報です。
            /// </summary>
            internal Point? MousePosition {
                get;
                set;
            }

            /// <summary>
            /// プリントテンプレートのボタンサイズなど情報です。
            /// </summary>
            internal CDtButtonSizeInformation ButtonSizeInformation {
                get;
                set;
            }

            /// <summary>
            /// プリントテンプレートのアイテムです。
            /// </summary>
            internal CDtPrintTemplateItemData HitTemplate {
                get;
                set;
            }

            /// <summary>
            /// 本クラスのデフォルトコンストラクタです。
            /// </summary>
            internal CDtPrintTemplateDragReadyData() {
                // The drag-ready state starts with a position of (0,0) but no template, and
                // previewMouseMoveCommandExecute starts a drag only once HitTemplate is set by
                // setDragReadyData, so a fresh instance never begins a drag by itself;
                // clearDragReadyData later sets the position to null as well.
                this.MousePosition = new Point?(new Point());
                this.ButtonSizeInformation = null;
                this.HitTemplate = null;
            }

            /// <summary>
            /// このオブジェクトの文字列表現を返します。
            /// </summary>
            /// <returns>string:オブジェクトの文字列です。</returns>
            public override string ToString() {
                // The text holds only the base object's string prefixed with "Base: ", so none of
                // the three stored values appear in it.
                StringBuilder builder = new StringBuilder();
                builder.Append("Base: ").Append(base.ToString());
                return builder.ToString();
            }
        }

        /// <summary>
        /// プリントテンプレートのドラッグ時に使用される情報の格納クラスです。
        /// </summary>
        private class CDtPrintTemplateDragData {

            /// <summary>
            /// ドラッグ可能なエディターIDです。
            /// </summary>
            internal string EditorID {
                get;
                set;
            }

            /// <summary>
            /// プリントテンプレートのボタンサイズなど情報です。
            /// </summary>
            internal CDtButtonSizeInformation ButtonSizeInformation {
                get;
                set;
            }

            /// <summary>
            /// プリントテンプレートのアイテムです。
            /// </summary>
            internal CDtPrintTemplateItemData PrintTemplate {
                get;
                set;
            }

            /// <summary>
            /// 本クラスのデフォルトコンストラクタです。
            /// </summary>
            internal CDtPrintTemplateDragData() {
                // EditorID is overwritten with the current editor's ID before the object is placed
                // on the drag data, and getPrintTemplateDragData accepts the payload only when
                // that ID equals the receiving editor's ID.
                this.EditorID = string.Empty;
                this.ButtonSizeInformation = null;
                this.PrintTemplate = null;
            }

            /// <summary>
            /// このオブジェクトの文字列表現を返します。
            /// </summary>
            /// <returns>string:オブジェクトの文字列です。</returns>
            public override string ToString() {
                // As in the drag-ready class, only the base object's string is returned, so the
                // editor ID and template are not shown.
                StringBuilder builder = new StringBuilder();
                builder.Append("Base: ").Append(base.ToString());
                return builder.ToString();
            }
        }

        /// <summary>
        /// ドラッグ時に挿入位置を表示するデコレータクラスです。
        /// </summary>
        private class CDtCaretLineAdorner : Adorner {

            /// <summary>
            /// ライン描画の太さです。
            /// </summary>
            private const double CARET_LINE_THICKNESS = 1.5;

            /// <summary>
            /// 挿入位置を格納するデータです。
            /// </summary>
            public Point Insertpoint {
                get;
                set;
            }

            /// <summary>
            /// ボタンの余白情報です。
            /// </summary>
            public double MarginX {
                get;
                set;
            }

            /// <summary>
            /// 本クラスのデフォルトコンストラクタです。
            /// </summary>
            /// <param name="adornedElement">描画先のコントロールです。</param>
            public CDtCaretLineAdorner(UIElement adornedElement)
                : base(adornedElement) {

                // ヒットテストを無効化
                this.IsHitTestVisible = false;
            }

            /// <summary>
            /// 描画処理をおこないます。
            /// </summary>
            /// <param name="drawingContext">描画先の情報です。</param>
            protected override void OnRender(DrawingContext drawingContext) {
                // The line is drawn in the coordinates of the decorated ScrollViewer;
                // setInsertCaretLine supplies Insertpoint with X as the button width and Y as the
                // boundary between two rows, already corrected for scrolling.
                if (drawingContext != null) {

                    // ペンの定義
                    Pen caretPen = new Pen(new SolidColorBrush(Colors.Red), CDtCaretLineAdorner.CARET_LINE_THICKNESS);

                    // 描画位置
                    if (this.Insertpoint.Y == 0) {
                        // A Y of 0 would put the centre of the 1.5-wide pen on the top edge, so
                        // half the stroke would lie above the element; moving it down by the
                        // thickness keeps the whole line inside, and the adjusted value is written
                        // back to the property.
                        this.Insertpoint = new Point(this.Insertpoint.X, CDtCaretLineAdorner.CARET_LINE_THICKNESS);
                    }

                    // The line starts at the button's left margin and spans the button width, so
                    // with MarginX 4 and width 120 it runs from x 4 to x 124, lined up with the
                    // buttons.
                    Point startPoint = new Point(this.MarginX, this.Insertpoint.Y);
                    Point endPoint = new Point(this.Insertpoint.X + this.MarginX, this.Insertpoint.Y);

                    drawingContext.DrawLine(caretPen, startPoint, endPoint);
                }
            }
        }

        /// <summary>
        /// プリントテンプレートのボタンサイズなど情報を格納するクラスです。
        /// </summary>
        private class CDtButtonSizeInformation {

            /// <summary>
            /// ボタンの横幅です。
            /// </summary>
            internal double Width {
                get;
                set;
            }

            /// <summary>
            /// ボタンの高さです。
            /// </summary>
            internal double Height {
                get;
                set;
            }

            /// <summary>
            /// ボタンの余白です。
            /// </summary>
            internal Thickness Margin {
                get;
                set;
            }

            /// <summary>
            /// All values stay zero until setDragReadyData copies the hit button's ActualWidth,
            /// ActualHeight and Margin; the row height used for index maths is Height plus the top
            /// and bottom margin.
            /// </summary>
            public CDtButtonSizeInformation() {
                this.Width = 0;
                this.Height = 0;
                this.Margin = new Thickness();
            }
        }
        #endregion

        #region Member variable
        /// <summary>
        /// バインダートッププロパティ用のビューモデルのコンポーネントです。
        /// </summary>
        private CDtBinderViewModelComponent m_binderViewModelComponent;

        /// <summary>
        /// プリントテンプレートのドラッグ開始時に使用される情報の格納オブジェクトです。
        /// </summary>
        private CDtPrintTemplateDragReadyData m_mouseLeftButtonDownData;

        /// <summary>
        /// プリントテンプレートのヒットテスト結果のボタン格納オブジェクトです。
        /// </summary>
        private List<Button> m_hitTestTemplateButtonResult;

        /// <summary>
        /// 挿入位置を示すラインデコレータのクラスです。
        /// </summary>
        private CDtCaretLineAdorner m_caretLineAdorner;
        #endregion

        #region Property

        /// <summary>
        /// プリントテンプレート用のリストです。
        /// </summary>
        public CDtSelectableControlData<CDtPrintTemplateItemData> PrintTemplateList {
            get {
                // PrintTemplateList, BinderStatusViewModel and CanEdit read through to the shared
                // component on every get and keep no copy; change notifications for them come from
                // elementPropertyChangedEventHandler forwarding the component's PropertyChanged.
                return m_binderViewModelComponent.PrintTemplate.PrintTemplateList;
            }
        }

        /// <summary>
        /// バインダーの監視情報です。
        /// </summary>
        public CDtBinderStatusViewModel BinderStatusViewModel {
            get {
                return m_binderViewModelComponent.BinderStatusViewModel;
            }
        }

        /// <summary>
        /// 編集可能状態かどうか判定します。
        /// </summary>
        public bool CanEdit {
            get {
                return m_binderViewModelComponent.PrintTemplate.CanEdit;
            }
        }
        #endregion

        #region Binding Command

        /// <summary>
        /// ロード時に実行するイベントです。
        /// </summary>
        private CDtRelayCommand _loadedCommand;

        /// <summary>
        /// プリントテンプレートのデータ初期化通知コマンドです。
        /// </summary>
        private CDtIntegrateRelayCommand _requestDataInitializationCommand;

        /// <summary>
        /// プリントテンプレート更新コマンドです。
        /// </summary>
        private ICommand _updatePrintTemlateDataCommand;

        /// <summary>
        /// プリントテンプレート適用コマンドです。
        /// </summary>
        private ICommand _applyPrintTemplateCommand;

        /// <summary>
        /// プリントテンプレート削除コマンドです。
        /// </summary>
        private ICommand _deletePrintTemplateCommand;

        /// <summary>
        /// 選択されているプリントテンプレートの登録 コマンドです。
        /// </summary>
        private ICommand _registPrintTemplateCommand;

        /// <summary>
        /// プリントテンプレートの管理 コマンドです。
        /// </summary>
        private ICommand _managementPrintTemplateCommand;

        /// <summary>
        /// ドラッグが可能な状態または未確定な状態でコントロールまたはスクロールエリアがマウスオーバーしているときに発生するイベントです。
        /// </summary>
        private CDtIntegrateRelayCommand m_dragReadyCommand;

        /// <summary>
        /// ドラッグが可能な状態または未確定な状態でコントロールまたはスクロールエリアがマウスオーバーしているときに発生するイベントです。
        /// </summary>
        private CDtIntegrateRelayCommand m_cancelDragReadyCommand;

        /// <summary>
        /// コントロールまたはスクロールエリアで、マウスが移動したときに発生するイベントです。
        /// </summary>
        private CDtIntegrateRelayCommand m_previewMouseMoveCommand;

        /// <summary>
        /// コントロールまたはスクロールエリアがマウスオーバーして、ボタンが離された時に発生するイベントです。
        /// </summary>
        private CDtIntegrateRelayCommand m_dragEnterCommand;

        /// <summary>
        /// コントロールまたはスクロールエリアのマウスオーバーを解除したときに発生するイベントです。
        /// </summary>
        private CDtIntegrateRelayCommand m_dragLeaveCommand;

        /// <summary>
        /// コントロールまたはスクロールエリアがマウスオーバーしているときに発生するイベントです。
        /// </summary>
        private CDtIntegrateRelayCommand m_dragOverCommand;

        /// <summary>
        /// ドロップ時に発生するイベントです。
        /// </summary>
        private CDtIntegrateRelayCommand m_dropCommand;

        /// <summary>
        /// ロード時に実行するイベントです。
        /// </summary>
        public ICommand LoadedCommand {
            get {
                if (this._loadedCommand == null) {
                    // Each command is created on the first get and then cached in its field, so
                    // the view binding receives the same instance on every read.
                    this._loadedCommand = new CDtRelayCommand(this.loadedCommandExecute);
                }
                return this._loadedCommand;
            }
        }

        /// <summary>
        /// プリントテンプレートのデータ初期化通知コマンドです。
        /// </summary>
        public ICommand RequestDataInitializationCommand {
            get {
                if (this._requestDataInitializationCommand == null) {
                    this._requestDataInitializationCommand = new CDtIntegrateRelayCommand(requestDataInitializationCommandExecute, false);
                }
                return this._requestDataInitializationCommand;
            }
        }

        /// <summary>
        /// プリントテンプレート更新コマンドです。
        /// </summary>
        public ICommand UpdatePrintTemplateDataCommand {
            get {
                if (this._updatePrintTemlateDataCommand == null) {
                    this._updatePrintTemlateDataCommand = new CDtIntegrateRelayCommand(updatePrintTemlateDataCommandExecute);
                }
                return this._updatePrintTemlateDataCommand;
            }
        }

        /// <summary>
        /// プリントテンプレート適用コマンドです。
        /// </summary>
        public ICommand ApplyPrintTemplateCommand {
            get {
                if (this._applyPrintTemplateCommand == null) {
                    // The CanExecute delegate here, as in the delete, register and management
                    // commands, asks the matching command of the component, so these buttons
                    // enable and disable along with it; the component's common status view model
                    // is passed to the command constructor as well.
                    this._applyPrintTemplateCommand = new CDtIntegrateRelayCommand(applyPrintTemplateCommandExecute, applyPrintTemplateCommandCanExecute, this.m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return this._applyPrintTemplateCommand;
            }
        }

        /// <summary>
        /// プリントテンプレート削除コマンドです。
        /// </summary>
        public ICommand DeletePrintTemplateCommand {
            get {
                if (this._deletePrintTemplateCommand == null) {
                    this._deletePrintTemplateCommand = new CDtIntegrateRelayCommand(deletePrintTemplateCommandExecute, deletePrintTemplateCommandCanExecute, this.m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return this._deletePrintTemplateCommand;
            }
        }

        /// <summary>
        /// 選択されているプリントテンプレートの登録 コマンドです。
        /// </summary>
        public ICommand RegistPrintTemplateCommand {
            get {
                if (this._registPrintTemplateCommand == null) {
                    this._registPrintTemplateCommand = new CDtIntegrateRelayCommand(registPrintTemplateCommandExecute, registPrintTemplateCommandCanExecute, this.m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return this._registPrintTemplateCommand;
            }
        }

        /// <summary>
        /// プリントテンプレートの管理 コマンドです。
        /// </summary>
        public ICommand ManagementPrintTemplateCommand {
            get {
                if (this._managementPrintTemplateCommand == null) {
                    this._managementPrintTemplateCommand = new CDtIntegrateRelayCommand(managementPrintTemplateCommandExecute, managementPrintTemplateCommandCanExecute, this.m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return this._managementPrintTemplateCommand;
            }
        }

        /// <summary>
        /// ドラッグが可能な状態または未確定な状態でコントロールまたはスクロールエリアがマウスオーバーしているときに発生するイベントです。
        /// </summary>
        public ICommand DragReadyCommand {
            get {
                if (this.m_dragReadyCommand == null) {
                    // The drag and drop commands below are bound to events of the template
                    // ScrollViewer; the ready and mouse-move handlers expect the ScrollViewer
                    // itself, while the enter, leave, over and drop handlers expect a
                    // CDtTriggerActionCommandArgs carrying it and the event arguments.
                    this.m_dragReadyCommand = new CDtIntegrateRelayCommand(dragReadyCommandExecute, false);
                }
                return this.m_dragReadyCommand;
            }
        }

        /// <summary>
        /// ドラッグが可能な状態または未確定な状態でコントロールまたはスクロールエリアがマウスオーバーしているときに発生するイベントです。
        /// </summary>
        public ICommand CancelDragReadyCommand {
            get {
                if (this.m_cancelDragReadyCommand == null) {
                    this.m_cancelDragReadyCommand = new CDtIntegrateRelayCommand(cancelDragReadyCommandExecute, false);
                }
                return this.m_cancelDragReadyCommand;
            }
        }

        /// <summary>
        /// コントロールまたはスクロールエリアで、マウスが移動したときに発生するイベントです。
        /// </summary>
        public ICommand PreviewMouseMoveCommand {
            get {
                if (this.m_previewMouseMoveCommand == null) {
                    this.m_previewMouseMoveCommand = new CDtIntegrateRelayCommand(previewMouseMoveCommandExecute, false);
                }
                return this.m_previewMouseMoveCommand;
            }
        }

        /// <summary>
        /// コントロールまたはスクロールエリアがマウスオーバーして、ボタンが離された時に発生するイベントです。
        /// </summary>
        public ICommand DragEnterCommand {
            get {
                if (this.m_dragEnterCommand == null) {
                    this.m_dragEnterCommand = new CDtIntegrateRelayCommand(dragEnterCommandExecute, false);
                }
                return this.m_dragEnterCommand;
            }
        }

        /// <summary>
        /// コントロールまたはスクロールエリアのマウスオーバーを解除したときに発生するイベントです。
        /// </summary>
        public ICommand DragLeaveCommand {
            get {
                if (this.m_dragLeaveCommand == null) {
                    this.m_dragLeaveCommand = new CDtIntegrateRelayCommand(dragLeaveCommandExecute, false);
                }
                return this.m_dragLeaveCommand;
            }
        }

        /// <summary>
        /// コントロールまたはスクロールエリアがマウスオーバーしているときに発生するイベントです。
        /// </summary>
        public ICommand DragOverCommand {
            get {
                if (this.m_dragOverCommand == null) {
                    this.m_dragOverCommand = new CDtIntegrateRelayCommand(dragOverCommandExecute, false);
                }
                return this.m_dragOverCommand;
            }
        }

        /// <summary>
        /// ドロップ時に発生するイベントです。
        /// </summary>
        public ICommand DropCommand {
            get {
                if (this.m_dropCommand == null) {
                    this.m_dropCommand = new CDtIntegrateRelayCommand(dropCommandExecute);
                }
                return this.m_dropCommand;
            }
        }
        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// 他クラスで、デフォルトコンストラクタは利用不可能にします。
        /// </summary>
        private CDtPrintTemplateViewModel() {
            //このコンストラクタの使用は禁止します。
        }

        /// <summary>
        /// 本クラスのデフォルトコンストラクタです。
        /// </summary>
        /// <param name="i_binderViewModelComponent">バインダートッププロパティ用のビューモデルのコンポーネントです。</param>
        internal CDtPrintTemplateViewModel(CDtBinderViewModelComponent i_binderViewModelComponent)
            : this() {
            // Every property and command of this view model reads from this component, and
            // subscribing to the PrintTemplate part's PropertyChanged lets its property names be
            // raised again on this view model.
            this.m_binderViewModelComponent = i_binderViewModelComponent;
            this.m_binderViewModelComponent.PrintTemplate.PropertyChanged += elementPropertyChangedEventHandler;
            // The drag-ready holder and the hit-test list are created once and reused for every
            // gesture; later code only clears or overwrites their contents and never replaces the
            // objects.
            this.m_mouseLeftButtonDownData = new CDtPrintTemplateDragReadyData();
            this.m_hitTestTemplateButtonResult = new List<Button>();
        }

        /// <summary>
        /// オブジェクトの文字列表現を返します。
        /// </summary>
        /// <returns>このインスタンスを表す文字列。</returns>
        public override string ToString() {

            // Only the base class's string appears, prefixed with "base : ", formatted with the
            // current culture.
            return string.Format(CultureInfo.CurrentCulture, "base : {0}", base.ToString());
        }
        #endregion

        #region Private Method

        /// <summary>
        /// ロード時に実行するイベントです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        private void loadedCommandExecute(object i_parameter) {
            try {
                // The start log is written inside the try so the finally always pairs it with an
                // end log, even when InitializeData throws; the exception itself is not caught and
                // still propagates.
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateViewModel.loadedCommandExecute", "Argument1 = {0}", i_parameter);
                //データの初期化
                this.m_binderViewModelComponent.PrintTemplate.InitializeData();
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateViewModel.loadedCommandExecute");
            }
        }

        /// <summary>
        /// プリントテンプレートのデータ初期化通知コマンドです。
        /// </summary>
        /// <param name="i_paramter">パラメータです。</param>
        private void requestDataInitializationCommandExecute(object i_paramter) {
            try {
                // The request is passed on to the component's own RequestDataInitializationCommand
                // with the same parameter, and its Execute is called without asking CanExecute
                // first.
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateViewModel.requestDataInitializationCommandExectute", "Argument1 = {0}", i_paramter);
                //データの初期化通知
                this.m_binderViewModelComponent.RequestDataInitializationCommand.Execute(i_paramter);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateViewModel.requestDataInitializationCommandExectute");
            }
        }

        /// <summary>
        /// プリントテンプレート更新コマンドです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        private void updatePrintTemlateDataCommandExecute(object i_parameter) {
        }

        /// <summary>
        /// プリントテンプレート適用コマンドです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        private void applyPrintTemplateCommandExecute(object i_parameter) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateViewModel.applyPrintTemplateCommandExecute", "Argument1 = {0}", i_parameter);
                // Applying is left entirely to the component's ApplyPrintTemplateCommand with the
                // parameter unchanged; this method only adds the start and end log around it, and
                // the delete, register and management methods below follow the same pattern with
                // their own component commands.
                this.m_binderViewModelComponent.PrintTemplate.ApplyPrintTemplateCommand.Execute(i_parameter);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateViewModel.applyPrintTemplateCommandExecute");
            }
        }

        /// <summary>
        /// プリントテンプレート適用コマンドの有効化状態を取得します
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        /// <returns>取得結果です。
        /// true:処理の実行可能、false:処理の実行不可。</returns>
        private bool applyPrintTemplateCommandCanExecute(object i_parameter) {

            bool r_result = false;
            try {

                // Any exception from the component's CanExecute is logged and turned into false,
                // so the command shows as disabled instead of the exception escaping from the
                // command's state query; the three other CanExecute wrappers below behave the same
                // way.
                r_result = this.m_binderViewModelComponent.PrintTemplate.ApplyPrintTemplateCommand.CanExecute(i_parameter);
            }
            catch (Exception exception) {

                CDtDefines.Logger.LogErrorException(exception);
                r_result = false;
            }
            return r_result;
        }

        /// <summary>
        /// プリントテンプレート削除コマンドです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        private void deletePrintTemplateCommandExecute(object i_parameter) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateViewModel.applyPrintTemplateCommandExecute", "Argument1 = {0}", i_parameter);
                this.m_binderViewModelComponent.PrintTemplate.DeletePrintTemplateCommand.Execute(i_parameter);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateViewModel.applyPrintTemplateCommandExecute");
            }
        }

        /// <summary>
        /// プリントテンプレート削除コマンドの有効化状態を取得します
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        /// <returns>取得結果です。
        /// true:処理の実行可能、false:処理の実行不可。</returns>
        private bool deletePrintTemplateCommandCanExecute(object i_parameter) {

            bool r_result = false;
            try {

                r_result = this.m_binderViewModelComponent.PrintTemplate.DeletePrintTemplateCommand.CanExecute(i_parameter);
            }
            catch (Exception exception) {

                CDtDefines.Logger.LogErrorException(exception);
                r_result = false;
            }
            return r_result;
        }

        /// <summary>
        /// 選択されているプリントテンプレートの登録コマンドです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        private void registPrintTemplateCommandExecute(object i_parameter) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateViewModel.applyPrintTemplateCommandExecute", "Argument1 = {0}", i_parameter);
                this.m_binderViewModelComponent.PrintTemplate.RegistPrintTemplateCommand.Execute(i_parameter);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateViewModel.applyPrintTemplateCommandExecute");
            }
        }

        /// <summary>
        /// 印刷テンプレートの登録ボタンコマンドの有効化状態を取得します
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        /// <returns>取得結果です。
        /// true:処理の実行可能、false:処理の実行不可。</returns>
        private bool registPrintTemplateCommandCanExecute(object i_parameter) {

            bool r_result = false;
            try {

                r_result = this.m_binderViewModelComponent.PrintTemplate.RegistPrintTemplateCommand.CanExecute(i_parameter);
            }
            catch (Exception exception) {

                CDtDefines.Logger.LogErrorException(exception);
                r_result = false;
            }
            return r_result;
        }

        /// <summary>
        /// プリントテンプレートの管理のコマンドです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        private void managementPrintTemplateCommandExecute(object i_parameter) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateViewModel.applyPrintTemplateCommandExecute", "Argument1 = {0}", i_parameter);
                this.m_binderViewModelComponent.PrintTemplate.ManagementPrintTemplateCommand.Execute(i_parameter);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateViewModel.applyPrintTemplateCommandExecute");
            }
        }

        /// <summary>
        /// プリントテンプレートの管理ボタンコマンドの有効化状態を取得します
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        /// <returns>取得結果です。
        /// true:処理の実行可能、false:処理の実行不可。</returns>
        private bool managementPrintTemplateCommandCanExecute(object i_parameter) {

            bool r_result = false;
            try {

                r_result = this.m_binderViewModelComponent.PrintTemplate.ManagementPrintTemplateCommand.CanExecute(i_parameter);
            }
            catch (Exception exception) {

                CDtDefines.Logger.LogErrorException(exception);
                r_result = false;
            }
            return r_result;
        }

        /// <summary>
        /// ドラッグが可能な状態または未確定な状態でコントロールまたはスクロールエリアがマウスオーバーしているときに発生するイベントです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        private void dragReadyCommandExecute(object i_parameter) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateViewModel.dragReadyCommandExecute", "Argument1 = {0}", i_parameter);
                // A null parameter throws ArgumentNullException, while the finally still writes
                // the end log; a parameter that is not a ScrollViewer is ignored without error.
                if (i_parameter == null) {
                    throw new ArgumentNullException("i_parameter");
                }

                ScrollViewer scrollViewer = i_parameter as ScrollViewer;

                if (scrollViewer != null) {
                    // The mouse position is taken relative to the ScrollViewer because the hit
                    // test below runs against that element's visual tree.
                    Point mousePoint = Mouse.GetPosition(scrollViewer);

                    // Only a press over a template Button records drag-ready data; a press where
                    // the hit test finds no Button leaves the stored data unchanged.
                    Button hitTemplateButton = this.getHitPrintTemplateButton(mousePoint, scrollViewer);
                    if (hitTemplateButton != null) {
                        this.setDragReadyData(scrollViewer, hitTemplateButton);
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateViewModel.dragReadyCommandExecute");
            }
        }

        /// <summary>
        /// ドラッグが可能な状態または未確定な状態でコントロールまたはスクロールエリアがマウスオーバーを解除しているときに発生するイベントです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        private void cancelDragReadyCommandExecute(object i_parameter) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateViewModel.cancelDragReadyCommandExecute", "Argument1 = {0}", i_parameter);
                if (i_parameter == null) {
                    throw new ArgumentNullException("i_parameter");
                }

                // Clearing the template reference is enough to stop previewMouseMoveCommandExecute
                // from starting a drag, because that method requires HitTemplate to be set.
                this.clearDragReadyData();
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateViewModel.cancelDragReadyCommandExecute");
            }
        }

        /// <summary>
        /// コントロールまたはスクロールエリアで、マウスが移動したときに発生するイベントです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        private void previewMouseMoveCommandExecute(object i_parameter) {
            // This handler writes no start or end log; a non-ScrollViewer parameter, a null
            // HitTemplate or a null MousePosition each make it do nothing.
            if (i_parameter == null) {
                throw new ArgumentNullException("i_parameter");
            }

            ScrollViewer scrollViewer = i_parameter as ScrollViewer;
            if (scrollViewer != null) {
                if (m_mouseLeftButtonDownData.HitTemplate != null) {
                    if (m_mouseLeftButtonDownData.MousePosition != null) {
                        // Both the press position and this position are converted to screen
                        // coordinates, so the distance is measured in the same space even if the
                        // content scrolls between press and move.
                        Point screenPoint = scrollViewer.PointToScreen(Mouse.GetPosition(scrollViewer));
                        double distance_X = Math.Abs(screenPoint.X - m_mouseLeftButtonDownData.MousePosition.Value.X);
                        double distance_Y = Math.Abs(screenPoint.Y - m_mouseLeftButtonDownData.MousePosition.Value.Y);
                        // A drag starts only when the move exceeds the system minimum drag
                        // distance on either axis; with a minimum of 4, a move of 3 across and 5
                        // down starts it because 5 > 4, while 4 and 4 does not, since the
                        // comparison is strict.
                        if ((SystemParameters.MinimumHorizontalDragDistance < distance_X) || (SystemParameters.MinimumVerticalDragDistance < distance_Y)) {
                            // The payload is stored under the private format string and carries
                            // the editor ID, the button size and the template, so the receiving
                            // handlers can reject foreign data and compute rows without looking at
                            // the buttons again.
                            DataObject dragData = new DataObject();
                            CDtPrintTemplateDragData templateDragData = new CDtPrintTemplateDragData();
                            templateDragData.EditorID = this.m_binderViewModelComponent.BinderStatusViewModel.Utility.GetEditorID();
                            templateDragData.ButtonSizeInformation = m_mouseLeftButtonDownData.ButtonSizeInformation;
                            templateDragData.PrintTemplate = m_mouseLeftButtonDownData.HitTemplate;
                            dragData.SetData(CDtPrintTemplateViewModel.PRINT_TEMPLATE_ITEMS_SOURCE_DATA_FORMAT, templateDragData);
                            // The drag-ready data is cleared before the drag begins, whether or
                            // not canDragDrop allows it, so further moves do not start a second
                            // drag from the same press.
                            clearDragReadyData();
                            if (this.canDragDrop()) {
                                // DoDragDrop blocks until the drop or cancel, and the scope
                                // returned by DisableDeviceSettingsChange spans that whole time,
                                // ending when the drag ends even if an exception leaves the block.
                                using (this.m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.DisableDeviceSettingsChange()) {
                                    try {
                                        CDtDefines.Logger.LogCommand(
                                            this.GetType().FullName + "." + CIwLogger.GetMethodName("previewMouseMoveCommandExecute"),
                                            "DoDragDrop");

                                        // Only Move is offered, matching the Move effect the enter
                                        // and over handlers set; a COMException from the drag is
                                        // swallowed so this mouse-move handler returns normally.
                                        System.Windows.DragDrop.DoDragDrop(scrollViewer, dragData, DragDropEffects.Move);
                                    }
                                    catch (COMException) {
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// コントロールまたはスクロールエリアがマウスオーバーして、ボタンが離された時に発生するイベントです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        /// <remarks>コントロールの上で、ボタンが離された情報を取得する以外には利用しない。</remarks>
        private void dragEnterCommandExecute(object i_parameter) {

            // i_parameter null チェック
            if (i_parameter == null) {
                throw new ArgumentNullException("i_parameter");
            }

            // The enter handler only decides the effect: Move when canDragDrop allows it and the
            // data is a template payload from this editor, None otherwise, and the event is then
            // marked handled so the effect set here is the one used.
            DragEventArgs dragEventArgs = (i_parameter as CDtTriggerActionCommandArgs).EventArgs as DragEventArgs;

            if (this.canDragDrop()) {
                if (dragEventArgs != null) {
                    if (this.isPrintTemplateDragData(dragEventArgs.Data)) {
                        dragEventArgs.Effects = DragDropEffects.Move;
                    }
                    else {
                        dragEventArgs.Effects = DragDropEffects.None;
                    }
                }
                else {
                    dragEventArgs.Effects = DragDropEffects.None;
                }
            }
            else {

                dragEventArgs.Effects = DragDropEffects.None;
            }
            dragEventArgs.Handled = true;
        }

        /// <summary>
        /// コントロールまたはスクロールエリアのマウスオーバーを解除したときに発生するイベントです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        private void dragLeaveCommandExecute(object i_parameter) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateViewModel.dragLeaveCommandExecute", "Argument1 = {0}", i_parameter);

                // i_parameter null チェック
                if (i_parameter == null) {
                    throw new ArgumentNullException("i_parameter");
                }

                // The ScrollViewer comes from AssociatedObject, the element the trigger is
                // attached to; removing the caret on leave keeps no insertion line visible after
                // the pointer leaves the list.
                ScrollViewer scrollViewer = (i_parameter as CDtTriggerActionCommandArgs).AssociatedObject as ScrollViewer;

                this.resetInsertCaretLine(scrollViewer);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateViewModel.dragLeaveCommandExecute");
            }
        }

        /// <summary>
        /// コントロールまたはスクロールエリアがマウスオーバーしているときに発生するイベントです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        private void dragOverCommandExecute(object i_parameter) {

            // i_parameter null チェック
            if (i_parameter == null) {
                throw new ArgumentNullException("i_parameter");
            }

            // This runs repeatedly while the pointer is over the list; each call may scroll, then
            // redraws the caret at the row boundary nearest the pointer, or sets None when the
            // data or state does not allow a drop.
            CDtTriggerActionCommandArgs triggerActionArgs = i_parameter as CDtTriggerActionCommandArgs;
            ScrollViewer scrollViewer = triggerActionArgs.AssociatedObject as ScrollViewer;
            DragEventArgs dragEventArgs = triggerActionArgs.EventArgs as DragEventArgs;

            if (this.canDragDrop()) {
                if ((dragEventArgs != null) && (scrollViewer != null) && this.isPrintTemplateDragData(dragEventArgs.Data)) {
                    Point dragPoint = dragEventArgs.GetPosition(scrollViewer);
                    // Auto-scroll is requested before the index maths; the returned amount is
                    // subtracted together with VerticalOffset in setInsertCaretLine when the line
                    // is placed.
                    double autoScrollOffset = templateScrollViewerOffset(dragPoint, scrollViewer);
                    CDtPrintTemplateItemData hitTemplate = this.getPrintTemplateItemData(dragEventArgs.Data);
                    if (hitTemplate != null) {
                        // The dragged template's index in the list lets setInsertCaretLine hide
                        // the caret at the boundaries next to the item being dragged; IndexOf
                        // compares against the items currently in the component's list.
                        int hitIndex = this.m_binderViewModelComponent.PrintTemplate.PrintTemplateList.Items.IndexOf(hitTemplate);
                        CDtButtonSizeInformation templateButtonSizeInformation = this.getPrintTemplateButtonSizeInformation(dragEventArgs.Data);
                        this.setInsertCaretLine(dragPoint, hitIndex, templateButtonSizeInformation, autoScrollOffset, scrollViewer);
                        dragEventArgs.Effects = DragDropEffects.Move;
                    }
                    else {
                        dragEventArgs.Effects = DragDropEffects.None;
                    }
                }
                else {
                    dragEventArgs.Effects = DragDropEffects.None;
                }
            }
            else {

                dragEventArgs.Effects = DragDropEffects.None;
            }
            // Marking the event handled stops it routing further, so the Effects value set above
            // is the one reported to the drag source.
            dragEventArgs.Handled = true;
        }

        /// <summary>
        /// ドロップ時に発生するイベントです。
        /// </summary>
        /// <param name="i_parameter">パラメータです。</param>
        private void dropCommandExecute(object i_parameter) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateViewModel.dropCommandExecute", "Argument1 = {0}", i_parameter);
                // i_parameter null チェック
                if (i_parameter == null) {
                    throw new ArgumentNullException("i_parameter");
                }

                CDtTriggerActionCommandArgs triggerActionArgs = i_parameter as CDtTriggerActionCommandArgs;
                DragEventArgs dragEventArgs = triggerActionArgs.EventArgs as DragEventArgs;
                // Unlike the leave and over handlers, the ScrollViewer is read from
                // CommandParameter here, so the binding must pass it there for the caret removal
                // and the position to use the right element.
                ScrollViewer scrollViewer = triggerActionArgs.CommandParameter as ScrollViewer;

                // Drag-ready data and the caret line are cleared before any check, so both are
                // gone whether the drop is accepted or not.
                this.clearDragReadyData();
                this.resetInsertCaretLine(scrollViewer);
                // When canDragDrop refuses, the drop is rejected and handled; when it allows the
                // drop but the data is not an accepted template payload, the event is left
                // unhandled and unchanged.
                if (this.canDragDrop()) {
                    if (dragEventArgs != null && this.isPrintTemplateDragData(dragEventArgs.Data)) {
                        CDtPrintTemplateItemData hitTemplate = this.getPrintTemplateItemData(dragEventArgs.Data);
                        if (hitTemplate != null) {
                            Point ptn = dragEventArgs.GetPosition(scrollViewer);

                            CDtButtonSizeInformation templateButtonSizeInformation = this.getPrintTemplateButtonSizeInformation(dragEventArgs.Data);
                            // The row height is the button height plus its top and bottom margins;
                            // with Height 32 and margins of 4 and 4 each row takes 40, which is
                            // the unit getDropIndex divides by.
                            double buttonHeight = templateButtonSizeInformation.Height + templateButtonSizeInformation.Margin.Top + templateButtonSizeInformation.Margin.Bottom;
                            // dropIndex counts row boundaries from the top of the whole list, not
                            // the visible area, because getDropIndex adds VerticalOffset to the
                            // pointer Y.
                            int dropIndex = this.getDropIndex(ptn, scrollViewer.VerticalOffset, buttonHeight);

                            // The reorder itself is done by the component's MovePrintTemplate;
                            // this view model changes no list on its own.
                            this.m_binderViewModelComponent.PrintTemplate.MovePrintTemplate(hitTemplate, dropIndex);
                            dragEventArgs.Handled = true;

                            return;
                        }
                    }
                }
                else {
                    // ドロップを受け入れない
                    dragEventArgs.Effects = DragDropEffects.None;
                    dragEventArgs.Handled = true;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateViewModel.dropCommandExecute");
            }
        }

        /// <summary>
        /// ドラッグが可能な状態かどうか判定します。
        /// </summary>
        /// <returns>true : ドラッグが可能な状態、false : ドラッグが不能な状態。</returns>
        private bool canDragDrop() {
            // Drag and drop is allowed only when all five checks pass: the edit mode is "Binder",
            // the initialize status has the CanInitializeWorkPane flag, print templates may be
            // edited, none is already edited and none is being read. The state is checked on each
            // event, so a change mid-drag turns later events into None.
            bool r_result = false;
            if (this.m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")) {
                if (this.m_binderViewModelComponent.BinderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane) == true) {
                    if (this.m_binderViewModelComponent.BinderStatusViewModel.CanEditPrintTemplate()) {
                        if (!this.m_binderViewModelComponent.BinderStatusViewModel.IsEditedPrintTemplate()) {
                            if (!this.m_binderViewModelComponent.BinderStatusViewModel.IsReadingPrintTemplate) {
                                r_result = true;
                            }
                        }
                    }
                }
            }

            return r_result;
        }

        /// <summary>
        /// マウスポジションからプリントテンプレート用のボタンを取得します。
        /// </summary>
        /// <param name="i_point">対象の矩形の座標情報です。</param>
        /// <param name="i_scrollViewerl">プリントテンプレートのスクロールバーです。</param>
        /// <returns>ヒットテストの結果です。</returns>
        private Button getHitPrintTemplateButton(Point i_point, ScrollViewer i_scrollViewerl) {
            // The result list is cleared before each test, so only a Button found by this call is
            // returned; because the callback stops at the first Button, the list holds at most one
            // entry.
            Button hitTestValue = null;
            this.m_hitTestTemplateButtonResult.Clear();
            VisualTreeHelper.HitTest(i_scrollViewerl, null, this.hitTestPointPrintTemplateViewItemResultCallback, new PointHitTestParameters(i_point));
            if (0 < this.m_hitTestTemplateButtonResult.Count) {
                hitTestValue = this.m_hitTestTemplateButtonResult[0];
            }
            return hitTestValue;
        }

        /// <summary>
        /// プリントテンプレート用のボタンのヒットテスト結果処理のコールバックです。
        /// </summary>
        /// <param name="i_result">ヒットテストの結果情報です。</param>
        /// <returns>最初にヒットした要素で処理を止める補助情報です。</returns>
        private HitTestResultBehavior hitTestPointPrintTemplateViewItemResultCallback(HitTestResult i_result) {
            HitTestResultBehavior behavior = HitTestResultBehavior.Continue;
            if (i_result != null) {
                // Each visual hit is resolved to a Button through the common UI utility; hits that
                // yield no Button let the hit test continue with the next visual.
                Button hitTemplateButton = Selnevel.elroVo.CommonUI.Controls.CDtCommonUIControlsUtility.FindDependencyObjectFromParent(i_result.VisualHit, typeof(Button)) as Button;
                if (hitTemplateButton != null) {
                    this.m_hitTestTemplateButtonResult.Add(hitTemplateButton);
                    behavior = HitTestResultBehavior.Stop;
                }
                return behavior;
            }
            else {
                // A null result is logged and then thrown as ArgumentNullException out of the hit
                // test.
                ArgumentNullException argumentNullException = new ArgumentNullException("i_result");
                CDtDefines.Logger.LogError("{0}", argumentNullException.Message);
                throw argumentNullException;
            }
        }

        /// <summary>
        /// ドラッグ前の情報を格納します。
        /// </summary>
        /// <param name="i_scrollViewer">プリントテンプレートのスクロールバーの情報です。</param>
        /// <param name="i_templateButton">プリントテンプレートのボタンです。</param>
        private void setDragReadyData(ScrollViewer i_scrollViewer, Button i_templateButton) {
            Point mousePoint = Mouse.GetPosition(i_scrollViewer);
            // The press position is stored in screen coordinates to match the screen-space
            // position previewMouseMoveCommandExecute compares against.
            this.m_mouseLeftButtonDownData.MousePosition = i_scrollViewer.PointToScreen(mousePoint);
            // HitTemplate is the button's DataContext; if that is not a CDtPrintTemplateItemData
            // it becomes null, and no drag will start from this press.
            this.m_mouseLeftButtonDownData.HitTemplate = i_templateButton.DataContext as CDtPrintTemplateItemData;
            this.m_mouseLeftButtonDownData.ButtonSizeInformation = new CDtButtonSizeInformation();
            // The rendered size is recorded rather than the requested size, so the row height used
            // during the drag matches what is on screen; the margin is copied into a new
            // Thickness.
            this.m_mouseLeftButtonDownData.ButtonSizeInformation.Width = i_templateButton.ActualWidth;
            this.m_mouseLeftButtonDownData.ButtonSizeInformation.Height = i_templateButton.ActualHeight;
            this.m_mouseLeftButtonDownData.ButtonSizeInformation.Margin = new Thickness(i_templateButton.Margin.Left, i_templateButton.Margin.Top, i_templateButton.Margin.Right, i_templateButton.Margin.Bottom);
        }

        /// <summary>
        /// ドラッグ前の情報を初期化します。
        /// </summary>
        private void clearDragReadyData() {
            // All three values become null, including MousePosition, so a new press must go
            // through setDragReadyData before a drag can start again.
            this.m_mouseLeftButtonDownData.HitTemplate = null;
            this.m_mouseLeftButtonDownData.MousePosition = null;
            this.m_mouseLeftButtonDownData.ButtonSizeInformation = null;
        }

        /// <summary>
        /// ドラッグデータにプリントテンプレートの情報が含まれるかどうか確認します。
        /// </summary>
        /// <param name="i_dragData">対象のデータです。/</param>
        /// <returns>true : プリントテンプレート情報を所有している、falseプリントテンプレート情報を所有していない。</returns>
        private bool isPrintTemplateDragData(IDataObject i_dragData) {
            bool isValue = false;
            if (i_dragData != null) {
                // A payload counts as template data only if getPrintTemplateDragData accepts it,
                // which includes the editor ID match.
                if (getPrintTemplateDragData(i_dragData) != null) {
                    isValue = true;
                }
            }
            return isValue;
        }

        /// <summary>
        /// プリントテンプレート用の要素を取得します
        /// </summary>
        /// <param name="i_dragData">ドラッグデータです。</param>
        /// <returns>プリントテンプレート用の要素です。</returns>
        private CDtPrintTemplateItemData getPrintTemplateItemData(IDataObject i_dragData) {

            CDtPrintTemplateItemData r_printTemplateData = null;
            if (i_dragData != null) {
                // This getter and the button size getter below both re-read the payload through
                // getPrintTemplateDragData, so each call repeats the format and editor ID checks.
                CDtPrintTemplateDragData dragTemplateData = this.getPrintTemplateDragData(i_dragData);

                if (dragTemplateData != null) {
                    r_printTemplateData = dragTemplateData.PrintTemplate;
                }
            }
            return r_printTemplateData;
        }

        /// <summary>
        /// ボタンのサイズ情報を取得します。
        /// </summary>
        /// <param name="i_dragData">ドラッグデータです。</param>
        /// <returns>ボタンのサイズ情報です。</returns>
        private CDtButtonSizeInformation getPrintTemplateButtonSizeInformation(IDataObject i_dragData) {

            CDtButtonSizeInformation r_printTemplateButtonSize = null;
            if (i_dragData != null) {
                CDtPrintTemplateDragData dragTemplateData = this.getPrintTemplateDragData(i_dragData);

                if (dragTemplateData != null) {
                    r_printTemplateButtonSize = dragTemplateData.ButtonSizeInformation;
                }
            }
            return r_printTemplateButtonSize;
        }

        /// <summary>
        ///プリントテンプレートのドラッグ用情報を取得します。
        /// </summary>
        /// <param name="i_dragData">ドラッグデータです。</param>
        /// <returns>プリントテンプレートのドラッグ用情報です</returns>
        private CDtPrintTemplateDragData getPrintTemplateDragData(IDataObject i_dragData) {

            CDtPrintTemplateDragData r_printTemplateData = null;

            if (i_dragData != null) {
                try {
                    // GetDataPresent is checked before GetData, and the result must also cast to
                    // CDtPrintTemplateDragData, so other content placed under the same format name
                    // yields null.
                    if (i_dragData.GetDataPresent(PRINT_TEMPLATE_ITEMS_SOURCE_DATA_FORMAT)) {
                        CDtPrintTemplateDragData dragTemplateData = i_dragData.GetData(PRINT_TEMPLATE_ITEMS_SOURCE_DATA_FORMAT) as CDtPrintTemplateDragData;
                        if (dragTemplateData != null) {

                            // EditorID 一致チェック
                            if (dragTemplateData.EditorID == this.m_binderViewModelComponent.BinderStatusViewModel.Utility.GetEditorID()) {
                                r_printTemplateData = dragTemplateData;
                            }
                        }
                    }
                }
                catch (COMException) {
                    // A COMException while reading the data object is treated the same as a drag
                    // without template data.
                    r_printTemplateData = null;
                }
            }

            return r_printTemplateData;
        }

        /// <summary>
        ///プリントテンプレートのスクロールバーのオフセット情報を取得します
        /// </summary>
        /// <param name="i_posion">マウスのポジションです。</param>
        /// <param name="i_scrollViewer">プリントテンプレートのスクロールバーです。</param>
        /// <returns>プリントテンプレートのスクロールバーのオフセット情報です。</returns>
        private static double templateScrollViewerOffset(Point i_posion, ScrollViewer i_scrollViewer) {
            double offset = 0;
            // The bottom edge is checked first: with ActualHeight 200 and pointer Y 185, 200 - 185
            // = 15 is within the margin of 20, so a scroll of 12 downward is requested.
            if (i_scrollViewer.ActualHeight - i_posion.Y <= AUTO_SCROLL_MARGIN) {
                //スクロールを下方向にスクロールを開始する。
                i_scrollViewer.ScrollToVerticalOffset(i_scrollViewer.VerticalOffset + AUTO_SCROLL_OFFSET);
                // rest is the content left below the viewport, read after the scroll request; with
                // ExtentHeight 500, VerticalOffset 100 and ActualHeight 200 it is 200, more than
                // 12, so the result is 12; a rest of 5 gives 12 - 5 = 7, and a rest of exactly 12
                // or of 0 or less gives 0.
                double rest = i_scrollViewer.ExtentHeight - (i_scrollViewer.VerticalOffset + i_scrollViewer.ActualHeight);
                if (AUTO_SCROLL_OFFSET < rest) {
                    offset = AUTO_SCROLL_OFFSET;
                }
                else if (0 < rest && rest < AUTO_SCROLL_OFFSET) {
                    offset = AUTO_SCROLL_OFFSET - rest;
                }
            }
            else if (i_posion.Y <= AUTO_SCROLL_MARGIN) {
                //スクロールを上方向にスクロールを開始する。
                i_scrollViewer.ScrollToVerticalOffset(i_scrollViewer.VerticalOffset - AUTO_SCROLL_OFFSET);
                // Near the top edge, rest is the VerticalOffset after the request; a rest of 50
                // gives -12, a rest of 5 gives -(12 - 5) = -7, and a rest of exactly 12 or 0 gives
                // 0; the negative result makes setInsertCaretLine place the line lower.
                double rest = i_scrollViewer.VerticalOffset;
                if (AUTO_SCROLL_OFFSET < rest) {
                    offset = -1 * AUTO_SCROLL_OFFSET;
                }
                else if (0 < rest && rest < AUTO_SCROLL_OFFSET) {
                    offset = (AUTO_SCROLL_OFFSET - rest) * -1;
                }
            }
            // A pointer more than 20 away from both edges requests no scroll and returns 0.
            return offset;
        }

        /// <summary>
        /// ドロップの位置を算出します。
        /// </summary>
        /// <param name="i_point">対象の座標です。</param>
        /// <param name="i_scrollVerticalOffset">スクロールバーの位置です。</param>
        /// <param name="i_buttonHeight">ボタンの高さです。</param>
        /// <returns>算出結果です。</returns>
        private int getDropIndex(Point i_point, double i_scrollVerticalOffset, double i_buttonHeight) {
            int dropIndex = 0;
            int maximumIndex = this.m_binderViewModelComponent.PrintTemplate.PrintTemplateList.Items.Count;
            // The pointer Y plus VerticalOffset gives the position in the full list, and dividing
            // by the row height gives a fractional row; with offset 30, Y 45 and row height 40
            // this is 75 / 40 = 1.875, which rounds to 2, the boundary above the third item.
            double templateCalculationValue = (i_scrollVerticalOffset + i_point.Y) / i_buttonHeight;
            if (templateCalculationValue < 0) {
                dropIndex = 0;
            }
            else {
                // Values at or past the item count clamp to Count, the slot after the last item,
                // so with 3 items a value of 3.2 gives 3; negative values clamp to 0.
                if (templateCalculationValue >= maximumIndex) {
                    dropIndex = maximumIndex;
                }
                else {
                    // Math.Round rounds midpoints to the even number, so 1.5 gives 2 and 2.5 also
                    // gives 2.
                    dropIndex = Convert.ToInt32(Math.Round(templateCalculationValue));
                }
            }
            return dropIndex;
        }

        /// <summary>
        /// ドラッグ時に挿入されるラインの表示処理を行います。
        /// </summary>
        /// <param name="i_point">対象サイズの座標です。</param>
        /// <param name="i_buttonIndex">ボタンのIndexです。</param>
        /// <param name="i_templateButtonSizeInformation">対象のサイズ情報です。</param>
        /// <param name="i_autoOffset">自動スクロールするオフセット情報です。</param>
        /// <param name="i_scrollViewer">プリントテンプレートのスクロールバーです。</param>
        private void setInsertCaretLine(Point i_point, int i_buttonIndex, CDtButtonSizeInformation i_templateButtonSizeInformation, double i_autoOffset, ScrollViewer i_scrollViewer) {

            try {
                // Any earlier caret is removed first, so the adorner layer holds at most one line
                // from this view model and none remains when no new line is drawn.
                this.resetInsertCaretLine(i_scrollViewer);
                
                double buttonHeight = i_templateButtonSizeInformation.Height + i_templateButtonSizeInformation.Margin.Top + i_templateButtonSizeInformation.Margin.Bottom;
                int dropIndex = this.getDropIndex(i_point, i_scrollViewer.VerticalOffset, buttonHeight);

                // No line is drawn at the boundary directly above or directly below the dragged
                // item: with the item at index 1, drop indexes 1 and 2 show nothing, while 0 and 3
                // do.
                if (dropIndex != i_buttonIndex && dropIndex - 1 != i_buttonIndex) {
                    // Control の挿入位置を求める
                    double x = i_templateButtonSizeInformation.Width;
                    // y is the boundary's position inside the viewport: with row height 40,
                    // dropIndex 3, VerticalOffset 30 and an auto offset of 12 it is 120 - 42 = 78.
                    double y = (buttonHeight * dropIndex) - (i_scrollViewer.VerticalOffset + i_autoOffset);

                    // Boundaries above 0 or below ActualHeight lie outside the visible area and
                    // get no line.
                    if (0 <= y && y <= i_scrollViewer.ActualHeight) {
                        Point insertPoint = new Point(x, y);

                        // A new adorner is created on each draw, added to the ScrollViewer's
                        // adorner layer and kept in m_caretLineAdorner so resetInsertCaretLine can
                        // remove it later.
                        m_caretLineAdorner = new CDtCaretLineAdorner(i_scrollViewer);
                        m_caretLineAdorner.MarginX = i_templateButtonSizeInformation.Margin.Left;
                        m_caretLineAdorner.Insertpoint = insertPoint;

                        AdornerLayer.GetAdornerLayer(i_scrollViewer).Add(m_caretLineAdorner);
                    }
                }
            }
            catch (Exception exp) {
                // Errors are logged and rethrown, so a failure while drawing still reaches the
                // drag handler that called this.
                CDtDefines.Logger.LogErrorException(exp);
                throw;
            }
        }

        /// <summary>
        /// ドラッグ時の挿入されるラインの表示を削除処理を行います。
        /// </summary>
        /// <param name="i_scrollViewer">プリントテンプレートのスクロールバーです。</param>
        private void resetInsertCaretLine(ScrollViewer i_scrollViewer) {

            try {
                // The layer is looked up from the ScrollViewer passed in, so the caret is removed
                // from the same element it was added to; the field is set to null on every path
                // without an exception.
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(i_scrollViewer);
                if (m_caretLineAdorner != null) {
                    adornerLayer.Remove(m_caretLineAdorner);
                }
                m_caretLineAdorner = null;
            }
            catch (Exception exp) {
                CDtDefines.Logger.LogErrorException(exp);
                throw;
            }
        }

        /// <summary>
        /// バインダーモデルの要素のプロパティ変更通知のハンドラです。
        /// </summary>
        /// <param name="i_sender">変更のあったバインダーモデルの要素です。</param>
        /// <param name="i_args">更新したプロパティの情報です。</param>
        private void elementPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args) {
            // The component's property name is raised unchanged, so a change to PrintTemplateList
            // or CanEdit on the component reaches bindings on the properties of the same names
            // here.
            NotifyPropertyChanged(i_args.PropertyName);
        }

        #endregion
    }
}
