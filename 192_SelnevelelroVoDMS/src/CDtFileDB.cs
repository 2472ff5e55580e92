/*
 * Keeps one XML document in a file and loads and saves it whole, shifting every byte up by one on
 * write and back down on read so the file is not plain XML text. Open creates the file from the
 * template when it is missing. If the content does not parse as XML, it deletes the file and
 * starts over. It retries IO failures, such as another handle holding the file, before giving up
 * with CDtPasswordDBException. Save follows the same retry rule, and DeleteDB with CreateDB let
 * callers reset the file to the template. Reads and writes open the file with FileShare.None, so
 * concurrent users of the same path contend through the retry loop.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DMS.Exception;
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Selnevel.elroVo.DMS
{
    internal class CDtFileDB
    {
        private CDtFileDB()
        {
        }

        public CDtFileDB(string i_dbFilePath, XmlDocument i_dbFileTemplate)
        {
            m_dbFilePath = i_dbFilePath;
            m_dbFileTemplate = i_dbFileTemplate;
        }

        private string m_dbFilePath;
        private XmlDocument m_dbFileTemplate;

        /// <summary>
        /// IO failures are retried while the counter is at most this value. Failures 1 through 11
        /// each sleep, and the twelfth failure throws, after about 1.1 seconds of waiting in all.
        /// </summary>
        private const int RETRY_COUNT = 10;

        /// <summary>
        /// Milliseconds slept between retries.
        /// </summary>
        private const int WAIT_TIME = 100;

        public XmlDocument GetXmlDocument()
        {

            CDtLoggerBasics.LogComment(2u, nameof(GetXmlDocument));

            XmlDocument result = Open();

            return result;
        }

        public XDocument GetXDocument()
        {

            CDtLoggerBasics.LogComment(2u, nameof(GetXDocument));

            // The XDocument is built through an XmlNodeReader from the already decoded
            // XmlDocument. MoveToContent skips the XML declaration and positions the reader at the
            // root element.
            using (XmlNodeReader reader = new XmlNodeReader(Open()))
            {
                reader.MoveToContent();

                return XDocument.Load(reader);
            }
        }

        public bool Save(XmlDocument xmldoc)
        {
            CDtLoggerBasics.LogComment(2u, nameof(Save));

            if (xmldoc == null)
            {
                throw new ArgumentNullException("xmldoc", "Xml Data is null");
            }

            int count = 0;
            while (true)
            {
                try
                {
                    byte[] source;
                    // write to memory stream
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        // Serialising to memory first lets the byte shift be applied to the
                        // complete output before the file is touched.
                        xmldoc.Save(memoryStream);
                        source = memoryStream.ToArray();
                    }

                    for (int i = 0; i < source.Length; i++)
                    {
                        // Adds one to each byte with wrap-around, so 0xFF becomes 0x00. Open
                        // applies the exact inverse; for example, 0x3C is stored as 0x3D and read
                        // back as 0x3C.
                        if (0xFF == source[i])
                        {
                            source[i] = 0x00;
                        }
                        else
                        {
                            source[i] = (byte)(source[i] + 0x01);
                        }
                    }

                    // save encrypt data
                    using (FileStream stream = new FileStream(m_dbFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                    {
                        stream.Write(source, 0, source.Length);
                        stream.Flush();
                    }
                }
                catch (XmlException e)
                {
                    CDtLoggerBasics.LogException(e);
                    // An XmlException deletes the file and tries the write again.
                    DeleteDB();
                    continue;
                }
                catch (IOException e)
                {
                    CDtLoggerBasics.LogException(e);
                    // The counter belongs to this call only, so each Save starts again at zero.
                    if (count > RETRY_COUNT)
                    {
                        throw new CDtPasswordDBException("couldn't access to DB.", e);
                    }
                    count++;
                    System.Threading.Thread.Sleep(WAIT_TIME);
                    continue;
                }
                catch (UnauthorizedAccessException e)
                {
                    // Access denial is logged and the loop ends without retrying.
                    CDtLoggerBasics.LogException(e);
                }
                break;
            }

            // Returns true on every path that does not throw.
            return true;
        }

        public XmlDocument Open()
        {
            CDtLoggerBasics.LogComment(2u, nameof(Open));

            //--------------------------------
            //DBファイルからロードする
            //-+---------------------------------
            int readCount = 0;
            XmlDocument result = new XmlDocument();
            while (true)
            {
                try
                {
                    byte[] source = null;
                    // ファイルが無いなら、ＤＢファイルを作成する。
                    if (!File.Exists(m_dbFilePath))
                    {
                        // CreateDB writes the template through Save, so a missing file is replaced
                        // by the template before it is read.
                        CreateDB();
                    }

                    // ファイルを読み込む
                    using (FileStream stream = new FileStream(m_dbFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                        int fileSize = (int)stream.Length;
                        source = new byte[fileSize];
                        // A short read is logged but not retried.
                        int readSize = stream.Read(source, 0, fileSize);
                        if (readSize != fileSize)
                        {
                            CDtLoggerBasics.LogComment(2u, "DbFileByteToReadSize[{0}] is not FileSize[{1}].", readSize, fileSize);
                        }
                    }
                    for (int i = 0; i < source.Length; i++)
                    {
                        // Inverse of Save's shift: subtracts one from each byte and turns 0x00
                        // back into 0xFF.
                        if (source[i] == 0x00)
                        {
                            source[i] = 0xFF;
                        }
                        else
                        {
                            source[i] = (byte)(source[i] - 0x01);
                        }
                    }

                    // 復元したデータをXmlとして読み込む
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        memoryStream.Write(source, 0, source.Length);
                        memoryStream.Seek(0, SeekOrigin.Begin);
                        result.Load(memoryStream);
                    }
                }
                catch (XmlException e)
                {
                    CDtLoggerBasics.LogException(e);
                    // Unparsable content is deleted and the loop continues. The next pass finds no
                    // file and recreates it from the template, so a damaged file reads as the
                    // empty template.
                    DeleteDB();
                    continue;
                }
                catch (IOException e)
                {
                    CDtLoggerBasics.LogException(e);
                    // Same limit as Save; readCount counts only this call's failures.
                    if (readCount > RETRY_COUNT)
                    {
                        //パスワードＤＢ用の例外
                        throw new CDtPasswordDBException("couldn't access to DB.", e);
                    }
                    readCount = readCount + 1;
                    System.Threading.Thread.Sleep(WAIT_TIME);
                    continue;
                }
                catch (UnauthorizedAccessException e)
                {
                    // Access denial is logged without retry, and the document is returned as
                    // loaded so far, which may be empty.
                    CDtLoggerBasics.LogException(e);
                }
                break;
            }

            return result;
        }
        
        public bool DeleteDB()
        {
            try
            {
                // File.Delete does not fail when the file is already absent, so deleting a missing
                // DB passes silently.
                File.Delete(m_dbFilePath);
                CDtLoggerBasics.LogComment(2u, "Delete DBFile. Path={0}", m_dbFilePath);
            }
            catch (System.Exception ex)
            {
                CDtLoggerBasics.LogException(ex);
                CDtLoggerBasics.LogComment(2u, "Failed to Delete DBFile. Path={0}", m_dbFilePath);
            }
            // Failures are only logged, and the method returns true either way.
            return true;
        }

        public void CreateDB()
        {
            CDtLoggerBasics.LogComment(2u, nameof(CreateDB));

            //-----------------------------------
            // 保存フォルダを作成
            //-+-----------------------------------
            string saveFolder = CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral);
            // Creates the local application data folder that the stores build their file paths
            // from, so the first write has a directory to go into.
            if (!Directory.Exists(saveFolder))
            {
                Directory.CreateDirectory(saveFolder);
            }

            // XMLを保存する。
            Save(m_dbFileTemplate);
        }
    }
}
