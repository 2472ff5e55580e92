/*
 * Builds a WPF dialog from a view model passed in through the dialog data. It adds one grid row
 * per property, showing a required mark, an optional annotation icon and the display name. It then
 * binds the grid to the view model's property pane data through a converter. The OK button takes
 * focus itself before asking the view model to check the input. If the check is not a success, an
 * error may be shown and keyboard focus moved to the named property. Cancel, the close button and
 * Dispose all go through the same result and view model state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// CDtCategoryPropertyInputDialog.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtCategoryPropertyInputDialog : CDtDialogBase, IDisposable
    {
        #region [inner traits]

        #region [master data]

        /// <summary>
        /// Set only when the constructor receives a one-element array. Otherwise it stays null,
        /// which is why Dispose checks it before use.
        /// </summary>
        private CDtCategoryPropertyInputDialogViewModel m_categoryPropertyInputDialogViewModel;

        #endregion

        #region [other]

        #region [Resources]

        /// <summary>
        /// Called before InitializeComponent so the shared styles are already merged when the XAML
        /// loads. The FindResource lookups made while building rows depend on this too.
        /// </summary>
        private void CDtCategoryPropertyInputDialog_Resources()
        {
            // Add merge resources.
            this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
        }

        #endregion

        #region [dispose]

        /// <summary>
        /// Guards Dispose so the view model is disposed at most once, however many times Dispose is
        /// called.
        /// </summary>
        bool disposedValue = false;

        private void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (this.m_categoryPropertyInputDialogViewModel != null)
                    {
                        this.m_categoryPropertyInputDialogViewModel.Dispose();
                    }
                }

                this.disposedValue = true;
            }
        }

        /// <summary>
        /// Public entry point. Every call after the first does nothing because of disposedValue.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        #endregion

        #endregion

        #endregion

        #region [trait creators]

        #region [other]

        public CDtCategoryPropertyInputDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // Declare merge resources.
            this.CDtCategoryPropertyInputDialog_Resources();
            this.InitializeComponent();

            // Anything other than an object array, or a null dialog data, gives null here. The
            // dialog then opens with no rows and no binding.
            var individualParameter = (i_dialogData != null) ? i_dialogData.IndividualData as object[] : null;
            // Exactly one element is required. An array of any other length skips all of the setup
            // below.
            if (individualParameter != null && individualParameter.Length == 1)
            {
                this.m_categoryPropertyInputDialogViewModel =
                    individualParameter[0] as CDtCategoryPropertyInputDialogViewModel;

                // The view model gets a reference back to this window, and the XAML bindings
                // resolve against it through DataContext.
                this.m_categoryPropertyInputDialogViewModel.DialogWindow = this;
                this.DataContext = this.m_categoryPropertyInputDialogViewModel;

                // The extract settings sharing the category's library path are fetched once here.
                // Each row reuses them to decide whether it shows the annotation icon.
                var extractSettingsDataList =
                    CDtExtractManager.Instance.GetSameLibraryPathExtractData(
                        ((CDtAbstractRootItemInfo)this.m_categoryPropertyInputDialogViewModel.Category).Address);

                // Rows follow the dictionary's enumeration order. For example, three properties
                // give rows 0, 1 and 2, each with its own Auto-height row definition.
                int row = 0;
                foreach (KeyValuePair<string, CDtItemPropertyInfo> data in
                    ((CDtPropertyPaneData)(this.m_categoryPropertyInputDialogViewModel.PropertyPaneData))
                    .ItemPropertyDataDictionary)
                {
                    //add new row
                    this.m_indexGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    // add child
                    var stackPanel = this.createMarkStackPanel(data.Value, row, extractSettingsDataList);
                    this.m_indexGrid.Children.Add(stackPanel);

                    // The display name goes in the same row as the mark panel. The panel takes
                    // column 0 and the name takes column 1.
                    var textBlock = this.createDisplayNameTextBlock(data.Value, row);
                    this.m_indexGrid.Children.Add(textBlock);
                    row++;
                }

                // binding
                var binding = new Binding(@"PropertyPaneData");
                // The binding is attached to the grid's Row property and receives the grid as
                // ConverterParameter. Whenever PropertyPaneData changes, the converter therefore
                // gets both the new data and the grid.
                binding.Source = this.m_categoryPropertyInputDialogViewModel;
                binding.ConverterParameter = this.m_indexGrid;
                binding.Mode = BindingMode.OneWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // The converter is built with the lost-focus command and the IsEditProperty value
                // as they stand at construction time.
                binding.Converter = new CDtCategoryPropertyDataConverter(
                    this.m_categoryPropertyInputDialogViewModel.PropertyLostFocusCommand,
                    this.m_categoryPropertyInputDialogViewModel.IsEditProperty);
                BindingOperations.SetBinding(this.m_indexGrid, Grid.RowProperty, binding);
            }
        }

        #endregion

        #endregion

        #region [trait operations]

        #region [master]

        #region [ok button]

        /// <summary>
        /// Validation runs only once the OK button holds focus. If focus cannot be moved to it, the
        /// click is ignored.
        /// </summary>
        private void okButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            if (!this.m_okButton.IsFocused)
            {
                // Taking focus here makes whichever editor had it lose focus before
                // CheckExecuteOkButton runs.
                this.m_okButton.Focus();
            }

            if (this.m_okButton.IsFocused)
            {
                var resultData = this.m_categoryPropertyInputDialogViewModel.CheckExecuteOkButton();

                // On Cancel the error is shown but the method does not return. It falls through so
                // focus can still move to the failing property.
                if (resultData.Result.Equals(DtResultType.Cancel))
                {
                    #region [資産名入力ダイアログの出力処理実行結果がキャンセル]
                    // 入力チェック処理に失敗（エラーメッセージ画面を表示）
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, resultData.ErrorMessageData);
                    #endregion [資産名入力ダイアログの出力処理実行結果がキャンセル]
                }
                else if (resultData.Result.Equals(DtResultType.Success))
                {
                    #region [資産名入力ダイアログの出力処理実行結果がOK]
                    // 入力チェック処理に成功
                    this.Result = DtBrowserDialogResult.OK;
                    // A Success result sets Result before closing. The closing handler then leaves
                    // it as OK.
                    this.Close();
                    return;
                    #endregion [資産名入力ダイアログの出力処理実行結果がOK]
                }

                // For any result other than Success, DetailData is treated as the id of the
                // property to focus. A non-string or empty value leaves focus where it is.
                var categoryName = resultData.DetailData as string;
                if (!string.IsNullOrEmpty(categoryName))
                {
                    #region [引数が設定されているならフォーカスを設定する]
                    this.setFocusItem(categoryName);
                    #endregion [引数が設定されているならフォーカスを設定する]
                }
            }
        }

        #endregion

        #region [cancel button]

        /// <summary>
        /// Result is set before Close because the closing handler only rewrites a result that is
        /// still None.
        /// </summary>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            this.Result = DtBrowserDialogResult.Cancel;
            this.Close();
        }

        #endregion

        #region [compulsion close (by X button)]

        /// <summary>
        /// Runs on every close, including those started by the OK and Cancel handlers, not just the
        /// X button.
        /// </summary>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            this.judgeCloseButtonClicked();
        }

        #endregion

        #endregion

        #region [sub]

        #region [compulsion close (by X button)]

        /// <summary>
        /// Only a result still at None becomes Cancel, so an OK or Cancel set earlier is kept.
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            if (this.Result == DtBrowserDialogResult.None)
            {
                // Cancelとして閉じるように再設定。
                this.Result = DtBrowserDialogResult.Cancel;
                return;
            }
        }

        #endregion

        #region [create controls]

        /// <summary>
        /// [必須マークを表示するスタックパネルを作成します]
        /// </summary>
        /// <returns>必須マークを表示するスタックパネル</returns>
        private System.Windows.Controls.StackPanel createMarkStackPanel(CDtItemPropertyInfo i_itemPropertyInfo, int i_row, IList<CDtExtractSettingsData> extractSettingsDataList)
        {
            // Create the StackPanel object.
            StackPanel stackPanel = new StackPanel();


            // The panel is right-aligned in column 0, so the icon and the required mark sit next
            // to the name in column 1.
            stackPanel.Orientation = Orientation.Horizontal;

            // Set StackPanel's resource.
            stackPanel.Style = this.m_indexGrid.TryFindResource("StackPanelStyle_Property") as Style;

            stackPanel.Width = double.NaN;
            stackPanel.HorizontalAlignment = HorizontalAlignment.Right;
            stackPanel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            stackPanel.SetValue(Grid.RowProperty, i_row);
            stackPanel.SetValue(Grid.ColumnProperty, 0);
            stackPanel.Margin = new Thickness(0, 0, 0, 0);


            // is regist annotated property or not
            if (CDtExtractManager.IsRegistedPropertyId(extractSettingsDataList, i_itemPropertyInfo.ItemProperty.Item))
            {
                // Annotation-Image
                var iconImage = new Image();
                CDtBrowserImageUtility.CreateImage(iconImage, "ico_property_annotaion.png");
                if (iconImage == null)
                {
                    iconImage = new Image();
                    iconImage.Width = 10;
                    iconImage.Height = 10;

                }

                // The right margin of 3 separates the icon from the required mark that follows it.
                iconImage.Margin = new Thickness(0, 0, 3, 0);

                stackPanel.Children.Add(iconImage);
            }
            var textBlock = new System.Windows.Controls.TextBlock();
            textBlock.TextTrimming = TextTrimming.None;
            textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            // スタイルを設定します
            textBlock.Style = this.m_indexGrid.FindResource("TextBlockStyle_Property_Label") as Style;
            // This holds "*" for a required property and is empty otherwise, so non-required rows
            // still keep a text block here.
            textBlock.Text = getRequiredPropertyMark(i_itemPropertyInfo);
            textBlock.SetValue(Grid.RowProperty, i_row);
            textBlock.SetValue(Grid.ColumnProperty, 1);
            stackPanel.Children.Add(textBlock);

            return stackPanel;
        }

        private TextBlock createDisplayNameTextBlock(CDtItemPropertyInfo i_itemPropertyInfo, int i_row)
        {
            // FindResource, unlike TryFindResource above, throws when the style key cannot be
            // found. The localized string for key GL_PTY_0001_0036 is appended directly after the
            // display name.
            var textBlock = new System.Windows.Controls.TextBlock
            {
                TextAlignment = TextAlignment.Left,
                TextTrimming = TextTrimming.None,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                // スタイルを設定します
                Style = this.m_indexGrid.FindResource("TextBlockStyle_Property_Label") as Style,
                Text = i_itemPropertyInfo.ItemProperty.DisplayName + Common
                    .CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0036"),
                Margin = new Thickness(0, 0, 10, 0)
            };
            textBlock.SetValue(Grid.RowProperty, i_row);
            textBlock.SetValue(Grid.ColumnProperty, 1);

            return textBlock;
        }

        private static string getRequiredPropertyMark(CDtItemPropertyInfo i_propertyInfo)
        {
            // Only the info object is null-checked here. Its ItemProperty is read without a check.
            if (i_propertyInfo != null && i_propertyInfo.ItemProperty.IsRequired)
            {
                return "*";
            }
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// Only the first grid child that is a property item control with a value control and a
        /// matching PropertyId is used. The loop stops there whether or not focus could be set.
        /// </summary>
        private void setFocusItem(string i_categoryName)
        {
            #region [指定された資産名がない時、何もしない]
            if (string.IsNullOrEmpty(i_categoryName))
            {
                return;
            }
            #endregion

            var children = this.m_indexGrid.Children;
            foreach (var child in children)
            {
                #region [資産名のコントロールを判断]
                if(!(child is CDtPropertyItemControl nameControl) || nameControl.ValueControl == null
                                                                  || !i_categoryName.Equals(nameControl.PropertyId))
                {
                    continue;
                }
                #endregion

                // A TextBox receives focus directly. A date-time picker gets focus on its inner
                // text box, and any other value control type gets no focus.
                if (nameControl.ValueControl is TextBox)
                {
                    focus(nameControl.ValueControl);
                    break;
                }
                if (!(nameControl.ValueControl is CDtCustomDateTimePicker picker) || picker.DateTimeTextBox == null)
                {
                    break;
                }
                focus(picker.DateTimeTextBox);
                break;
            }
        }

        /// <summary>
        /// Returns early for a null element or one that already has focus. Otherwise it asks
        /// Keyboard to give the element keyboard focus.
        /// </summary>
        private static void focus(UIElement i_element)
        {
            if (i_element == null || i_element.IsFocused)
            {
                return;
            }

            Keyboard.Focus(i_element);
        }

        #endregion

        #endregion
    }
}
