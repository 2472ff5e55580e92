/*
 * Base pop-up control that declares the displayed values (author, update date, icon, read-only
 * flag, background brush and an update command) as public dependency properties. Its rendered-text
 * state is held in internal ones: the paragraph list, the rich-text draw data and the measured
 * inner text box size. Author values are coerced so that every underscore is doubled before
 * storage. The protected NoteTextBox_SelectionFontPropertyChanged is not attached to anything in
 * this class; when a font-property event is routed to it, it forwards that event unchanged through
 * PopupTextSelectionTextPropertyChanged. The internal draw properties are filled from outside, as
 * CDtPopupCtrlHelper does for CDtPopupCtrl.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Controls
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.Editor.Controls;

    /// <summary>
    /// ポップアップコントロールクラス
    /// </summary>
    public class CDtPopupCtrlBase : UserControl
    {
        /// <summary>
        /// <see cref="CDtPopupCtrl.Author"/>
        /// </summary>
        public static readonly DependencyProperty AuthorProperty = DependencyProperty.Register(
            "Author",
            typeof(string),
            typeof(CDtPopupCtrlBase),
            new FrameworkPropertyMetadata(
                string.Empty,
                FrameworkPropertyMetadataOptions.AffectsArrange,
                onAuthorChanged,
                onAuthorCoerceValue));

        /// <summary>
        /// <see cref="CDtPopupCtrl.UpdateRichTextDrawDataAction"/>
        /// </summary>
        public static readonly DependencyProperty UpdateRichTextDrawDataActionProperty = DependencyProperty.Register(
            "UpdateRichTextDrawDataAction",
            typeof(ICommand),
            typeof(CDtPopupCtrlBase));

        /// <summary>
        /// <see cref="CDtPopupCtrl.UpdateDate"/>
        /// </summary>
        public static readonly DependencyProperty UpdateDateProperty = DependencyProperty.Register(
            "UpdateDate",
            typeof(string),
            typeof(CDtPopupCtrlBase),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// アイコン ソースの依存プロパティですね
        /// </summary>
        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register(
            "IconSource",
            typeof(ImageSource),
            typeof(CDtPopupCtrlBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange));
        /// <summary>
        /// <see cref="CDtPopupCtrl.IsTextReadOnly" />
        /// </summary>
        public static readonly DependencyProperty IsTextReadOnlyProperty = DependencyProperty.Register(
            "IsTextReadOnly",
            typeof(bool),
            typeof(CDtPopupCtrlBase),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// BackgroundColor
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register(
            "BackgroundColor",
            typeof(SolidColorBrush),
            typeof(CDtPopupCtrlBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// ParagraphListの依存プロパティです。
        /// </summary>
        internal static readonly DependencyProperty ParagraphListProperty = DependencyProperty.Register(
            "ParagraphList",
            typeof(object),
            typeof(CDtPopupCtrlBase),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// RichTextDrawDataの依存プロパティです。
        /// </summary>
        internal static readonly DependencyProperty RichTextDrawDataProperty = DependencyProperty.Register(
            "RichTextDrawData",
            typeof(CDtRichTextDrawData),
            typeof(CDtPopupCtrlBase),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// StrokedTextGridの高さの依存プロパティです。
        /// </summary>
        internal static readonly DependencyProperty InnerTextBoxHeightProperty = DependencyProperty.Register(
            "InnerTextBoxHeight",
            typeof(double),
            typeof(CDtPopupCtrlBase),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// StrokedTextGridの幅の依存プロパティです。
        /// </summary>
        internal static readonly DependencyProperty InnerTextBoxWidthProperty = DependencyProperty.Register(
            "InnerTextBoxWidth",
            typeof(double),
            typeof(CDtPopupCtrlBase),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Popup text-selection text property changed
        /// </summary>
        public event EventHandler<CDtRichTextFontPropertyChangedEventArgs> PopupTextSelectionTextPropertyChanged;

        /// <summary>
        /// Author
        /// </summary>
        public string Author
        {
            get
            {
                // Returns the coerced value, so an author set to "a_b" reads back as "a__b", and a
                // null value reads back as an empty string.
                return (string)this.GetValue(AuthorProperty);
            }

            set
            {
                // Every value, null included, passes through onAuthorCoerceValue before it is
                // stored; because of the AffectsArrange metadata, a change in the effective value
                // requests a new arrange pass.
                this.SetValue(AuthorProperty, value);
            }
        }

        /// <summary>
        /// UpdateDate
        /// </summary>
        public string UpdateDate
        {
            get
            {
                // Holds an already formatted string, with string.Empty as the default; nothing
                // here parses it, and a change triggers an arrange pass.
                return (string)this.GetValue(UpdateDateProperty);
            }

            set
            {
                this.SetValue(UpdateDateProperty, value);
            }
        }

        /// <summary>
        /// IconSource
        /// </summary>
        public ImageSource IconSource
        {
            get
            {
                // Defaults to null; assigning a different image source re-arranges the control.
                return (ImageSource)this.GetValue(IconSourceProperty);
            }

            set
            {
                this.SetValue(IconSourceProperty, value);
            }
        }

        /// <summary>
        /// IsTextReadOnly
        /// </summary>
        public bool IsTextReadOnly
        {
            get
            {
                // Defaults to true, so the pop-up text is read-only until a binding or caller sets
                // false.
                return (bool)this.GetValue(IsTextReadOnlyProperty);
            }

            set
            {
                this.SetValue(IsTextReadOnlyProperty, value);
            }
        }

        /// <summary>
        /// BackgroundColor
        /// </summary>
        public SolidColorBrush BackgroundColor
        {
            get
            {
                // The property is registered as SolidColorBrush rather than Brush, so assigning
                // another brush type fails the property's type check; the default is null.
                return (SolidColorBrush)this.GetValue(BackgroundColorProperty);
            }

            set
            {
                this.SetValue(BackgroundColorProperty, value);
            }
        }

        /// <summary>
        /// UpdateRichTextDrawDataAction
        /// </summary>
        public ICommand UpdateRichTextDrawDataAction
        {
            get
            {
                // Registered without metadata, so it is null until bound; nothing in this class
                // executes the command.
                return (ICommand)this.GetValue(UpdateRichTextDrawDataActionProperty);
            }

            set
            {
                this.SetValue(UpdateRichTextDrawDataActionProperty, value);
            }
        }

        /// <summary>
        /// Paragraph list
        /// </summary>
        internal object ParagraphList
        {
            get
            {
                // Typed as object; CDtPopupCtrlHelper stores a List<CDtRichTextParagraphData>
                // here.
                return this.GetValue(ParagraphListProperty);
            }

            set
            {
                this.SetValue(ParagraphListProperty, value);
            }
        }

        /// <summary>
        /// Rich-text-box draw data
        /// </summary>
        internal CDtRichTextDrawData RichTextDrawData
        {
            get
            {
                // Holds the line drawings and opacity that CDtPopupCtrlHelper captures with an
                // off-screen text box.
                return (CDtRichTextDrawData)this.GetValue(RichTextDrawDataProperty);
            }

            set
            {
                this.SetValue(RichTextDrawDataProperty, value);
            }
        }

        /// <summary>
        /// Actual inner-text-box height
        /// </summary>
        internal double InnerTextBoxHeight
        {
            get
            {
                // Defaults to 0 and is registered with AffectsRender, so storing a new measured
                // height schedules a redraw; CDtPopupCtrlHelper sets it from the note text box's
                // ActualHeight.
                return (double)this.GetValue(InnerTextBoxHeightProperty);
            }

            set
            {
                this.SetValue(InnerTextBoxHeightProperty, value);
            }
        }

        /// <summary>
        /// Actual inner-text-box-width
        /// </summary>
        internal double InnerTextBoxWidth
        {
            get
            {
                // Same rules as the height: the default is 0, a change triggers a redraw, and it
                // is set from the note text box's ActualWidth.
                return (double)this.GetValue(InnerTextBoxWidthProperty);
            }

            set
            {
                this.SetValue(InnerTextBoxWidthProperty, value);
            }
        }

        #region Public Method

        /// <summary>
        /// 文字列へ変換します。
        /// </summary>
        /// <returns>String value</returns>
        public override string ToString()
        {
            // Formats with the current culture and includes the public display values, but not the
            // internal paragraph and draw state.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0} Author: {1} BackgroundColor: {2} IconSource: {3} IsTextReadOnly: {4} UpdateDate: {5}UpdateRichTextDrawDataAction: {6}",
                base.ToString(),
                this.Author,
                this.BackgroundColor,
                this.IconSource,
                this.IsTextReadOnly,
                this.UpdateDate,
                this.UpdateRichTextDrawDataAction);
        }

        #endregion

        #region Protected Method

        /// <summary>
        /// Sets new RTF line spacing type when the RTF line spacing changes.
        /// </summary>
        /// <param name="i_sender">Event sender</param>
        /// <param name="i_args">Event arguments</param>
        protected void NoteTextBox_SelectionFontPropertyChanged(object i_sender, CDtRichTextFontPropertyChangedEventArgs i_args)
        {
            // Relays the event to PopupTextSelectionTextPropertyChanged subscribers, passing the
            // original sender rather than this control; with no subscribers it only writes the
            // entry and exit log lines.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPopupCtrlBase." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                CDtRichTextFontPropertyChangedEventArgs args = i_args;
                if (this.PopupTextSelectionTextPropertyChanged != null)
                {
                    this.PopupTextSelectionTextPropertyChanged(i_sender, args);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPopupCtrlBase." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        /// <summary>
        /// Coerces the Author.
        /// </summary>
        /// <param name="io_element">i_Element</param>
        /// <param name="i_value">i_Value</param>
        /// <returns>修正した値</returns>
        private static object onAuthorCoerceValue(DependencyObject io_element, object i_value)
        {
            // Null or empty input coerces to string.Empty; any other value is converted with
            // ToString and then has every underscore doubled. In WPF access text, such as a
            // Label's content, a double underscore shows as one literal underscore instead of
            // marking an access key.
            string result = string.Empty;

            try
            {
                // The method name used in the log is looked up through reflection, once on entry
                // and again in the finally block.
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument = {0}, {1}", io_element, i_value);

                string s = (i_value != null) ? i_value.ToString() : null;
                if (!string.IsNullOrEmpty(s))
                {
                    // Replace affects every occurrence, so "__" becomes "____". WPF passes the
                    // uncoerced base value to this callback on each re-coercion, so a stored value
                    // is not doubled a second time.
                    result = s.Replace("_", "__");
                }
            }
            finally
            {
                // The coerced result is logged in the finally block before it is returned; if the
                // body throws, the exception still propagates.
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Result = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Called when Author has changed.
        /// </summary>
        /// <param name="io_element">Element</param>
        /// <param name="io_args">Args</param>
        private static void onAuthorChanged(DependencyObject io_element, DependencyPropertyChangedEventArgs io_args)
        {
        }
    }
}
