/*
 * Builds and maintains one horizontal row of a property pane: an annotation image, a bound label,
 * a short localized text and one value control chosen from the property's Format and whether the
 * row is editable. GetItemControl builds the label part only on its first call and later reuses
 * the row, toggling the image and swapping or reconfiguring the value control. In edit mode each
 * control is filled from the item value and that initial value is written into the pane data's
 * ItemPropertyEditValueDictionary. UpdateEditValueFromControlValue later copies the control's
 * current value back under the same key, and UpdateControlValueFromArgs pushes a changed value
 * into the control.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// プロパティ用アイテムコントロールクラスです。
    /// </summary>
    public class CDtPropertyItemControl : StackPanel
    {
        #region Params
        /// <summary>
        /// True after the shared handler's SetEventHandler has been called for this row on entering
        /// edit mode; the view-mode branches of the template helpers call SetEventHandler again and
        /// reset it to false.
        /// </summary>
        private bool m_eventSetted;
        /// <summary>
        /// Whether the current date picker shows only a date; it is set only when a picker is
        /// created and decides whether UpdateControlValueFromArgs appends the time to the tooltip.
        /// </summary>
        bool m_dateOnly;
        /// <summary>
        /// The one value control that follows the label elements in Children; null until one is
        /// created, and replaced whenever a different control type is needed.
        /// </summary>
        UIElement m_valueControl;
        /// <summary>
        /// Taken from the item property's Item on the first GetItemControl call; while it is null
        /// or empty the label elements have not been built yet.
        /// </summary>
        string m_propertyId;
        /// <summary>
        /// Result of the last GetItemControl call with an item property: the caller allowed editing
        /// and the property is user editable.
        /// </summary>
        bool m_isEditMode;
        /// <summary>
        /// Shared handler passed in by the owner; SetEventHandler receives this row whenever its
        /// edit state is registered or released.
        /// </summary>
        CDtPropertyItemsControlEventHandler m_eventHandler;
        #endregion

        #region Property
        /// <summary>
        /// 値コントロールオブジェクトを取得します。
        /// </summary>
        public UIElement ValueControl
        {
            get { return m_valueControl; }
        }

        /// <summary>
        /// プロパティIDを取得します。
        /// </summary>
        public string PropertyId
        {
            get { return m_propertyId; }
        }

        /// <summary>
        /// 編集モードかどうかを取得します。
        /// </summary>
        internal bool IsEditMode
        {
            get { return m_isEditMode; }
        }

        /// <summary>
        /// イベントハンドラを取得します。
        /// </summary>
        internal CDtPropertyItemsControlEventHandler EventHandler
        {
            get { return m_eventHandler; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_eventHandler">イベントハンドラ</param>
        internal CDtPropertyItemControl(CDtPropertyItemsControlEventHandler i_eventHandler)
        {
            this.m_eventHandler = i_eventHandler;
        }
        #endregion
        #region Method
        /// <summary>
        /// アイテムコントロールを取得します。
        /// </summary>
        /// <param name="i_baseControl">ベースコントロール</param>
        /// <param name="i_propertyPaneData">プロパティペインデータ</param>
        /// <param name="i_itemProperty">アイテムプロパティ</param>
        /// <param name="i_labelBindPath">ラベルバインドパス</param>
        /// <param name="i_valueBindPath">値バインドパス</param>
        /// <param name="i_isEditProperty">プロパティが編集可能かどうか</param>
        internal void GetItemControl(Control i_baseControl, CDtPropertyPaneData i_propertyPaneData, CDtItemProperty i_itemProperty, string i_labelBindPath, string i_valueBindPath, bool i_isEditProperty, bool i_isExtractProperty)
        {
            // With no item property nothing is built or changed, not even the edit mode flag.
            if (i_itemProperty == null)
            {
                return;
            }

            // The first call builds the layout and label; since m_propertyId is set here, every
            // later call skips this branch.
            if (string.IsNullOrEmpty(m_propertyId))
            {
                this.m_propertyId = i_itemProperty.Item;
                this.Orientation = System.Windows.Controls.Orientation.Horizontal;
                // TryFindResource returns null when the style is missing, leaving the panel
                // unstyled instead of throwing.
                this.Style = (Style)i_baseControl.TryFindResource("StackPanelStyle_Property");
                // NaN is WPF's automatic width, so the panel sizes itself to its children.
                this.Width = double.NaN;
                this.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                // ラベル名称
                setLabel(i_baseControl, i_itemProperty, i_labelBindPath, i_isExtractProperty);
            }
            else if (this.Children != null && this.Children.Count > 0)
            {
                // On later calls the first child is the annotation image added by setLabel, so
                // only its visibility is refreshed for the current extract flag.
                Image image = this.Children[0] as Image;
                if (image != null)
                {
                    if (i_isExtractProperty)
                    {
                        image.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        // Hidden rather than Collapsed keeps the image's layout space, so the
                        // label keeps the same position whether or not the marker shows.
                        image.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }

            // Edit mode needs both the caller's permission and the property's own IsUserEditable;
            // for example an editable pane with a read-only property still gets the bound
            // view-mode control.
            this.m_isEditMode = i_isEditProperty && i_itemProperty.IsUserEditable;
            if (m_isEditMode)
            {
                // 編集モードの場合
                createEditModeControl(i_baseControl, i_itemProperty, i_propertyPaneData);
            }
            else
            {
                // ビューモードの場合
                createDisplayModeControl(i_baseControl, i_itemProperty, i_valueBindPath);
            }
        }

        /// <summary>
        /// プロパティ変更イベント引数にて渡された情報により、コントロールを更新します。
        /// </summary>
        /// <param name="i_args"></param>
        internal void UpdateControlValueFromArgs(CDtPropertyArgs i_args)
        {
            // A row only reacts to arguments whose PropertyId matches its own; null arguments are
            // ignored.
            if (i_args == null || !i_args.PropertyId.Equals(this.PropertyId))
            {
                return;
            }
            // The value control's type decides how the value is applied; the first matching type
            // applies it and returns.
            TextBox textBox = this.ValueControl as TextBox;
            if (textBox != null)
            {
                // Converted with the thread's current culture, the same culture the date picker
                // format is built from.
                textBox.Text = Convert.ToString(i_args.Value, Thread.CurrentThread.CurrentCulture);
                return;
            }
            ComboBox comboBox = this.ValueControl as ComboBox;
            if (comboBox != null)
            {
                comboBox.SelectedValue = i_args.Value;
                return;
            }
            CheckBox chekBox = this.ValueControl as CheckBox;
            if (chekBox != null)
            {
                // A value that is not a bool gives a null IsChecked.
                chekBox.IsChecked = i_args.Value as bool?;
                return;
            }
            // A CDtCustomDateTimePickerExtension also matches here, since it is used as a
            // CDtCustomDateTimePicker.
            CDtCustomDateTimePicker dateTimePicker = this.ValueControl as CDtCustomDateTimePicker;
            if (dateTimePicker != null)
            {
                if (i_args.Value != null)
                {
                    // The tooltip shows the short date and, unless m_dateOnly is set, the long
                    // time, matching the picker's custom format of short date pattern, space, long
                    // time pattern.
                    DateTime dateTime = CDtBrowserConvertUtility.ParseToDateTimeLocal(i_args.Value);
                    CDtViewUtility.SetDateTimePickerValue(dateTimePicker, dateTime);
                    //ツールチップ
                    string str = dateTime.ToShortDateString();
                    if (!m_dateOnly)
                        str += " " + dateTime.ToLongTimeString();
                    dateTimePicker.ToolTip = createToolTip(str);
                }
                else
                {
                    CDtViewUtility.SetDateTimePickerValue(dateTimePicker, null);
                }
                return;
            }
        }


        /// <summary>
        /// バリューコントロールから、編集用バリューを更新します。
        /// </summary>
        /// <param name="o_propertPaneData"></param>
        internal void UpdateEditValueFromControlValue(CDtPropertyPaneData o_propertPaneData)
        {
            // Only keys already seeded by createEditModeControl are written; for a property that
            // was never given an edit control the dictionary is left unchanged.
            if (o_propertPaneData.ItemPropertyEditValueDictionary.ContainsKey((this.PropertyId)))
            {
                TextBox textBox = this.ValueControl as TextBox;
                if (textBox != null)
                {
                    // Text is stored exactly as typed, with no parsing, even for numeric
                    // properties.
                    o_propertPaneData.ItemPropertyEditValueDictionary[this.PropertyId] = textBox.Text;
                    return;
                }
                ComboBox comboBox = this.ValueControl as ComboBox;
                if (comboBox != null)
                {
                    // Text is the displayed selection, so choosing the blank first item stores an
                    // empty string.
                    o_propertPaneData.ItemPropertyEditValueDictionary[this.PropertyId] = comboBox.Text;
                    return;
                }
                CheckBox chekBox = this.ValueControl as CheckBox;
                if (chekBox != null)
                {
                    o_propertPaneData.ItemPropertyEditValueDictionary[this.PropertyId] = chekBox.IsChecked;
                    return;
                }
                // The extension picker is tested before the base picker because it would also
                // match the base type and lose its text fallback.
                CDtCustomDateTimePickerExtension dateTimePickerExtension = this.ValueControl as CDtCustomDateTimePickerExtension;
                if (dateTimePickerExtension != null)
                {
                    // Without a date value the extension picker's text, such as the extension
                    // display name set at creation, is stored instead.
                    if (dateTimePickerExtension.DateTimeValue != null)
                    {
                        o_propertPaneData.ItemPropertyEditValueDictionary[this.PropertyId] = dateTimePickerExtension.DateTimeValue;
                        return;
                    }
                    else
                    {
                        o_propertPaneData.ItemPropertyEditValueDictionary[this.PropertyId] = dateTimePickerExtension.Text;
                        return;
                    }
                }
                CDtCustomDateTimePicker dateTimepicker = this.ValueControl as CDtCustomDateTimePicker;
                if (dateTimepicker != null)
                {
                    // A plain picker without a value stores its DateTimeValue as is, which can be
                    // null.
                    o_propertPaneData.ItemPropertyEditValueDictionary[this.PropertyId] = dateTimepicker.DateTimeValue;
                    return;
                }
            }
        }

        /// <summary>
        /// ラベルを設定します。
        /// </summary>
        private void setLabel(Control i_window, CDtItemProperty i_itemProperty, string i_labelBindPath, bool i_isExtractProperty)
        {
            // ラベル横の注釈付き属性画像標示
            Image image = new Image();
            // When the annotation icon cannot be loaded, a blank 10 by 10 image takes its place so
            // a slot of the same size still precedes the label.
            if (!CDtBrowserImageUtility.CreateImage(image, "ico_property_annotaion.png"))
            {
                image = new Image();
                image.Width = 10;
                image.Height = 10;
            }

            if (i_isExtractProperty)
            {
                image.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                image.Visibility = System.Windows.Visibility.Hidden;
            }
            image.Margin = new System.Windows.Thickness(0, 0, 3, 0);

            // Added as the first child, which GetItemControl relies on when it looks for the image
            // at index 0.
            this.Children.Add(image);

            TextBlock textBlock = new TextBlock();
            // Long names are cut at 150 pixels with an ellipsis; the tooltip built from
            // DisplayName shows the full name.
            textBlock.MaxWidth = 150;
            textBlock.TextAlignment = System.Windows.TextAlignment.Right;
            textBlock.TextTrimming = System.Windows.TextTrimming.CharacterEllipsis;
            textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            // FindResource throws if this style is missing, unlike the TryFindResource used for
            // the panel style.
            textBlock.Style = (Style)i_window.FindResource("TextBlockStyle_Property_Label");

            // The label text is bound through i_labelBindPath and CDtPropertyDisplayNameConverter,
            // while the tooltip is a fixed copy of DisplayName taken once here.
            Binding textBinding = CDtBindingUtility.CreateBindingObject(i_labelBindPath);
            textBinding.Converter = new CDtPropertyDisplayNameConverter();
            textBinding.Mode = BindingMode.OneWay;
            textBlock.SetBinding(TextBlock.TextProperty, textBinding);
            textBlock.ToolTip = createToolTip(i_itemProperty.DisplayName);
            textBlock.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            this.Children.Add(textBlock);

            TextBlock textBlockPoint = new TextBlock();
            textBlockPoint.MaxWidth = 15;
            textBlockPoint.TextAlignment = System.Windows.TextAlignment.Right;
            textBlockPoint.TextTrimming = System.Windows.TextTrimming.None;
            textBlockPoint.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            textBlockPoint.Style = (Style)i_window.FindResource("TextBlockStyle_Property_Label");
            // Third child: a short localized text after the label, limited to 15 pixels without
            // trimming, with a 10 pixel gap before the value control.
            textBlockPoint.Text = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0036");
            textBlockPoint.Margin = new System.Windows.Thickness(0, 0, 10, 0);
            this.Children.Add(textBlockPoint);
        }

        /// <summary>
        /// ビューモード時のコントロールを生成します。
        /// </summary>
        /// <param name="i_baseControl">ベースコントロール</param>
        /// <param name="i_itemProperty">アイテムプロパティ</param>
        /// <param name="i_valueBindPath">値バインドパス</param>
        private void createDisplayModeControl(Control i_baseControl, CDtItemProperty i_itemProperty, string i_valueBindPath)
        {
            // View mode has only two controls: bool formats get a disabled bound check box, and
            // every other format, dates and numbers included, a read-only bound text box.
            if (i_itemProperty.Format.Equals(typeof(bool)))
            {
                // チェックボックス
                CheckBox checkbox = getTemplateCheckBox(i_baseControl, false, i_valueBindPath);
                checkbox.IsThreeState = i_itemProperty.IsBooleanNullable;
                checkbox.ToolTip = createToolTipWithBinding(i_valueBindPath);
                // The tooltip is bound to the same value path and still shows although the check
                // box is disabled.
                ToolTipService.SetShowOnDisabled(checkbox, true);
                return;
            }
            else
            {
                // テキストボックス
                TextBox textBox = getTemplateTextBox(i_baseControl, false, i_valueBindPath);
                // Note text gets a fixed three-line height and accepts line breaks.
                if (i_itemProperty.Format.Equals(typeof(string)) && i_itemProperty.TextType == DtTextType.Note)
                {
                    textBox.AcceptsReturn = true;
                    textBox.MaxLines = 3;
                    textBox.MinLines = 3;
                }
                textBox.ToolTip = createToolTipWithBinding(i_valueBindPath);
            }
        }

        /// <summary>
        /// 編集モード時のコントロールを生成します。
        /// </summary>
        /// <param name="i_baseControl">ベースコントロール</param>
        /// <param name="i_itemProperty">アイテムプロパティ</param>
        private void createEditModeControl(Control i_baseControl, CDtItemProperty i_itemProperty, CDtPropertyPaneData i_propertyPaneData)
        {
            // Each branch picks the value control by Format, fills it from the item value, sets a
            // tooltip and seeds the edit dictionary under the item key with the control's initial
            // value; the indexer adds or overwrites the entry.
            if (i_itemProperty.Format.Equals(typeof(bool)))
            {
                // チェックボックス
                CheckBox chekBox = getTemplateCheckBox(i_baseControl, true, null);
                chekBox.IsThreeState = i_itemProperty.IsBooleanNullable;
                // A value that is not a bool becomes null here.
                bool? boolValue = i_itemProperty.Value as bool?;
                chekBox.IsChecked = boolValue;
                string str = string.Empty;
                // The tooltip shows one localized text for true and another for any other non-null
                // value; a null value gives no tooltip because createToolTip returns null.
                if (i_itemProperty.Value == null)
                {
                    str = null;
                }
                else if (i_itemProperty.Value.Equals(true))
                {
                    str = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0015");
                }
                else
                {
                    str = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0016");
                }
                chekBox.ToolTip = createToolTip(str);

                i_propertyPaneData.ItemPropertyEditValueDictionary[i_itemProperty.Item] = chekBox.IsChecked;
                return;
            }
            else if (i_itemProperty.Format.Equals(typeof(string)))
            {
                // Strings without choice items are edited in a text box; any choice items switch
                // to a combo box.
                if (i_itemProperty.ChoiceItems == null || i_itemProperty.ChoiceItems.Count == 0)
                {
                    // テキストボックス
                    string strText = CDtBrowserConvertUtility.ParseToString(i_itemProperty.Value);
                    // A null conversion becomes empty so neither the text box nor the dictionary
                    // holds null.
                    if (strText == null) strText = String.Empty;
                    TextBox textBox = getTemplateTextBox(i_baseControl, true, null);
                    textBox.Text = strText;
                    textBox.ToolTip = createToolTip(strText);
                    if (i_itemProperty.TextType == DtTextType.Note)
                    {
                        textBox.AcceptsReturn = true;
                        textBox.MaxLines = 3;
                        textBox.MinLines = 3;
                    }
                    i_propertyPaneData.ItemPropertyEditValueDictionary[i_itemProperty.Item] = textBox.Text;
                }
                else
                {
                    // 選択リストを持つ場合はコントロールを変える
                    ComboBox comboBox = getTemplateComboBox(i_baseControl, i_itemProperty);
                    string text = string.Empty;
                    if (i_itemProperty.Value != null)
                    {
                        text = CDtBrowserConvertUtility.ParseToString(i_itemProperty.Value);
                    }
                    // An empty value leaves the selection as it is and stores an empty string.
                    if (!string.IsNullOrEmpty(text))
                    {
                        comboBox.SelectedValue = text;
                        comboBox.ToolTip = createToolTip(text);
                    }
                    i_propertyPaneData.ItemPropertyEditValueDictionary[i_itemProperty.Item] = text;
                }
                return;
            }
            else if (i_itemProperty.Format.Equals(typeof(double)) || i_itemProperty.Format.Equals(typeof(int)) ||
                     i_itemProperty.Format.Equals(typeof(decimal)))
            {
                // Numbers are edited as plain text; nothing is validated here and the dictionary
                // receives the string.
                string strText = CDtBrowserConvertUtility.ParseToString(i_itemProperty.Value);
                if (strText == null) strText = String.Empty;
                TextBox textBox = getTemplateTextBox(i_baseControl, true, null);
                textBox.Text = strText;
                textBox.ToolTip = createToolTip(strText);
                i_propertyPaneData.ItemPropertyEditValueDictionary[i_itemProperty.Item] = textBox.Text;
                return;
            }
            else if (i_itemProperty.Format.Equals(typeof(DateTime)))
            {
                // An existing picker is reused as is, so whether it is the extension type is fixed
                // by the ExtensionInfo seen when it was first created.
                CDtCustomDateTimePicker dateTimePicker = this.m_valueControl as CDtCustomDateTimePicker;
                if (dateTimePicker == null)
                {
                    // DateTimeValueControlを生成
                    clearBeforeValueControl();

                    if (i_itemProperty.ExtensionInfo == null)
                    {
                        dateTimePicker = new CDtCustomDateTimePicker();
                    }
                    else
                    {
                        dateTimePicker = new CDtCustomDateTimePickerExtension(i_itemProperty.ExtensionInfo.DisplayName);
                    }
                    // The inner text box of the picker is restyled when the picker loads.
                    dateTimePicker.Loaded += dateTimePickerLoadedEventHandler;

                    dateTimePicker.Width = 200;
                    dateTimePicker.Height = 28;
                    dateTimePicker.VerticalAlignment = System.Windows.VerticalAlignment.Center;

                    System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                    // m_dateOnly changes only here, when a new picker is created.
                    m_dateOnly = i_itemProperty.DateOnly;
                    if (m_dateOnly)
                    {
                        dateTimePicker.Format = Microsoft.Windows.Controls.DateTimeFormat.ShortDate;
                    }
                    else
                    {
                        dateTimePicker.Format = Microsoft.Windows.Controls.DateTimeFormat.Custom;
                        // With the en-US culture, for example, this gives "M/d/yyyy h:mm:ss tt".
                        dateTimePicker.FormatString = culture.DateTimeFormat.ShortDatePattern + " " + culture.DateTimeFormat.LongTimePattern;
                    }

                    this.Children.Add(dateTimePicker);
                    this.m_valueControl = dateTimePicker;
                }
                // The picker only registers the handler; nothing in this branch resets the flag.
                if (!m_eventSetted)
                {
                    m_eventHandler.SetEventHandler(this);
                    m_eventSetted = true;
                }

                dateTimePicker.IsTabStop = true;
                // Three cases: a plain value is parsed to local time and shown with a date or
                // date-time tooltip; a value with ExtensionInfo shows the extension's display name
                // as text; no value clears the picker.
                if (i_itemProperty.Value != null && i_itemProperty.ExtensionInfo == null)
                {
                    DateTime itemValue = CDtBrowserConvertUtility.ParseToDateTimeLocal(i_itemProperty.Value);
                    CDtViewUtility.SetDateTimePickerValue(dateTimePicker, itemValue);

                    //　ツールチップ
                    string str = itemValue.ToShortDateString();
                    if (!i_itemProperty.DateOnly)
                        str += " " + itemValue.ToLongTimeString();
                    dateTimePicker.ToolTip = createToolTip(str);
                }
                else if (i_itemProperty.Value != null && i_itemProperty.ExtensionInfo != null)
                {
                    dateTimePicker.Text = i_itemProperty.ExtensionInfo.DisplayName;
                    dateTimePicker.ToolTip = createToolTip(i_itemProperty.ExtensionInfo.DisplayName);
                }
                else
                {
                    CDtViewUtility.SetDateTimePickerValue(dateTimePicker, null);
                }
                // The extension picker stores its text and the plain picker its DateTimeValue,
                // matching how UpdateEditValueFromControlValue reads them back.
                if (dateTimePicker is CDtCustomDateTimePickerExtension)
                {
                    i_propertyPaneData.ItemPropertyEditValueDictionary[i_itemProperty.Item] = dateTimePicker.Text;
                }
                else
                {
                    i_propertyPaneData.ItemPropertyEditValueDictionary[i_itemProperty.Item] = dateTimePicker.DateTimeValue;
                }
                return;
            }
            else if (i_itemProperty.Format.Equals(typeof(CDtItemExtensionProperty)))
            {
                // Only numeric and choice extension properties get a control. A null value or any
                // other type creates no control and seeds no key.
                CDtItemExtensionProperty extProperty = i_itemProperty.Value as CDtItemExtensionProperty;
                // A decimal extension is edited as text converted to the current culture; a choice
                // extension uses the item's ChoiceItems in a combo box.
                if (extProperty != null && extProperty.PropertyType == DtExtensionPropertyType.CCabDecimal)
                {
                    TextBox textBox = getTemplateTextBox(i_baseControl, true, null);
                    if (extProperty.Value != null)
                    {
                        string str = CDtBrowserConvertUtility.ParseToCurrentCulture(extProperty.Value as string);
                        if (str == null) str = String.Empty;
                        textBox.Text = str;
                        textBox.ToolTip = createToolTip(str);
                    }
                    i_propertyPaneData.ItemPropertyEditValueDictionary[i_itemProperty.Item] = textBox.Text;
                }
                else if (extProperty != null && extProperty.PropertyType == DtExtensionPropertyType.CCabChoice)
                {
                    // 選択リストを持つ場合はコントロールを変える
                    ComboBox comboBox = getTemplateComboBox(i_baseControl, i_itemProperty);
                    string text = string.Empty;
                    if (extProperty.Value != null)
                    {
                        text = CDtBrowserConvertUtility.ParseToString(extProperty.Value);
                    }

                    if (!string.IsNullOrEmpty(text))
                    {
                        comboBox.SelectedValue = text;
                        comboBox.ToolTip = createToolTip(text);
                    }
                    i_propertyPaneData.ItemPropertyEditValueDictionary[i_itemProperty.Item] = text;
                }
            }
        }

        /// <summary>
        /// 値コントロールをクリアします。
        /// </summary>
        private void clearBeforeValueControl()
        {
            // Removes the old value control from Children, if it is still there, before a control
            // of another type is added, so the row holds one value control at a time.
            if (m_valueControl != null)
            {
                if (this.Children.Contains(m_valueControl))
                {
                    this.Children.Remove(m_valueControl);
                }
                m_valueControl = null;
            }
        }

        /// <summary>
        /// テキストボックスのテンプレートアイテムコントロールを取得します。
        /// </summary>
        private TextBox getTemplateTextBox(Control i_baseControl, bool i_isEdit, string i_valueBindPath)
        {
            // A text box already in place is reused and only its mode settings change; any other
            // value control is removed first.
            TextBox textBox = this.m_valueControl as TextBox;
            if (textBox == null)
            {
                clearBeforeValueControl();
                textBox = new TextBox();
                textBox.Width = 200;
                textBox.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                this.Children.Add(textBox);
                this.m_valueControl = textBox;
            }
            if (i_isEdit)
            {
                // Edit mode: editable, reachable by Tab, and any view-mode binding removed so the
                // text set by the caller stands and is later read back explicitly.
                textBox.Style = (Style)i_baseControl.FindResource("TextBoxStyle_common");
                textBox.IsReadOnly = false;
                textBox.IsTabStop = true;
                DependencyProperty property = TextBox.TextProperty;
                if (BindingOperations.IsDataBound(textBox, property))
                {
                    BindingOperations.ClearBinding(textBox, property);
                }
                if (!m_eventSetted)
                {
                    m_eventHandler.SetEventHandler(this);
                    m_eventSetted = true;
                }
            }
            else
            {
                // View mode: read-only, skipped by Tab, and bound one way through
                // CDtPropertyValueConverter so it follows the source value.
                textBox.Style = (Style)i_baseControl.FindResource("TextBoxStyle_Property_Value_ViewMode");
                textBox.IsReadOnly = true;
                textBox.IsTabStop = false;
                Binding textBinding = CDtBindingUtility.CreateBindingObject(i_valueBindPath);
                textBinding.Converter = new CDtPropertyValueConverter();
                textBinding.Mode = BindingMode.OneWay;
                textBox.SetBinding(TextBox.TextProperty, textBinding);
                // Leaving edit mode calls SetEventHandler again and clears the flag, so a later
                // return to edit mode registers once more.
                if (m_eventSetted)
                {
                    m_eventHandler.SetEventHandler(this);
                    m_eventSetted = false;
                }
            }
            return textBox;
        }

        /// <summary>
        /// チェックボックスのテンプレートアイテムコントロールを取得します。
        /// </summary>
        private CheckBox getTemplateCheckBox(Control i_baseControl, bool i_isEdit, string i_valueBindPath)
        {
            // Same reuse and edit or view switching as getTemplateTextBox, using IsEnabled instead
            // of IsReadOnly and binding IsChecked instead of Text.
            CheckBox checkBox = this.m_valueControl as CheckBox;
            if (checkBox == null)
            {
                clearBeforeValueControl();
                checkBox = new CheckBox();
                checkBox.Style = (Style)i_baseControl.TryFindResource("CheckBoxStyle_common");
                checkBox.Width = 200;
                checkBox.Margin = new Thickness(0);
                checkBox.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                this.Children.Add(checkBox);
                this.m_valueControl = checkBox;
            }
            // チェックボックス
            if (i_isEdit)
            {
                checkBox.IsEnabled = true;
                DependencyProperty property = ToggleButton.IsCheckedProperty;
                if (BindingOperations.IsDataBound(checkBox, property))
                {
                    BindingOperations.ClearBinding(checkBox, property);
                }
                if (!m_eventSetted)
                {
                    m_eventHandler.SetEventHandler(this);
                    m_eventSetted = true;
                }
            }
            else
            {
                checkBox.IsEnabled = false;
                Binding textBinding = CDtBindingUtility.CreateBindingObject(i_valueBindPath);
                textBinding.Converter = new CDtPropertyValueConverter();
                textBinding.Mode = BindingMode.OneWay;
                checkBox.SetBinding(ToggleButton.IsCheckedProperty, textBinding);
                if (m_eventSetted)
                {
                    m_eventHandler.SetEventHandler(this);
                    m_eventSetted = false;
                }
            }
            return checkBox;
        }

        /// <summary>
        /// コンボボックスのテンプレートアイテムコントロールを取得します。
        /// </summary>
        private ComboBox getTemplateComboBox(Control i_baseControl, CDtItemProperty i_itemProperty)
        {
            ComboBox comboBox = this.m_valueControl as ComboBox;
            if (comboBox == null)
            {
                clearBeforeValueControl();
                comboBox = new ComboBox();
                comboBox.Width = 200;
                comboBox.Height = 28;
                comboBox.Style = (Style)i_baseControl.FindResource("ComboBoxStyle_common");
                comboBox.Margin = new Thickness(0, 0, 0, 0);
                comboBox.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                // A leading empty item lets the user choose no value; the list is built only when
                // the combo box is created, so a reused combo box keeps its earlier choices.
                Collection<object> collections = new Collection<object>();
                collections.Add(string.Empty);
                foreach (string choice in i_itemProperty.ChoiceItems)
                {
                    collections.Add(choice);
                }
                comboBox.ItemsSource = collections;
                this.Children.Add(comboBox);
                this.m_valueControl = comboBox;
            }

            // The combo box is used only in edit mode, so this helper only ever registers the
            // handler.
            if (!m_eventSetted)
            {
                m_eventHandler.SetEventHandler(this);
                m_eventSetted = true;
            }

            return comboBox;
        }

        /// <summary>
        /// テキスト用ツールチップを作成します。
        /// </summary>
        private static ToolTip createToolTip(string i_text)
        {
            ToolTip result = null;
            // Null or empty text gives no tooltip; assigning the null result clears any tooltip
            // previously set on the control.
            if (!string.IsNullOrEmpty(i_text))
            {
                result = new ToolTip();

                TextBlock textBlock = new TextBlock();
                // Long texts wrap at 500 pixels instead of widening the tooltip.
                textBlock.MaxWidth = 500;
                textBlock.TextWrapping = System.Windows.TextWrapping.Wrap;
                textBlock.Text = i_text;
                result.Content = textBlock;
            }
            return result;
        }

        /// <summary>
        /// バインディング用ツールチップを作成します。
        /// </summary>
        private static ToolTip createToolTipWithBinding(string i_bindingPath)
        {
            ToolTip result = null;
            if (!string.IsNullOrEmpty(i_bindingPath))
            {
                // Text and visibility are both bound to the value path through separate
                // converters, so the tooltip follows value changes without being rebuilt.
                Binding textBinding = CDtBindingUtility.CreateBindingObject(i_bindingPath);
                textBinding.Converter = new CDtPropertyItemToolTipTextConverter();
                textBinding.Mode = BindingMode.OneWay;
                textBinding.NotifyOnSourceUpdated = true;
                textBinding.NotifyOnTargetUpdated = true;
                Binding visibilityBinding = CDtBindingUtility.CreateBindingObject(i_bindingPath);
                visibilityBinding.Converter = new CDtPropertyItemToolTipVisibilityConverter();
                visibilityBinding.Mode = BindingMode.OneWay;

                TextBlock textBlock = new TextBlock();
                textBlock.MaxWidth = 500;
                textBlock.TextWrapping = System.Windows.TextWrapping.Wrap;
                textBlock.SetBinding(TextBlock.TextProperty, textBinding);
                result = new ToolTip();
                result.Content = textBlock;
                result.SetBinding(UIElement.VisibilityProperty, visibilityBinding);
            }
            return result;
        }

        /// <summary>
        /// 日付選択コントロールがロードされたときのイベント
        /// </summary>
        private void dateTimePickerLoadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            CDtCustomDateTimePicker dateTimePicker = i_sender as CDtCustomDateTimePicker;
            // If the picker has no DateTimeTextBox, nothing is changed.
            if (dateTimePicker != null && dateTimePicker.DateTimeTextBox != null)
            {
                dateTimePicker.BorderThickness = new System.Windows.Thickness(0, 0, 0, 0);
                dateTimePicker.DateTimeTextBox.Padding = new System.Windows.Thickness(0, 0, 0, 0);
                // The style comes from application resources rather than the base control, and is
                // null when missing.
                dateTimePicker.DateTimeTextBox.Style = Application.Current.TryFindResource("TextBoxStyle_common") as Style;
            }
        }
        #endregion
    }
}
