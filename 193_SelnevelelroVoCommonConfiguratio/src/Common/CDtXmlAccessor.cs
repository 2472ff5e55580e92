/*
 * Reads and writes one XML file as an object of a type fixed at construction, using XmlSerializer.
 * Each read or write holds a named mutex, so accessors built with the same mutex name take turns
 * on the file. Subclasses pass the path, target type and mutex name to the protected constructor,
 * and can move to another file with SetFilePath. ReadSerialize loads the file through CIwFile into
 * an XmlDocument, copies it to memory, and deserializes from that copy. Save serializes to memory,
 * reloads the result to adjust the XML declaration, and writes it through CIwFile, creating the
 * folder first when the file does not exist.
 */
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Threading;
using System.Xml.Serialization;
using System.Reflection;

namespace Selnevel.elroVo.Common.Configuration.Common
{
    /// <summary>
    /// XMLファイルを読み込み逆シリアライズして返す。
    /// </summary>
    public class CDtXmlAccessor
    {
        /// <summary>Log for this Application.</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("UPG");
        /// <summary>
        /// ファイルパス
        /// </summary>
        private string m_xmlFilePath;

        /// <summary>
        /// Name of the mutex taken by ReadSerialize and Save; every accessor given the same name is
        /// excluded from the file while another holds it.
        /// </summary>
        private string m_mutexName;

        /// <summary>
        /// ファイルパス
        /// </summary>
        public string XmlFilePath
        {
            get { return m_xmlFilePath; }
        }

        /// <summary>
        /// 逆シリアライズする型
        /// </summary>
        private Type m_serializeType = typeof(object);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_xmlFilePath">読み込むxmlファイル</param>
        /// <param name="i_serializePath">逆シリアライズする型</param>
        /// <param name="i_mutex">排他用名称</param>
        protected CDtXmlAccessor(string i_xmlFilePath, Type i_serializePath, string i_mutex)
        {
            m_xmlFilePath = i_xmlFilePath;
            m_serializeType = i_serializePath;
            m_mutexName = i_mutex;
        }

        /// <summary>
        /// Only the path changes; the target type and mutex name stay, so a file at the new path is
        /// still guarded by the same mutex as before.
        /// </summary>
        protected void SetFilePath(string i_xmlFilePath)
        {
            m_xmlFilePath = i_xmlFilePath;
        }

        /// <summary>
        /// XMLファイルを逆シリアライズする
        /// </summary>
        /// <returns></returns>
        public object ReadSerialize()
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            FileStream fsXml = null;
            Mutex mutex = null;

            try
            {
                mutex = new Mutex(false, m_mutexName);
                // WaitOne has no timeout, so a reader or writer blocks here for as long as another
                // holder of the same name keeps the mutex.
                mutex.WaitOne();

                XmlDocument xml = new XmlDocument();
                CIwFile.Load(ref xml, m_xmlFilePath);
                //A-07の避けるべき文字エラーを修正するために
                //Xmlデータの直接読み取りから一旦メモリストリームに保存して読み込むように修正

                object deserializeObj = null; 

                using (MemoryStream xmlms = new MemoryStream())
                {

                    XmlTextReader xr;
                    xml.Save(xmlms);
                    // The stream position sits at the end after Save, so it must be rewound or the
                    // reader would find no content to deserialize.
                    xmlms.Seek(0, SeekOrigin.Begin);
                    xr = new XmlTextReader(xmlms);
                    // With no resolver, external entities and DTDs named in the file are not
                    // fetched while reading.
                    xr.XmlResolver = null;

                    // xmlの逆シリアライズ
                    XmlSerializer serializer = new XmlSerializer(m_serializeType);
                    deserializeObj = serializer.Deserialize(xr);

                }

                return deserializeObj;
            }
            finally
            {
                if (fsXml != null)
                {
                    fsXml.Close();
                }

                if (mutex != null)
                {
                    // The release runs in the same thread and method that acquired the mutex,
                    // before the handle is closed.
                    mutex.ReleaseMutex();
                    mutex.Close();
                }

                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public void Save(object i_serializeObj)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            Mutex mutex = null;

            try
            {
                mutex = new Mutex(false, m_mutexName);
                mutex.WaitOne();

                if (!File.Exists(m_xmlFilePath))
                {// ファイルが存在してない場合は、先にディレクトリを作成

                    // Path.GetDirectoryName drops the file name, so for a path such as
                    // C:\a\b\c.xml the folder C:\a\b is created if it is absent.
                    DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(m_xmlFilePath));
                    if (!di.Exists)
                    {// フォルダが存在しない
                        di.Create();
                    }
                }

                // xmlのシリアライズ
                
                XmlSerializer serializer = new XmlSerializer(m_serializeType);
                using (MemoryStream ws = new MemoryStream())
                {
                    serializer.Serialize(ws, i_serializeObj);

                    // Rewound so that XmlDocument.Load reads the serialized output from its start.
                    ws.Seek(0, SeekOrigin.Begin);
                    XmlDocument xml = new XmlDocument();
                    xml.Load(ws);

                    // Only a declaration that is the document's first child is changed; its
                    // encoding is set to utf-8 before CIwFile.Save writes the file.
                    XmlDeclaration dec = xml.FirstChild as XmlDeclaration;
                    if (dec != null)
                    {
                        dec.Encoding = "utf-8";
                    }

                    CIwFile.Save(xml, m_xmlFilePath);
                }
         
                // Logged only after CIwFile.Save returns; an exception skips this line and goes
                // straight to the finally block.
                s_logger.LogComment(0x0F, "Save_FileName:{0}", m_xmlFilePath);
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                    mutex.Close();
                }

                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
