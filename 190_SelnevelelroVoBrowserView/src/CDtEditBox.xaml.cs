/*
 * Shows a name that can be edited in place and runs the rename handshake around it.
 * DoRenameStartEvent raises the bubbling RenameStart event, whose listeners may switch
 * IsInEditMode on. DoRenameEvent later copies the text box content onto the IDtRenameInfo item
 * taken from EditContext and raises Rename. Changes of IsInEditMode drive the state: entering
 * records OldText and registers this box as the hosting window's EditBoxControl, while leaving
 * unregisters it and may hand keyboard focus back to the selected list or tree item. A volatile
 * rename-processing flag, set while rename calls run, makes the Do methods and the text box key
 * and lost-focus handlers return early, and an edit-mode change that arrives before the control is
 * loaded is held and replayed from the Loaded handler.
 */
namespace Selnevel.elroVo.Browser.View
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Interop;

    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Configuration.SystemSettingsCommon;

    /// <summary>
    /// 编辑编辑框控件
    /// </summary>
    public partial class CDtEditBox : UserControl
    {
        /// <summary>
        /// 是否处于编辑状态属性依赖项属性
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(CDtEditBox), new PropertyMetadata(false, onIsInEditModePropertyChanged));

        /// <summary>
        /// 选择状态属性依赖项属性
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(CDtEditBox), new PropertyMetadata(false));

        /// <summary>
        /// 文本框最大字符数依赖项属性
        /// </summary>
        public static readonly DependencyProperty TextBoxMaxLengthProperty =
            DependencyProperty.Register("TextBoxMaxLength", typeof(int), typeof(CDtEditBox), new PropertyMetadata(0));

        /// <summary>
        /// 文本框Padding依赖项属性
        /// </summary>
        public static readonly DependencyProperty TextBoxPaddingProperty =
            DependencyProperty.Register("TextBoxPadding", typeof(Thickness), typeof(CDtEditBox), new PropertyMetadata(new Thickness(1)));

        /// <summary>
        /// 文本属性依赖项属性
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(CDtEditBox), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 编辑后的文本属性依赖项属性
        /// </summary>
        public static readonly DependencyProperty EditTextProperty =
            DependencyProperty.Register("EditText", typeof(string), typeof(CDtEditBox), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 编辑前的文本属性依赖项属性
        /// </summary>
        public static readonly DependencyProperty OldTextProperty =
            DependencyProperty.Register("OldText", typeof(string), typeof(CDtEditBox), new PropertyMetadata(string.Empty));

        /// <summary>
        /// EditContext属性依赖项属性
        /// </summary>
        public static readonly DependencyProperty EditContextProperty =
            DependencyProperty.Register("EditContext", typeof(object), typeof(CDtEditBox));

        /// <summary>
        /// TextBlockAlignment属性依赖项属性
        /// </summary>
        public static readonly DependencyProperty TextBlockAlignmentProperty =
            DependencyProperty.Register("TextBlockAlignment", typeof(TextAlignment), typeof(CDtEditBox), new PropertyMetadata(TextAlignment.Left));

        /// <summary>
        /// TextBlockTrimming属性依赖项属性
        /// </summary>
        public static readonly DependencyProperty TextBlockTrimmingProperty =
            DependencyProperty.Register("TextBlockTrimming", typeof(TextTrimming), typeof(CDtEditBox), new PropertyMetadata(TextTrimming.CharacterEllipsis));

        /// <summary>
        /// TextBlockWrapping属性依赖项属性
        /// </summary>
        public static readonly DependencyProperty TextBlockWrappingProperty =
            DependencyProperty.Register("TextBlockWrapping", typeof(TextWrapping), typeof(CDtEditBox), new PropertyMetadata(TextWrapping.NoWrap));

        /// <summary>
        /// TextFontWeight属性依赖项属性
        /// </summary>
        public static readonly DependencyProperty TextFontWeightProperty =
            DependencyProperty.Register("TextFontWeight", typeof(FontWeight), typeof(CDtEditBox), new PropertyMetadata(FontWeights.Normal));

        /// <summary>
        /// PopupPlacementRectangle属性依赖项属性
        /// </summary>
        public static readonly DependencyProperty PopupPlacementRectangleProperty =
            DependencyProperty.Register("PopupPlacementRectangle", typeof(Rect), typeof(CDtEditBox), new PropertyMetadata(new Rect(-5, -3, 0, 0)));

        /// <summary>
        /// RenameStart路由事件
        /// </summary>
        public static readonly RoutedEvent RenameStartEvent =
            EventManager.RegisterRoutedEvent("RenameStart", RoutingStrategy.Bubble, typeof(EventHandler<CDtRenameArgs>), typeof(CDtEditBox));

        /// <summary>
        /// Rename路由事件
        /// </summary>
        public static readonly RoutedEvent RenameEvent =
            EventManager.RegisterRoutedEvent("Rename", RoutingStrategy.Bubble, typeof(EventHandler<CDtRenameArgs>), typeof(CDtEditBox));

        /// <summary>
        /// パスのリネームメソッド呼び出し中か
        /// </summary>
        private volatile bool m_isRenameProcessing = false;

        /// <summary>
        /// 親要素
        /// </summary>
        private UIElement m_templateParentItem = null;

        /// <summary>
        /// 保留中のPropertyChangedEventArgs
        /// </summary>
        private DependencyPropertyChangedEventArgs? m_propertyChangedArgsInLoading = null;

        /// <summary>
        /// イベントhandler
        /// </summary>
        private CDtEditBoxEventHandler m_eventHandler = null;

        /// <summary>
        /// パスのリネームメソッド呼び出し中かを取得／設定する
        /// </summary>
        internal bool IsRenameProcessing
        {
            // Backed by a volatile field. DoRenameStartEvent, DoRenameEvent and the text box key
            // and lost-focus handlers read the same flag, and each returns early while it is set.
            get
            {
                return this.m_isRenameProcessing;
            }

            set
            {
                this.m_isRenameProcessing = value;
            }
        }

        /// <summary>
        /// ポップアップを取得／設定する
        /// </summary>
        internal CDtNonTopmostPopup Popup { get; set; }

        /// <summary>
        /// EventHandlerを取得する
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1043: Microsoft.Design : 引数に | が付いたインデクサーがサポートされていません", MessageId = ":-1", Justification = "MSVで避けられないエラー")]
        public CDtEditBoxEventHandler EventHandler
        {
            get
            {
                // The handler is created on first access and reused afterwards, so every
                // forwarding handler at the end of this class talks to one CDtEditBoxEventHandler
                // bound to this control.
                if (this.m_eventHandler == null)
                {
                    this.m_eventHandler = new CDtEditBoxEventHandler(this);
                }

                return this.m_eventHandler;
            }
        }

        /// <summary>
        /// 拡張子を除いたテキストを取得する
        /// </summary>
        public virtual string TextWithoutExtension => Path.GetFileNameWithoutExtension(this.Text);

        /// <summary>
        /// 編集可能かどうかを取得／設定する
        /// </summary>
        public virtual bool IsRenamable { get; set; }

        /// <summary>
        /// テキストボックスを取得／設定する
        /// </summary>
        public TextBox TextBox { get; set; }

        /// <summary>
        /// 編集状態かどうか
        /// </summary>
        /// <returns>編集状態かどうか</returns>
        public virtual bool IsInEditMode
        {
            get
            {
                return (bool)this.GetValue(IsInEditModeProperty);
            }

            set
            {
                this.SetValue(IsInEditModeProperty, value);
            }
        }

        /// <summary>
        /// IsInEditMode属性依存関係プロパティが変わってときに行う処理
        /// </summary>
        /// <param name="i_dependencyObject">変更されている依存関係プロパティの値</param>
        /// <param name="i_e">変更されている依存関係プロパティの値</param>
        [SuppressMessage("Microsoft.Performance", "CA1820: Microsoft.Performance : オブジェクトの参照の型チェック", Justification = "MSVで避けられないメッセージ")]
        [SuppressMessage("Microsoft.Design", "CA1045: Microsoft.Design : パラメータとしてオブジェクトを直接渡すのではなく、アドレス渡しの使用を検討してください", Justification = "MSVで避けられないメッセージ")]
        private static void onIsInEditModePropertyChanged(DependencyObject i_dependencyObject, DependencyPropertyChangedEventArgs i_e)
        {
            // This callback only forwards the new edit state to the preview pane's editor process
            // manager. It does nothing unless the control sits in a CDtMainWindow whose preview
            // pane, control data and manager are all non-null. WPF invokes it from the base
            // OnPropertyChanged, so while a change is held back before Loaded, this call waits
            // too.
            if (i_dependencyObject is Control control)
            {
                if (Window.GetWindow(control) is IDtBrowserWindow window)
                {
                    if (window is CDtMainWindow mainWindow)
                    {
                        if (mainWindow.m_previewPane?.ControlData?.EditorProcessManager != null)
                        {
                            bool isEditMode = false;
                            // NewValue is a boxed bool, so the ToString and TryParse round trip
                            // yields true or false. A null NewValue makes TryParse fail, and then
                            // no update is sent.
                            if (bool.TryParse(i_e.NewValue?.ToString(), out isEditMode))
                            {
                                mainWindow.m_previewPane.ControlData.EditorProcessManager.UpdateProperty("IsEditMode", isEditMode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 選択状態かどうかを取得／設定する
        /// </summary>
        /// <returns>選択状態かどうか</returns>
        public bool IsSelected
        {
            get
            {
                return (bool)this.GetValue(IsSelectedProperty);
            }

            set
            {
                this.SetValue(IsSelectedProperty, value);
            }
        }

        /// <summary>
        /// テキストボックスの最大文字数を取得する
        /// </summary>
        /// <returns>テキストボックスの最大文字数</returns>
        public virtual int TextBoxMaxLength
        {
            get
            {
                return (int)this.GetValue(TextBoxMaxLengthProperty);
            }

            set
            {
                this.SetValue(TextBoxMaxLengthProperty, value);
            }
        }

        /// <summary>
        /// テキストボックスのPaddingを取得する
        /// </summary>
        /// <returns>テキストボックスのPadding</returns>
        public virtual Thickness TextBoxPadding
        {
            get
            {
                return (Thickness)this.GetValue(TextBoxPaddingProperty);
            }

            set
            {
                this.SetValue(TextBoxPaddingProperty, value);
            }
        }

        /// <summary>
        /// テキスト
        /// </summary>
        /// <returns>テキスト</returns>
        public string Text
        {
            get
            {
                return (string)this.GetValue(TextProperty);
            }

            set
            {
                this.SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// 編集後のテキスト
        /// </summary>
        /// <returns>編集後のテキスト</returns>
        public string EditText
        {
            get
            {
                return (string)this.GetValue(EditTextProperty);
            }

            set
            {
                this.SetValue(EditTextProperty, value);
            }
        }

        /// <summary>
        /// 編集前テキスト
        /// </summary>
        /// <returns>編集前テキスト</returns>
        public string OldText
        {
            get
            {
                return (string)this.GetValue(OldTextProperty);
            }

            set
            {
                this.SetValue(OldTextProperty, value);
            }
        }

        /// <summary>
        /// EditContext
        /// </summary>
        /// <returns>EditContext</returns>
        public object EditContext
        {
            get
            {
                return this.GetValue(EditContextProperty);
            }

            set
            {
                this.SetValue(EditContextProperty, value);
            }
        }

        /// <summary>
        /// TextBlockのTextAlignment
        /// </summary>
        /// <returns>TextBlockのTextAlignment</returns>
        public TextAlignment TextBlockAlignment
        {
            get
            {
                return (TextAlignment)this.GetValue(TextBlockAlignmentProperty);
            }

            set
            {
                this.SetValue(TextBlockAlignmentProperty, value);
            }
        }

        /// <summary>
        /// TextBlockのTextTrimming
        /// </summary>
        /// <returns>TextBlockのTextTrimming</returns>
        public TextTrimming TextBlockTrimming
        {
            get
            {
                return (TextTrimming)this.GetValue(TextBlockTrimmingProperty);
            }

            set
            {
                this.SetValue(TextBlockTrimmingProperty, value);
            }
        }

        /// <summary>
        /// TextBlockのTextWrapping
        /// </summary>
        /// <returns>TextBlockのTextWrapping</returns>
        public TextWrapping TextBlockWrapping
        {
            get
            {
                return (TextWrapping)this.GetValue(TextBlockWrappingProperty);
            }

            set
            {
                this.SetValue(TextBlockWrappingProperty, value);
            }
        }

        /// <summary>
        /// TextFontWeight
        /// </summary>
        /// <returns>TextFontWeight</returns>
        public virtual FontWeight TextFontWeight
        {
            get
            {
                return (FontWeight)this.GetValue(TextFontWeightProperty);
            }

            set
            {
                this.SetValue(TextFontWeightProperty, value);
            }
        }

        /// <summary>
        /// ポップアップ表示位置
        /// </summary>
        /// <returns>ポップアップ表示位置</returns>
        public virtual Rect PopupPlacementRectangle
        {
            get
            {
                return (Rect)this.GetValue(PopupPlacementRectangleProperty);
            }

            set
            {
                this.SetValue(PopupPlacementRectangleProperty, value);
            }
        }

        /// <summary>
        /// RenameStartイベント
        /// </summary>
        public event EventHandler<CDtRenameArgs> RenameStart
        {
            add { this.AddHandler(RenameStartEvent, value); }
            remove { this.RemoveHandler(RenameStartEvent, value); }
        }

        /// <summary>
        /// renameイベントから呼ばれる
        /// </summary>
        protected virtual void onRenameStartEventHandler()
        {
            // Builds a synchronous RenameStart argument for the item bound through EditContext.
            // Nothing is raised, and no flag or window link is touched, when EditContext is not an
            // IDtRenameInfo or the item reports CanRename as false.
            CDtRenameArgs eventArgs = new CDtRenameArgs(RenameStartEvent, this);

            // 同期／非同期処理フラグを、同期に設定
            eventArgs.IsSync = true;

            eventArgs.TargetRenameItem = this.EditContext as IDtRenameInfo;

            if ((eventArgs.TargetRenameItem != null) && eventArgs.TargetRenameItem.CanRename)
            {
                try
                {
                    // The flag is set before listeners run, so any DoRenameStartEvent or
                    // DoRenameEvent call that a listener makes during RaiseEvent returns at once
                    // instead of nesting.
                    this.m_isRenameProcessing = true;
                    // The box is registered as the window's active edit box before listeners run,
                    // so code that reads the window's EditBoxControl during the event finds this
                    // control.
                    this.setWindowEditBox();
                    this.RaiseEvent(eventArgs);
                }
                finally
                {
                    // A listener that accepted the start sets IsInEditMode to true, and that keeps
                    // the registration. Otherwise, or if a listener throws, the window link is
                    // removed again. The flag is cleared on every path.
                    if (!this.IsInEditMode)
                    {
                        this.clearWindowEditBox();
                    }

                    this.m_isRenameProcessing = false;
                }
            }
        }

        /// <summary>
        /// Renameイベント
        /// </summary>
        public event EventHandler<CDtRenameArgs> Rename
        {
            add { this.AddHandler(RenameEvent, value); }
            remove { this.RemoveHandler(RenameEvent, value); }
        }

        /// <summary>
        /// renameイベントから呼ばれる
        /// </summary>
        /// <param name="i_isSync">同期かどうか</param>
        /// <param name="i_isCancel">リネームをキャンセルしかどうか</param>
        /// <returns>リネームイベント呼び出し可能か</returns>
        protected virtual bool onRenameEventHandler(bool i_isSync, bool i_isCancel)
        {
            // Builds the Rename argument with the sync and cancel flags and the item from
            // EditContext. The event is raised only while in edit mode, with a renamable item and
            // an existing TextBox; the return value tells whether it was raised.
            CDtRenameArgs eventArgs = new CDtRenameArgs(RenameEvent, this);

            // 同期／非同期フラグを設定
            eventArgs.IsSync = i_isSync;

            // キャンセルフラグを設定
            eventArgs.IsCancel = i_isCancel;
            eventArgs.TargetRenameItem = this.EditContext as IDtRenameInfo;

            if (this.IsInEditMode && (eventArgs.TargetRenameItem != null) && eventArgs.TargetRenameItem.CanRename && (this.TextBox != null))
            {
                // The flag stays set after this method returns. While it is set, DoRenameEvent
                // returns true without raising again. OnPropertyChanged clears it on the next
                // IsInEditMode change.
                this.m_isRenameProcessing = true;
                this.EditText = this.TextBox.Text;

                // The comparison is ordinal and case-sensitive. Editing "a.txt" to "B.txt" while
                // EditName is "b.txt" assigns "B.txt". If EditName already equals the typed text,
                // no assignment is made. Listeners read the new name from the item in the
                // arguments.
                if ((this.EditText != null) && !this.EditText.Equals(eventArgs.TargetRenameItem.EditName))
                {
                    eventArgs.TargetRenameItem.EditName = this.EditText;
                }

                this.RaiseEvent(eventArgs);
                return true;
            }

            return false;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtEditBox()
        {
            // InitializeComponent loads the control's XAML markup before any of the settings below
            // are applied.
            this.InitializeComponent();

            // 操作中表示は通常隠す
            this.FocusVisualStyle = null;

            // リネーム再試行メソッドをRenameArgsに設定する
            if (CDtRenameArgs.RetryAction == null)
            {
                // The three actions are static on CDtRenameArgs and are assigned only while unset.
                // The first box constructed installs them for all instances, and a value already
                // set elsewhere is kept.
                CDtRenameArgs.RetryAction = CDtEditBoxUtility.RetryEditMode;
            }

            if (CDtRenameArgs.SetIsRenameProcessingAction == null)
            {
                CDtRenameArgs.SetIsRenameProcessingAction = CDtEditBoxUtility.SetIsRenameProcessing;
            }

            if (CDtRenameArgs.GetIsRenameProcessingAction == null)
            {
                CDtRenameArgs.GetIsRenameProcessingAction = CDtEditBoxUtility.GetIsRenameProcessing;
            }

            // Loaded replays an IsInEditMode change that arrived before the control was loaded
            // (see OnPropertyChanged).
            this.Loaded += this.editBoxLoadedHandler;
        }

        /// <summary>
        /// テンプレートが画面に適用された時に呼ばれる
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // 親要素
            this.m_templateParentItem = CDtViewGetUtility.FindVisualAncestorEx<ItemsControl>(this);
            // The ItemsControl ancestor becomes the parent. When it is a Selector such as a
            // ListBox, the ListBoxItem ancestor is used instead. The text block initialization
            // handler receives whichever element is stored here.
            if (this.m_templateParentItem is Selector)
            {
                this.m_templateParentItem = CDtViewGetUtility.FindVisualAncestorEx<ListBoxItem>(this);
            }
        }

        /// <summary>
        /// 依存関係プロパティの値が変更されたとき呼ばれる
        /// </summary>
        /// <param name="e">依存関係プロパティの値が変更</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only IsInEditMode gets extra handling; every other property goes straight to the
            // base call at the end.
            if (e.Property == IsInEditModeProperty)
            {
                // Before Loaded, the change is stored and the base call is skipped, so the
                // registered callback does not run yet. Each early change overwrites the field, so
                // only the last one is kept: true followed by false before loading replays just
                // false.
                if (!this.IsLoaded)
                {
                    // プロパティの変更をロード完了時へ保留する
                    this.m_propertyChangedArgsInLoading = e;
                    return;
                }

                // IsSelected is refreshed from the containing ListBoxItem and then from the
                // TreeViewItem. If both exist, the TreeViewItem's state wins because it is
                // assigned last. If neither exists, the earlier IsSelected value stands.
                ListBoxItem listBoxItem = CDtViewGetUtility.FindVisualAncestorEx<ListBoxItem>(this);
                if (listBoxItem != null)
                {
                    this.IsSelected = listBoxItem.IsSelected;
                }

                TreeViewItem treeViewItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>(this);
                if (treeViewItem != null)
                {
                    this.IsSelected = treeViewItem.IsSelected;
                }

                if ((bool)e.NewValue == true)
                {
                    // Entering edit mode clears any leftover rename-processing flag, for example
                    // one left set by onRenameEventHandler.
                    this.m_isRenameProcessing = false;

                    // Only a selected item may stay in edit mode. An unselected one registers
                    // nothing and sets IsInEditMode back to false, which re-enters this method
                    // through the false branch at once. The OldText lines below still run
                    // afterwards.
                    if (this.IsSelected)
                    {
                        this.setWindowEditBox();
                    }
                    else
                    {
                        this.IsInEditMode = false;
                    }

                    // OldText snapshots the displayed text at edit start. It is copied to the
                    // item's OldName when the two differ, so Rename listeners can compare OldName
                    // with EditName.
                    this.OldText = this.Text;
                    IDtRenameInfo bind = this.EditContext as IDtRenameInfo;

                    if ((bind != null) && (this.OldText != null) && !this.OldText.Equals(bind.OldName))
                    {
                        bind.OldName = this.OldText;
                    }
                }
                else
                {
                    // Leaving edit mode clears the flag and the window link; the link is cleared
                    // only if the window still points at this box.
                    this.m_isRenameProcessing = false;
                    this.clearWindowEditBox();

                    // Focus moves back to the selected container only when the text box still
                    // holds keyboard focus inside an open popup. A container that is already
                    // focused is left alone, and if both containers exist the ListBoxItem is
                    // checked first.
                    if ((this.TextBox != null) && this.TextBox.IsKeyboardFocused && (this.Popup != null) && this.Popup.IsOpen)
                    {
                        if ((listBoxItem != null) && listBoxItem.IsSelected && !listBoxItem.IsFocused)
                        {
                            Keyboard.Focus(listBoxItem);
                        }
                        else if ((treeViewItem != null) && treeViewItem.IsSelected && !treeViewItem.IsFocused)
                        {
                            Keyboard.Focus(treeViewItem);
                        }
                    }
                }
            }

            // Reached for every property, including the deferred IsInEditMode change when Loaded
            // replays it. The base call is where WPF runs the onIsInEditModePropertyChanged
            // callback.
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// 文字列を返す
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // The invariant culture keeps the layout stable. A null Text, DataContext or
            // EditContext is formatted as empty text.
            return string.Format(CultureInfo.InvariantCulture, "base:{0} Text:{1} DataContext:{2} EditContext:{3}", base.ToString(), this.Text, this.DataContext, this.EditContext);
        }

        /// <summary>
        /// リネーム開始イベントを発生させます
        /// </summary>
        /// <returns>リネーム可能か</returns>
        public virtual bool DoRenameStartEvent()
        {
            // Returns false at once while a rename call is running. Otherwise the result is
            // whether a RenameStart listener switched the box into edit mode: a listener that sets
            // IsInEditMode to true yields true, and no listener, or an item that cannot be
            // renamed, yields false.
            if (this.IsRenameProcessing)
            {
                return false;
            }

            this.onRenameStartEventHandler();
            return this.IsInEditMode;
        }

        /// <summary>
        /// リネームイベントを発生させます
        /// </summary>
        /// <param name="i_isSync">同期で発生させるか</param>
        /// <returns>リネームイベントが処理終了か</returns>
        public virtual bool DoRenameEvent(bool i_isSync)
        {
            // Shorthand for a rename that does not cancel.
            return this.DoRenameEvent(i_isSync, false);
        }

        /// <summary>
        /// リネームイベントを発生させます
        /// </summary>
        /// <param name="i_isSync">同期で発生させるか</param>
        /// <param name="i_isCancel">リネームをキャンセルするか</param>
        /// <returns>リネームイベントが処理終了か</returns>
        public virtual bool DoRenameEvent(bool i_isSync, bool i_isCancel)
        {
            // While a rename call is running this reports true without raising anything. Otherwise
            // the result of onRenameEventHandler is not used, and the answer comes from
            // IsInEditMode. If the box was not in edit mode, the result is true. If it is in edit
            // mode but the TextBox is null, nothing is raised and the result is false.
            if (this.IsRenameProcessing)
            {
                return true;
            }

            this.onRenameEventHandler(i_isSync, i_isCancel);
            return !this.IsInEditMode;
        }

        /// <summary>
        /// テキストボックスのキーボードフォーカスを設定する
        /// </summary>
        public virtual void SetTextBoxKeyboardFocus()
        {
            // Keyboard.Focus moves keyboard focus directly. SetTextBoxFocus below uses
            // UIElement.Focus, which also sets logical focus within the focus scope.
            if (this.TextBox != null)
            {
                Keyboard.Focus(this.TextBox);
            }
        }

        /// <summary>
        /// テキストボックスのフォーカスを設定する
        /// </summary>
        public virtual void SetTextBoxFocus()
        {
            if (this.TextBox != null)
            {
                this.TextBox.Focus();
            }
        }

        /// <summary>
        /// 編集テキストを選択する
        /// </summary>
        public virtual void SelectEditText()
        {
            // Selection depends on the item kind taken from EditContext. Folders and
            // DtViewItemInfoType.DriveIce items get all text selected. Files get only the name
            // part when the isExtension setting is true, or all text when it is false. Any other
            // kind, or an EditContext that is not an IDtViewItemInfo, leaves the selection
            // unchanged.
            IDtViewItemInfo item = this.EditContext as IDtViewItemInfo;
            if (item != null)
            {
                if (DtFileType.Folder.Equals(item.ViewItemType))
                {
                    this.TextBox.SelectAll();
                }
                else if (DtFileType.File.Equals(item.ViewItemType))
                {
                    // True is the starting value. If reading the setting throws
                    // CDtSystemConfigurationException, the error is logged and selection goes on
                    // with the value the variable then holds.
                    bool extension = true;
                    try
                    {
                        CDtUserSettings.SystemConfigurationXmlDocument.GetValue("isExtension", ref extension);
                    }
                    catch (CDtSystemConfigurationException e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                    }

                    if (!extension)
                    {
                        this.TextBox.SelectAll();
                    }
                    else
                    {
                        // The length is taken from Text, not from the text box content. For Text
                        // "report.txt", GetFileNameWithoutExtension gives "report", so characters
                        // 0 to 5 are selected. For "README", which has no extension, the whole
                        // name is selected.
                        this.TextBox.Select(0, this.TextWithoutExtension.Length);
                    }
                }

                // After the file branch, DtViewItemInfoType.DriveIce items that are not folders
                // also get their whole text selected.
                if (DtFileType.Folder.Equals(item.ViewItemType))
                {
                    this.TextBox.SelectAll();
                }
                else if (DtViewItemInfoType.DriveIce.Equals(item.ViewItemInfoType))
                {
                    this.TextBox.SelectAll();
                }
            }
        }

        /// <summary>
        /// ポップアップにキーボードフォーカスを設定する
        /// </summary>
        internal void SetPopupFocus()
        {
            // Moves native focus to the popup's window handle. During the switch, the window's
            // active edit box is flagged as rename-processing and this box's LostKeyboardFocus
            // handler is detached, so the focus shift is not handled as focus loss. The finally
            // block undoes both, even on the early return or an exception.
            CDtEditBox editBox = null;
            Window window = Window.GetWindow(this);
            try
            {
                IDtBrowserWindow dialog = window as IDtBrowserWindow;
                if (dialog != null)
                {
                    editBox = dialog.EditBoxControl as CDtEditBox;
                    if (editBox != null)
                    {
                        // The box flagged here is the one the window currently has registered,
                        // which may be a different box from this one.
                        CDtEditBoxUtility.SetIsRenameProcessing(editBox, true);
                    }
                }

                if (this.TextBox != null)
                {
                    this.TextBox.LostKeyboardFocus -= this.textBoxLostKeyboardFocusEventHandler;
                }

                // With no native handle the method returns here. The finally block still
                // reattaches the handler and clears the flag.
                IntPtr handle = CDtEditBoxUtility.GetHwnd(this.Popup);
                if (handle == IntPtr.Zero)
                {
                    return;
                }

                // When the window owns other windows, the popup's current native rectangle from
                // GetWindowRect is passed, together with the window, to the popup's
                // SetWindowPosOwnedWindows before focus is set.
                if (window != null && window.OwnedWindows != null && window.OwnedWindows.Count > 0 && this.Popup != null)
                {
                    HwndSource hwndSource = PresentationSource.FromVisual(this.Popup.Child) as HwndSource;
                    if (hwndSource != null)
                    {
                        IntPtr childHandle = hwndSource.Handle;
                        if (NativeMethods.GetWindowRect(childHandle, out RECT i_origRect))
                        {
                            this.Popup.SetWindowPosOwnedWindows(window, childHandle, i_origRect);
                        }
                    }
                }

                // Native SetFocus is applied to the popup handle, not to the child handle used for
                // positioning.
                NativeMethods.SetFocus(handle);
            }
            finally
            {
                // The removal and re-add leave the handler subscribed after the call. It is
                // subscribed even if it was not subscribed on entry.
                if (this.TextBox != null)
                {
                    this.TextBox.LostKeyboardFocus += this.textBoxLostKeyboardFocusEventHandler;
                }

                if (editBox != null)
                {
                    CDtEditBoxUtility.SetIsRenameProcessing(editBox, false);
                }
            }
        }

        /// <summary>
        /// ウィンドウと編集ボックスの紐付けを実施する
        /// </summary>
        private void setWindowEditBox()
        {
            // The window's EditBoxControl holds one box, so registering replaces any earlier one.
            // A control not hosted in an IDtBrowserWindow registers nothing.
            IDtBrowserWindow dialog = Window.GetWindow(this) as IDtBrowserWindow;
            if (dialog != null)
            {
                dialog.EditBoxControl = this;
            }
        }

        /// <summary>
        /// ウィンドウと編集ボックスの紐付けを解除する
        /// </summary>
        private void clearWindowEditBox()
        {
            IDtBrowserWindow dialog = Window.GetWindow(this) as IDtBrowserWindow;
            // The link is cleared only if it still points at this box. A box leaving edit mode
            // therefore cannot unregister another box that has since become active.
            if (dialog != null && dialog.EditBoxControl != null && dialog.EditBoxControl.Equals(this))
            {
                dialog.EditBoxControl = null;
            }
        }

        /// <summary>
        /// 編集ボックスが読み込まれたときに行う処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント発生引数</param>
        private void editBoxLoadedHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Replays the change that OnPropertyChanged deferred, now with IsLoaded true, so the
            // full handling runs. The field is then cleared so that a later Loaded event, which
            // WPF can raise again when the control re-enters the tree, does not replay it twice.
            if (this.m_propertyChangedArgsInLoading != null)
            {
                this.OnPropertyChanged((DependencyPropertyChangedEventArgs)this.m_propertyChangedArgsInLoading);
                this.m_propertyChangedArgsInLoading = null;
            }
        }

        /// <summary>
        /// ポップアップが開いた時に行うイベント
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント発生引数</param>
        private void popupOpenedEventHandler(object i_sender, EventArgs i_e)
        {
            // The popup and text box handlers here only forward, passing the sender where the
            // shared handler needs it.
            this.EventHandler.PopupOpenedEventHandler(i_sender);
        }

        /// <summary>
        /// ポップアップが閉じたときに行うイベント
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント発生引数</param>
        private void popupClosedEventHandler(object i_sender, EventArgs i_e)
        {
            this.EventHandler.PopupClosedEventHandler();
        }

        /// <summary>
        /// テキストボックスが読み込まれたときに行う処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント発生引数</param>
        private void textBoxLoadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            this.EventHandler.TextBoxLoadedEventHandler(i_sender);
        }

        /// <summary>
        /// テキストボックスがキーボードフォーカスを取得した時に行うイベント
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント発生引数</param>
        private void textBoxGotKeyboardFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            // A null argument is ignored. Otherwise handling goes to CDtEditBoxEventHandler
            // without the event data.
            if (i_e == null)
            {
                return;
            }

            this.EventHandler.TextBoxGotKeyboardFocusEventHandler();
        }

        /// <summary>
        /// テキストボックスがキーボードフォーカスを失った時に行うイベント
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント発生引数</param>
        private void textBoxLostKeyboardFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            if (i_e == null)
            {
                return;
            }

            // Focus loss is ignored while a rename call runs or while SetPopupFocus flags the
            // registered box. The shared handler is reached only outside those windows of time.
            if (this.IsRenameProcessing)
            {
                return;
            }

            this.EventHandler.TextBoxLostKeyboardFocusEventHandler(i_e);
        }

        /// <summary>
        /// テキストボックスで、キーが押されたときに行うイベント
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント発生引数</param>
        private void textBoxKeyDownEventHandler(object i_sender, KeyEventArgs i_e)
        {
            if (i_e == null)
            {
                return;
            }

            // Key presses are likewise dropped while the rename-processing flag is set.
            if (this.IsRenameProcessing)
            {
                return;
            }

            this.EventHandler.TextBoxKeyDownEventHandler(i_e);
        }

        /// <summary>
        /// テキストボックスでマウスが移動したときに行うイベント
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント発生引数</param>
        private void textBoxMouseMoveEventHandler(object i_sender, MouseEventArgs i_e)
        {
            // マウス移動は親に伝搬させない
            base.OnMouseMove(i_e);
            // Marking the event handled means that handlers further up the route run only if they
            // were registered to receive handled events too.
            if (i_e != null)
            {
                i_e.Handled = true;
            }
        }

        /// <summary>
        /// テキストブロックが初期化されたときに行う処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント発生引数</param>
        private void textBlockInitializedEventHandler(object i_sender, EventArgs i_e)
        {
            // Passes whatever m_templateParentItem holds at this moment; it is null until
            // OnApplyTemplate has stored a parent.
            this.EventHandler.TextBlockInitializedEventHandler(i_sender, this.m_templateParentItem);
        }
    }
}
