/*
 * Lets the user pick a printer from a supplied list and shows the type, location, comment and
 * status of the selected one. IndividualData carries the names at index 0, and when it has three
 * elements, an initial printer name and a DtPrinterSelectDialogType; FaxOnly swaps the title and
 * label text. On load it preselects the initial name, else the system default printer from a new
 * PrintDocument, else the first item. Each selection change runs viewPrinterInfo, which asks
 * CDtPrinterUtility for the printer's details and loads the status text from comdlg32.dll's string
 * table. OK stores the selection in PrinterName and sets DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// プリンタ選択ダイアログクラス
    /// </summary>
    public sealed partial class CDtPrinterSelectDialog : CDtDialogBase
    {
    
        #region field
        /// <summary>
        /// ログ出力インスタンス
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MOP");
        #endregion

        #region constructor
        /// <summary>
        /// プリンタ選択ダイアログ
        /// </summary>
        /// <param name="i_dialogData">ダイアログの表示初期情報</param>
        public CDtPrinterSelectDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // Merged before InitializeComponent so resource lookups during markup loading can
            // search the shared dictionary.
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
            InitializeComponent();
            // Null dialog data or data that is not an object[] leaves the list empty and
            // PrinterName null.
            object[] individualData = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
            if (individualData != null)
            {
                // If index 0 is not a list of strings the constructor stops here, leaving the
                // combo box empty.
                var printerNameList = individualData[0] as IList<String>;
                if (printerNameList == null)
                {
                    return;
                }
                foreach (string printerName in printerNameList)
                {
                    m_printerNameBox.Items.Add(printerName);
                }
                // Only a three-element array carries the initial name and dialog type; any other
                // length fills the list alone.
                if (individualData.Length == 3)
                {
                    // Non-string data gives null here, which later matches no item, so the load
                    // handler falls back to the default printer.
                    PrinterName = individualData[1] as string;
                    // This is an unboxing cast, so index 2 must hold a DtPrinterSelectDialogType
                    // or an InvalidCastException escapes the constructor.
                    DtPrinterSelectDialogType dialogType = (DtPrinterSelectDialogType)individualData[2];
                    if (dialogType == DtPrinterSelectDialogType.FaxOnly)
                    {
                        // TryFindResource returns null for a missing key, which would leave the
                        // title and label empty.
                        Title = TryFindResource("GL_BSR_0005_0011") as string;
                        m_printerNameLabel.Content = TryFindResource("GL_BSR_0005_0012") as string;
                    }
                }
            }
        }
        #endregion

        #region property
        /// <summary>
        /// プリンタ名
        /// </summary>
        public string PrinterName { get; private set; }
        #endregion

        #region event handler
        /// <summary>
        /// プリンタ選択ダイアログロードハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントパラメータ</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]


            private void printerSelectDialogLoadedHandler(object sender, RoutedEventArgs e)
            {
                // Only CDtOutputBarException is caught and logged; any other exception propagates
                // out of the handler.
                try
                {
                    m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                                               + "." + MethodInfo.GetCurrentMethod().Name);

                    // プリンタ名コンボボックスにフォーカスを設定
                    m_printerNameBox.Focus();

                    // With an empty list nothing is selected and the info fields stay as they are.
                    if (m_printerNameBox.Items.Count != 0)
                    {
                        //デフォルトプリンタ
                        string defaultPrinter = getPrintDocument().PrinterSettings.PrinterName;


                        // Preference order is the passed name, then the default printer, then
                        // index 0; e.g. items {A, B}, PrinterName C, default B selects B, and
                        // changing the selection raises SelectionChanged, which fills the info
                        // fields.
                        if (m_printerNameBox.Items.Contains(PrinterName))
                        {
                            m_printerNameBox.SelectedItem = PrinterName;
                        }
                        else if (m_printerNameBox.Items.Contains(defaultPrinter))
                        {
                            m_printerNameBox.SelectedItem = defaultPrinter;
                        }
                        else
                        {
                            //デフォルトプリンタないと見つからない場合は最初の物を選択状態にする

                            m_printerNameBox.SelectedIndex = 0;
                        }

                    }

                }
                catch (CDtOutputBarException ex)
                {
                    m_logger.LogErrorException(ex);
                }
                finally
                {
                    m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                                               + "." + MethodInfo.GetCurrentMethod().Name);
                }
            }

        /// <summary>
        /// プリンタ名の選択変更時ハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントパラメータ</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private void printerNameBoxSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            //プリンタ情報取得
            viewPrinterInfo();
        }

        /// <summary>
        /// OK押下ハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントパラメータ</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // With nothing selected this sets PrinterName to null.
            PrinterName = m_printerNameBox.SelectedItem as string;
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// キャンセル押下ハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントパラメータ</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // PrinterName keeps the value set in the constructor.
            DialogResult = false;
            Close();
        }
        #endregion

        #region private method
        /// <summary>
        /// 選択されたプリンタ情報表示処理
        /// </summary>
        private void viewPrinterInfo()
        {
            // Starts at zero so the finally block has a defined handle even on the early returns
            // before LoadLibrary.
            IntPtr hInst = IntPtr.Zero;
            try
            {
                //各情報の初期化
                m_typeValue.Text = "";
                // All four fields are emptied first, so every early return below leaves them blank
                // instead of showing the previous printer's details.
                m_whereValue.Text = "";
                m_commentValue.Text = "";
                m_statusValue.Text = "";

                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                                           + "." + MethodInfo.GetCurrentMethod().Name);

                //プリンタ情報取得
                String name = null;
                // Remains 0 unless the lookup returns four entries.
                int status = 0;
                name = m_printerNameBox.SelectedItem as String;

                //プリンタが指定されていない場合は何もしない
                if (name == null)
                {
                    return;
                }

                // Exactly four strings are expected: type, location, comment and a decimal status
                // code; any other count returns with the fields blank.
                var printerInfo = CDtPrinterUtility.GetPrinterInformation(name) as List<String>;
                if (printerInfo.Count == 4)
                {
                    m_typeValue.Text = printerInfo[0];
                    m_whereValue.Text = printerInfo[1];
                    m_commentValue.Text = printerInfo[2];
                    // A non-numeric or out-of-range code throws here and is caught below, leaving
                    // type, location and comment filled but status blank.
                    status = Int32.Parse(printerInfo[3],
                                        CultureInfo.CurrentCulture);
                }
                else
                {
                    return;
                }

                //プリンタの状態Codeを表示文字列に変換
                var stateId = CDtPrinterUtility.getPrinterStateId(status);
                // The status text comes from comdlg32.dll's string resources, using the id that
                // getPrinterStateId derives from the status code.
                hInst = NativeMethods.LoadLibrary("comdlg32.dll");
                if (hInst == IntPtr.Zero)
                {
                    return;
                }

                var sb = new StringBuilder(1024);
                // The checked conversion throws OverflowException if stateId is outside uint
                // range, which the catch below logs.
                var result = NativeMethods.LoadString(hInst, checked((uint)stateId), sb, sb.Capacity);
                // LoadString returns 0 when no string is found; this is only logged, and the empty
                // buffer then gives an empty status text.
                if (result == 0)
                {
                    m_logger.LogError("NativeMethods.LoadString result is {0}", result);
                }

                m_statusValue.Text = sb.ToString();
            }
            catch (ArgumentNullException ex)
            {
                m_logger.LogErrorException(ex);
            }
            catch (FormatException ex)
            {
                m_logger.LogErrorException(ex);
            }
            catch (OverflowException ex)
            {
                m_logger.LogErrorException(ex);
            }
            finally
            {
                // FreeLibrary returns nonzero on success, and only then is the handle reset.
                if (NativeMethods.FreeLibrary(hInst) != 0)
                {
                    hInst = IntPtr.Zero;
                }

                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                                          + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// プリントドキュメントを取得する
        /// </summary>
        private static PrintDocument getPrintDocument()
        {
            // A new PrintDocument's PrinterSettings name the system default printer, which the
            // load handler uses as its second choice.
            return new PrintDocument();
        }
        #endregion
    }
}
