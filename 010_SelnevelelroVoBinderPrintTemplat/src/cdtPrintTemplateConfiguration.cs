/*
 * Reads two print template limits, the gadget expansion maximum and the registration maximum, from
 * PrintTemplateConfig.xml in the common application data PrintTemplate folder. The static
 * constructor runs once, before either property is first read. If anything fails (a missing file,
 * a missing Configuration node, or text that is not an integer) both limits fall back together to
 * 9 and 30, even if the first was already read successfully.
 */
namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Reflection;
    using System.Xml;

    using Selnevel.iW.Common.Library.Data;



    /// <summary>
    /// 印刷テンプレート構成ファイルクラスです。
    /// </summary>
    public static class CDtPrintTemplateConfiguration
    {
        #region プロパティ
        /// <summary>
        /// ガジェット展開可能最大数プロパティ。
        /// </summary>
        public static Int32 MaxGadgetItem
        {
            get;
            // The private setters mean only the static constructor assigns these values, so they
            // are fixed for the life of the process.
            private set;
        }

        /// <summary>
        /// 登録最大数プロパティ。
        /// </summary>
        public static Int32 MaxRegistableItem
        {
            get;
            private set;
        }
        #endregion

        #region コンストラクタ
        #region CDtPrintTemplateConfigurationクラスの静的コンストラクタ
        /// <summary>
        /// CDtPrintTemplateConfigurationクラスの静的コンストラクタ。
        /// </summary>
        static CDtPrintTemplateConfiguration()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                try
                {
                    // ファイル名を作る
                    string fileName = string.Format(CultureInfo.InvariantCulture,
                                                    "{0}\\{1}",
                                                    CIwAppEnvironment.GetCommonAppDataPath("PrintTemplate", LocaleType.Neutral),
                                                    "PrintTemplateConfig.xml");

                    // ファイルから設定を読み込む
                    var xDoc = new XmlDocument();
                    // XmlDocument.Load throws when the file is missing or is not well-formed XML,
                    // and that sends control to the default values below.
                    xDoc.Load(fileName);

                    // ガジェット展開可能最大数を取得する
                    XmlNode node = xDoc.SelectSingleNode("Configuration/MaxGadgetItem");
                    // A missing node makes SelectSingleNode return null, and reading InnerText
                    // then throws into the catch. The text is parsed with the current culture.
                    MaxGadgetItem = Convert.ToInt32(node.InnerText, CultureInfo.CurrentCulture);

                    // 登録最大数を取得する
                    node = xDoc.SelectSingleNode("Configuration/MaxRegistableItem");
                    MaxRegistableItem = Convert.ToInt32(node.InnerText, CultureInfo.CurrentCulture);
                }
                catch (Exception e)
                {
                    // The failure is only logged and not rethrown, so a type initialization error
                    // never reaches callers of the properties.
                    CDtDefines.LOGGER.LogErrorException(e);

                    // デフォルト値を設定する
                    MaxGadgetItem = 9;
                    MaxRegistableItem = 30;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #endregion
    }
}
