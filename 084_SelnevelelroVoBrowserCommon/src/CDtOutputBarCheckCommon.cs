/*
 * Supplies the static checks the output bar runs before printing, mailing or faxing. Input text is
 * screened for restricted characters, selected items are tested for outputability, fax state and
 * annotation-capable formats, and installed printers and fax drivers are looked up. Several checks
 * show a message box owned by the given window and turn the user's answer into the return value.
 * The mail check passes each file path to isVariableBinderFile, which opens only IWB files and
 * rethrows disk-full and out-of-memory errors for the caller to report. The shortcut-key check
 * compares a new key against the output bar's own key list and the Ctrl+Shift input bindings, and
 * on a clash builds a sorted list of the other keys for the error message.
 */
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Utility;
using Selnevel.iW.Wrapper.FAXSDK.Managed;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 出力バーの機能に使用する共通データを保持するクラスです。
    /// </summary>
    public static class CDtOutputBarCheckCommon
    {
        /// <summary>
        /// 制限文字: ~"#%&*:<>?/\\{|}\\t\\n
        /// </summary>
        public const string RESTRICT_DATA = "~\"#%&*:<>?/\\{|}\\t\\n";

        /// <summary>
        /// 制限文字: 〇
        /// </summary>
        public const string RESTRICT_CHINESE_NUMERAL_ZERO = "〇";

        #region [制限文字: 定義]

        /// <summary>
        /// 制限文字: 定義パターン
        /// </summary>
        private const string RESTRICT_DATA_PATTERN = "[~\"#%&*:<>?/\\\\{|}\\t\\n]";

        /// <summary>
        /// 制限文字: 定義パターン(〇)
        /// </summary>
        private const string RESTRICT_CHINESE_NUMERAL_ZERO_PATTERN = "[〇]";

        #endregion

        #region [ショートカットキー パターン]

        /// <summary>
        /// ショートカットキー パターン1
        /// </summary>
        private static Regex s_shortcutKeyRegex = new Regex("[A-Z]");
        /// <summary>
        /// ショートカットキー パターン1
        /// </summary>
        public static Regex ShortcutKeyRegex
        {
            // One shared instance is returned on every call; IsMatch looks for any uppercase ASCII
            // letter anywhere in the text, so "a1B" matches and "ab1" does not.
            get { return s_shortcutKeyRegex; }
        }

        #endregion

        #region [URL形式チェック]

        /// <summary>
        /// URL形式チェック
        /// </summary>
        /// <param name="target">判定対象文字列</param>
        /// <returns>
        /// true:URL, false:URL以外
        /// </returns>
        public static bool IsUrlString(String target)
        {
            // 絶対Uriが有効な形式かどうかを決定します。
            if(Uri.IsWellFormedUriString(target, UriKind.Absolute))
            {
                // 絶対URIの場合のみtrue
                return true;
            }
            // Reached when the text is null, relative (such as "docs/a.txt") or not a well-formed
            // absolute URI.
            return false;
        }
        #endregion

        #region [制限文字列があるかを確認します ("): '～. '«. 'ㄱ. '≪.  '" # % & * : < > ? / \ { | } \t \n]
        /// <summary>
        /// 制限文字列があるかを確認します ("): '～. '«. 'ㄱ. '≪.  '" # % & * : < > ? / \ { | } \t \n
        /// </summary>
        /// <param name="i_inputValue">入力値</param>
        /// <returns>false:制限文字あり　true:制限文字なし</returns>
        public static bool CheckRestrict(string i_inputValue)
        {
            // A null input counts as free of restricted characters and returns true.
            if(null != i_inputValue)
            {
                // The pattern is a single character class, so one listed character anywhere fails
                // the check: "a#b" returns false, while "abc" returns true.
                Regex m_regex = new Regex(RESTRICT_DATA_PATTERN);
                return !m_regex.IsMatch(i_inputValue);
            }

            return true;
        }
        #endregion

        #region [制限文字列があるかを確認します(〇)]
        /// <summary>
        /// 制限文字列があるかを確認します(〇)
        /// </summary>
        /// <param name="i_inputValue">入力値</param>
        /// <returns>false:制限文字あり　true:制限文字なし</returns>
        public static bool CheckRestrictChineseNumeralZero(string i_inputValue)
        {
            // Same shape as CheckRestrict with a one-character class; null returns true, and any
            // occurrence of the character gives false.
            if(null != i_inputValue)
            {
                Regex m_regex = new Regex(RESTRICT_CHINESE_NUMERAL_ZERO_PATTERN);
                return !m_regex.IsMatch(i_inputValue);
            }

            return true;
        }
        #endregion

        #region [[メール送信]で選択されたファイルが変数バインダーかどうか判定する]
        /// <summary>
        /// [メール送信]で選択されたファイルが変数バインダーかどうか判定する
        /// </summary>
        /// <param name="i_filePathList">出力ファイルパス一覧</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        public static bool CheckVariableBinderFile(IList<String> i_filePathList, Window i_ownerWindow)
        {
            // A null list returns false, while an empty list skips the loop and returns true.
            if(null == i_filePathList) { return false; }

            // Stops at the first variable binder found, where the user's answer decides the result
            // and the remaining paths are not checked; with none found the method returns true.
            foreach(var filePath in i_filePathList)
            {
                try
                {
                    //[ファイル形式] CDtBrowserFileKind.IwbVariableFileNormal
                    if(isVariableBinderFile(filePath))
                    {
                        var data = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0118", CDtBrowserErrorCodeManager.Instance.GetProperty("201", 2));
                        // Only a Yes answer lets output continue; any other button returns false.
                        return (CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, data).MessageResult == DtMessageResult.Yes);
                    }
                }
                // IWBの読込や上書きエラー（を流用）
                catch(CDtDiskNoSpaceException ex)
                {
                    // Disk-full and out-of-memory errors are rethrown by isVariableBinderFile and
                    // end here, where they are logged and reported and make the result false;
                    // other read errors never reach this point.
                    CDtDefines.Logger.LogErrorException(ex);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0030", CDtBrowserErrorCodeManager.Instance.GetProperty("202", 2)));
                    return false;
                }
                catch(OutOfMemoryException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty("203", 2)));
                    return false;
                }
            }
            return true;
        }

        #region [バインダーファイルが変数バインダーかどうか判定する]
        /// <summary>
        /// バインダーファイルが変数バインダーかどうか判定する
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>判定結果</returns>
        private static Boolean isVariableBinderFile(string i_filePath)
        {
            Boolean m_result;
            // Only IWB files are opened; any other path counts as not variable without the file
            // being touched.
            if(CDtBrowserCheckUtility.IsIwb(i_filePath))
            {
                try
                {
                    m_result = CDtBinderFile.HasVariableDBFeild(i_filePath);
                }
                catch(CDtDiskNoSpaceException)
                {
                    // Rethrown so CheckVariableBinderFile can show its own disk-full message
                    // instead of treating the file as plain.
                    throw;
                }
                catch(OutOfMemoryException)
                {
                    // ダミー判定をしないように仕様を変更
                    throw;
                }
                catch(Exception ex)
                {
                    // Any other failure while reading the binder is logged, and the file counts as
                    // not variable, so output goes on without the warning.
                    CDtDefines.Logger.LogErrorException(ex);
                    m_result = false;
                }
            }
            else
            {
                // IWB以外
                return false;
            }
            return m_result;
        }
        #endregion

        #endregion // [メール送信]で選択されたファイルが変数バインダーかどうか判定する

        #region [ファックス送信：バインダーを指定したときの注意表示]
        /// <summary>
        /// ファックス送信：バインダーを指定したときの注意表示
        /// </summary>
        /// <param name="i_targetItems">選択されているファイル一覧</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        public static void CheckBinderFax(IList<IDtViewItemInfo> i_targetItems, Window i_ownerWindow)
        {
            // A null list skips the warning entirely.
            if(null == i_targetItems)
            {
                return;
            }

            bool m_isExistIwb = false;
            // バインダーフォーマットがあるかをチェックする
            foreach(IDtViewItemInfo item in i_targetItems)
            {
                // Only the file name is checked; one IWB item is enough to show the warning.
                if(CDtBrowserCheckUtility.IsIwb(item.FileLeafName))
                {
                    m_isExistIwb = true;
                    break;
                }
            }
            if(!m_isExistIwb)
            {
                return;
            }

            // Settings come from the shared CDtOutputSettings instance; the key defaults to true
            // when absent, so the warning shows until the user turns it off.
            CDtOutputSettings m_outputSettings = CDtOutputSettings.GetInstance();
            // チェックボックス付き確認メッセージの表示チェックオン状態の場合は表示する
            if(m_outputSettings.GetItem("BinderFaxMessage", true))
            {
                // バインダーを指定したとき、「このIWBに含まれているすべてのフォーマットがライトボックスレベルのみで作成している場合
                // はファックス送信した内容とプレビューに差が生じる可能性があります」のメッセージを表示する
                CDtMessageData m_message = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0115");
                // Ticking the box in the dialog stores false under the same key and saves it at
                // once, so later calls skip the message.
                if(CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, m_message).CheckBoxResult)
                {
                    // チェックあり
                    m_outputSettings.SetItem("BinderFaxMessage", bool.FalseString);
                    m_outputSettings.Save();
                }
            }
        }
        #endregion

        #region [アノテーション付きファイルが含まれているか]
        /// <summary>
        /// アノテーション付きファイルが含まれているか
        /// </summary>
        /// <param name="i_items">判定対象</param>
        /// <returns>true：含まれている false：含まれていない</returns>
        public static bool IsContainAnnotationFile(IList<IDtViewItemInfo> i_items)
        {
            // Null or empty returns false.
            if(null == i_items || i_items.Count == 0)
            {
                return false;
            }

            foreach(IDtViewItemInfo item in i_items)
            {
                // Any item with a PDF, IWB, IWD or IWE name makes the result true; the decision
                // rests on the file name only.
                if(CDtBrowserCheckUtility.IsPdf(item.FileLeafName)
                    || CDtBrowserCheckUtility.IsIwb(item.FileLeafName)
                    || CDtBrowserCheckUtility.IsIwd(item.FileLeafName)
                    || CDtBrowserCheckUtility.IsIwe(item.FileLeafName)
                    )
                {
                    return true;
                } 
            }

            return false;
        }
        #endregion

        #region [プリンタ名が存在する]
        /// <summary>
        /// プリンタ名が存在する
        /// </summary>
        /// <param name="i_deviceName">プリンタ名</param>
        /// <returns>true：プリンタ名が存在する false：プリンタ名が存在しない</returns>
        public static bool IsContainsInstalledPrinters(string i_deviceName)
        {
            bool m_isSuccessFlag = false;
            PrinterSettings.StringCollection m_printerSettings = null;
            try
            {
                // Enumerating installed printers can throw Win32Exception; that case is logged
                // with its error code and reported as printer not found.
                m_printerSettings = PrinterSettings.InstalledPrinters;
            }
            // [No.522573 20150610] Win32Exception発生時に出力バーの印刷ボタンを押下するとハングアップする
            catch(Win32Exception ex)
            {
                CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", ex.Message, ex.ErrorCode);
                return false;
            }
            // Names compare ordinally and case-insensitively, so "Office Printer" matches "office
            // printer"; a null device name matches nothing and gives false.
            foreach(string item in m_printerSettings)
            {
                // デバイス名（プリンタ名）を引数に当てはめて、ローカルに登録されたプリンタ名が存在するか
                if(item.Equals(i_deviceName, StringComparison.OrdinalIgnoreCase))
                {
                    m_isSuccessFlag = true;
                    break;
                }
            }
            return m_isSuccessFlag;
        }
        #endregion

        #region [送信可能ファイル一覧かどうかを判定する]
        /// <summary>
        /// 送信可能ファイル一覧かどうかを判定する
        /// </summary>
        /// <param name="items">判定対象</param>
        /// <returns>判定結果</returns>
        public static bool IsOutputItemList(IList<IDtViewItemInfo> items)
        {
            // Null or empty returns false; otherwise every item must be outputtable and of type
            // File, so one folder or non-outputtable entry fails the whole list.
            if(items != null && items.Count > 0)
            {
                foreach(IDtViewItemInfo item in items)
                {
                    if(!item.CanOutput || item.ViewItemType != DtFileType.File)
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }
        #endregion

        #region [フォルダと紙封筒を含まない送信可能ファイル一覧かどうかを判定する]
        /// <summary>
        /// フォルダと紙封筒を含まない送信可能ファイル一覧かどうかを判定する
        /// </summary>
        /// <param name="items">判定対象</param>
        /// <returns>判定結果(true:フォルダと紙封筒を含まない、かつ、複数送信対応のみである false:送信可能ファイル)</returns>
        public static bool IsFileFolerItemList(IList<IDtViewItemInfo> items)
        {
            // Null or empty returns false.
            if(items != null && items.Count > 0)
            {
                // Counts items that can only be sent alone, and at most one is allowed. For items
                // [multi, single, single] the count reaches 2 on the third item and the method
                // returns false, while [multi, single] returns true.
                int m_count = 0;
                foreach(IDtViewItemInfo item in items)
                {
                    // フォルダ、紙封筒のみの場合、false
                    if(!item.CanOutput)
                    {
                        return false;
                    }
                    // 単体送信のみであるファイル（発信中のファイル等）が2つ以上ある場合
                    if(!item.CanMultiOutput)
                    {
                        m_count += 1;
                        if(m_count > 1)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            return false;
        }
        #endregion

        #region [ファックスファイルのリストかどうかを判定する]
        /// <summary>
        /// ファックスファイルのリストかどうかを判定する
        /// </summary>
        /// <param name="i_items">判定対象</param>
        /// <returns>判定結果</returns>
        public static bool IsFaxItemList(IList<IDtViewItemInfo> i_items)
        {
            // True as soon as one item wraps a CDtFaxItem, so a mixed list counts as a fax list;
            // null or empty gives false.
            if(i_items != null && i_items.Count > 0)
            {
                foreach(IDtViewItemInfo item in i_items)
                {
                    if(item.ItemInfo is CDtFaxItem)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region [ファックス発信中かどうかを判定する]
        /// <summary>
        /// ファックス発信中かどうかを判定する
        /// </summary>
        /// <param name="i_items">判定対象</param>
        /// <returns>判定結果</returns>
        public static bool CheckFaxItemStatus(IList<IDtViewItemInfo> i_items)
        {
            // Returns false when any item's fax is in Processing state; a null or empty list
            // returns true.
            if(i_items != null && i_items.Count > 0)
            {
                foreach(IDtViewItemInfo item in i_items)
                {
                    CDtFaxItem fax = item.ItemInfo as CDtFaxItem;
                    if(fax.Status == DtFaxStatus.Processing)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion

        #region [再送信対象となるデバイスのドライバーがインストールされているか確認する]
        /// <summary>
        /// 再送信対象となるデバイスのドライバーがインストールされているか確認する
        /// </summary>
        /// <param name="i_deviceName">デバイス名</param>
        /// <param name="i_isCheckDriver">ドライバー確認フラグ</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>true:ドライバーがインストールされている</returns>
        public static bool CheckBeforeResend(string i_deviceName, bool i_isCheckDriver, Window i_ownerWindow)
        {
            // When i_isCheckDriver is false no lookup happens and the resend is allowed.
            if(i_isCheckDriver)
            {
                // Fax送信可能デバイスのドライバー情報取得
                IDictionary<string, string> m_driverNames = CDtOutputBarData.GetInstance().GetTableData(DtOutputBarStringStringTableData.DriverForFaxLibrary);
                // GetFaxDevices takes a list, so the single device name is wrapped in a
                // one-element collection and matched against the driver table from
                // CDtOutputBarData.
                IList<string> m_deviceNames = new Collection<string> { i_deviceName };
                // 指定したデバイス名のドライバー情報が存在するかどうか
                var driver = CDtPrinterUtility.GetFaxDevices(m_deviceNames, m_driverNames);
                // 指定されたデバイスのドライバーがローカルにインストールされていないかどうか
                if(driver.Count == 0) 
                {
                    // Only an explicit No cancels; any other answer lets the resend go ahead
                    // without a driver.
                    if(CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FHL_0024")).MessageResult == DtMessageResult.No)
                    {
                        return false; // No: 送信取消
                    }
                }
            }

            return true;
        }
        #endregion

        #region [排他チェック用IDの一覧]
        /// <summary>
        /// 排他チェック用IDの一覧
        /// </summary>
        /// <param name="i_id">ID</param>
        /// <returns>排他対象true,その他false</returns>
        public static bool IsWorkIcon(string i_id)
        {
            // Exact, case-sensitive match against five ribbon button IDs; any other ID, including
            // null, returns false.
            if(i_id == "FAX_RIBBONTAB_FAX_BUTTON"
               || i_id == "FAX_RIBBONTAB_MAIL_BUTTON"
               || i_id == "FAX_RIBBONTAB_MOVE_CHARGE_BUTTON"
               || i_id == "FAX_RIBBONTAB_MOVE_PROCESSED_BUTTON"
               || i_id == "PRINT_DOCUMENT_RIBBONTAB_PRINTER_BUTTON")
            {
                return true;
            }
            return false;
        }
        #endregion

        #region [IsDuplicatedShortcutKey[出力バー]V.5.2.1]
        /// <summary>
        /// IsDuplicatedShortcutKey[出力バー]
        /// </summary>
        /// <param name="i_newShortcutKeyText">ショートカットキー番号</param>
        /// <param name="i_currentIconInfo">アイコン情報</param>
        /// <param name="i_shortcutKeyList">ショートカットキーのリスト</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns></returns>
        public static bool IsDuplicatedShortcutKey(string i_newShortcutKeyText, CDtOutputIconInfo i_currentIconInfo, IDictionary<string, Key> i_shortcutKeyList, Window i_ownerWindow)
        {
            // Null or empty text means no key was chosen and is never a duplicate.
            if(string.IsNullOrEmpty(i_newShortcutKeyText))
            {
                // ユーザがショートカット番号を選択していないため、処理しない
                return false;
            }

            // 現在選択されているショートカット番号を探す
            if(i_currentIconInfo != null && i_currentIconInfo.ShortcutKey != null)
            {
                // 対象のアイコンがすでにショートカットキーを持っているなら、対象外にする
                Key m_key = i_currentIconInfo.ShortcutKey.Key;
                // Picking the key the icon already has is not a clash, and returning here keeps
                // the icon's own entry in the list from matching itself below.
                if(m_key.ToString().Equals(i_newShortcutKeyText))
                {
                    return false;
                }
            }

            #region[V.5.2.1用ショートカット重複チェック]
            // 出力バー用のショートカットキーリストに要素があるなら処理を行う
            if(i_shortcutKeyList != null)
            {
                // キーがすでにショートカットキーに含まれているか
                foreach(Key key in i_shortcutKeyList.Values)
                {
                    // Keys are compared by their Key enum name, so the text must use the same
                    // spelling that Key.ToString() produces.
                    if(key.ToString().Equals(i_newShortcutKeyText))
                    {
                        // 重複しているなら以下の動きをする
                        #region [ショートカットキー重複メッセージ表示]
                        // ショートカットの文字列作成
                        string m_other_shortcutKeys = getShortcutKeysString(i_currentIconInfo, i_shortcutKeyList);
                        // 詳細エラーコードの取得
                        string m_errorCode = CDtOutputBarException.GetErrorCode("014");
                        // エラーメッセージ作成
                        CDtMessageData errorMessage = CDtOutputBarException.GetErrorMessage("MG_OTB_0163", m_errorCode, m_other_shortcutKeys);
                        // エラーメッセージ表示
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, errorMessage);
                        #endregion
                        // ボタン重複で使用
                        return true;
                    }
                }
            }
            #endregion

            #region[InputBindings用ショートカットキー重複チェック]
            // 制御キーの組み合わせ
            ModifierKeys m_modifier = ModifierKeys.Control | ModifierKeys.Shift;
            // 制御キーの組み合わせチェック用ショートカットキー
            KeyGesture m_changeKeyGesture = new KeyGesture((Key)Enum.Parse(typeof(Key), i_newShortcutKeyText), m_modifier);
            // Second check: the key combined with Ctrl+Shift is looked up among the registered
            // input bindings, and Enum.Parse above throws ArgumentException if the text names no
            // Key member. Both kinds of clash show message MG_OTB_0163 and differ only in the
            // detail code.
            if(CDtInputBindingsManager.GetInstance().IsContainInputBindingList(m_changeKeyGesture))
            {
                #region [ショートカットキー重複メッセージ表示]
                // ショートカットの文字列作成
                string m_other_shortcutKeys = getShortcutKeysString(i_currentIconInfo, i_shortcutKeyList);
                // 詳細エラーコードの取得
                string m_errorCode = CDtOutputBarException.GetErrorCode("015");
                // エラーメッセージ作成
                CDtMessageData errorMessage = CDtOutputBarException.GetErrorMessage("MG_OTB_0163", m_errorCode, m_other_shortcutKeys);
                // エラーメッセージ表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, errorMessage);
                #endregion
                // ボタン重複で使用
                return true;
            }
            #endregion
            // No clash was found in either list.
            return false;
        }

        #region[getShortcutKeysString]
        /// <summary>
        /// getShortcutKeysString
        /// </summary>
        /// <param name="i_currentIconInfo"></param>
        /// <param name="i_shortcutKeyList"></param>
        /// <returns></returns>
        private static string getShortcutKeysString(CDtOutputIconInfo i_currentIconInfo, IDictionary<string, Key> i_shortcutKeyList)
        {
            // Key.None means the icon has no key, so only list entries equal to Key.None are left
            // out.
            Key m_currentKey = Key.None;
            // 現在選択されているショートカット番号を探す
            if(i_currentIconInfo != null && i_currentIconInfo.ShortcutKey != null)
            {
                m_currentKey = i_currentIconInfo.ShortcutKey.Key;
            }

            // 出力バー用ショートカットキーリスト（現在選択されているショートカットキー以外）
            List<string> m_other_shorcutkeys = new List<string>();
            if(i_shortcutKeyList != null)
            {
                // The icon's own key is skipped so the message lists only keys held by other
                // entries.
                foreach(Key key in i_shortcutKeyList.Values)
                {
                    if(!m_currentKey.Equals(key))
                    {
                        m_other_shorcutkeys.Add(key.ToString());
                    }
                }
            }
            // InputBindings用ショートカットキーリスト
            ModifierKeys m_modifier = ModifierKeys.Control | ModifierKeys.Shift;
            // Only gestures whose modifiers are exactly Ctrl+Shift are added, matching the
            // combination IsDuplicatedShortcutKey checks; null gestures are skipped.
            foreach(KeyGesture key in CDtInputBindingsManager.GetInstance().GetKeyGestureList())
            {
                if(key != null)
                {
                    if(m_modifier.Equals(key.Modifiers))
                    {
                        m_other_shorcutkeys.Add(key.Key.ToString());
                    }
                }
            }
            // Default string sort, then the names are joined with " , "; keys B and A plus gesture
            // C give "A , B , C".
            m_other_shorcutkeys.Sort();

            // Starts as null so the separator goes only between entries; with no keys at all the
            // method returns null.
            string other_shorcutkeys = null;
            foreach(string shortcutkey in m_other_shorcutkeys)
            {
                if(null != other_shorcutkeys)
                {
                    other_shorcutkeys += " , ";
                }
                other_shorcutkeys += shortcutkey;
            }

            return other_shorcutkeys;
        }
        #endregion

        #endregion
    }
}
