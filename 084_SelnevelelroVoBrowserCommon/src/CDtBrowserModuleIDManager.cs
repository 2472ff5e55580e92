using System.Linq;
using System.Reflection;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// The class exchange the Moudle ID from the name space.
    /// </summary>
    /// <since>4.0</since>
    public sealed class CDtBrowserModuleIDManager
    {
        #region Constant Values
        /// <summary>
        /// Module ID xml file name.
        /// </summary>
        public const string MODULE_ID_XML_FILE_NAME = @"BrowserModuleID.xml";
        #endregion

        #region static Field
        private static CDtBrowserModuleIDManager s_instance = null;
        #endregion

        #region Field
        /// <summary>
        /// モジュールIDのデータを保持する辞書オブジェクト
        /// key: ネームスペース文字列 
        /// value: モジュールIDの文字列
        /// </summary>
        private CDtProperties m_browserModuleIDData;
        #endregion

        #region Constructor
        /// <summary>
        /// Hides generated constructor.
        /// </summary>
        /// <since>4.0</since>
        private CDtBrowserModuleIDManager()
        {
            try
            {
                // The dictionary is assigned before load, so the instance survives a failed load.
                // Only CDtBrowserXmlLoadException is caught.
                this.m_browserModuleIDData = new CDtProperties();
                string path = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + MODULE_ID_XML_FILE_NAME;

                // Keys are namespace strings and values are module IDs. A lookup must match the
                // namespace exactly.
                this.m_browserModuleIDData.load(path, "nameSpace", "value");
            }
            catch (CDtBrowserXmlLoadException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }
        #endregion

        #region Propety

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The singleton instance.</value>
        /// <since>4.0</since>
        public static CDtBrowserModuleIDManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new CDtBrowserModuleIDManager();
                }

                return s_instance;
            }    
        }
        #endregion

        #region Method

        /// <summary>
        /// モジュールIDの値を取得する。 
        /// </summary>
        /// <param name="nameSpace">
        /// ネームスペース文字列
        /// </param>
        /// <returns>
        /// モジュールIDの文字列
        /// </returns>
        public string GetProperty(string nameSpace)
        {
            string moduleId = this.m_browserModuleIDData.GetProperty(nameSpace);
            if (moduleId == null)
            {
                // An unknown namespace logs a warning on every call and falls back to "MZZ". This
                // method therefore never returns null, and error codes always have a prefix.
                CDtDefines.Logger.LogWarning("Module ID(NameSpace={0}) not found at {1}.", nameSpace, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                moduleId = "MZZ";
            }
            return moduleId;
        }
        #endregion
    }
}
