/*
 * Reads shortcut definitions from an XML file into CDtInputBindingData lists and caches each list
 * in a static dictionary keyed by file path, so a repeated path returns the stored list without
 * rereading. While parsing, each entry that has a non-empty Application also adds its key gestures
 * to a static gesture list, which IsContainInputBindingList and GetKeyGestureList read. The
 * gesture list therefore only reflects files already loaded through GetInputBindings. All state is
 * static, so every instance shares it.
 */
using Selnevel.iW.Common.Library.Log;
using System;
using System.Linq;
using System.Windows.Input;
using System.Xml;
using System.Collections.Generic;
using System.Windows;
using System.Reflection;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ファイルからショートカットキーを作成するクラス
    /// </summary>
    public class CDtInputBindingsManager
    {
        /// <summary>
        /// シングルトン管理するstatic変数
        /// </summary>
        static private CDtInputBindingsManager s_instance;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtInputBindingsManager()
        {
        }

        /// <summary>
        /// ショートカットキーを管理する為のList
        /// </summary>
        private static IList<KeyGesture> s_keyGestureList = new List<KeyGesture>();

        /// <summary>
        /// Window単位のショートカットキーの設定を保存するDictionary
        /// </summary>
        private static Dictionary<string, List<CDtInputBindingData>> s_inputBindingDataDictionary = new Dictionary<string, List<CDtInputBindingData>>();


        #region パブリックメソッド

        /// <summary>
        /// このクラスのインスタンス化。
        /// </summary>
        /// <returns>インスタンス</returns>
        static public CDtInputBindingsManager GetInstance()
        {
            // The constructor is public, so other instances can exist, but they all use the same
            // static caches.
            if (null == s_instance)
            {
                s_instance = new CDtInputBindingsManager();
            }
            return s_instance;
        }

        /// <summary>
        /// ショートカットキーを取得に使用します。
        /// </summary>
        /// <param name="i_inputBindingListXmlFilePath"></param>
        /// <returns></returns>
        public IList<CDtInputBindingData> GetInputBindings(string i_inputBindingListXmlFilePath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // The key is the exact path string, so two different spellings of the same file
                // are loaded and cached separately.
                if (s_inputBindingDataDictionary.ContainsKey(i_inputBindingListXmlFilePath))
                {
                    // The same list object is returned on every hit, so a change a caller makes to
                    // it is seen by later callers.
                    return s_inputBindingDataDictionary[i_inputBindingListXmlFilePath];
                }

                //XML操作中間クラスの生成
                XmlDocument Document = new XmlDocument();
                CDtXmlFileAccess FileAccess = new CDtXmlFileAccess();

                //ファイルからxmlを読み込む
                FileAccess.LoadXmlFile(ref Document, i_inputBindingListXmlFilePath);

                //ルート要素の取得
                XmlNode ElementRoot = Document.DocumentElement;

                List<CDtInputBindingData> inputBindings = new List<CDtInputBindingData>();

                //キーに対して操作を設定している。
                for (int ii = 0; ii < ElementRoot.ChildNodes.Count; ii = checked(ii + 1))
                {
                    CDtInputBindingData inputBinding = new CDtInputBindingData();
                    //属性毎に操作を設定している。
                    XmlNode xmlNode = ElementRoot.ChildNodes[ii];
                    XmlAttributeCollection xmlAttrs = xmlNode.Attributes;

                    // commandId, windowType and ApplicationCommandsProperty are required:
                    // GetNamedItem returns null for a missing attribute, and reading Value then
                    // throws.
                    inputBinding.CommandId = xmlAttrs.GetNamedItem("commandId").Value;
                    inputBinding.WindowType = xmlAttrs.GetNamedItem("windowType").Value;

                    // Application is optional; when it is absent, the entry is still returned but
                    // adds nothing to the gesture list.
                    XmlNode applicationattr = xmlAttrs.GetNamedItem("Application");

                    if (applicationattr != null)
                    {
                        inputBinding.Application = applicationattr.Value;
                    }

                    // The value names a static property of ApplicationCommands, for example "Copy"
                    // for ApplicationCommands.Copy; an unmatched name gives null, which selects
                    // the custom key branch below.
                    inputBinding.ApplicationCommandsProperty = typeof(ApplicationCommands).GetProperty(xmlAttrs.GetNamedItem("ApplicationCommandsProperty").Value);

                    if (inputBinding.ApplicationCommandsProperty == null)
                    {
                        // Enum.Parse takes member names such as "F5", and for the flags enum
                        // ModifierKeys also a list such as "Control, Shift"; an unknown name
                        // throws.
                        inputBinding.MainKey = (Key)Enum.Parse(typeof(Key), xmlAttrs.GetNamedItem("mainKey").Value);
                        inputBinding.ModifierKeys = (ModifierKeys)Enum.Parse(typeof(ModifierKeys), xmlAttrs.GetNamedItem("modifierKey").Value);

                        if (xmlNode.LastChild != null)
                        {
                            // The resource text is the first attribute of the element's last child
                            // node, so that child must carry at least one attribute.
                            inputBinding.Resource = xmlNode.LastChild.Attributes[0].Value.Trim();
                        }
                    }

                    inputBindings.Add(inputBinding);

                    if(!string.IsNullOrEmpty(inputBinding.Application))
                    {
                        this.setKeyGestureList(inputBinding);
                    }
                }

                // The cache entry is only stored after the whole file has parsed, so an exception
                // part way through leaves no entry and the next call reads the file again.
                s_inputBindingDataDictionary.Add(i_inputBindingListXmlFilePath, inputBindings);

                return inputBindings;
            }
            finally
            {
                // This runs on every exit, including the cached return and exceptions.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// ショートカットキーか？
        /// </summary>
        /// <param name="i_keyGesture"></param>
        /// <returns></returns>
        public bool IsContainInputBindingList(KeyGesture i_keyGesture)
        {
            // A null gesture gives false; only Modifiers and Key are compared, for example Ctrl+S
            // matches any stored gesture with Control and S.
            if (i_keyGesture != null)
            {
                foreach (KeyGesture keyGesture in s_keyGestureList)
                {
                    if (keyGesture.Modifiers.Equals(i_keyGesture.Modifiers))
                    {
                        if (keyGesture.Key.Equals(i_keyGesture.Key))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// ショートカットキーを取得します。
        /// </summary>
        /// <returns></returns>
        public IList<KeyGesture> GetKeyGestureList()
        {
            // The live static list is returned, not a copy, so gestures from later loads appear in
            // it.
            return s_keyGestureList;
        }
        #endregion


        #region プライベートメソッド
        private void setKeyGestureList(CDtInputBindingData i_inputBindingData)
        {
            if(i_inputBindingData != null)
            {
                // デフォルト
                if(i_inputBindingData.ApplicationCommandsProperty == null)
                {
                    // The KeyGesture constructor rejects combinations it does not treat as
                    // gestures, such as a plain letter with no modifier, and that exception ends
                    // the whole load.
                    KeyGesture keyGesture = new KeyGesture(i_inputBindingData.MainKey, i_inputBindingData.ModifierKeys);

                    if (keyGesture != null && !s_keyGestureList.Contains(keyGesture))
                    {
                        s_keyGestureList.Add(keyGesture);
                    }

                }
                // ApplicationCommandを使用している ctrl+c,ctrl+v,ctrl+x,delete等。
                else
                {
                    // GetValue(null, null) reads the static command; its built-in gestures, such
                    // as Ctrl+C for Copy, are added instead of the file's key attributes.
                    RoutedUICommand routedUICommand = i_inputBindingData.ApplicationCommandsProperty.GetValue(null, null) as RoutedUICommand;

                    InputGestureCollection inputGestures = routedUICommand.InputGestures;

                    foreach (KeyGesture keyGesture in inputGestures)
                    {
                        if(keyGesture != null && !s_keyGestureList.Contains(keyGesture))
                        {
                            s_keyGestureList.Add(keyGesture);
                        }
                        
                    }
                }
            }

        }

        #endregion

    }
}
