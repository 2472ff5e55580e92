/*
 * Backs a Grid-based preview page whose behaviour follows three WPF dependency properties.
 * IsUpdated and IsWithinPreviewArea are plain flags: when WPF reports a change in their value, the
 * static callbacks pass it on through the matching .NET event, with the page as sender and an
 * empty EventArgs. ImageState drives appearance instead: its callback picks one of three named
 * Style resources and assigns it to PreviewImageControl. The CLR properties only wrap GetValue and
 * SetValue, so bindings, styles and code all go through the same callbacks. Each callback and the
 * load handler wrap their work in start and end log calls, and log the message of each exception
 * they raise before throwing it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Globalization;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    using DtImageCreateState = Selnevel.elroVo.Editor.Binder.Editor.DtImageCreateState;
    /// <summary>
    /// CDtLayoutedPage XAML相互作用ロジック
    /// </summary>
    public partial class CDtPreviewLayoutedPage : Grid
    {
        #region プロパティ

        /// <summary>
        /// IsUpdatedのDependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsUpdatedProperty = DependencyProperty.Register(
                                                            "IsUpdated",
                                                            typeof(bool),
                                                            typeof(CDtPreviewLayoutedPage),
                                                            new FrameworkPropertyMetadata(false, new PropertyChangedCallback(onChangeIsUpdatedProperty)));

        /// <summary>
        /// ImageStateのDependencyProperty
        /// </summary>
        public static readonly DependencyProperty ImageStateProperty = DependencyProperty.Register(
                                                            "ImageState",
                                                            typeof(DtImageCreateState),
                                                            typeof(CDtPreviewLayoutedPage),
                                                            new FrameworkPropertyMetadata(DtImageCreateState.Creating, new PropertyChangedCallback(onChangeImageStateProperty)));

        /// <summary>
        /// IsWithinPreviewAreaのDependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsWithinPreviewAreaProperty = DependencyProperty.Register(
                                                            "IsWithinPreviewArea",
                                                            typeof(bool),
                                                            typeof(CDtPreviewLayoutedPage),
                                                            new FrameworkPropertyMetadata(false, new PropertyChangedCallback(onChangeIsWithinPreviewAreaProperty)));

        /// <summary>
        /// 更新判定フラグ
        /// </summary>
        public bool IsUpdated
        {
            // Reads the effective value from the property system, so it reflects bindings and
            // styles as well as direct sets; it is false until something sets it.
            get { return (bool)this.GetValue(IsUpdatedProperty); }
            // Going through SetValue is what makes onChangeIsUpdatedProperty run; WPF calls it
            // only when the stored value actually changes, so setting true twice in a row raises
            // IsUpdatedChangedEventHandler once.
            set { this.SetValue(IsUpdatedProperty, value); }
        }
        
        /// <summary>
        /// プレビュー表示画像状態
        /// </summary>
        public DtImageCreateState ImageState
        {
            // Yields the registered default Creating until something assigns a value.
            get { return (DtImageCreateState)this.GetValue(ImageStateProperty); }
            // A change restyles PreviewImageControl through onChangeImageStateProperty; WPF runs
            // that callback only for changes, never for the initial default Creating.
            set { this.SetValue(ImageStateProperty, value); }
        }
        
        /// <summary>
        /// プレビュー領域内判定
        /// </summary>
        public bool IsWithinPreviewArea
        {
            get { return (bool)this.GetValue(IsWithinPreviewAreaProperty); }
            // A change raises IsWithinPreviewAreaChangedEventHandler through
            // onChangeIsWithinPreviewAreaProperty.
            set { this.SetValue(IsWithinPreviewAreaProperty, value); }
        }

        #endregion

        #region イベント

        /// <summary>
        /// IsUpdatedChangedEventHandler
        /// </summary>
        public event EventHandler IsUpdatedChangedEventHandler;

        /// <summary>
        /// IsWithinPreviewAreaChangedEventHandler
        /// </summary>
        public event EventHandler IsWithinPreviewAreaChangedEventHandler;

        #endregion

        #region メソッド

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPreviewLayoutedPage()
        {
            // Builds the element tree declared in XAML and assigns the named fields such as
            // PreviewImageControl, which onChangeImageStateProperty later restyles.
            this.InitializeComponent();
        }

        #endregion

        /// <summary>
        /// オブジェクトの内容を文字列で返す
        /// </summary>
        /// <returns>オブジェクトの内容を表す文字列</returns>
        public override string ToString()
        {
            // Joins the base Grid text with the three current property values, formatted in the
            // current culture, for diagnostic output.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ImageState: {1} IsUpdated: {2}" + "IsWithinPreviewArea: {3}", base.ToString(), this.ImageState, this.IsUpdated, this.IsWithinPreviewArea);
        }

        #region イベントハンドラ

        /// <summary>
        /// IsUpdatedプロパティの変更時ハンドラ
        /// </summary>
        /// <param name="i_element">PreviewLayoutedPage</param>
        /// <param name="io_args">イベント引数</param>
        private static void onChangeIsUpdatedProperty(DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            // The finally block writes the end log entry even when one of the exceptions below is
            // thrown.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPreviewLayoutedPage." + CIwLogger.GetMethodName("onChangeIsUpdatedProperty"), null, null);
                // WPF passes the object whose property changed; the null and type checks turn
                // misuse into logged exceptions rather than a silent no-op.
                if (i_element != null)
                {
                    CDtPreviewLayoutedPage previewLayoutedPage = i_element as CDtPreviewLayoutedPage;
                    if (previewLayoutedPage != null)
                    {
                        // With no subscribers the change is only logged.
                        if (previewLayoutedPage.IsUpdatedChangedEventHandler != null)
                        {
                            // The handler gets the page as sender and an empty EventArgs, so it
                            // must read IsUpdated itself to learn the new value.
                            previewLayoutedPage.IsUpdatedChangedEventHandler(previewLayoutedPage, new EventArgs());
                        }
                    }
                    else
                    {
                        // Reached when IsUpdatedProperty is set on a DependencyObject that is not
                        // a CDtPreviewLayoutedPage; the exception goes to whoever set the
                        // property.
                        InvalidOperationException ex = new InvalidOperationException("i_elementの型が不正でした");
                        CDtDefines.Logger.LogError("{0}", ex.Message);
                        throw ex;
                    }
                }
                else
                {
                    // Logged first, then thrown, as with every error path in these callbacks.
                    ArgumentNullException ex = new ArgumentNullException("i_element");
                    CDtDefines.Logger.LogError("{0}", ex.Message);
                    throw ex;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPreviewLayoutedPage." + CIwLogger.GetMethodName("onChangeIsUpdatedProperty"), null, null);
            }
        }

        /// <summary>
        /// ImageStateプロパティの変更時ハンドラ
        /// </summary>
        /// <param name="i_element">PreviewLayoutedPage</param>
        /// <param name="io_args">イベント引数</param>
        private static void onChangeImageStateProperty(DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPreviewLayoutedPage." + CIwLogger.GetMethodName("onChangeImageStateProperty"), null, null);
                if (i_element != null)
                {
                    CDtPreviewLayoutedPage previewLayoutedPage = i_element as CDtPreviewLayoutedPage;
                    if (previewLayoutedPage != null)
                    {
                        Style previewImageControlStyle = null;
                        // NewValue is the value just stored; the cast holds because the property
                        // system only accepts DtImageCreateState values for this property.
                        DtImageCreateState state = (DtImageCreateState)io_args.NewValue;
                        // Created maps to ImageCreatedStyle, CreateFailure to
                        // ImageCreateFailureStyle, and any other state, including the default
                        // Creating, to ImageCreatingStyle.
                        if (state.Equals(DtImageCreateState.Created))
                        {
                            // FindResource searches this element, its ancestors and the
                            // application resources, and throws if the key is not found; a
                            // resource that is not a Style becomes null through 'as'.
                            previewImageControlStyle = previewLayoutedPage.FindResource("ImageCreatedStyle") as Style;
                        }
                        else if (state.Equals(DtImageCreateState.CreateFailure))
                        {
                            previewImageControlStyle = previewLayoutedPage.FindResource("ImageCreateFailureStyle") as Style;
                        }
                        else
                        {
                            previewImageControlStyle = previewLayoutedPage.FindResource("ImageCreatingStyle") as Style;
                        }
                        // Assigning the chosen Style replaces the image control's previous one, so
                        // only one of the three appearances is active at a time; a null value
                        // clears the style.
                        previewLayoutedPage.PreviewImageControl.Style = previewImageControlStyle;
                    }
                    else
                    {
                        InvalidOperationException ex = new InvalidOperationException("i_elementの型が不正でした");
                        CDtDefines.Logger.LogError("{0}", ex.Message);
                        throw ex;
                    }
                }
                else
                {
                    string paramName = null;
                    if (i_element == null)
                    {
                        paramName = "i_element";
                    }
                    else
                    {
                        paramName = "io_args";
                    }
                    ArgumentNullException ex = new ArgumentNullException(paramName);
                    CDtDefines.Logger.LogError("{0}", ex.Message);
                    throw ex;
                }
            }
            finally
            {
                // Paired with the start entry above through finally, whichever branch ran.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPreviewLayoutedPage." + CIwLogger.GetMethodName("onChangeImageStateProperty"), null, null);
            }
        }

        /// <summary>
        /// IsWithinPreviewAreaプロパティの変更時ハンドラ
        /// </summary>
        /// <param name="i_element">PreviewLayoutedPage</param>
        /// <param name="io_args">イベント引数</param>
        private static void onChangeIsWithinPreviewAreaProperty(DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPreviewLayoutedPage." + CIwLogger.GetMethodName("onChangeIsWithinPreviewAreaProperty"), null, null);
                if (i_element != null)
                {
                    CDtPreviewLayoutedPage previewLayoutedPage = i_element as CDtPreviewLayoutedPage;
                    if (previewLayoutedPage != null)
                    {
                        // With no subscribers the change is only logged.
                        if (previewLayoutedPage.IsWithinPreviewAreaChangedEventHandler != null)
                        {
                            // Same contract as IsUpdatedChangedEventHandler: the page is the
                            // sender, the EventArgs is empty, and handlers read
                            // IsWithinPreviewArea for the new value.
                            previewLayoutedPage.IsWithinPreviewAreaChangedEventHandler(previewLayoutedPage, new EventArgs());
                        }
                    }
                    else
                    {
                        InvalidOperationException ex = new InvalidOperationException("i_elementの型が不正でした");
                        CDtDefines.Logger.LogError("{0}", ex.Message);
                        throw ex;
                    }
                }
                else
                {
                    ArgumentNullException ex = new ArgumentNullException("i_element");
                    CDtDefines.Logger.LogError("{0}", ex.Message);
                    throw ex;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPreviewLayoutedPage." + CIwLogger.GetMethodName("onChangeIsWithinPreviewAreaProperty"), null, null);
            }
        }

        /// <summary>
        /// ロード完了ハンドラ
        /// </summary>
        /// <param name="i_sender">イベント送信オブジェクト</param>
        /// <param name="i_e">イベント生成時の情報</param>
        private void loadedHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                // Only checks that the page is bound to a CDtPreviewItemData that carries
                // ImageInformation; it changes no state.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("loadedHandler"), null, null);
                CDtPreviewLayoutedPage pageControl = i_sender as CDtPreviewLayoutedPage;

                // A sender of any other type is passed over without error, unlike the property
                // callbacks, which throw.
                if (pageControl != null)
                {
                    // DataContext is normally inherited from the parent element, so a missing or
                    // differently typed data object shows up here as null.
                    CDtPreviewItemData previewItemData = pageControl.DataContext as CDtPreviewItemData;
                    if (previewItemData == null)
                    {
                        InvalidOperationException ex = new InvalidOperationException("バインディングデータがありません");
                        CDtDefines.Logger.LogError("{0}", ex.Message);
                        throw ex;
                    }

                    // ImageInformation is read only for this presence check and is not used
                    // further.
                    CDtImageInformation imageInformation = previewItemData.ImageInformation;
                    if (imageInformation == null)
                    {
                        InvalidOperationException ex = new InvalidOperationException("イメージ情報がありません");
                        CDtDefines.Logger.LogError("{0}", ex.Message);
                        throw ex;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("loadedHandler"), null, null);
            }
        }
        #endregion

        #endregion
    }
}
