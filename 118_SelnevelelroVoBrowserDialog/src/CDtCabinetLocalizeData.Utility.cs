/*
 * Looks up a localized string by resource key through a WPF element's resource lookup, then
 * formats it with string.Format under the current thread's culture. A missing key, a null value, a
 * null argument or a bad format is logged and yields an empty string instead of an exception. The
 * class exposes a singleton instance, but the lookup method is static and uses no instance state.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// ローカライズ管理クラス
    /// </summary>
    public sealed class CDtCabinetLocalizeData
    {
        /// <summary>
        /// A static logger shared by the static lookup method for all of its error reports.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("MDB");

        #region Singleton Pattern members

        // シングルトンインスタンス
        private static readonly CDtCabinetLocalizeData s_instance = new CDtCabinetLocalizeData();

        /// <summary>
        /// シングルトンインスタンスを返します
        /// </summary>
        public static CDtCabinetLocalizeData Instance
        {
            get
            {
                return s_instance;
            }
        }

        /// <summary>
        /// インスタンス生成子
        /// </summary>
        private CDtCabinetLocalizeData()
        {
        }
        #endregion Singleton Pattern members

        /// <summary>
        /// そのリソースキーからローカライズされた文言を取得する
        /// </summary>
        /// <param name="i_element">FrameworkElement</param>
        /// <param name="i_key">リソースキー</param>
        /// <param name="args">書式設定情報を含むオブジェクトの配列。(マスターデータがstring.Formatの書式を指定</param>
        /// <returns>リソースキーに該当するローカライズマスターの文言</returns>
        public static string GetPropertyFromResourceDictionary(FrameworkElement i_element, string i_key, params object[] args)
        {
            if (null == i_element)
            {
                // This line is reached only when i_element is null, and its result replaces the
                // argument before FindResource is called.
                i_element = CDtBrowserUtility.ValidateArgument<FrameworkElement>(i_element, "i_element");
            }

            // ローカライズされた文言の初期化
            string propertyString = "";

            // string propertyStringから値取得
            try
            {
                // FindResource searches the element, its ancestors and the application resources,
                // and throws ResourceReferenceKeyNotFoundException when the key is absent. A
                // resource that is not a string makes the cast throw InvalidCastException, which
                // is not caught here.
                propertyString = (string)((i_element as FrameworkElement).FindResource(i_key));
                // This covers a key that is found but maps to a null value.
                if (null == propertyString)
                {
                    s_logger.LogError("Resource(Key={0}) not found at {1}.", i_key, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    return "";
                }
            }
            catch (ResourceReferenceKeyNotFoundException exp)
            {
                s_logger.LogErrorException(exp);
                s_logger.LogError("ResourceKey(Key={0}) not found at {1}.", i_key, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                return "";
            }
            catch (ArgumentNullException exp)
            {
                s_logger.LogErrorException(exp);
                s_logger.LogError("Argument(Key={0}) is null at {1}.", i_key, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                return "";
            }

            // 書式指定された文言を取得
            string propertyStringFormatted = "";
            try
            {
                // For example, the text "Folder {0} exists" with args ["Docs"] yields "Folder Docs
                // exists". With fewer args than placeholders, a FormatException is thrown, logged,
                // and an empty string results.
                propertyStringFormatted = string.Format(Thread.CurrentThread.CurrentCulture, propertyString, args);
            }
            catch (ArgumentNullException exp)
            {
                s_logger.LogErrorException(exp);
                s_logger.LogError("Argument(Key={0}) is null at {1}.", i_key, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            catch (FormatException exp)
            {
                s_logger.LogErrorException(exp);
                s_logger.LogError("Format Error(Key={0} at {1}).", i_key, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            // After a formatting failure this is still the empty initial value; the unformatted
            // text is not returned.
            return propertyStringFormatted;
        }
    }
}
