/*
 * Reads one setting from CustomSettings.xml in the component's local app data folder, returning
 * the inner text of the first element whose tag name equals the requested enum member's name. It
 * returns null when the file is missing, the tag is absent, or any failure other than running out
 * of memory occurs. OutOfMemoryException is logged and rethrown.
 */
using System;
using System.IO;
using System.Xml;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// カスタマイズ設定に関するクラス
    /// </summary>
    public static class CDtCustomSettings
    {
        private const string LOG_CLASS_NAME = "CDtCustomSettings" ;

        private const string SETTING_FILE_NAME = "CustomSettings.xml" ;
        /// <summary>
        /// The path is computed once, when the type is initialized, so later changes to the
        /// environment are not seen.
        /// </summary>
        private static readonly string s_settingsFileFullPath = Path.Combine( CIwAppEnvironment.GetLocalAppDataPath( CDtDefines.COMPONENT_ID , LocaleType.Neutral ) , SETTING_FILE_NAME ) ;

        /// <summary>
        /// 指定のカスタマイズ設定に関する値を格納しているXMLタグからデータを取得して返す。
        /// </summary>
        /// <param name="i_tagInquiry">目的の値を含むタグ名</param>
        /// <returns>カスタマイズ設定ファイルから取得したInnerText</returns>
        public static string Read( DtCustomSettingData i_tagInquiry )
        {
            string retString = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart( LOG_CLASS_NAME + ".Read", "Argument1 = {0}" , i_tagInquiry ) ;

                FileInfo fileInfo = new FileInfo(s_settingsFileFullPath);
                if ( fileInfo.Exists )
                {
                    XmlDocument doc = new XmlDocument() ;

                    CIwFile.Load(ref doc, s_settingsFileFullPath);

                    // Enum.ToString gives the member name, so a member named Foo matches any <Foo>
                    // element anywhere in the document, and the first one found is used.
                    XmlNodeList elemList = doc.GetElementsByTagName(i_tagInquiry.ToString());
                    if ( 0 < elemList.Count )
                    {
                        retString = elemList[0].InnerText;
                    }
                }
            }
            catch( OutOfMemoryException oomEx )
            {
                CDtDefines.Logger.LogErrorException( oomEx );
                throw;
            }
            catch( Exception ex )
            {
                // Other failures are only logged, and retString is still null here because it is
                // assigned only on the last successful step.
                CDtDefines.Logger.LogErrorException( ex );
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Read", "Return = {0}" , retString ) ;
            }

            return retString;
        }
    }
}
