/*
 * Code-behind for a search detail dialog that builds its input grid at run time. The grid comes
 * from a CDtCategorySearchDetailDialogViewModel passed as the single element of the dialog data's
 * IndividualData array. Each index item of that view model becomes one grid row: a label in column
 * 0 and an editor in column 1, bound two-way to the item's Value. The editor is also handed back
 * to the item as its SearchWordInputControl. OK, Cancel and the window's Closing event set Result,
 * and a close that leaves Result at None counts as Cancel. Disposing the dialog disposes the view
 * model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.View;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// CDtCategorySearchDetailDialog.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtCategorySearchDetailDialog : CDtDialogBase, IDisposable
    {
        #region private

        private CDtCategorySearchDetailDialogViewModel m_categorySearchDetailDialogViewModel;

        #endregion private

        /// <summary>
        /// <see cref="CDtCategorySearchDetailDialog"/> クラスのインスタンスを初期化します。
        /// <para>同クラスのインスタンスを表示します。</para>
        /// </summary>
        /// <param name="i_dialogData">
        /// 詳細設定ダイアログのデータ
        /// </param>
        public CDtCategorySearchDetailDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // 共通リソースを検索先に追加
            this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

            InitializeComponent();

            // Anything other than an object array of exactly one element leaves the grid empty and
            // DataContext unset.
            object[]  parameters = (i_dialogData != null) ? i_dialogData.IndividualData as object[] : null;

            if (parameters != null && parameters.Length == 1)
            {
                this.m_categorySearchDetailDialogViewModel = parameters[0] as CDtCategorySearchDetailDialogViewModel;

                this.DataContext = this.m_categorySearchDetailDialogViewModel;

                // Rows are added in list order, so grid row i belongs to
                // IndexItemViewModelList[i].
                for (int rowIndex = 0; rowIndex < this.m_categorySearchDetailDialogViewModel.IndexItemViewModelList.Count; rowIndex++)
                {
                    CDtCategoryIndexItemViewModelBase itemViewModel = this.m_categorySearchDetailDialogViewModel.IndexItemViewModelList[rowIndex];

                    // 行を各々追加
                    this.m_indexGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

                    // ラベルを表示させる為の領域を作成
                     TextBlock labelTextBlock = new TextBlock();
                    // トリミングは基本的に無しで行う
                    labelTextBlock.TextAlignment = TextAlignment.Left;
                    labelTextBlock.TextTrimming = TextTrimming.None;
                    labelTextBlock.VerticalAlignment = VerticalAlignment.Center;
                    // The label style is looked up through Owner, so Owner must already be
                    // non-null here. FindResource throws if the key is missing.
                    labelTextBlock.Style = (Style)this.Owner.FindResource("TextBlockStyle_Property_Label");
                    // TryFindResource returns null for a missing key, and concatenating null adds
                    // nothing. Items outside getDisplayName's list get an empty name, so their
                    // label shows only this text.
                    String colon = Application.Current.TryFindResource("GL_FLV_0062_0012") as String;
                    labelTextBlock.Text = getDisplayName(itemViewModel) + colon;
                    labelTextBlock.SetValue(Grid.RowProperty, rowIndex);
                    labelTextBlock.SetValue(Grid.ColumnProperty, 0);
                    this.m_indexGrid.Children.Add(labelTextBlock);

                    Control valueControl = null;
                    // アイテムの型によって処理を分ける
                    if (itemViewModel.IndexType.Equals(DtIndexType.Text)
                     || itemViewModel.IndexType.Equals(DtIndexType.Note)
                     || itemViewModel.IndexType.Equals(DtIndexType.Double))
                    {
                        // テキストボックス追加処理
                        valueControl = createTextBox(rowIndex);
                    }
                    else if (itemViewModel.IndexType.Equals(DtIndexType.DateTime))
                    {
                        // 日時スピナー追加
                        valueControl = createEditableDateTime(rowIndex, true);
                    }
                    else
                    {
                        // それ以外
                        // 一応、テキストボックス
                        valueControl = createTextBox(rowIndex);
                    }
                    valueControl.Margin = new Thickness(5,5,0,5);
                    // Column 1 puts the editor beside its label in the same row.
                    valueControl.SetValue(Grid.RowProperty, rowIndex);
                    valueControl.SetValue(Grid.ColumnProperty, 1);

                    // バインドを設定
                    valueControl.DataContext = itemViewModel;

                    this.m_indexGrid.Children.Add(valueControl);

                    // 検索オプションをオンに切り替える入力コントロールを関連付ける
                    itemViewModel.SearchWordInputControl = valueControl;
                }
            }
        }

        /// <summary>
        /// テキストボックスを作成します。
        /// </summary>
        /// <param name="index">入力枠の表示位置(行）</param>
        /// <returns>作成したテキストボックス</returns>
        private TextBox createTextBox(int index)
        {
            // テキストボックスの基礎を作成
            TextBox valueControl = new TextBox() { Width = 200, VerticalAlignment = VerticalAlignment.Center, Style = (Style)this.Owner.FindResource("TextBoxStyle_common"), IsReadOnly = false };
            // テキストボックスにバインドを設定
            Binding binding = CDtBindingUtility.CreateBindingObject("Value");
            // TwoWay with PropertyChanged writes every keystroke into the item's Value without
            // waiting for focus loss.
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            valueControl.SetBinding(TextBox.TextProperty, binding);
            return valueControl;
        }


        // CreateEditableDateTimeは CConfigDialogで使っていないので、修正できなかったため複製
        private static CDtEditableDateTimePicker createEditableDateTime(int index, bool i_isDateOnly)
        {
            // ＵＩへのバインドの設定
            Binding valueBinding = CDtBindingUtility.CreateBindingObject("Value");
            // The binding gets the same two-way, per-change settings as the text box and is handed
            // to the picker's constructor. The height is fixed at 28, whereas the text box height
            // is left to its style.
            valueBinding.Mode = BindingMode.TwoWay;
            valueBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // edit control of time time
            CDtEditableDateTimePicker valueControl =
                new CDtEditableDateTimePicker(valueBinding)
                {
                    Width = 200,
                    Height = 28,
                    VerticalAlignment = VerticalAlignment.Center,
                    IsDateOnly = i_isDateOnly
                };
            return valueControl;
        }

        #region private method
        /// <summary>
        /// 表示名称を取得します。
        /// </summary>
        /// <param name="itemViewModel">対象となるCategoryIndexItemViewModel</param>
        /// <returns>表示名称</returns>
        private static String getDisplayName(CDtCategoryIndexItemViewModelBase itemViewModel)
        {
            String displayName = String.Empty;

            // Only six fixed property ids have a localized name. Every other id yields an empty
            // string, and a missing resource yields null.
            switch (itemViewModel.ItemProperty.Item)
            {
                case "Selnevel.elroVo.Created":
                    displayName = Application.Current.TryFindResource("GL_FLV_0062_0004") as String;
                    break;
                case "Selnevel.elroVo.Modified":
                    displayName = Application.Current.TryFindResource("GL_FLV_0062_0005") as String;
                    break;
                case "Selnevel.elroVo.CheckoutDateTime":
                    displayName = Application.Current.TryFindResource("GL_FLV_0062_0006") as String;
                    break;
                case "Selnevel.elroVo.CurrentVersion":
                    displayName = Application.Current.TryFindResource("GL_FLV_0062_0007") as String;
                    break;
                case "Selnevel.elroVo.FileSize":
                    displayName = Application.Current.TryFindResource("GL_FLV_0062_0008") as String;
                    break;
                case "Selnevel.elroVo.FileExtension":
                    displayName = Application.Current.TryFindResource("GL_FLV_0062_0009") as String;
                    break;
                default:
                    displayName = String.Empty;
                    break;
            }
            return displayName;
        }
        #endregion
        #region IDisposable Support
        /// <summary>
        /// 重複する呼び出しを検索するには
        /// </summary>
        private bool disposedValue = false;

        private void Dispose(bool disposing)
        {
            // Runs once, and later calls do nothing. The view model is disposed together with the
            // dialog, so it cannot be reused afterwards.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (this.m_categorySearchDetailDialogViewModel != null)
                    {
                        this.m_categorySearchDetailDialogViewModel.Dispose();
                    }
                }

                disposedValue = true;
            }
        }
        /// <summary>
        /// このコードは、破棄可能なパターンを正しく実装できるように追加されました。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }
        #endregion

        #region EventHandler

        /// <summary>
        /// OKボタンクリック時に実行されるイベント処理
        /// </summary>
        /// <param name="sender">
        /// イベントの発生元
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void okButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Moving focus to the OK button first takes focus off the current input field. The
            // dialog closes with OK only if the button actually received focus; otherwise the
            // click has no effect.
            if (!this.m_okButton.IsFocused)
            {
                this.m_okButton.Focus();
            }

            // フォーカスを持っているなら（IDVSW-Lプロトタイプ仕様に合わせて）パスワードボックス等の入力欄からフォーカスを外してからより処理を進める
            if (this.m_okButton.IsFocused)
            {
                this.Result = DtBrowserDialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// キャンセルボタンクリック時に実行されるイベント処理
        /// </summary>
        /// <param name="sender">
        /// イベントの発生元
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Cancel is set before Close, so the Closing handler finds a result already chosen and
            // keeps it.
            this.Result = DtBrowserDialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Window閉じる前に実行されるイベント処理
        /// </summary>
        /// <param name="sender">
        /// イベントの発生元
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void windowClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.judgeCloseButtonClicked();
        }

        /// <summary>
        /// ダイアログのXボタンクリックで閉じられたかどうかを判定します
        /// <para>"オレオレ仕様"で対応。他のダイアログも統一するなら、MarginManualSetMode系と同じようにBrowserDialogResultを受け渡す仕様にする。</para>
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // A close through the window's close button, or any other path that never set Result,
            // leaves it at None. It is turned into Cancel so the caller sees a definite result,
            // while an OK or Cancel already chosen is kept.
            if (this.Result == DtBrowserDialogResult.None)
            {
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }
        #endregion
    }
}
