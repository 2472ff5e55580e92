/*
 * Serializes and deserializes objects of a type fixed at construction to and from XML files, and
 * defines CDtBaseXmlLoadException, the type its methods wrap failures in. Each caught serializer,
 * IO and security exception is logged and rethrown as the inner exception with a return code per
 * kind. The code is 103 for InvalidOperationException, then 113 to 173 in turn for directory,
 * file, path length, other IO, not supported, security and access errors. Saving to a new path
 * writes the file directly. Saving over an existing file checks free space, writes to a randomly
 * named file in the same folder, swaps it in with File.Replace, then deletes the temporary files.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.Security;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.TaskTray.Utility
{
    /// <summary>
    /// 設定基底XML読込み例外
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtBaseXmlLoadException : Selnevel.iW.Common.Exception.CIwException
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBaseXmlLoadException()
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBaseXmlLoadException(string i_message) : base(i_message)
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBaseXmlLoadException(string i_message, Exception i_innerException) : base(i_message, i_innerException)
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBaseXmlLoadException(string i_message, string i_moduleId) : base(i_message, i_moduleId)
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBaseXmlLoadException(string i_message, Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId)
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBaseXmlLoadException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode)
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBaseXmlLoadException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBaseXmlLoadException(string i_message, Exception i_innerException, int i_returnCode) : base(i_message, i_innerException, "", i_returnCode)
        {
        }
    }

    /// <summary>
    /// XMLファイル Serialize/Deserialize ユーティリティ
    /// </summary>
    public class CDtXMLAccessor
    {
        /// <summary>
        /// モジュールID
        /// </summary>
        private const string s_moduleId = "TTCommonModule";
        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);
        /// <summary>
        /// シリアライズの時に使用するタイプ
        /// </summary>
        private Type m_serializeType = typeof(Object);

        /// <summary>
        /// ダミーファイル生成用のランダム値
        /// </summary>
        private Random m_rand = new Random();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_type">シリアライズの時に使用するタイプ(継承クラスもシリアライズする場合は、コンストラクタで指定する)</param>
        public CDtXMLAccessor(Type i_type)
        {
            // This is the only constructor, so the typeof(Object) field initializer is always
            // replaced. Both XmlSerializer instances are built for this type.
            m_serializeType = i_type;
        }

        /// <summary>
        /// Opens the file read-only and returns the deserialized object as Object for the caller to
        /// cast. The stream is closed in the finally on both return and throw.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "fs")]
        public Object ReadSerialize(string i_fileName)
        {
            FileStream fs = null;

            try
            {
                // The XmlSerializer constructor throws InvalidOperationException for a type it
                // cannot serialize, and Deserialize wraps malformed XML in
                // InvalidOperationException, so both end up as code 103.
                XmlSerializer serializer = new XmlSerializer(m_serializeType);
                // FileMode.Open requires an existing file: a missing file yields code 123 and a
                // missing folder code 113.
                fs = new FileStream(i_fileName, FileMode.Open, FileAccess.Read);

                s_logger.LogComment(15, "Read_FileName:{0}", i_fileName);

                // ファイルの読み込み
                return serializer.Deserialize(fs);
            }
            catch (InvalidOperationException IO)
            {
                s_logger.LogErrorException(IO);
                throw new CDtBaseXmlLoadException("InvalidOperationException", IO, 103);
            }
            catch (DirectoryNotFoundException DN)
            {
                // The three derived IOException types must be caught before IOException itself,
                // which gets the remaining IO errors as code 143.
                s_logger.LogErrorException(DN);
                throw new CDtBaseXmlLoadException("DirectoryNotFoundException", DN, 113);
            }
            catch (FileNotFoundException FN)
            {
                s_logger.LogErrorException(FN);
                throw new CDtBaseXmlLoadException("FileNotFoundException", FN, 123);
            }
            catch (PathTooLongException PT)
            {
                s_logger.LogErrorException(PT);
                throw new CDtBaseXmlLoadException("PathTooLongException", PT, 133);
            }
            catch (IOException I)
            {
                s_logger.LogErrorException(I);
                throw new CDtBaseXmlLoadException("IOException", I, 143);
            }
            catch (NotSupportedException NS)
            {
                s_logger.LogErrorException(NS);
                throw new CDtBaseXmlLoadException("NotSupportedException", NS, 153);
            }
            catch (SecurityException S)
            {
                s_logger.LogErrorException(S);
                throw new CDtBaseXmlLoadException("SecurityException", S, 163);
            }
            catch (UnauthorizedAccessException US)
            {
                s_logger.LogErrorException(US);
                throw new CDtBaseXmlLoadException("UnauthorizedAccessException", US, 173);
            }
            finally
            {
                // fs is still null when the serializer or FileStream constructor threw.
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Writes i_serialize as indented UTF-16 XML. The random-file path keeps the existing file
        /// intact until File.Replace, so a failure while serializing leaves the old content in
        /// place.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "writer")]
        public void SaveSerialize(string i_fileName, object i_serialize)
        {
            // These stay empty until a temp name is chosen, so the finally's cleanup skips
            // whatever was never created.
            string backupFilePath = "";
            string precedeFilePath = "";

            try
            {
                string directoryPath = Path.GetDirectoryName(i_fileName);

                // A new target has no old content to preserve, so the object is serialized
                // straight to the path. The using closes the writer even when Serialize throws.
                if (!File.Exists(i_fileName))
                {
                    XmlSerializer serializer = new XmlSerializer(m_serializeType);

                    using (XmlTextWriter writer = new XmlTextWriter(i_fileName, Encoding.Unicode))
                    {
                        writer.Formatting = Formatting.Indented;

                        serializer.Serialize(writer, i_serialize);
                    }

                }
                else
                {
                    //ファイルコピー前の空き容量チェック
                    checkFreeSpace(i_fileName);

                    // checkFreeSpace has just run. A random non-negative int names the temp file
                    // in the target's folder: with Next() = 123456 and folder C:\Data, the path is
                    // C:\Data\123456.xml. Invariant culture keeps the digits free of separators.
                    int randam = m_rand.Next();
                    backupFilePath = directoryPath + "\\" + randam.ToString(CultureInfo.InvariantCulture) + ".xml";
                    XmlSerializer serializer = new XmlSerializer(m_serializeType);

                    //指定されたファイル示すXmlTextWriterを作成
                    using (XmlTextWriter backupWriter = new XmlTextWriter(backupFilePath, Encoding.Unicode))
                    {
                        // The whole object goes to the temp file first, so only a complete
                        // serialization reaches the target.
                        backupWriter.Formatting = Formatting.Indented;

                        //シリアライズする
                        serializer.Serialize(backupWriter, i_serialize);
                    }

                    randam = m_rand.Next();
                    // File.Replace moves the temp file onto the target and keeps the target's
                    // previous content under precedeFilePath.
                    precedeFilePath = directoryPath + "\\" + randam.ToString(CultureInfo.InvariantCulture) + ".xml";

                    //ファイルを入れ替える。
                    File.Replace(backupFilePath, i_fileName, precedeFilePath);
                }

                // Logged only once the write or replace has succeeded.
                s_logger.LogComment(15, "Save_FileName:{0}", i_fileName);
            }
            catch (InvalidOperationException IO)
            {
                // Same return-code mapping as ReadSerialize.
                s_logger.LogErrorException(IO);
                throw new CDtBaseXmlLoadException("InvalidOperationException", IO, 103);
            }
            catch (DirectoryNotFoundException DN)
            {
                s_logger.LogErrorException(DN);
                throw new CDtBaseXmlLoadException("DirectoryNotFoundException", DN, 113);
            }
            catch (FileNotFoundException FN)
            {
                s_logger.LogErrorException(FN);
                throw new CDtBaseXmlLoadException("FileNotFoundException", FN, 123);
            }
            catch (PathTooLongException PT)
            {
                s_logger.LogErrorException(PT);
                throw new CDtBaseXmlLoadException("PathTooLongException", PT, 133);
            }
            catch (IOException I)
            {
                s_logger.LogErrorException(I);
                throw new CDtBaseXmlLoadException("IOException", I, 143);
            }
            catch (NotSupportedException NS)
            {
                s_logger.LogErrorException(NS);
                throw new CDtBaseXmlLoadException("NotSupportedException", NS, 153);
            }
            catch (SecurityException S)
            {
                s_logger.LogErrorException(S);
                throw new CDtBaseXmlLoadException("SecurityException", S, 163);
            }
            catch (UnauthorizedAccessException US)
            {
                s_logger.LogErrorException(US);
                throw new CDtBaseXmlLoadException("UnauthorizedAccessException", US, 173);
            }
            finally
            {
                //ダミーファイルを削除
                deleteXmlFile(backupFilePath);
                // After a successful replace, the temp file no longer exists and is skipped.
                // precedeFilePath, holding the old content, is deleted, so no older copy remains.
                // After a failure, any partially written temp file is removed.
                deleteXmlFile(precedeFilePath);
            }
        }

        /// <summary>
        /// Cleanup helper: an empty path or an absent file is a no-op. Delete errors are logged and
        /// swallowed so they never replace the result or exception of the save.
        /// </summary>
        private static void deleteXmlFile(string i_filePath)
        {
            try
            {
                if (!string.IsNullOrEmpty(i_filePath)
                    && File.Exists(i_filePath))
                {
                    File.Delete(i_filePath);
                }
            }
            catch (IOException IO)
            {
                s_logger.LogErrorException(IO);
            }
            catch (ArgumentException AGE)
            {
                s_logger.LogErrorException(AGE);
            }
            catch (NotSupportedException NS)
            {
                s_logger.LogErrorException(NS);
            }
            catch (UnauthorizedAccessException UA)
            {
                s_logger.LogErrorException(UA);
            }
        }

        /// <summary>
        /// ファイルコピー前の空き容量チェック
        /// </summary>
        /// <param name="i_sourceFilePath">コピー元ファイルパス</param>
        private static void checkFreeSpace(string i_sourceFilePath)
        {
            // Checked only for an existing file. Free space must be at least twice its size, room
            // for the temp copy plus the copy of the old content, so a 40 KB file needs 80 KB
            // free.
            if (File.Exists(i_sourceFilePath))
            {
                // The drive comes from the path's first character, so C:\Data\x.xml checks drive
                // C.
                DriveInfo driveInfo = new DriveInfo(i_sourceFilePath.Substring(0, 1));
                FileInfo fileInfo = new System.IO.FileInfo(i_sourceFilePath);

                //空き容量が足りない場合
                if (driveInfo.TotalFreeSpace < (fileInfo.Length * 2))
                {
                    s_logger.LogError("Drive space is insufficient.(free space={0})", driveInfo.TotalFreeSpace);
                    // Thrown with code 143, the same as a generic IO error, around a new
                    // IOException. The finally in SaveSerialize still runs, but no temp file
                    // exists yet.
                    throw new CDtBaseXmlLoadException("Drive space is insufficient.", new IOException("IOException"), 143);
                }
            }
        }

    }
}
