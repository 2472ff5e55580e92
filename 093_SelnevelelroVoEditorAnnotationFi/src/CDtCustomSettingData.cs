using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.IO;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 設定ファイル入出力コントローラクラス
    /// </summary>
    [CLSCompliant(false)]
    public class CDtCustomSettingData : IDtCustomSettingData
    {
        #region Member

        /// <summary>An file name of setting data.</summary>
        private const String s_settingDataFileName = "CustomSettings.xml";

        /// <summary>An file full path of setting data.</summary>
        private readonly String m_applicationDataFileFullPath;

        #endregion Member

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCustomSettingData()
        {
            // The file path is fixed when the object is built, and every Read call reloads the
            // file from this path.
            String folderPath = CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral);
            this.m_applicationDataFileFullPath = Path.Combine(folderPath, s_settingDataFileName); 
        }

        #endregion

        #region Methods

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列化結果</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// Read of values that described in designated tag.
        /// </summary>
        /// <param name="i_tagInquiry">An tag to be acquired</param>
        /// <returns>The value was obtained by tag.
        /// (If the corresponding tag was set as Nothing, the value will be returned as <c>null</c>.)</returns>
        public string Read(DtCustomSettingData i_tagInquiry)
        {
            string retVal = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument = {0}", i_tagInquiry);

                FileInfo fileInfo = new FileInfo(this.m_applicationDataFileFullPath);

                XmlDocument xmldodc = null;
                if (fileInfo.Exists)
                {
                    xmldodc = new XmlDocument();
                    CIwFile.Load(ref xmldodc, this.m_applicationDataFileFullPath, codeCheck: false);

                    // The tag name is the enum member name, and the first element with that name
                    // at any depth wins.
                    XmlNodeList elemList = xmldodc.GetElementsByTagName(i_tagInquiry.ToString());
                    if (0 < elemList.Count)
                    {
                        // InnerText joins all descendant text, so an empty element returns ""
                        // instead of null.
                        retVal = elemList[0].InnerText;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", retVal);
            }
            return retVal;
        }


        /// <summary>
        /// Get the value of type mentioned.
        /// </summary>
        /// <typeparam name="T">Type mentioned</typeparam>
        /// <param name="i_tagInquiry">Specified tag</param>
        /// <param name="i_defaultValue">Default value</param>
        /// <returns>value corresponding the input type</returns>
        public T GetValue<T>(DtCustomSettingData i_tagInquiry, T i_defaultValue)
        {
            dynamic ret = i_defaultValue;
            string content = this.Read(i_tagInquiry);
            // Only double is converted. Any other T always gets the default value, whatever the
            // file holds.
            if (typeof(T).Equals(typeof(double)))
            {
                double retD = 0.0;
                // TryParse uses the invariant culture, so "1.5" is read the same under every
                // user culture. A null or unparsable value keeps the default.
                if (double.TryParse(content, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out retD))
                {
                    ret = retD;
                }
            }

            return ret;
        }

        #endregion
    }
}
