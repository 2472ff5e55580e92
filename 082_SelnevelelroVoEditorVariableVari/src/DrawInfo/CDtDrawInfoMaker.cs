/*
 * Turns a variable page into draw information: each text field's rich-text XAML is laid out as a
 * RichTextBox in a hidden WPF window, then the fields are converted into text and image draw
 * entries. CDtDrawInfoMaker passes its inputs, its result and any worker exception through static
 * fields, so one call must finish before the next starts. WPF controls need an STA thread, so the
 * work runs directly on an STA caller and otherwise on a new STA thread that is joined before the
 * result is read. CDtWPFDrawAnalyzer owns the hidden window from construction until Dispose and
 * returns one box per text field, in field order.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.Variable;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Document;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;


namespace Selnevel.elroVo.Editor.Variable.VariableLib.DrawInfo {
    public static class CDtDrawInfoMaker {
        /// <summary>
        /// Overwritten by each GetPageDrawInfo call and handed on to image-field conversion;
        /// because it is static, it is shared across calls.
        /// </summary>
        static private TellExportImageExceptionHandler s_TellExportImageExceptionHandler = null; // ExportImageDataException対応

        /// <summary>
        /// Inputs reach SetPageDrawInfo through static fields rather than parameters, because the
        /// worker-thread entry point takes no arguments; the result comes back the same way,
        /// through s_PageDrawInfo.
        /// </summary>
        internal static CDtPageDrawInfo GetPageDrawInfo(CDtVariablePage i_page, CDtVariableDataBase i_DataBase, TellExportImageExceptionHandler i_TellExportImageExceptionHandler) {
            try {
                CDtDefines.Logger.LogFunctionStart("CDtDrawInfoMaker.GetPageDrawInfo", null);
                s_Page = i_page;
                s_DataBase = i_DataBase;
                s_TellExportImageExceptionHandler = i_TellExportImageExceptionHandler; // ExportImageDataException対応

                // Dispatcher.CurrentDispatcher creates a dispatcher for this thread if it has
                // none, so this check works on any thread.
                ApartmentState state = Dispatcher.CurrentDispatcher.Thread.GetApartmentState();
                if (state == ApartmentState.STA) {
                    SetPageDrawInfo();
                }
                else {
                    // WPF controls built during analysis need an STA thread, so an MTA caller
                    // starts a dedicated STA thread and blocks on Join until it ends.
                    Thread thread = new Thread(new ThreadStart(AsyncSetPageDrawInfo));
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    thread.Join();
                    // The worker cannot throw across threads, so it stores its exception and the
                    // caller rethrows it here once Join returns.
                    if (s_Exception != null) {
                        throw s_Exception;
                    }
                }
                // On the STA path an exception from SetPageDrawInfo propagates directly, so this
                // line is reached only after a result has been built.
                return s_PageDrawInfo;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtDrawInfoMaker.GetPageDrawInfo", null, null);
            }
        }

        /// <summary>
        /// Result slot that SetPageDrawInfo writes and GetPageDrawInfo reads, either after the
        /// direct call returns or after Join.
        /// </summary>
        static CDtPageDrawInfo s_PageDrawInfo = null;
        static CDtVariablePage s_Page = null;
        static CDtVariableDataBase s_DataBase = null;

        private static void SetPageDrawInfo() {
            CDtPageDrawInfo pageDrawInfo = new CDtPageDrawInfo();
            Collection<CDtFieldDrawInfo> fieldDrawInfoCollection = new Collection<CDtFieldDrawInfo>();

            #region 例外処理
            // The static inputs are checked here rather than in GetPageDrawInfo, so on the worker
            // path the exception is captured and rethrown by the caller.
            if (s_Page == null) {
                throw new CDtArgumentException("i_page", "VRL", MethodInfo.GetCurrentMethod());
            }
            if (s_DataBase == null) {
                throw new CDtArgumentException("i_DataBase", "VRL", MethodInfo.GetCurrentMethod());
            }
            #endregion

            // Runs first so that every text field has its AnalyzedRichTextBox set before the field
            // is converted.
            AnalyzeWPFDrawData(s_Page, s_DataBase);
            foreach (var field in s_Page.GetFieldCollection()) {
                CDtTextField textField = field as CDtTextField;
                if (textField != null) {
                    fieldDrawInfoCollection.Add(CDtFieldDrawInfoConverter.ConvertTextField(textField));
                }
                else {
                    // Any field that is not a text field is taken as an image field.
                    CDtImageField imageField = field as CDtImageField;
                    CDtImageFieldDrawInfo imageFieldDrawInfo = null;
                    // If conversion throws, imageFieldDrawInfo is still null, so the finally adds
                    // nothing and the exception continues upward; a null result returned without
                    // an exception is skipped in the same way.
                    try {
                        imageFieldDrawInfo = CDtFieldDrawInfoConverter.ConvertImageField(imageField, s_DataBase, s_TellExportImageExceptionHandler); // ExportImageDataException対応
                    }
                    finally {
                        if (imageFieldDrawInfo != null) {
                            fieldDrawInfoCollection.Add(imageFieldDrawInfo);
                        }
                    }
                }
            }
            pageDrawInfo.FieldDrawInfoCollection = fieldDrawInfoCollection;
            s_PageDrawInfo = pageDrawInfo;
        }

        /// <summary>
        /// Reset at the start of each worker run, so a failure from an earlier call is not
        /// rethrown.
        /// </summary>
        static private Exception s_Exception = null;

        /// <summary>
        /// Entry point for the STA worker thread; every exception is logged and kept in s_Exception
        /// instead of ending the thread.
        /// </summary>
        private static void AsyncSetPageDrawInfo() {
            try {
                s_Exception = null;
                SetPageDrawInfo();
            }
            catch (Exception e) {
                CDtDefines.Logger.LogErrorException(e);
                s_Exception = e;
            }
            finally {
                // Shuts down the dispatcher that Dispatcher.CurrentDispatcher may have created on
                // this worker thread, whatever the outcome.
                Dispatcher.CurrentDispatcher.InvokeShutdown();
            }
        }

        #region Bindingを解消した後の方法でAnalyzeDataを行う際の取り回し
        static private Collection<double> offsetCollection = new Collection<double>();

        /// <summary>
        /// Assigns analyzed boxes to text fields by position: with fields [text A, image B, text
        /// C], box 0 goes to A and box 1 goes to C. The collection must hold at least as many boxes
        /// as the page has text fields, or the indexing throws ArgumentOutOfRangeException.
        /// </summary>
        public static void AnalyzeWPFDrawData(CDtVariablePage i_page, CDtVariableDataBase i_DataBase) {
            try {
                CDtDefines.Logger.LogFunctionStart("CDtDrawInfoMaker.AnalyzeWPFDrawData", null);
                if (i_page == null) {
                    throw new CDtArgumentException("i_page", "VRL", MethodInfo.GetCurrentMethod());
                }

                // i_DataBase is not checked here; it is passed on to build each field's XAML.
                Collection<RichTextBox> richTextBoxCollection = GetAnalyzedRichTextBoxCollection(i_page, i_DataBase);
                int textFieldCount = 0;
                foreach (CDtField field in i_page.GetFieldCollection()) {
                    CDtTextField textField = field as CDtTextField;
                    if (textField != null) {
                        textField.AnalyzedRichTextBox = richTextBoxCollection[textFieldCount++];
                    }
                    offsetCollection.Clear();
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtDrawInfoMaker.AnalyzeWPFDrawData", null, null);
            }
        }
        /// <summary>
        /// Each call creates its own analyzer, whose constructor opens a hidden window; Dispose
        /// closes that window once the boxes are collected.
        /// </summary>
        private static Collection<RichTextBox> GetAnalyzedRichTextBoxCollection(CDtVariablePage i_page, CDtVariableDataBase i_DataBase) {
            Collection<RichTextBox> richTextBoxCollection = null;
            CDtWPFDrawAnalyzer drawAnalyzer = new CDtWPFDrawAnalyzer();
            richTextBoxCollection = drawAnalyzer.GetAnalyzedRichTextBoxCollection(i_page, i_DataBase);
            drawAnalyzer.Dispose();
            return richTextBoxCollection;
        }
        #endregion

        private delegate void StartDataAnalyzeHandler();
    }
    /// <summary>
    /// This class is for analyzing text data to make DrawInfo.
    /// </summary>
    public class CDtWPFDrawAnalyzer {
        #region Public Method
        /// <summary>
        /// Analyze text.
        /// </summary>
        /// <param name="i_page">Defines the text fields and text data.</param>
        /// <param name="i_DataBase">Used for replacing variable method.</param>
        /// <returns>The text field that holds the text analysis result is returned.</returns>
        public Collection<RichTextBox> GetAnalyzedRichTextBoxCollection(CDtVariablePage i_page, CDtVariableDataBase i_DataBase) {
            try {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
                // Page and database are kept in fields because Analyze takes no parameters, which
                // lets it be queued on a dispatcher.
                m_VariablePage = i_page;
                m_DataBase = i_DataBase;
                // This method can be used multiple times.
                if (m_RichTextBoxCollection != null) {
                    // The previous collection is the same instance a caller received from the last
                    // call, so clearing it empties that caller's list too; copy a result before
                    // calling again.
                    m_RichTextBoxCollection.Clear();
                    m_RichTextBoxCollection = null;
                }
                // Check whether the caller thread is STA.
                ApartmentState state = Dispatcher.CurrentDispatcher.Thread.GetApartmentState();
                if (state == ApartmentState.STA) {
                    // This work is done if caller's thread is STA.
                    Analyze();
                }
                else {
                    // This work is done if caller's thread is MTA.
                    StartDataAnalyzeHandler analyzeHandler = new StartDataAnalyzeHandler(Analyze);
                    // Invoke runs Analyze synchronously on the application's UI thread and returns
                    // only after it finishes, so m_RichTextBoxCollection is ready below; this
                    // branch needs Application.Current to be non-null.
                    Application.Current.Dispatcher.Invoke(analyzeHandler);
                }
                return m_RichTextBoxCollection;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }

        public void SetAnalyzeResult(CDtVariablePage i_page, CDtVariableDataBase i_DataBase) {
            // Uses the same position-based assignment as AnalyzeWPFDrawData but is guarded by
            // count: text fields beyond the number of boxes keep whatever AnalyzedRichTextBox they
            // already had.
            Collection<RichTextBox> richTextBoxCollection = GetAnalyzedRichTextBoxCollection(i_page, i_DataBase);
            int textFieldCount = 0;
            if (i_page != null) {
                foreach (CDtField field in i_page.GetFieldCollection()) {
                    CDtTextField textField = field as CDtTextField;
                    if (textField != null && richTextBoxCollection.Count > textFieldCount) {
                        textField.AnalyzedRichTextBox = richTextBoxCollection[textFieldCount];
                        textFieldCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Close the background window.
        /// </summary>
        public void Dispose() {
            // CloseWindow is null-guarded, so calling Dispose more than once does nothing further.
            CloseWindow();
        }
        #endregion

        #region Constructor & Destructor
        public CDtWPFDrawAnalyzer() {
            try {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
                // The window exists from construction on, because Analyze attaches its layout to
                // it; WPF requires this to run on an STA thread.
                CreateWindow();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// The finalizer only writes log entries and does not close the window, so Dispose is what
        /// closes it.
        /// </summary>
        ~CDtWPFDrawAnalyzer() {
            try {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Create background window.
        /// </summary>
        private void CreateWindow() {
            // Closes any window left from an earlier creation before the reference is replaced.
            CloseWindow();
            m_backgroundWin = new Window();
            m_backgroundWin.WindowStyle = WindowStyle.None;
            // WPF accepts AllowsTransparency only together with WindowStyle.None, so that style is
            // set first, and both must be set before Show.
            m_backgroundWin.AllowsTransparency = true;
            m_backgroundWin.Background = Brushes.Transparent;
            m_backgroundWin.Opacity = 0;
            m_backgroundWin.WindowState = WindowState.Minimized;
            m_backgroundWin.ShowInTaskbar = false;
            m_backgroundWin.Opacity = 1;
            // Shown minimized and kept out of the taskbar, so its content takes part in real
            // layout passes without a taskbar entry.
            m_backgroundWin.Show();
        }

        /// <summary>
        /// Close background window.
        /// </summary>
        private void CloseWindow() {
            if (m_backgroundWin != null) {
                m_backgroundWin.Close();
                m_backgroundWin = null;
            }
        }
        #endregion

        #region Member Variables
        private Window m_backgroundWin;
        /// <summary>
        /// Holds one RichTextBox per text field, in field order; every Analyze run builds a new
        /// one.
        /// </summary>
        private Canvas m_Canvas;
        private Collection<RichTextBox> m_RichTextBoxCollection;
        private CDtVariablePage m_VariablePage;
        private CDtVariableDataBase m_DataBase;
        /// <summary>
        /// Parallel to the canvas children: index i in both refers to the same text field, which
        /// EditRichTextBoxCollection relies on to read the padding.
        /// </summary>
        private Collection<CDtTextField> m_TextFields; // margin情報を保持するため
        private delegate void StartDataAnalyzeHandler();
        #endregion

        /// <summary>
        /// Analyze text.
        /// </summary>
        private void Analyze() {
            try {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
                // The order matters: boxes are built, then attached to the window and laid out,
                // then collected from the canvas, and only then padded and laid out again.
                SetCanvas();
                delelopXaml();
                SetRichTextBoxCollection();
                EditRichTextBoxCollection(); // 画像ベース位置一致対応
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }

        private void SetCanvas() {
            try {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
                // A fresh canvas and field list are made on every run, so boxes from an earlier
                // page are never mixed in.
                m_Canvas = new Canvas();
                m_TextFields = new Collection<CDtTextField>();
                foreach (var field in m_VariablePage.GetFieldCollection()) {
                    CDtTextField textField = field as CDtTextField;
                    if (textField != null) {
                        m_TextFields.Add(textField);
                        // The field builds its XAML from the database passed in; the cast below
                        // throws InvalidCastException if the root element is not a RichTextBox.
                        string baseRTBXamlPreview = textField.GetStringRTBXamlPreview(m_DataBase);
                        using (StringReader reader = new StringReader(baseRTBXamlPreview)) {
                            using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(reader)) {  // 画像ベース位置一致対応
                                RichTextBox richTextBox = (RichTextBox)System.Windows.Markup.XamlReader.Load(xmlReader); // 画像ベース位置一致対応
                                // Width and height are cut to whole points before conversion, so
                                // 10.7 pt is treated as 10 pt.
                                richTextBox.Width = CIwUnitConverter.PtToDevPixel((int)field.FieldProperty.FieldPositionSetting.Width);
                                richTextBox.Height = CIwUnitConverter.PtToDevPixel((int)field.FieldProperty.FieldPositionSetting.Height);
                                // 縦方向位置一致対応（LineStackingStrategyはProject Makerのデフォルト測定に合わせる
                                richTextBox.Document.LineStackingStrategy = LineStackingStrategy.MaxHeight;
                                // Boxes enter the canvas in field order, matching the order of
                                // m_TextFields.
                                m_Canvas.Children.Add(richTextBox);
                            }
                        }
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }

        private void delelopXaml() {
            try {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
                //RichTextBoxを包括するためのGrid
                Grid grid = new Grid {
                    Children = {
                        m_Canvas
                    }
                };
                // Setting the content replaces any grid from an earlier run, and UpdateLayout
                // forces measure and arrange at once, so the boxes are laid out before they are
                // collected.
                m_backgroundWin.Content = grid;
                m_backgroundWin.UpdateLayout();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }

        private void SetRichTextBoxCollection() {
            try {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
                // Usually null here, because GetAnalyzedRichTextBoxCollection resets it before
                // each run.
                if (m_RichTextBoxCollection == null) {
                    m_RichTextBoxCollection = new Collection<RichTextBox>();
                }
                // Only RichTextBox children are taken, in canvas order, which is the text-field
                // order set by SetCanvas.
                foreach (var child in m_Canvas.Children) {
                    RichTextBox richTextBox = child as RichTextBox;
                    if (richTextBox != null) {
                        m_RichTextBoxCollection.Add(richTextBox);
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }
        /// <summary>
        /// Pairs box i with text field i and turns the field's padding into the FlowDocument's
        /// PagePadding; any box without a matching field is left out of the result.
        /// </summary>
        private void EditRichTextBoxCollection() {
            Collection<RichTextBox> resultCollection = new Collection<RichTextBox>();
            for (int i = 0; i < m_RichTextBoxCollection.Count; i++) {
                if (m_TextFields.Count > i) {
                    CDtTextField textField = m_TextFields[i];
                    RichTextBox richTextBox = m_RichTextBoxCollection[i];
                    CDtFieldPositionSetting setting = textField.FieldProperty.FieldPositionSetting;
                
                    // Each side is cut to whole points before conversion; for example, a left
                    // padding of 2.9 pt is converted as 2 pt.
                    double left = CIwUnitConverter.PtToDevPixel((int)setting.Padding.Left);
                    double top = CIwUnitConverter.PtToDevPixel((int)setting.Padding.Top);
                    double right = CIwUnitConverter.PtToDevPixel((int)setting.Padding.Right);
                    double bottom = CIwUnitConverter.PtToDevPixel((int)setting.Padding.Bottom);
                    richTextBox.Document.PagePadding = new System.Windows.Thickness(left, top, right, bottom);

                    // Lays the box out again so the new padding takes effect before the box is
                    // handed to callers.
                    richTextBox.UpdateLayout();
                    resultCollection.Add(richTextBox);
                }
            }
            // The result replaces the collection that SetRichTextBoxCollection filled; the next
            // call clears this new instance.
            m_RichTextBoxCollection = resultCollection;
        }
    }
}
