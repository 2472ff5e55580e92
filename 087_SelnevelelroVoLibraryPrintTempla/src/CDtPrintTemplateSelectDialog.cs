/*
 * Shows a modal WPF window where the user picks one print template, a copy count, optionally a
 * printer, and optionally whether annotation text is printed. Callers set the public properties
 * and then call one of the three ShowDialog overloads. Each overload first runs
 * setDialogComponent, which fills the template list, shows or collapses the optional rows and sets
 * the copy limit. If that setup reports that no printer is available, the overload returns false
 * without showing the window. Clicking a template button copies the template, copy count, chosen
 * printer and check-box state into fields read back through properties, then closes with true. The
 * printer list is the installed printers minus those whose driver name is in EXCLUDE_DRIVERS, and
 * each copy limit comes from PrinterSettings.MaximumCopies.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.ComponentModel;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Library.PrintTemplateSelectDialog
{
    public partial class CDtPrintTemplateSelectDialog : Window
    {
        #region メンバ
        /// <summary>
        /// ユーザー用用語辞書のファイル名（アプリケーション用）。
        /// </summary>
        private const string GLOSSARY_FILENAME_GADGET = "gl_elrovo_gadget.xaml";
        /// <summary>
        /// メッセージ定義ファイル名（アプリケーション用）。
        /// </summary>
        private const string MESSAGE_FILENAME_GADGET = "ms_elrovo_gadget.xml";

        /// <summary>
        /// 印刷ドキュメント名
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// 印刷ファイル数
        /// </summary>
        public int FileItemCount { get; set; }

        /// <summary>
        /// プリンター選択可否
        /// </summary>
        private bool m_printerSelectable;

        /// <summary>
        /// プリンター選択可否を取得・設定する。
        /// </summary>
        public bool PrinterSelectable
        {
            // When true, the printer combo box is shown and a template click overwrites
            // PrinterName with the user's choice; when false, PrinterName is only read to size the
            // copy limit.
            get { return m_printerSelectable; }
            set { m_printerSelectable = value; }
        }

        /// <summary>
        /// 印刷指示書上に文字記載の有無チェックボックス表示可否
        /// </summary>
        private bool m_isShowPrintAnnotationCheck;

        /// <summary>
        /// 印刷指示書上に文字記載の有無チェックボックス表示可否を取得・設定する。
        /// </summary>
        public bool IsShowPrintAnnotationCheck
        {
            // When false, the check box is collapsed and the click handler leaves
            // EnabledPrintAnnotation as the caller set it.
            get { return m_isShowPrintAnnotationCheck; }
            set { m_isShowPrintAnnotationCheck = value; }
        }

        /// <summary>
        /// 記載ON/OFF
        /// </summary>
        private bool m_enabledPrintAnnotation = true;

        /// <summary>
        /// 記載ON/OFFを取得・設定する。
        /// </summary>
        public bool EnabledPrintAnnotation
        {
            // Defaults to true. When the check box is shown, it starts from this value, and after
            // a template click this holds the user's choice; when hidden, the caller's value is
            // kept.
            get { return m_enabledPrintAnnotation; }
            set { m_enabledPrintAnnotation = value; }
        }

        /// <summary>
        /// プリントテンプレートリスト
        /// </summary>
        private ReadOnlyCollection<CDtPrintTemplate> m_printerTemplateList;

        /// <summary>
        /// プリントテンプレートリストを取得・設定する。
        /// </summary>
        public ReadOnlyCollection<CDtPrintTemplate> PrintTemplateList
        {
            // Must be assigned before ShowDialog, because setDialogComponent enumerates it without
            // a null check; null entries in it are skipped rather than listed.
            get { return m_printerTemplateList; }
            set { m_printerTemplateList = value; }
        }

        /// <summary>
        /// プリンタ名
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// プリントテンプレート
        /// </summary>
        private CDtPrintTemplate m_selectedPrinterTemplate;

        /// <summary>
        /// プリントテンプレートを取得する。
        /// </summary>
        public CDtPrintTemplate SelectedPrinterTemplate { get { return m_selectedPrinterTemplate; } }

        /// <summary>
        /// 印刷部数
        /// </summary>
        private int m_copies;

        /// <summary>
        /// 印刷部数を取得する。
        /// </summary>
        public int Copies { get { return m_copies; } }

        /// <summary>
        /// 印刷部数の最大値（デフォルト値）。
        /// </summary>
        private const int DEFAULT_MAX_COPIES = 1;

        /// <summary>
        /// 機能コンポーネント名（印刷テンプレート選択ダイアログ用）。
        /// </summary>
        private const string s_moduleId = "PSD";

        /// <summary>
        /// ログ出力クラス
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);
        #endregion

        #region コンストラクタ・デストラクタ
        /// <summary>
        /// 初期設定を行う。
        /// </summary>
        public CDtPrintTemplateSelectDialog()
        {
            try
            {
                // Entry and exit are logged around every method here; the finally blocks make sure
                // the exit line is written even when a step throws.
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //  メッセージ、用語辞書を準備する
                string gadgetName = Application.Current.TryFindResource("GL_GDT_GADGET_APPNAME") as string;
                // The glossary dictionary is merged in only when the app-name key cannot be found,
                // so it is not added again while that key resolves. FindResource throws if the key
                // is still missing, and that exception is an InvalidOperationException subtype
                // caught below.
                if (gadgetName == null)
                {
                    CDtGlossaryHelper.AddGlossaryResource(
                     Application.Current.Resources.MergedDictionaries, GLOSSARY_FILENAME_GADGET);
                    gadgetName = Application.Current.FindResource("GL_GDT_GADGET_APPNAME") as string;
                }
                CDtMessageBoxHelper.LoadXml(MESSAGE_FILENAME_GADGET, gadgetName);

                // 初期ロード処理
                this.InitializeComponent();

                //  ラベル「印刷部数」のターゲットをスピンボックスのテキストボックスに設定する
                labelCopies.Target = this.spinBoxPrintTemplate.textBoxValue;

                //  印刷部数の初期値、最小値を設定する
                this.spinBoxPrintTemplate.InputValue = this.spinBoxPrintTemplate.MinValue = 1;
            }
            catch (InvalidOperationException ex)
            {
                // Only logged; the steps after the throwing one are skipped and the constructor
                // still returns normally.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// ダイアログを表示する。
        /// </summary>
        /// <returns>ダイアログが閉じられたときにユーザーがテンプレートのどれかを押下したかと、したテンプレート、ユーザー指定の印刷部数を設定する。</returns>
        /// <remarks>印刷テンプレートのどれかが押下されると、ウィンドウを閉じる。</remarks>
        public new bool? ShowDialog()
        {
            // These overloads are declared with new, so they run only when called through this
            // class's type; a call through a Window reference reaches the base ShowDialog and
            // skips setDialogComponent.
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Setup fills the list and fixes the copy limit before the window appears; a false
                // Result means the window must not be shown.
                CDtPrintTemplateSelectDialogResult result = this.setDialogComponent();
                if (false == result.Result)
                {
                    // Only the NoPrinter kind gets a message box, and in this overload it has no
                    // owner window.
                    if (result.ErrorKinds == DtPrintTemplateSelectDialogErrorKinds.NoPrinter)
                    {
                        CDtPrintTemplateSelectDialog.showMessageBox(null, "MG_GDT_0035", new string[] { "PSD00001" });
                    }
                    // The window is closed without being shown, and false is returned directly
                    // instead of reading DialogResult.
                    this.Close();
                    return false;
                }

                // Blocks until the window closes; its own return value is ignored and DialogResult
                // is read instead, which the template click handler sets to true.
                base.ShowDialog();

                return this.DialogResult;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ダイアログを表示する。
        /// </summary>
        /// <param name="i_ownerWindow">テンプレート選択ウィンドウのオーナーウィンドウ。</param>
        /// <returns>ダイアログが閉じられたときにユーザーがテンプレートのどれかを押下したかと、したテンプレート、ユーザー指定の印刷部数を設定する。</returns>
        /// <remarks>印刷テンプレートのどれかが押下されると、ウィンドウを閉じる。</remarks>
        public new bool? ShowDialog(Window i_ownerWindow)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtPrintTemplateSelectDialogResult result = this.setDialogComponent();
                if (false == result.Result)
                {
                    if (result.ErrorKinds == DtPrintTemplateSelectDialogErrorKinds.NoPrinter)
                    {
                        CDtPrintTemplateSelectDialog.showMessageBox(i_ownerWindow, "MG_GDT_0035", new string[] { "PSD00001" });    
                    }
                    this.Close();
                    return false;
                }

                // The owner is assigned only after setup succeeds; on failure only the message box
                // is tied to the owner.
                this.Owner = i_ownerWindow;
                base.ShowDialog();
                return this.DialogResult;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// ダイアログを表示する。
        /// </summary>
        /// <param name="i_ownerWindowHandle">テンプレート選択ウィンドウのオーナーウィンドウハンドル。</param>
        /// <returns>ダイアログが閉じられたときにユーザーがテンプレートのどれかを押下したかと、したテンプレート、ユーザー指定の印刷部数を設定する。</returns>
        /// <remarks>印刷テンプレートのどれかが押下されると、ウィンドウを閉じる。</remarks>
        public new bool? ShowDialog(IntPtr i_ownerWindowHandle)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtPrintTemplateSelectDialogResult result = this.setDialogComponent();
                if (false == result.Result)
                {
                    if (result.ErrorKinds == DtPrintTemplateSelectDialogErrorKinds.NoPrinter)
                    {
                        CDtPrintTemplateSelectDialog.showMessageBox(i_ownerWindowHandle, "MG_GDT_0035", new string[] { "PSD00001" });
                    }
                    this.Close();
                    return false;
                }

                // A zero handle means no owner, and the dialog is then shown without one.
                if (i_ownerWindowHandle != IntPtr.Zero)
                {
                    WindowInteropHelper wih = new WindowInteropHelper(this);
                    try
                    {
                        // WindowInteropHelper ties this WPF window to a native owner window by
                        // handle; an OverflowException here is logged and the dialog is still
                        // shown, without that owner.
                        wih.Owner = i_ownerWindowHandle;
                    }
                    catch (OverflowException ex)
                    {
                        s_logger.LogErrorException(ex);
                    }
                }

                base.ShowDialog();

                return this.DialogResult;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// ダイアログコンポーネントをセットする。
        /// </summary>
        /// <returns>ウィンドウの表示結果</returns>
        private CDtPrintTemplateSelectDialogResult setDialogComponent()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // ウィンドウ表示結果保持
                CDtPrintTemplateSelectDialogResult result = new CDtPrintTemplateSelectDialogResult();

                // Each non-null template is added as an item object, in the order of the list.
                foreach (CDtPrintTemplate template in m_printerTemplateList)
                {
                    if (template != null)
                    {
                        listBoxTemplete.Items.Add(template);
                    }
                }

                //  印刷ドキュメント名が空きでなければ表示
                if (!string.IsNullOrEmpty(this.DocumentName))
                {
                    // The label and the text are shown or collapsed together, so a null or empty
                    // name leaves no empty row.
                    this.labelDocumentName.Visibility = Visibility.Visible;
                    this.textFileName.Visibility = Visibility.Visible;
                    this.textFileName.Text = this.DocumentName;
                }
                else
                {
                    this.labelDocumentName.Visibility = Visibility.Collapsed;
                    this.textFileName.Visibility = Visibility.Collapsed;
                }

                //  印刷ファイル数が1以上なら表示
                if (this.FileItemCount > 0)
                {
                    this.labelFileItems.Visibility = Visibility.Visible;
                    this.textFileItems.Visibility = Visibility.Visible;
                    // A count of 0 or below collapses the row; for example, 3 is shown as "3",
                    // formatted with the current culture.
                    this.textFileItems.Text = this.FileItemCount.ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    this.labelFileItems.Visibility = Visibility.Collapsed;
                    this.textFileItems.Visibility = Visibility.Collapsed;
                }

                //  プリンター名指定あり
                if (m_printerSelectable)
                {
                    // Set to true when the default-printer fallback is needed, that is, when
                    // PrinterName is empty or is not among the listed printers.
                    bool isSpecifiedPrinter = false;
                    this.labelPrinterSelect.Visibility = Visibility.Visible;
                    this.comboBoxPrinterSelect.Visibility = Visibility.Visible;

                    // プリンタ名コンボボックスにセットする
                    ObservableCollection<string> installedPrinter = CDtPrintTemplateSelectDialog.getInstalledPrinter();
                    // With no usable printer, setup stops here with NoPrinter and the annotation
                    // check box is left as it was. Printers whose driver is excluded do not count,
                    // so a machine that has only such printers also ends here.
                    if (installedPrinter.Count == 0)
                    {
                        s_logger.LogComment(65535u, "installedPrinter.Count == 0");
                        result.Result = false;
                        result.ErrorKinds = DtPrintTemplateSelectDialogErrorKinds.NoPrinter;
                        return result;
                    }
                    this.comboBoxPrinterSelect.ItemsSource = installedPrinter;

                    if (!string.IsNullOrEmpty(this.PrinterName))
                    {
                        //  引数で渡された、印刷するプリンタがインストール済みの時はそのプリンタを選択する
                        bool isInstalled = false;
                        // The match is an exact, case-sensitive comparison with the listed name,
                        // unlike the driver check, which ignores case.
                        foreach (string p in installedPrinter)
                        {
                            if (p.Equals(this.PrinterName))
                            {
                                isInstalled = true;
                                break;
                            }
                        }
                        if (isInstalled)
                        {
                            this.comboBoxPrinterSelect.SelectedValue = this.PrinterName;
                            // MaxValue follows the chosen printer, while MinValue stays at 1 from
                            // the constructor.
                            this.spinBoxPrintTemplate.MaxValue = getMaxCopies(this.PrinterName);
                        }
                        else
                        {
                            isSpecifiedPrinter = true;
                        }
                    }
                    else
                    {
                        isSpecifiedPrinter = true;
                    }
                    // Fallback order: the system default printer if it is in the list, otherwise
                    // the first listed printer. For example, with A and B listed and a default C
                    // whose driver is excluded, C is not in the list, so A is selected.
                    if (isSpecifiedPrinter)
                    {
                        //  デフォルトプリンターを取得し、取得できたらそのプリンターを選択しておく
                        string defaultPrinter = CDtPrintTemplateSelectDialog.getDefaultPrinter();
                        if (!string.IsNullOrEmpty(defaultPrinter))
                        {
                            bool isInstalled = false;
                            foreach (string p in installedPrinter)
                            {
                                if (p.Equals(defaultPrinter))
                                {
                                    isInstalled = true;
                                    break;
                                }
                            }
                            if (isInstalled)
                            {
                                this.comboBoxPrinterSelect.SelectedValue = defaultPrinter;
                                this.spinBoxPrintTemplate.MaxValue = getMaxCopies(defaultPrinter);
                            }
                            else
                            {
                                // Index 0 is present because an empty list has already returned
                                // NoPrinter.
                                string printerToUse = installedPrinter[0];
                                this.comboBoxPrinterSelect.SelectedValue = printerToUse;
                                this.spinBoxPrintTemplate.MaxValue = getMaxCopies(printerToUse);
                            }
                        }
                        else
                        {
                            string printerToUse = installedPrinter[0];
                            this.comboBoxPrinterSelect.SelectedValue = printerToUse;
                            this.spinBoxPrintTemplate.MaxValue = getMaxCopies(printerToUse);
                        }
                    }
                }
                else
                {
                    // With printer selection hidden, the caller's PrinterName alone decides the
                    // copy limit, and getMaxCopies gives 1 if PrinterSettings rejects that name.
                    this.labelPrinterSelect.Visibility = Visibility.Collapsed;
                    this.comboBoxPrinterSelect.Visibility = Visibility.Collapsed;
                    this.spinBoxPrintTemplate.MaxValue = getMaxCopies(this.PrinterName);
                }

                //  印刷指示書上に文字記載の有無チェックの表示
                if (this.m_isShowPrintAnnotationCheck)
                {
                    // The check box starts from the caller's EnabledPrintAnnotation value.
                    this.checkBoxEnablePrintAnnotation.IsChecked = this.m_enabledPrintAnnotation;
                    checkBoxEnablePrintAnnotation.Visibility = Visibility.Visible;
                }
                else
                {
                    checkBoxEnablePrintAnnotation.Visibility = Visibility.Collapsed;
                }

                // On this path Result keeps its initial value of true.
                return result;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Win32API GetDefaultPrinter() のラッパメソッド
        /// </summary>
        /// <returns>デフォルトプリンタ名。取得できなかった時は空文字列</returns>
        [SecurityCritical()]
        private static string getDefaultPrinter()
        {
            // The buffer is created before the try so the finally block can log it. Its
            // 256-character capacity is passed in and out as the size, and a longer default name
            // makes the call fail, which yields an empty string.
            StringBuilder defaultPrinterName = new StringBuilder(256);
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                int bufferSize = defaultPrinterName.Capacity;
                if (!NativeMethods.GetDefaultPrinter(defaultPrinterName, ref bufferSize))
                {
                    // Failure, including the case where no default printer is set, is logged as a
                    // warning and turned into an empty string, which setDialogComponent treats as
                    // having no default.
                    s_logger.LogWarning("NativeMethods.GetDefaultPrinter is failed.code = {0}", Marshal.GetLastWin32Error());
                    return string.Empty;
                }
                return defaultPrinterName.ToString();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "default Printer={0}", defaultPrinterName);
            }
        }

        /// <summary>
        /// インストールされているプリンター名の一覧を作成する
        /// </summary>
        /// <returns>インストールされているプリンター名一覧</returns>
        private static ObservableCollection<string> getInstalledPrinter()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                ObservableCollection<string> printer = new ObservableCollection<string>();
                try
                {
                    // Each installed printer name is kept unless its driver name matches an
                    // EXCLUDE_DRIVERS entry, ignoring case. A printer whose driver name comes back
                    // null or empty is kept.
                    foreach (string printerName in PrinterSettings.InstalledPrinters)
                    {
                        bool isExclude = false;
                        string driverName = CDtPrintTemplateSelectDialog.getDriverName(printerName);
                        if (!string.IsNullOrEmpty(driverName))
                        {
                            foreach (string driver in EXCLUDE_DRIVERS)
                            {
                                if (driverName.Equals(driver, StringComparison.OrdinalIgnoreCase))
                                {
                                    isExclude = true;
                                    break;
                                }
                            }
                        }
                        if (!isExclude)
                        {
                            printer.Add(printerName);
                        }
                    }
                }
                catch (Win32Exception ex)
                {
                    // A Win32Exception during enumeration is logged, and the printers gathered so
                    // far are returned; if there are none, setup reports NoPrinter.
                    s_logger.LogErrorException(ex);
                }

                return printer;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プリンタドライバ名を返す
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>プリンタドライバ名</returns>
        private static string getDriverName(string i_printerName)
        {
            string requirement = null;
            IntPtr printer = IntPtr.Zero;
            IntPtr pMemory = IntPtr.Zero;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);

                // Opens the printer with default settings; on failure or a zero handle the method
                // returns null, so the caller keeps that printer in the list.
                if (!NativeMethods.OpenPrinter(i_printerName, out printer, IntPtr.Zero) || printer == IntPtr.Zero)
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    s_logger.LogError("OpenPrinter failed (Code={0})", errorCode);
                    return requirement;
                }

                uint needed = 0;
                // This first GetPrinter call passes a null buffer and size 0, only to learn in
                // needed the size of the level-2 information block. Its return value is ignored
                // because a call with no buffer is expected to fail.
                NativeMethods.GetPrinter(printer, 2, IntPtr.Zero, 0, out needed);
                if (needed == 0)
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    s_logger.LogError("GetPrinter failed (Code={0})", errorCode);
                    return requirement;
                }

                // Allocates twice the reported size. Checked arithmetic turns an oversized value
                // into an OverflowException, which is not caught here, although the finally block
                // still cleans up. For example, needed = 1200 gives a 2400-byte buffer.
                int bytesNeeded = checked(Convert.ToInt32(needed) * 2);   //  必要となるメモリ容量を算出(2倍する)
                pMemory = Marshal.AllocHGlobal(bytesNeeded);    //  大きさ「bytesNeeded」のアンマネージドメモリを確保
                // The second call fills the buffer; a false return or a zero needed value is
                // treated as failure and yields null.
                if (!NativeMethods.GetPrinter(printer, 2, pMemory, checked((uint)bytesNeeded), out needed) || needed == 0)
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    s_logger.LogError("GetPrinter failed (Code={0})", errorCode);
                    return requirement;
                }
                // The buffer is read as a DT_PRINTER_INFO_2 structure, and only its driver name is
                // kept, already copied into a managed string before the buffer is freed.
                var settings = (Selnevel.elroVo.Browser.Common.DT_PRINTER_INFO_2)Marshal.PtrToStructure(pMemory, typeof(Selnevel.elroVo.Browser.Common.DT_PRINTER_INFO_2));
                requirement = settings.pDriverName;
            }
            finally
            {
                // This runs on every exit, including the early returns: the unmanaged buffer is
                // freed and the printer handle closed only if each was obtained.
                if (pMemory != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pMemory);
                }
                if (printer != IntPtr.Zero)
                {
                    NativeMethods.ClosePrinter(printer);
                    printer = IntPtr.Zero;
                }
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "driverName=[{0}]", requirement);
            }

            return requirement;
        }

        /// <summary>
        /// ドライバがサポートしている印刷部数の最大値を返す。
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>プリンタドライバがサポートする印刷部数の最大値。失敗した時はデフォルト値 = 1</returns> 
        private static int getMaxCopies(string i_printerName)
        {
            // Starts at DEFAULT_MAX_COPIES, which is 1, so a printer that cannot be queried limits
            // the spin box to a single copy.
            int maxCopies = CDtPrintTemplateSelectDialog.DEFAULT_MAX_COPIES;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);

                PrinterSettings settings = new PrinterSettings();
                settings.PrinterName = i_printerName;
                // MaximumCopies is read for the named printer. An InvalidPrinterException is
                // logged and the default is returned; other exception types are not caught here.
                maxCopies = settings.MaximumCopies;
            }
            catch (InvalidPrinterException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "maxCopies=[{0}]", maxCopies.ToString(CultureInfo.InvariantCulture));
            }

            return maxCopies;
        }

        /// <summary>
        /// メッセージボックスを表示する。
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウィンドウ。</param>
        /// <param name="i_messageId">メッセージボックスIDを取得する。</param>
        /// <param name="i_args">プレースホルダを置換する文字列の配列を取得する。</param>
        /// <returns>OKまたははいが押下された時はtrue。</returns>
        private static bool showMessageBox(Window i_ownerWindow, string i_messageId, string[] i_args)
        {
            bool result = false;
            try
            {
                // Looks up the message by id with the placeholder arguments, logs its text and
                // image name, and shows it. Only OK or Yes yields true, and a
                // CDtMessageBoxHelperException is logged and yields false; the ShowDialog callers
                // ignore the result.
                CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(i_messageId, i_args);
                s_logger.LogComment(65535u, "MessageBoxMessage=[{0}]({1})", messageData.Message, messageData.ImageName);
                CDtMessageBoxResultData messageResult = CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, messageData);
                if (messageResult.MessageResult == DtMessageResult.OK || messageResult.MessageResult == DtMessageResult.Yes)
                {
                    result = true;
                }
            }
            catch (CDtMessageBoxHelperException ex)
            {
                s_logger.LogErrorException(ex);
            }
            return result;
        }

        /// <summary>
        /// メッセージボックスを表示する。
        /// </summary>
        /// <param name="i_ownerWindowHandle">オーナーウィンドウハンドル。</param>
        /// <param name="i_messageId">メッセージボックスIDを取得する。</param>
        /// <param name="i_args">プレースホルダを置換する文字列の配列を取得する。</param>
        /// <returns>OKまたははいが押下された時はtrue。</returns>
        private static bool showMessageBox(IntPtr i_ownerWindowHandle, string i_messageId, string[] i_args)
        {
            bool result = false;
            try
            {
                // Same steps as the Window overload, except that the owner is passed as a native
                // handle, which may be IntPtr.Zero.
                CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(i_messageId, i_args);
                s_logger.LogComment(65535u, "MessageBoxMessage=[{0}]({1})", messageData.Message, messageData.ImageName);
                CDtMessageBoxResultData messageResult = CDtMessageBoxHelper.ShowMessageBox(i_ownerWindowHandle, messageData);
                if (messageResult.MessageResult == DtMessageResult.OK || messageResult.MessageResult == DtMessageResult.Yes)
                {
                    result = true;
                }
            }
            catch (CDtMessageBoxHelperException ex)
            {
                s_logger.LogErrorException(ex);
            }
            return result;
        }
        #endregion

        #region メッセージハンドラー
        /// <summary>
        /// テンプレートボタン押下時に選択内容を保持してウィンドウを閉じる。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void templateItemButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Only a Button sender selects a template; any other sender just returns focus to the
            // template list and leaves the window open.
            Button button = sender as Button;
            if (button != null)
            {
                //  選択されたテンプレート情報をメンバに退避
                CDtPrintTemplate template = button.DataContext as CDtPrintTemplate;

                //  テンプレート選択
                m_selectedPrinterTemplate = template;

                //  部数を取得
                m_copies = spinBoxPrintTemplate.InputValue;

                // The combo box selection replaces PrinterName only when the combo box was shown;
                // SelectedValue as string gives null when nothing is selected.
                if (this.PrinterSelectable)
                {
                    //  プリンタ名を取得
                    this.PrinterName = this.comboBoxPrinterSelect.SelectedValue as string;
                }
                // The check box state is copied only while it is visible, so a hidden check box
                // leaves the caller's value unchanged.
                if (this.m_isShowPrintAnnotationCheck)
                {
                    //  印刷指示書に文字記載有ON/OFFを設定
                    this.m_enabledPrintAnnotation = this.checkBoxEnablePrintAnnotation.IsChecked.Value;
                    
                }

                {
                    string templateName = null;
                    // The template's file name is fetched only for the log line; the null check
                    // covers a DataContext that was not a CDtPrintTemplate.
                    if (this.SelectedPrinterTemplate != null)
                    {
                        templateName = this.SelectedPrinterTemplate.GetFileName();
                    }
                    s_logger.LogComment(65535u, "SelectedPrinterTemplate=[{0}], Copies=[{1}], Priner=[{2}], EnabledPrintAnnotation=[{3}]", templateName, m_copies.ToString(CultureInfo.InvariantCulture), this.PrinterName, m_enabledPrintAnnotation.ToString(CultureInfo.InvariantCulture));
                }

                // All selection fields are filled before this line because the caller reads them
                // after ShowDialog returns true.
                DialogResult = true;

                // ウィンドウを閉じる
                Close();
            }
            else
            {
                listBoxTemplete.Focus();
            }

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// プリンター名用コンボボックスに選ばれてるものが変化した時に呼ばれるハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectionChangedEventHandler(object sender, SelectionChangedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            ComboBox combobox = sender as ComboBox;
            if (combobox != null)
            {
                string printerName = combobox.SelectedValue as string;
                // An empty selection is ignored. If the new printer supports fewer copies, the
                // current count is lowered before MaxValue is set; for example, with 5 copies
                // entered and a printer maximum of 1, the count becomes 1 and the limit becomes 1.
                if (!string.IsNullOrEmpty(printerName))
                {
                    int maxCopies = getMaxCopies(printerName);
                    if (this.spinBoxPrintTemplate.InputValue > maxCopies)
                    {
                        this.spinBoxPrintTemplate.InputValue = maxCopies;
                    }
                    s_logger.LogComment(65535u, "maxCopies=[{0}]", maxCopies.ToString(CultureInfo.InvariantCulture));
                    this.spinBoxPrintTemplate.MaxValue = maxCopies;
                }
            }
            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        /// <summary>
        /// 除外ドライバ名一覧
        /// </summary>
        private static readonly string[] EXCLUDE_DRIVERS =
        {
            "Selnevel imageWARE Document Writer",
            "Selnevel iW Document Writer",
            "Selnevel Output Manager Driver",
            "Selnevel PM Driver",
            "Selnevel DM Driver",
            "Selnevel Printing Order Writer",
            "Selnevel imageWARE Image Driver",
            "Selnevel iW Image Driver",
            "Selnevel iCPS Writer",
            "Selnevel Form Manager PDF Writer",
            "Selnevel Desktop Document Writer",
            "Selnevel iW Document Writer II",
            "Selnevel FM PDF Writer II"
        };

    }

    //ウィンドウを実行した際の結果フラグ
    internal class CDtPrintTemplateSelectDialogResult
    {
        /// <summary>
        /// 結果フラグ
        /// </summary>
        private bool m_result = true;
        /// <summary>
        /// Result starts as true, so setDialogComponent only assigns it, together with ErrorKinds,
        /// on failure.
        /// </summary>
        public bool Result
        {
            get { return m_result; }
            set { m_result = value; }
        }

        /// <summary>
        /// 印刷テンプレート選択ダイアログのエラー区分
        /// </summary>
        /// <value>印刷テンプレート選択ダイアログのエラー区分。</value>
        public DtPrintTemplateSelectDialogErrorKinds ErrorKinds
        {
            // Read only when Result is false; on success it keeps the enum's default value.
            get;
            set;
        }
    }
}
