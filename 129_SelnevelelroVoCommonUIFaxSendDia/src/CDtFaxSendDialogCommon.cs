/*
 * Supplies shared helpers for the fax send dialogs: dialog window setup, list view column sorting,
 * input checks on fax numbers and text lengths, and lookups of data folders, address book files,
 * printer device addresses and reply address XML. Column sorting keeps per-ListView state in a
 * static dictionary: InitializeListViewSort must run first; SortDirection records the clicked
 * column and direction, UpdateSort applies it to the items, setHeaderTemplate swaps the header
 * arrows, and ShutdownListViewSort drops the entry. Both byte-limit truncations share one loop
 * that counts bytes in either the system default code page or UTF-16. Registry reads follow a
 * printer's port name to the standard TCP/IP port settings to find the device's host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;
using Microsoft.Win32;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// FAX送信ダイアログの共通処理クラス
    /// </summary>
    internal static class CDtFaxSendDialogCommon
    {
        #region 定数
        /// <summary>
        /// アプリケーションデータのコンポーネント名(FAX送信ダイアログはブラウザのデータを使用する)
        /// </summary>
        private const string APP_DATA_COMPONENT_NAME = "Browser";

        /// <summary>
        /// 出力バーのユーザデータフォルダ名
        /// </summary>
        private const string OUTPUTBAR_LOCAL_FOLDER_NAME = "OutputBar";

        /// <summary>
        /// プリンタのポート名を保持するレジストリキー(プリンタ名のサブキーの"Port"値)
        /// </summary>
        private const string PRINTERS_REGISTRY_KEY = @"SYSTEM\CurrentControlSet\Control\Print\Printers\";

        /// <summary>
        /// 標準TCP/IPポートの設定を保持するレジストリキー(ポート名のサブキーの"HostName"/"IPAddress"値)
        /// </summary>
        private const string TCPIP_PORTS_REGISTRY_KEY = @"SYSTEM\CurrentControlSet\Control\Print\Monitors\Standard TCP/IP Port\Ports\";

        /// <summary>
        /// 昇順ソート時の列ヘッダテンプレートのリソースキー
        /// </summary>
        private const string HEADER_TEMPLATE_ARROW_UP = "HeaderTemplateArrowUp";

        /// <summary>
        /// 降順ソート時の列ヘッダテンプレートのリソースキー
        /// </summary>
        private const string HEADER_TEMPLATE_ARROW_DOWN = "HeaderTemplateArrowDown";

        /// <summary>
        /// ソートしていない列ヘッダテンプレートのリソースキー
        /// </summary>
        private const string HEADER_TEMPLATE_DEFAULT = "HeaderTemplateDefault";

        /// <summary>
        /// ウィンドウスタイル取得・設定のインデックス
        /// </summary>
        private const int GWL_STYLE = -16;

        /// <summary>
        /// 最小化ボタン
        /// </summary>
        private const int WS_MINIMIZEBOX = 0x20000;

        /// <summary>
        /// 最大化ボタン
        /// </summary>
        private const int WS_MAXIMIZEBOX = 0x10000;

        /// <summary>
        /// 基本データ格納フォルダのパス(言語に依存しないフォルダ)
        /// </summary>
        internal static readonly string NEUTRAL_XML_DATA_FOLDER_PATH =
            CIwAppEnvironment.GetCommonAppDataPath(APP_DATA_COMPONENT_NAME, LocaleType.Neutral) + Path.DirectorySeparatorChar;

        /// <summary>
        /// 基本イメージ格納フォルダのパス
        /// </summary>
        internal static readonly string IMAGE_DATA_FOLDER_PATH =
            CIwAppEnvironment.GetCommonAppDataPath(APP_DATA_COMPONENT_NAME, LocaleType.Neutral) + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar;
        #endregion

        #region メンバ
        /// <summary>
        /// ローカルユーザデータフォルダのパス(言語に依存しないフォルダ)
        /// </summary>
        private static string s_localUserNeutralAppDataPath;

        /// <summary>
        /// リストビュー毎のソート状態
        /// </summary>
        private static readonly Dictionary<ListView, CDtListViewSortInfo> s_listViewSortInfo = new Dictionary<ListView, CDtListViewSortInfo>();
        #endregion

        #region プロパティ
        /// <summary>
        /// ローカルユーザデータフォルダのパス(言語に依存しないフォルダ、末尾は区切り文字)
        /// </summary>
        internal static string LocalUserNeutralAppDataPath
        {
            get
            {
                // The path is built on first read and kept in the static field, so later reads
                // reuse the same string without asking the environment again.
                if (s_localUserNeutralAppDataPath == null)
                {
                    // A trailing separator is appended so callers can concatenate a folder or file
                    // name directly, as GetUserOutputBarDataFolderPath does with the output bar
                    // folder name.
                    s_localUserNeutralAppDataPath = CIwAppEnvironment.GetLocalAppDataPath(APP_DATA_COMPONENT_NAME, LocaleType.Neutral) + Path.DirectorySeparatorChar;
                }

                return s_localUserNeutralAppDataPath;
            }
        }
        #endregion

        #region ダイアログ共通処理
        /// <summary>
        /// ダイアログの共通プロパティ(オーナー、表示位置、タスクバー非表示)を設定する
        /// </summary>
        /// <param name="io_dialog">対象ダイアログ</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        internal static void InitializeDialogProperty(Window io_dialog, Window i_ownerWindow)
        {
            // Passing null for title and icon leaves both as set in XAML, so this overload only
            // applies the owner, position and taskbar settings.
            InitializeDialogProperty(io_dialog, i_ownerWindow, null, null);
        }

        /// <summary>
        /// ダイアログの共通プロパティ(オーナー、表示位置、タスクバー非表示、タイトル、アイコン)を設定する
        /// </summary>
        /// <param name="io_dialog">対象ダイアログ</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <param name="i_title">タイトル(nullの場合はXAMLの設定のまま)</param>
        /// <param name="i_icon">アイコン(nullの場合はXAMLの設定のまま)</param>
        internal static void InitializeDialogProperty(Window io_dialog, Window i_ownerWindow, string i_title, ImageSource i_icon)
        {
            // A null dialog is ignored rather than raising an exception.
            if (io_dialog == null)
            {
                return;
            }

            // Owner, startup position and taskbar visibility come from the shared helper, so
            // dialogs set up through either overload follow the same placement rules.
            SetBrowserDialogCommonProperty(io_dialog, i_ownerWindow);

            // Only null keeps the XAML title; an empty string is not null, so it replaces the
            // title with an empty one.
            if (i_title != null)
            {
                io_dialog.Title = i_title;
            }

            if (i_icon != null)
            {
                io_dialog.Icon = i_icon;
            }
        }

        /// <summary>
        /// ダイアログ表示時の共通プロパティを設定する
        /// </summary>
        /// <param name="io_targetWindow">対象ダイアログ</param>
        /// <param name="i_owner">オーナーウィンドウ</param>
        internal static void SetBrowserDialogCommonProperty(Window io_targetWindow, Window i_owner)
        {
            // A null target is ignored, so callers need not check before calling.
            if (io_targetWindow == null)
            {
                return;
            }

            // タスクバーに表示しない
            io_targetWindow.ShowInTaskbar = false;

            // 表示されていないウィンドウはオーナーに指定できないため、画面中央に表示する
            if (i_owner != null && i_owner.IsVisible)
            {
                // Owner and CenterOwner are set together, because WPF can centre a window on its
                // owner only when Owner is assigned.
                io_targetWindow.Owner = i_owner;
                io_targetWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                // Owner is cleared explicitly so that an owner assigned by an earlier call or in
                // XAML does not stay attached while the dialog centres on the screen.
                io_targetWindow.Owner = null;
                io_targetWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        /// <summary>
        /// 最小化ボタンと最大化ボタンを非表示にする(ウィンドウハンドル作成後に呼び出す)
        /// </summary>
        /// <param name="i_dialogWindow">ダイアログウィンドウ</param>
        internal static void DisableMinimizeButton(Window i_dialogWindow)
        {
            if (i_dialogWindow == null)
            {
                return;
            }

            // WindowInteropHelper.Handle is IntPtr.Zero until the Win32 window exists, which is
            // why this must run after the handle is created, for example from SourceInitialized;
            // before that the style calls cannot reach a window.
            IntPtr hwnd = new WindowInteropHelper(i_dialogWindow).Handle;
            // The current style is read first so that only the two button bits are cleared and
            // every other style bit is written back unchanged.
            int windowStyle = NativeMethods.GetWindowLong(hwnd, GWL_STYLE);
            // SetWindowLong returns the previous style, and a zero return is treated as a failure
            // signal; it is only logged, and no exception reaches the caller.
            if (NativeMethods.SetWindowLong(hwnd, GWL_STYLE, windowStyle & ~WS_MINIMIZEBOX & ~WS_MAXIMIZEBOX) == 0)
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "The return value of SetWindowLong is 0.");
            }
        }

        /// <summary>
        /// 画像ファイルからイメージを作成する
        /// </summary>
        /// <param name="i_imageFilePath">画像ファイルのパス</param>
        /// <returns>イメージ</returns>
        /// <exception cref="CDtFaxSendSetException">画像ファイルを読み込めない場合</exception>
        internal static BitmapSource CreateBitmapImage(string i_imageFilePath)
        {
            try
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad makes EndInit read the whole file into memory, so the file is not left
                // open afterwards, and a missing or unreadable file throws here inside the try
                // rather than later during rendering.
                image.CacheOption = BitmapCacheOption.OnLoad;
                // RelativeOrAbsolute lets the Uri constructor accept both absolute file paths and
                // relative strings without requiring a scheme.
                image.UriSource = new Uri(i_imageFilePath, UriKind.RelativeOrAbsolute);
                image.EndInit();
                // Freezing makes the bitmap read-only and usable from threads other than the one
                // that created it.
                image.Freeze();
                return image;
            }
            catch (SystemException e)
            {
                // Any SystemException from Uri parsing or image decoding is logged and rethrown as
                // CDtFaxSendSetException with the original as the inner exception, so callers need
                // to catch only that one type.
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtFaxSendSetException(e.Message, e);
            }
        }

        /// <summary>
        /// 待機中のメッセージを処理する
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        internal static void DoEvents()
        {
            // A nested dispatcher frame keeps the message loop running inside this call until the
            // frame's Continue flag becomes false.
            DispatcherFrame frame = new DispatcherFrame();
            // 優先度の高いメッセージを処理した後にフレームを抜ける
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(exitFrame), frame);
            // PushFrame blocks here while it processes queued work; because exitFrame was queued
            // at Background priority, everything of higher priority already waiting, such as input
            // and rendering, runs first, and then the frame ends and this method returns.
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// アドレス帳ファイルを選択するダイアログを表示する
        /// </summary>
        /// <param name="i_currentFilePath">前回選択したアドレス帳ファイルのパス</param>
        /// <returns>選択したファイルのパス(キャンセル時はnull)</returns>
        internal static string ShowAddressBookDialog(string i_currentFilePath)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // The extension supplies both the label and the pattern, so for an extension value E
            // the filter becomes "*E|*E", a single entry whose text and match are identical.
            dialog.Filter = "*" + CDtFaxSendDialogConstants.ABK_EXTENSION + "|*" + CDtFaxSendDialogConstants.ABK_EXTENSION;
            // CheckFileExists makes the dialog itself reject names of files that do not exist, so
            // a returned path named an existing file when it was chosen.
            dialog.CheckFileExists = true;
            // A previous file, when given, sets both the starting folder and the preselected name;
            // otherwise the dialog opens in its own default folder.
            if (!string.IsNullOrEmpty(i_currentFilePath))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(i_currentFilePath);
                dialog.FileName = Path.GetFileName(i_currentFilePath);
            }

            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as a cancel.
            if (dialog.ShowDialog() == true)
            {
                return dialog.FileName;
            }
            return null;
        }
        #endregion

        #region リストビュー
        /// <summary>
        /// リストビューの表示を更新する(変更通知のないリストの追加・削除を反映する)
        /// </summary>
        /// <param name="i_listView">リストビュー</param>
        internal static void RefreshListView(ListView i_listView)
        {
            if (i_listView != null)
            {
                // Items.Refresh rebuilds the view from the source, which is what shows adds and
                // removes on a collection that raises no change notifications; it also reapplies
                // the current SortDescriptions.
                i_listView.Items.Refresh();
            }
        }

        /// <summary>
        /// リストビューの列ソートを開始する
        /// </summary>
        /// <param name="i_listView">リストビュー</param>
        /// <param name="i_resources">列ヘッダテンプレートを持つリソース</param>
        internal static void InitializeListViewSort(ListView i_listView, ResourceDictionary i_resources)
        {
            if (i_listView == null)
            {
                return;
            }

            // Indexer assignment replaces any existing state for this list view, so calling this
            // again resets it to unsorted with ascending direction.
            s_listViewSortInfo[i_listView] = new CDtListViewSortInfo(i_resources);
            i_listView.Items.SortDescriptions.Clear();
            // Null as the sorted header gives every column the default header template, when the
            // resources provide one.
            setHeaderTemplate(i_listView, null);
        }

        /// <summary>
        /// リストビューの列ソートを終了する
        /// </summary>
        /// <param name="i_listView">リストビュー</param>
        internal static void ShutdownListViewSort(ListView i_listView)
        {
            if (i_listView != null)
            {
                // The static dictionary holds the ListView and its resources until this removal,
                // so each initialized list view stays referenced until it is shut down.
                s_listViewSortInfo.Remove(i_listView);
            }
        }

        /// <summary>
        /// クリックされた列でソートする。ソート中の列は昇順と降順を切り替え、別の列は昇順でソートする。
        /// </summary>
        /// <param name="i_listView">リストビュー</param>
        /// <param name="i_columnHeader">クリックされた列ヘッダ(Tagにソートするプロパティ名を持つ)</param>
        internal static void SortDirection(ListView i_listView, GridViewColumnHeader i_columnHeader)
        {
            CDtListViewSortInfo sortInfo;
            // Nothing happens for a list view that was never initialized or has already been shut
            // down.
            if (i_listView == null || i_columnHeader == null || !s_listViewSortInfo.TryGetValue(i_listView, out sortInfo))
            {
                return;
            }

            // The column's Tag carries the bound property name used as the sort key; a header
            // without a string Tag cannot be sorted.
            string propertyName = i_columnHeader.Tag as string;
            if (string.IsNullOrEmpty(propertyName))
            {
                return;
            }

            // Direction flips to descending only for a second click on the same column while it is
            // ascending. Example: clicking the column tagged "Name" three times gives Ascending,
            // Descending, Ascending; clicking another column afterwards always starts at
            // Ascending.
            if (propertyName.Equals(sortInfo.PropertyName) && sortInfo.Direction == ListSortDirection.Ascending)
            {
                sortInfo.Direction = ListSortDirection.Descending;
            }
            else
            {
                sortInfo.Direction = ListSortDirection.Ascending;
            }
            sortInfo.PropertyName = propertyName;

            // The direction is stored before UpdateSort and setHeaderTemplate run, and both read
            // that same value, so the arrow shown always matches the applied order.
            UpdateSort(i_listView);
            setHeaderTemplate(i_listView, i_columnHeader);
        }

        /// <summary>
        /// 現在のソート条件でリストビューを並べ直す(ItemsSourceを変更した後に呼び出す)
        /// </summary>
        /// <param name="i_listView">リストビュー</param>
        internal static void UpdateSort(ListView i_listView)
        {
            CDtListViewSortInfo sortInfo;
            // PropertyName stays null until a column has been clicked, so an unsorted list keeps
            // its source order here.
            if (i_listView == null || !s_listViewSortInfo.TryGetValue(i_listView, out sortInfo) || sortInfo.PropertyName == null)
            {
                return;
            }

            // DeferRefresh holds back view updates until the using block ends, so clearing and
            // adding the description cause one re-sort instead of two, and the list never briefly
            // appears unsorted.
            using (i_listView.Items.DeferRefresh())
            {
                // Clearing first keeps exactly one sort key; sorts are never stacked across
                // several columns.
                i_listView.Items.SortDescriptions.Clear();
                i_listView.Items.SortDescriptions.Add(new SortDescription(sortInfo.PropertyName, sortInfo.Direction));
            }
        }

        /// <summary>
        /// ソート中の列の見出しを取得する
        /// </summary>
        /// <param name="i_listView">リストビュー</param>
        /// <returns>ソート中の列ヘッダの表示文字列(ソートしていない場合は空文字列)</returns>
        internal static string GetSortColumnName(ListView i_listView)
        {
            // The header is found by matching its Tag to the stored property name, so the text
            // comes from the column currently in the GridView.
            GridViewColumnHeader header = getSortColumnHeader(i_listView);
            if (header != null && header.Content != null)
            {
                // Content is converted with ToString, so a header whose content is not a string
                // returns whatever that object's ToString gives.
                return header.Content.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// ソート方向を取得する
        /// </summary>
        /// <param name="i_listView">リストビュー</param>
        /// <returns>ソート方向(ソートしていない場合は昇順)</returns>
        internal static ListSortDirection GetSortDirection(ListView i_listView)
        {
            CDtListViewSortInfo sortInfo;
            if (i_listView != null && s_listViewSortInfo.TryGetValue(i_listView, out sortInfo))
            {
                return sortInfo.Direction;
            }
            // An uninitialized list view reports Ascending, the same default that a new sort state
            // starts with.
            return ListSortDirection.Ascending;
        }
        #endregion

        #region 入力値チェック
        /// <summary>
        /// 文字列のバイト数(既定のコードページ)が規定値を超えるか
        /// </summary>
        /// <param name="i_value">チェックする文字列</param>
        /// <param name="i_maxSize">最大バイト数</param>
        /// <returns>超える場合はtrue</returns>
        internal static bool IsByteCountOver(string i_value, int i_maxSize)
        {
            // Null or empty input is never reported as over the limit, whatever the value of
            // i_maxSize.
            if (string.IsNullOrEmpty(i_value))
            {
                return false;
            }
            // Encoding.Default is the system's default code page, so the same text can count to
            // different sizes on machines with different settings.
            return Encoding.Default.GetByteCount(i_value) > i_maxSize;
        }

        /// <summary>
        /// FAX名読み(宛先名のよみ)が有効か。日本仕様(FAXライブラリのライセンスモジュールがある)の場合に有効。
        /// </summary>
        /// <returns>有効な場合はtrue</returns>
        internal static bool IsValidFaxNameRead()
        {
            // Nothing here caches the result, so each call repeats the specification check.
            return Selnevel.elroVo.Browser.Common.CDtBrowserCheckUtility.IsJapanSpecification();
        }

        /// <summary>
        /// 文字列のバイト数(UTF-16)が規定値を超えるか
        /// </summary>
        /// <param name="i_value">チェックする文字列</param>
        /// <param name="i_maxSize">最大バイト数</param>
        /// <returns>超える場合はtrue</returns>
        internal static bool IsByteCountOverUnicode(string i_value, int i_maxSize)
        {
            if (string.IsNullOrEmpty(i_value))
            {
                return false;
            }
            // UTF-16 counts two bytes per char and four for a surrogate pair; for example "ABC" is
            // 6 bytes and is over a limit of 5.
            return Encoding.Unicode.GetByteCount(i_value) > i_maxSize;
        }

        /// <summary>
        /// 文字列をバイト数(既定のコードページ)が規定値以下になるように文字単位で切り詰める
        /// </summary>
        /// <param name="i_value">対象の文字列</param>
        /// <param name="i_maxSize">最大バイト数</param>
        /// <returns>切り詰めた文字列</returns>
        internal static string ByteCutString(string i_value, int i_maxSize)
        {
            // Shares the character-by-character loop in byteCutString; only the encoding used for
            // counting differs from ByteCutStringUnicode.
            return byteCutString(i_value, i_maxSize, Encoding.Default);
        }

        /// <summary>
        /// 文字列をバイト数(UTF-16)が規定値以下になるように文字単位で切り詰める
        /// </summary>
        /// <param name="i_value">対象の文字列</param>
        /// <param name="i_maxSize">最大バイト数</param>
        /// <returns>切り詰めた文字列</returns>
        internal static string ByteCutStringUnicode(string i_value, int i_maxSize)
        {
            return byteCutString(i_value, i_maxSize, Encoding.Unicode);
        }

        /// <summary>
        /// 取り込み文書に記載された相手先番号（返信先）をファクス宛先の一覧にする
        /// </summary>
        /// <param name="i_replyNumberTable">相手先番号（キー: 文書のパス、値: ファクス番号）</param>
        /// <returns>宛先の一覧（番号ごとに1件、文書の順）。表がない場合は null</returns>
        internal static IList<CDtFaxAddress> ConvertToFaxAddressList(IDictionary<string, string> i_replyNumberTable)
        {
            if (i_replyNumberTable == null)
            {
                return null;
            }

            List<CDtFaxAddress> addresses = new List<CDtFaxAddress>();
            // Enumeration order of the dictionary decides which document keeps a number: when two
            // documents carry the same number, only the first one enumerated becomes an address.
            foreach (KeyValuePair<string, string> entry in i_replyNumberTable)
            {
                // Empty numbers are dropped, and duplicates are matched ordinally on the raw text,
                // so "03-1234" and "031234" count as different numbers. Example: {A:"111", B:"",
                // C:"111", D:"222"} yields two addresses, 111 from A and 222 from D.
                if (string.IsNullOrEmpty(entry.Value) || addresses.Exists(x => string.Equals(x.FaxNumber, entry.Value, StringComparison.Ordinal)))
                {
                    continue;
                }
                CDtFaxAddress address = new CDtFaxAddress();
                address.FaxNumber = entry.Value;
                // SourcePath records which document supplied the number.
                address.SourcePath = entry.Key;
                addresses.Add(address);
            }
            // An empty list, not null, is returned when the table exists but holds no usable
            // number.
            return addresses;
        }

        /// <summary>
        /// FAX番号から区切りのハイフンを除く(番号の桁数チェック用)
        /// </summary>
        /// <param name="i_faxNumber">FAX番号</param>
        /// <returns>ハイフンを除いたFAX番号</returns>
        internal static string ReplaceFaxNumber(string i_faxNumber)
        {
            if (i_faxNumber == null)
            {
                return null;
            }
            // Only hyphens are removed; spaces and other separators stay, so "03-1234-5678"
            // becomes "0312345678" while "03 1234" is unchanged.
            return i_faxNumber.Replace("-", string.Empty);
        }

        /// <summary>
        /// 文字列がASCIIの表示可能文字(空白を含む)だけか
        /// </summary>
        /// <param name="i_value">チェックする文字列</param>
        /// <returns>ASCIIの表示可能文字だけの場合(空の場合を含む)はtrue</returns>
        internal static bool IsValueOfAscII(string i_value)
        {
            if (string.IsNullOrEmpty(i_value))
            {
                // Empty input counts as valid, so a required-field check has to be made
                // separately.
                return true;
            }
            foreach (char c in i_value)
            {
                // The range from space to tilde is printable ASCII; tab, newline and any non-ASCII
                // character, such as a full-width digit, fail.
                if (c < ' ' || c > '~')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 文字列の先頭が空白か
        /// </summary>
        /// <param name="i_value">チェックする文字列</param>
        /// <returns>先頭が空白の場合はtrue</returns>
        internal static bool IsValueOfHeadSpace(string i_value)
        {
            // Only the ordinary space character is checked; a leading tab or full-width space
            // returns false.
            return !string.IsNullOrEmpty(i_value) && i_value[0] == ' ';
        }

        /// <summary>
        /// 文字列が数字と記号(#と*)だけか。Fコードは空白も使用できる。
        /// </summary>
        /// <param name="i_value">チェックする文字列</param>
        /// <param name="i_isSpaceEnabled">空白を使用できるか</param>
        /// <returns>使用できる文字だけの場合(空の場合を含む)はtrue</returns>
        internal static bool IsValueOfNumberAndSymbolAndSpace(string i_value, bool i_isSpaceEnabled)
        {
            if (string.IsNullOrEmpty(i_value))
            {
                return true;
            }
            foreach (char c in i_value)
            {
                // Only ASCII digits 0 to 9 count as numbers, so full-width digits are rejected.
                // Example: "12#*" passes, "12 3" passes only when spaces are allowed, and "12-3"
                // always fails because a hyphen is never accepted here.
                bool isEnabled = (c >= '0' && c <= '9') || c == '#' || c == '*' || (i_isSpaceEnabled && c == ' ');
                if (!isEnabled)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 送信先リストに同じ送信先(FAX番号、ISDNサブアドレス、Fコード、通信モード、ダイヤル種別)があるか
        /// </summary>
        /// <param name="i_address">追加する送信先</param>
        /// <param name="i_addressList">送信先リスト</param>
        /// <param name="i_ignoreFaxNumberNullCheck">
        /// falseの場合、FAX番号のない送信先は重複としない。trueの場合、FAX番号のない送信先同士も比較する。
        /// </param>
        /// <returns>同じ送信先がある場合はtrue</returns>
        internal static bool IsDuplicatedAddress(CDtFaxAddress i_address, IList<CDtFaxAddress> i_addressList, bool i_ignoreFaxNumberNullCheck)
        {
            // A null address or list is reported as no duplicate.
            if (i_address == null || i_addressList == null)
            {
                return false;
            }
            // With the flag false, an address without a fax number is never reported as a
            // duplicate, so several such entries can sit in the list together.
            if (!i_ignoreFaxNumberNullCheck && string.IsNullOrEmpty(i_address.FaxNumber))
            {
                return false;
            }

            foreach (CDtFaxAddress address in i_addressList)
            {
                // All five fields must match. The three strings use isSameValue, so null and empty
                // count as equal, while mode and dial type are compared as values. Example:
                // {number "123", subaddress null} matches {number "123", subaddress ""} when the
                // other fields agree.
                if (isSameValue(address.FaxNumber, i_address.FaxNumber)
                    && isSameValue(address.ISDNSubAddress, i_address.ISDNSubAddress)
                    && isSameValue(address.FCode, i_address.FCode)
                    && address.CommunicationMode == i_address.CommunicationMode
                    && address.DialNumberType == i_address.DialNumberType)
                {
                    // The list is scanned in order and the scan stops at the first match.
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region ファイル・フォルダ
        /// <summary>
        /// 出力バーのユーザデータフォルダのパスを取得する(フォルダがない場合は作成する)
        /// </summary>
        /// <returns>出力バーのユーザデータフォルダのパス(末尾は区切り文字)</returns>
        internal static string GetUserOutputBarDataFolderPath()
        {
            string folderPath = LocalUserNeutralAppDataPath + OUTPUTBAR_LOCAL_FOLDER_NAME + Path.DirectorySeparatorChar;
            // CreateDirectory does nothing when the folder already exists and also creates any
            // missing parent folders, so calling it on every request is harmless; failures such as
            // denied access propagate to the caller.
            Directory.CreateDirectory(folderPath);
            return folderPath;
        }

        /// <summary>
        /// 装置から取得したアドレス帳を保存するアドレス帳ファイルのパスを取得する
        /// </summary>
        /// <param name="i_deviceName">プリンタ名</param>
        /// <returns>アドレス帳ファイルのパス(ファイル名はプリンタ名のファイル名に使用できない文字を"_"にしたもの)</returns>
        internal static string GetDeviceAbkFilePath(string i_deviceName)
        {
            StringBuilder fileName = new StringBuilder(i_deviceName);
            // Every character that Path reports as invalid in a file name, including backslashes
            // and colons, becomes an underscore. Example: a printer name "\\server\Fax" becomes
            // "__server_Fax".
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                fileName.Replace(invalidChar, '_');
            }
            // The length cap applies to the name before the extension is appended, so the whole
            // file name can exceed FILE_MAX_LENGTH by the length of the extension.
            if (fileName.Length > CDtFaxSendDialogConstants.FILE_MAX_LENGTH)
            {
                fileName.Length = CDtFaxSendDialogConstants.FILE_MAX_LENGTH;
            }

            return CDtFaxSendDialogConstants.DEVICE_ABK_FILE_PATH + fileName.ToString() + CDtFaxSendDialogConstants.ABK_EXTENSION;
        }

        /// <summary>
        /// プリンタの接続先装置のアドレスを取得する(標準TCP/IPポートのホスト名またはIPアドレス)
        /// </summary>
        /// <param name="i_deviceName">プリンタ名</param>
        /// <returns>装置アドレス(取得できない場合は空文字列)</returns>
        internal static string GetTargetDeviceAddress(string i_deviceName)
        {
            string deviceAddress = string.Empty;
            try
            {
                // Start and end are logged with the method name obtained through reflection, and
                // the end entry sits in finally so that it is written even when an exception
                // escapes.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Target={0}", i_deviceName);

                // The printer's key holds its port name; a missing printer, a missing value or a
                // failed registry read gives null, and the address then stays empty.
                string portName = getRegistryValue(PRINTERS_REGISTRY_KEY + i_deviceName, "Port");
                if (!string.IsNullOrEmpty(portName))
                {
                    string portKey = TCPIP_PORTS_REGISTRY_KEY + portName;
                    // HostName takes precedence, and IPAddress is read only when HostName is
                    // missing or empty. A port that is not a standard TCP/IP port has no key under
                    // that path, so both reads give null.
                    deviceAddress = getRegistryValue(portKey, "HostName");
                    if (string.IsNullOrEmpty(deviceAddress))
                    {
                        deviceAddress = getRegistryValue(portKey, "IPAddress");
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result={0}", deviceAddress);
            }
            // getRegistryValue can return null, so the coalesce makes sure callers always receive
            // a string.
            return deviceAddress ?? string.Empty;
        }

        /// <summary>
        /// 返信アドレスファイル(送信先リストのXML)を読み込む
        /// </summary>
        /// <param name="i_faxAddressXmlPath">返信アドレスファイルのパス</param>
        /// <returns>送信先リスト(ファイルがない場合は空)</returns>
        /// <exception cref="CDtFaxSendSetException">ファイルを読み込めない場合</exception>
        internal static IList<CDtFaxAddress> ReadFaxAddressXmlFile(string i_faxAddressXmlPath)
        {
            try
            {
                // The entries are copied into a new List, so the caller gets a mutable list
                // separate from whatever ReadFile returned.
                return new List<CDtFaxAddress>(CDtFaxAddressFile.ReadFile(i_faxAddressXmlPath));
            }
            catch (Exception e) when (e is XmlException || e is IOException || e is UnauthorizedAccessException || e is FormatException || e is OverflowException || e is ArgumentException || e is System.Security.Cryptography.CryptographicException)
            {
                // The filter turns XML, IO, access, number format, argument and cryptographic
                // failures into CDtFaxSendSetException with a fixed XML load message; any other
                // exception type passes through unchanged.
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtFaxSendSetException(CDtFaxSendSetException.MESSAGE_XML_LOAD_ERROR, e);
            }
        }
        #endregion

        #region private メソッド
        /// <summary>
        /// DoEventsのフレームを終了する
        /// </summary>
        /// <param name="i_frame">フレーム</param>
        /// <returns>null</returns>
        private static object exitFrame(object i_frame)
        {
            ((DispatcherFrame)i_frame).Continue = false;
            // Setting Continue to false on the frame passed in makes PushFrame in DoEvents return;
            // the null result is not used by the dispatcher operation.
            return null;
        }

        /// <summary>
        /// 文字列を指定のエンコードのバイト数が規定値以下になるように文字単位で切り詰める
        /// </summary>
        /// <param name="i_value">対象の文字列</param>
        /// <param name="i_maxSize">最大バイト数</param>
        /// <param name="i_encoding">バイト数を数えるエンコード</param>
        /// <returns>切り詰めた文字列</returns>
        private static string byteCutString(string i_value, int i_maxSize, Encoding i_encoding)
        {
            // The string is returned unchanged, including null, when it already fits, so the loop
            // runs only when cutting is needed.
            if (string.IsNullOrEmpty(i_value) || i_encoding.GetByteCount(i_value) <= i_maxSize)
            {
                return i_value;
            }

            // length counts the chars taken so far and byteCount their encoded size.
            int length = 0;
            int byteCount = 0;
            while (length < i_value.Length)
            {
                // サロゲートペアは分割しない
                int charLength = char.IsSurrogatePair(i_value, length) ? 2 : 1;
                // Each character, or each surrogate pair as one unit, is measured on its own and
                // added while the total stays within the limit. Example with UTF-16 and a limit of
                // 5: A gives 2, B gives 4, C would give 6, so "AB" is returned.
                int charByteCount = i_encoding.GetByteCount(i_value.Substring(length, charLength));
                // The loop stops at the first character that does not fit and never skips ahead to
                // a smaller one; a limit of zero or less returns an empty string.
                if (byteCount + charByteCount > i_maxSize)
                {
                    break;
                }
                byteCount += charByteCount;
                length += charLength;
            }
            return i_value.Substring(0, length);
        }

        /// <summary>
        /// 文字列が等しいか(nullと空文字列は等しいとする)
        /// </summary>
        /// <param name="i_value1">文字列1</param>
        /// <param name="i_value2">文字列2</param>
        /// <returns>等しい場合はtrue</returns>
        private static bool isSameValue(string i_value1, string i_value2)
        {
            // Ordinal comparison is case-sensitive and culture-independent, and null is mapped to
            // empty, so null and "" compare equal.
            return string.Equals(i_value1 ?? string.Empty, i_value2 ?? string.Empty, StringComparison.Ordinal);
        }

        /// <summary>
        /// ソート中の列ヘッダを取得する
        /// </summary>
        /// <param name="i_listView">リストビュー</param>
        /// <returns>ソート中の列ヘッダ(ソートしていない場合はnull)</returns>
        private static GridViewColumnHeader getSortColumnHeader(ListView i_listView)
        {
            CDtListViewSortInfo sortInfo;
            GridView gridView = (i_listView != null) ? i_listView.View as GridView : null;
            // Null is returned when the view is not a GridView, when sorting was never
            // initialized, or when no column has been sorted yet.
            if (gridView == null || !s_listViewSortInfo.TryGetValue(i_listView, out sortInfo) || sortInfo.PropertyName == null)
            {
                return null;
            }

            // The first column whose header Tag equals the stored property name wins; a column
            // whose Header is plain text rather than a GridViewColumnHeader is never matched.
            foreach (GridViewColumn column in gridView.Columns)
            {
                GridViewColumnHeader header = column.Header as GridViewColumnHeader;
                if (header != null && sortInfo.PropertyName.Equals(header.Tag as string))
                {
                    return header;
                }
            }
            return null;
        }

        /// <summary>
        /// 列ヘッダのテンプレートをソート状態に合わせて設定する(リソースにないテンプレートは設定しない)
        /// </summary>
        /// <param name="i_listView">リストビュー</param>
        /// <param name="i_sortedHeader">ソート中の列ヘッダ(nullの場合は全列ソートなし)</param>
        private static void setHeaderTemplate(ListView i_listView, GridViewColumnHeader i_sortedHeader)
        {
            CDtListViewSortInfo sortInfo;
            GridView gridView = i_listView.View as GridView;
            // Without resources nothing changes, so headers keep whatever templates they already
            // have.
            if (gridView == null || !s_listViewSortInfo.TryGetValue(i_listView, out sortInfo) || sortInfo.Resources == null)
            {
                return;
            }

            foreach (GridViewColumn column in gridView.Columns)
            {
                string templateKey = HEADER_TEMPLATE_DEFAULT;
                // The sorted column is identified by reference to the clicked header object, not
                // by its Tag.
                if (i_sortedHeader != null && column.Header == i_sortedHeader)
                {
                    templateKey = (sortInfo.Direction == ListSortDirection.Ascending) ? HEADER_TEMPLATE_ARROW_UP : HEADER_TEMPLATE_ARROW_DOWN;
                }

                // A key missing from the resources yields null, and that column then keeps its
                // current template instead of having it cleared.
                DataTemplate template = sortInfo.Resources[templateKey] as DataTemplate;
                if (template != null)
                {
                    column.HeaderTemplate = template;
                }
            }
        }

        /// <summary>
        /// HKEY_LOCAL_MACHINEの文字列値を取得する
        /// </summary>
        /// <param name="i_keyName">キー名</param>
        /// <param name="i_valueName">値の名前</param>
        /// <returns>値(キーまたは値がない場合はnull)</returns>
        private static string getRegistryValue(string i_keyName, string i_valueName)
        {
            try
            {
                // OpenSubKey opens the key read-only and returns null for a missing key; the using
                // block closes the key handle.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(i_keyName))
                {
                    // A value of a non-string registry type, such as a DWORD, also gives null
                    // because of the as cast.
                    return (key != null) ? key.GetValue(i_valueName) as string : null;
                }
            }
            catch (System.Security.SecurityException e)
            {
                // Lack of permission is logged and treated the same as a missing value.
                CDtDefines.Logger.LogErrorException(e);
                return null;
            }
            catch (ArgumentException e)
            {
                // ArgumentException, for example from an over-long key name, is likewise logged
                // and mapped to null.
                CDtDefines.Logger.LogErrorException(e);
                return null;
            }
        }
        #endregion

        #region 内部クラス
        /// <summary>
        /// リストビューのソート状態
        /// </summary>
        private sealed class CDtListViewSortInfo
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_resources">列ヘッダテンプレートを持つリソース</param>
            internal CDtListViewSortInfo(ResourceDictionary i_resources)
            {
                Resources = i_resources;
                // A new state starts ascending with no property name, which UpdateSort and
                // getSortColumnHeader read as unsorted.
                Direction = ListSortDirection.Ascending;
            }

            /// <summary>列ヘッダテンプレートを持つリソース</summary>
            internal ResourceDictionary Resources { get; private set; }

            /// <summary>ソートするプロパティ名(ソートしていない場合はnull)</summary>
            internal string PropertyName { get; set; }

            /// <summary>ソート方向</summary>
            internal ListSortDirection Direction { get; set; }
        }

        /// <summary>
        /// Win32 API
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// SetLastError lets the Win32 error code be read with Marshal.GetLastWin32Error after
            /// a failed call; the callers here only log the failure.
            /// </summary>
            [DllImport("user32.dll", SetLastError = true)]
            internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

            [DllImport("user32.dll", SetLastError = true)]
            internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        }
        #endregion
    }
}
