/*
 * Shows one output icon. The constructor stores the icon info, sets it as the inner button's
 * DataContext and keeps tooltips visible on a disabled button. Disabling the inner button dims its
 * images and popup border to half opacity. The context menu is built lazily on the first
 * right-button or key preview from the icon's IconContextList. Each menu item binds its Command to
 * a named property on the DataContext of the enclosing CDtOutputBar and passes the icon info as
 * its parameter. Focus given to this control is forwarded to the inner button, and the tooltip is
 * hidden while the context menu is open.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;
namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// 出力領域アイコン
    /// </summary>
    public sealed partial class CDtOutputButton : UserControl
    {
        /// <summary>
        /// InitializeComponent排他用オブジェクト
        /// </summary>
        private static object s_initializeComponentLockData = new object();

        /// <summary>
        /// アイコン情報
        /// </summary>
        private IDtOutputIcon m_icon;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_icon">アイコン情報</param>
        public CDtOutputButton(IDtOutputIcon i_icon)
        {
            try
            {
                // The display name is logged only when both the icon and its BaseIconInfo are
                // non-null; otherwise an empty string is logged.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Name={0}", (i_icon != null && i_icon.BaseIconInfo != null) ? i_icon.BaseIconInfo.DisplayName : string.Empty);

                // A static lock makes the constructors of all instances load their XAML one at a
                // time.
                lock (s_initializeComponentLockData)
                {
                    InitializeComponent();
                }

                this.m_icon = i_icon;

                // Only the inner button gets the icon as DataContext; the control's own
                // DataContext is left as it is.
                this.m_outputButton.DataContext = i_icon;

				//ボタンを無効化した場合もツールチップを表示する
				System.Windows.Controls.ToolTipService.SetShowOnDisabled(m_outputButton, true);
			}
			finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// アイコン情報
        /// </summary>
        internal IDtOutputIcon Icon
        {
            get
            {
                // Returns the icon passed to the constructor. CDtOutputBar reads it to find
                // shortcut keys.
                return m_icon;
            }
        }

        /// <summary>
        /// ボタンの使用可否の設定が変更された際のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void outputButtonEnableChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When disabled, the image, sub-image, status image and popup border all drop to 0.5
            // opacity; enabling restores 1.0.
            if (!(bool)e.NewValue)
            {
                // 使用を抑制するとき
                this.m_image.Opacity = 0.5;
                this.m_subImage.Opacity = 0.5;
                this.m_statusImage.Opacity = 0.5;
                this.m_popupBorder.Opacity = 0.5;
            }
            else
            {
                // 使用可能のとき
                this.m_image.Opacity = 1.0;
                this.m_subImage.Opacity = 1.0;
                this.m_statusImage.Opacity = 1.0;
                this.m_popupBorder.Opacity = 1.0;
            }
        }

        #region override

        /// <summary>
        /// マウス右ボタンプレビューイベント用ハンドラのオーバーライド
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // Once ContextMenu is set, no further menu is built. If the icon has no context
            // entries, ContextMenu stays null and creation is tried again on each later event.
            if (this.ContextMenu == null)
            {
                this.createContextMenu();
            }

            base.OnMouseRightButtonDown(e);
        }

        /// <summary>
        /// マウス右ボタンアッププレビューイベント用ハンドラのオーバーライド
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            if (this.ContextMenu == null)
            {
                this.createContextMenu();
            }

            base.OnPreviewMouseRightButtonUp(e);
        }

        /// <summary>
        /// キー押下プレビューイベント用ハンドラのオーバーライド
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Key presses also build the menu, so it exists before keyboard input can open it.
            if (this.ContextMenu == null)
            {
                this.createContextMenu();
            }
            base.OnPreviewKeyDown(e);
        }
        /// <summary>
        /// フォーカス時の処理。内部の出力ボタンにフォーカスを移します。
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            // トレイの初期フォーカス調整時,ショートカットキーをＯＦＦにした際に、
            // トレイにフォーカスがあたらず、表示が消えてしまう。
            // フォーカスがあたるように、出力ボタンにフォーカスを当てておく。

            m_outputButton.Focus();
        }
        /// <summary>
        /// キーボードフォーカス時の処理。内部の出力ボタンにキーボードフォーカスを移します。
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);

            // Keyboard focus that lands on the outer control is passed on to the inner button.
            Keyboard.Focus(m_outputButton);
        }
        #endregion

        /// <summary>
        /// コンテキストメニュー作成
        /// </summary>
        private void createContextMenu()
        {
            // IconContextList is read without a null check, so the icon given to the constructor
            // must be non-null by this point.
            if (0 == this.m_icon.IconContextList.Count)
            {
                // コンテキスト情報がないため処理中断
                return;
            }

            // Items are typed as Control so that Separators and MenuItems can share one
            // ItemsSource list.
            var items = new Collection<Control>();

            foreach (CDtIconContextInfo context in this.m_icon.IconContextList)
            {
                var item = this.createContextMenuItem(context);
                items.Add(item);
            }

            this.ContextMenu = new ContextMenu();
            this.ContextMenu.VerticalContentAlignment = VerticalAlignment.Top;

            this.ContextMenu.ItemsSource = items;

            //ContextMenuStyle
            this.ContextMenu.Style = this.TryFindResource("MenuStyle_ContextMenu") as Style;

            // 開くと閉じる事によるツールチップ表示状態管理
            this.ContextMenuOpening += new ContextMenuEventHandler(outputButton_ContextMenuOpening);
            // This method runs only while ContextMenu is null and then sets it, so each handler is
            // attached once per control.
            this.ContextMenuClosing += new ContextMenuEventHandler(outputButton_ContextMenuClosing);
        }

        /// <summary>
        /// コンテキストメニューアイテム作成
        /// </summary>
        /// <param name="i_contextInfo">コンテキスト情報</param>
        /// <returns>コンテキストメニューのアイテム</returns>
        private Control createContextMenuItem(CDtIconContextInfo i_contextInfo)
        {
            if (i_contextInfo.IsSeparator)
            {
                return new Separator();
            }

            var item = new MenuItem();

            // StaticResouceのコンテンツをHeaderに設定
            item.Header = Application.Current.TryFindResource(i_contextInfo.Key);
           
            // The header is the application resource keyed by the entry's Key, or null if it is
            // absent. Commands come from the DataContext of the nearest CDtOutputBar ancestor; if
            // there is none, an error is logged and no DataContext is set.
            CDtOutputBar _outputBar = CDtViewGetUtility.FindVisualAncestorEx<CDtOutputBar>(this);
            if(_outputBar != null)
                item.DataContext = _outputBar.DataContext;
            else
                CDtDefines.Logger.LogError("CreateContextError:CDtOutputBar not found.");

            // コンテキストメニューのコマンド名を設定
            string commandName = string.Empty;
            // Maps each known command id to the property name bound below. An unknown id leaves
            // the name empty, and a Binding with an empty path binds to the DataContext itself.
            if (i_contextInfo.CommandId == DtCommandId.OutputIconEdit)
            {
                commandName = "OutputIconEditCommand";
            }
            else if (i_contextInfo.CommandId == DtCommandId.OutputIconRemove)
            {
                commandName = "OutputIconRemoveCommand";
            }
            else if (i_contextInfo.CommandId == DtCommandId.OutputIconShowRemoteUI)
            {
                commandName = "OutputIconShowRemoteUICommand";
            }
            else if (i_contextInfo.CommandId == DtCommandId.OutputIconOpenFolder)
            {
                commandName = "OutputIconOpenFolderCommand";
            }
            else if (i_contextInfo.CommandId == DtCommandId.OutputIconColorEdit)
            {
                commandName = "OutputIconColorEditCommand";
            }
            Binding b = new Binding(commandName);
            item.SetBinding(MenuItem.CommandProperty, b);

            // コンテキストメニューのコマンドパラメータをアイコン情報に設定
            item.CommandParameter = this.m_icon;

            return item;
        }

        /// <summary>
        /// コンテキストメニューが閉じる直後にツールチップを表示する
        /// </summary>
        /// <param name="sender">コンテキストメニュー</param>
        /// <param name="e">イベント引数</param>
        private void outputButton_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            // Paired with the Opening handler: the tooltip is hidden while the menu is open and
            // shown again when it closes.
            this.m_outputButtonToolTip.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// コンテキストメニューが開く直前にツールチップを非表示にする
        /// </summary>
        /// <param name="sender">コンテキストメニュー</param>
        /// <param name="e">イベント引数</param>
        private void outputButton_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            this.m_outputButtonToolTip.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
