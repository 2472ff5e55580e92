/*
 * Holds the variable editor's editing state: the current operation mode, how many text and image
 * fields are selected, the field property view model, tab visibility, and an undo/redo nesting
 * count. Mode changes come in through two lazily built commands; the mode setter updates the mouse
 * cursor, and SetTabVisibility uses the mode and the selection counts to choose which property
 * tabs show and which tab is selected. SetPropertyChangedStart and SetPropertyChangedEnd hook
 * handlers onto the field property view model and its five child view models. Those handlers call
 * StartUndoRedoFieldProperty and EndUndoRedoFieldProperty, which nest so that only the outermost
 * pair opens and closes an undo/redo group on the edit interface manager.
 */
using System.Windows;
using System.Reflection;
using System.Windows.Input;
using System.ComponentModel;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// 編集状況を格納します。
    /// </summary>
    public class CDtEditStatusViewModel : CDtViewModelBase
    {
        /// <summary>
        /// Names passed to NotifyPropertyChanged; the preview name is raised while
        /// FieldPropertyViewModel still returns the old object, and the plain name after the new
        /// one is stored.
        /// </summary>
        internal const string NOTIFY_PREVIEW_FIELDPROPERTY_VM = "PreviewFieldPropertyViewModel";
        internal const string NOTIFY_FIELDPROPERTY_VM = "FieldPropertyViewModel";
        internal const string NOTIFY_VISIBLE_TEXT_PROPERTY = "VisibilityTextFieldProperty";
        internal const string NOTIFY_VISIBLE_IMAGE_PROPERTY = "VisibilityImageFieldProperty";
        internal const string NOTIFY_TAB_SELECTED_INDEX = "TabSelectedIndex";


        //バインディングではなく、内部でハンドルしているため、リスナ側でインスタンスを持つと、メモリリークの元になるのでListnerはこちらで管理しない。
        private bool m_isSetPropertyChangedStartEvent = false;
        /// <summary>
        /// Set by SetPropertyChangedEnd and cleared by UnSetPropertyChange, so that unhooking only
        /// removes End handlers that were added; the Start flag above does the same for
        /// SetPropertyChangedStart, where it also makes a second hook attempt throw.
        /// </summary>
        private bool m_isSetPropertyChangedEndEvent = false;

        /// <summary>
        /// Nesting depth of undo/redo grouping; 0 means no group is open on the manager, and
        /// IsAddingUndoBuffer reports whether it is above 0.
        /// </summary>
        private int m_addingUndoBufferCount = 0;
        /// <summary>
        /// Receives StartUndoRedoGroup and EndUndoRedoGroup only when the nesting count moves
        /// between 0 and 1.
        /// </summary>
        private CDtVariableEditIFManager m_variableEditIFManager = null;
        /// <summary>
        /// Passed as the third argument to each relay command when that command is first built.
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel = null;

        private int _selectedTextFieldCount;
        private int _selectedImageFieldCount;
        /// <summary>
        /// 選択しているテキストないしイメージフィールド数を取得する
        /// </summary>
        public int SelectedFieldCount
        {
            get
            {
                // Derived on every read, so it has no backing field; both count setters raise its
                // name so bindings to the total refresh.
                return SelectedTextFieldCount + SelectedImageFieldCount;
            }
        }

        public int SelectedTextFieldCount
        {
            get { return _selectedTextFieldCount; }
            // Raises only the SelectedFieldCount name, not SelectedTextFieldCount itself; a
            // binding to this property alone does not see the change through this notification.
            set
            {
                _selectedTextFieldCount = value;
                NotifyPropertyChanged("SelectedFieldCount");
            }
        }

        public int SelectedImageFieldCount
        {
            get { return _selectedImageFieldCount; }
            // Like the text count setter, this raises only SelectedFieldCount.
            set
            {
                _selectedImageFieldCount = value;
                NotifyPropertyChanged("SelectedFieldCount");
            }
        }

        /// <summary>
        /// 通知したフィールドの数を取得/設定します。
        /// </summary>
        public int NotifyUIFieldCount
        {
            get;
            set;
        }

        /// <summary>
        /// フィールドを読み込み中かどうかを取得/設定します。
        /// </summary>
        public bool IsLoadingField
        {
            get;
            set;
        }

        private DtOperationModes _operationMode;
        /// <summary>
        /// 操作モードを取得/設定します。
        /// </summary>
        public DtOperationModes OperationMode
        {
            get { return _operationMode; }
            // UpdateCursor runs before the notification, so the cursor already matches the new
            // mode when listeners react; the value is stored even if it equals the old one.
            set
            {
                _operationMode = value;
                UpdateCursor();
                NotifyPropertyChanged("OperationMode");
            }
        }

        private ICommand _setOperationModeToAddTextCommand = null;
        public ICommand SetOperationModeToAddTextCommand
        {
            // Built once on first read and then reused; its CanExecute stays false while the mode
            // already is AddTextField.
            get
            {
                if (this._setOperationModeToAddTextCommand == null)
                {
                    this._setOperationModeToAddTextCommand = new CDtIntegrateRelayCommand(
                        param => this.setOperationModeToAddTextExecute(),
                         param => this.canSetOperationModeToAddTextExecute(),
                        this.m_commonStatusViewModel);
                }
                return this._setOperationModeToAddTextCommand;
            }
        }
        private void setOperationModeToAddTextExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Goes through the property setter, so the cursor is updated and OperationMode is
                // notified.
                this.OperationMode = DtOperationModes.AddTextField;

            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        private bool canSetOperationModeToAddTextExecute()
        {
            // Lets the command run from any other mode, such as SelectObject or AddImageField, but
            // not repeat the current one.
            if (this.OperationMode != DtOperationModes.AddTextField)
            {
                return true;
            }
            return false;
        }

        private ICommand _setOperationModeToAddImageCommand = null;
        public ICommand SetOperationModeToAddImageCommand
        {
            // Same lazy pattern as the text command; CanExecute is false only while the mode
            // already is AddImageField.
            get
            {
                if (this._setOperationModeToAddImageCommand == null)
                {
                    this._setOperationModeToAddImageCommand = new CDtIntegrateRelayCommand(
                        param => this.setOperationModeToAddImageExecute(),
                         param => this.canSetOperationModeToAddImageExecute(),
                        this.m_commonStatusViewModel);
                }
                return this._setOperationModeToAddImageCommand;
            }
        }


        private void setOperationModeToAddImageExecute()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Uses the setter so the cursor and the notification follow the change.
                this.OperationMode = DtOperationModes.AddImageField;

            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        private bool canSetOperationModeToAddImageExecute()
        {
            if (this.OperationMode != DtOperationModes.AddImageField)
            {
                return true;
            }
            return false;
        }

        private CDtUIField _editingField;
        /// <summary>
        /// 編集中のフィールドを設定します。
        /// </summary>
        public CDtUIField EditingField
        {
            get { return _editingField; }
            // Clearing the editing field drops FieldPropertyViewModel only when nothing is
            // selected; with, say, one text field still selected, the property view model is kept.
            set
            {
                _editingField = value;
                if (_editingField == null && SelectedFieldCount == 0)
                {
                    // Goes through the FieldPropertyViewModel setter, which unhooks the undo
                    // handlers from the old view model before it is released.
                    this.FieldPropertyViewModel = null;
                }
                NotifyPropertyChanged("EditingField");
            }
        }

        /// <summary>
        /// 詳細ダイアログで設定中かどうかを取得/設定します。
        /// </summary>
        public bool IsSettingAtDetailDialog
        {
            get;
            set;
        }

        /// <summary>
        /// アンドゥアンドリドゥのバッファに追加中かどうかを取得します。
        /// </summary>
        public bool IsAddingUndoBuffer
        {
            // True while at least one StartUndoRedoFieldProperty has not yet been matched by
            // EndUndoRedoFieldProperty, or until ClearUndoRedoBuffer resets the count.
            get
            {
                if (m_addingUndoBufferCount > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// フィールドをクリア中かどうかを取得/設定します。
        /// </summary>
        public bool IsClearingField
        {
            get;
            set;
        }

        private CDtFieldPropertyViewModel _fieldPropertyViewModel;
        /// <summary>
        /// 現在操作中の領域への編集画面用入力領域を設定します。
        /// </summary>
        public CDtFieldPropertyViewModel FieldPropertyViewModel
        {
            get { return _fieldPropertyViewModel; }
            set
            {
                // Assigning the same instance does nothing, so the handlers and flags stay as they
                // are.
                if (value != _fieldPropertyViewModel)
                {
                    // Must run before the field changes: UnSetPropertyChange reads
                    // FieldPropertyViewModel to remove handlers, so it has to see the old object;
                    // after the swap it would remove them from the new one.
                    this.UnSetPropertyChange();
                    NotifyPropertyChanged(NOTIFY_PREVIEW_FIELDPROPERTY_VM);
                    _fieldPropertyViewModel = value;
                    NotifyPropertyChanged(NOTIFY_FIELDPROPERTY_VM);
                }
            }
        }

        private Visibility _visibilityTextFieldProperty;
        /// <summary>
        /// テキスト付加情報編集画面の可視性を取得/設定します。
        /// </summary>
        public Visibility VisibilityTextFieldProperty
        {
            get { return _visibilityTextFieldProperty; }
            set
            {
                // Always raises its notification, even for an unchanged value; SetTabVisibility
                // reads this back right after setting it.
                _visibilityTextFieldProperty = value;
                NotifyPropertyChanged(NOTIFY_VISIBLE_TEXT_PROPERTY);
            }
        }

        private Visibility _visibilityImageFieldProperty;
        /// <summary>
        /// イメージ付加情報編集画面の可視性を取得/設定します。
        /// </summary>
        public Visibility VisibilityImageFieldProperty
        {
            get { return _visibilityImageFieldProperty; }
            set
            {
                _visibilityImageFieldProperty = value;
                NotifyPropertyChanged(NOTIFY_VISIBLE_IMAGE_PROPERTY);
            }
        }

        private int _tabSelectedIndex;
        /// <summary>
        /// タブコントロールの選択リスト番号を取得/設定します。
        /// </summary>
        public int TabSelectedIndex
        {
            get { return _tabSelectedIndex; }
            set
            {
                // No range check; SetTabVisibility writes 0, 2 or 3 here, or keeps the current
                // value.
                _tabSelectedIndex = value;
                NotifyPropertyChanged(NOTIFY_TAB_SELECTED_INDEX);
            }
        }

        /// <summary>
        /// [DB挿入]ボタンの内容 2011/6/26追加
        /// </summary>
        private string _dbInsertBtnText;
        public string DBInsertBtnText
        {
            set
            {
                // Notifies only when the text actually changes.
                if (this._dbInsertBtnText != value)
                {
                    this._dbInsertBtnText = value;
                    this.NotifyPropertyChanged("DBInsertBtnText");
                }
            }
            get
            {
                return this._dbInsertBtnText;
            }
        }

        /// <summary>
        /// このクラスのコンストラクタ
        /// </summary>
        internal CDtEditStatusViewModel(CDtVariableEditIFManager i_variableEditIFManager, CDtCommonStatusViewModel i_commonStatusViewModel)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Count setters raise SelectedFieldCount here, so bindings see the starting total
                // of 0.
                SelectedTextFieldCount = 0;
                SelectedImageFieldCount = 0;
                NotifyUIFieldCount = 0;
                m_addingUndoBufferCount = 0;
                IsLoadingField = false;
                IsSettingAtDetailDialog = false;
                IsClearingField = false;
                _fieldPropertyViewModel = null;
                _editingField = null;
                // 起動時はオペレーションモードを選択モードとする（バグ対応）
                this._operationMode = DtOperationModes.SelectObject;

                this.VisibilityTextFieldProperty = Visibility.Visible;
                this.VisibilityImageFieldProperty = Visibility.Visible;
                this.TabSelectedIndex = 0;
                // The manager is needed by the undo/redo methods, and the status view model is
                // handed to commands when they are first built.
                m_variableEditIFManager = i_variableEditIFManager;
                m_commonStatusViewModel = i_commonStatusViewModel;
            }
            finally
            {

                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インスタンスのプロパティ値をundoRedoに対応するするPropertyChangedを
        /// Startとして登録します。
        /// </summary>
        internal void SetPropertyChangedStart()
        {
            // Does nothing when there is no property view model, and leaves the flag unset.
            if (this.FieldPropertyViewModel != null)
            {
                // A second call without UnSetPropertyChange between them throws instead of hooking
                // twice, because a duplicate handler would start two nesting levels per change.
                if (m_isSetPropertyChangedStartEvent)
                {
                    //[codeAnalysis] エラーデータ作成時のargument.ToString指摘が発生したが、同クラスの指摘箇所であるのでコメントする。
                    throw new CDtArgumentException(
                        "m_isSetPropertyChangedStartEvent == true",
                        "VRE",
                         MethodBase.GetCurrentMethod());
                }
                m_isSetPropertyChangedStartEvent = true;
                // Hooks the parent and its five child view models, so a change on any of them can
                // open undo grouping.
                this.FieldPropertyViewModel.PropertyChanged += FieldPropertyChangedStart;
                this.FieldPropertyViewModel.FieldPropertyTextViewModel.PropertyChanged += FieldPropertyChangedStart;
                this.FieldPropertyViewModel.FieldPropertyArrangementViewModel.PropertyChanged += FieldPropertyChangedStart;
                this.FieldPropertyViewModel.FieldPropertyDecorationViewModel.PropertyChanged += FieldPropertyChangedStart;
                this.FieldPropertyViewModel.FieldPropertyImageViewModel.PropertyChanged += FieldPropertyChangedStart;
                this.FieldPropertyViewModel.FieldPropertySizePositionViewModel.PropertyChanged += FieldPropertyChangedStart;
            }
        }

        /// <summary>
        /// インスタンスのプロパティ値をundoRedoに対応するするPropertyChangedを
        /// Endとして登録します。
        /// </summary>
        internal void SetPropertyChangedEnd()
        {
            if (this.FieldPropertyViewModel != null)
            {
                // Unlike the Start variant, a repeat call first removes the existing End handlers
                // and then adds them again, so each source keeps one End subscription.
                if (m_isSetPropertyChangedEndEvent)
                {
                    this.FieldPropertyViewModel.PropertyChanged -= FieldPropertyChangedEnd;
                    this.FieldPropertyViewModel.FieldPropertyTextViewModel.PropertyChanged -= FieldPropertyChangedEnd;
                    this.FieldPropertyViewModel.FieldPropertyArrangementViewModel.PropertyChanged -= FieldPropertyChangedEnd;
                    this.FieldPropertyViewModel.FieldPropertyDecorationViewModel.PropertyChanged -= FieldPropertyChangedEnd;
                    this.FieldPropertyViewModel.FieldPropertyImageViewModel.PropertyChanged -= FieldPropertyChangedEnd;
                    this.FieldPropertyViewModel.FieldPropertySizePositionViewModel.PropertyChanged -= FieldPropertyChangedEnd;
                    m_isSetPropertyChangedEndEvent = false;
                }
                // The flag is set before the handlers are attached, which UnSetPropertyChange uses
                // to decide whether to remove them.
                m_isSetPropertyChangedEndEvent = true;
                this.FieldPropertyViewModel.PropertyChanged += FieldPropertyChangedEnd;
                this.FieldPropertyViewModel.FieldPropertyTextViewModel.PropertyChanged += FieldPropertyChangedEnd;
                this.FieldPropertyViewModel.FieldPropertyArrangementViewModel.PropertyChanged += FieldPropertyChangedEnd;
                this.FieldPropertyViewModel.FieldPropertyDecorationViewModel.PropertyChanged += FieldPropertyChangedEnd;
                this.FieldPropertyViewModel.FieldPropertyImageViewModel.PropertyChanged += FieldPropertyChangedEnd;
                this.FieldPropertyViewModel.FieldPropertySizePositionViewModel.PropertyChanged += FieldPropertyChangedEnd;
            }
        }

        /// <summary>
        /// ViewModelの各プロパティを指定するEventHandlerを解除します。
        /// </summary>
        internal void UnSetPropertyChange()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // With no view model there is nothing to unhook; the flags are left as they are.
                if (this.FieldPropertyViewModel == null)
                {
                    return;
                }

                // Each group is removed only if its flag says it was added, and the flag is then
                // cleared so the next SetPropertyChangedStart does not throw.
                if (m_isSetPropertyChangedStartEvent)
                {
                    this.FieldPropertyViewModel.PropertyChanged -= FieldPropertyChangedStart;
                    this.FieldPropertyViewModel.FieldPropertyTextViewModel.PropertyChanged -= FieldPropertyChangedStart;
                    this.FieldPropertyViewModel.FieldPropertyArrangementViewModel.PropertyChanged -= FieldPropertyChangedStart;
                    this.FieldPropertyViewModel.FieldPropertyImageViewModel.PropertyChanged -= FieldPropertyChangedStart;
                    this.FieldPropertyViewModel.FieldPropertyDecorationViewModel.PropertyChanged -= FieldPropertyChangedStart;
                    this.FieldPropertyViewModel.FieldPropertySizePositionViewModel.PropertyChanged -= FieldPropertyChangedStart;
                    m_isSetPropertyChangedStartEvent = false;
                }
                if (m_isSetPropertyChangedEndEvent)
                {
                    this.FieldPropertyViewModel.PropertyChanged -= FieldPropertyChangedEnd;
                    this.FieldPropertyViewModel.FieldPropertyTextViewModel.PropertyChanged -= FieldPropertyChangedEnd;
                    this.FieldPropertyViewModel.FieldPropertyArrangementViewModel.PropertyChanged -= FieldPropertyChangedEnd;
                    this.FieldPropertyViewModel.FieldPropertyImageViewModel.PropertyChanged -= FieldPropertyChangedEnd;
                    this.FieldPropertyViewModel.FieldPropertyDecorationViewModel.PropertyChanged -= FieldPropertyChangedEnd;
                    this.FieldPropertyViewModel.FieldPropertySizePositionViewModel.PropertyChanged -= FieldPropertyChangedEnd;
                    m_isSetPropertyChangedEndEvent = false;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択フィールドに応じて付加情報タブの表示/非表示を制御します。
        /// </summary>
        internal void SetTabVisibility()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Without a property view model the visibilities and tab index are not touched.
                if (this.FieldPropertyViewModel == null)
                {
                    return;
                }

                switch (this.OperationMode)
                {
                    case DtOperationModes.SelectObject:
                        // With only text selected the image tab is hidden; with only images
                        // selected the text tab is hidden.
                        if (SelectedTextFieldCount > 0 && SelectedImageFieldCount == 0) // チェンジ
                        {
                            VisibilityTextFieldProperty = Visibility.Visible;
                            VisibilityImageFieldProperty = Visibility.Collapsed;
                        }
                        else if (SelectedTextFieldCount == 0 && SelectedImageFieldCount > 0) // チェンジ
                        {
                            VisibilityTextFieldProperty = Visibility.Collapsed;
                            VisibilityImageFieldProperty = Visibility.Visible;
                        }
                        else if (SelectedTextFieldCount > 0 && SelectedImageFieldCount > 0)
                        {
                            // A mixed selection, such as two text fields and one image, hides both
                            // tabs; with nothing selected no branch matches and the previous
                            // visibility stays.
                            VisibilityTextFieldProperty = Visibility.Collapsed;
                            VisibilityImageFieldProperty = Visibility.Collapsed;
                        }
                        break;
                    
                    case DtOperationModes.AddTextField:
                        // In the add modes the visibility follows the field type about to be
                        // created, whatever the selection counts are.
                        VisibilityTextFieldProperty = Visibility.Visible;
                        VisibilityImageFieldProperty = Visibility.Collapsed;
                        break;
                    case DtOperationModes.AddImageField:
                        VisibilityTextFieldProperty = Visibility.Collapsed;
                        VisibilityImageFieldProperty = Visibility.Visible;
                        break;
                }

                // 選択タブが表示不可になっているときはタブの選択を移動させる。
                int tabNumber = TabSelectedIndex;
                // Moves the selection off a hidden tab; for example, with text hidden and index 1
                // selected the index becomes 2, and with image hidden and index 2 selected it
                // becomes 0.
                if (VisibilityTextFieldProperty == Visibility.Collapsed && VisibilityImageFieldProperty == Visibility.Collapsed)
                {   // どちらも表示不可なら詳細設定タブを表示
                    // Both hidden always selects index 3, whatever tab was selected before.
                    tabNumber = 3;
                }
                else if (VisibilityTextFieldProperty == Visibility.Collapsed)
                {   
                    // テキストが表示不可でテキストまたはレイアウトの設定中なら詳細設定タブを表示
                        if (TabSelectedIndex == 0 || TabSelectedIndex == 1)
                        {
                            tabNumber = 2;
                        }
                }
                else if (VisibilityImageFieldProperty == Visibility.Collapsed)
                {   // イメージが表示不可でイメージの設定中ならテキスト設定タブを表示
                    if (TabSelectedIndex == 2)
                    {
                        tabNumber = 0;
                    }
                }
                // Written even when unchanged, so the TabSelectedIndex notification is always
                // raised.
                TabSelectedIndex = tabNumber;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            }
        }

        #region Undo/Redo

        /// <summary>
        /// アンドゥアンドリドゥのバッファを開始します。
        /// </summary>
        internal void StartUndoRedoFieldProperty()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Only the outermost start opens a group; for example, two starts then two ends
                // give one StartUndoRedoGroup and one EndUndoRedoGroup call.
                if (m_addingUndoBufferCount == 0)
                {
                    m_variableEditIFManager.StartUndoRedoGroup();
                }
                // Incremented after the group call, so if StartUndoRedoGroup throws the count
                // stays unchanged.
                m_addingUndoBufferCount++;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アンドゥアンドリドゥのバッファを終了します。
        /// </summary>
        internal void EndUndoRedoFieldProperty()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The count is lowered first, so the group is ended by the call that brings it
                // back to 0.
                m_addingUndoBufferCount--;
                // Checks only for exactly 0, so ending with the count already at 0 lowers it to -1
                // and calls nothing on the manager.
                if (m_addingUndoBufferCount == 0)
                {
                    m_variableEditIFManager.EndUndoRedoGroup();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アンドゥアンドリドゥのバッファをクリアします。
        /// </summary>
        internal void ClearUndoRedoBuffer()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Only the count is reset; no EndUndoRedoGroup call is made here, and the next
                // start opens a new group.
                m_addingUndoBufferCount = 0;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void FieldPropertyChangedStart(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", sender, e);
                // Changes raised while fields are being loaded are ignored, so loading does not
                // add undo grouping.
                if (IsLoadingField)
                {
                    return;
                }
                // These names, and the size, position, margin, angle, padding and image-layout
                // names below, never open grouping; the End handler skips the same names, so the
                // start and end counts stay matched for them.
                if (e.PropertyName == "IsOpacityMixed"
                    || e.PropertyName == "IsAlignmentMixed"
                    || e.PropertyName == "IsBoldSelectable"
                    || e.PropertyName == "IsItalicSelectable"
                    || e.PropertyName == "FieldName")
                {
                    return;
                }
                switch (e.PropertyName)
                {
                    case "PositionX":
                    case "PositionY":
                    case "Width":
                    case "Height":
                    case "MarginLeft":
                    case "MarginRight":
                    case "MarginTop":
                    case "MarginBottom":
                    case "FieldAngle":
                    case "FieldPadding":
                    case "ImageFolderPath":
                    case "ImageHorizontalAlignment":
                    case "ImageVerticalAlignment":
                    case "IsMixedImageAlignment":
                    case "IsMixedImageStretch":
                        return;
                }

                // Every other property name adds one nesting level; the matching End handler takes
                // it off again when it sees the same change.
                StartUndoRedoFieldProperty();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void FieldPropertyChangedEnd(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", sender, e);
                // Same loading check as the Start handler, so a change ignored there is also
                // ignored here and the count is not lowered without a matching start.
                if (IsLoadingField)
                {
                    return;
                }
                // This list and the switch below repeat the Start handler's exclusions; a change
                // to one list alone would make the count drift.
                if (e.PropertyName == "IsOpacityMixed"
                    || e.PropertyName == "IsAlignmentMixed"
                    || e.PropertyName == "IsBoldSelectable"
                    || e.PropertyName == "IsItalicSelectable"
                    || e.PropertyName == "FieldName")
                {
                    return;
                }
                switch (e.PropertyName)
                {
                    case "PositionX":
                    case "PositionY":
                    case "Width":
                    case "Height":
                    case "MarginLeft":
                    case "MarginRight":
                    case "MarginTop":
                    case "MarginBottom":
                    case "FieldAngle":
                    case "FieldPadding":
                    case "ImageFolderPath":
                    case "ImageHorizontalAlignment":
                    case "ImageVerticalAlignment":
                    case "IsMixedImageAlignment":
                    case "IsMixedImageStretch":
                        return;
                }

                // Closes the level opened for the same change; when the count reaches 0 the
                // undo/redo group on the manager ends.
                EndUndoRedoFieldProperty();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        // 2014/08/08 FailSafe対応 ここから
        /// <summary>
        /// カーソルの形状を更新する
        /// </summary>
        private void UpdateCursor()
        {
            // The cursor is only overridden while the mouse is over the work pane; elsewhere it
            // keeps its current override.
            if (CDtManuscriptWorkPaneViewModel.IsMouseOverWorkPane())
            {
                switch (this.OperationMode)
                {
                    //編集   
                    case DtOperationModes.SelectObject:
                        //編集モードの場合はマウスのデフォルトカーソルとする
                        Mouse.OverrideCursor = null;
                        break;

                    //フィールド編集
                    case DtOperationModes.AddTextField:
                    case DtOperationModes.AddImageField:
                        // Both add modes share the cross-shaped cursor; any other mode leaves the
                        // cursor as it is.
                        Mouse.OverrideCursor = CDtBitmapUriSources.CROSS_SHAPE_CURSOR;
                        break;
                }
            }
        }
        // 2014/08/08 FailSafe対応 ここまで

        #endregion
    }
}
