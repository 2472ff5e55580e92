/*
 * Keeps an ordered list of text and image stamp records, reads it from a stamp XML file, writes it
 * back, and hands out copies of process-wide default stamps. Reading goes ReadFile →
 * DeserializeXml. Writing goes UpdateFile → WriteFile, which passes the manager to
 * CDtXmlSerializer, and SerializeXml builds the manager's own Version and StampData content. Each
 * file access runs under a named system mutex built from the file's full path. Several editing and
 * writing methods first need a stamp file path and a save directory, set by the path-taking
 * constructor, ReadFile or InitializeStampDataPath. Replacement marks stamps Valid or Invalid
 * instead of removing them, and Dispose releases image data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// スタンプ管理クラス。
    /// スタンプ及びスタンプファイルに関する情報へのアクセスを一元化する。
    /// XMLに関する読み込みをサポート
    /// </summary>
    [Serializable()]
    public class CDtStampManager : IDtXmlSerializable, IDisposable
    {
        /// <summary>
        /// ログ出力クラス名
        /// </summary>
        private const string  LOG_CLASS_NAME = "CDtStampManager";

        /// <summary>
        /// 最新のメジャーバージョン (2018/10/26現在のDriver0.14が持つスタンプ情報はバージョン 1.0 )
        /// </summary>
        public const int LATEST_MAJOR_VERSION = 1;

        /// <summary>
        /// 最新のマイナーバージョン (2018/10/26現在のDriver0.14が持つスタンプ情報はバージョン 1.0 )
        /// </summary>
        public const int LATEST_MINOR_VERSION = 0;


        private const string CLASS_NAME = "CDtStampManager";

        /// <summary>
        /// 画像スタンプデータファイルを出力するディレクトリ名
        /// </summary>
        public const string IMAGE_WRITE_DIRECTORY = "StampImages";

        //XML生成・取得に使用する定義
        private const string XML_ELEMENT_NAME_MOST_TOP = "StampList";
        /// <summary>
        /// Element names shared by writing and reading: WriteFile saves a StampList element under a
        /// StampsRoot root, ReadFile looks it up with the path StampsRoot/StampList, and inside it
        /// one Version element comes before the StampData elements.
        /// </summary>
        private const string XML_ELEMENT_NAME_VERSION = "Version";
        private const string XML_ELEMENT_NAME_STAMP_DATA = "StampData";
        private const string XML_ELEMENT_STAMPS_ROOT = "StampsRoot";

        /// <summary>
        /// Format for the named mutex, where {0} receives a full file path. Every instance and
        /// process touching the same stamp file therefore shares one mutex, while the default-stamp
        /// file gets a mutex of its own. Backslashes are replaced before the name is used.
        /// </summary>
        private const string STAMP_MANAGER_FILE_MUTEX = "Selnevel.elroVo.Binder.Common.CDtStampManager[{0}]";

        /// <summary>
        /// サニタイズ処理が行われたか？
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// スタンプリスト
        /// </summary>
        private System.Collections.Generic.List<CDtStampData> _stampDataList = null;

        /// <summary>
        /// 開いたスタンプファイルのファイル名
        /// なお、XMLに出力することはないフィールドのため
        /// スタンプ管理XMLの更新日時との比較を行わない場合は空白のまま
        /// </summary>
        private string m_stampFilePath;

        /// <summary>
        /// 読み込んだスタンプデータファイル情報のメジャーバージョン
        /// </summary>
        private int _readDataMajorVersion;

        /// <summary>
        /// 読み込んだスタンプデータファイル情報のマイナーバージョン
        /// </summary>
        private int _readDataMinorVersion;

        /// <summary>
        /// 読み込んだスタンプ管理XMLファイルの更新日時
        /// </summary>
        private DateTime m_readStampFileTime;

        /// <summary>
        /// スタンプデータを保持する場所
        /// </summary>
        private string m_stampDataSaveDirectory;

        /// <summary>
        /// 不正なスタンプデータをファイル書き出し対象に含めるかどうか
        /// このFlagが有効な時は不正なスタンプデータがファイルから消されてしまうので
        /// 設定画面系でのファイル書き出し以外では
        /// 原則UpdateFileメソッド以外からの書き出しがしないこと。
        /// 該当フィールドを変更する場合は上記メソッド以外からのファイル書き出し
        /// 時のスタンプ管理への該当フィールド初期値確認処理を追加するなど十分に考慮すること。
        /// </summary>
        private bool m_outputInvalidStampData = false;


        /// <summary>
        /// 保持スタンプデータリストへの参照プロパティ
        /// </summary>
        public System.Collections.Generic.IList<CDtStampData> StampList
        {
            get
            {
                // Returns the held list itself, not a copy. Edits made through it skip AddStamp's
                // Id and image handling, and after Dispose this returns null.
                return this._stampDataList;
            }
        }

        /// <summary>
        /// 読み込んだスタンプデータファイル情報のメジャーバージョンプロパティ
        /// </summary>
        public int MajorVersion
        {
            get
            {
                // Holds the major version parsed by the last DeserializeXml, or
                // LATEST_MAJOR_VERSION when nothing has been read. A newer major version is stored
                // here even though its stamps are not loaded.
                return this._readDataMajorVersion;
            }
        }

        /// <summary>
        /// 読み込んだスタンプデータファイル情報のマイナーバージョンプロパティ
        /// </summary>
        public int MinorVersion
        {
            get
            {
                // Minor versions above LATEST_MINOR_VERSION are accepted and their stamps load
                // normally, because DeserializeXml checks only the major number.
                return this._readDataMinorVersion;
            }
        }

        /// <summary>
        /// スタンプ情報をBase64で出力するかどうか
        /// </summary>
        public bool Base64 { get; set; }

        /// <summary>
        /// NeutralIdを出力するかどうか
        /// </summary>
        public bool OutputNeutralId { get; set; }

        /// <summary>
        /// デフォルトの文字スタンプ情報取得プロパティ
        /// </summary>
        public static CDtStampDataText DefaultTextStamp
        {
            get
            {
                // The first call in a process loads the default stamps, and later calls only take
                // and release the mutex. The copy is made under the same lock ReadDefaultStamp
                // uses when it fills the static default, so a caller never receives a half-written
                // default and gets an instance independent of the shared one.
                CDtStampManager.ReadDefaultStamp();
                CDtStampDataText defaultTextStampData = new CDtStampDataText();
                lock (CDtStampManager._defaultTextStampData)
                {
                    defaultTextStampData.Copy(CDtStampManager._defaultTextStampData);
                }
                return defaultTextStampData;
            }
        }

        /// <summary>
        /// デフォルトの画像スタンプ情報取得プロパティ
        /// </summary>
        public static CDtStampDataImage DefaultImageStamp
        {
            get
            {
                CDtStampManager.ReadDefaultStamp();
                CDtStampDataImage returnStamp = null;
                CDtStampDataImage defaultImageStampData = new CDtStampDataImage();
                // The finally disposes the fresh instance only when Copy throws. On success the
                // local is nulled, so the caller receives the image stamp and becomes responsible
                // for disposing it.
                try
                {
                    lock (CDtStampManager._defaultImageStampData)
                    {
                        defaultImageStampData.Copy(CDtStampManager._defaultImageStampData);
                    }
                    returnStamp = defaultImageStampData;
                    defaultImageStampData = null;
                }
                finally
                {
                    if (defaultImageStampData != null)
                    {
                        defaultImageStampData.Dispose();
                        defaultImageStampData = null;
                    }
                }
                return returnStamp;
            }
        }

        /// <summary>
        /// XMLフォーマットバージョン属性文字列を取得するプロパティ
        /// </summary>
        private string XmlVersion
        {
            get
            {
                // Builds the version text from the stored numbers. For example, 1 and 0 give
                // "1.0", the two-part form that System.Version(string) in DeserializeXml parses
                // back.
                System.Version xmlVersion = new System.Version(this.MajorVersion, this.MinorVersion);
                return xmlVersion.ToString();
            }
        }

        /// <summary>
        /// コンストラクタ
        /// スタンプの情報の読み込み・書き込みが出来ない状態にする。
        /// </summary>
        public CDtStampManager()
        {
            try
            {
                // Exceptions from loading the defaults are logged and rethrown. Both paths stay
                // empty, which keeps IsReady false, so AddStamp, UpdateFile and similar calls
                // throw until InitializeStampDataPath or ReadFile supplies a path and a save
                // directory.
                CDtStampManager.ReadDefaultStamp();
                this.m_disposed = false;
                this._stampDataList = new System.Collections.Generic.List<CDtStampData>();
                this.m_stampFilePath = "";
                this.m_stampDataSaveDirectory = "";
                this.m_outputInvalidStampData = false;
                this._readDataMajorVersion = CDtStampManager.LATEST_MAJOR_VERSION;
                this._readDataMinorVersion = CDtStampManager.LATEST_MINOR_VERSION;
                this.Base64 = false;
                this.OutputNeutralId = false;
                // new DateTime() equals DateTime.MinValue and marks that no file time has been
                // recorded yet.
                this.m_readStampFileTime = new DateTime();
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// i_stampFileで指定されたファイルからスタンプの情報を読み込む。
        /// 読み込んだファイルに対して書き込みを行う際はWriteFile、
        /// UpdateFileを使用する。
        /// </summary>
        /// <param name="i_stampFile">読み込むスタンプファイル名</param>
        /// <param name="o_isRead">読み込み状況（成功：true/失敗：false）</param>
        public CDtStampManager(string i_stampFile, out bool o_isRead)
        {
            try
            {
                //スタンプ管理XMLが存在しなかった場合も他処理に影響がないように失敗しているFlagとして処理する
                o_isRead = false;

                CDtStampManager.ReadDefaultStamp();
                this.m_disposed = false;
                this._stampDataList = new System.Collections.Generic.List<CDtStampData>();
                // The full path is stored and its directory becomes the save directory, so IsReady
                // is true after this constructor even when the file does not exist yet. For
                // example, "stamps\PrintStamps.xml" with current directory C:\Work gives
                // C:\Work\stamps\PrintStamps.xml and save directory C:\Work\stamps.
                string fullFileName = Path.GetFullPath(i_stampFile);
                this.m_stampFilePath = fullFileName;
                this.m_stampDataSaveDirectory = Path.GetDirectoryName(fullFileName);
                this.m_outputInvalidStampData = false;
                this.Base64 = false;
                this.OutputNeutralId = false;

                if (File.Exists(this.m_stampFilePath))
                {
                    // ReadFile derives the same two path fields again, takes the file mutex, and
                    // returns true only if the XML could be opened.
                    o_isRead = this.ReadFile(this.m_stampFilePath);
                }
                else
                {
                    // With no file, the version is set to the latest numbers, so a later write
                    // records the current format version.
                    this._readDataMajorVersion = CDtStampManager.LATEST_MAJOR_VERSION;
                    this._readDataMinorVersion = CDtStampManager.LATEST_MINOR_VERSION;
                    this.m_readStampFileTime = new DateTime();
                }

                //出力パスが存在しない場合は作成する。
                string imageOutPutPath = Path.Combine(this.m_stampDataSaveDirectory, CDtStampManager.IMAGE_WRITE_DIRECTORY);
                // Image files live in a StampImages folder next to the stamp file. Creating it
                // here means AddStamp can point image stamps at it without checking first.
                if (!Directory.Exists(imageOutPutPath))
                {
                    Directory.CreateDirectory(imageOutPutPath);
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
        }
        /// <summary>
        /// 文字列化メソッドのオーバーライド
        /// </summary>
        public override string ToString()
        {
            string returnValue = string.Empty;
            try
            {
                StringBuilder message = new StringBuilder();
                message.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "( ");

                foreach (CDtStampData data in this.StampList)
                {
                    message.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "StampData={0}, ", data);
                }
                if (this.StampList.Count > 0)
                {
                    // Drops the ", " left after the last stamp entry. With no stamps nothing was
                    // appended, so nothing is removed.
                    message.Remove(message.Length - 2, 2);
                }
                message.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", MajorVersion: {0}, ", this.MajorVersion);
                message.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", MinorVersion: {0}, ", this.MinorVersion);
                message.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Base64: {0}, ", this.Base64);
                message.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", OutputNeutralId: {0}, ", this.OutputNeutralId);

                message.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, " )");

                returnValue = message.ToString();
            }
            catch (Exception)
            {
                returnValue = string.Empty;
                // Any failure while formatting is rethrown rather than returned as an empty
                // string.
                throw;
            }
            return returnValue;
        }

        /// <summary>
        /// スタンプ保存用の画像ファイル・スタンプファイルを絶対パスに変換するメソッド
        /// m_stampFilePath、m_stampDataSaveDirectoryが空文字の場合に値を更新する
        /// SDKを使った作業場合は、PDFを読み込んで、そのPDFファイルが存在するパスを引数にする事
        /// </summary>
        /// <param name="i_rootPath">スタンプファイルを保持するパス</param>
        public void InitializeStampDataPath(string i_rootPath)
        {
            try
            {
                //指定された基準パス配下の PrintStamps.xml にスタンプ情報を保持する
                //指定された基準パス配下の StampImages に画像を保持する
                const string stampFileName = "PrintStamps.xml";
                const string imageOutPutDirectory = "StampImages";
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                this.CheckExceptionDisposed();

                //初期化済みの過度な呼び出しは、非サポート
                if (string.IsNullOrEmpty(this.m_stampFilePath) == false)
                {
                    // Only an instance whose stamp file path is still empty, as the parameterless
                    // constructor leaves it, can be initialized. After ReadFile, WriteFile or the
                    // path-taking constructor, this call throws.
                    InvalidOperationException exp = new InvalidOperationException("初期化済みのインスタンスに対しての呼び出しは非サポートです");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }

                // The file name is fixed and not the caller's choice. For example, i_rootPath
                // "C:\Docs" gives stamp file C:\Docs\PrintStamps.xml, save directory C:\Docs and
                // image folder C:\Docs\StampImages.
                string rootPath = Path.GetFullPath(i_rootPath);
                this.m_stampFilePath = Path.Combine(rootPath, stampFileName);   //"PrintStamps.xml"
                this.m_stampDataSaveDirectory = rootPath;

                //出力パスが存在しない場合は作成する。
                string imageOutPutPath = Path.Combine(this.m_stampDataSaveDirectory, imageOutPutDirectory); //"StampImages"
                // CreateDirectory does nothing when the folder already exists, so no existence
                // test is needed here.
                Directory.CreateDirectory(imageOutPutPath);

                //PDFが格納してあるパスに、スタンプファイルの絶対パスを指定する。
                foreach (CDtStampData stampDataElem in this.StampList)
                {
                    // Text stamps need no path work, and each image stamp is rebased onto the new
                    // save directory. An item typed Image that is not a CDtStampDataImage stops
                    // the method with InvalidOperationException.
                    if (stampDataElem.StampType == DtStampDataType.Image)
                    {
                        CDtStampDataImage stampData = stampDataElem as CDtStampDataImage;

                        if (stampData == null)
                        {
                            InvalidOperationException exp = new InvalidOperationException("スタンプデータが不正な状態になっています");
                            CDtDefines.LOGGER.LogError("{0}", exp.Message);
                            throw exp;
                        }
                        //基底パスからの相対パスで保持することで基底パスが変わっても利用可能な状態を維持する
                        stampData.InitializeImageFilePath(this.m_stampDataSaveDirectory);
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リソースの解放メソッド
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // Dispose(true) releases image data and marks the instance disposed. A second call
                // does nothing because Dispose(bool) checks m_disposed first.
                this.Dispose(true);
                //明示的にDisposedする場合があるので
                //Finalizeは抑制する
                GC.SuppressFinalize(this);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 出力XMLを作成する。
        /// オーバーライド用
        /// </summary>
        /// <returns>XML文字列</returns>
        public string SerializeXml()
        {
            StringBuilder returnBuilder = null;
            try
            {
                this.CheckExceptionDisposed();
                // Serialization needs IsReady unless Base64 output is on. In Base64 mode no stamp
                // file path is used, because rootDirectory stays empty.
                if (!this.IsReady() && !this.Base64)
                {
                    InvalidOperationException exp = new InvalidOperationException("スタンプ管理クラスの機能を使用できない状態で呼び出されました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }
                returnBuilder = new StringBuilder();
                // The Version element always comes first. DeserializeXml throws
                // InvalidDataException when it is absent.
                returnBuilder.Append(CDtXmlSerializer.ToXml(CDtStampManager.XML_ELEMENT_NAME_VERSION, this.XmlVersion));

                //相対パス変換指定用
                string rootDirectory = "";
                if (!this.Base64)
                {
                    // The stamp file's directory is handed to each stamp as the base for relative
                    // path conversion.
                    rootDirectory = Path.GetDirectoryName(this.m_stampFilePath);
                }

                //スタンプ情報を順番にシリアライズしていく
                foreach (CDtStampData stampData in this._stampDataList)
                {
                    // These assignments change the held stamp objects themselves. The directory,
                    // NeutralId and Base64 settings from this call therefore stay on them
                    // afterwards.
                    stampData.StampFileDirectory = rootDirectory;

                    stampData.OutputNeutralId = this.OutputNeutralId;

                    if (stampData.StampType == DtStampDataType.Image)
                    {
                        CDtStampDataImage stampDataImage = stampData as CDtStampDataImage;

                        if (stampDataImage == null)
                        {
                            InvalidOperationException exp = new InvalidOperationException("不正なスタンプデータが存在します");
                            CDtDefines.LOGGER.LogError("{0}", exp.Message);
                            throw exp;
                        }
                        // Image stamps receive the save directory and the Base64 flag before they
                        // serialize. A stamp typed Image that is not a CDtStampDataImage aborts
                        // the whole serialization.
                        stampDataImage.ImageFileDirecoty = this.m_stampDataSaveDirectory;
                        stampDataImage.Base64 = this.Base64;
                    }

                    //不正なスタンプは含めないようにする。
                    if (this.m_outputInvalidStampData || stampData.State == DtStampState.Valid)
                    {
                        returnBuilder.Append(CDtXmlSerializer.ToXml(CDtStampManager.XML_ELEMENT_NAME_STAMP_DATA, stampData));
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
            }
            return returnBuilder.ToString();
        }

        /// <summary>
        /// XML要素から自身を构成する。
        /// オーバーライド用
        /// </summary>
        /// <param name="i_element">XML要素</param>
        public void DeserializeXml(XmlNode i_element)
        {
            try
            {
                this.CheckExceptionDisposed();
                if (i_element == null)
                {
                    ArgumentNullException exp = new ArgumentNullException("i_element", "スタンプデータとして不正なNodeが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }
                //スタンプバッファのクリア
                this.ReleaseAllStampData();
                this._stampDataList = new System.Collections.Generic.List<CDtStampData>();

                //相対パス変換指定用
                string stampFileDirectory = "";
                // A manager with no stamp file path, such as one built by the parameterless
                // constructor, passes an empty base directory to every stamp it reads.
                if (!string.IsNullOrEmpty(this.m_stampFilePath))
                {
                    stampFileDirectory = Path.GetDirectoryName(this.m_stampFilePath);
                }

                //バージョン
                object versionData = CDtXmlSerializer.ToObject(i_element, CDtStampManager.XML_ELEMENT_NAME_VERSION);
                if (versionData == null)
                {
                    InvalidDataException exp = new InvalidDataException("Version情報が存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }
                // The Version value must be a string with at least major and minor parts, such as
                // "1.0". System.Version throws on "1" or on non-numeric text, and that ends the
                // read.
                string version = (string)versionData;
                System.Version xmlVersion = new System.Version(version);
                this._readDataMajorVersion = xmlVersion.Major;
                this._readDataMinorVersion = xmlVersion.Minor;
                // Only the major number decides whether stamps load. "1.5" loads normally, while
                // "2.0" logs a warning and loads nothing, leaving the list empty while
                // MajorVersion reports 2.
                if (this._readDataMajorVersion > CDtStampManager.LATEST_MAJOR_VERSION)
                {
                    CDtDefines.LOGGER.LogWarning("メジャーVersionが上位のデータを読み込もうとしました");
                }
                else
                {
                    // Only direct children are examined. Non-element nodes and elements with other
                    // names are skipped, and a StampData element whose type is neither Text nor
                    // Image is ignored.
                    for (XmlNode node = i_element.FirstChild; node != null; node = node.NextSibling)
                    {
                        try
                        {
                            if (node.NodeType == XmlNodeType.Element && node.Name == CDtStampManager.XML_ELEMENT_NAME_STAMP_DATA)
                            {
                                DtStampDataType type = CDtStampData.GetStampDataType(node);
                                if (type == DtStampDataType.Text)
                                {
                                    CDtStampDataText textData = new CDtStampDataText();
                                    textData.StampFileDirectory = stampFileDirectory;
                                    textData.DeserializeXml(node);
                                    this._stampDataList.Add(textData);
                                }
                                else if (type == DtStampDataType.Image)
                                {
                                    CDtStampDataImage imageData = null;
                                    try
                                    {
                                        imageData = new CDtStampDataImage();
                                        imageData.StampFileDirectory = stampFileDirectory;
                                        // Both directories are set before DeserializeXml runs on
                                        // the node. Image stamps are pointed at the StampImages
                                        // folder under the save directory.
                                        imageData.ImageFileDirecoty = Path.Combine(this.m_stampDataSaveDirectory, CDtStampManager.IMAGE_WRITE_DIRECTORY);

                                        imageData.DeserializeXml(node);
                                        this._stampDataList.Add(imageData);

                                        // Nulling the local after Add hands ownership to the list.
                                        // The finally disposes the image only when DeserializeXml
                                        // or Add throws.
                                        imageData = null;
                                    }
                                    finally
                                    {
                                        if (imageData != null)
                                        {
                                            imageData.Dispose();
                                            imageData = null;
                                        }
                                    }
                                }
                            }
                        }
                        catch (CDtStampDataUpperVersionException exp)
                        {
                            // A stamp in a newer per-stamp format is logged and skipped, and the
                            // remaining StampData elements still load. Any other exception ends
                            // the whole read.
                            CDtDefines.LOGGER.LogWarning(exp.ToString());
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// ファイルから読み込む。
        /// </summary>
        /// <param name="i_stampFile">入力ファイル</param>
        /// <returns>読み込み状況（成功：true/失敗：false）</returns>
        public bool ReadFile(string i_stampFile)
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_stampFile });
                this.CheckExceptionDisposed();

                //書き込みファイル名保持
                string fullFileName = Path.GetFullPath(i_stampFile);
                // The path fields change before the file is opened. Even a failed read leaves the
                // instance bound to this path, with IsReady true.
                this.m_stampFilePath = fullFileName;
                this.m_stampDataSaveDirectory = Path.GetDirectoryName(fullFileName);

                //・iWとあわせてMutex
                string mutexName = string.Format(CultureInfo.InvariantCulture, CDtStampManager.STAMP_MANAGER_FILE_MUTEX, this.m_stampFilePath);
                // A backslash inside a named mutex name would be read as a kernel namespace
                // separator, so backslashes become hyphens. For example, C:\Stamps\PrintStamps.xml
                // gives
                // "Selnevel.elroVo.Binder.Common.CDtStampManager[C:-Stamps-PrintStamps.xml]".
                mutexName = mutexName.Replace("\\", "-"); //グローバルMutex向けに修正
                //排他の開始
                using (System.Threading.Mutex xmlMutex = new System.Threading.Mutex(false, mutexName))
                {
                    try
                    {
                        try
                        {
                            // WaitOne blocks with no timeout. AbandonedMutexException means the
                            // previous owner ended without releasing, but this wait still acquired
                            // the mutex, so the finally's ReleaseMutex still matches it.
                            xmlMutex.WaitOne();
                        }
                        //すでに閉じていた場合
                        //排他しないと他処理に影響が出そうなので何かExceptionがでたら(今は)気にしない
                        catch (AbandonedMutexException)
                        {
                        }
                        XmlNode root = CDtXmlSerializer.Open(this.m_stampFilePath);
                        // If Open returns null, the result stays false and both the current list
                        // and the recorded file time are left untouched.
                        if (root != null)
                        {
                            result = true;

                            XmlNode stampListRoot = null;

                            //XMLファイルからスタンプ情報を取得する。
                            string selectPath = string.Empty;
                            selectPath = CDtStampManager.XML_ELEMENT_STAMPS_ROOT + "/" + CDtStampManager.XML_ELEMENT_NAME_MOST_TOP;

                            // Stamps are expected at StampsRoot/StampList below the returned node,
                            // the layout WriteFile saves. If that element is missing, the read
                            // still counts as a success and the current list stays as it was.
                            stampListRoot = root.SelectSingleNode(selectPath);

                            //XML生成
                            if (stampListRoot != null)
                            {
                                this.DeserializeXml(stampListRoot);
                            }

                            //読み込んだファイルの最終更新日時を取得する。
                            this.m_readStampFileTime = File.GetLastWriteTime(this.m_stampFilePath);
                        }
                    }
                    finally
                    {
                        // Releasing in the finally frees the mutex even when parsing throws, so
                        // other readers and writers of this file are not left waiting.
                        xmlMutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { result });
            }
            return result;
        }

        /// <summary>
        /// i_stampFileで指定したファイル名でXMLとして書き出す。
        /// 書き込みに成功した場合は、書き込み対象のファイルを
        /// 読み込み済みファイルとして取り扱う。
        /// </summary>
        /// <param name="i_stampFile">出力ファイル</param>
        public void WriteFile(string i_stampFile)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                this.CheckExceptionDisposed();

                // Only the file path is replaced. The save directory keeps its earlier value, so
                // image folders stay where they were.
                this.m_stampFilePath = Path.GetFullPath(i_stampFile);

                //・iWとあわせてMutex
                string mutexName = string.Format(CultureInfo.InvariantCulture, CDtStampManager.STAMP_MANAGER_FILE_MUTEX, this.m_stampFilePath);
                mutexName = mutexName.Replace("\\", "-"); //使用不可文字を無効化
                //排他の開始
                using (System.Threading.Mutex xmlMutex = new System.Threading.Mutex(false, mutexName))
                {
                    try
                    {
                        try
                        {
                            xmlMutex.WaitOne();
                        }
                        //すでに閉じていた場合
                        //排他しないと他処理に影響が出そうなので何かExceptionがでたら(今は)気にしない
                        catch (AbandonedMutexException)
                        {
                        }

                        // During this write invalid stamps are included so they survive in the
                        // file. The finally clears the flag even when saving throws, so later
                        // SerializeXml calls drop invalid stamps again, and the flag is cleared
                        // before the mutex is released.
                        this.m_outputInvalidStampData = true;

                        StringBuilder builder = new StringBuilder();
                        // The manager itself is handed to CDtXmlSerializer as the StampList
                        // content. Save places it beneath a StampsRoot root, the layout ReadFile
                        // looks for.
                        builder.Append(CDtXmlSerializer.ToXml(CDtStampManager.XML_ELEMENT_NAME_MOST_TOP, this));
                        CDtXmlSerializer.Save(this.m_stampFilePath, CDtStampManager.XML_ELEMENT_STAMPS_ROOT, builder.ToString());

                        //書き込んだファイルの最終更新日時を取得する。
                        this.m_readStampFileTime = File.GetLastWriteTime(this.m_stampFilePath);
                    }
                    finally
                    {
                        this.m_outputInvalidStampData = false;

                        xmlMutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 読み込み済みファイルに対して上書き書き込みを行う。
        /// 読み込み済みの場合は書き込みが成功する。
        /// 読み込みを行っていない場合は失敗する。
        /// </summary>
        public void UpdateFile()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                this.CheckExceptionDisposed();

                //機能を使用できない状態の場合はExceptionを投げる
                if (!this.IsReady())
                {
                    // An instance missing either path, such as one from the parameterless
                    // constructor that was never initialized or read, throws here. Otherwise
                    // WriteFile overwrites the same file under that file's mutex.
                    InvalidOperationException exp = new InvalidOperationException("スタンプ管理クラスの機能を使用できない状態で呼び出されました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }
                this.WriteFile(this.m_stampFilePath);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定されたスタンプ情報の追加
        /// </summary>
        /// <param name="i_addStampData">追加するスタンプデータ情報</param>
        public void AddStamp(CDtStampData i_addStampData)
        {
            CDtStampData addCopyData = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                this.CheckExceptionDisposed();

                // The checks run in this order: null argument, readiness, empty Id, duplicate Id,
                // then stamp type. Nothing is copied or saved until all of them pass.
                if (i_addStampData == null)
                {
                    ArgumentNullException exp = new ArgumentNullException("i_addStampData", "無効なスタンプデータのインスタンスが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }

                //機能を使用できない状態の場合はExceptionを投げる
                if (!this.IsReady())
                {
                    InvalidOperationException exp = new InvalidOperationException("スタンプ管理クラスの機能を使用できない状態で呼び出されました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }

                //IDのチェック
                if (string.IsNullOrEmpty(i_addStampData.Id))
                {
                    ArgumentException exp = new ArgumentException("IDが不正(未指定)なスタンプデータを登録しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }
                // Ids compare with ordinal string equality. An Id already in the list is refused
                // whether that stamp is Valid or Invalid.
                foreach (CDtStampData stampData in this._stampDataList)
                {
                    if (i_addStampData.Id == stampData.Id)
                    {
                        ArgumentException exp = new ArgumentException("IDが不正(重複)なスタンプデータを登録しようとしました");
                        CDtDefines.LOGGER.LogError("{0}", exp.Message);
                        throw exp;
                    }
                }

                if (i_addStampData.StampType == DtStampDataType.Text)
                {
                    addCopyData = new CDtStampDataText();
                }
                else if (i_addStampData.StampType == DtStampDataType.Image)
                {
                    addCopyData = new CDtStampDataImage();
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("不明な種類のスタンプデータを追加しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }
                //追加情報コピー
                addCopyData.Copy(i_addStampData);

                //画像スタンプだった場合の追加処理 ImageFileを保存パスの絶対パスに変換する
                if (addCopyData.StampType == DtStampDataType.Image)
                {
                    CDtStampDataImage imageConvertData = (CDtStampDataImage)addCopyData;

                    //スタンプ画像ファイルの出力パスを指定する
                    imageConvertData.ImageFileDirecoty = Path.Combine(this.m_stampDataSaveDirectory, CDtStampManager.IMAGE_WRITE_DIRECTORY);

                    imageConvertData.SaveImage();
                }

                this._stampDataList.Add(addCopyData);
                addCopyData = null;
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                // After a successful add, addCopyData is null and this finally does nothing. If
                // SaveImage or Add threw, the image copy that never reached the list is disposed
                // here, while a text copy is simply dropped.
                CDtStampDataImage imageData = addCopyData as CDtStampDataImage;
                if (imageData != null)
                {
                    imageData.Dispose();
                    imageData = null;
                }
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定されたスタンプ情報の削除
        /// </summary>
        /// <param name="i_deleteStampID">削除するスタンプID</param>
        public void DeleteStamp(string i_deleteStampID)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_deleteStampID });
                this.CheckExceptionDisposed();
                bool hitFlag = false;
                string saveImageName = "";

                // Works on any undisposed instance, ready or not, and removes only the first stamp
                // with the Id. The loop breaks right after Remove because enumerating a List<T>
                // after it changes throws InvalidOperationException.
                foreach (CDtStampData stampData in this._stampDataList)
                {
                    if (stampData.Id == i_deleteStampID)
                    {
                        if (stampData.StampType == DtStampDataType.Image)
                        {
                            CDtStampDataImage imageData = stampData as CDtStampDataImage;
                            if (imageData == null)
                            {
                                InvalidOperationException exp = new InvalidOperationException("削除対象のスタンプデータが不正な状態になっています");
                                CDtDefines.LOGGER.LogError("{0}", exp.Message);
                                throw exp;
                            }
                            // The image file path is read before ReleaseStampData runs, so the
                            // file can still be located after the stamp's image is released.
                            saveImageName = imageData.ImageFile;
                        }
                        this._stampDataList.Remove(stampData);
                        CDtStampManager.ReleaseStampData(stampData);
                        hitFlag = true;
                        break;
                    }
                }

                // An unknown Id throws ArgumentException, and no file on disk is touched.
                if (!hitFlag)
                {
                    ArgumentException exp = new ArgumentException("i_deleteStampIDに存在しないIDを指定しています");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }

                // The file is deleted only after the stamp has left the list. An empty path or a
                // file that no longer exists is skipped without error.
                if (!string.IsNullOrEmpty(saveImageName) && File.Exists(saveImageName))
                {

                    FileAttributes fileAttribute = File.GetAttributes(saveImageName);

                    //読み取り専用の属性が付加されていた場合、読み取り専用を解除する
                    if ((fileAttribute & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(saveImageName, FileAttributes.Normal);
                    }
                    //ファイルの削除
                    File.Delete(saveImageName);
                }

            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 不正なスタンプを一括削除する。
        /// </summary>
        public void DeleteInvalidStampData()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                this.CheckExceptionDisposed();

                //機能を使用できない状態の場合はExceptionを投げる
                if (!this.IsReady())
                {
                    InvalidOperationException exp = new InvalidOperationException("スタンプ管理クラスの機能を使用できない状態で呼び出されました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }

                // Ids are collected first and deleted afterwards, because DeleteStamp removes
                // items from the same list that would otherwise still be enumerated. Each deletion
                // also removes the stamp's image file when one exists.
                List<string> deleteId = new List<string>();
                foreach (CDtStampData stampData in this._stampDataList)
                {
                    if (stampData.State == DtStampState.Invalid)
                    {
                        deleteId.Add(stampData.Id);
                    }
                }

                foreach (string id in deleteId)
                {
                    this.DeleteStamp(id);
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スタンプデータを置き換えるメソッド。
        /// i_replaceStampMangerのスタンプに存在し、入れ替え元に存在しないものは追加する。
        /// 入れ替え元に存在し、i_replaceStampMangerのスタンプに存在しないものは無効化する。
        /// </summary>
        /// <param name="i_replaceStampManger">新しいスタンプ情報</param>
        public void ReplaceStampData(CDtStampManager i_replaceStampManger)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                this.CheckExceptionDisposed();

                if (i_replaceStampManger == null)
                {
                    ArgumentNullException exp = new ArgumentNullException("i_replaceStampManger", "無効なスタンプ管理クラスのインスタンスが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }

                //機能を使用できない状態の場合はExceptionを投げる
                if (!this.IsReady())
                {
                    InvalidOperationException exp = new InvalidOperationException("スタンプ管理クラスの機能を使用できない状態で呼び出されました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }

                //一旦あるスタンプをすべて無効にする。
                foreach (CDtStampData stampData in this._stampDataList)
                {
                    // Every current stamp is marked Invalid first. Stamps the loop below does not
                    // revalidate stay in the list as Invalid rather than being removed, and their
                    // images are not released here. For example, current A and B with new B Valid,
                    // C Valid and D Invalid end as A Invalid, B Valid, C added, and D ignored.
                    stampData.State = DtStampState.Invalid;
                }

                //入れ替えすデータのスタンプを反映する
                foreach (CDtStampData newStampData in i_replaceStampManger.StampList)
                {
                    //無効なデータは反映しない
                    if (newStampData.State == DtStampState.Valid)
                    {
                        // Matching is by Id only. An existing stamp is revalidated without taking
                        // any other field from the new one, and an unknown Id goes through
                        // AddStamp, which copies the stamp and requires readiness.
                        CDtStampData stampData = this.FindStampData(newStampData.Id);
                        if (stampData != null)
                        {
                            stampData.State = DtStampState.Valid;
                        }
                        else
                        {
                            //存在しない場合は追加する
                            this.AddStamp(newStampData);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スタンプIDの順番を設定するメソッド
        /// </summary>
        /// <param name="i_stampListID">設定順で並んだIDのリスト</param>
        public void SetStampListOrder(System.Collections.Generic.IList<string> i_stampListID)
        {
            // The old list reference is kept so the catch can restore it. The new order is built
            // in a separate list, which stays only if every Id resolves.
            System.Collections.Generic.List<CDtStampData> savedStampInforByStamper = this._stampDataList;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                this.CheckExceptionDisposed();

                if (i_stampListID == null)
                {
                    ArgumentNullException exp = new ArgumentNullException("i_stampListID", "無効なスタンプデータのインスタンスが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }

                //サイズの確認
                if (i_stampListID.Count != this._stampDataList.Count)
                {
                    // The Id count must equal the stamp count. For example, three stamps need
                    // exactly three Ids.
                    ArgumentException exp = new ArgumentException("新しいリスト(i_stampListID)のデータ数が不正です");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }

                this._stampDataList = new System.Collections.Generic.List<CDtStampData>();
                //リストを順番通りに構成する。
                foreach (string id in i_stampListID)
                {
                    // For example, stamps [A,B,C] with Ids ["C","A","B"] give [C,A,B]. The same
                    // stamp objects are reused, not copied, and each Id takes the first stamp with
                    // that Id.
                    bool hitFlg = false;
                    foreach (CDtStampData stampData in savedStampInforByStamper)
                    {
                        if (id == stampData.Id)
                        {
                            //スタンプIDと一致するものを新リストに加える
                            this._stampDataList.Add(stampData);
                            hitFlg = true;
                            break;
                        }
                    }
                    //不明なスタンプIDを指定された場合はExceptionを投げる
                    if (!hitFlg)
                    {
                        ArgumentException exp = new ArgumentException("i_stampListIDに存在しないIDを指定しています");
                        CDtDefines.LOGGER.LogError("{0}", exp.Message);
                        throw exp;
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                // Restoring the saved reference discards a half-built order, so a failed call
                // leaves the list exactly as it was.
                this._stampDataList = savedStampInforByStamper;
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// IDに対して指定された状態(有効、無効)を設定する。
        /// 状態が有効から無効に変わったスタンプは画像情報を解放する。
        /// </summary>
        /// <param name="i_stampId">対象とするスタンプID</param>
        /// <param name="i_state">設定する状態(有効、無効)</param>
        public void SetStampState(string i_stampId, DtStampState i_state)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                this.CheckExceptionDisposed();

                bool hitFlg = false;
                foreach (CDtStampData stampData in this._stampDataList)
                {
                    if (stampData.Id == i_stampId)
                    {
                        // Only a change from Valid to Invalid on an image stamp releases its
                        // image. Setting Invalid to Valid, or setting the same state again,
                        // changes State alone and reloads nothing. Only the first stamp with the
                        // Id is updated.
                        if (stampData.State == DtStampState.Valid && i_state == DtStampState.Invalid && stampData.StampType == DtStampDataType.Image)
                        {
                            CDtStampDataImage imageData = stampData as CDtStampDataImage;

                            if (imageData == null)
                            {
                                InvalidOperationException exp = new InvalidOperationException("不正なスタンプデータが存在しています");
                                CDtDefines.LOGGER.LogError("{0}", exp.Message);
                                throw exp;
                            }

                            imageData.ReleaseImage();
                        }
                        stampData.State = i_state;
                        hitFlg = true;
                        break;
                    }
                }

                //不明なスタンプIDを指定された場合はExceptionを投げる
                if (!hitFlg)
                {
                    // An Id that matches no stamp throws ArgumentException and no state changes.
                    ArgumentException exp = new ArgumentException("i_stampIdは存在しないIDを指定しています");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 読み込み済みスタンプファイルの最終更新時刻で
        /// 現在のスタンプファイルを同期したものが最新のものかどうか判定する。
        /// </summary>
        /// <returns>判定結果(最新：true/最新ではない：false)</returns>
        public bool IsLatestStampFile()
        {
            bool latestOfResult = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                this.CheckExceptionDisposed();

                //初期化直後で存在しない状態でもないか、
                //読み込み・書き込み済みではない場合はExceptionを投げる
                if (string.IsNullOrEmpty(this.m_stampFilePath))
                {
                    // Needs a stamp file path. An instance from the parameterless constructor
                    // throws here until it has been initialized, read or written.
                    InvalidOperationException exp = new InvalidOperationException("スタンプファイルの読み込み・書き込みを行っていないため判定できません");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }

                DateTime latestOfDate = File.GetLastWriteTime(this.m_stampFilePath);
                // True only when the file's current last-write time exactly equals the time
                // recorded by ReadFile or WriteFile. Any change, even to an earlier time, counts
                // as not latest.
                latestOfResult = latestOfDate.CompareTo(this.m_readStampFileTime) == 0;
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return latestOfResult;
        }

        /// <summary>
        /// クローンを作成するメソッド
        /// </summary>
        /// <returns>クローンを作成したスタンプ管理クラス</returns>
        public CDtStampManager Clone()
        {
            CDtStampManager returnStampManager = null;
            CDtStampManager copyStampManager = null;

            try
            {
                this.CheckExceptionDisposed();

                // The copy is built with the parameterless constructor and then filled in. If
                // anything throws, the finally disposes the half-built copy, so only a complete
                // copy reaches the caller.
                copyStampManager = new CDtStampManager();

                // メンバのコピー
                copyStampManager.m_disposed = this.m_disposed;

                copyStampManager._stampDataList = new System.Collections.Generic.List<CDtStampData>();
                // Every stamp is copied into a new instance of its own subtype, so the clone and
                // the source share no stamp objects. A stamp of any other type aborts the clone.
                foreach (CDtStampData stampData in this._stampDataList)
                {
                    if (stampData.StampType == DtStampDataType.Text)
                    {
                        CDtStampDataText saveTextStampData = new CDtStampDataText();
                        saveTextStampData.Copy(stampData);
                        copyStampManager._stampDataList.Add(saveTextStampData);
                    }
                    else if (stampData.StampType == DtStampDataType.Image)
                    {
                        CDtStampDataImage saveImageStampData = new CDtStampDataImage();
                        saveImageStampData.Copy(stampData);
                        copyStampManager._stampDataList.Add(saveImageStampData);
                    }
                    else
                    {
                        InvalidOperationException exp = new InvalidOperationException("不正なスタンプデータが存在しています");
                        CDtDefines.LOGGER.LogError("{0}", exp.Message);
                        throw exp;
                    }
                }

                // Paths, versions and the recorded file time carry over. The clone is ready
                // whenever the source was, and its IsLatestStampFile compares against the same
                // recorded time.
                copyStampManager.m_stampFilePath = this.m_stampFilePath;
                copyStampManager._readDataMajorVersion = this._readDataMajorVersion;
                copyStampManager._readDataMinorVersion = this._readDataMinorVersion;
                copyStampManager.m_readStampFileTime = this.m_readStampFileTime;
                copyStampManager.m_stampDataSaveDirectory = this.m_stampDataSaveDirectory;
                copyStampManager.m_outputInvalidStampData = this.m_outputInvalidStampData;
                copyStampManager.Base64 = this.Base64;

                returnStampManager = copyStampManager;
                copyStampManager = null;
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                if (copyStampManager != null)
                {
                    copyStampManager.Dispose();
                    copyStampManager = null;
                }
            }
            return returnStampManager;
        }

        /// <summary>
        /// 　オーバーライド用
        /// </summary>
        public override bool Equals(object obj)
        {
            bool rc = false;
            try
            {
                this.CheckExceptionDisposed();
                // Throws ObjectDisposedException when this instance is disposed, and returns false
                // when obj is not a CDtStampManager. Fields are compared one after another, and
                // the first mismatch ends the chain.
                CDtStampManager dtStampManager = obj as CDtStampManager;

                if (rc == false)
                {
                    rc = (dtStampManager != null);
                }

                if (rc == true)
                {
                    rc = this.m_disposed.Equals(dtStampManager.m_disposed);
                }

                if (rc == true)
                {
                    if (this._stampDataList == null)
                    {
                        rc = dtStampManager._stampDataList == null;
                    }
                    else
                    {
                        rc = this._stampDataList.Count == dtStampManager._stampDataList.Count;
                        if (rc == true)
                        {
                            // Lists match only with equal counts and, position by position, the
                            // same StampType and a true Equals result. Order therefore matters:
                            // [A,B] and [B,A] differ.
                            for (int index = 0; rc == true && index < this._stampDataList.Count; index++)
                            {
                                rc = this._stampDataList[index].StampType == dtStampManager._stampDataList[index].StampType;

                                if (rc == true)
                                {
                                    rc = this._stampDataList[index].Equals(dtStampManager._stampDataList[index]);
                                }
                            }
                        }
                    }
                }

                if (rc == true)
                {
                    if (this.m_stampFilePath == null)
                    {
                        rc = dtStampManager.m_stampFilePath == null;
                    }
                    else
                    {
                        // string.Equals compares ordinally and case-sensitively, so two spellings
                        // of one path that differ only in case count as different.
                        rc = this.m_stampFilePath.Equals(dtStampManager.m_stampFilePath);
                    }
                }

                if (rc == true)
                {
                    rc = this._readDataMajorVersion.Equals(dtStampManager._readDataMajorVersion);
                }

                if (rc == true)
                {
                    rc = this._readDataMinorVersion.Equals(dtStampManager._readDataMinorVersion);
                }

                if (rc == true)
                {
                    // File times must match exactly. Two managers that read the same file at
                    // different moments can compare unequal.
                    rc = this.m_readStampFileTime.Equals(dtStampManager.m_readStampFileTime);
                }

                if (rc == true)
                {
                    if (this.m_stampDataSaveDirectory == null)
                    {
                        rc = dtStampManager.m_stampDataSaveDirectory == null;
                    }
                    else
                    {
                        rc = this.m_stampDataSaveDirectory.Equals(dtStampManager.m_stampDataSaveDirectory);
                    }
                }

                if (rc == true)
                {
                    rc = this.m_outputInvalidStampData.Equals(dtStampManager.m_outputInvalidStampData);
                }

                if (rc == true)
                {
                    rc = this.Base64.Equals(dtStampManager.Base64);
                }

                if (rc == true)
                {
                    rc = this.XmlVersion.Equals(dtStampManager.XmlVersion);
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
            }

            return rc;
        }

        /// <summary>
        /// ハッシュ値を取得するメソッドのオーバーライド
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// i_targetIDがIDのスタンプ情報を取得する。
        /// </summary>
        /// <param name="i_targetNeutralId">検索を行うスタンプのNeutralID</param>
        /// <returns>スタンプ情報</returns>
        public CDtStampData FindStampDataByNeutralId(string i_targetNeutralId)
        {
            CDtStampData hitData = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                this.CheckExceptionDisposed();

                foreach (CDtStampData stampData in this._stampDataList)
                {
                    // Linear search that returns the first stamp whose NeutralId equals the
                    // argument, or null. The held object itself is returned, so editing it changes
                    // the manager's stamp.
                    if (stampData.NeutralId == i_targetNeutralId)
                    {
                        hitData = stampData;
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return hitData;
        }

        /// <summary>
        /// i_targetIDがIDのスタンプ情報を取得する。
        /// </summary>
        /// <param name="i_targetId">検索を行うスタンプのIDd</param>
        /// <returns>スタンプ情報</returns>
        public CDtStampData FindStampData(string i_targetId)
        {
            CDtStampData hitData = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                this.CheckExceptionDisposed();

                foreach (CDtStampData stampData in this._stampDataList)
                {
                    // Linear search by Id that returns the first match, or null. ReplaceStampData
                    // relies on it to decide between revalidating a stamp and adding one.
                    if (stampData.Id == i_targetId)
                    {
                        hitData = stampData;
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return hitData;
        }
        /// <summary>
        /// スタンプ情報を補完して、正しいスタンプ情報とするメソッド
        /// </summary>
        /// <param name="io_targetStampManger">補完対象のスタンプ情報</param>
        public static void Complement(CDtStampManager io_targetStampManger)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CDtStampManager.LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);
                if (io_targetStampManger == null)
                {
                    ArgumentNullException exp = new ArgumentNullException("io_targetStampManger", "無効なスタンプデータのインスタンスが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CDtStampManager.LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デフォルトのスタンプデータを読み込む
        /// </summary>
        private static void ReadDefaultStamp()
        {
            try
            {
                //デフォルトのスタンプ情報ファイルは初回起動時に作成して
                //アプリケーション更新時も消さない様にする
                string appBinderDataPath = CIwAppEnvironment.GetCommonAppDataPath("BinderLib", LocaleType.Neutral);
                // Every instance reads the same DefaultStamps.xml, located in the common
                // application data folder that CIwAppEnvironment returns for BinderLib.
                string defaultStampFilePath = Path.Combine(appBinderDataPath, "DefaultStamps.xml");

                string mutexName = string.Format(CultureInfo.InvariantCulture, CDtStampManager.STAMP_MANAGER_FILE_MUTEX, defaultStampFilePath);
                // The default file gets its own mutex name, built the same way as for stamp files,
                // with backslashes turned into hyphens.
                mutexName = mutexName.Replace("\\", "-"); //グローバル向けに修正
                //排他の開始
                using (System.Threading.Mutex xmlMutex = new System.Threading.Mutex(false, mutexName))
                {
                    try
                    {
                        try
                        {
                            xmlMutex.WaitOne();
                        }
                        //すでに閉じていた場合
                        //排他しないと他処理に影響が出そうなので何かExceptionがでたら(今は)気にしない
                        catch (AbandonedMutexException)
                        {
                        }
                        // The flag is set before the file is opened. The nested CDtStampManager
                        // below calls this method again from its constructor; that call
                        // re-acquires the mutex the thread already owns, since a Mutex can be
                        // taken recursively by its owner, finds the flag set, and returns, which
                        // stops the recursion. A read that throws also leaves the flag set, so it
                        // is not attempted again.
                        if (CDtStampManager.s_ReadDefaultStampData == false)
                        {
                            CDtStampManager.s_ReadDefaultStampData = true;

                            XmlNode defaultStampFileData = CDtXmlSerializer.Open(defaultStampFilePath);

                            XmlNode rootDateNode = defaultStampFileData.FirstChild;

                            // Searches the top-level children for the first StampList element. If
                            // none exists, rootDateNode ends as null and DeserializeXml throws
                            // ArgumentNullException.
                            for (; rootDateNode != null; rootDateNode = rootDateNode.NextSibling)
                            {
                                if (rootDateNode.NodeType == XmlNodeType.Element && rootDateNode.Name == CDtStampManager.XML_ELEMENT_NAME_MOST_TOP)
                                {
                                    break;
                                }
                            }

                            // A temporary manager parses the list and is disposed afterwards. Only
                            // stamps with the Default attribute are copied into the static
                            // defaults, each under its own lock, and if several Default stamps
                            // share a type the last one wins.
                            using (CDtStampManager defaultStampData = new CDtStampManager())
                            {
                                defaultStampData.DeserializeXml(rootDateNode);

                                bool hitDefaultText = false;
                                bool hitDefaultImage = false;
                                foreach (CDtStampData data in defaultStampData.StampList)
                                {
                                    if (data.Attribute == DtStampAttribute.Default)
                                    {
                                        if (data.StampType == DtStampDataType.Text)
                                        {
                                            hitDefaultText = true;
                                            lock(_defaultTextStampData)
                                            {
                                                CDtStampManager._defaultTextStampData.Copy(data);
                                            }
                                        }
                                        else if (data.StampType == DtStampDataType.Image)
                                        {
                                            hitDefaultImage = true;
                                            lock(_defaultImageStampData)
                                            {
                                                CDtStampManager._defaultImageStampData.Copy(data);
                                            }
                                        }
                                    }
                                }
                                // The file must hold at least one Default stamp, text or image.
                                // Having only one kind passes, and the other static default keeps
                                // its freshly constructed value.
                                if (!hitDefaultText && !hitDefaultImage)
                                {
                                    InvalidDataException exp = new InvalidDataException("デフォルトスタンプデータファイルが不正です");
                                    CDtDefines.LOGGER.LogError("{0}", exp.Message);
                                    throw exp;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // ReleaseMutex runs once for every WaitOne, including the nested one, so
                        // the mutex is fully released when the outer call exits.
                        xmlMutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// 公開リソースの解放メソッド
        /// </summary>
        /// <param name="i_disposing">リソース解放を指定するフラグ</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_disposing });
                // m_disposed makes repeated calls do nothing. With i_disposing false nothing is
                // released and the instance is not marked disposed, and after disposal StampList
                // returns null.
                if (!this.m_disposed)
                {
                    if (i_disposing)
                    {
                        if (this._stampDataList != null)
                        {
                            ReleaseAllStampData();
                            this._stampDataList = null;
                        }
                        this.m_disposed = true;
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Disposedがtrueの場合にExceptionを返すメソッド
        /// </summary>
        protected void CheckExceptionDisposed()
        {
            if (this.m_disposed)
            {
                // GetCurrentMethod names this method itself, so the message reads
                // "CDtStampManager.CheckExceptionDisposed" or the subclass name, not the calling
                // method.
                ObjectDisposedException exp = new ObjectDisposedException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtDefines.LOGGER.LogError("{0}", exp.Message);
                throw exp;
            }
        }

        /// <summary>
        /// 保持しているスタンプデータをすべて解放するメソッド
        /// </summary>
        private void ReleaseAllStampData()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Releases every image but leaves the list's contents in place. DeserializeXml
                // replaces the list afterwards, and Dispose sets it to null.
                foreach (CDtStampData stampData in this.StampList)
                {
                    CDtStampManager.ReleaseStampData(stampData);
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期化が完了したかどうかを取得する。
        /// すなわちファイル読み込みメソッドまたはファイル書き込みメソッドが呼ばれたかどうかを判定するもの
        /// </summary>
        /// <returns>
        /// 初期化が未完了の場合：false
        /// 初期化が完了している場合：true
        /// </returns>
        private bool IsReady()
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                //初期化が現状磁気直後にファイルを読み込まない限りは
                //Null文字列を入れることはないので判定は空文字列の値まで。
                result = !string.IsNullOrEmpty(this.m_stampFilePath);
                if (result)
                {
                    // Both the stamp file path and the save directory must be non-empty. They are
                    // filled after the path-taking constructor, ReadFile or
                    // InitializeStampDataPath, and both are empty after the parameterless
                    // constructor.
                    result = !string.IsNullOrEmpty(this.m_stampDataSaveDirectory);
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// スタンプデータを解放する処理の独立化
        /// </summary>
        /// <param name="i_stampData">解放処理を行うスタンプデータ</param>
        private static void ReleaseStampData(CDtStampData i_stampData)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_stampData });
                CDtStampDataImage deleteData = i_stampData as CDtStampDataImage;

                // Text stamps need no release, so only CDtStampDataImage instances typed Image
                // have ReleaseImage called. A null argument is skipped because the as-cast yields
                // null.
                if (deleteData != null && deleteData.StampType == DtStampDataType.Image)
                {
                    deleteData.ReleaseImage();
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デフォルトの文字スタンプ情報
        /// </summary>
        private static CDtStampDataText _defaultTextStampData = new CDtStampDataText();
        /// <summary>
        /// These static defaults are shared by all instances and also serve as lock objects.
        /// ReadDefaultStamp overwrites them in place with Copy and the DefaultTextStamp and
        /// DefaultImageStamp getters copy out of them, so their references never change and locking
        /// on them stays consistent.
        /// </summary>
        private static CDtStampDataImage _defaultImageStampData = new CDtStampDataImage();
        
        /// <summary>
        /// Per-process flag showing that ReadDefaultStamp has already run. Because it is static,
        /// each process reads the default file at most once.
        /// </summary>
        private static bool s_ReadDefaultStampData = false;
    }
}
