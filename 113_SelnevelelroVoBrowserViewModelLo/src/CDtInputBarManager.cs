/*
 * Sets up the browser's input bar of send buttons and supplies a character encoding chosen from a
 * device-encoding file. SetInputBarItem must run first, since it stores the logic view model that
 * every later call uses. It reads the maximum button count from a neutral config file and loads
 * the per-user InputBarList.xml, keeping only active button elements. It also loads the send
 * context-menu file, then passes the kept elements to the agent's BeginInvoke to build icon view
 * models. Add, edit and remove keep Browser.Status.InputIcons in step, each through setIcon.
 * ConvertEnc is built lazily from the encoding file, matched to the current locale.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Threading;
using System.Globalization;
using System.Threading;
using Selnevel.iW.Common.Library.Language;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic {
    /// <summary>
    /// InputBarの機能を管理します。
    /// </summary>
    /// <completeDate>2006/06/06</completeDate>
    /// <updateDate>Legal Encoding非対応</updateDate>
    public class CDtInputBarManager {
        /// <summary>
        /// LogicVM
        /// </summary>
        private CDtLogicViewModel m_logicVM;

        /// <summary>
        /// 送信ボタンクリック時のコンテキストメニュー情報
        /// </summary>
        private XmlNode m_sendButtonContextNode;

        /// <summary>
        /// デバイスの文字エンコーディング情報
        /// </summary>
        private Collection<CDtEncodingItem> m_encodingItemList;

        /// <summary>
        /// SendButtonのドキュメント
        /// </summary>
        private XmlDocument m_sendButtonDocument;

        /// <summary>
        /// SendButtonの最大数を取得
        /// </summary>
        private int m_sendButtonMaxNum;

        /// <summary>
        /// Unicode文字コード
        /// </summary>
        private Encoding m_unicode;

        /// <summary>
        /// 変換文字エンコーディング情報
        /// </summary>
        private Encoding m_convertEnc;

        #region ■Method(Public)

        #region SendButtonDocument
        /// <summary>
        /// SendButtonDocumentのゲッタ
        /// </summary>
        /// <value>入力バーの登録情報</value>
        /// <completeDate>2006/03/31</completeDate>
        public System.Xml.XPath.IXPathNavigable SendButtonDocument {
            // Null until SetInputBarItem runs. Each call replaces it with a new document, which is
            // filled only when InputBarList.xml exists.
            get { return m_sendButtonDocument; }
        }
        #endregion

        #region SendButtonMaxNum
        /// <summary>
        /// SendButtonMaxNumのゲッタ
        /// </summary>
        /// <value>送信ボタンの最大数</value>
        /// <completeDate>2006/03/31</completeDate>
        public int SendButtonMaxNum {
            // Stays 0 after construction. A SetInputBarItem call that completes without throwing
            // always leaves it non-zero.
            get { return m_sendButtonMaxNum; }
        }
        #endregion

        #region OriginalCode
        /// <summary>
        /// OriginalCodeのゲッタ
        /// </summary>
        /// <value>Unicode文字コード</value>
        /// <completeDate>2006/03/31</completeDate>
        public Encoding OriginalCode {
            // Always Encoding.Unicode (UTF-16 little-endian), assigned in the constructor and
            // never changed.
            get { return m_unicode; }
        }
        #endregion

        #region ConvertEnc
        /// <summary>
        /// ConvertEncのゲッタ
        /// </summary>
        /// <value>変換文字エンコーディング</value>
        /// <completeDate>2006/03/31</completeDate>
        public Encoding ConvertEnc {
            get {
                // Lazy set-up: the first access reads the device encoding file and builds the
                // encoding, and later accesses return the cached instance. If loading throws,
                // m_convertEnc stays null and the next access tries again.
                if (m_convertEnc == null) {
                    // A fresh list is made before loading, because setEncodingItem(element)
                    // appends to this field directly. Without it a retry would append to a stale
                    // list, or the first load would meet a null list.
                    m_encodingItemList = new Collection<CDtEncodingItem>();
                    setEncodingItem();
                    // The exception fallbacks make encoding or decoding throw on characters the
                    // chosen code page cannot map, instead of silently substituting replacement
                    // characters. GetEncoding itself throws when the name from getEncodingInfo is
                    // not a known encoding.
                    m_convertEnc = Encoding.GetEncoding(getEncodingInfo(),
                                                        new EncoderExceptionFallback(), 
                                                        new DecoderExceptionFallback());
                }
                return m_convertEnc;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 引数のない初期化子を初期化します。
        /// </summary>
        /// <completeDate>2006/06/06</completeDate>
        public CDtInputBarManager() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + 
                                                   CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
                // 変数初期化
                m_sendButtonMaxNum = 0;
                // Fixed as the source encoding exposed through OriginalCode.
                m_unicode = Encoding.Unicode;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." +
                                                 CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
            }
        }
        #endregion

        #region  入力バーの登録情報を追加します
        /// <summary>
        /// 入力バーの登録情報を追加します。
        /// </summary>
        /// <param name="i_logicVM">LogicVM</param>
        /// <exception cref="CDtBrowserXmlLoadException">
        ///     指定されたXmlファイルの読込みに失敗した場合に発生します。
        /// </exception>
        /// <completeDate>2006/03/31</completeDate>
        public void SetInputBarItem(CDtLogicViewModel i_logicVM) {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." +
                                      CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
                // LogicVM取得
                m_logicVM = i_logicVM;

                // インプットバー設定ファイル取得
                CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                XmlDocument configDocument = new XmlDocument();
                // LoadXmlFile fills configDocument through the ref parameter. Its failures reach
                // the catch below and are rewrapped there.
                xmlFileAccess.LoadXmlFile(ref configDocument, CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH +
                                          CDtBrowserDataFileConstants.INPUT_BAR_CONFIG_FILE_NAME);

                XmlElement inputBarConfigElement = configDocument.DocumentElement;

                #region 設定ファイルの内容チェック
                // The root must exist and be named InputBarConfig. Otherwise a FormatException is
                // raised, which the catch turns into CDtBrowserXmlLoadException.
                if (inputBarConfigElement == null) {
                    // 設定ファイルの内容が正しくない場合は、エラー
                    throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, 
                        "指定されたXMLファイルの内容が不正です。詳細：{0}", "InputBar Config data don't exist."));
                } else {
                    // 設定ファイルの内容が正しくない場合は、エラー
                    if (!inputBarConfigElement.Name.Equals("InputBarConfig")) {
                        throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture,
                        "指定されたXMLファイルの内容が不正です。詳細：{0}", 
                        "InputBar Config data is inaccuracy."));
                    }
                }
                #endregion

                // 各データの属性チェック
                foreach (XmlElement element in inputBarConfigElement.ChildNodes) {
                    // Only the first MaxNumber child is read, because the break ends the loop
                    // after it. Later MaxNumber elements are ignored.
                    if (element.Name.Equals("MaxNumber")) {
                        // SendButtonMaxNumの取得
                        if (!string.IsNullOrEmpty(
                                 element.GetAttribute("SendButton"))) {
                            // Parsed with the invariant culture, so SendButton="8" gives 8 in any
                            // UI culture. Non-numeric text raises FormatException and a value
                            // beyond Int32 raises OverflowException; both are wrapped by the outer
                            // catch.
                            m_sendButtonMaxNum = Convert.ToInt32(
                                element.GetAttribute("SendButton"),
                                CultureInfo.InvariantCulture);
                        } else {
                            // ファイルエラーなら入力バー機能停止
                            throw new FormatException(
                                      string.Format(Thread.CurrentThread.CurrentCulture,
                                      "指定されたXMLファイルの内容が不正です。詳細：{0}",
                                      "InputBar Config data is inaccuracy."));
                        }
                        // 値取得終わり
                        break;
                    }
                }
                // Zero here covers two cases: a config with no MaxNumber element, and
                // SendButton="0". Both stop the input bar by throwing. Negative values are not
                // rejected.
                if (m_sendButtonMaxNum == 0) {
                    // ファイルエラーなら入力バー機能停止
                    throw new FormatException(
                        string.Format(Thread.CurrentThread.CurrentCulture,
                        "指定されたXMLファイルの内容が不正です。詳細：{0}",
                        "InputBar Config data is inaccuracy."));
                }

                // A new document is created on every call, so a previously loaded list is dropped
                // even when the file no longer exists.
                m_sendButtonDocument = new XmlDocument();
                // ユーザー別ディレクトリのローカルローミングにフォルダが保存されている
                string iconFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                      + CDtBrowserDataFileConstants.INPUT_BAR_XML_FOLDER_NAME
                                      + Path.DirectorySeparatorChar + "InputBarList.xml";
                // もしフォルダが存在しないファイルであった場合に対応
                DirectoryInfo dir = Directory.GetParent(iconFilePath);
                // The per-user folder is created on first use, so the folder exists after this
                // call even when no list file has been saved yet. The creation is logged at level
                // 15.
                if (!Directory.Exists(dir.FullName)) {
                    CDtDefines.Logger.LogComment(15u, 
                                      "CreateDirectory:{0} at {1}", 
                                      dir.FullName,
                                      GetType().Name + "." + 
                                      CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
                    Directory.CreateDirectory(dir.FullName);
                }
                // SendListの読込み
                XmlElement inputIconsElement = null;
                // A missing list file is not an error. activeFlag stays false and the input bar
                // simply starts with no icons.
                bool activeFlag = File.Exists(iconFilePath);
                if (activeFlag) {
                    // Loaded into m_sendButtonDocument, which is the document later returned by
                    // SendButtonDocument.
                    xmlFileAccess.LoadXmlFile(ref m_sendButtonDocument, iconFilePath);
                    inputIconsElement = m_sendButtonDocument.DocumentElement;
                    if (inputIconsElement == null) {
                        activeFlag = false;
                    }
                    // 設定ファイルの内容が正しくない場合は、エラー
                    if (!inputIconsElement.Name.Equals("InputButtons")) {
                        // The list file's root must be named InputButtons. Any other root aborts
                        // the whole setup through the outer catch.
                        throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture,
                        "指定されたXMLファイルの内容が不正です。詳細：{0}",
                        "InputBar List data is inaccuracy."));
                    }
                }
                // Context登録
                XmlDocument configContext = new XmlDocument();
                // The context-menu definition comes from the localized data folder. Its root
                // element becomes the template that setIconContext copies into each icon.
                xmlFileAccess.LoadXmlFile(ref configContext, CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH +
                                          CDtBrowserDataFileConstants.SEND_CONTEXT_MENU_FILE_NAME);
                if (configContext != null) {
                    // Kept in a field because setIconContext reads it again whenever an icon is
                    // added or edited after startup.
                    m_sendButtonContextNode = configContext.DocumentElement;
                }
                #region 入力バー情報を追加
                // EventのタイミングがあるのでCollectionに移す
                Collection<XmlElement> inputIconElements = new Collection<XmlElement>();
                // 有効にする必要があるか
                if (activeFlag) {
                   // Only ELEMENT_INPUTBUTTON children are kept. Any whose watchStatus equals
                   // NONE_WATCH_STATUS is left out. The order of the kept elements follows their
                   // order in the file.
                   foreach (XmlElement itemElement in inputIconsElement.ChildNodes) {
                        // 機材のを含めて有効なものを表示する
                       if (CDtHotFolderConstants.ELEMENT_INPUTBUTTON.Equals(itemElement.Name) &&
                           !CDtHotFolderConstants.NONE_WATCH_STATUS.Equals(
                               itemElement.GetAttribute("watchStatus"))) {
                           // The queued delegate iterates this collection, not the live ChildNodes
                           // of the document.
                           inputIconElements.Add(itemElement);
                       }
                   }
                }
                // 入力バー追加
                Action<IList<XmlElement>> actionDelegate =
                    new Action<IList<XmlElement>>(initializeInputBarItem);
                // initializeInputBarItem runs through the agent's BeginInvoke at
                // DispatcherPriority.Input. Icons are therefore built by that delegate rather than
                // inside this method's body.
                m_logicVM.Agent.BeginInvoke(actionDelegate, DispatcherPriority.Input, inputIconElements);
                #endregion
            } catch (Exception exception) {
                // Every failure, including the FormatExceptions above and file-load errors, is
                // logged and rethrown as CDtBrowserXmlLoadException, with the original as the
                // inner exception.
                CDtDefines.Logger.LogErrorException(exception);
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", exception);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 入力バーの初期化を行います。
        /// </summary>
        /// <param name="i_inputIconElementList">入力バー情報</param>
        /// <completeDate>2006/06/09</completeDate>
        private void initializeInputBarItem(IList<XmlElement> i_inputIconElementList) {
            // For each element an icon view model is created, and setIcon fills its name and
            // context menu before it joins InputIcons. Doing this first means the icon is complete
            // when it appears in the collection.
            foreach (XmlElement element in i_inputIconElementList) {
                var icon = new CDtInputIconViewModel(element);
                setIcon(icon);
                m_logicVM.Agent.Browser.Status.InputIcons.Add(icon);
            }
        }

        /// <summary>
        /// アイコンの表示名を取得します。
        /// </summary>
        /// <param name="io_icon">入力バーのアイコン</param>
        /// <completeDate>2006/06/09</completeDate>
        private void setIcon(CDtInputIconViewModel io_icon) {
            // The view model holds the element as IXPathNavigable, so it is cast back to
            // XmlElement to read attributes.
            var element = io_icon.XmlElement as XmlElement;
            string displayName = "";
          
            // deviceName is preferred. deviceIPAddress is used only when deviceName is missing or
            // empty, since GetAttribute returns an empty string for a missing attribute.
            if (String.IsNullOrEmpty(element.GetAttribute("deviceName"))) {
                displayName = element.GetAttribute("deviceIPAddress");
            } else {
                displayName = element.GetAttribute("deviceName");
            }
            displayName += ":";
            // Name and button are joined by a colon, and every underscore is then doubled. For
            // example, deviceName "Dev_1" with myButtonName "Send" gives "Dev_1:Send", which
            // becomes "Dev__1:Send".
            displayName += element.GetAttribute("myButtonName");
            // 入力情報のエスケープ
            io_icon.DisplayName = displayName.Replace("_", "__");

            // Contextがないと登録されない
            if (io_icon.ContextInfoList.Count == 0) {
                // The context menu is filled only while the list is empty. Re-running setIcon from
                // EditSendButton therefore never duplicates menu entries.
                setIconContext(io_icon);
            }
        }

        /// <summary>
        /// アイコンのコンテキストメニューを登録します。
        /// </summary>
        /// <param name="io_icon">入力バーのアイコン</param>
        /// <completeDate>2006/10/19</completeDate>
        private void setIconContext(CDtInputIconViewModel io_icon) {
            // With no context-menu root, icons receive no context menu at all.
            if (m_sendButtonContextNode == null) { return; }
            foreach (XmlElement contextElement in m_sendButtonContextNode.ChildNodes) {
                // Only Item children become menu entries. Other element names are skipped.
                if (contextElement.Name.Equals("Item")) {
                    CDtIconContextInfo iconInfo = new CDtIconContextInfo();
                    try {
                        // Enum.Parse is case-sensitive and accepts member names or numeric
                        // strings. An unknown or empty name raises ArgumentException, and an
                        // out-of-range number raises OverflowException; in both cases the item is
                        // logged and skipped.
                        iconInfo.CommandId = (DtCommandId)Enum.Parse(typeof(DtCommandId),
                                             contextElement.GetAttribute("commandId"));
                    } catch (ArgumentException e) {
                        CDtDefines.Logger.LogErrorException(e);
                        continue;
                    } catch (OverflowException e) {
                        CDtDefines.Logger.LogErrorException(e);
                        continue;
                    }
                    // DynamicResourceの取得
                    XmlNode dynamicContextNode = contextElement;
                    // An Item is added only when it has child nodes. An Item with a valid
                    // commandId but no children is dropped.
                    if (dynamicContextNode != null && dynamicContextNode.HasChildNodes) {
                        foreach (XmlNode dynamicNode in dynamicContextNode.ChildNodes) {
                            if (dynamicNode.Name.Equals("DynamicResource")) {
                                // The key is the trimmed value of the first attribute of the first
                                // DynamicResource child. If there is no DynamicResource child, Key
                                // keeps whatever CDtIconContextInfo starts with.
                                iconInfo.Key = dynamicNode.Attributes[0].Value.Trim();
                                break;
                            }
                        }
                        // Added once per Item, after its children have been scanned.
                        io_icon.ContextInfoList.Add(iconInfo);
                    }
                }
            }
        }
        #endregion

        #region  入力バーのアイコンを追加します。
        /// <summary>
        /// 入力バーのアイコンを追加します。
        /// </summary>
        /// <param name="i_iconVM">入力バーのアイコン</param>
        /// <completeDate>2006/06/09</completeDate>
        public void AddSendButton(CDtInputIconViewModel i_iconVM) {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + 
                                      CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
                if (i_iconVM == null) {
                    i_iconVM = CDtBrowserUtility.ValidateArgument<CDtInputIconViewModel>(i_iconVM, "i_iconVM");
                }
                // setIcon runs before Add, so the display name and context menu are ready when the
                // icon appears in InputIcons. m_logicVM must already have been set by
                // SetInputBarItem.
                setIcon(i_iconVM);
                // Unlike startup, the icon is added directly in this call, not through
                // BeginInvoke.
                m_logicVM.Agent.Browser.Status.InputIcons.Add(i_iconVM);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name),
                    "Target={0}", i_iconVM.DisplayName);
            }
        }
        #endregion

        #region  入力バーのアイコンを編集します。
        /// <summary>
        /// 入力バーのアイコンを編集します。
        /// </summary>
        /// <param name="i_iconVM">入力バーのアイコン</param>
        /// <param name="i_updateElement">編集値</param>
        /// <completeDate>2006/06/09</completeDate>
        public void EditSendButton(CDtInputIconViewModel i_iconVM, IXPathNavigable i_updateElement) {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." +
                                      CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
                if (i_iconVM == null) {
                    i_iconVM = CDtBrowserUtility.ValidateArgument<CDtInputIconViewModel>(i_iconVM, "i_iconVM");
                }
                // The element is replaced and setIcon recomputes the display name from the new
                // attributes. The existing context list is non-empty, so it is kept as it is. The
                // icon is already in InputIcons and is not added again.
                i_iconVM.XmlElement = i_updateElement;
                setIcon(i_iconVM);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name),
                    "Target={0}", i_iconVM.DisplayName);
            }
        }
        #endregion

        #region  入力バーのアイコンを削除します。
        /// <summary>
        /// 入力バーのアイコンを削除します。
        /// </summary>
        /// <param name="i_iconVM">入力バーのアイコン</param>
        /// <completeDate>2006/06/09</completeDate>
        public void RemoveSendButton(CDtInputIconViewModel i_iconVM) {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + 
                                      CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
                if (i_iconVM == null) {
                    i_iconVM = CDtBrowserUtility.ValidateArgument<CDtInputIconViewModel>(i_iconVM, "i_iconVM");
                }
                // The Contains check makes removing an icon that is not in the bar do nothing.
                if (m_logicVM.Agent.Browser.Status.InputIcons.Contains(i_iconVM)) {
                    m_logicVM.Agent.Browser.Status.InputIcons.Remove(i_iconVM);
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name),
                    "Target={0}", i_iconVM.DisplayName);
            }
        }
        #endregion

        #endregion

        #region ■Method(Private)

        #region  文字エンコーディング設定を更新します。
        /// <summary>
        /// 文字エンコーディング設定を更新します。
        /// </summary>
        /// <exception cref="CDtBrowserXmlLoadException">
        ///     xmlデータの値が不正な場合に発生します。
        /// </exception>
        /// <exception cref="FormatException">
        ///     xmlデータの値が不正な場合に発生します。
        /// </exception>
        /// <completeDate>2006/06/06</completeDate>
        private void setEncodingItem() {
            try {
                XmlDocument configDocument = new XmlDocument();
                CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                // Loaded from the neutral data folder, the same place as the input bar config.
                xmlFileAccess.LoadXmlFile(ref configDocument, CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH +
                                            CDtBrowserDataFileConstants.DEVICE_ENCODIING_FILE_NAME);

                XmlElement deviceEncodingElement = configDocument.DocumentElement;

                #region 設定ファイルの内容チェック
                // The root must exist and be named EncodingItems. Otherwise a FormatException is
                // raised and wrapped by the catch below.
                if (deviceEncodingElement == null) {
                    // 設定ファイルの内容が正しくない場合は、エラー
                    throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture,
                        "指定されたXMLファイルの内容が不正です。詳細：{0}", 
                        "Device Character Encoding data don't exist."));
                } else {
                    // 設定ファイルの内容が正しくない場合は、エラー
                    if (!deviceEncodingElement.Name.Equals("EncodingItems")) {
                        throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture,
                        "指定されたXMLファイルの内容が不正です。詳細：{0}",
                        "Device Character Encoding data is inaccuracy."));
                    }
                }
                #endregion

                // データの属性チェック
                foreach (XmlElement element in deviceEncodingElement.ChildNodes) {
                    // Each Item child is appended to m_encodingItemList. Other element names are
                    // ignored.
                    if (element.Name.Equals("Item")) {
                        setEncodingItem(element);
                    }
                }
            } catch (Exception exception) {
                CDtDefines.Logger.LogErrorException(exception);
                // Any failure surfaces as CDtBrowserXmlLoadException, which propagates out of the
                // ConvertEnc getter.
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。",
                                                     exception);
            }
        }

        /// <summary>
        /// 文字エンコーディング設定の子要素を設定します。
        /// </summary>
        /// <param name="i_encodingItemElement">文字エンコーディング設定</param>
        /// <exception cref="FormatException">
        ///     xmlデータの値が不正な場合は、発生します。
        /// </exception>
        /// <completeDate>2006/06/06</completeDate>
        private void setEncodingItem(IXPathNavigable i_encodingItemElement) {
            try {
                XmlElement menuElement = i_encodingItemElement as XmlElement;                
                if (menuElement.GetAttribute("language") == null ||
                    menuElement.GetAttribute("encoding") == null) {
                    return;
                }
                // Each Item becomes a language/encoding pair. Duplicate languages are all kept,
                // and getEncodingInfo uses the first one in file order.
                CDtEncodingItem itemInfo = new CDtEncodingItem();
                itemInfo.ItemLanguage = menuElement.GetAttribute("language");
                itemInfo.ItemEncoding = menuElement.GetAttribute("encoding");
                m_encodingItemList.Add(itemInfo);
            } catch (FormatException exception) {
                // A FormatException is logged and replaced by one with a fixed message. Other
                // exceptions pass through to the caller's catch.
                CDtDefines.Logger.LogErrorException(exception);
                throw new FormatException(
                    string.Format(Thread.CurrentThread.CurrentCulture,
                                  "指定されたXMLファイルの内容が不正です。詳細：{0}",
                                  "Device Character Encoding data is inaccuracy."));
            }
        }
        #endregion

        #region  文字エンコーディング情報を取得します。
        /// <summary>
        /// 文字エンコーディング情報を取得します。
        /// </summary>
        /// <returns>文字エンコーディング情報</returns>
        /// <completeDate>2006/06/06</completeDate>
        private string getEncodingInfo() {
            // shift_jis is the result when no item matches the locale or when the lookup throws.
            string encodingName = "shift_jis";
            try {
                // オプション日本語専用対応ここから
                string locale = CIwLanguage.GetCurrentLocale().LocaleCode;
                // オプション日本語専用対応ここまで

                CDtDefines.Logger.LogComment(15u, "Culture = {0}", locale);

                // Matching compares ItemLanguage with the locale code using an ordinal,
                // case-insensitive comparison, and the first match wins. For example, item
                // language "ja-jp" matches locale "ja-JP", and its encoding replaces the default.
                foreach (CDtEncodingItem encodingItem in m_encodingItemList) {
                    if (encodingItem.ItemLanguage.Equals(locale, StringComparison.OrdinalIgnoreCase)) {
                        encodingName = encodingItem.ItemEncoding;
                        break;
                    }
                }                
                return encodingName;
            } catch (Exception exception) {
                // An error is logged but not rethrown. The name held at that moment is returned,
                // which is the default unless a match had already been found.
                CDtDefines.Logger.LogErrorException(exception);
                return encodingName;
            } 
        }
        #endregion

        #endregion
    }
}
