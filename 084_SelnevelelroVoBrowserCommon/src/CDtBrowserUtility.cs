/*
 * Static helpers shared by the browser UI and the processes it works with. They cover dialog
 * ownership and placement through WPF and raw Win32 window styles, and building drag-and-drop data
 * objects under one "BrowserDataFormat" key. They also load a type dictionary from XML, probe the
 * registry, look up named mutexes and an IPC endpoint, and offer keyboard and dispatcher
 * utilities. The IPC and mutex names are built lazily through GetTerminalExclusiveName and cached
 * in static fields, so later calls in the process reuse the same per-terminal name. That static
 * state and a shared NumberFormatInfo are not guarded by locks. Several methods route a null
 * argument through ValidateArgument, which only logs it and returns the default value rather than
 * substituting one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.PageSize;
using Selnevel.iW.Common.Library.Terminal;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.UtilityInfo;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Utility;
using Microsoft.Win32;
using CDtTerminalManager = Selnevel.iW.Common.Library.Terminal.CDtTerminalManager;
 
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Browser共通ユーティリティクラス
    /// </summary>
    public static class CDtBrowserUtility
    {
        #region 定数
        /// <summary>
        /// UNIFLOW連携パス：TOP
        /// </summary>
        private const string BROWSER_UNIFLOW_REGISTRY_KEY_TOP = @"SOFTWARE\Selnevel\elroVo";

        /// <summary>
        /// UNIFLOW連携パス：BOTTOM
        /// </summary>
        private const string BROWSER_UNIFLOW_REGISTRY_KEY_BOTTOM = "Browser";

        /// <summary>
        /// UNIFLOW連携項目名
        /// </summary>
        private const string BROWSER_UNIFLOW_REGISTRY_NAME = "EnableuniFlow";

        /// <summary>
        /// UNIFLOW連携判定値
        /// </summary>
        private const int UNIFLOW_ENABLE = 1;

        /// <summary>
        /// 未読状態プロパティ名称
        /// </summary>
        public const string UNREAD_STATUS_PROPERTY_NAME = "Selnevel.elroVo.UnreadStatus";

        /// <summary>
        /// 未読状態プロパティバインドパス
        /// </summary>
        public const string UNREAD_STATUS_BINDING_PATH = "UnreadStatusImageSource";


        /// <summary>
        /// 自動実行ステータスプロパティ名称
        /// </summary>
        public const string AUTO_EXECUTION_STATUS_PROPERTY_NAME = "Selnevel.elroVo.AutoExecutionStatus";

        /// <summary>
        /// 自動実行ステータスプロパティ。
        /// </summary>
        public const string AUTO_EXECUTION_STATUS_BINDING_PATH = "AutoExecutionStatusIconImageSource";

        /// <summary>
        /// 拡張子プロパティ名称
        /// </summary>
        public const string ITEM_PROPERTY_EXTENSION = "Selnevel.elroVo.Extension";

        /// <summary>
        /// CategoryDocumentIconプロパティ名称
        /// </summary>
        public const string CATEGORY_DOCUMENT_ICON_PROPERTY_NAME = "Selnevel.elroVo.CategoryDocumentIcon";

        /// <summary>
        /// Cached number format built on the first call to GetNumberFormatInfo. It is shared and
        /// writable, so a change made by any caller is seen by every later caller.
        /// </summary>
        private static NumberFormatInfo s_numberFormatInfo;


        #region 隠れウインドウで プレビュー 画像処理するときのオプション

        // Get/SetWindowsLong
        private const int GWL_STYLE = -16;

        // ウィンドウ スタイル
        private const uint WS_MAXIMIZE = 0x1000000;   // 最大化されたウィンドウを作成します。

        #endregion 隠れウインドウで プレビュー 画像処理するときのオプション

        #endregion

        #region 設定ダイアログ共通処理

        /// <summary>
        /// ブラウザ画面ポップアップ時の共通プロパティを設定します。
        /// </summary>
        /// <param name="io_targetWindow">
        /// io_targetWindow
        /// </param>
        /// <param name="i_owner">
        /// i_owner
        /// </param>
        public static void SetBrowserDialogCommonProperty(Window io_targetWindow, Window i_owner)
        {
            // The finally block writes the end-of-function log even when the early return for a
            // null window is taken.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                   null);

                // A null target is a no-op, and i_owner is then ignored entirely.
                if (io_targetWindow == null)
                {
                    return;
                }

                // タスクバーに表示しない
                io_targetWindow.ShowInTaskbar = false;

                // An owner is assigned only when it is non-null and currently visible, and
                // CenterOwner then centers against it. Otherwise any owner set earlier is cleared
                // and the dialog centers on the screen. Example: a hidden main window passed as
                // i_owner leaves the dialog unowned and screen-centered.
                if (i_owner != null && i_owner.IsVisible)
                {
                    // オーナー指定
                    io_targetWindow.Owner = i_owner;
                    io_targetWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                else
                {
                    // オーナーなしの場合は画面中央を指定
                    io_targetWindow.Owner = null;
                    io_targetWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                 null);
            }
        }

        /// <summary>
        /// Resizableを使用する場合にリサイズ後の最小幅を確定する処理
        /// </summary>
        /// <param name="i_dialogWindow">ダイアログウィンドウ</param>
        public static void SetResizableDialogMinimumWidth(Window i_dialogWindow)
        {
            if (i_dialogWindow != null)
            {
                // Switching SizeToContent to Manual stops WPF from resizing the window to its
                // content again after the user drags it, and MinWidth is pinned to the current
                // width. ActualWidth is 0 until layout has run, so a useful minimum is only set
                // once the window has been measured and shown.
                i_dialogWindow.SizeToContent = SizeToContent.Manual;
                i_dialogWindow.MinWidth = i_dialogWindow.ActualWidth;
            }
        }

        /// <summary>
        /// 最小化ボタンと最大化ボタンを非表示にする処理
        /// </summary>
        /// <param name="i_dialogWindow">ダイアログウィンドウ</param>
        public static void DisableMinimizeButton(Window i_dialogWindow)
        {
            if (i_dialogWindow != null)
            {
                // WindowInteropHelper.Handle is IntPtr.Zero until the window's Win32 handle
                // exists, so this must run after that point, for example from SourceInitialized or
                // later. The style bits are read, the two box bits masked off, and the result
                // written back.
                IntPtr hwnd = (new WindowInteropHelper(i_dialogWindow)).Handle;
                long wndStyle = NativeMethods.GetWindowLong(hwnd, GWL_STYLE);
                // WS_MINIMIZEBOX (0x20000) と WS_MAXIMIZEBOX (0x10000) を外す
                if (NativeMethods.SetWindowLong(hwnd, GWL_STYLE, (int)(wndStyle & ~0x20000L & ~0x10000L)) == 0)
                {
                    // SetWindowLong also returns 0 when the previous style value was 0, so a 0
                    // here is only logged and not treated as an error.
                    CDtDefines.Logger.LogComment((uint)LogLevel.COMMENT_1,
                                                 "The return value of SetWindowLong is 0.");
                }
            }
        }

        #region ダイアログ表示メソッド群

        /// <summary>
        /// 任意のウィンドウをオーナーに持つモーダル表示ダイアログのオープン
        /// </summary>
        /// <param name="io_browserDialog">ブラウザダイアログ</param>
        /// <param name="i_ownerWindowHandle">オーナウィンドウのハンドル</param>
        /// <returns>ダイアログ結果</returns>
        public static DtBrowserDialogResult ShowBrowserDialogForOfficeToolBar(IDtBrowserDialog io_browserDialog, long i_ownerWindowHandle)
        {
            // ValidateArgument only logs the null and returns null. It does not substitute a
            // dialog, so the null value flows on into the calls below.
            if (io_browserDialog == null)
            {
                io_browserDialog = ValidateArgument<IDtBrowserDialog>(io_browserDialog, "io_browserDialog");
            }

            // Tells the dialog whether a native owner was attached. It stays false when no handle
            // is given, when the dialog is not a WPF Window, or when the handle conversion fails.
            bool setWindowHandle = false;

            Window theWindow = io_browserDialog as Window;
            // A handle of 0 means no owner. Only WPF windows can get a native owner through
            // WindowInteropHelper, so other IDtBrowserDialog implementations are shown without
            // one.
            if (i_ownerWindowHandle != 0 && theWindow != null)
            {
                WindowInteropHelper windowInteropHelper = new WindowInteropHelper(theWindow);
                try
                {
                    // new IntPtr(long) throws OverflowException in a 32-bit process when the value
                    // does not fit in 32 bits. That case is logged below, and the dialog is shown
                    // without an owner.
                    windowInteropHelper.Owner = new IntPtr(i_ownerWindowHandle);
                    setWindowHandle = true;

                    // 座標補正
                    if (!CanStartupLocationCenterOwner(windowInteropHelper.Owner))
                    {
                        // A maximized owner, or one whose style cannot be read, is not used as a
                        // centering reference, so the dialog falls back to the screen center.
                        // Otherwise the dialog keeps whatever startup location it already had.
                        theWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    }
                }
                catch (OverflowException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }

            return io_browserDialog.ShowBrowserDialog(setWindowHandle);
        }

        /// <summary>
        /// StartupLocationプロパティで指定された位置にウィンドウを表示可能かを判定
        /// </summary>
        /// <returns> 指定された位置にウィンドウを表示することができた場合は True。それ以外の場合は false。</returns>
        public static bool CanStartupLocationCenterOwner(IntPtr hwnd)
        {
            // Starts false so that every early return and the end log report that centering on the
            // owner is not possible.
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                   null);

                // GWL_STYLE reads the window style bits of the given handle, such as the owner
                // passed in by ShowBrowserDialogForOfficeToolBar.
                long wndStyle = NativeMethods.GetWindowLong(hwnd, GWL_STYLE);

                // GetWindowLong returns 0 on failure, for example for an invalid or destroyed
                // handle. The last Win32 error is logged and false is returned.
                if (0 == wndStyle)
                {
                    int err = Marshal.GetLastWin32Error();
                    CDtDefines.Logger.LogError("GetWindowLong value 0 : {0}", err);

                    return ret;
                }

                // WS_MAXIMIZE (0x1000000) が含まれている場合は最大化されたウィンドウ
                if ((wndStyle & WS_MAXIMIZE) != 0)
                {
                    return ret;
                }

                // Only a readable, non-maximized style reaches here. For example, style 0x16CF0000
                // lacks bit 0x1000000 and yields true, while 0x17CF0000 has that bit and returned
                // false above.
                ret = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                 "canCenterOwner:{0}",
                                                 ret);
            }

            return ret;
        }

        /// <summary>
        /// モーダル表示ダイアログのオープン
        /// </summary>
        /// <param name="io_browserDialog">ブラウザダイアログ</param>
        /// <param name="i_browserDialogOwnerWindowInfo">CDtBrowserDialogOwnerWindowInfo</param>
        /// <returns>ダイアログ結果</returns>
        public static DtBrowserDialogResult ShowBrowserDialog(IDtBrowserDialog io_browserDialog, CDtBrowserDialogOwnerWindowInfo i_browserDialogOwnerWindowInfo)
        {
            if (io_browserDialog == null)
            {
                io_browserDialog = ValidateArgument<IDtBrowserDialog>(io_browserDialog, "io_browserDialog");
            }

            // When owner info is supplied, that object decides how the dialog is owned and shown.
            // Without it the dialog is shown with no owner, and the result stays None only if
            // neither path changes it.
            DtBrowserDialogResult ret = DtBrowserDialogResult.None;

            if (i_browserDialogOwnerWindowInfo != null)
            {
                ret = i_browserDialogOwnerWindowInfo.ShowBrowserDialog(io_browserDialog);
            }
            else
            {
                // The typed null local makes the call bind to the ShowBrowserDialog overload that
                // takes a Window.
                Window ownerWindow = null;
                ret = io_browserDialog.ShowBrowserDialog(ownerWindow);
            }

            return ret;
        }

        /// <summary>
        /// モーダル表示ダイアログのオープン対象判定
        /// </summary>
        /// <param name="i_browserDialogOwnerWindowInfo">CDtBrowserDialogOwnerWindowInfo</param>
        /// <returns>任意のWindowをオーナーとするダイアログのオープン対象の場合、true、それ以外の場合、false</returns>
        public static bool CanDialogOwnerWindow(CDtBrowserDialogOwnerWindowInfo i_browserDialogOwnerWindowInfo)
        {
            bool ret = false;

            // All three conditions must hold: info exists, its owner window is non-null, and that
            // window IsLoaded. An owner that was never loaded, or has been unloaded, is reported
            // as unusable.
            if (i_browserDialogOwnerWindowInfo != null && i_browserDialogOwnerWindowInfo.OwnerWindow != null && i_browserDialogOwnerWindowInfo.OwnerWindow.IsLoaded)
            {
                ret = true;
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// 引数ウィンドウをアクティブ&最前面化して表示する処理
        /// </summary>
        /// <param name="i_window">ウィンドウ</param>
        public static void SetCurrentWindowActiveAndTopMostAndNormal(Window i_window)
        {
            if (i_window == null)
            {
                return;
            }

            // A minimized window is restored to Normal first so that it appears when brought
            // forward. A maximized window keeps its state.
            if (WindowState.Minimized == i_window.WindowState)
            {
                i_window.WindowState = WindowState.Normal;
            }

            try
            {
                // The window is briefly made topmost to lift it above other windows before
                // activation. The finally resets Topmost to false even if Activate throws, so the
                // window is not left pinned on top. A window that was topmost before the call also
                // ends with Topmost false.
                i_window.Topmost = true;
                i_window.Activate();
            }
            finally
            {
                i_window.Topmost = false;
            }
        }
        #endregion

        #region データオブジェクト作成処理

        /// <summary>
        /// CDtClipboardDataを設定したDataObjectを構築する
        /// </summary>
        /// <param name="i_effect">DragDropEffects</param>
        /// <param name="i_copyItemDatas">CopyItemDataのリスト</param>
        /// <param name="i_rootNodePath">ルートのパス</param>
        /// <param name="i_rootFolderPath">ルートフォルダのパス</param>
        /// <param name="i_plugInName">プラグイン名称</param>
        /// <param name="i_detailData"> 一覧右側の item/file data 詳細データ </param>
        /// <param name="i_useExData">true:DataObjectEx を使用, false:DataObjectを使用</param>
        /// <returns>IDataObj</returns>
        public static IDataObject CreateDataObject(DragDropEffects i_effect, IList<CDtCopyItemData> i_copyItemDatas,
                                                   string i_rootNodePath, string i_rootFolderPath, string i_plugInName, object i_detailData, bool i_useExData)
        {
            // Delegates with DtDragSourceType.None, so data built through this overload carries no
            // drag source.
            return CreateDataObject(i_effect, i_copyItemDatas, i_rootNodePath, i_rootFolderPath, i_plugInName, i_detailData, DtDragSourceType.None, i_useExData);
        }

        /// <summary>
        /// CDtClipboardDataを設定したDataObjectを構築する
        /// </summary>
        /// <param name="i_effect">DragDropEffects</param>
        /// <param name="i_copyItemDatas">CopyItemDataのリスト</param>
        /// <param name="i_rootNodePath">ルートのパス</param>
        /// <param name="i_rootFolderPath">ルートフォルダのパス</param>
        /// <param name="i_plugInName">プラグイン名称</param>
        /// <param name="i_detailData"> 一覧右側の item/file data 詳細データ </param>
        /// <param name="i_dragSourceType">DtDragSourceType</param>
        /// <param name="i_useExData">true:DataObjectEx を使用, false:DataObjectを使用</param>
        /// <returns>IDataObj</returns>
        public static IDataObject CreateDataObject(DragDropEffects i_effect, IList<CDtCopyItemData> i_copyItemDatas,
                                                   string i_rootNodePath, string i_rootFolderPath, string i_plugInName, object i_detailData, DtDragSourceType i_dragSourceType, bool i_useExData)
        {
            // A null list or null strings are replaced with empty values, so CDtClipboardData
            // never receives null for them. i_detailData is passed through as is.
            if (i_copyItemDatas == null)
            {
                i_copyItemDatas = new List<CDtCopyItemData>();
            }
            if (i_rootNodePath == null)
            {
                i_rootNodePath = string.Empty;
            }
            if (i_rootFolderPath == null)
            {
                i_rootFolderPath = string.Empty;
            }
            if (i_plugInName == null)
            {
                i_plugInName = string.Empty;
            }

            IDataObject dataObj = null;

            // i_detailDataはnullに成り得る
            if (i_useExData == true)
            {
                // CDtDataObjectEx is used only when the caller asks for it. Both kinds of data
                // object are filled the same way below.
                dataObj = new Library.UI.CDtDataObjectEx();
            }
            else
            {
                dataObj = new DataObject();
            }

            // Dataの作成
            CDtClipboardData data = new CDtClipboardData(i_copyItemDatas,
                                                         i_effect,
                                                         i_plugInName,
                                                         i_rootNodePath,
                                                         i_rootFolderPath,
                                                         i_detailData,
                                                         i_dragSourceType);
            // Consumers must read the payload back with the same "BrowserDataFormat" key. The
            // other CreateDataObject overloads use the identical key, so data from either is read
            // the same way.
            dataObj.SetData("BrowserDataFormat",
                            data);

            return dataObj;
        }

        /// <summary>
        /// CDtClipboardDataを設定したDataObjectを構築する
        /// </summary>
        /// <param name="i_effect">DragDropEffects</param>
        /// <param name="i_copyItemDatas">CopyItemDataのリスト</param>
        /// <param name="i_rootNodePath">ルートのパス</param>
        /// <param name="i_rootFolderPath">ルートフォルダのパス</param>
        /// <param name="i_plugInName">プラグイン名称</param>
        /// <param name="i_detailData"> 一覧右側の item/file data 詳細データ </param>
        /// <param name="i_isSearchWindow">検索リスト表示ウィンドウか？</param>
        /// <param name="i_useExData">true:DataObjectEx を使用, false:DataObjectを使用</param>
        /// <returns>IDataObj</returns>
        public static IDataObject CreateDataObject(DragDropEffects i_effect, IList<CDtCopyItemData> i_copyItemDatas,
                                                   string i_rootNodePath, string i_rootFolderPath, string i_plugInName, object i_detailData, bool i_isSearchWindow, bool i_useExData)
        {
            // Same null normalization as the overload taking a DtDragSourceType. This overload
            // differs only in deriving the source type from a flag.
            if (i_copyItemDatas == null)
            {
                i_copyItemDatas = new List<CDtCopyItemData>();
            }
            if (i_rootNodePath == null)
            {
                i_rootNodePath = string.Empty;
            }
            if (i_rootFolderPath == null)
            {
                i_rootFolderPath = string.Empty;
            }
            if (i_plugInName == null)
            {
                i_plugInName = string.Empty;
            }

            IDataObject dataObj = null;

            // i_detailDataはnullに成り得る
            if (i_useExData == true)
            {
                dataObj = new Library.UI.CDtDataObjectEx();
            }
            else
            {
                dataObj = new DataObject();
            }

            // Example: i_isSearchWindow true stores DtDragSourceType.SearchWindow, while false
            // stores None, the same as the first overload.
            DtDragSourceType sourceType = DtDragSourceType.None;
            if (i_isSearchWindow)
            {
                sourceType = DtDragSourceType.SearchWindow;
            }

            // Dataの作成
            CDtClipboardData data = new CDtClipboardData(i_copyItemDatas,
                                                         i_effect,
                                                         i_plugInName,
                                                         i_rootNodePath,
                                                         i_rootFolderPath,
                                                         i_detailData,
                                                         sourceType);
            dataObj.SetData("BrowserDataFormat",
                            data);

            return dataObj;
        }
        #endregion

        #region XmlDictionary作成処理

        /// <summary>
        /// Xmlにより定義されたBusinessWorker群を保持する辞書を作成
        /// </summary>
        /// <param name="i_businessWorkerXmlFilePath">BusinessWorkerXmlFilePath</param>
        /// <returns>辞書</returns>
        public static Dictionary<string, Type> GetBusinessWorkerDictionary(string i_businessWorkerXmlFilePath)
        {
            // The start log is written before the try, while the end log in finally runs both on
            // success and on the rethrow path.
            CDtDefines.Logger.LogFunctionStart("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                               null);

            // Declared outside the try so the catch block can report which Id was being processed
            // when the failure occurred.
            XmlNode idNode = null;
            try
            {
                Dictionary<string, Type> dictionary = new Dictionary<string, Type>();

                // A root that is missing, or that is not an XmlNode, yields an empty dictionary
                // rather than an error.
                XmlNode root = CDtXmlFileAccess.GetProgramData(i_businessWorkerXmlFilePath) as XmlNode;

                if (root != null)
                {
                    // Each child of the root must carry Id, Assembly and Class attributes. A
                    // missing attribute throws, and so does a child that is not an element, such
                    // as a comment or text node, because its Attributes is null.
                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {
                        // When Attributes is null, the failure happens before idNode is updated,
                        // so the catch logs the Id of the previous child instead.
                        XmlAttributeCollection attributes = root.ChildNodes[i].Attributes;

                        // BusinessWorkerId属性
                        idNode = attributes.GetNamedItem("Id");

                        // Assembly属性
                        XmlNode assemblyNode = attributes.GetNamedItem("Assembly");

                        // Class属性
                        XmlNode classNode = attributes.GetNamedItem("Class");

                        // BusinessWorker生成用Typeのインスタンス生成
                        Type businessWorkClass = CDtAssemblyHelper.FindAssembly(assemblyNode.Value, classNode.Value).GetType(classNode.Value);

                        // Dictionary.Add throws on a duplicate Id, which aborts the whole load. No
                        // partial dictionary is returned.
                        dictionary.Add(idNode.Value, businessWorkClass);
                    }
                }

                return dictionary;
            }
            catch (Exception ex)
            {
                // Every failure, whether a missing attribute, a class that cannot be loaded or a
                // duplicate Id, is logged together with the last Id read. It is then rethrown
                // wrapped in CDtBrowserXmlLoadException, with the original as the inner exception.
                CDtDefines.Logger.LogErrorException(ex);
                string idValue = string.Empty;
                if (idNode != null)
                {
                    idValue = idNode.Value;
                }
                CDtDefines.Logger.LogError("Error Id = {0}",
                                           idValue);

                // 例外を新たに発生させる
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                 null);
            }
        }

        #endregion

        #region ファイル形式チェック処理

        /// <summary>
        /// 選択したファイルの種類の判断
        /// </summary>
        /// <param name="i_textBoxFileName">i_textBoxFileName</param>
        /// <param name="i_extensionList">i_extensionList</param>
        /// <returns>true,false</returns>
        public static bool CheckSelectedFileType(string i_textBoxFileName, IList<string> i_extensionList)
        {
            // Each entry is reduced to its extension and turned into a case-insensitive pattern
            // anchored at the end of the name. The first match wins, and a null or empty list
            // always gives false.
            if (i_extensionList != null && i_extensionList.Count > 0)
            {
                for (int value = 0; value < i_extensionList.Count; value++)
                {
                    string fileExtension = i_extensionList[value];
                    // Example: the entry "*.PDF" gives the extension ".PDF" and the pattern
                    // .*\.PDF$, which matches "report.pdf" but not "report.pdf.bak".
                    fileExtension = ".*\\" + Path.GetExtension(fileExtension) + "$";
                    Regex r = new Regex(fileExtension,
                                        RegexOptions.IgnoreCase);
                    // Regex.IsMatch throws ArgumentNullException when i_textBoxFileName is null
                    // and the list is not empty.
                    if (r.IsMatch(i_textBoxFileName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region メモリ不足メッセージ判定

        /// <summary>
        /// メッセージデータがメモリ不足メッセージかどうかを判定する
        /// </summary>
        /// <param name="i_browserMessageData">判定対象のメッセージデータ</param>
        /// <returns>メモリ不足メッセージの場合true。それ以外の場合false</returns>
        public static bool ContainsOutOfMemoryMessage(CDtMessageData i_browserMessageData)
        {
            // The message is recognized by comparing it with the MG_BSR_0006 template, fetched
            // with an empty parameter. All four checks below must pass, and a null message or null
            // text gives false.
            bool ret = false;

            if (i_browserMessageData != null && i_browserMessageData.Message != null)
            {
                CDtMessageData outOfMemoryMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0006",
                                                                                                  string.Empty);
                // The trimmed text only has to start with the trimmed template text, ignoring
                // case, so a message whose text continues after the template text still counts.
                // For example, text "A." matches "A. B". Button type, default result and image
                // name must be equal exactly.
                if (i_browserMessageData.Message.Trim().StartsWith(outOfMemoryMessageData.Message.Trim(), StringComparison.OrdinalIgnoreCase) &&
                    i_browserMessageData.ButtonType.Equals(outOfMemoryMessageData.ButtonType) &&
                    i_browserMessageData.DefaultResultValue.Equals(outOfMemoryMessageData.DefaultResultValue) &&
                    i_browserMessageData.ImageName.Equals(outOfMemoryMessageData.ImageName))
                {
                    ret = true;
                }
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// ブラウザ画面を様々な表示状態にしている場合、表示できるレコード数の最大値を超えた場合に表示されるメッセージエリア上部のコメントを設定する
        /// </summary>
        /// <param name="i_browserType">i_browserType</param>
        /// <param name="i_totalMaxCount">i_totalMaxCount</param>
        /// <param name="io_resultData">io_resultData</param>
        public static void SetFileListViewOverflowMessage(DtBrowserType i_browserType, bool isSearchResult, bool isCategory, int i_totalMaxCount, CDtResultData io_resultData)
        {
            // ValidateArgument only logs a null and returns null, so a null result object is not
            // replaced before the assignments below.
            if (io_resultData == null)
            {
                io_resultData = ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }
            // The branches are checked in order, so the search flag wins over the browser type and
            // the category flag. With isSearchResult and isCategory both true, MG_SEA_0005 is
            // used. The folder-browser check comes before the category check, MG_FLV_0097 is the
            // fallback, and i_totalMaxCount is the message parameter in every case.
            if (isSearchResult)
            {
                io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SEA_0005",
                                                                                    i_totalMaxCount);
            }
            else if (CDtBrowserCheckUtility.IsFolderBrowserDialog(i_browserType))
            {
                io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_KTD_0004",
                                                                                    i_totalMaxCount);
            }
            else if (isCategory)
            {
                io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0372",
                                                                                    i_totalMaxCount);
            }
            else
            {
                io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0097",
                                                                                    i_totalMaxCount);
            }

            // The overflow is reported as a successful result carrying an informational message,
            // not as an error result.
            io_resultData.Result = DtResultType.Success;

            io_resultData.ErrorType = DtResultErrorType.Information;
        }


       

        /// <summary>
        /// UNIFLOW連携機能が有効化を判定
        /// </summary>
        /// <returns>判定結果</returns>
        public static bool IsEnableUniFlow()
        {
            // Stays false unless every step succeeds. Any of the caught exceptions below leaves it
            // false after logging.
            bool ret = false;
            RegistryKey registryKey = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                   null);

                
                CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
                // For MajorVersion 2 and MinorVersion 0 the key is
                // "SOFTWARE\Selnevel\elroVo\2.0\Browser" under HKEY_LOCAL_MACHINE. A missing key
                // leaves the result false.
                string registryPath = BROWSER_UNIFLOW_REGISTRY_KEY_TOP + Path.DirectorySeparatorChar +
                                      productInfo.MajorVersion + "." + productInfo.MinorVersion +
                                      Path.DirectorySeparatorChar + BROWSER_UNIFLOW_REGISTRY_KEY_BOTTOM;

                // OpenSubKey opens the key read-only and returns null when it does not exist.
                registryKey = Registry.LocalMachine.OpenSubKey(registryPath);
                if (registryKey != null)
                {
                    // A missing value defaults to 0. The value is converted to text and parsed
                    // with the invariant culture, so a DWORD 1 and a string "1" both give 1.
                    // Non-numeric text raises FormatException, and a value beyond the int range
                    // raises OverflowException; both are caught below.
                    int enable = int.Parse(registryKey.GetValue(BROWSER_UNIFLOW_REGISTRY_NAME, 0).ToString(), CultureInfo.InvariantCulture);
                    // Both conditions must hold: the flag equals UNIFLOW_ENABLE (1), and
                    // GetUniFlowFolder returns a non-empty path. For example, flag 1 with an empty
                    // folder still gives false, and so does flag 2.
                    if (UNIFLOW_ENABLE.Equals(enable) &&
                        !string.IsNullOrEmpty(CDtWorkingFolderConstants.GetUniFlowFolder()))
                    {
                        ret = true;
                    }
                }
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (FormatException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (ObjectDisposedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (OverflowException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.Security.SecurityException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // The key is closed on every path, including after a caught exception.
                if (registryKey != null)
                {
                    registryKey.Close();
                }

                CDtDefines.Logger.LogFunctionEnd("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                 null);
            }

            return ret;
        }




        #region ファイルオープンダイアログ用の文字列整形

        /// <summary>
        /// 拡張子文字列の整形
        /// </summary>
        /// <param name="i_filterHeader">i_filterHeader</param>
        /// <param name="i_defaultFilterFooter">i_defaultFilterFooter</param>
        /// <returns>拡張子</returns>
        public static string GetFilterString(string i_filterHeader, string i_defaultFilterFooter)
        {
            // ValidateArgument logs a null header and returns null without replacing it.
            if (i_filterHeader == null)
            {
                i_filterHeader = ValidateArgument<string>(i_filterHeader, "filterHeader");
            }
            // A header that already contains the "|" separator is treated as a complete filter and
            // returned unchanged, and i_defaultFilterFooter is ignored.
            if (i_filterHeader.Contains("|"))
            {
                return i_filterHeader;
            }
            else if (i_filterHeader.Contains("("))
            {
                // The pattern is taken from the last pair of parentheses. For "Images
                // (*.bmp,*.png)" the text between them is "*.bmp,*.png", which becomes
                // "*.bmp;*.png". The result is "Images (*.bmp,*.png)|*.bmp;*.png".
                int startPosition = i_filterHeader.LastIndexOf('(') + 1;
                int endPosition = i_filterHeader.LastIndexOf(')');
                try
                {
                    string filter = i_filterHeader.Substring(startPosition,
                                                             endPosition - startPosition);
                    if (filter.Contains(","))
                    {
                        filter = filter.Replace(',',
                                                ';');
                    }
                    return i_filterHeader + "|" + filter;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    // Reached when ')' is missing or comes before the last '(', which makes the
                    // length negative. For "Text (*.txt" the start is 6 and the end is -1. The
                    // header then falls through to the default footer below.
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }

            // Example: header "All files" with footer "*.*" gives "All files|*.*".
            return i_filterHeader + "|" + i_defaultFilterFooter;
        }
        #endregion




        /// <summary>
        /// 数値の形式を取得する
        /// </summary>
        /// <returns>数値形式</returns>
        public static NumberFormatInfo GetNumberFormatInfo()
        {
            // Built once, from the calling thread's culture at the first call, and later culture
            // changes do not affect the cached object. The true argument keeps the user's
            // overrides from the system settings.
            if (s_numberFormatInfo == null)
            {
                s_numberFormatInfo = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name,
                                                     true).NumberFormat;
                // Zero decimal digits makes the N format print whole numbers. With en-US settings,
                // 1234.4 formats as "1,234".
                s_numberFormatInfo.NumberDecimalDigits = 0;
            }

            return s_numberFormatInfo;
        }

        #region ArgumentValidate

        /// <summary>
        /// メソッド外部から受け取る引数を null 参照例外が発生しないように検証する  ※外部から受けとる public メソッドのNULL_CHECK 処理
        /// i_parameter が、null ならば、引数が、null であったことを、メッセージログに書き込む
        /// </summary>
        /// <typeparam name="T">i_parameter の型</typeparam>
        /// <param name="i_parameter">パラメーター</param>
        /// <param name="i_parameterName">パラメーターの変数名</param>
        /// <returns></returns>
        public static T ValidateArgument<T>(object i_parameter, string i_parameterName)
        {
            // Frame index 2 skips the four-argument overload and this one, so the log names the
            // public method that received the null. This overload never throws.
            return ValidateArgument<T>(i_parameter, 2, i_parameterName, false);
        }

        /// <summary>
        /// メソッド外部から受け取る引数を null 参照例外が発生しないように検証する
        /// </summary>
        /// <typeparam name="T">i_parameter の型</typeparam>
        /// <param name="i_parameter">パラメーター</param>
        /// <param name="i_callerFrameIndex">CallerStackFrameIndex</param>
        /// <param name="i_parameterName">パラメーターの変数名</param>
        /// <param name="i_argumentNullExceptionThrowable">true : ArgumentNullExceptionをスローする</param>
        /// <returns></returns>
        public static T ValidateArgument<T>(object i_parameter, int i_callerFrameIndex, string i_parameterName, bool i_argumentNullExceptionThrowable)
        {
            // On null, either ArgumentNullException is thrown or, when that is not requested, the
            // null is logged and default(T) is returned. default(T) is null for reference types
            // and zero for numeric value types.
            if (i_parameter == null)
            {
                if (i_argumentNullExceptionThrowable)
                {
                    throw new ArgumentNullException(i_parameterName, i_parameterName + " is null.");
                }
                else
                {
                    // The stack walk and both log lines are skipped unless COMMENT_1 logging is
                    // on. i_callerFrameIndex counts from this method, so 1 is its direct caller.
                    if (CDtDefines.Logger.IsLogCommentFlg((uint)LogLevel.COMMENT_1))
                    {
                        MethodBase targetInfo = new StackFrame(i_callerFrameIndex).GetMethod();
                        CDtDefines.Logger.LogComment((uint)LogLevel.COMMENT_1,
                                                     "外部から参照可能なメソッド[{0}]のパラメーター[{1}]はnullです。",
                                                     targetInfo == null ? string.Empty : targetInfo.DeclaringType.Name + "." + targetInfo.Name,
                                                     i_parameterName);
                        CDtDefines.Logger.LogComment((uint)LogLevel.COMMENT_1,
                                                     "ただし、このパラメーター[{0}]はnull許容または既にnullチェック済みのため問題ありません。",
                                                     i_parameterName);
                    }

                    return default(T);
                }
            }
            else
            {
                // A non-null value that is not a T throws InvalidCastException, and no conversion
                // is attempted. For example, a boxed int passed with T as long also fails, because
                // unboxing needs the exact type.
                return (T)i_parameter;
            }
        }
        #endregion

        #region iniファイル再読込

        /// <summary>
        /// iniファイル再読込
        /// </summary>
        /// <param name="i_beforeApplicationStatus">前回ApplicationStatus</param>
        /// <param name="i_afterApplicationStatus">今回ApplicationStatus</param>
        public static void ReloadDebugLogIniFile(DtApplicationStatus i_beforeApplicationStatus, DtApplicationStatus i_afterApplicationStatus)
        {
            try
            {
                // Only three transitions trigger the reload step: Collapsed to Visible, Hidden to
                // Visible, and Visible to Hidden. Any other pair, such as Visible to Collapsed or
                // an unchanged status, does nothing.
                bool reloadFlag = false;

                if (DtApplicationStatus.Collapsed.Equals(i_beforeApplicationStatus))
                {
                    if (DtApplicationStatus.Visible.Equals(i_afterApplicationStatus))
                    {
                        reloadFlag = true;
                    }
                }
                else if (DtApplicationStatus.Hidden.Equals(i_beforeApplicationStatus))
                {
                    if (DtApplicationStatus.Visible.Equals(i_afterApplicationStatus))
                    {
                        reloadFlag = true;
                    }
                }
                else if (DtApplicationStatus.Visible.Equals(i_beforeApplicationStatus))
                {
                    if (DtApplicationStatus.Hidden.Equals(i_afterApplicationStatus))
                    {
                        reloadFlag = true;
                    }
                }

                if (reloadFlag)
                {
                    // The reload step consists of flushing the log manager and writing a comment
                    // that names both statuses.
                    CIwLogManager.LogFlush();
                    CDtDefines.Logger.LogComment((uint)LogLevel.COMMENT_15,
                                                 "The INI file re-load. DtApplicationStatus:{0} -> {1} at {2}",
                                                 i_beforeApplicationStatus,
                                                 i_afterApplicationStatus,
                                                 "CDtBrowserUtility." + CIwLogger.GetMethodName());
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so a status change never fails because of
                // this call.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }
        #endregion

        #region GetExclusiveName

        /// <summary>
        /// ログオンユーザー単位で作成する排他名
        /// </summary>
        /// <param name="i_exclusiveType"><see cref="CDtTerminalManager.DtExclusiveType"/></param>
        /// <param name="i_exclusiveName">ユーザー名などを結合する任意の排他名</param>
        /// <returns>ログオンユーザー単位で作られた排他名</returns>
        [SecurityPermission(SecurityAction.Demand)]
        public static string GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType i_exclusiveType, string i_exclusiveName)
        {
            // Logs the request and delegates to CDtTerminalManager.CreateTerminalExclusiveName. An
            // exception from that call propagates after the end log is written.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                   null);

                CDtDefines.Logger.LogComment((uint)LogLevel.COMMENT_15,
                                             "DtExclusiveType: {0}, ExclusiveName: {1} at {2}",
                                             i_exclusiveType,
                                             i_exclusiveName,
                                             "CDtBrowserUtility." + CIwLogger.GetMethodName());

                return CDtTerminalManager.CreateTerminalExclusiveName(i_exclusiveType, i_exclusiveName);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                 null);
            }
        }
        #endregion 

        #region Ipcにて通信するプロセスの通信名

        /// <summary>
        /// Browserプロセス間通信用IPC通信チャネルポート名
        /// 画面が表示されているプロセスのメインチャネル
        /// </summary>
        private static string s_ipcName;
        /// <summary>
        /// The base string is made terminal specific by GetTerminalExclusiveName, and
        /// GetBrowserRemotoObject appends the object name to it.
        /// </summary>
        private static string IpcName
        {
            get
            {
                // The null check makes the first call build the name, and later calls return the
                // cached string.
                if (s_ipcName == null)
                {
                    s_ipcName = GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC,
                                                         "ipc://BrowserProcessIpcServerChannelPortName");
                }

                return s_ipcName;
            }
        }

        /// <summary>
        /// 返却値はnullになることがある。
        /// 既に、プロセスが終了している可能性が否めないというロジック的な面と、
        /// JobTrayをタスクマネージャ上から強制終了したとき、
        /// Browserの終了が間に合わないことがあるという運用的な面の両面があるため。
        /// </summary>
        /// <returns></returns>
        public static IDtBrowserRemotoObjectInterface GetBrowserRemotoObject()
        {
            // Every failure path ends in the outer catch or in an explicit return null, so callers
            // must handle a null result.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                   null);
                IDtBrowserRemotoObjectInterface obj = null;
                int tryCounter = 0;
                while (true)
                {
                    try
                    {
                        // Activator.GetObject only builds a proxy for the IPC URL. Nothing is
                        // contacted until PingBrowserProcess is called, which is where a
                        // RemotingException appears when no server is listening.
                        obj = Activator.GetObject(typeof(IDtBrowserRemotoObjectInterface),
                                                  IpcName + "/CDtShortcutImplementation") as IDtBrowserRemotoObjectInterface;
                        // A false ping throws InvalidOperationException, which is not a
                        // RemotingException. It therefore skips the retry loop and reaches the
                        // outer catch, which returns null.
                        if (!obj.PingBrowserProcess())
                        {
                            CDtDefines.Logger.LogComment((uint)LogLevel.COMMENT_15,
                                                         "BrowserProcess no response. at {0}",
                                                         "CDtBrowserUtility." + CIwLogger.GetMethodName());
                            throw new InvalidOperationException("BrowserProcessMain is null.");
                        }

                        CDtDefines.Logger.LogComment((uint)LogLevel.COMMENT_15,
                                                     "BrowserProcess is Remoting. at {0}",
                                                     "CDtBrowserUtility." + CIwLogger.GetMethodName());
                        break;
                    }
                    catch (RemotingException)
                    {
                        // Retries every 500 ms. The counter passes 10 on the eleventh failure,
                        // after ten sleeps, so the loop waits about 5 seconds plus the call times
                        // before deciding.
                        tryCounter++;
                        if (tryCounter > 10)
                        {
                            // If no process of that name exists, the server is gone and null is
                            // returned with a warning. If one exists, the exception is rethrown,
                            // and the outer catch also returns null after logging it as an error.
                            Process[] procs = Process.GetProcessesByName("elroVo.Browser.MainBrowser");
                            if (null == procs ||
                                0 == procs.Length)
                            {

                                CDtDefines.Logger.LogWarning("elroVo.Browser.MainBrowser is not running at {0}.",
                                                             "CDtBrowserUtility." + CIwLogger.GetMethodName());

                                return null;
                            }
                            else
                            {
                                throw;
                            }
                        }
                        Thread.Sleep(500);
                    }
                }
                // obj is returned only after a successful ping. If the cast had produced null, the
                // ping call would have thrown and the outer catch would return null.
                return obj;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                 null);
            }
        }

        /// <summary>
        /// Browserプロセス間通信用Mutexオブジェクト名
        /// </summary>
        private static string s_browserMutexName;
        /// <summary>
        /// Public so other code can open the same named mutex. It is built once per process like
        /// the other names in this region.
        /// </summary>
        public static string BrowserMutexName
        {
            get
            {
                if (s_browserMutexName == null)
                {
                    s_browserMutexName = GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.Mutex,
                                                                  "Mutex_iWDesktop_MainBrowser");
                }

                return s_browserMutexName;
            }
        }

        /// <summary>
        /// ブラウザプロセス用Mutexを作成する
        /// 他オブジェクトへの参照を含まないのでDisposeなどはされない
        /// これは他プロセスからも制御され得るオブジェクトであり、IDisposableパターンを適用するべきではない
        /// </summary>
        public static Mutex CreateMainBrowserMutex()
        {
            // initiallyOwned is false, so creating the mutex does not acquire it, and the caller
            // must wait on it to take ownership. Each call returns a new handle to the same named
            // mutex, and the caller owns that handle.
            return new Mutex(false,
                             BrowserMutexName);
        }

        /// <summary>
        /// Editorプロセス間通信用Mutexオブジェクト名
        /// </summary>
        private static string s_editorMutexName;
        /// <summary>
        /// Cached per-terminal mutex name used by the create, exists and running checks for the
        /// editor process.
        /// </summary>
        private static string EditorMutexName
        {
            get
            {
                if (s_editorMutexName == null)
                {
                    s_editorMutexName = GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.Mutex,
                                                                 "Mutex_iWDesktop_EditorProcess");
                }

                return s_editorMutexName;
            }
        }

        /// <summary>
        /// Editorプロセス用Mutexオブジェクトを作成する
        /// </summary>
        public static Mutex CreateEditorProcessMutex()
        {
            // Like CreateMainBrowserMutex, the mutex starts unowned.
            return new Mutex(false,
                             EditorMutexName);
        }

        /// <summary>
        /// Editorプロセス用Mutexが既に存在するかどうか判定する
        /// </summary>
        /// <returns>true:Editor常駐プロセスが既に存在する,false:存在しない</returns>
        public static bool ExistsEditorProcessMutex()
        {
            bool ret = false;

            try
            {
                Mutex result;
                // TryOpenExisting reports only whether a mutex of that name exists, not whether
                // anyone holds it; IsRunningEditorProcess checks ownership instead. Any exception
                // is logged and reported as false.
                ret = Mutex.TryOpenExisting(EditorMutexName,
                                            out result);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Editorが実行中かどうかを判定する
        /// </summary>
        /// <returns>実行中ならtrue。それ以外の場合false</returns>
        public static bool IsRunningEditorProcess()
        {
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                   null);

                // OpenExisting throws WaitHandleCannotBeOpenedException when no mutex of that name
                // exists. That case is caught silently and reported as not running.
                using (Mutex mutex = Mutex.OpenExisting(EditorMutexName))
                {
                    if (mutex != null)
                    {
                        // A zero-timeout wait that succeeds means no one held the mutex, so it is
                        // released at once and the result is not running. A failed wait means
                        // another owner holds it, so the result is running. An abandoned mutex
                        // makes WaitOne throw AbandonedMutexException, which the general catch
                        // logs and reports as not running.
                        ret = !mutex.WaitOne(0,
                                             false);
                        if (!ret)
                        {
                            mutex.ReleaseMutex();
                        }
                    }
                }
            }
            catch (WaitHandleCannotBeOpenedException)
            {
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access denied means the mutex exists but cannot be opened from this context, so
                // the process is counted as running.
                CDtDefines.Logger.LogErrorException(ex);

                // このセッションでのみ別プロセスがモニタしていると判断する
                ret = true;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                 "Result={0}",
                                                 ret);
            }

            return ret;
        }

        /// <summary>
        /// Annotation Converter Tool用Mutexオブジェクト名
        /// </summary>
        private static string s_annotatioMutexName;
        /// <summary>
        /// Cached per-terminal mutex name for the annotation conversion tool, built on first use.
        /// </summary>
        private static string AnnotationMutexName
        {
            get
            {
                if (s_annotatioMutexName == null)
                {
                    s_annotatioMutexName = GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.Mutex,
                                                                    "Mutex_iWDesktop_AnnotationConvertTool");
                }

                return s_annotatioMutexName;
            }
        }

        /// <summary>
        /// Annotation Converter Tool用Mutexオブジェクトを作成する
        /// </summary>
        public static Mutex CreateAnnotationConvertToolMutex()
        {
            // The mutex starts unowned, so creating it alone does not make
            // IsRunningAnnotationConvertTool report true; the holder has to wait on it.
            return new Mutex(false,
                             AnnotationMutexName);
        }

         /// <summary>
        /// Annotation Converter Toolが実行中かどうかを判定する
        /// </summary>
        /// <returns>実行中ならtrue。それ以外の場合false</returns>
        public static bool IsRunningAnnotationConvertTool()
        {
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                   null);

                // Same probe as IsRunningEditorProcess: a missing mutex means not running, and a
                // held one means running.
                using (Mutex mutex = Mutex.OpenExisting(AnnotationMutexName))
                {
                    if (mutex != null)
                    {
                        // Example: when the tool process owns the mutex, WaitOne(0) returns false
                        // and the result is true. With no owner the wait succeeds, the mutex is
                        // released immediately and the result is false.
                        ret = !mutex.WaitOne(0,
                                             false);
                        if (!ret)
                        {
                            mutex.ReleaseMutex();
                        }
                    }
                }
            }
            catch (WaitHandleCannotBeOpenedException)
            {
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // このセッションでのみ別プロセスがモニタしていると判断する
                ret = true;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                 "Result={0}",
                                                 ret);
            }

            return ret;
        }

        /// <summary>
        /// Web Browser Preview用Mutexオブジェクト名
        /// </summary>
        private static string s_webBrowserPreviewMutexName;
        /// <summary>
        /// Cached per-terminal mutex name for the web browser preview, built on first use.
        /// </summary>
        private static string WebBrowserPreviewMutexName
        {
            get
            {
                if (s_webBrowserPreviewMutexName == null)
                {
                    s_webBrowserPreviewMutexName = GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.Mutex,
                                                                            "Mutex_iWDesktop_WebBrowserPreview");
                }

                return s_webBrowserPreviewMutexName;
            }
        }

        /// <summary>
        /// Web Browser Preview用Mutexオブジェクトを作成する
        /// </summary>
        public static Mutex CreateWebBrowserPreviewMutex()
        {
            // Starts unowned, so the preview side has to acquire it before
            // IsRunningWebBrowserPreview sees it as running.
            return new Mutex(false,
                             WebBrowserPreviewMutexName);
        }

        /// <summary>
        /// Web Browser Previewが実行中かどうかを判定する
        /// </summary>
        /// <returns>実行中ならtrue。それ以外の場合false</returns>
        public static bool IsRunningWebBrowserPreview()
        {
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                   null);

                // Same probe as the editor and annotation checks; only the mutex name differs.
                using (Mutex mutex = Mutex.OpenExisting(WebBrowserPreviewMutexName))
                {
                    if (mutex != null)
                    {
                        ret = !mutex.WaitOne(0,
                                             false);
                        if (!ret)
                        {
                            mutex.ReleaseMutex();
                        }
                    }
                }
            }
            catch (WaitHandleCannotBeOpenedException)
            {
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // このセッションでのみ別プロセスがモニタしていると判断する
                ret = true;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                 "Result={0}",
                                                 ret);
            }

            return ret;
        }

        #endregion Ipcにて通信するプロセスの通信名


        /// <summary>
        /// 位置面積の移動
        /// </summary>
        /// <param name="i_windowHandle">移動するWindowのハンドル</param>
        /// <param name="i_parentHandle">親Windowのハンドル</param>
        /// <param name="i_width">MoveWindowに与えるWidth</param>
        /// <param name="i_heigh">MoveWindowに与えるHight</param>
        /// <param name="isShowable">SHOW_WINDOW効果による表示(SW_SHOW)を行うか</param>
        public static void MoveWindow(IntPtr i_windowHandle, IntPtr i_parentHandle, int i_width, int i_heigh, bool isShowable)
        {
            // The window is hidden first, so detaching it, resizing it and attaching it to
            // i_parentHandle all happen while it is not visible.
            CDtDefines.Logger.LogComment((uint)LogLevel.COMMENT_15,
                                          "Hwnd = {0}, size = ({1}, {2}) at {3}",
                                          i_windowHandle,
                                          i_width,
                                          i_heigh,
                                          "CDtBrowserUtility." + CIwLogger.GetMethodName());

            // Show command 0 hides the window.
            NativeMethods.ShowWindow(i_windowHandle, 0);
            // Passing IntPtr.Zero to SetParent detaches the window from its current parent while
            // it is moved.
            NativeMethods.SetParent(i_windowHandle, IntPtr.Zero);
            // The position is always 0,0. Only width and height come from the caller, and the last
            // argument asks for a repaint.
            NativeMethods.MoveWindow(i_windowHandle, 0, 0, i_width, i_heigh, true);
            NativeMethods.SetParent(i_windowHandle, i_parentHandle);

            if (isShowable)
            {
                // Without isShowable the window stays hidden after the move, and showing it is
                // left to the caller.
                NativeMethods.ShowWindow(i_windowHandle, 8);
            }
        }


        #region プレビュー画像にかける拡大縮小アルゴリズムの取得

        /// <summary>
        /// Reads PreviewImageScalingMode from the system configuration. It falls back to
        /// HighQuality when the value is empty, is not a known name, or the configuration raises
        /// CDtSystemConfigurationException.
        /// </summary>
        public static BitmapScalingMode GetPreviewImageScalingMode()
        {
            BitmapScalingMode bitmapScalingMode = BitmapScalingMode.HighQuality;
            try
            {
                string scalingMode = string.Empty;
                CDtUserSettings.SystemConfigurationXmlDocument.GetValue<string, string>("PreviewImageScalingMode",
                                                                                       ref scalingMode);
                if (!string.IsNullOrEmpty(scalingMode))
                {
                    // Enum.Parse here is case sensitive. "NearestNeighbor" parses, while
                    // "nearestneighbor" throws ArgumentException and gives HighQuality. A numeric
                    // string is also accepted and cast to the enum.
                    bitmapScalingMode = (BitmapScalingMode)Enum.Parse(typeof(BitmapScalingMode),
                                                                      scalingMode);
                }
                else
                {
                    bitmapScalingMode = BitmapScalingMode.HighQuality;
                }
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                bitmapScalingMode = BitmapScalingMode.HighQuality;
            }
            catch (OverflowException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                bitmapScalingMode = BitmapScalingMode.HighQuality;
            }
            catch (CDtSystemConfigurationException ex)
            {
                // Only these three exception types are mapped to the default. Any other exception
                // from the configuration read propagates to the caller.
                CDtDefines.Logger.LogErrorException(ex);
                bitmapScalingMode = BitmapScalingMode.HighQuality;
            }

            return bitmapScalingMode;
        }
        #endregion


        #region DispatcherPriority.SystemIdle での処理が実行されない場合

        /// <summary>
        /// WndProc内から呼び出されるFunc<T>に対し、処理完了を待つ
        /// 処理はDispatcherPriority.Sendで実行する。
        /// </summary>
        /// <param name="i_dispatcher">ウインドウが属する Dispatcher</param>
        /// <param name="i_function">実行する処理</param>
        /// <returns>Func<T>の戻り値</returns>
        public static T ExecuteFunctionOfPossibleDeadlock<T>(Dispatcher i_dispatcher, Func<T> i_function) where T : class
        {
            // Returns null at once when either argument is null, without queuing anything.
            T ret = default(T);
            if (i_dispatcher == null || i_function == null)
            {
                return ret;
            }

            //IsFunctionFinishedがnullのときは何らかの上手くいかなかったことを表す。
            bool? isFunctionFinished = null;

            // The flag has three states shared with the queued delegate: null means not started,
            // false means running, and true means done. The calling thread polls it instead of
            // waiting on the operation. If this method is called on the dispatcher's own thread,
            // polling blocks that thread, so the queued work cannot start and the first loop gives
            // up after its timeout.
            i_dispatcher.BeginInvoke((Action)(() =>
            {
                try
                {
                    //戻り値を取得するまで、Dispatcherに処理させない。
                    isFunctionFinished = false;
                    // The result is written into the captured local, which this method returns
                    // after the flag turns true.
                    ret = i_function();
                }
                finally
                {
                    //ret と isFunctionFinished の参照の間に呼ばれることはないため、ロック処理は書かない。
                    isFunctionFinished = true;
                }
            }),
            DispatcherPriority.Send);

            //Dispatcherに処理が行くまで待つ。
            int count = 0;
            // Polls every 10 ms for the delegate to start. After 101 polls, about one second, it
            // logs and stops waiting.
            while (!isFunctionFinished.HasValue)
            {
                Thread.Sleep(10);

                count++;
                if (count > 100)
                {
                    CDtDefines.Logger.LogComment((uint)LogLevel.COMMENT_15,
                                                 "Func<T>[{0}] is not Executing. at {1}",
                                                 i_function.Method.Name,
                                                 "CDtBrowserUtility." + CIwLogger.GetMethodName());
                    //一度始まらない状態になってしまったらどうしようもないのでメソッドを抜ける。
                    ret = default(T);
                    // If the delegate has not started by the next check, the second loop is
                    // skipped and default(T) is returned. The queued delegate is not cancelled.
                    break;
                }
            }

            CDtDefines.Logger.LogComment((uint)LogLevel.COMMENT_15,
                                         "Func<T>[{0}] Wait:Start. at {1}",
                                         i_function.Method.Name,
                                         "CDtBrowserUtility." + CIwLogger.GetMethodName());

            //Funcの処理が終了するまで待つ。
            while (isFunctionFinished.HasValue &&
                   !isFunctionFinished.Value)
            {
                // Once the delegate has started there is no timeout, so the caller waits as long
                // as the function runs. The finally in the delegate sets the flag to true even
                // when the function throws. That ends the wait and returns whatever ret held,
                // while the exception itself is raised on the dispatcher thread.
                Thread.Sleep(10);
            }

            CDtDefines.Logger.LogComment((uint)LogLevel.COMMENT_15,
                                         "Func<T>[{0}] Wait:End. at {1}",
                                         i_function.Method.Name,
                                         "CDtBrowserUtility." + CIwLogger.GetMethodName());

            return ret;
        }
        #endregion


        #region Readonly属性を削除する
        /// <summary>
        /// Returns the result of CIwFile.TryRemoveAttributes for the ReadOnly flag only; no other
        /// attribute is passed.
        /// </summary>
        public static bool RemoveReadonlyAttribute(string i_filePath)
        {
            return CIwFile.TryRemoveAttributes(i_filePath,
                                               FileAttributes.ReadOnly);
        }
        #endregion

        #region プレビュー画像にかける拡大率の算出

        /// <summary>
        /// プレビューの画像にかかる拡大率の最大値
        /// </summary>
        /// <param name="i_maxPageLength">ページ長さ [unit:pixel]</param>
        /// <returns>0～500[%]</returns>
        public static int GetPreviewMaxZoomRate(double i_maxPageLength)
        {
            // Passes the length through unchanged, so the range and rounding of the rate come from
            // CIwPageSize.GetPreviewMaxZoomRateOfPixel.
            return CIwPageSize.GetPreviewMaxZoomRateOfPixel(i_maxPageLength);
        }
        #endregion


        #region 一時作業用のバッファ

        /// <summary>
        /// ユニークな名前のフォルダを作る
        /// </summary>
        /// <param name="i_downLoadFolderTempPath">ダウンロード先のフォルダ</param>
        /// <returns>生成したフォルダのパス</returns>
        public static string CreateUniqueFolder(string i_downLoadFolderTempPath)
        {
            string path = string.Empty;
            bool isUniqueFolder = false;
            // A new Random is made per call. Next(999999999) yields 0 to 999999998, appended as a
            // decimal folder name; for example, base C:\Temp can give C:\Temp\123456789. Names are
            // drawn until one does not exist yet.
            Random rnd = new Random();
            while (!isUniqueFolder)
            {
                // The base path is reset on each try, so a rejected number is not kept. A null
                // base concatenates as empty, giving a path that starts with the separator.
                path = i_downLoadFolderTempPath;
                path += Path.DirectorySeparatorChar + rnd.Next(999999999).ToString(CultureInfo.InvariantCulture);
                isUniqueFolder = !Directory.Exists(path);
            }

            try
            {
                CDtDefines.Logger.LogComment((uint)LogLevel.COMMENT_15,
                                             "CreateDirectory:{0} at {1}",
                                             path,
                                             "CDtBrowserUtility." + CIwLogger.GetMethodName());
                // CreateDirectory also succeeds when the directory already exists.
                Directory.CreateDirectory(path);
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // IO, access and unsupported-path failures are logged and reported as null, so
                // callers must check for null. Other exception types, such as ArgumentException
                // for invalid path characters, propagate.
                return null;
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            }
            catch (NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            }

            return path;
        }

        /// <summary>
        /// プレビュー画像のテンポラリ用の作業フォルダを削除する
        /// </summary>
        /// <param name="i_folderPath">削除対象のフォルダパス</param>
        public static void DeleteTempFolder(string i_folderPath)
        {
            try
            {
                // Deletion is delegated to CIwDirectory.DeleteLocalTempData. IO, access and
                // argument errors are logged and swallowed, so a failed cleanup does not reach the
                // caller.
                CIwDirectory.DeleteLocalTempData(i_folderPath);
            }
            catch (IOException ioEx)
            {
                CDtDefines.Logger.LogErrorException(ioEx);
            }
            catch (UnauthorizedAccessException unEx)
            {
                CDtDefines.Logger.LogErrorException(unEx);
            }
            catch (ArgumentException argEx)
            {
                CDtDefines.Logger.LogErrorException(argEx);
            }
        }
        #endregion


        #region FAXレジストリチェック

        /// <summary>
        /// SOFTWARE\Selnevel\FaxDrv\JobTrackingに、ブラウザが期待する、FAX API のライブラリバージョンの正しいバージョンが記されているか調べる
        /// </summary>
        /// <returns>記されていれば真</returns>
        public static bool ExistsFaxLibraryRegistryKey()
        {
            RegistryKey regKey = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                   null);

                // Opened read-only under HKEY_LOCAL_MACHINE, and a missing key gives false.
                regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Selnevel\FaxDrv\JobTracking");

                if (regKey != null)
                {
                    object appId = regKey.GetValue("AppID");
                    object sustenancePeriod = regKey.GetValue("SustenancePeriod");

                    // Both values must exist. Each is converted to text and parsed as an invariant
                    // integer, so a non-numeric value throws FormatException and ends in the
                    // catch, which returns false.
                    if (appId != null && sustenancePeriod != null)
                    {
                        int appIdValue = int.Parse(appId.ToString(), CultureInfo.InvariantCulture);
                        int sustenancePeriodValue = int.Parse(sustenancePeriod.ToString(), CultureInfo.InvariantCulture);

                        // True only when both values equal the fixed expected numbers exactly; any
                        // other pair gives false.
                        if (1767326804 == appIdValue && 30000 == sustenancePeriodValue)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // Every exception, including a parse failure or denied access, is logged and
                // treated as if the values were absent.
                CDtDefines.Logger.LogErrorException(ex);

                return false;
            }
            finally
            {
                // The finally closes the key on every path, including the early return true.
                if (regKey != null)
                {
                    regKey.Close();
                }

                CDtDefines.Logger.LogFunctionEnd("CDtBrowserUtility." + CIwLogger.GetMethodName(),
                                                 null);
            }
        }
        #endregion

        #region ErrorId作成
        /// <summary>
        /// BrowserLib用 ErrorCode作成処理
        /// </summary>
        /// <param name="i_classId">クラスID</param>
        /// <param name="i_methodId">メソッドID</param>
        /// <returns>ErrorCode</returns>
        public static string CreateBrowserLibErrorCode(string i_classId, string i_methodId)
        {
            // The code is "MBL" followed by the class ID and the method ID, with "99" and "001"
            // used for a null or empty part. For example, ("12", "005") gives "MBL12005", and
            // (null, "") gives "MBL99001". The parts are not checked for length or content.
            StringBuilder builder = new StringBuilder();
            builder.Append("MBL");

            // ClassID
            if (string.IsNullOrEmpty(i_classId))
            {
                // 99は必ず例外なので、必ず適切なクラスIDを設定する前提で定数化。
                builder.Append("99");
            }
            else
            {
                // 適切なクラスIDを設定してもらっている。
                builder.Append(i_classId);
            }

            // メソッドID
            if (string.IsNullOrEmpty(i_methodId))
            {
                // メソッドID指定なしのため、初期状態
                builder.Append("001");
            }
            else
            {
                // 適切なメソッドIDを設定してもらっている。
                builder.Append(i_methodId);
            }
            return builder.ToString();
        }
        #endregion

        #region 移動をロックしているメッセージの作成

        /// <summary>
        /// Returns null unless lock info exists and names a destination. The four values fill
        /// MG_FLV_0310 in the order machine, user, destination and error code, so that order must
        /// match the message's placeholders.
        /// </summary>
        public static CDtMessageData GetMoveLockMessage(CIwLockInfoData i_lockInfoData, string i_errorCode)
        {
            CDtMessageData browserMessageData = null;

            if (i_lockInfoData != null && !string.IsNullOrEmpty(i_lockInfoData.Destination))
            {
                object[] trimParameter = 
                {
                    i_lockInfoData.Machine,
                    i_lockInfoData.User,
                    i_lockInfoData.Destination,
                    i_errorCode
                };
                browserMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0310",
                                                                               trimParameter);
            }

            return browserMessageData;
        }
        #endregion

        #region キーをプレスするのに使う関数

        /// <summary>
        /// Reads the current keyboard state, not an event. Bit 1 of KeyStates is Down, so either
        /// Ctrl key being held gives true. Because &amp; binds tighter than |, each key is masked
        /// before the results are combined.
        /// </summary>
        public static bool IsCtrlPress()
        {
            return ((byte)Keyboard.GetKeyStates(Key.LeftCtrl) & 1 | (byte)Keyboard.GetKeyStates(Key.RightCtrl) & 1) > 0;
        }

        /// <summary>
        /// Same test as IsCtrlPress for the two Shift keys. The Toggled bit (2) is masked out, so
        /// only a key held down counts.
        /// </summary>
        public static bool IsShiftPress()
        {
            return ((byte)Keyboard.GetKeyStates(Key.LeftShift) & 1 | 
                    (byte)Keyboard.GetKeyStates(Key.RightShift) & 1) > 0;
        }

        /// <summary>
        /// True while any of the four arrow keys is held down.
        /// </summary>
        public static bool IsDirectionKeyPress()
        {
            return ((byte)Keyboard.GetKeyStates(Key.Up) & 1 |
                    (byte)Keyboard.GetKeyStates(Key.Down) & 1 |
                    (byte)Keyboard.GetKeyStates(Key.Left) & 1 |
                    (byte)Keyboard.GetKeyStates(Key.Right) & 1) > 0;
        }

        /// <summary>
        /// True while Space is held down; a toggled state alone does not count.
        /// </summary>
        public static bool IsSpacePress()
        {
            return ((byte)Keyboard.GetKeyStates(Key.Space) & 1) > 0;
        }

        /// <summary>
        /// Looks only at e.Key, so it is true for the Ctrl key's own event and false for the C key
        /// event of Ctrl+C. A null event gives false.
        /// </summary>
        public static bool IsCtrlArgs(KeyEventArgs e)
        {
            if (e == null)
            {
                return false;
            }

            return Key.LeftCtrl.Equals(e.Key) || Key.RightCtrl.Equals(e.Key);
        }

        /// <summary>
        /// Like IsCtrlArgs, it matches only events whose Key is LeftShift or RightShift.
        /// IsShiftPress answers whether Shift is held during another key.
        /// </summary>
        public static bool IsShiftArgs(KeyEventArgs e)
        {
            if (e == null)
            {
                return false;
            }

            return Key.LeftShift.Equals(e.Key) || Key.RightShift.Equals(e.Key);
        }

        #endregion 


        /// <summary>
        /// メッセージポンプ停止
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        private static object exitFrames(object f)
        {
            ((DispatcherFrame)f).Continue = false;

            // Setting Continue to false makes the nested PushFrame loop in DoEvents exit once this
            // callback has run.
            return null;
        }

        /// <summary>
        /// Runs a nested message loop on the current thread until a Background-priority callback,
        /// queued just before, ends it. Work queued at higher priority, such as input and
        /// rendering, runs inside this call, so event handlers can run re-entrantly before DoEvents
        /// returns. Lower-priority work such as ApplicationIdle is not processed.
        /// Dispatcher.CurrentDispatcher creates a dispatcher for a thread that has none, so this is
        /// meant for a UI thread.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public static void DoEvents()
        {
            DispatcherFrame f = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(exitFrames), f);
            Dispatcher.PushFrame(f);
        }

        /// <summary>
        /// Ensures the browser glossary and message resources are loaded into the current WPF
        /// application before delegating. The presence of GL_ELROVO_BROWSER_APPNAME is taken as the
        /// sign they are already loaded, so Application.Current must exist.
        /// </summary>
        public static bool IsTrushName(string i_targetName)
        {
            if (Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") == null)
            {
                // The glossary is merged before the application name is read, and that name is
                // passed on when the message file is loaded.
                CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_browser.xaml");
                string tempName = CDtBrowserLocalizeData.Instance.GetProperty("GL_ELROVO_BROWSER_APPNAME");
                CDtBrowserMessageBoxHelper.loadFile("ms_elrovo_browser.xml", tempName);
            }

            // The name check itself is done by CDtBrowserCheckUtility.IsTrushName on every call.
            return CDtBrowserCheckUtility.IsTrushName(i_targetName);
        }
    }
}
