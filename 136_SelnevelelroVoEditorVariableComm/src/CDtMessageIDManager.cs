/*
 * Loads a message ID creator from an XML file with DataContractSerializer and caches it by
 * application name. The first request for a name reads MessageIDList.xml from the common
 * application data folder of the component ID. Later requests for the same name return the cached
 * instance. If loading fails, the error is logged and a new empty creator is returned without
 * being cached, so the next call reads the file again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Runtime.Serialization;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Editor.Variable.Common
{
    public static class CDtMessageIDManager
    {
        // ファイル情報
        #region static readonly
        private const string EXT = "MessageIDList.xml";
        #endregion

        /// <summary>
        /// Cache keyed by application name. Only successful loads are added. The file path does not
        /// depend on the key, so every name loads the same file.
        /// </summary>
        private static SortedList<string, CDtMessageIDCreator> APPS = new SortedList<string, CDtMessageIDCreator>();

        public static CDtMessageIDCreator GetMessageIDCreator(string i_appName)
        {
            CDtMessageIDCreator creator = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_appName);
                int index = APPS.IndexOfKey(i_appName);
                if (index != -1)
                {
                    creator = APPS.Values[index];
                }
                else
                {
                    FileStream stream = null;
                    try
                    {
                        var commonAppDataPath = CIwAppEnvironment.GetCommonAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral);
                        stream = new FileStream(commonAppDataPath + Path.DirectorySeparatorChar + EXT, FileMode.Open, FileAccess.Read);
                        using (XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(stream, new XmlDictionaryReaderQuotas()))
                        {
                            // Once the reader exists, the local is cleared so the finally block
                            // skips disposing the stream. The finally disposes it only when
                            // CreateTextReader itself failed.
                            stream = null;
                            // Passing true for verifyObjectName requires the root element to match
                            // the CDtMessageIDCreator data contract; otherwise ReadObject throws
                            // and the fallback creator is returned.
                            creator = (CDtMessageIDCreator)new DataContractSerializer(typeof(CDtMessageIDCreator)).ReadObject(reader, true);
                        }

                    }
                    finally
                    {
                        if (stream != null)
                        {
                            stream.Dispose();
                        }
                    }

                    APPS.Add(i_appName, creator);
                }
            }
            catch (System.Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                creator = new CDtMessageIDCreator();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", creator.KeyWord);
            }
            return creator;
        }
    }
}
