/*
 * Keeps the user's print template options, currently a list of preset search folders, in
 * PrintTemplateOption.xml under the local application data PrintTemplate folder. Open and Save
 * read and write that file while holding a named mutex, whose name is set to the full class name
 * by the first constructor call. The mutex makes readers and writers in different processes wait
 * for each other. Serialization goes through the IDtXmlSerializable members: a version element and
 * the folder list are written, and on reading the folders are accepted only when the stored major
 * version is at most that of VERSION.
 */
namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Xml;

    using Selnevel.iW.Common.Library.Data;
    using Selnevel.elroVo.DocumentModel.Common;

    /// <summary>
    /// 印刷テンプレートオプションクラスです。
    /// </summary>
    public class CDtPrintTemplateOption : IDtXmlSerializable
    {
        #region 定数
        /// <summary>
        /// デフォルトファイル名。
        /// </summary>
        public const string FILENAME = "PrintTemplateOption.xml";

        /// <summary>
        /// バージョン。
        /// </summary>
        private const string VERSION = "1.0";

        /// <summary>
        /// オプション要素名文字列のルート要素。
        /// </summary>
        private const string XML_ELEMENTNAME_ROOT = "PrintTemplateOption";

        /// <summary>
        /// バージョンの要素名。
        /// </summary>
        private const string XML_ELEMENTNAME_VERSION = "Version";

        /// <summary>
        /// ユーザー定義の検索フォルダの要素名。
        /// </summary>
        private const string XML_ELEMENTNAME_PRESETSEARCHFOLDERS = "PresetSearchFolders";
        #endregion

        #region static変数
        /// <summary>
        /// ファイルロック取得のためのmutex名称 （インスタンスは与えられるまでnffとする）。
        /// </summary>
        private static string s_mutexName = string.Empty;
        #endregion

        #region プロパティ
        /// <summary>
        /// ユーザー定義の検索フォルダプロパティ。
        /// </summary>
        public IList<string> PresetSearchFolders
        {
            // The folder list starts empty from the constructor. DeserializeXml can replace it,
            // and may set it to null.
            get;
            set;
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 印刷テンプレートオプションクラスのデフォルトコンストラクタ。
        /// </summary>
        public CDtPrintTemplateOption()
        {
            try
            {
                // The mutex name is shared by all instances and assigned only once, so Open and
                // Save use the same system-wide lock name.
                if (string.IsNullOrEmpty(s_mutexName))
                {
                    // ロック名は必ずフルクラス名を使用すること。
                    s_mutexName = MethodBase.GetCurrentMethod().DeclaringType.FullName;
                }

                // Starts with an empty list, so a new option object serializes an empty folder
                // collection rather than null.
                PresetSearchFolders = new List<string>();
            }
            finally
            {
            }
        }
        #endregion

        #region publicメソッド
        #region ToString
        /// <summary>
        /// 設定内容を、インスタンスが表す文字列に変換します。
        /// </summary>
        /// <returns>設定内容を表す文字列。</returns>
        public override string ToString()
        {
            // Formats the list object with its own ToString. For a List<string> that is the type
            // name, not the folder entries.
            return string.Format(CultureInfo.CurrentCulture, "PresetSearchFolders: {0}", PresetSearchFolders);
        }
        #endregion

        #region 静的メソッド
        #region Openメソッド
        /// <summary>
        /// ファイルを読み込みます。
        /// </summary>
        /// <returns>オプション情報。ファイルが取得できない場合は、nullを返却します。</returns>
        public static CDtPrintTemplateOption Open()
        {
            // Stays null unless a file is found and deserializes to this type, so callers must
            // handle a null result.
            CDtPrintTemplateOption option = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // LocalAppDataPath パスが取得できる
                string path = string.Format(CultureInfo.InvariantCulture,
                                            "{0}\\{1}",
                                            CIwAppEnvironment.GetLocalAppDataPath("PrintTemplate", LocaleType.Neutral),
                                            FILENAME);
                
                // A missing file is not an error: the method simply returns null without taking
                // the lock.
                if (File.Exists(path))
                {
                    // ファイルが存在する場合
                    XmlNode node = null;
                    using (var mutex = new Mutex(false, s_mutexName))
                    {
                        try
                        {
                            try
                            {
                                // An AbandonedMutexException still gives this thread ownership of
                                // the mutex, so it is ignored and the read goes ahead.
                                mutex.WaitOne();
                            }
                            catch (AbandonedMutexException)
                            {
                            }

                            node = CDtXmlSerializer.Open(path);
                        }
                        finally
                        {
                            // Releases in a finally block so an exception from the read does not
                            // leave other processes waiting on the mutex.
                            mutex.ReleaseMutex();
                        }
                    }

                    // The lock is released before the node is turned into an object, so only the
                    // file read is serialized across processes.
                    if (node != null)
                    {
                        // ファイルが取得できた場合
                        option = CDtXmlSerializer.ToObject(node, XML_ELEMENTNAME_ROOT) as CDtPrintTemplateOption;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a deserialized object of another type, is logged and
                // reported to the caller as a null return rather than an exception.
                CDtDefines.LOGGER.LogErrorException(e);
                option = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", option);
            }

            return option;
        }
        #endregion

        #region Saveメソッド
        /// <summary>
        /// ファイルを書き込みます。
        /// </summary>
        /// <param name="i_option">書き込むオプション情報。</param>
        public static void Save(CDtPrintTemplateOption i_option)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_option);

                // 書込パスが取得できる
                string path;
                
                // A null option is logged and thrown as ArgumentNullException. The outer catch
                // logs it a second time before rethrowing it.
                if (i_option == null)
                {
                    var ae = new ArgumentNullException("i_option");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }

                {
                    // The path here is only the folder, and the file name is appended when saving.
                    path = string.Format(CultureInfo.InvariantCulture, "{0}", CIwAppEnvironment.GetLocalAppDataPath("PrintTemplate", LocaleType.Neutral));

                    // フォルダ存在チェック
                    if (!Directory.Exists(path))
                    {
                        // Creates the PrintTemplate folder on first save so the write below has
                        // somewhere to go.
                        Directory.CreateDirectory(path);
                    }
                }

                // XMLにシリアライズする。
                string serializedXmlText = CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ROOT, i_option);

                // ファイルをセーブする。
                using (var mutex = new Mutex(false, s_mutexName))
                {
                    try
                    {
                        try
                        {
                            // As in Open, an abandoned mutex still passes ownership to this
                            // thread, so the save continues.
                            mutex.WaitOne();
                        }
                        catch (AbandonedMutexException)
                        {
                        }

                        // Writes the file under the lock so a concurrent Open in another process
                        // does not read a half-written file.
                        CDtXmlSerializer.Save(path + "\\" + FILENAME, serializedXmlText);
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception e)
            {
                // Unlike Open, Save logs and rethrows, so callers see a failed write.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #endregion
        #endregion

        #region privateメソッド
        #region IDtXmlSerializable メンバ
        /// <summary>
        /// オブジェクトをXMLにシリアライズします。
        /// </summary>
        /// <returns> XML 化されたインスタンス </returns>
        public string SerializeXml()
        {
            string element = string.Empty;
            try
            {
                // The version element is written first and the folder list after it. The two XML
                // fragments are simply concatenated.
                element += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_VERSION, VERSION);
                element += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_PRESETSEARCHFOLDERS, PresetSearchFolders);
            }
            finally
            {
            }

            return element;
        }

        /// <summary>
        /// XML からデシリアライズする。
        /// </summary>
        /// <param name="i_element"> デシリアライズされる element </param>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "NormalizeXmlStringで、集合区分としてnullを指定してはならない")]
        public void DeserializeXml(XmlNode i_element)
        {
            try
            {
                // Reads the stored version first. When it is missing, nothing else is read and the
                // folder list keeps its current value.
                object val = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_VERSION);
                if (val != null)
                {
                    // Version(string) needs at least major and minor parts. A stored value such as
                    // "1" makes it throw, and the exception leaves this method.
                    var ver1 = new Version((string)val);
                    var ver2 = new Version(VERSION);

                    // Only the major parts are compared. For example, a stored "1.5" gives 1 <= 1,
                    // so the folders are loaded, while "2.0" gives 2 > 1, so they are skipped.
                    if (ver1.Major <= ver2.Major)
                    {
                        val = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_PRESETSEARCHFOLDERS);
                        if (val != null)
                        {
                            // The cast with as sets PresetSearchFolders to null when the
                            // deserialized value is some other collection type.
                            PresetSearchFolders = val as List<string>;
                        }
                    }
                }
            }
            finally
            {
            }
        }
        #endregion
        #endregion
    }
}
