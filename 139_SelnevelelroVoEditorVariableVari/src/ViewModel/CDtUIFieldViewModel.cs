/*
 * Abstract base view model for one field placed on the form editor canvas. It ties a WPF element,
 * a library field (CDtField), the variable database and an edit interface manager to the
 * editor-wide CDtEditStatusViewModel. Bound commands turn mouse, Thumb drag and context menu
 * events into cursor changes, menu swaps or property-change notifications with pseudo-property
 * names such as "DragStarted", which listeners act on. Selection is split across mouse down and
 * mouse up so that a Ctrl-click can deselect without breaking a drag. Size/position and decoration
 * values move from the library into per-field sub-view-models and back through the manager; shared
 * flags on the edit status (IsLoadingField, NotifyUIFieldCount, IsValidChange) suppress write-back
 * while values are being loaded or broadcast.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Field;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using CDtDBField = Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data.CDtDBField;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// CDtUIFieldViewModelクラス
    /// </summary>
    public abstract class CDtUIFieldViewModel : CDtViewModelBase
    {
        #region 定数(const)
        /// <summary>
        /// Thumbドラッグ開始通知イベント名
        /// </summary>
        internal const string NOTIFY_DRAG_STARTED = "DragStarted";

        /// <summary>
        /// Thumbドラッグ中通知イベント名
        /// </summary>
        internal const string NOTIFY_DRAG_DELTA = "DragDelta";

        /// <summary>
        /// Thumbドラッグ終了通知イベント名
        /// </summary>
        internal const string NOTIFY_DRAG_COMPLETE = "DragComplete";

        /// <summary>
        /// キー移動通知イベント名
        /// </summary>
        internal const string NOTIFY_KEY_MOVEMENT = "KeyMovement";

        #endregion

        #region メンバ変数(private)
        /// <summary>
        /// 帳票編集I/Fマネージャクラス
        /// </summary>
        private CDtVariableEditIFManager m_variableEditIFManager;

        /// <summary>
        /// フィールドのプロパティ変更イベントを登録済みか判定する
        /// </summary>
        private bool m_isSetPropertyChangedEvent;

        /// <summary>
        /// フィールドが解除されたか判定する
        /// </summary>
        private bool m_isReleaseField;

        /// <summary>
        /// 帳票部品の種類
        /// </summary>
        private DtFieldKind m_fieldKind;

        /// <summary>
        /// 帳票部品名を保持する
        /// </summary>
        private string m_fieldName;

        /// <summary>
        /// ドラッグ開始位置の反対位置
        /// </summary>
        private Point m_oppositePoint;

        /// <summary>
        /// ドラッグ開始位置
        /// </summary>
        private Point m_resizingPoint;

        /// <summary>
        /// ドラッグ開始時の帳票のアスペクト比を保持する
        /// </summary>
        private double m_dragStartedAspectRatio;

        /// <summary>
        /// 編集状態クラスのViewModelクラス
        /// </summary>
        private CDtEditStatusViewModel m_editStatusViewModel;

        /// <summary>
        /// フィールド種別ごとのID
        /// </summary>
        private string m_fieldID;

        /// <summary>
        /// フィールドの選択状態を判定する
        /// </summary>
        private bool m_isSelected;

        /// <summary>
        /// 縦線と横線の線の透過率
        /// </summary>
        private double m_borderLineOpacity;

        /// <summary>
        /// フィールドを保持するFrameworkElement(UI)
        /// </summary>
        private FrameworkElement m_fieldElement;

        /// <summary>
        /// フィールドを保持するFieldCollectionLib(ライブラリ)
        /// </summary>
        private CDtField m_libField;

        /// <summary>
        /// 変数データベースFieldCollectionLib(ライブラリ)
        /// </summary>
        private CDtVariableDataBase m_variableDataBase;

        /// <summary>
        /// フィールドのサイズ、位置を保持するCDtFieldPropertySizePositionViewModel
        /// </summary>
        private CDtFieldPropertySizePositionViewModel m_fieldPropertySizePositionViewModel;

        /// <summary>
        /// フィールドのデコレーションを保持するCDtFieldPropertyDecorationViewModel
        /// </summary>
        private CDtFieldPropertyDecorationViewModel m_fieldPropertyDecorationViewModel;

        /// <summary>
        /// ドラッグ変化分イベント引数クラス
        /// </summary>
        private DragDeltaEventArgs m_dragDeltaEventArgs;

        #endregion

        #region プロパティ(protected)

        /// <summary>
        /// 帳票編集I/Fマネージャクラスを取得する
        /// </summary>
        protected CDtVariableEditIFManager VariableEditIFManager
        {
            // Assigned only in the constructor; position and decoration changes reach the library
            // through this manager, not by writing to LibField directly.
            get { return this.m_variableEditIFManager; }
        }

        /// <summary>
        /// フィールドのプロパティ変更イベントを登録済みか取得/設定する
        /// </summary>
        protected bool IsSetPropertyChangedEvent
        {
            // Within this class the flag is only initialized to false by the constructor; nothing
            // here reads it.
            get { return this.m_isSetPropertyChangedEvent; }
            set { this.m_isSetPropertyChangedEvent = value; }
        }

        /// <summary>
        /// フィールドが解除されたか判定する
        /// </summary>
        protected bool IsReleaseField
        {
            // True only between a Ctrl mouse-down on an already selected field and the matching
            // mouse-up, and cleared early by any drag delta; see
            // PreviewFieldResizeLineMouseDown/Up and dragDeltaExecute.
            get { return this.m_isReleaseField; }
        }
        #endregion

        #region プロパティ(public)
        /// <summary>
        /// 帳票部品の種類を取得/設定する
        /// </summary>
        public DtFieldKind FieldKind
        {
            get { return this.m_fieldKind; }
            set
            {
                // Unlike OppositePoint or FieldID, this setter raises PropertyChanged on every
                // assignment, even when the value is unchanged.
                this.m_fieldKind = value;
                this.NotifyPropertyChanged("FieldKind");
            }
        }

        /// <summary>
        /// 帳票部品名を取得/設定する
        /// </summary>
        public string FieldName
        {
            get { return this.m_fieldName; }
            set
            {
                this.m_fieldName = value;
                this.NotifyPropertyChanged("FieldName");
            }
        }

        /// <summary>
        /// ドラッグ開始位置の反対位置を取得/設定する
        /// </summary>
        public Point OppositePoint
        {
            // Plain storage with no change notification; SetDragStartPosition writes it together
            // with ResizingPoint at the start of a resize.
            get { return this.m_oppositePoint; }
            set { this.m_oppositePoint = value; }
        }

        /// <summary>
        /// ドラッグ開始位置を取得/設定する
        /// </summary>
        public Point ResizingPoint
        {
            get { return this.m_resizingPoint; }
            set { this.m_resizingPoint = value; }
        }

        /// <summary>
        /// ドラッグ開始時の帳票のアスペクト比を 取得/設定する
        /// </summary>
        public double DragStartedAspectRatio
        {
            // The constructor resets this to 0; no code in this class reads it, so any use of the
            // ratio is up to callers.
            get { return this.m_dragStartedAspectRatio; }
            set { this.m_dragStartedAspectRatio = value; }
        }

        /// <summary>
        /// 編集状態クラスのViewModelクラスを取得/設定する
        /// </summary>
        public CDtEditStatusViewModel EditStatusViewModel
        {
            get { return this.m_editStatusViewModel; }
            set
            {
                // Shared editor state. The mouse, context menu, selection and property-changed
                // handlers read OperationMode, SelectedFieldCount, IsLoadingField,
                // NotifyUIFieldCount and FieldPropertyViewModel from it.
                this.m_editStatusViewModel = value;
                this.NotifyPropertyChanged("EditStatusViewModel");
            }
        }

        /// <summary>
        /// フィールド種別ごとのIDを取得/設定する
        /// </summary>
        public string FieldID
        {
            // Empty string from construction until SetFieldLibrary copies the library field's ID;
            // changes are not notified.
            get { return this.m_fieldID; }
            set { this.m_fieldID = value; }
        }

        /// <summary>
        /// フィールドの選択状態を判定 取得/設定する
        /// </summary>
        public bool IsSelected
        {
            get { return this.m_isSelected; }
            set
            {
                // Notifies only on a real change, so selecting an already selected field raises no
                // second "IsSelected" event.
                if(this.m_isSelected != value)
                {
                    this.m_isSelected = value;
                    this.NotifyPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// 縦線と横線の線の透過率 1が表示 0が非表示
        /// </summary>
        public double BorderLineOpacity
        {
            get { return this.m_borderLineOpacity; }
            set
            {
                // showFieldResizeLine sets only 1 (shown) or 0 (hidden); the equality check means
                // the constructor's assignment of 0 raises no event.
                if(this.m_borderLineOpacity != value)
                {
                    this.m_borderLineOpacity = value;
                    this.NotifyPropertyChanged("BorderLineOpacity");
                }
            }
        }

        /// <summary>
        /// フィールドの読込状態を取得/設定する
        /// </summary>
        public DtLoadStatus LoadStatus { get; set; }

        /// <summary>
        /// フィールドを保持するFrameworkElement(UI)を取得/設定する
        /// </summary>
        public FrameworkElement FieldElement
        {
            get { return this.m_fieldElement; }
            set
            {
                // The constructor writes the backing field directly, so binding listeners see a
                // "FieldElement" notification only when the element is replaced later.
                this.m_fieldElement = value;
                this.NotifyPropertyChanged("FieldElement");
            }
        }

        /// <summary>
        /// フィールドを保持するFieldCollectionLib(ライブラリ)を取得/設定する
        /// </summary>
        public CDtField LibField
        {
            get { return this.m_libField; }
            set
            {
                // SetFieldLibrary assigns this before reading position and decoration, because
                // those readers skip all work while it is null.
                this.m_libField = value;
                this.NotifyPropertyChanged("LibField");
            }
        }

        /// <summary>
        /// 変数データベースFieldCollectionLib(ライブラリ)を取得する
        /// </summary>
        public CDtVariableDataBase VariableDataBase
        {
            // Fixed by the constructor; there is no setter.
            get { return this.m_variableDataBase; }
        }

        /// <summary>
        /// フィールドのサイズ、位置を保持するCDtFieldPropertySizePositionViewModelを取得する
        /// </summary>
        public CDtFieldPropertySizePositionViewModel FieldPropertySizePositionViewModel
        {
            // Created once in the constructor and never replaced, so a PropertyChanged
            // subscription made on this instance stays attached to the same object for the field's
            // lifetime.
            get { return this.m_fieldPropertySizePositionViewModel; }
        }

        /// <summary>
        /// フィールドのデコレーションを保持するCDtFieldPropertyDecorationViewModelを取得する
        /// </summary>
        public CDtFieldPropertyDecorationViewModel FieldPropertyDecorationViewModel
        {
            get { return this.m_fieldPropertyDecorationViewModel; }
        }

        /// <summary>
        /// ドラッグ変化分イベント引数クラスを取得/設定する
        /// </summary>
        public DragDeltaEventArgs DragDeltaEventArgs
        {
            // Non-null only while dragDeltaExecute raises the "DragDelta" notification; a listener
            // must read it synchronously inside its handler.
            get { return this.m_dragDeltaEventArgs; }
            set { this.m_dragDeltaEventArgs = value; }
        }
        #endregion

        #region WindowsEvent(EventHandler)
        #region MouseEnter(マウスカーソルがフィールドに合わせた時の処理)
        /// <summary>
        /// マウスカーソルがフィールドに合わせた時に呼び出すコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _mouseEnterCommand;
        /// <summary>
        /// Created on the first read of the property and cached, so every binding gets the same
        /// command instance.
        /// </summary>
        public ICommand MouseEnterCommand
        {
            get
            {
                if(this._mouseEnterCommand == null)
                {
                    this._mouseEnterCommand = new CDtIntegrateRelayCommand(
                        param => this.mouseEnterExecute(), false);
                }
                return this._mouseEnterCommand;
            }
        }

        /// <summary>
        /// マウスカーソルが帳票部品に重なったとき、マウスカーソルのカタチを四方移動に変える
        /// </summary>
        private void mouseEnterExecute()
        {
            // Each method here wraps its body in try/finally so the end-of-function log entry is
            // written even on an early return or an exception.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // The move cursor is shown only in SelectObject mode; in any other mode the method
                // returns and leaves the current cursor override alone.
                DtOperationModes o_operationMode = this.EditStatusViewModel.OperationMode;
                if(o_operationMode != DtOperationModes.SelectObject)
                {
                    return;
                }
                //マウスカーソルのカタチを四方移動に変える
                Mouse.OverrideCursor = Cursors.SizeAll;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region MouseLeave(マウスカーソルがフィールドから外した時の処理)
        /// <summary>
        /// マウスカーソルがフィールドから離れたときに呼び出すコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _mouseLeaveCommand;
        public ICommand MouseLeaveCommand
        {
            get
            {
                if(this._mouseLeaveCommand == null)
                {
                    this._mouseLeaveCommand = new CDtIntegrateRelayCommand(
                        param => this.mouseLeaveExecute(), false);
                }
                return this._mouseLeaveCommand;
            }
        }

        /// <summary>
        /// マウスカーソルがフィールドから外した時、マウスカーソルのカタチを元に戻す
        /// </summary>
        private void mouseLeaveExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Null removes the application-wide override so WPF uses element cursors again;
                // this runs in every operation mode, so it also clears an override set by
                // mouseEnterExecute.
                Mouse.OverrideCursor = null;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region DragStarted(フィールドドラッグ中の処理)
        /// <summary>
        /// Thumbドラッグ前の処理：事前データ作成
        /// </summary>
        private CDtIntegrateRelayCommand _dragStartedCommand;
        public ICommand DragStartedCommand
        {
            get
            {
                if(this._dragStartedCommand == null)
                {
                    this._dragStartedCommand = new CDtIntegrateRelayCommand(
                        param => this.dragStartedExecute(), false);
                }
                return this._dragStartedCommand;
            }
        }

        /// <summary>
        /// Thumbドラッグ前の処理：事前データ作成
        /// </summary>
        private void dragStartedExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // No drag preparation is computed here; raising the "DragStarted" pseudo-property
                // lets whoever listens to this view model's PropertyChanged do it.
                this.NotifyPropertyChanged(NOTIFY_DRAG_STARTED);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region DragDelta(フィールドをドラックする間の処理)
        /// <summary>
        /// Thumbドラッグ中にサイズの変更
        /// </summary>
        private CDtIntegrateRelayCommand _dragDeltaCommand;
        public ICommand DragDeltaCommand
        {
            get
            {
                if(this._dragDeltaCommand == null)
                {
                    this._dragDeltaCommand = new CDtIntegrateRelayCommand(
                        this.dragDeltaExecute, false);
                }
                return this._dragDeltaCommand;
            }
        }

        /// <summary>
        /// Thumbドラッグ中にサイズの変更
        /// </summary>
        private void dragDeltaExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { parameter });

                // The command parameter is expected to be the Thumb's DragDeltaEventArgs; any
                // other object becomes null and the call does nothing but log.
                this.m_dragDeltaEventArgs = parameter as DragDeltaEventArgs;

                if(this.m_dragDeltaEventArgs != null)
                {
                    // Movement cancels a pending Ctrl-release. Example: Ctrl+press on a selected
                    // field sets the flag, the first drag delta clears it, and the following
                    // mouse-up leaves the field selected after the move.
                    m_isReleaseField = false;

                    // Listeners handling "DragDelta" read the horizontal/vertical change through
                    // the DragDeltaEventArgs property during this call.
                    this.NotifyPropertyChanged(NOTIFY_DRAG_DELTA);
                    // Cleared right after the notification so no later reader sees the previous
                    // delta.
                    this.m_dragDeltaEventArgs = null;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region DragComplete(フィールドドラッグ終了後の処理)
        /// <summary>
        /// Thumbドラッグに関する終了時処理
        /// </summary>
        private CDtIntegrateRelayCommand _dragCompleteCommand;
        public ICommand DragCompleteCommand
        {
            get
            {
                if(this._dragCompleteCommand == null)
                {
                    this._dragCompleteCommand = new CDtIntegrateRelayCommand(
                        param => this.dragCompleteExecute(), false);
                }
                return this._dragCompleteCommand;
            }
        }

        /// <summary>
        /// Thumbドラッグに関する終了時処理
        /// </summary>
        private void dragCompleteExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Like the start event, completion is only signalled by a pseudo-property
                // notification; the library update is left to the listener.
                this.NotifyPropertyChanged(NOTIFY_DRAG_COMPLETE);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region ContextMenuOpening(右クリック選択時の処理(ContexMenuの切り替え))
        /// <summary>
        /// 右クリックした時にContextMenuを挿げ替える
        /// </summary>
        private CDtIntegrateRelayCommand _contextMenuOpeningCommand;
        public ICommand ContextMenuOpeningCommand
        {
            get
            {
                if(this._contextMenuOpeningCommand == null)
                {
                    // Unlike the other commands, this one is built without the second constructor
                    // argument.
                    this._contextMenuOpeningCommand = new CDtIntegrateRelayCommand(this.contextMenuOpeningExecute);
                }
                return this._contextMenuOpeningCommand;
            }
        }

        /// <summary>
        /// 右クリックした時にContextMenuを挿げ替える
        /// </summary>
        private void contextMenuOpeningExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { parameter });

                // The parameter is expected to be the CDtUIField control; its FindResource looks
                // up the menu from the control's resources and then its ancestors and the
                // application, and it throws if the key is found nowhere.
                CDtUIField o_uiField = parameter as CDtUIField;
                object o_contextMenu = null;

                // With no field selected in the editor the "ContextMenuNonSelectField" resource is
                // used; with one or more selected, "ContextMenuSelectedField".
                if(this.EditStatusViewModel.SelectedFieldCount == 0)
                {
                    //非選択時のメニュー
                    o_contextMenu = o_uiField.FindResource("ContextMenuNonSelectField");
                }
                else
                {
                    //選択中のメニュー
                    o_contextMenu = o_uiField.FindResource("ContextMenuSelectedField");
                }
                // The swap happens as the menu is opening, so the choice reflects the selection
                // count at the time of the right-click.
                o_uiField.ContextMenu = o_contextMenu as ContextMenu;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion 

        #endregion 

        #region Method(internal)

        /// <summary>
        /// フィールドのプロパティ変更のイベントを登録する
        /// </summary>
        internal abstract void SetFieldPropertyChanged();

        /// <summary>
        /// フィールドのプロパティ変更のイベントを解除する
        /// </summary>
        internal abstract void UnSetFieldPropertyChanged();
        /// <summary>
        /// フィールドの移動をキャンセル処理する。
        /// </summary>
        internal void NofifyFieldMoveChancel()
        {
            // Raises the "FieldMoveCancel" pseudo-property; restoring the position is done by
            // whichever listener handles that name.
            NotifyPropertyChanged("FieldMoveCancel");
        }

        /// <summary>
        /// 引数のフィールドを追加する
        /// </summary>
        /// <param name="i_dbField"></param>
        internal abstract void AppendDBField(CDtDBField i_dbField);


        #endregion

        #region Method (protected)
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_editStatusViewModel"></param>
        /// <param name="i_element"></param>
        /// <param name="i_variableDB"></param>
        /// <param name="i_variableEditIFManager"></param>
        protected CDtUIFieldViewModel(CDtEditStatusViewModel i_editStatusViewModel, FrameworkElement i_element,
            CDtVariableDataBase i_variableDB, CDtVariableEditIFManager i_variableEditIFManager)
        {
            try
            {
                // Only the first two constructor arguments are written to the log.
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_editStatusViewModel, i_element });

                // Drag and resize state starts empty: no pending Ctrl-release, zero points and no
                // delta arguments.
                m_isSetPropertyChangedEvent = false;
                m_isReleaseField = false;
                m_resizingPoint = new Point();
                m_oppositePoint = new Point();
                m_dragStartedAspectRatio = 0;
                m_dragDeltaEventArgs = null;
 
                // Set through the property, so a listener sees "EditStatusViewModel", while the
                // element is stored directly without notification.
                this.EditStatusViewModel = i_editStatusViewModel;
                this.m_fieldElement = i_element;
                this.m_isSelected = false;
                this.m_fieldID = string.Empty;
                this.m_variableDataBase = i_variableDB;
                // The starting value is 0 (lines hidden), matching the unselected state set on the
                // line above.
                this.BorderLineOpacity = 0;
                this.LoadStatus = DtLoadStatus.Loaded;

                // Each field owns its own decoration and size/position view models, separate from
                // the editor's shared property panel.
                this.m_fieldPropertyDecorationViewModel = new CDtFieldPropertyDecorationViewModel();
                this.m_fieldPropertySizePositionViewModel = new CDtFieldPropertySizePositionViewModel();

                // When the editor has a property panel, this field's view models are seeded by
                // passing the panel's decoration and size/position view models to their
                // Set...VMProperty methods.
                if (i_editStatusViewModel != null && i_editStatusViewModel.FieldPropertyViewModel != null)
                {
                    this.FieldPropertyDecorationViewModel.SetFieldPropertyDecorationVMProperty(
                        i_editStatusViewModel.FieldPropertyViewModel.FieldPropertyDecorationViewModel);
                    this.FieldPropertySizePositionViewModel.SetFieldPropertySizePositionVMProperty(
                        i_editStatusViewModel.FieldPropertyViewModel.FieldPropertySizePositionViewModel);
                }
                // Stored last; no step of the constructor uses the manager.
                this.m_variableEditIFManager = i_variableEditIFManager;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Releases nothing but the subscriptions made by the subclass; this is done through the
        /// abstract UnSetFieldPropertyChanged.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // フィールドのプロパティ変更のイベントを解除する
                this.UnSetFieldPropertyChanged();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 画面用のデータにライブラリのデータを設定する
        /// </summary>
        /// <param name="i_field">【IN】帳票部品(ライブラリ) CDtField</param>
        internal virtual void SetFieldLibrary(CDtField i_field)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_field });

                // i_field must not be null, because its members are read directly. ID and LibField
                // are stored first because SetPositionProperty reads LibField.
                this.FieldID = i_field.FieldID;
                this.LibField = i_field;

                this.FieldName = i_field.Name;

                // Loads the library's position setting into this field's size/position view model
                // before the editor panel is updated below.
                this.SetPositionProperty();

                // 読込中のおかげで、Sizeが設定されてから、Positionが設定される。
                this.EditStatusViewModel.IsLoadingField = true;

                // While IsLoadingField is true, both property-changed handlers in this class
                // return at once. Pushing values into the panel therefore cannot turn into a write
                // back to the library. The panel is refreshed only when exactly one field is
                // selected; with two or more it keeps its current contents.
                if (this.EditStatusViewModel.FieldPropertyViewModel != null
                    && this.EditStatusViewModel.SelectedFieldCount == 1)
                {
                    // 選択フィールド数が1場合、サイズ位置欄にフィールドの情報を更新する
                    this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertySizePositionViewModel.SetFieldPropertySizePositionVMProperty(
                        this.FieldPropertySizePositionViewModel);
                }
                // The flag is cleared before the decoration is loaded, so
                // SetDecorationPropertyFromLibrary runs with loading off.
                this.EditStatusViewModel.IsLoadingField = false;

                //デコレーションの設定
                this.SetDecorationPropertyFromLibrary();

            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ドラッグエンター処理
        /// </summary>
        internal virtual void DragEnterAction(CDtUIField i_uiField)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_uiField });

                // Entering a drag over the field selects it in the same way as a click;
                // DragLeaveAction reverses this through UnSelectedUIField.
                this.SelectedUIField(i_uiField);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ドラッグリーブ処理
        /// </summary>
        internal virtual void DragLeaveAction()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Leaving also unsubscribes the subclass's property handlers, because
                // UnSelectedUIField calls UnSetFieldPropertyChanged.
                UnSelectedUIField();

            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールドを選択する
        /// </summary>
        /// <param name="i_uiField">画面用のフィールド(CDtUIField)</param>
        internal virtual void SelectedUIField(CDtUIField i_uiField)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_uiField });

                // Sets the state first, then shows the border lines and adorners, whose opacity
                // follows BorderLineOpacity.
                this.IsSelected = true;
                this.showFieldResizeLine(true);

                // Image fields also show extra image information while selected; other field kinds
                // skip this step.
                var o_imageFieldViewModel = this as CDtUIImageFieldViewModel;
                if (o_imageFieldViewModel != null)
                {
                    o_imageFieldViewModel.SetImageInfoText();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }

        }

        /// <summary>
        /// フィールドの選択状態を解除する
        /// </summary>
        internal virtual void UnSelectedUIField()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Reverses SelectedUIField in the same order: state, lines, image text.
                this.IsSelected = false;
                this.showFieldResizeLine(false);


                var o_imageFieldViewModel = this as CDtUIImageFieldViewModel;
                if (o_imageFieldViewModel != null)
                {
                    o_imageFieldViewModel.UnSetImageInfoText();
                }

                // Deselecting also removes the subclass's property subscriptions; SelectedUIField
                // does not add them back, so SetFieldPropertyChanged has to be called separately.
                this.UnSetFieldPropertyChanged();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }

        }

        /// <summary>
        /// フィールドの線のPreviewMouseDown時処理
        /// </summary>
        /// <param name="i_uiField">マウスを押したフィールド</param>
        internal virtual void PreviewFieldResizeLineMouseDown(CDtUIField i_uiField)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_uiField });

                // Acts only in SelectObject mode with a field given. A Ctrl-press on an already
                // selected field only marks it for release, and the release happens on mouse-up.
                // Any other press, including a Ctrl-press on an unselected field, selects it
                // immediately.
                if (this.EditStatusViewModel.OperationMode != DtOperationModes.SelectObject
                    || i_uiField == null)
                {
                    return;
                }

                // フィールド選択中で、[CTRL]を押した
                if (this.IsSelected == true && CDtUIUtility.IsCtrlKeyDown() == true)
                {
                    // 複数のフィールドを選択状態の時に、[CTRL]をクリックした方は、このフィールドを未選択にする
                    m_isReleaseField = true;
                }
                else
                {
                    // フィールドを選択する
                    this.SelectedUIField(i_uiField);
                }

            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }

        }

        /// <summary>
        /// フィールドの線のPreviewMouseUp時処理
        /// </summary>
        internal virtual void PreviewFieldResizeLineMouseUp(CDtUIField i_uiField)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_uiField });

                // Uses the same guards as mouse-down, so a press and release outside SelectObject
                // mode leave the pending flag as it was.
                if (this.EditStatusViewModel.OperationMode != DtOperationModes.SelectObject
                    || i_uiField == null)
                {
                    return;
                }

                // フィールド選択中で、[CTRL]を押した
                if (m_isReleaseField == true)
                {
                    // 複数のフィールドを選択状態の時に、[CTRL]をクリックした方は、このフィールドを未選択にする
                    UnSelectedUIField();
                    // Reset after the deselect so the next mouse-up on this field does not
                    // deselect it again.
                    m_isReleaseField = false;
                }

            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ドラッグ開始位置情報メソッド
        /// </summary>
        internal void SetDragStartPosition(Point i_resize, Point i_opposite)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_resize, i_opposite });
                // Stored without validation; the dragged corner and its opposite are what resize
                // calculations elsewhere read through ResizingPoint and OppositePoint.
                this.m_resizingPoint = i_resize;
                this.m_oppositePoint = i_opposite;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 画面用のデータにサイズ位置情報を設定する
        /// </summary>
        internal void SetPositionProperty()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Without a library field the size/position view model keeps its current values.
                if (this.LibField != null)
                {
                    // Reads the position setting from the library field's property object into
                    // this field's view model.
                    this.FieldPropertySizePositionViewModel.SetFieldPositionSetting(this.LibField.GetProperty().FieldPositionSetting);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ライブラリの値を更新する(位置情報)
        /// </summary>
        internal void SetPostionPropertyToLibrary()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // The setting is built from the view model before the null check, even when no
                // library field is attached.
                CDtFieldPositionSetting o_position = this.FieldPropertySizePositionViewModel.GetFieldPositionSetting();
                if (this.LibField != null)
                {
                    // Written through the edit interface manager instead of onto LibField
                    // directly.
                    this.m_variableEditIFManager.SetFieldPositionSetting(this.LibField, o_position);
                }

            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #region Decorationについて
        /// <summary>
        /// ライブラリの値から画面用のデコレーション設定を行う
        /// </summary>
        internal void SetDecorationPropertyFromLibrary()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // With no library field the decoration view model is left unchanged.
                if(LibField != null)
                {
                    //デコレーションの設定を取得
                    CDtFieldDecorationSetting o_decSetting = this.LibField.GetProperty().FieldDecorationSetting;

                    // Any property-changed notifications raised here come back to
                    // fieldPropertyDecorationViewModelPropertyChanged, which checks the edit
                    // status flags before writing to the library.
                    this.FieldPropertyDecorationViewModel.SetFieldDecorationSetting(o_decSetting);

                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// CDtFieldPropertyDecorationViewModelのプロパティを書き換える処理
        /// </summary>
        /// <param name="i_sender">FieldPropertyDecorationViewModel</param>
        /// <param name="i_event">FieldPropertyDecorationViewModelのイベント</param>
        protected virtual void fieldPropertyDecorationViewModelPropertyChanged(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_event)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_event });

                // Changes are ignored when the panel marks them invalid, while a field is loading,
                // while NotifyUIFieldCount is non-zero, or with no event arguments.
                // EditStatusViewModel.FieldPropertyViewModel must be non-null, because it is read
                // before the other conditions.
                if (this.EditStatusViewModel.FieldPropertyViewModel.IsValidChange == false
                    || this.EditStatusViewModel.IsLoadingField
                    || this.EditStatusViewModel.NotifyUIFieldCount != 0
                    || i_event == null)
                {
                    return;
                }

                // The sender must be a decoration view model, normally the panel's; any other
                // sender is ignored.
                CDtFieldPropertyDecorationViewModel o_viewModel = i_sender as CDtFieldPropertyDecorationViewModel;

                if (o_viewModel == null)
                {
                    return;
                }

                // Collected in a flag so the library is written at most once per notification,
                // after the switch.
                bool o_isEditLibrary = false;

                switch (i_event.PropertyName)
                {
                    #region LineStyle
                    case "LineStyle":
                        //フォーム項目のLineStyleの値を設定
                        this.FieldPropertyDecorationViewModel.LineStyle = o_viewModel.LineStyle;
                        o_isEditLibrary = true;
                        break;
                    #endregion
                    #region LineThickness
                    //プロパティ文字列がNaNか0のときは見た目のthicknessが変わってしまうので0のときは設定しない
                    case "LineThickness":
                        // Zero or NaN thickness is ignored. A valid value is copied but does not
                        // set o_isEditLibrary, so the library is not written until a
                        // "DecideLineThickness" notification arrives. Example: typing 1.5 updates
                        // the field view model, and the library gets 1.5 only when the thickness
                        // is confirmed.
                        if (o_viewModel.LineThickness == 0 || Double.IsNaN(o_viewModel.LineThickness))
                        {
                            break;
                        }
                        else
                        {
                            //フォーム項目のLineThicknessの値を設定
                            this.FieldPropertyDecorationViewModel.LineThickness = o_viewModel.LineThickness;
                            break;
                        }
                    #endregion
                    #region LineColor
                    case "LineColor":
                        //フォーム項目のLineColorの値を設定
                        this.FieldPropertyDecorationViewModel.LineColor = o_viewModel.LineColor;
                        o_isEditLibrary = true;
                        break;
                    #endregion
                    #region Background
                    case "Background":
                        //フォーム項目のBackgroundの値を設定
                        this.FieldPropertyDecorationViewModel.Background = o_viewModel.Background;
                        o_isEditLibrary = true;
                        break;
                    #endregion
                    #region AllOpacity
                    case "AllOpacity":
                        this.FieldPropertyDecorationViewModel.AllOpacity = o_viewModel.AllOpacity;
                        o_isEditLibrary = true;
                        break;
                    #endregion
                    #region DecideLineThickness
                    // Carries no value; it only triggers a write of the current decoration
                    // settings to the library.
                    case "DecideLineThickness":
                        o_isEditLibrary = true;
                        break;

                    #endregion
                }

                // ライブラリを更新する(1回だけ行う)
                if (o_isEditLibrary == true)
                {
                    // setFieldDecorationSettingToLibrary compares against the library first, so a
                    // notification that changes nothing causes no write.
                    this.setFieldDecorationSettingToLibrary();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フォーム項目からライブラリのデコレーション設定を行う
        /// </summary>
        protected void setFieldDecorationSettingToLibrary()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // LibField must be non-null here; its stored setting is compared with the setting
                // built from this field's view model.
                CDtFieldDecorationSetting o_dataSetting = this.LibField.GetProperty().FieldDecorationSetting;
                CDtFieldDecorationSetting o_fieldDecorationSetting = this.FieldPropertyDecorationViewModel.GetFieldDecorationSetting();

                // デコレーションの設定が変化なければ、ライブラリ更新しない
                if (o_dataSetting.IsSameSetting(o_fieldDecorationSetting) == false)
                {
                    // Only a real difference reaches the manager, which avoids an update when the
                    // user picks the value already stored.
                    this.m_variableEditIFManager.SetFieldDecorationSetting(this.LibField, o_fieldDecorationSetting);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion

        #region PositionAndSizeについて
        /// <summary>
        /// FieldPropertySizePositionViewModelのプロパティを書き換える処理
        /// </summary>
        /// <param name="i_sender">FieldPropertySizePositionViewModel</param>
        /// <param name="i_event">FieldPropertySizePositionViewModelのイベント</param>
        protected virtual void fieldPropertySizePositionViewModelPropertyChanged(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_event)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_event });

                // Uses the same gates as the decoration handler: invalid panel change, field
                // loading, NotifyUIFieldCount non-zero, or null arguments.
                if (this.EditStatusViewModel.FieldPropertyViewModel.IsValidChange == false
                    || this.EditStatusViewModel.IsLoadingField
                    || this.EditStatusViewModel.NotifyUIFieldCount != 0
                    || i_event == null)
                {
                    return;
                }

                CDtFieldPropertySizePositionViewModel o_viewModel
                    = i_sender as CDtFieldPropertySizePositionViewModel;

                if (o_viewModel == null)
                {
                    return;
                }

                // Only the "FieldPropertySizePosition" notification is handled; other property
                // names from the sender are ignored.
                switch (i_event.PropertyName)
                {
                    //選択フィールド数が1つしかない時、サイズ情報を更新する
                    case "FieldPropertySizePosition":
                        // The order matters: the sender's values are applied to this field's view
                        // model first, because setFieldPositionSettingToLibrary reads from that
                        // view model.
                        this.FieldPropertySizePositionViewModel.SetFieldPropertySizePositionVMProperty(o_viewModel);
                        this.setFieldPositionSettingToLibrary();

                        // Re-raised under the same name on this field view model so its own
                        // listeners learn that size or position changed.
                        base.NotifyPropertyChanged(i_event.PropertyName);
                        break;
                }


            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フォーム項目からライブラリのサイズ、位置設定を行う
        /// </summary>
        protected void setFieldPositionSettingToLibrary()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // LibField must be non-null here, because it is passed to the manager without a
                // check.
                CDtFieldPositionSetting o_setting = this.FieldPropertySizePositionViewModel.GetFieldPositionSetting();

                this.m_variableEditIFManager.SetFieldPositionSetting(this.LibField, o_setting);

            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        /// <summary>
        /// 縦線と横線を表示するかどうか判定する
        /// </summary>
        /// <param name="i_isShow">true:表示 / false:非表示</param>
        private void showFieldResizeLine(bool i_isShow)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_isShow });

                // The opacity is set before the loaded check, so bound border lines update even
                // when the element is not yet in the visual tree.
                this.BorderLineOpacity = i_isShow ? 1d : 0d; // 表示/非表示
                // Adorners exist only for a loaded element, so an unloaded one stops here after
                // the opacity change.
                if (this.FieldElement.IsLoaded == false)
                {
                    return;
                }

                // GetAdornerLayer walks up the visual tree and returns null when no adorner layer
                // is found.
                var o_adornerLayer = AdornerLayer.GetAdornerLayer(this.FieldElement);
                if (o_adornerLayer == null)
                {
                    return;
                }
                var o_adorners = o_adornerLayer.GetAdorners(this.FieldElement);
                if (o_adorners == null)
                {
                    return;
                }
                foreach (var aElement in o_adorners)
                {
                    // Only CDtFieldAdorner instances are changed; any other adorner on the element
                    // is left as is.
                    var aFieldAdorner = aElement as CDtFieldAdorner;
                    if (aFieldAdorner != null)
                    {
                        aFieldAdorner.Opacity = this.BorderLineOpacity;
                        aFieldAdorner.Control.Opacity = this.BorderLineOpacity;
                        // A disabled adorner takes no input, so hidden resize handles cannot be
                        // grabbed while the field is unselected.
                        aFieldAdorner.IsEnabled = i_isShow;
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }


        #endregion
    }
}
