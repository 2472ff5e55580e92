/*
 * Manages stamp definitions kept as XML in four files: a shipped default file, a per-user
 * UserStamp.xml, a session copy of it in a temporary folder, and StampImpression.xml for placed
 * impressions. Initialize or RepetitionStampCheck must run first, because makeFolderPath sets the
 * paths that every instance method reads. Each instance edit method loads the temporary file,
 * changes one Stamp element, adds edit-marker children such as Registered or Moved, and saves the
 * file. MergeStampData replays those markers into the user file in a fixed order, writes
 * impressions out and strips the markers. Static members read, import, export and rename stamps in
 * the user file.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl.StampXmlExtensions;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// ファイル制御クラス(スタンプ情報アクセス)
    /// </summary>
    public class CDtStampControl : IDtStampControl
    {
        /// <summary>
        /// 作成するスタンプファイルのXMLヘッダ情報
        /// </summary>
        private const string STAMP_XML_HEADER = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                                              + "<!DOCTYPE elroVoStamp ["
                                              + "<!ELEMENT Stamp ANY>"
                                              + "<!ATTLIST Stamp StampId ID #REQUIRED>"
                                              + "]>"
                                              + "<elroVoStamp xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"></elroVoStamp>";

        /// <summary>
        /// スタンプの画面表示有効数
        /// </summary>
        private const int STMAP_IMPRESSIONS_MAX = 1;
        /// <summary>
        /// スタンプのそれぞれのpropertyの属性
        /// </summary>
        private const string STAMP_NODE_ATTRIBUTE_UID = "x:Uid";
        /// <summary>
        /// スタンプ 書式属性
        /// </summary>
        private const string STAMP_NODE_ATTRIBUTE_PATTERN_ID = "PatternID";

        /// <summary>
        /// エクスポート設定のメジャーバージョンタグ
        /// </summary>
        private const string EXPORT_SETTING_FILE_MAJOR_VERSION_TAG = "ExportFileMajorVersion";

        /// <summary>
        /// エクスポート設定のマイナーバージョンタグ
        /// </summary>
        private const string EXPORT_SETTING_FILE_MINOR_VERSION_TAG = "ExportFileMinorVersion";

        /// <summary>
        /// スタンプのエクスポートファイルのメジャーバージョン
        /// </summary>
        private const int EXPORT_SETTING_FILE_STAMP_MAJOR_VERSION = 1;

        /// <summary>
        /// スタンプのエクスポートファイルのマイナーバージョン
        /// </summary>
        private const int EXPORT_SETTING_FILE_STAMP_MINOR_VERSION = 0;

        /// <summary>
        /// スタンプ情報列挙(IT変更はこのデータ更新含む)
        /// </summary>
        private IEnumerator<CDtStampData> m_stampDatas = null;

        /// <summary>
        /// 初期スタンプファイルパス(DefaultStamp.xml)
        /// </summary>
        private const string s_defaultStampFileName = "DefaultStamp.xml";      

        /// <summary>
        /// ユーザースタンプファイルパス(UserStamp.xml)
        /// </summary>
        private const string s_userStampFileName = "UserStamp.xml";
        /// <summary>
        /// スタンプ連続印影保管ファイルパス(StampImpression.xml)
        /// </summary>
        private const string s_userStampImpressionFileName = "StampImpression.xml";
        /// <summary>
        /// スタンプファイルパス
        /// </summary>
        private string m_userStampFilePath;   
        /// <summary>
        /// テンポラリのスタンプファイルパス
        /// </summary>
        private string m_temporaryStampFilePath;
        /// <summary>
        /// スタンプ連続印影保管ファイルパス
        /// </summary>
        private string m_userStampImpressionFilePath;

        /// <summary>
        /// 初期化エラーファイル
        /// </summary>
        private InitialErrorFiles _initialErrorFile;

        /// <summary>
        /// デフォルトのスタンプファイルパスを取得あるいは設定します。
        /// </summary>
        public string DefaultStampFilePath { get; set; }
        
        /// <summary>
        /// ファイルパス
        /// </summary>
        public string UserStampFileNamePath
        {
            // Set by makeFolderPath, so it is null on a new instance until Initialize or
            // RepetitionStampCheck has run; every instance method that loads or saves the user
            // file reads this field.
            get { return m_userStampFilePath; }
        }

        /// <summary>
        /// テンポラリのファイルパス
        /// </summary>
        public string TemporaryStampFileNamePath
        {
            // Assigned by makeFolderPath only when its folder argument is non-empty, so it stays
            // null for a new instance given a null or empty folder. RegisterStampData,
            // FindStampData and the other edit methods all read and write the file at this path.
            get { return m_temporaryStampFilePath; }
        }

        /// <summary>
        /// 初期化エラーファイルを取得
        /// </summary>
        public InitialErrorFiles InitialErrorFileType
        {
            // Initialize and mergeCurrentStampDefault set _initialErrorFile again before each load
            // or save. After either one throws, it therefore names the file that was being handled
            // when the failure happened.
            get { return _initialErrorFile; }
        }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
	    public CDtStampControl()
	    {
	    }
               
        /// <summary>
        /// スタンプファイル初期化
        /// </summary>
        /// <param name="i_temporaryFolderPath">テンポラリのフォルダパス</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Initialize(string i_temporaryFolderPath)
        {
            //Xmlドキュメントオブジェクト
            XmlDocument xmlDocument = null;

            // The steps run in a fixed order. First the paths are set. If the user file is
            // missing, it is seeded from the defaults. Then the temporary file is built from the
            // user file merged with the current defaults, plus any saved impressions. When the
            // temporary file already exists, the user file is only parsed as a check.
            try
            {
                //スタンプファイルのパス生成
                this.makeFolderPath( i_temporaryFolderPath );
                
                // ユーザ領域にスタンプファイル（UserStamp.xml）がない場合
                if( File.Exists(m_userStampFilePath) == false ) 
                {
                    // デフォルトスタンプファイル(DefaultStamp.xml)が存在しない場合は例外
                    string engineOutPath = CDtFolderControl.GetCommonFolderPath(LocaleType.Neutral);
                    // The default file lives in the neutral common folder. Its path is also kept
                    // in DefaultStampFilePath so that GetDefaultStampFile can return it.
                    engineOutPath = Path.Combine(engineOutPath, s_defaultStampFileName);
                    DefaultStampFilePath = engineOutPath;

                    // 初期化エラーファイル
                    _initialErrorFile = InitialErrorFiles.DefaultFile;

                    // A new user file starts as a copy of the default file. _initialErrorFile
                    // stays DefaultFile through this load, so a missing or malformed default file
                    // is reported as the default file's fault.
                    xmlDocument = new XmlDocument();
                    // インデントを除去するよう設定する
                    xmlDocument.PreserveWhitespace = true;
                    // If this load throws, the catch below logs the error and creates an empty
                    // temporary file if none exists. It then rethrows the original exception.
                    CIwFile.Load(ref xmlDocument, engineOutPath, false);

                    // 初期化エラーファイル
                    _initialErrorFile = InitialErrorFiles.UserFile;

                    // _initialErrorFile was switched to UserFile just before this save, so a write
                    // failure is attributed to the user file.
                    CIwFile.Save(xmlDocument, m_userStampFilePath);

                    // ユーザー固有ファイル読込
                    XmlDocument userDoc = new XmlDocument();
                    // The copy is read back into a separate document, so insertVersion checks and
                    // edits what was actually written to disk.
                    CIwFile.Load(ref userDoc, m_userStampFilePath, false);
                    // ユーザー固有ファイルにバージョン情報が存在しない場合、追加し保存する
                    if(insertVersion(userDoc))
                    {
                        // 初期化エラーファイル2
                        _initialErrorFile = InitialErrorFiles.UserFile;
                        // The second save happens only when insertVersion added a Version element
                        // as the root's first child, which it does only when none exists.
                        CIwFile.Save(userDoc, m_userStampFilePath);
                    }
                }

                // テンポラリのスタンプファイルが無い場合
                if( File.Exists( m_temporaryStampFilePath) == false )
                {
                    // The temporary document keeps whitespace nodes, so the text between stamp
                    // elements survives into the saved file.
                    XmlDocument tempDoc = new XmlDocument();
                    // インデントを除去するよう設定する
                    tempDoc.PreserveWhitespace = true;

                    // スタンプマージ
                    string newDefaultStampData = this.mergeCurrentStampDefault();
                    // mergeCurrentStampDefault returns null when the user file already matches the
                    // current defaults; in that case the user file is loaded as it is. Otherwise
                    // the merged XML text is used. Here that text reaches the temporary file but
                    // is not written back to the user file.
                    if(!string.IsNullOrEmpty(newDefaultStampData))
                    {
                        // LoadXml parses the merged text with PreserveWhitespace already set, so
                        // the whitespace nodes carried over from the user document are kept.
                        tempDoc.LoadXml(newDefaultStampData);
                    }
                    else
                    {
                        // UserFile is recorded before the load, so a parse failure of the user
                        // file is reported against it.
                        _initialErrorFile = InitialErrorFiles.UserFile;
                        // テンポラリファイル作成
                        CIwFile.Load(ref tempDoc, m_userStampFilePath, false);
                    }

                    // Saved impressions are appended to the temporary document only when
                    // StampImpression.xml exists. importStampImpressionData also drops stored
                    // impressions whose base stamp is no longer present.
                    if( System.IO.File.Exists(m_userStampImpressionFilePath) == true )
                    {
                        CDtDefines.LOGGER.LogPerformance("Start ImportStampImpression");
                        // importStampImpressionData logs and swallows its own failures after its
                        // null check. A bad impressions file therefore does not stop the temporary
                        // file from being written.
                        this.importStampImpressionData(tempDoc);
                        CDtDefines.LOGGER.LogPerformance("End ImportStampImpression");
                    }

                    // 初期化エラーファイル3
                    _initialErrorFile = InitialErrorFiles.TemporaryFile;
                    // The temporary file is written last, so the saved document already holds the
                    // merged stamps and the imported impressions.
                    CIwFile.Save(tempDoc, m_temporaryStampFilePath);
                    tempDoc = null;
                }

                else
                {
                    // When a temporary file is present, it is reused as it is. The user file is
                    // still parsed and the result thrown away, so a corrupt user file raises an
                    // error here with UserFile recorded.
                    XmlDocument testDoc = new XmlDocument();

                    _initialErrorFile = InitialErrorFiles.UserFile;

                    CIwFile.Load(ref testDoc, m_userStampFilePath, false);
                }
            }
            catch (Exception ex)
            {
                // Every failure is logged, then the fallback below runs before the original
                // exception is rethrown to the caller.
                CDtDefines.LOGGER.LogErrorException(ex);

                // Creates an empty temporary file from STAMP_XML_HEADER if none exists, so later
                // calls that load it find a parseable document. Any exception from this fallback
                // is ignored, so the caller sees the original exception.
                try
                {
                    //テンポラリのスタンプファイルの作成
                    //スタンプファイルパス
                    if (File.Exists(m_temporaryStampFilePath) == false)
                    {
                        // TemporaryFile is recorded before the fallback save. Whenever the
                        // temporary file was missing at this point, GetInitialErrorFile therefore
                        // reports TemporaryFile.
                        _initialErrorFile = InitialErrorFiles.TemporaryFile;
                        XmlDocument tempDoc = new XmlDocument();
                        // 空のスタンプファイルを読み込む
                        tempDoc.LoadXml(STAMP_XML_HEADER);
                        CIwFile.Save(tempDoc, m_temporaryStampFilePath);
                    }
                }
                catch (Exception)
                {
                }

                //例外をスロー
                throw;
            }
            finally
            {
                xmlDocument = null;
            }
        }

        /// <summary>
        /// 現在保存されているデフォルトスタンプファイルのデータとユーザースタンプファイルのデフォルトスタンプ
        /// 情報とマージを行い新しいスタンプファイルを作成します。
        /// </summary>
        /// <returns>スタンプファイルのデータ</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private string mergeCurrentStampDefault()
        {
            // Builds the new stamp list from the user file. Each user stamp of type Default is
            // compared with the default stamp of the same StampId, and changed content is copied
            // from the default. Each matched default is removed from the in-memory default
            // document, so whatever remains afterwards is new to this user and gets appended.
            // Returns the merged XML, or null when nothing changed.
            try
            {
                // データの更新があったかどうか
                bool isUpdate = false;

                // エンジン出力先の共通領域
                string engineOutPath = CDtFolderControl.GetCommonFolderPath(LocaleType.Neutral);
                // Path to the shipped defaults; DefaultStampFilePath is refreshed as a side
                // effect.
                engineOutPath = Path.Combine(engineOutPath, s_defaultStampFileName);
                DefaultStampFilePath = engineOutPath;

                // 初期化エラーファイル
                _initialErrorFile = InitialErrorFiles.DefaultFile;

                // The default document is loaded without PreserveWhitespace, unlike userDoc. It is
                // changed only in memory; nothing in this method saves it.
                XmlDocument defaultDocument = new XmlDocument();
                CIwFile.Load(ref defaultDocument, engineOutPath, false);

                // ユーザースタンプファイルの記録されている基になるバージョン取得
                // ここで参照しているdefautDataには新規追加または削除されたスタンプが含まれている可能性があるので、
                // それを正して整合性を取る必要がある
                _initialErrorFile = InitialErrorFiles.UserFile;

                XmlDocument userDoc = new XmlDocument();
                // インデントを除去するよう設定する
                userDoc.PreserveWhitespace = true;
                // A failure here leaves _initialErrorFile as UserFile, which was set just above.
                CIwFile.Load(ref userDoc, m_userStampFilePath, false);
                                
                // スタンプファイルから基になるデフォルトスタンプ情報を取得
                XmlNode userNode = userDoc.SelectSingleNode("elroVoStamp");
                // Both documents need an elroVoStamp root. A missing root gives a null node, the
                // loop below then throws, and the catch logs and rethrows.
                XmlNode defaultNode = defaultDocument.SelectSingleNode("elroVoStamp");

                // stampID holds the Stamps attribute, which is the stamp type, not the StampId;
                // the id is read separately below.
                string stampID;
                XmlNode userUpdateNode;

                // Each user Stamp element is visited once. isModify starts true and becomes the
                // value of a new IsVisible attribute when the element lacks one.
                foreach (XmlNode node in userNode.SelectNodes("Stamp"))
                {
                    // 表示設定
                    bool isModify = true;

                    // デフォルトスタンプの場合
                    stampID = node.Attributes[StampAttributes.Stamps.ToString()].Value;
                    // Only user stamps of type Default are matched against the default file. User
                    // and Impression stamps go straight to the IsVisible step below.
                    if (Stamps.Default.ToString().Equals(stampID))
                    {
                        string userStampID = node.Attributes[StampAttributes.StampId.ToString()].Value;
                        // デフォルトスタンプとユーザースタンプ使用データ比較用XPATH生成
                        string userXpath = string.Format(CultureInfo.InvariantCulture, "Stamp[@StampId='{0}']", userStampID);
                        // Looks up the default stamp with the same StampId among the root's direct
                        // children; for example, StampId='S1' finds <Stamp StampId='S1'>.
                        XmlNode defaultSearchNode = defaultNode.SelectSingleNode(userXpath);
                        if (defaultSearchNode != null)
                        {
                            // 表示設定の取得
                            userUpdateNode = defaultSearchNode.Attributes[StampAttributes.IsVisible.ToString()];
                            // The default stamp's IsVisible sets isModify. An absent attribute
                            // keeps true. Any text bool.TryParse rejects gives false, so 'yes'
                            // gives false, as does 'False'.
                            if (userUpdateNode != null)
                            {
                                if (!bool.TryParse(userUpdateNode.Value, out isModify))
                                {
                                    isModify = false;
                                }                          
                            }

                            // 属性比較
                            DtStampDataEquality equality = checkStampDataEquality(defaultSearchNode, node);
                            // HasFlag(All) is true only when every bit of All is set, meaning the
                            // two stamps agree in every compared aspect; any difference marks the
                            // merge as changed.
                            if (!equality.HasFlag(DtStampDataEquality.All))
                            {
                                // その他の比較結果が異なればローカライズ済みのデータを更新
                                if (!equality.HasFlag(DtStampDataEquality.InnerData))
                                {
                                    // The user stamp's children are replaced by the default's when
                                    // the InnerData flag is missing. Other differences still mark
                                    // an update but copy nothing.
                                    node.InnerXml = defaultSearchNode.InnerXml;
                                }
                                // 更新したことを記録
                                isUpdate = true;
                            }                 

                            // 処理したデフォルトスタンプは削除
                            defaultNode.RemoveChild(defaultSearchNode);
                        }
                     }

                    // 初期化設定項目に表示情報を追加する
                    userUpdateNode = node.Attributes[StampAttributes.IsVisible.ToString()];
                    // Adds IsVisible when the user stamp lacks it, using isModify. For example, a
                    // Default stamp whose default copy says IsVisible='False' gets 'False', while
                    // a User stamp gets 'True'.
                    if (userUpdateNode == null)
                    {
                        XmlAttribute attVisible = userDoc.CreateAttribute(StampAttributes.IsVisible.ToString());
                        attVisible.Value = isModify.ToString();
                        node.Attributes.Append(attVisible);
                        // 更新したことを記録
                        isUpdate = true;
                    }          
                }

                // ChildNodes counts every kind of node, including whitespace, so a non-zero count
                // may still append nothing. The loop picks only the Stamp elements left over from
                // the removals above.
                if (defaultNode.ChildNodes.Count != 0)
                {
                    // 最新のデフォルトスタンプにユーザー固有データが存在しない場合追加する
                    foreach (XmlNode node in defaultNode.SelectNodes("Stamp"))
                    {
                        // ImportNode with deep=true copies the default stamp and all its children
                        // into userDoc so it can be appended there.
                        XmlNode newNode = userDoc.ImportNode(node, true);
                        userNode.AppendChild(newNode);
                        
                        // 更新したことを記録
                        isUpdate = true;
                    }
                }

                // テンポラリファイルを最新の状態にする
                string newStampData = userDoc.OuterXml;

                // Returns null instead of identical XML when nothing changed, so callers can skip
                // rewriting files.
                if (!isUpdate)
                {
                    newStampData = null;
                }

                return newStampData;
            }
            catch ( Exception ex )
            {
                // Errors are logged and rethrown with _initialErrorFile still naming the file
                // being processed.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }
     
        /// <summary>
        /// デフォルトのスタンプファイル取得
        /// </summary>
        /// <returns>デフォルトのスタンプファイル</returns>
        public string GetDefaultStampFile()
        {
            // Returns DefaultStampFilePath as last set by Initialize, mergeCurrentStampDefault or
            // a caller; it is null before any of them has run.
            return DefaultStampFilePath;
        }

        /// <summary>
        /// ユーザースタンプファイル名取得
        /// </summary>
        /// <remarks>エクスポート用にユーザースタンプファイル名をアプリケーションに渡す</remarks>
        /// <returns>ユーザースタンプファイル名</returns>
        public string GetUserStampFileName()
        {
            // Null until makeFolderPath has run through Initialize or RepetitionStampCheck.
            return UserStampFileNamePath;
        }

        /// <summary>
        /// テンポラリのスタンプファイル名取得
        /// </summary>
        /// <remarks>エクスポート用にテンポラリのスタンプファイル名をアプリケーションに渡す</remarks>
        /// <returns>テンポラリのスタンプファイル名</returns>
        public string GetTemporaryStampFileName()
        {
            // Null when no non-empty temporary folder has been passed to makeFolderPath.
            return TemporaryStampFileNamePath;
        }

        /// <summary>
        /// 各スタンプファイルの初期化エラーを取得
        /// </summary>
        /// <returns>初期化エラーファイル</returns>
        public InitialErrorFiles GetInitialErrorFile()
        {
            // Useful after Initialize has thrown, because it names the default, user or temporary
            // file that was being handled.
            return InitialErrorFileType;
        }

        
        /// <summary>
        /// スタンプファイルから情報取得
        /// </summary>
        public void FindStampData()
        {
            // Enumerates stamps without impressions.
            FindStampData(false);
        }

        /// <summary>
        /// スタンプファイルから情報取得
        /// </summary>
        /// <param name="i_isIncludeImpression">スタンプ印影含めるかどうか</param>
        public void FindStampData(bool i_isIncludeImpression)
        {
            // getStampInfo is an iterator method, so assigning m_stampDatas reads nothing. The
            // temporary file is loaded on the first NextStampData call, and any parse error
            // surfaces there instead of here.
            try
            {
                //テンポラリスタンプファイルがない場合、
                if (File.Exists(m_temporaryStampFilePath) == false)
                {
                    //テンポラリスタンプファイル作成する
                    XmlDocument xmlDocument = new XmlDocument();
                    // A missing temporary file is recreated as an empty stamp list, so enumeration
                    // yields nothing instead of failing.
                    xmlDocument.LoadXml(STAMP_XML_HEADER);
                    
                    try
                    {
                        // If the save fails with an IOException, the possibly partial file is
                        // deleted before rethrowing, so a later call starts with no file. Other
                        // exception types leave the file as it is.
                        CIwFile.Save(xmlDocument, m_temporaryStampFilePath);
                    }
                    catch ( IOException )
                    {
                        // テンポラリスタンプファイル作成がIOExceptionが出ると、
                        // テンポラリスタンプファイルは削除する
                        File.Delete(m_temporaryStampFilePath);

                        //例外をスロー
                        throw;
                    }                   
                }

                //スタンプ情報列挙(IT変更はこのデータ更新含む)
                m_stampDatas = this.getStampInfo(i_isIncludeImpression);
            }
            catch (Exception ex)
            {
                // Logs and rethrows; m_stampDatas keeps its previous value if the failure happened
                // before the assignment.
                CDtDefines.LOGGER.LogErrorException(ex);

                //例外をスロー
                throw;
            }
        }

        /// <summary>
        /// スタンプ画面情報列挙から次の情報取得
        /// </summary>
        /// <returns>次の情報　なければNULL</returns>
        public CDtStampData NextStampData()
        {
            // Returns null once the enumerator is exhausted. Each FindStampData call starts a
            // fresh pass over the temporary file.
            CDtStampData ret = null;

            try
            {
                // FindStampData must be called first. If m_stampDatas is still null, this call
                // throws, and the exception is logged and rethrown.
                bool nextResult = m_stampDatas.MoveNext();

                while (nextResult)
                {
                    // Stamps whose Removed marker reads 'True' have IsRemoved set and are skipped.
                    // The loop goes on until it finds a live stamp or the sequence ends.
                    if (!m_stampDatas.Current.IsRemoved)
                    {
                        ret = m_stampDatas.Current;
                        break;
                    }
                    nextResult = m_stampDatas.MoveNext();
                }

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                //例外をスロー
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 登録したスタンプデータを保存する
        /// </summary>
        /// <param name="stampData">スタンプ情報</param>
        /// <param name="stamp">スタンプ種別</param>
        /// <returns>処理後のスタンプ情報</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドの引数の検証", MessageId = "0")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
        public CDtStampData RegisterStampData(CDtStampData stampData, Stamps stamp)
        {
            // Appends a new stamp to the end of the temporary file and marks it Registered, so
            // MergeStampData later adds it to the user file. stampData itself gets the new id,
            // type and flags, and the same object is returned.
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.PreserveWhitespace = true;
                // The temporary file is reloaded on every call, so edits saved by other calls in
                // this class are kept.
                CIwFile.Load(ref xmlDocument, m_temporaryStampFilePath, false);

                //スタンプファイルのROOTノード取得
                XmlElement rootNode = xmlDocument.DocumentElement;

                //スタンプのノードを作成
                XmlNode stampNode = xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.RootTags.Stamp.ToString(), null);

                // Impression stamps must be passed as CDtStampImpressionData. Their base-id, date,
                // position and size children are written before the common children from
                // makeStampNode.
                if (stamp == Stamps.Impression)
                {
                    CDtStampImpressionData impressionData = stampData as CDtStampImpressionData;
                    if (impressionData != null)
                    {
                        makeStampImpressionNode(stampNode, impressionData);
                    }
                    else
                    {
                        // Any other type passed for an impression is rejected with an
                        // ArgumentException, which the outer catch logs again before rethrowing.
                        Exception ex = new ArgumentException("Not cast to CDtStampImpressionData.", "stampData");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }
                }

                //スタンプIDの設定
                XmlAttribute stampIDAttribute = xmlDocument.CreateAttribute(StampAttributes.StampId.ToString());
                // The id is the current UTC tick count in upper-case hex; for example, 255 ticks
                // give 'FF'. During MergeStampData's merge, mergeMoveAndRegistStampData replaces
                // it with a GUID unless the stamp was marked exported.
                stampData.StampID = DateTime.UtcNow.Ticks.ToString("X", CultureInfo.InvariantCulture);
                stampIDAttribute.Value = stampData.StampID;
                stampNode.Attributes.Append(stampIDAttribute);
                               
                //スタンプ種別の設定
                XmlAttribute stampsAttribute = xmlDocument.CreateAttribute(StampAttributes.Stamps.ToString());
                // The stamp type from the argument overrides whatever stampData held before.
                stampData.Stamp = stamp;
                stampsAttribute.Value = stampData.Stamp.ToString();
                stampNode.Attributes.Append(stampsAttribute);
                
                //表示の有無の設定
                XmlAttribute isVisibleAttebute = xmlDocument.CreateAttribute(StampAttributes.IsVisible.ToString());
                // bool.ToString gives 'True' or 'False', which is the form makeStampData parses
                // back.
                isVisibleAttebute.Value = stampData.IsVisible.ToString();
                stampNode.Attributes.Append(isVisibleAttebute);

                // IsRegistered is set before makeStampNode runs, so a Registered element reading
                // 'True' is written. Clearing IsRemoved makes the returned object count as live.
                stampData.IsRegistered = true;
                stampData.IsRemoved = false;

                //スタンプ情報を追加する
                makeStampNode(stampNode, stampData);

                //対象のスタンプを追加したノードを挿入する
                rootNode.InsertAfter(stampNode, rootNode.LastChild);

                //ファイルに反映させる
                xmlDocument.PreserveWhitespace = true;
                // Saves the whole document back to the temporary file; the user file is untouched
                // until MergeStampData runs.
                CIwFile.Save(xmlDocument, m_temporaryStampFilePath);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                //例外をスロー
                throw;
            }

            // This is the same object that was passed in, now carrying the generated StampID.
            return stampData;
        }

        /// <summary>
        /// 登録したスタンプデータの削除
        /// </summary>
        /// <param name="stampData">スタンプ情報</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドの引数の検証", MessageId = "0")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
        public void UnRegisterStampData(CDtStampData stampData)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.PreserveWhitespace = true;
                CIwFile.Load(ref xmlDocument, m_temporaryStampFilePath, false);
                // GetElementById finds the element only because StampId is declared as an ID
                // attribute in the document's DTD, as in STAMP_XML_HEADER. Without that
                // declaration, no element is found.
                XmlElement stampNode = xmlDocument.GetElementById(stampData.StampID);

                if (stampNode == null)
                {
                    // An unknown id raises InvalidOperationException, which is logged and
                    // rethrown.
                    throw new InvalidOperationException();
                }

                // The element is not removed here. The change of state is handed to the
                // UnRegistStamp extension, and then the document is saved.
                stampNode.UnRegistStamp();

                xmlDocument.PreserveWhitespace = true;
                CIwFile.Save(xmlDocument, m_temporaryStampFilePath);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                //例外をスロー
                throw;
            }
        }

        /// <summary>
        /// スタンプファイルに外部から設定された値を保存する
        /// </summary>
        /// <param name="i_stampData">スタンプ情報</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
        public void SetStampAttributes(CDtStampData i_stampData)
        {
            try
            {
                // Writes the caller's IsVisible value onto the stored stamp and flags it with a
                // Visibility marker, so MergeStampData copies the value into the user file.
                if (i_stampData == null)
                {
                    throw new ArgumentNullException("i_stampData");
                }

                XmlDocument stampDoc = new XmlDocument();
                XmlNodeList stampList;
                XmlNode stampInfo;
                stampDoc.PreserveWhitespace = true;
                CIwFile.Load(ref stampDoc, m_temporaryStampFilePath, false);
                // Finds the stamp through the DTD-declared StampId; an unknown id raises
                // InvalidOperationException.
                XmlElement stampNode = stampDoc.GetElementById(i_stampData.StampID);

                if (stampNode == null)
                {
                    throw new InvalidOperationException();
                }

                XmlAttributeCollection stampAttr = stampNode.Attributes;

                // スタンプ属性のチェック
                if (stampAttr.GetNamedItem(StampAttributes.Stamps.ToString()) == null)
                {
                    // A stamp element without a Stamps attribute is treated as invalid data and
                    // raises InvalidDataException.
                    throw new InvalidDataException();
                }

                // IsVisible is created if missing or overwritten if present, in invariant form
                // 'True' or 'False'.
                XmlNode isVisible = stampAttr.GetNamedItem(StampAttributes.IsVisible.ToString());
                if (isVisible == null)
                {
                    XmlAttribute att = stampDoc.CreateAttribute(StampAttributes.IsVisible.ToString());
                    att.Value = i_stampData.IsVisible.ToString( CultureInfo.InvariantCulture);
                    stampNode.Attributes.Append(att);
                }
                else
                {
                    isVisible.Value = i_stampData.IsVisible.ToString(CultureInfo.InvariantCulture);
                }

                // スタンプ編集の表示編集情報のチェック
                stampList = stampNode.GetElementsByTagName(StampEdits.Visibility.ToString());
                // The Visibility marker always reads 'True', whatever the new visibility is. It
                // only flags that a change happened; the value itself sits in the IsVisible
                // attribute. Only the first existing marker is updated.
                if( stampList.Count > 0 )
                {
                    stampList[0].InnerText = Boolean.TrueString;
                }
                else
                {
                    stampInfo = stampDoc.CreateNode(XmlNodeType.Element, StampEdits.Visibility.ToString(), null);
                    stampInfo.InnerText = Boolean.TrueString;
                    stampNode.AppendChild(stampInfo);
                }

                stampDoc.PreserveWhitespace = true;
                CIwFile.Save(stampDoc, m_temporaryStampFilePath);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                //例外をスロー
                throw;
            }
        }
        
        
        /// <summary>
        /// スタンプ画面情報を１つ前に移動する
        /// </summary>
        /// <param name="stampID">移動するスタンプID</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
        public void MoveBefore(string stampID)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.PreserveWhitespace = true;
                CIwFile.Load(ref xmlDocument, m_temporaryStampFilePath, false);
                XmlElement xmlTarget = xmlDocument.GetElementById(stampID);

                if (xmlTarget == null)
                {
                    throw new InvalidOperationException();
                }

                // Clone copies the element with all its children. The clone gets the Moved marker
                // and is inserted, while the original is removed.
                XmlNode xmlNode = xmlTarget.Clone();
                // Starts from the immediate previous sibling. Whitespace and other non-stamp nodes
                // are stepped over through IsStampRootNode.
                XmlNode xmlStart = xmlTarget.PreviousSibling;

                while (xmlStart != null)
                {
                    //スタンプ情報でないものは飛ばす
                    if (!xmlStart.IsStampRootNode())
                    {
                        xmlStart = xmlStart.PreviousSibling;
                        continue;
                    }

                    //登録状態でないノードは飛ばすため表示チェック
                    if (!xmlStart.IsStampEnabled())
                    {
                        xmlStart = xmlStart.PreviousSibling;
                        continue;
                    }

                    //印影の場合、または削除状態の場合は飛ばす
                    if (xmlStart.GetStamps() == Stamps.Impression || xmlStart.SelectSingleNode(StampEdits.Removed.ToString()) != null )
                    {
                        xmlStart = xmlStart.PreviousSibling;
                        continue;
                    }

                    break;
                }

                // Nothing earlier qualifies, for example because the stamp is already first among
                // the listed stamps, so the method returns without saving.
                if (xmlStart == null)
                {
                    return;
                }

                // Sets or adds a Moved marker reading 'True'; mergeMoveAndRegistStampData uses it
                // to reposition the stamp in the user file.
                XmlNode xmlMove = xmlNode.SelectSingleNode(StampEdits.Moved.ToString());
                if (xmlMove == null)
                {
                    XmlNode editNode = xmlDocument.CreateNode(XmlNodeType.Element, StampEdits.Moved.ToString(), null);
                    editNode.InnerText = Boolean.TrueString;
                    xmlNode.AppendChild(editNode);
                }
                else
                {
                    xmlMove.InnerText = Boolean.TrueString;
                }

                // The original is removed before the clone is inserted. Both carry the same
                // StampId, so this order leaves a single element with that id in the document.
                xmlDocument.DocumentElement.RemoveChild(xmlTarget);
                xmlDocument.DocumentElement.InsertBefore(xmlNode, xmlStart);

                xmlDocument.PreserveWhitespace = true;
                CIwFile.Save(xmlDocument, m_temporaryStampFilePath);

                xmlDocument = null;

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                //例外をスロー
                throw;
            }
        }

        /// <summary>
        /// スタンプ画面情報を１つ後に移動する
        /// </summary>
        /// <param name="stampID">移動するスタンプID</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
        public void MoveAfter(string stampID)
        {
            // Works like MoveBefore in the other direction: the stamp goes after the nearest later
            // stamp that is enabled, is not an impression and is not Removed. For example, with
            // order A, B, C where B is marked Removed, MoveAfter(A) skips B and gives B, C, A.
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.PreserveWhitespace = true;
                CIwFile.Load(ref xmlDocument, m_temporaryStampFilePath, false);
                XmlElement xmlTarget = xmlDocument.GetElementById(stampID);

                if (xmlTarget == null)
                {
                    throw new InvalidOperationException();
                }

                XmlNode xmlNode = xmlTarget.Clone();
                // Starts from the next sibling and walks forward with the same skip rules as
                // MoveBefore.
                XmlNode xmlStart = xmlTarget.NextSibling;
                                
                while( xmlStart != null )
                {                  
                    //スタンプ情報でないものは飛ばす
                    if (!xmlStart.IsStampRootNode())
                    {
                        xmlStart = xmlStart.NextSibling;
                        continue;
                    }

                    //登録状態でないノードは飛ばすため
                    if (!xmlStart.IsStampEnabled())
                    {
                        xmlStart = xmlStart.NextSibling;
                        continue;
                    }

                    //印影の場合、または削除状態の場合は飛ばす
                    if (xmlStart.GetStamps() == Stamps.Impression || xmlStart.SelectSingleNode(StampEdits.Removed.ToString()) != null)
                    {
                        xmlStart = xmlStart.NextSibling;
                        continue;
                    }
                    break;
                }
                
                // 移動画面情報の取得に失敗した場合、処理は行わない
                if( xmlStart == null )
                {
                    // Nothing later qualifies, for example because the stamp is already last among
                    // the listed stamps, so the method returns without saving.
                    return;
                }

                // The Moved marker is handled exactly as in MoveBefore.
                XmlNode xmlMove = xmlNode.SelectSingleNode(StampEdits.Moved.ToString());
                if (xmlMove == null)
                {
                    XmlNode editNode = xmlDocument.CreateNode(XmlNodeType.Element, StampEdits.Moved.ToString(), null);
                    editNode.InnerText = Boolean.TrueString;
                    xmlNode.AppendChild(editNode);
                }
                else
                {
                    xmlMove.InnerText = Boolean.TrueString;
                }

                // Removing the original first keeps StampId unique; the clone then goes directly
                // after the stamp that was found.
                xmlDocument.DocumentElement.RemoveChild(xmlTarget);
                xmlDocument.DocumentElement.InsertAfter(xmlNode, xmlStart);

                xmlDocument.PreserveWhitespace = true;
                CIwFile.Save(xmlDocument, m_temporaryStampFilePath);

                xmlDocument = null;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }
               
        /// <summary>
        /// スタンプ情報の上書き登録
        /// </summary>
        /// <param name="stampData">スタンプ情報</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドの引数の検証", MessageId = "0")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
        public void ReplaceStampData(CDtStampData stampData)
        {
            // Rebuilds the stored element from stampData in the same position, keeps its StampId
            // and marks it Modified.
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.PreserveWhitespace = true;
                CIwFile.Load(ref xmlDocument, m_temporaryStampFilePath, false);
                // The id must already exist in the temporary file; an unknown id raises
                // InvalidOperationException.
                XmlElement target = xmlDocument.GetElementById(stampData.StampID);
                
                if (target == null)
                {
                    throw new InvalidOperationException();
                }

                XmlNode node;
                // Registered and Moved markers that read exactly 'True' on the old element are
                // carried into stampData, so makeStampNode writes them again. A flag that is
                // already true on stampData is never reset here.
                node = target.SelectSingleNode(StampEdits.Registered.ToString());
                if (node != null)
                {
                    if (node.InnerText.Equals(Boolean.TrueString))
                    {
                        stampData.IsRegistered = true;
                    }
                }
                node = target.SelectSingleNode(StampEdits.Moved.ToString());
                if (node != null)
                {
                    if (node.InnerText.Equals(Boolean.TrueString))
                    {
                        stampData.IsMoved = true;
                    }
                }

                // Always marks the stamp Modified. mergeModifyStampData later drops this marker
                // when a Registered or Moved marker is also present.
                stampData.IsModified = true;
                
                //スタンプのノードを作成
                XmlNode stampNode = xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.RootTags.Stamp.ToString(), null);

                
                // As in RegisterStampData, an impression must be a CDtStampImpressionData and gets
                // its impression children first.
                if (stampData.Stamp == Stamps.Impression)
                {
                    CDtStampImpressionData impressionData = stampData as CDtStampImpressionData;
                    if (impressionData != null)
                    {
                        makeStampImpressionNode(stampNode, impressionData);
                    }
                    else
                    {
                        Exception ex = new ArgumentException("Not cast to CDtStampImpressionData.", "stampData");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }

                }
                

                // The existing StampId is reused, so GetElementById lookups and impressions that
                // refer to this id through ImpressionRelianceOn still match.
                XmlAttribute stampIDAttribute = xmlDocument.CreateAttribute(StampAttributes.StampId.ToString());
                stampIDAttribute.Value = stampData.StampID;
                stampNode.Attributes.Append(stampIDAttribute);

                XmlAttribute stampsAttribute = xmlDocument.CreateAttribute(StampAttributes.Stamps.ToString());
                stampsAttribute.Value = stampData.Stamp.ToString();
                stampNode.Attributes.Append(stampsAttribute);

                XmlAttribute visibleAttribute = xmlDocument.CreateAttribute(StampAttributes.IsVisible.ToString());
                visibleAttribute.Value = stampData.IsVisible.ToString();
                stampNode.Attributes.Append(visibleAttribute);


                // makeStampNode writes only the Registered, Modified and Moved markers. Other
                // children of the old element, such as Exported or Visibility markers, are not
                // carried over.
                makeStampNode(stampNode, stampData);
                
                // ReplaceChild puts the new element exactly where the old one was, so the display
                // order is preserved.
                xmlDocument.DocumentElement.ReplaceChild(stampNode, target);

                xmlDocument.PreserveWhitespace = true;
                CIwFile.Save(xmlDocument, m_temporaryStampFilePath);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                //例外をスロー
                throw;
            }
        }

        /// <summary>
        /// ユーザースタンプファイルにスタンプデータをマージ
        /// </summary>
        /// <param name="i_mergeAffectedHandler">ステータス影響通知デリゲート</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void MergeStampData(StampDataMergeAffectedHandler i_mergeAffectedHandler)
        {
            // ユーザースタンプファイルのXMLドキュメント
            XmlDocument userLocalDocument = null;
            try
            {
                // isInserted records whether the user file could be loaded. If it could not, the
                // user file is rebuilt from the temporary file instead of being merged.
                bool isInserted = true;

                // ユーザースタンプファイルのドキュメント作成
                userLocalDocument = new XmlDocument();
                userLocalDocument.PreserveWhitespace = true;

                try
                {
                    // A load failure is logged and swallowed, so the rebuild branch can run.
                    CIwFile.Load(ref userLocalDocument, m_userStampFilePath, false);
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);

                    isInserted = false;
                }

                if (isInserted)
                {
                    // テンポラリのスタンプファイルのXMLドキュメント
                    XmlDocument tempStampFileDocument = null;
                    tempStampFileDocument = new XmlDocument();
                    tempStampFileDocument.PreserveWhitespace = true;
                    CIwFile.Load(ref tempStampFileDocument, m_temporaryStampFilePath, false);

                    // 編集結果の有無
                    bool isEditing = checkStampEdits(tempStampFileDocument);
                    // True when any Removed, Registered, Moved, Modified or Visibility marker
                    // applies. With none, the user file is left as it is.
                    if (isEditing)
                    {
                        // The order matters. Deletions come first, so removed stamps cannot be
                        // matched later. Modifications come next and skip stamps that also carry
                        // Registered or Moved. Then come moves and registrations, which give new
                        // stamps their final ids. Visibility comes last, so it looks up each stamp
                        // by its final id.
                        mergeDeleteStampData(userLocalDocument, tempStampFileDocument, i_mergeAffectedHandler);
                        mergeModifyStampData(userLocalDocument, tempStampFileDocument, i_mergeAffectedHandler);
                        mergeMoveAndRegistStampData(userLocalDocument, tempStampFileDocument, i_mergeAffectedHandler);
                        mergeVisibilityStampData(userLocalDocument, tempStampFileDocument, i_mergeAffectedHandler);
                    }
                    
                    CDtDefines.LOGGER.LogPerformance("Start ExportStampImpression");
                    // Impressions are exported before deleteStampEdits runs, because
                    // exportStampImpressionData reads the Registered and Removed markers on
                    // impression elements.
                    this.exportStampImpressionData(tempStampFileDocument);
                    CDtDefines.LOGGER.LogPerformance("End ExportStampImpression");
                                      
                    // テンポラリのスタンプデータから編集情報を削除する
                    deleteStampEdits(tempStampFileDocument);
                    
                    // テンポラリのスタンプ情報ファイルへ保存
                    CIwFile.Save(tempStampFileDocument, m_temporaryStampFilePath);
                    tempStampFileDocument = null;

                    // ユーザースタンプファイルへ保存
                    if( isEditing == true )
                    {
                        // The user file is written only when edits were merged. The temporary file
                        // is saved in either case, with its markers stripped.
                        CIwFile.Save(userLocalDocument, m_userStampFilePath);
                    }
                    
                    userLocalDocument = null;
                }
                else
                {
                    // テンポラリのスタンプファイルのXMLドキュメント
                    XmlDocument tempStampFileDocument = null;
                    tempStampFileDocument = new XmlDocument();
                    tempStampFileDocument.PreserveWhitespace = true;
                    // Rebuild branch: the user file could not be loaded. After impressions are
                    // exported and markers stripped, the temporary file's Default and User stamps
                    // become the new user file.
                    CIwFile.Load(ref tempStampFileDocument, m_temporaryStampFilePath, false);

                    CDtDefines.LOGGER.LogPerformance("Start ExportStampImpression");
                    this.exportStampImpressionData(tempStampFileDocument);
                    CDtDefines.LOGGER.LogPerformance("End ExportStampImpression");

                    deleteStampEdits(tempStampFileDocument);

                    // GetStampElements is asked for Stamp elements of type Default and User, so
                    // impressions stay out of the user file. In this branch, the stripped
                    // temporary document is not saved back.
                    XmlNodeList xmlList = tempStampFileDocument.GetStampElements(StampXmlExtensions.RootTags.Stamp,Stamps.Default,Stamps.User);

                    if (xmlList != null)
                    {
                        try
                        {
                            // The rebuilt file starts from the empty header, so nothing but the
                            // selected stamps is carried over; for example, a Version element is
                            // not.
                            userLocalDocument.LoadXml(STAMP_XML_HEADER);
                            foreach (XmlNode node in xmlList)
                            {
                                XmlNode xmlStamp = userLocalDocument.ImportNode(node, true);
                                userLocalDocument.DocumentElement.AppendChild(xmlStamp);
                            }

                            CIwFile.Save(userLocalDocument, m_userStampFilePath);
                        }
                        finally
                        {
                            userLocalDocument = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure apart from the user-file load is logged and rethrown to the
                // caller.
                CDtDefines.LOGGER.LogErrorException(ex);

                // 例外をスロー
                throw;
            }
        }

        /// <summary>
        /// スタンプの重複チェック
        /// </summary>
        /// <param name="i_temporaryFolderPath">テンポラリのフォルダパス</param>
        public void RepetitionStampCheck(string i_temporaryFolderPath)
        {
            // Brings the user file up to date with the current defaults and gives duplicate
            // User-stamp ids new GUIDs. The file is saved when either step changed something.
            // Unlike Initialize, this method writes merged defaults back to the user file.
            try
            {
                // Sets the paths. A null or empty folder leaves the temporary path as it was; this
                // method does not use that path.
                this.makeFolderPath( i_temporaryFolderPath );
                
                // ユーザースタンプファイルがある場合
                if( File.Exists(m_userStampFilePath) == true )
                {
                    // ユーザースタンプファイル形式ファイル読込
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.PreserveWhitespace = true;
                    // This loaded copy is used only when mergeCurrentStampDefault reports no
                    // change.
                    CIwFile.Load(ref xmlDocument, m_userStampFilePath, false);

                    // スタンプマージ
                    string newDefaultStampData = this.mergeCurrentStampDefault();
                    bool updateFlag = false;

                    XmlDocument reDefaultDoc = null;
               
                    if(!string.IsNullOrEmpty(newDefaultStampData))
                    {
                        reDefaultDoc = new XmlDocument();
                        reDefaultDoc.PreserveWhitespace = true;
                        reDefaultDoc.LoadXml(newDefaultStampData);
                        // Any merge result means the file must be rewritten, even if the id pass
                        // finds no duplicates.
                        updateFlag = true;
                    }
                    else
                    {
                        reDefaultDoc = xmlDocument;
                    }

                    // スタンプID再割り当て
                    if( reassignedStampID(reDefaultDoc) == true )
                    {
                        updateFlag = true;
                    }

                    if( updateFlag == true )
                    {
                        // The file is saved once, whichever of the two steps caused the change.
                        CIwFile.Save(reDefaultDoc, m_userStampFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                //例外をスロー
                throw;
            }
        }

        /// <summary>
        /// スタンプ名のチェック
        /// </summary>
        /// <remarks>ユーザスタンプ追加ダイアログから操作した場合にスタンプ名の重複チェックを行い、重複していたら名前を変更する
        /// </remarks>
        /// <param name="i_nameCheckNodeNavigator">チェック対象のスタンプ情報</param>
        /// <param name="i_iDocumentNavigator">ユーザスタンプファイルのスタンプ名リスト</param>
        public static void CheckStampName(IXPathNavigable i_nameCheckNodeNavigator, IXPathNavigable i_iDocumentNavigator)
        {
            // Both arguments are checked for null first; each failure is logged and then thrown.
            if (i_nameCheckNodeNavigator == null)
            {
                Exception ex = new ArgumentNullException("i_nameCheckNodeNavigator");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            if (i_iDocumentNavigator == null)
            {
                Exception ex = new ArgumentNullException("i_iDocumentNavigator");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            //チェック対象のスタンプ名ノード
            XmlNode checkStamp = i_nameCheckNodeNavigator as XmlNode;

            //ユーザスタンプリストのスタンプ名リスト
            XmlDocument userDocument = i_iDocumentNavigator as XmlDocument;

            // Arguments that are not an XmlNode and an XmlDocument are silently ignored. Otherwise
            // checkStampName renames the stamp's Name in place if it clashes with a name in the
            // user document.
            if (checkStamp != null && userDocument != null)
            {
                //スタンプ名のチェック
                CDtStampControl.checkStampName(checkStamp, userDocument);
            }
        }

        /// <summary>
        /// バージョンを更新
        /// </summary>
        /// <param name="io_versionNode">VersionノードNavigator</param>
        public static void UpdateVersion(IXPathNavigable io_versionNode)
        {
            if (io_versionNode == null)
            {
                throw new ArgumentNullException("io_versionNode");
            }
            // A navigator that is not an XmlNode is ignored without error.
            XmlNode versionNode = io_versionNode as XmlNode;
            if (versionNode != null)
            {
                // バージョン情報を取得
                CIwProductInfo info = CIwAppEnvironment.GetProductInfo();
                // Formats the running product's version as major.minor.revision; for example, 3, 1
                // and 20 give '3.1.20'. That text replaces the node's content.
                string version = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", info.MajorVersion, info.MinorVersion, info.Revision);
                // バージョン情報を書き換える
                versionNode.InnerText = version;
            }
        }

        /// <summary>
        /// スタンプデータの選択分のファイル作成
        /// </summary>
        /// <param name="i_stampDataList">CDtStampDataのコレクション</param>
        /// <param name="i_savePath">保存先のファイルパス</param>
        public static void CreateFileWithSelectedStampData(IList<CDtStampData> i_stampDataList, string i_savePath)
        {
            // Forwards to the nested export helper.
            CDtStampControl.CDtStampControl4Export.CreateFileWithSelectedStampData(i_stampDataList, i_savePath);
        }

        /// <summary>
        /// エクスポートとしてマークした情報を記録する
        /// </summary>
        /// <param name="i_stampDataList">CDtStampDataのコレクション</param>
        /// <param name="i_temporaryFilePath">テンポラリのスタンプファイルパス</param>
        public static void InsertExportMarkInTemporaryFile(IList<CDtStampData> i_stampDataList, string i_temporaryFilePath)
        {
            CDtStampControl.CDtStampControl4Export.InsertExportMarkInTemporaryFile(i_stampDataList, i_temporaryFilePath);
        }

        /// <summary>
        /// 取込対象のスタンプファイルからデータを取得する
        /// </summary>
        /// <param name="i_workFolderPath">取込みファイルの場所フォルダパス</param>
        /// <param name="io_importDataList">取込みファイルから取得したデータ</param>
        /// <returns>スタンプエクスポートファイルのインポート結果</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static DtSettingImportResultType GetImportSettingData(string i_workFolderPath, IList<CDtStampData> io_importDataList)
        {
            // Reads the stamps from UserStamp.xml in the given folder into io_importDataList.
            // Failure is reported through the return value instead of an exception.
            DtSettingImportResultType returnValue = DtSettingImportResultType.Success;
            try
            {
                if (io_importDataList == null)
                {
                    throw new ArgumentNullException("io_importDataList");
                }

                if (string.IsNullOrEmpty(i_workFolderPath))
                {
                    throw new ArgumentException("path has not been specified.", "i_workFolderPath");
                }

                // The import folder must contain a file with the same name as the user stamp file;
                // a missing file gives InvalidDataError.
                string importFilePath = Path.Combine(i_workFolderPath, s_userStampFileName);
                if (!File.Exists(importFilePath))
                {
                    returnValue = DtSettingImportResultType.InvalidDataError;
                }

                if (returnValue == DtSettingImportResultType.Success)
                {
                    XmlDocument document = new XmlDocument();
                    document.PreserveWhitespace = true;
                    CIwFile.Load(ref document, importFilePath, false);
                    XmlNode documentNode = document.SelectSingleNode("elroVoStamp");

                    // エクスポートファイルのバージョンが現在のものと一致しているかどうかの確認をする
                    if (!checkImportFileMajorVersion(documentNode))
                    {
                        // Files whose ExportFileMajorVersion is higher than this build's major
                        // version are rejected with VersionError.
                        returnValue = DtSettingImportResultType.VersionError;
                    }

                    if (returnValue == DtSettingImportResultType.Success)
                    {
                        XmlNodeList xmlList = documentNode.SelectNodes("Stamp");
                        // A file with no Stamp elements counts as InvalidDataError.
                        if (xmlList.Count != 0)
                        {
                            foreach (XmlNode node in xmlList)
                            {
                                CDtStampData stampData = new CDtStampData();
                                makeStampData(node, stampData);
                                // Items are appended to the caller's list as they are parsed, so
                                // entries added before a later failure stay in the list.
                                io_importDataList.Add(stampData);
                            }
                        }
                        else
                        {
                            returnValue = DtSettingImportResultType.InvalidDataError;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Any exception, including those from the argument checks above, is logged and
                // turned into InvalidDataError.
                returnValue = DtSettingImportResultType.InvalidDataError;
            }

            return returnValue;
        }

        /// <summary>
        /// ユーザーが保持しているスタンプリスト取得
        /// </summary>
        /// <returns>ユーザースタンプが保持しているIListIEnumerable&lt;CDtStampData&gt;</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static IList<CDtStampData> GetUserStampData()
        {
            // Returns the User-type stamps of the user file in file order. On any failure it
            // returns null instead of a partial list.
            IList<CDtStampData> retList = new List<CDtStampData>();

            try
            {
                // Creates the user file from the default file first if it does not exist.
                XmlDocument userLocalDocument = (XmlDocument)getUserStampDocumet();
                XmlNode userRoot = userLocalDocument.SelectSingleNode("elroVoStamp");
                XmlNodeList xmlList = userRoot.SelectNodes("Stamp");
                if (xmlList.Count != 0)
                {
                    foreach (XmlNode node in xmlList)
                    {
                        XmlNode stampAttributes = node.Attributes.GetNamedItem(StampXmlExtensions.StampAttributes.Stamps.ToString());

                        // Stamps without a Stamps attribute are skipped. Enum.Parse throws on an
                        // unknown value, which makes the whole call return null.
                        if (stampAttributes != null && (Stamps)Enum.Parse(typeof(Stamps), stampAttributes.Value) == Stamps.User)
                        {
                            CDtStampData stampData = new CDtStampData();
                            makeStampData(node, stampData);
                            retList.Add(stampData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                retList = null;
            }

            return retList;
        }

        /// <summary>
        /// 現在のユーザースタンプにスタンプ情報を追加
        /// </summary>
        /// <param name="i_importDataList">スタンプ情報コレクション</param>
        /// <returns>true:正常；false:異常</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static bool MergeImportData(IList<CDtStampData> i_importDataList)
        {
            // Appends imported stamps to the user file and renames names that clash, then gives
            // duplicate ids new GUIDs and saves. Once a stamp fails the name test below, the
            // method returns false and saves nothing.
            bool returnValue = true;

            try
            {   
                if (i_importDataList == null)
                {
                    throw new ArgumentNullException("i_importDataList");
                }

                XmlDocument userLocalDocument = (XmlDocument)getUserStampDocumet();
                XmlNode userRoot = userLocalDocument.SelectSingleNode("elroVoStamp");

                foreach (CDtStampData stampData in i_importDataList)
                {
                    // Each imported stamp gets a fresh Stamp element with its StampId, its type
                    // and IsVisible='True', whatever visibility the data held.
                    XmlNode xmlModifyStamp = userLocalDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.RootTags.Stamp.ToString(), null);
                    XmlAttribute stampIDAttribute = userLocalDocument.CreateAttribute(StampXmlExtensions.StampAttributes.StampId.ToString());
                    stampIDAttribute.Value = stampData.StampID;
                    xmlModifyStamp.Attributes.Append(stampIDAttribute);

                    XmlAttribute stampsAttribute = userLocalDocument.CreateAttribute(StampXmlExtensions.StampAttributes.Stamps.ToString());
                    stampsAttribute.Value = stampData.Stamp.ToString();
                    xmlModifyStamp.Attributes.Append(stampsAttribute);

                    XmlAttribute visibleAttribute = userLocalDocument.CreateAttribute(StampXmlExtensions.StampAttributes.IsVisible.ToString());
                    visibleAttribute.Value = Boolean.TrueString;
                    xmlModifyStamp.Attributes.Append(visibleAttribute);
                    
                    makeStampNode(xmlModifyStamp, stampData);

                    // 新規追加されたスタンプ名称の一時テキスト
                    bool isRepeat = false;
                    string preNameText = string.Empty;
                    XmlNode xmlNameNode = xmlModifyStamp.SelectSingleNode(StampXmlExtensions.StampTags.Name.ToString());
                    if (xmlNameNode != null)
                    {
                        preNameText = xmlNameNode.InnerText;
                        // CheckStampName gives the stamp a numbered name when a user stamp, or an
                        // import appended earlier, already has the same name.
                        CheckStampName(xmlModifyStamp, userLocalDocument);

                        xmlNameNode = xmlModifyStamp.SelectSingleNode(StampXmlExtensions.StampTags.Name.ToString());
                        if (xmlNameNode != null)
                        {
                            // isRepeat is true when the name after the check still contains the
                            // original text. A stamp without a Name element leaves it false.
                            if (xmlNameNode.InnerText.IndexOf(preNameText, StringComparison.Ordinal) >= 0)
                            {
                                isRepeat = true;
                            }
                        }
                    }

                    if (!isRepeat)
                    {
                        // The loop stops at the first failing stamp. Earlier stamps were already
                        // appended in memory, but nothing is saved.
                        returnValue = false;
                        break;
                    }

                    if (returnValue)
                    {
                        // Appending before the next iteration means later imports are also
                        // name-checked against earlier ones.
                        userRoot.AppendChild(xmlModifyStamp);
                    }
                }

                if (returnValue)
                {
                    // Duplicate ids among User stamps get new GUIDs. The return value is not
                    // needed, because the file is saved anyway.
                    reassignedStampID(userLocalDocument);
                    // エンジン出力先の共通領域
                    string saveFilePath = Path.Combine(CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral), s_userStampFileName);
                    // Saves to the user stamp file in the neutral local application data folder,
                    // the same path that makeFolderPath builds.
                    CIwFile.Save(userLocalDocument, saveFilePath);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// 指定した条件のエレメントを検索
        /// </summary>
        /// <param name="i_isIncludeImpression">スタンプ印影含めるかどうか</param>
        /// <returns>スタンプ情報の列挙子</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private IEnumerator<CDtStampData> getStampInfo(bool i_isIncludeImpression)
        {
            // Because this is an iterator, none of this body runs until the first MoveNext. The
            // file is loaded then, and each stamp is parsed only when the enumeration reaches it.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.PreserveWhitespace = true;
            CIwFile.Load(ref xmlDocument, this.m_temporaryStampFilePath, false);

            XmlElement xmlRoot = xmlDocument.DocumentElement;
            XmlNode childNode = xmlRoot.FirstChild;

            while (childNode != null)
            {
                // Whitespace, a Version element and any other non-stamp children are stepped over.
                if (!childNode.IsStampRootNode())
                {
                    childNode = childNode.NextSibling;
                    continue;
                }

                //スタンプ情報の取得
                CDtStampData stampData = null;
                try
                {
                    // Non-impression stamps are always parsed; impressions are parsed only when
                    // i_isIncludeImpression asks for them.
                    if (childNode.GetStamps() != Stamps.Impression)
                    {
                        stampData = new CDtStampData();
                        CDtStampControl.makeStampData(childNode, stampData);
                    }
                    else if (i_isIncludeImpression)
                    {
                        CDtStampImpressionData impressionData = new CDtStampImpressionData();
                        CDtStampControl.makeStampImpressionData(childNode, impressionData);
                        // An impression without a base stamp id is skipped. Otherwise
                        // makeStampData fills in the common fields and, because the stamp's type
                        // is Impression, keeps this BaseID.
                        if (!string.IsNullOrEmpty(impressionData.BaseID))
                        {
                            CDtStampControl.makeStampData(childNode, impressionData);
                            stampData = impressionData;
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Any exception while parsing leaves stampData null, for example a localized
                // resource that cannot be found. The stamp is then skipped and the enumeration
                // goes on.
                if (stampData == null)
                {
                    childNode = childNode.NextSibling;
                    continue;
                }

                // Stamps that IsStampEnabled rejects are skipped after parsing.
                if (!childNode.IsStampEnabled())
                {
                    childNode = childNode.NextSibling;
                    continue;
                }

                // A stamp needs both a StampId and a non-empty name to be listed. For example, a
                // Name whose x:Uid resource is not a string gives a null name, and the stamp is
                // skipped.
                bool isEmpryStampId = string.IsNullOrEmpty(stampData.StampID);
                bool isEmpryName = string.IsNullOrEmpty(stampData.Name);

                // スタンプのIDが登録できなくなるとエクスポートしなくなるため以下の判定
                if (isEmpryStampId || isEmpryName)
                {
                    childNode = childNode.NextSibling;
                    continue;
                }

                // Image stamps without an image source are skipped as well.
                if (stampData.StampType == StampTypes.ImageStamp && string.IsNullOrEmpty(stampData.ImageSource))
                {
                    childNode = childNode.NextSibling;
                    continue;
                }

                // The node advances before yield return, so the next MoveNext resumes at the
                // following sibling.
                childNode = childNode.NextSibling;

                // 取得した情報を返す
                yield return stampData;
            }
        }
                       
        /// <summary>
        /// スタンプ情報の作成
        /// </summary>
        /// <param name="i_stampNode">スタンプ情報ノード</param>
        /// <param name="io_stampData">スタンプ情報</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void makeStampData(XmlNode i_stampNode, CDtStampData io_stampData)
        {
            //スタンプ属性の取得
            XmlAttributeCollection attributes = i_stampNode.Attributes;
            
            //スタンプ情報の取得(スタンプID)
            XmlNode attributeNode = attributes.GetNamedItem(StampAttributes.StampId.ToString());

            // Without a StampId attribute, nothing is read and io_stampData keeps all its previous
            // values.
            if (attributeNode == null)
            {
                return;
            }
            io_stampData.StampID = attributeNode.Value;

            //スタンプ情報の取得(スタンプ区分)
            attributeNode = attributes.GetNamedItem(StampAttributes.Stamps.ToString());

            if (attributeNode != null)
            {
                try
                {
                    // An unknown Stamps value makes Enum.Parse throw ArgumentException, and the
                    // type falls back to Default, as it does when the attribute is missing.
                    io_stampData.Stamp = (Stamps)Enum.Parse(typeof(Stamps), attributeNode.Value);
                }
                catch (ArgumentNullException)
                {
                    //スタンプファイル読み込み時はデフォルトとして判定
                    io_stampData.Stamp = Stamps.Default;
                }
                catch (ArgumentException)
                {
                    //スタンプファイル読み込み時はデフォルトとして判定
                    io_stampData.Stamp = Stamps.Default;
                }
            }
            else
            {
                io_stampData.Stamp = Stamps.Default;
            }


            if (io_stampData.Stamp != Stamps.Impression)
            {
                // For every type except Impression, the base id equals the stamp's own id.
                // Impressions keep the BaseID set by makeStampImpressionData.
                io_stampData.BaseID = io_stampData.StampID;
            }

            //スタンプ情報の取得(表示の有無)
            attributeNode = attributes.GetNamedItem(StampAttributes.IsVisible.ToString());
                       
            // IsVisible is false when the attribute is missing and true when its text cannot be
            // parsed; otherwise the parsed value is used. For example, 'yes' gives true and
            // 'false' gives false.
            if (attributeNode != null)
            {
                bool isVisible = false;
                if (Boolean.TryParse(attributeNode.Value, out isVisible))
                {
                    io_stampData.IsVisible = isVisible;
                }
                else
                {
                    io_stampData.IsVisible = true;
                }                
            }
            else
            {
                io_stampData.IsVisible = false;
            }

            //種別の登録
            XmlNode stampTypeNode = i_stampNode.SelectSingleNode(StampTags.StampType.ToString());
            if (stampTypeNode != null)
            {
                // The StampType child's text is passed to SetStampType, which interprets it.
                io_stampData.SetStampType(stampTypeNode.InnerText);
            }
            
            //スタンプ名称の取得
            XmlNode nameNode = i_stampNode.SelectSingleNode(StampTags.Name.ToString());
            //スタンプ名のローカライズ対応
            if (nameNode != null)
            {
                string resourceStampName = string.Empty;
                // An x:Uid attribute names a WPF application resource holding the localized name.
                // FindResource throws when the key is missing, and a resource that is not a string
                // yields null.
                XmlNode attrNode = nameNode.Attributes.GetNamedItem(STAMP_NODE_ATTRIBUTE_UID);
                if (attrNode != null)
                {
                    string resourceName = attrNode.InnerText;
                    resourceStampName = Application.Current.FindResource(resourceName) as string;
                }
                else
                {
                    resourceStampName = nameNode.InnerText;
                }

                io_stampData.Name = resourceStampName;

                //改行コードの排除処理
                try
                {
                    // Keeps the text up to the first Environment.NewLine; for example, 'Paid', a
                    // newline, then 'Dept' gives 'Paid'. A null name makes Split throw, and the
                    // catch sets the name to null.
                    string[] retName = io_stampData.Name.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);
                    io_stampData.Name = retName[0];
                }
                catch (Exception)
                {
                    io_stampData.Name = null;
                }
            }

            //スタンプ描画用情報の取得
            XmlNode blockList = i_stampNode.SelectSingleNode(StampTags.BlockDataList.ToString());

            if (blockList != null)
            {
                // The list is cleared first, so reusing the same object does not pile up blocks.
                io_stampData.StampBlockData.Clear();
                XmlNodeList blockNodeList = blockList.SelectNodes(StampTags.BlockData.ToString());

                if (blockNodeList != null)
                {
                    for (int i = 0; i < blockNodeList.Count; i++)
                    {
                        CDtStampBlockData stampBlockData = makeStampBlockData(blockNodeList[i]);
                        io_stampData.StampBlockData.Add(stampBlockData);
                    }
                }
            }

            XmlNode shape = i_stampNode.SelectSingleNode(StampTags.ShapeData.ToString());
            if (shape != null)
            {
                CDtStampShapeData stampShapeData = makeStampShapeData(shape);
                // Shape data is replaced only when a ShapeData element exists; otherwise the
                // object's existing value stays.
                io_stampData.StampShapeData = stampShapeData;
            }

            XmlNode node = i_stampNode.SelectSingleNode(StampTags.Opacity.ToString());
            if (node != null)
            {
                try
                {
                    // If the OpacityString setter throws on bad text, opacity falls back to 1.0,
                    // the same value used when the element is missing.
                    io_stampData.OpacityString = node.InnerText;
                }
                catch (Exception)
                {
                    io_stampData.Opacity = 1.0;
                }
            }
            else
            {
                io_stampData.Opacity = 1.0;
            }
            // A missing TextOrientation element gives the default passed here,
            // DtTextOrientation.None.
            io_stampData.TextOrientation = i_stampNode.GetEnumNodeValue(StampTags.TextOrientation, DtTextOrientation.None);

            XmlNode imageNode = i_stampNode.SelectSingleNode(StampTags.ImageSource.ToString());
            if (imageNode != null)
            {
                try
                {
                    // When the ImageSource element is missing, ImageSource keeps its previous
                    // value.
                    io_stampData.ImageSource = imageNode.InnerText;
                }
                catch (Exception)
                {
                    io_stampData.ImageSource = null;
                }
            }

            XmlNode registerNode = i_stampNode.SelectSingleNode(StampEdits.Registered.ToString());
            // Each edit flag is reset to false, then set to true when its element's text is
            // exactly 'True' by ordinal comparison, so a lower-case 'true' counts as false.
            // Removed, Moved and Modified below follow the same rule.
            io_stampData.IsRegistered = false;
            if (registerNode != null)
            {
                if (string.Equals(Boolean.TrueString, registerNode.InnerText.ToString(CultureInfo.InvariantCulture)))
                {
                    io_stampData.IsRegistered = true;
                }
            }

            XmlNode removeNode = i_stampNode.SelectSingleNode(StampEdits.Removed.ToString());
            io_stampData.IsRemoved = false;
            if (removeNode != null)
            {
                if (string.Equals(Boolean.TrueString, removeNode.InnerText.ToString(CultureInfo.InvariantCulture)))
                {
                    io_stampData.IsRemoved = true;
                }
            }

            XmlNode movedNode = i_stampNode.SelectSingleNode(StampEdits.Moved.ToString());
            io_stampData.IsMoved = false;
            if (movedNode != null)
            {
                if (string.Equals(Boolean.TrueString, movedNode.InnerText.ToString(CultureInfo.InvariantCulture)))
                {
                    io_stampData.IsMoved = true;
                }
            }

            XmlNode modifiedNode = i_stampNode.SelectSingleNode(StampEdits.Modified.ToString());
            io_stampData.IsModified = false;
            if (modifiedNode != null)
            {
                if (string.Equals(Boolean.TrueString, modifiedNode.InnerText.ToString(CultureInfo.InvariantCulture)))
                {
                    io_stampData.IsModified = true;
                }
            }

            // Date settings are always rebuilt, falling back to the current date, time and culture
            // for any missing element.
            io_stampData.DateData = makeStampDateSettings(i_stampNode);
        }
        
        /// <summary>
        /// スタンプ描画用情報の作成
        /// </summary>
        /// <param name="i_blockNode">スタンプ描画用情報ノード</param>
        /// <returns>スタンプ描画用情報</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static CDtStampBlockData makeStampBlockData(XmlNode i_blockNode)
        {
            // Each child element is optional. Missing ones leave the CDtStampBlockData defaults,
            // except IsUse, which is forced to false, and Text, which becomes an empty string.
            CDtStampBlockData ret = new CDtStampBlockData();
            XmlNode fNode = i_blockNode.SelectSingleNode(StampTags.FontData.ToString());
            if (fNode != null)
            {
                ret.FontData = makeStampFontData(fNode);
            }

            XmlNode node = i_blockNode.SelectSingleNode(StampTags.Align.ToString());
            if (node != null)
            {
                ret.SetAlign(node.InnerText);
            }

            ret.IsUse = false;
            node = i_blockNode.SelectSingleNode(StampTags.IsUse.ToString());
            if (node != null)
            {
                try
                {
                    // Convert.ToBoolean accepts 'true' or 'false' in any letter case; any other
                    // text throws and is treated as false.
                    ret.IsUse = Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture);
                }
                catch (Exception )
                {
                    ret.IsUse = false;
                }
            }

            node = i_blockNode.SelectSingleNode(StampTags.BlockType.ToString());
            if (node != null)
            {
                ret.SetBlockType(node.InnerText);
            }
            
            // The text can come from a localized resource through x:Uid. A missing element gives
            // null, which is turned into an empty string.
            string text = getLocalizableText(i_blockNode, StampTags.Text);
            if (text == null)
            {
                text = string.Empty;
            }
            ret.Text = text;

            return ret;
        }
        
        /// <summary>
        /// スタンプ描画用情報 スタンプ形状のXMLから作成
        /// </summary>
        /// <param name="i_shapeNode">スタンプ描画用情報 スタンプ形状のノード</param>
        /// <returns>スタンプ形状</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static CDtStampShapeData makeStampShapeData(XmlNode i_shapeNode)
        {
            CDtStampShapeData ret = new CDtStampShapeData();

            XmlNode node = i_shapeNode.SelectSingleNode(StampTags.Box.ToString());
            if (node != null)
            {
                try
                {
                    ret.SetBox(node.InnerText);
                }
                catch (Exception)
                {
                    // A Box value that SetBox rejects is replaced by a call to SetBox(null).
                    ret.SetBox(null);
                }
            }

            node = i_shapeNode.SelectSingleNode(StampTags.Background.ToString());
            if (node != null)
            {
                try
                {
                    ret.BackgroundString = node.InnerText;
                }
                catch (Exception)
                {
                    ret.BackgroundString = null;
                }
            }

            // BoxWidth and BoxHeight default to 0 when missing; RoundRatio keeps the value the
            // constructor gave it.
            ret.BoxWidth = i_shapeNode.GetNodeValue(StampTags.BoxWidth, 0.0d);
            ret.BoxHeight = i_shapeNode.GetNodeValue(StampTags.BoxHeight, 0.0d);
            ret.RoundRatio = i_shapeNode.GetNodeValue(StampTags.RoundRatio, ret.RoundRatio);

            // Padding is first read as text and checked by IsInvalidStampPaddingValue. An invalid
            // value becomes 0.0; a valid one is read a second time as a double.
            if(!CDtFileControlCommon.IsInvalidStampPaddingValue(i_shapeNode.GetNodeValue(StampTags.PaddingTopBottom, "0.0")))
            {
                ret.PaddingTopBottom = i_shapeNode.GetNodeValue(StampTags.PaddingTopBottom, 0.0);
            }
            else
            {
                ret.PaddingTopBottom = 0.0;
            }

            if(!CDtFileControlCommon.IsInvalidStampPaddingValue(i_shapeNode.GetNodeValue(StampTags.PaddingLeftRight, "0.0")))
            {
                ret.PaddingLeftRight = i_shapeNode.GetNodeValue(StampTags.PaddingLeftRight, 0.0);
            }
            else
            {
                ret.PaddingLeftRight = 0.0;
            }

            return ret;
        }
        
        /// <summary>
        /// フォント情報の取得
        /// </summary>
        /// <param name="i_fontNode">フォント情報ノード</param>
        /// <returns>フォント情報</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static CDtStampFontData makeStampFontData(XmlNode i_fontNode)
        {
            CDtStampFontData ret = new CDtStampFontData();

            //フォントファミリーの配列生成
            XmlNode node = i_fontNode.SelectSingleNode(StampTags.FontFamily.ToString());

            // FontFamily follows the same x:Uid resource rule as stamp names. If the
            // FontFamilyString setter rejects the text, both family fields become null.
            if (node != null)
            {
                string resourceFontFamily = string.Empty;
                XmlNode attrNode = node.Attributes.GetNamedItem(STAMP_NODE_ATTRIBUTE_UID);
                if (attrNode != null)
                {
                    string resourceName = attrNode.InnerText;
                    resourceFontFamily = Application.Current.FindResource(resourceName) as string;
                }
                else
                {
                    resourceFontFamily = node.InnerText;
                }

                try
                {
                    ret.FontFamilyString = resourceFontFamily;
                }
                catch (Exception)
                {
                    ret.FontFamilyString = null;
                    ret.FontFamily = null;
                }
            }

            node = i_fontNode.SelectSingleNode(StampTags.Win32FontName.ToString());
            if (node != null)
            {
                ret.Win32FontFamilyString = node.InnerText;
            }

            node = i_fontNode.SelectSingleNode(StampTags.FontStretch.ToString());
            if (node != null)
            {
                // Stretch names that makeFontStretchFromString does not recognise map to Normal.
                FontStretch stretch = makeFontStretchFromString(node.InnerText);
                ret.FontStretch = stretch;
            }

            node = i_fontNode.SelectSingleNode(StampTags.FontSize.ToString());
            if (node != null)
            {
                try
                {
                    // FontSize is kept as text; a value the setter rejects becomes null.
                    ret.FontSize = node.InnerText;
                }
                catch (Exception)
                {
                    ret.FontSize = null;
                }
            }

            node = i_fontNode.SelectSingleNode(StampTags.Foreground.ToString());
            if (node != null)
            {
                try
                {
                    ret.ForegroundString = node.InnerText;
                }
                catch (Exception)
                {
                    ret.ForegroundString = null;
                }
            }
            
            node = i_fontNode.SelectSingleNode(StampTags.FontStyle.ToString());
            if (node != null)
            {
                try
                {
                    ret.SetFontStyle(node.InnerText);
                }
                catch (Exception)
                {
                    ret.SetFontStyle(null);
                }
            }
            
            node = i_fontNode.SelectSingleNode(StampTags.TextDecoration.ToString());
            if (node != null)
            {
                try
                {
                    ret.SetTextDecoration(node.InnerText);
                }
                catch (Exception)
                {
                    ret.SetTextDecoration(null);
                }
            }
            
            // LineSpacing defaults to 0 when the element is missing.
            ret.LineSpacing = i_fontNode.GetNodeValue(StampTags.LineSpacing, 0d);

            return ret;
        }

        /// <summary>
        /// 印影情報作成
        /// </summary>
        /// <param name="i_mpressionNode">印影情報ノード</param>
        /// <param name="io_impressionData">印影情報</param> 
        private static void makeStampImpressionData(XmlNode i_mpressionNode, CDtStampImpressionData io_impressionData)
        {
            // BaseID is overwritten only when ImpressionRelianceOn is non-empty; getStampInfo
            // checks BaseID to decide whether to list the impression.
            string baseID = i_mpressionNode.GetNodeValue(StampTags.ImpressionRelianceOn, (string)null);
            if (!String.IsNullOrEmpty(baseID))
            {
                io_impressionData.BaseID = baseID;
            }
            // A missing date defaults to the current local time, and missing coordinates or sizes
            // default to NaN.
            io_impressionData.ImpressionDate = i_mpressionNode.GetNodeValue(StampTags.ImpressionDate, DateTime.Now);
            io_impressionData.X = i_mpressionNode.GetNodeValue(StampTags.ImpressionX, Double.NaN);
            io_impressionData.Y = i_mpressionNode.GetNodeValue(StampTags.ImpressionY, Double.NaN);
            io_impressionData.Width = i_mpressionNode.GetNodeValue(StampTags.ImpressionWidth, Double.NaN);
            io_impressionData.Height = i_mpressionNode.GetNodeValue(StampTags.ImpressionHeight, Double.NaN);
        }

        /// <summary>
        /// スタンプ情報の属性比較
        /// </summary>
        /// <param name="i_stampNodeA">スタンプ情報の比較元</param>
        /// <param name="i_stampNodeB">スタンプ情報の比較先</param>
        /// <returns>比較結果</returns>
        private static DtStampDataEquality checkStampDataEquality(XmlNode i_stampNodeA, XmlNode i_stampNodeB)
        {
            // Both nodes are parsed into CDtStampData and compared by CheckDetailEquality. It
            // returns the DtStampDataEquality flags that mergeCurrentStampDefault tests for All
            // and InnerData.
            CDtStampData stampDataA = new CDtStampData();
            CDtStampData stampDataB = new CDtStampData();
            makeStampData(i_stampNodeA, stampDataA);
            makeStampData(i_stampNodeB, stampDataB);
            return stampDataA.CheckDetailEquality(stampDataB);
        }

        /// <summary>
        /// 日付情報のデータ作成
        /// </summary>
        /// <param name="i_stampNode">スタンプ情報ノード</param>
        /// <returns>スタンプ情報の日付情報</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static CDtDateSettingsData makeStampDateSettings(XmlNode i_stampNode)
        {
            CDtDateSettingsData dateSettings = new CDtDateSettingsData();

            XmlNode node = i_stampNode.SelectSingleNode(StampTags.IsFixedTime.ToString());
            // IsFixedTime defaults to false, and unparsable text also gives false.
            dateSettings.IsFixedTime = false;

            if (node != null)
            {
                try
                {
                    dateSettings.IsFixedTime = Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    dateSettings.IsFixedTime = false;
                }
            }

            // A single captured 'now' is the default for both Date and Time, so missing values
            // agree exactly. Unparsable text also keeps that default.
            DateTime now = DateTime.Now;
            node = i_stampNode.SelectSingleNode(StampTags.Date.ToString());
            dateSettings.Date = now;

            if(node != null)
            {
                try
                {
                    // Parsed with the invariant culture, which matches how
                    // makeStampDateSettingsNode writes the value.
                    dateSettings.Date = DateTime.Parse(node.InnerText, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }

            node = i_stampNode.SelectSingleNode(StampTags.Time.ToString());
            dateSettings.Time = now;

            if (node != null)
            {
                try
                {
                    dateSettings.Time = DateTime.Parse(node.InnerText, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }

            DateTimeFormatInfo presentCultureInfo = CultureInfo.CurrentCulture.DateTimeFormat;

            string dateFormat = getLocalizableText(i_stampNode, StampTags.DateFormat);
            if (dateFormat == null)
            {
                // A missing DateFormat falls back to the current culture's short date pattern.
                dateSettings.DateFormat = presentCultureInfo.ShortDatePattern;
            }
            else
            {
                dateSettings.DateFormat = dateFormat;
            }

            string ampPmDesignator = getLocalizableText(i_stampNode, StampTags.AMDesignator);

            if (ampPmDesignator == null)
            {
                // Missing AM and PM designators fall back to the current culture's designators.
                dateSettings.AMDesignator = presentCultureInfo.AMDesignator;
            }
            else
            {
                dateSettings.AMDesignator = ampPmDesignator;
            }

            ampPmDesignator = getLocalizableText(i_stampNode, StampTags.PMDesignator);

            if (ampPmDesignator == null)
            {
                dateSettings.PMDesignator = presentCultureInfo.PMDesignator;
            }
            else
            {
                dateSettings.PMDesignator = ampPmDesignator;
            }
                        
            string name = getLocalizableText(i_stampNode, StampTags.CalendarName);
            string type = getLocalizableText(i_stampNode, StampTags.CalendarType);
            // カルチャー情報の取得
            dateSettings.Culture = getLocalizableText(i_stampNode, StampTags.Culture);

            // The calendar comes from the file when CalendarName and Culture are non-empty and
            // CalendarType exists, even if it is empty. Otherwise the current culture's calendar
            // and name are used; for example, a file with CalendarName but no Culture gets the
            // current culture.
            if (!string.IsNullOrEmpty(name) && type != null && !string.IsNullOrEmpty(dateSettings.Culture))
            {
                dateSettings.SetCalender(name, type, dateSettings.Culture);
            }
            else
            {
                dateSettings.Calendar = CultureInfo.CurrentCulture.Calendar;
                dateSettings.Culture = CultureInfo.CurrentCulture.ToString();
            }
            
            return dateSettings;
        }

        /// <summary>
        /// ローカライズしているテキスト情報を取得する
        /// </summary>
        /// <param name="i_stampNode">スタンプ情報ノード</param>
        /// <param name="i_tag">スタンプ情報のテキストが格納されているノード</param>
        /// <returns>ローカライズされたテキスト情報</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static string getLocalizableText(XmlNode i_stampNode, StampTags i_tag)
        {
            // Returns null for a missing element and for any tag not handled below; callers treat
            // null as 'use the default'.
            string text = null;

            switch (i_tag)
            {
                case StampTags.Text:
                case StampTags.UpperText:
                case StampTags.MiddleText:
                case StampTags.LowerText:
                case StampTags.AMDesignator:
                case StampTags.PMDesignator:
                case StampTags.CalendarName:
                case StampTags.CalendarType:
                case StampTags.Culture:

                    // For these text-like tags, an x:Uid attribute selects a WPF resource by key;
                    // otherwise the element's own text is returned unchanged.
                    XmlNode textNode = i_stampNode.SelectSingleNode(i_tag.ToString());
                    if (textNode == null)
                    {
                        break;
                    }

                    XmlNode resourceNode = textNode.Attributes.GetNamedItem(STAMP_NODE_ATTRIBUTE_UID);
                    if (resourceNode != null)
                    {
                        string resourceName = resourceNode.InnerText;
                        text = Application.Current.FindResource(resourceName) as string;
                    }
                    else
                    {
                        text = textNode.InnerText;
                    }
                    break;
                // DateFormat also honours a PatternID attribute that names one of the current
                // culture's standard patterns. For example, PatternID='ShortDatePattern' under
                // en-US gives 'M/d/yyyy'. An unrecognised PatternID keeps the stored text.
                case StampTags.DateFormat:
                    XmlNode dateNode = i_stampNode.SelectSingleNode(i_tag.ToString());
                    if (dateNode == null)
                    {
                        break;
                    }

                    XmlNode dateResourceNode = dateNode.Attributes.GetNamedItem(STAMP_NODE_ATTRIBUTE_UID);
                    // When an x:Uid resource supplies the format, PatternID is not consulted.
                    if (dateResourceNode != null)
                    {
                        string resourceName = dateResourceNode.InnerText;
                        text = Application.Current.FindResource(resourceName) as string;
                    }
                    else
                    {
                        text = dateNode.InnerText;
                        XmlNode patternID = dateNode.Attributes.GetNamedItem(STAMP_NODE_ATTRIBUTE_PATTERN_ID);
                        if (patternID != null)
                        {
                            string returnDateFormat = text;
                            string id = patternID.InnerText;
                            if (id != null)
                            {
                                DtDatePattern getPattern;
                                if (Enum.TryParse<DtDatePattern>(id, out getPattern))
                                {
                                    switch (getPattern)
                                    {
                                        case DtDatePattern.LongDatePattern:
                                            returnDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
                                            break;
                                        case DtDatePattern.ShortDatePattern:
                                            returnDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                                            break;
                                        case DtDatePattern.LongTimePattern:
                                            returnDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                                            break;
                                        case DtDatePattern.ShortTimePattern:
                                            returnDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                                            break;
                                    }
                                }
                            }
                            text = returnDateFormat;
                        }
                    }

                    try
                    {
                        // The format is cut at the first Environment.NewLine. A null format, such
                        // as a resource that is not a string, makes Split throw and becomes null.
                        string[] retText = text.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);
                        text = retText[0];
                    }
                    catch (Exception)
                    {
                        text = null;
                    }
                    break;
            }
            return text;
        }

        /// <summary>
        /// フォントのフォントストレッチ情報からフォントのフォントストレッチを返却
        /// </summary>
        /// <param name="fontStretchText">フォントストレッチ情報</param>
        /// <returns>フォントのフォントストレッチ</returns>
        private static FontStretch makeFontStretchFromString(string fontStretchText)
        {
            // Matches the ten WPF stretch names case-sensitively; null or any other text yields
            // Normal.
            FontStretch fontStretch = FontStretches.Normal;

            switch (fontStretchText)
            {
                case "UltraCondensed":
                    fontStretch = FontStretches.UltraCondensed;
                    break;
                case "ExtraCondensed":
                    fontStretch = FontStretches.ExtraCondensed;
                    break;
                case "Condensed":
                    fontStretch = FontStretches.Condensed;
                    break;
                case "SemiCondensed":
                    fontStretch = FontStretches.SemiCondensed;
                    break;
                case "Normal":
                    fontStretch = FontStretches.Normal;
                    break;
                case "Medium":
                    fontStretch = FontStretches.Medium;
                    break;
                case "SemiExpanded":
                    fontStretch = FontStretches.SemiExpanded;
                    break;
                case "Expanded":
                    fontStretch = FontStretches.Expanded;
                    break;
                case "ExtraExpanded":
                    fontStretch = FontStretches.ExtraExpanded;
                    break;
                case "UltraExpanded":
                    fontStretch = FontStretches.UltraExpanded;
                    break;
            }

            return fontStretch;
        }

        /// <summary>
        /// スタンプ情報XMLデータ作成
        /// </summary>
        /// <param name="io_stampNode">スタンプノードオブジェクト</param>
        /// <param name="i_stampData">スタンプ情報</param>
        private static void makeStampNode(XmlNode io_stampNode, CDtStampData i_stampData)
        {
            // Appends children to io_stampNode without removing existing ones, so callers pass a
            // newly created Stamp element, which may already hold impression children.
            XmlDocument xmlDoc = io_stampNode.OwnerDocument;

            XmlNode stampTypeNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.StampType.ToString(), null);
            stampTypeNode.InnerText = i_stampData.StampType.ToString();
            io_stampNode.AppendChild(stampTypeNode);

            // Name is omitted when empty, and getStampInfo then skips the stamp when listing.
            if( !string.IsNullOrEmpty(i_stampData.Name) )
            {
                XmlNode xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.Name.ToString(), null);
                xmlNode.InnerText = i_stampData.Name;
                io_stampNode.AppendChild(xmlNode);
            }
                        
            // Image stamps store only their source and opacity. Text stamps store blocks, shape,
            // opacity, orientation and date settings.
            if (i_stampData.StampType == StampTypes.ImageStamp)
            {
                if (!string.IsNullOrEmpty(i_stampData.ImageSource))
                {
                    XmlNode xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.ImageSource.ToString(), null);
                    xmlNode.InnerText = i_stampData.ImageSource;
                    io_stampNode.AppendChild(xmlNode);
                }

                if (!string.IsNullOrEmpty(i_stampData.OpacityString))
                {
                    XmlNode xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.Opacity.ToString(), null);
                    xmlNode.InnerText = i_stampData.OpacityString;
                    io_stampNode.AppendChild(xmlNode);
                }
            }
            else
            {
                // BlockDataList is omitted when there are no blocks, and any block that
                // makeStampBlockNode returns as null is skipped.
                if (i_stampData.StampBlockData.Count > 0)
                {
                    //ブロック情報の作成
                    XmlNode stampBlockList = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.BlockDataList.ToString(), null);
                    foreach (CDtStampBlockData blockData in i_stampData.StampBlockData)
                    {
                        XmlNode node = makeStampBlockNode(xmlDoc, blockData);
                        if (node != null)
                        {
                            stampBlockList.AppendChild(node);
                        }
                    }
                    io_stampNode.AppendChild(stampBlockList);
                }

                // ShapeData is always written; when StampShapeData is null it is an empty element.
                XmlNode stampShapeNode = makeStampShapeNode(xmlDoc, i_stampData.StampShapeData);
                io_stampNode.AppendChild(stampShapeNode);

                if (!string.IsNullOrEmpty(i_stampData.OpacityString))
                {
                    XmlNode xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.Opacity.ToString(), null);
                    xmlNode.InnerText = i_stampData.OpacityString;
                    io_stampNode.AppendChild(xmlNode);
                }

                io_stampNode.SetNodeValue(StampTags.TextOrientation, i_stampData.TextOrientation);
                makeStampDateSettingsNode(io_stampNode, i_stampData.DateData);
            }

            // Each edit marker is written only when its flag is true, with the text 'True';
            // makeStampData reads it back by the same rule.
            if (i_stampData.IsRegistered)
            {
                XmlNode isRegisterd = xmlDoc.CreateNode(XmlNodeType.Element, StampEdits.Registered.ToString(), null);
                isRegisterd.InnerText = i_stampData.IsRegistered.ToString();
                io_stampNode.AppendChild(isRegisterd);
            }

            if (i_stampData.IsModified)
            {
                XmlNode isModified = xmlDoc.CreateNode(XmlNodeType.Element, StampEdits.Modified.ToString(), null);
                isModified.InnerText = i_stampData.IsModified.ToString();
                io_stampNode.AppendChild(isModified);
            }

            if (i_stampData.IsMoved)
            {
                XmlNode isMoved = xmlDoc.CreateNode(XmlNodeType.Element, StampEdits.Moved.ToString(), null);
                isMoved.InnerText = i_stampData.IsMoved.ToString();
                io_stampNode.AppendChild(isMoved);
            }
        }
        
        /// <summary>
        /// スタンプ情報XMLデータ作成　スタンプブロック情報
        /// </summary>
        /// <param name="i_xmlDocument">スタンプ情報を作成するノードの親</param>
        /// <param name="i_saveBlockData">スタンプブロック情報</param>
        /// <returns>作成したスタンプブロック情報</returns>
        private static XmlNode makeStampBlockNode(XmlDocument i_xmlDocument, CDtStampBlockData i_saveBlockData)
        {
            //スタンプ情報の作成
            XmlNode stampBlock = i_xmlDocument.CreateNode(XmlNodeType.Element, StampTags.BlockData.ToString(), null);

            // A null block gives an empty BlockData element.
            if (i_saveBlockData != null)
            {
                XmlNode childNode = null;
                //フォント情報の作成
                if (i_saveBlockData.FontData != null)
                {
                    childNode = makeStampFontNode(i_xmlDocument, i_saveBlockData.FontData);
                    stampBlock.AppendChild(childNode);
                }

                //スタンプブロック文字列配置の作成
                if (i_saveBlockData.Align != DtStampAlignType.None)
                {
                    childNode = i_xmlDocument.CreateNode(XmlNodeType.Element, StampTags.Align.ToString(), null);
                    childNode.InnerText = i_saveBlockData.Align.ToString();
                    stampBlock.AppendChild(childNode);
                }

                //スタンプブロック使用フラグの作成
                childNode = i_xmlDocument.CreateNode(XmlNodeType.Element, StampTags.IsUse.ToString(), null);
                // IsUse is always written, so makeStampBlockData can tell unused blocks from used
                // ones.
                childNode.InnerText = i_saveBlockData.IsUse.ToString();
                stampBlock.AppendChild(childNode);

                //スタンプブロック種別の作成
                if (i_saveBlockData.BlockType != DtStampBlockType.None)
                {
                    childNode = i_xmlDocument.CreateNode(XmlNodeType.Element, StampTags.BlockType.ToString(), null);
                    childNode.InnerText = i_saveBlockData.BlockType.ToString();
                    stampBlock.AppendChild(childNode);
                }

                // 使用フラグが有効な場合のみテキストを取得
                if ((i_saveBlockData.Text != null) && (i_saveBlockData.IsUse))
                {
                    // Text is stored only for blocks in use, so an unused block reads back with
                    // empty text.
                    childNode = i_xmlDocument.CreateNode(XmlNodeType.Element, StampTags.Text.ToString(), null);
                    childNode.InnerText = i_saveBlockData.Text;
                    stampBlock.AppendChild(childNode);
                }
            }

            return stampBlock;
        }
        /// <summary>
        /// スタンプ情報XMLデータ作成　スタンプ形状情報
        /// </summary>
        /// <param name="i_xmlDocument">スタンプ情報を作成するノードの親</param>
        /// <param name="i_saveShapeData">スタンプ形状情報</param>
        /// <returns>作成したスタンプ形状情報</returns>
        private static XmlNode makeStampShapeNode(XmlDocument i_xmlDocument, CDtStampShapeData i_saveShapeData)
        {
            XmlNode stampShape = i_xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.StampTags.ShapeData.ToString(), null);

            if (i_saveShapeData != null)
            {
                //スタンプ情報の作成
                XmlNode box = i_xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.StampTags.Box.ToString(), null);
                // Box is always written; Background is written only when non-empty.
                box.InnerText = i_saveShapeData.Box.ToString();
                stampShape.AppendChild(box);

                if (!string.IsNullOrEmpty(i_saveShapeData.BackgroundString))
                {
                    //スタンプ情報の作成
                    XmlNode background = i_xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.StampTags.Background.ToString(), null);
                    background.InnerText = i_saveShapeData.BackgroundString;
                    stampShape.AppendChild(background);
                }
                
                // The numeric values go through SetNodeValue and are read back by GetNodeValue in
                // makeStampShapeData.
                stampShape.SetNodeValue(StampXmlExtensions.StampTags.BoxWidth, i_saveShapeData.BoxWidth);
                stampShape.SetNodeValue(StampXmlExtensions.StampTags.BoxHeight, i_saveShapeData.BoxHeight);
                stampShape.SetNodeValue(StampXmlExtensions.StampTags.RoundRatio, i_saveShapeData.RoundRatio);
                stampShape.SetNodeValue(StampXmlExtensions.StampTags.PaddingTopBottom, i_saveShapeData.PaddingTopBottom);
                stampShape.SetNodeValue(StampXmlExtensions.StampTags.PaddingLeftRight, i_saveShapeData.PaddingLeftRight);
            }

            return stampShape;
        }
        /// <summary>
        /// スタンプ情報XMLデータ作成　フォント情報
        /// </summary>
        /// <param name="i_xmlDocument">スタンプ情報を作成するノードの親</param>
        /// <param name="i_saveFontData">フォント情報</param>
        /// <returns>作成したフォント情報</returns>
        private static XmlNode makeStampFontNode(XmlDocument i_xmlDocument, CDtStampFontData i_saveFontData)
        {
            // Returns null for null font data; makeStampBlockNode calls this only when the font
            // data is not null.
            XmlNode stampFont = null;

            if (i_saveFontData != null)
            {
                //スタンプ情報の作成
                stampFont = i_xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.StampTags.FontData.ToString(), null);

                //フォントファミリー
                XmlNode arrayNode = null;

                //スタンプ情報の作成
                arrayNode = i_xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.StampTags.FontFamily.ToString(), null);
                arrayNode.InnerText = i_saveFontData.FontFamilyString;
                stampFont.AppendChild(arrayNode);
                
                arrayNode = i_xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.StampTags.Win32FontName.ToString(), null);
                arrayNode.InnerText = i_saveFontData.Win32FontFamilyString;
                stampFont.AppendChild(arrayNode);
                
                arrayNode = i_xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.StampTags.FontStretch.ToString(), null);
                // Written as the FontStretch's string form and read back through
                // makeFontStretchFromString.
                arrayNode.InnerText = i_saveFontData.FontStretch.ToString();
                stampFont.AppendChild(arrayNode);

                arrayNode = i_xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.StampTags.FontSize.ToString(), null);
                arrayNode.InnerText = i_saveFontData.FontSize;
                stampFont.AppendChild(arrayNode);

                arrayNode = i_xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.StampTags.Foreground.ToString(), null);
                arrayNode.InnerText = i_saveFontData.ForegroundString;
                stampFont.AppendChild(arrayNode);

                arrayNode = i_xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.StampTags.FontStyle.ToString(), null);
                arrayNode.InnerText = i_saveFontData.StampFontStyle.ToString();
                stampFont.AppendChild(arrayNode);
                
                arrayNode = i_xmlDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.StampTags.TextDecoration.ToString(), null);
                arrayNode.InnerText = i_saveFontData.StampTextDecoration.ToString();
                stampFont.AppendChild(arrayNode);

                stampFont.SetNodeValue(StampXmlExtensions.StampTags.LineSpacing, i_saveFontData.LineSpacing);
            }

            return stampFont;
        }
        /// <summary>
        /// 日付情報作成
        /// </summary>
        /// <param name="io_stampNode">スタンプノードオブジェクト</param>
        /// <param name="i_dateSettings">日付情報</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void makeStampDateSettingsNode(XmlNode io_stampNode, CDtDateSettingsData i_dateSettings)
        {
            // Each setting is written when it has a value. Nullable fields are tested with
            // HasValue, DateFormat, CalendarName and Culture with non-empty tests, and the
            // designators and CalendarType with null tests only. So an empty AM or PM designator
            // or an empty CalendarType is still written.
            if (i_dateSettings != null)
            {
                XmlDocument xmlDoc = io_stampNode.OwnerDocument;
                
                // 固定/現在状態の取得
                XmlNode dateNode = null;
                if (i_dateSettings.IsFixedTime.HasValue)
                {
                    dateNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.IsFixedTime.ToString(), null);
                    dateNode.InnerText = i_dateSettings.IsFixedTime.Value.ToString(CultureInfo.InvariantCulture);
                    io_stampNode.AppendChild(dateNode);
                }

                // 日付情報の取得
                if (i_dateSettings.Date.HasValue)
                {
                    dateNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.Date.ToString(), null);
                    // Date and Time use the invariant culture, so makeStampDateSettings can parse
                    // them whatever the user's culture is.
                    dateNode.InnerText = i_dateSettings.Date.Value.ToString(CultureInfo.InvariantCulture);
                    io_stampNode.AppendChild(dateNode);
                }

                // 時刻情報の取得
                if (i_dateSettings.Time.HasValue)
                {
                    dateNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.Time.ToString(), null);
                    dateNode.InnerText = i_dateSettings.Time.Value.ToString(CultureInfo.InvariantCulture);
                    io_stampNode.AppendChild(dateNode);
                }

                // 表示書式の取得
                if (!string.IsNullOrEmpty(i_dateSettings.DateFormat))
                {
                    dateNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.DateFormat.ToString(), null);
                    dateNode.InnerText = i_dateSettings.DateFormat;
                    io_stampNode.AppendChild(dateNode);
                }

                // 先頭設定名の取得
                if (i_dateSettings.AMDesignator != null)
                {
                    dateNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.AMDesignator.ToString(), null);
                    dateNode.InnerText = i_dateSettings.AMDesignator;
                    io_stampNode.AppendChild(dateNode);
                }

                // 後続設定名の取得
                if (i_dateSettings.PMDesignator != null)
                {
                    dateNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.PMDesignator.ToString(), null);
                    dateNode.InnerText = i_dateSettings.PMDesignator;
                    io_stampNode.AppendChild(dateNode);
                }
                
                // 暦名称の取得
                if (!string.IsNullOrEmpty(i_dateSettings.CalendarName))
                {
                    dateNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.CalendarName.ToString(), null);
                    dateNode.InnerText = i_dateSettings.CalendarName;
                    io_stampNode.AppendChild(dateNode);
                }
                // 元号一覧の取得
                if (i_dateSettings.CalendarType != null)
                {
                    dateNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.CalendarType.ToString(), null);
                    dateNode.InnerText = i_dateSettings.CalendarType;
                    io_stampNode.AppendChild(dateNode);
                }

                // カルチャーの取得
                if (!string.IsNullOrEmpty(i_dateSettings.Culture))
                {
                    dateNode = xmlDoc.CreateNode(XmlNodeType.Element, StampTags.Culture.ToString(), null);
                    dateNode.InnerText = i_dateSettings.Culture;
                    io_stampNode.AppendChild(dateNode);
                }
            }
        }
        
        /// <summary>
        /// スタンプ印影情報作成
        /// </summary>
        /// <param name="io_stampNode">スタンプ情報ノードオブジェクト</param>
        /// <param name="i_mpressionData">印影情報</param>
        private static void makeStampImpressionNode(XmlNode io_stampNode, CDtStampImpressionData i_mpressionData)
        {
            if (i_mpressionData != null)
            {
                // Writes the base id, date, position and size; makeStampImpressionData reads back
                // the same tags.
                io_stampNode.SetNodeValue(StampTags.ImpressionRelianceOn, i_mpressionData.BaseID);
                io_stampNode.SetNodeValue(StampTags.ImpressionDate, i_mpressionData.ImpressionDate);
                io_stampNode.SetNodeValue(StampTags.ImpressionX, i_mpressionData.X);
                io_stampNode.SetNodeValue(StampTags.ImpressionY, i_mpressionData.Y);
                io_stampNode.SetNodeValue(StampTags.ImpressionWidth, i_mpressionData.Width);
                io_stampNode.SetNodeValue(StampTags.ImpressionHeight, i_mpressionData.Height);
            }
        }
       
        /// <summary>
        /// エクスポート/コンバートファイル削除情報同期
        /// </summary>
        /// <param name="userLocalDocument">ユーザスタンプファイル</param>
        /// <param name="tempStampFileDocument">テンポラリスタンプファイル</param>
        /// <param name="i_mergeAffectedHandler">ステータス影響通知デリゲート</param>
        private static void mergeDeleteStampData(XmlDocument userLocalDocument, XmlDocument tempStampFileDocument, StampDataMergeAffectedHandler i_mergeAffectedHandler)
        {
            // Handles each non-impression stamp in the temporary document that carries a Removed
            // marker. It deletes the element with the same id from the user document and
            // unregisters impressions relying on it. It then removes the stamp from the temporary
            // document and notifies the handler with (Removed, id, null).
            XmlElement tempRootNode = tempStampFileDocument.DocumentElement;
            XmlNode tempChildNode = tempRootNode.FirstChild;
            while (tempChildNode != null)
            {
                if (!tempChildNode.IsStampRootNode())
                {
                    tempChildNode = tempChildNode.NextSibling;
                    continue;
                }

                if (tempChildNode.GetStamps() == Stamps.Impression)
                {
                    tempChildNode = tempChildNode.NextSibling;
                    continue;
                }

                if (tempChildNode.SelectSingleNode(StampEdits.Removed.ToString()) == null)
                {
                    tempChildNode = tempChildNode.NextSibling;
                    continue;
                }

                XmlNode attributes = tempChildNode.Attributes.GetNamedItem(StampXmlExtensions.StampAttributes.StampId.ToString());

                //ユーザーファイルから、編集状態の項目を捜す
                XmlElement targetNode = userLocalDocument.GetElementById(attributes.Value);
                // A stamp not found in the user file, for example one registered and removed in
                // the same session, is still removed from the temporary document.
                if (targetNode != null)
                {
                    userLocalDocument.DocumentElement.RemoveChild(targetNode);
                }

                // 印影と関連しているスタンプの削除に伴い、印影情報を削除する
                unregistImpression(tempStampFileDocument, attributes.Value);

                // The next sibling is captured before removal, because a removed node no longer
                // has siblings.
                XmlNode nextNode = tempChildNode.NextSibling;
                tempStampFileDocument.DocumentElement.RemoveChild(tempChildNode);

                if (i_mergeAffectedHandler != null)
                {
                    i_mergeAffectedHandler(StampEdits.Removed, attributes.Value, null);
                }

                tempChildNode = nextNode;
            }
        }

        /// <summary>
        /// エクスポート/コンバートステータス変更登録情報同期
        /// </summary>
        /// <param name="userLocalDocument">ユーザスタンプファイル</param>
        /// <param name="tempStampFileDocument">テンポラリスタンプファイル</param>
        /// <param name="i_mergeAffectedHandler">ステータス影響通知デリゲート</param>
        private static void mergeModifyStampData(XmlDocument userLocalDocument, XmlDocument tempStampFileDocument, StampDataMergeAffectedHandler i_mergeAffectedHandler)
        {
            //スタンプ情報の取得
            XmlElement tempRootNode = tempStampFileDocument.DocumentElement;
            // Finds stamps with a Modified marker and writes their current content into the user
            // document. The content replaces the stamp with the same base id, goes next to a stamp
            // with the same name, or is appended.
            XmlNode tempChildNode = tempRootNode.FirstChild;

            while (tempChildNode != null)
            {
                if (!tempChildNode.IsStampRootNode())
                {
                    tempChildNode = tempChildNode.NextSibling;
                    continue;
                }

                if (tempChildNode.GetStamps() == Stamps.Impression)
                {
                    tempChildNode = tempChildNode.NextSibling;
                    continue;
                }

                //変更フラグ検出
                XmlNode modifyNode = tempChildNode.SelectSingleNode(StampEdits.Modified.ToString());
                if (modifyNode != null)
                { 
                    //変更フラグ存在有
                    //登録フラグ・移動フラグが存在する場合は、無視する
                    if (tempChildNode.SelectSingleNode(StampEdits.Registered.ToString()) != null)
                    {
                        // The Modified marker is dropped when a Registered or Moved marker is also
                        // present, and the stamp is left to mergeMoveAndRegistStampData.
                        tempChildNode.RemoveChild(modifyNode);
                        tempChildNode = tempChildNode.NextSibling;
                        continue;
                    }
                    if (tempChildNode.SelectSingleNode(StampEdits.Moved.ToString()) != null)
                    {
                        tempChildNode.RemoveChild(modifyNode);
                        tempChildNode = tempChildNode.NextSibling;
                        continue;
                    }

                    //スタンプ情報の取得
                    XmlNode attr = tempChildNode.Attributes.GetNamedItem(StampXmlExtensions.StampAttributes.StampId.ToString());

                    string exportStampId = string.Empty;
                    // With an Exported marker, the stamp keeps its current id and the base id
                    // comes from the marker's StampId attribute. Without one, the stamp later gets
                    // a new GUID and the base id is its current id.
                    string baseStampId = attr.Value;

                    XmlNode exportInfoNode = tempChildNode.SelectSingleNode(StampEdits.Exported.ToString());
                    if (exportInfoNode != null)
                    {
                        exportStampId = attr.Value;
                        baseStampId = exportInfoNode.Attributes.GetNamedItem(StampXmlExtensions.StampAttributes.StampId.ToString()).Value;
                    }
                    else
                    {
                        exportStampId = System.Guid.NewGuid().ToString();
                    }

                    // 修正になったスタンプと関連している印影を削除
                    unregistImpression(tempStampFileDocument, baseStampId);

                    //テンポラリファイルから、スタンプ名を抜き出す
                    XmlNode tempNodeName = tempChildNode.SelectSingleNode(StampTags.Name.ToString());
                    // Impressions relying on the base id have already been unregistered at this
                    // point. A stamp without a Name element is not merged and keeps its Modified
                    // marker until deleteStampEdits removes it.
                    if (tempNodeName != null && attr != null)
                    {
                        XmlNode checkName = null;
                        XmlNode checkId = null;

                        //スタンプ名・スタンプIDの存在チェックを行う
                        foreach (XmlNode node in userLocalDocument.DocumentElement.ChildNodes)
                        {
                            // Scans the user children once, keeping the first whose raw Name text
                            // equals the temporary name and the first whose StampId equals the
                            // base id.
                            if (checkName == null)
                            {
                                XmlNode nameNode = node.SelectSingleNode(StampTags.Name.ToString());
                                if (nameNode != null)
                                {
                                    string tempText = tempNodeName.InnerText;
                                    string userText = nameNode.InnerText;
                                    if (tempText.Equals(userText))
                                    {
                                        checkName = node;
                                    }
                                }
                            }

                            if (checkId == null && node.Attributes != null)
                            {
                                XmlNode idNode = node.Attributes.GetNamedItem(StampXmlExtensions.StampAttributes.StampId.ToString());
                                if (idNode != null)
                                {
                                    string baseText = baseStampId;
                                    string userText = idNode.Value;
                                    if (baseText.Equals(userText))
                                    {
                                        checkId = node;
                                    }
                                }
                            }

                            if (checkName != null && checkId != null)
                            {
                                break;
                            }
                        }

                        //書き換えるスタンプはユーザーファイルで変更があったため登録モードに設定
                        attr.Value = exportStampId;

                        //ユーザーファイルから、同じスタンプIDを見つけた場合は上書きと判断する
                        if (checkId != null)
                        {
                            // On an id match, the modified stamp is inserted right after the old
                            // user element, which is then removed, so it takes the old position.
                            tempChildNode.RemoveChild(modifyNode);

                            XmlNode xmlModifyStamp = userLocalDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.RootTags.Stamp.ToString(), null);
                            makeSaveStampNode(xmlModifyStamp, tempChildNode);
                            userLocalDocument.DocumentElement.InsertAfter(xmlModifyStamp, checkId);
                            userLocalDocument.DocumentElement.RemoveChild(checkId);
                        }
                        else if (checkName != null)
                        {
                            //スタンプ名の存在をチェック
                            checkStampName(tempChildNode, userLocalDocument);
                            //名前を登録したノードに戻して更新日時を更新して書き込み
                            XmlNode xmlModifyStamp = userLocalDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.RootTags.Stamp.ToString(), null);
                            // On a name match without an id match, the temporary name is first
                            // made unique against the user file, and the copy is inserted before
                            // the same-named stamp. Then the temporary node's Name is set to the
                            // text of that user stamp's Name.
                            makeSaveStampNode(xmlModifyStamp, tempChildNode);
                            userLocalDocument.DocumentElement.InsertBefore(xmlModifyStamp, checkName);
                            XmlNode nameTag = checkName.SelectSingleNode(StampXmlExtensions.StampTags.Name.ToString());
                            tempNodeName.InnerText = nameTag.InnerText;

                        }
                        else
                        {
                            // ユーザー情報ファイルへ追加
                            XmlNode xmlModifyStamp = userLocalDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.RootTags.Stamp.ToString(), null);
                            makeSaveStampNode(xmlModifyStamp, tempChildNode);
                            // With no match at all, the stamp is appended at the end of the user
                            // file.
                            userLocalDocument.DocumentElement.AppendChild(xmlModifyStamp);
                        }
                        
                        if (i_mergeAffectedHandler != null)
                        {
                            // The handler receives (Modified, base id, new id), so callers can
                            // remap references to the stamp.
                            i_mergeAffectedHandler(StampEdits.Modified, baseStampId, exportStampId);
                        }
                    }
                }

                tempChildNode = tempChildNode.NextSibling;
            }
        }
        
        /// <summary>
        /// エクスポート/コンバートステータス新規追加/移動情報同期
        /// </summary>
        /// <param name="userLocalDocument">ユーザスタンプファイル</param>
        /// <param name="tempStampFileDocument">テンポラリスタンプファイル</param>
        /// <param name="i_mergeAffectedHandler">ステータス影響通知デリゲート</param>
        private static void mergeMoveAndRegistStampData(XmlDocument userLocalDocument, XmlDocument tempStampFileDocument, StampDataMergeAffectedHandler i_mergeAffectedHandler)
        {
            //スタンプ情報の取得
            XmlElement tempRootNode = tempStampFileDocument.DocumentElement;
            // Handles stamps marked Registered (new in this session) or Moved. Each one is copied
            // into the user document after the nearest earlier temporary stamp whose id exists
            // there, or placed first if none does.
            XmlNode tempChildNode = tempRootNode.FirstChild;

            while (tempChildNode != null)
            {
                if (!tempChildNode.IsStampRootNode())
                {
                    tempChildNode = tempChildNode.NextSibling;
                    continue;
                }

                if (tempChildNode.GetStamps() == Stamps.Impression)
                {
                    tempChildNode = tempChildNode.NextSibling;
                    continue;
                }

                StampEdits editStatus = StampEdits.Registered;
                string    movedStampId = null;

                XmlNode editNode = tempChildNode.SelectSingleNode(StampEdits.Registered.ToString());
                XmlNode newStampNode = null;

                if (editNode == null)
                {
                    //移動情報を検索する
                    editNode = tempChildNode.SelectSingleNode(StampEdits.Moved.ToString());
                    // Stamps with neither marker are left alone.
                    if (editNode == null)
                    {
                        tempChildNode = tempChildNode.NextSibling;
                        continue;
                    }

                    XmlNode attr = tempChildNode.Attributes.GetNamedItem(StampXmlExtensions.StampAttributes.StampId.ToString());

                    XmlNode oldNode = userLocalDocument.GetElementById(attr.Value);
                    // A moved stamp missing from the user file is skipped, and its Moved marker
                    // stays until deleteStampEdits removes it.
                    if (oldNode == null)
                    {
                        tempChildNode = tempChildNode.NextSibling;
                        continue;
                    }

                    editStatus = StampEdits.Moved;
                    movedStampId = attr.Value;
                    newStampNode = userLocalDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.RootTags.Stamp.ToString(), null);

                    // The Moved marker is removed before copying. The old user element is also
                    // removed, so the stamp is not duplicated and does not clash with its own name
                    // in the name check.
                    tempChildNode.RemoveChild(editNode);
                    makeSaveStampNode(newStampNode, tempChildNode);
                    userLocalDocument.DocumentElement.RemoveChild(oldNode);
                }
                else
                {
                    newStampNode = userLocalDocument.CreateNode(XmlNodeType.Element, StampXmlExtensions.RootTags.Stamp.ToString(), null);

                    XmlNode exportInfo = tempChildNode.SelectSingleNode(StampEdits.Exported.ToString());
                    if (exportInfo == null || string.Equals(exportInfo.InnerText, Boolean.FalseString))
                    {
                        // A registration not yet exported (no Exported marker, or one reading
                        // 'False') gets a new GUID in place of the tick-based id from
                        // RegisterStampData. The temporary node keeps that new id too.
                        tempChildNode.Attributes.GetNamedItem(StampXmlExtensions.StampAttributes.StampId.ToString()).Value = System.Guid.NewGuid().ToString();
                    }

                    makeSaveStampNode(newStampNode, tempChildNode);
                }

                XmlNode beforeNode = null;
                // Example: with temporary order A, B, N, where N is new and B exists in the user
                // file, N is inserted right after B. If neither A nor B exists there, N is
                // prepended.
                XmlNode foreNode = tempChildNode.PreviousSibling;
                if (foreNode != null)
                {
                    while (foreNode != null)
                    {
                        if (!foreNode.IsStampRootNode())
                        {
                            foreNode = foreNode.PreviousSibling;
                            continue;
                        }
                        //戻る先のノードを検索する

                        XmlNode tempAttribute = foreNode.Attributes.GetNamedItem(StampXmlExtensions.StampAttributes.StampId.ToString());
                        beforeNode = userLocalDocument.GetElementById(tempAttribute.Value);

                        if (beforeNode != null)
                        {
                            break;
                        }

                        foreNode = foreNode.PreviousSibling;
                    }
                }

                //名前チェック
                checkStampName(newStampNode, userLocalDocument);

                // The name check has just run on the copy, renaming it if a user stamp already has
                // the same name.
                if (beforeNode == null)
                {
                    // スタンプの先頭が前に見つからなければ、先頭に新規登録
                    userLocalDocument.DocumentElement.PrependChild(newStampNode);
                }
                else
                {
                    userLocalDocument.DocumentElement.InsertAfter(newStampNode, beforeNode);
                }

                if (i_mergeAffectedHandler != null)
                {
                    // The handler receives (Registered or Moved, the old id for a move or null for
                    // a registration, the id now in the user file).
                    i_mergeAffectedHandler(editStatus, movedStampId, newStampNode.GetStampID());
                }

                tempChildNode = tempChildNode.NextSibling;
            }
        }

        /// <summary>
        /// エクスポート/コンバート表示状態変更情報同期
        /// </summary>
        /// <param name="userLocalDocument">ユーザスタンプファイル</param>
        /// <param name="tempStampFileDocument">テンポラリスタンプファイル</param>
        /// <param name="i_mergeAffectedHandler">ステータス影響通知デリゲート</param>
        private static void mergeVisibilityStampData(XmlDocument userLocalDocument, XmlDocument tempStampFileDocument, StampDataMergeAffectedHandler i_mergeAffectedHandler)
        {
            //スタンプ情報の取得
            XmlElement tempRootNode = tempStampFileDocument.DocumentElement;
            // Copies the IsVisible attribute from each temporary stamp with a Visibility marker
            // onto the user stamp with the same id, then notifies the handler with (Visibility,
            // id, id).
            XmlNode tempChildNode = tempRootNode.FirstChild;

            // An empty root returns at once, because the do-while body expects a node.
            if (tempChildNode == null)
            {
                return;
            }

            do
            {
                if (!tempChildNode.IsStampRootNode())
                {
                    tempChildNode = tempChildNode.NextSibling;
                    continue;
                }

                if (tempChildNode.GetStamps() == Stamps.Impression)
                {
                    tempChildNode = tempChildNode.NextSibling;
                    continue;
                }

                if (tempChildNode.SelectSingleNode(StampEdits.Visibility.ToString()) == null)
                {
                    tempChildNode = tempChildNode.NextSibling;
                    continue;
                }
                //変更のあったスタンプ情報のスタンプIDを取得する
                string stampID = tempChildNode.GetStampID();
                XmlElement userNode = userLocalDocument.GetElementById(stampID);

                if (userNode != null)
                {
                    XmlNode userAtt = userNode.Attributes.GetNamedItem(StampXmlExtensions.StampAttributes.IsVisible.ToString());
                    XmlNode tempAtt = tempChildNode.Attributes.GetNamedItem(StampXmlExtensions.StampAttributes.IsVisible.ToString());
                    // Registered stamps already carried IsVisible when they were copied, so this
                    // pass is what updates stamps that were already in the user file.
                    userAtt.Value = tempAtt.Value;
                    if (i_mergeAffectedHandler != null)
                    {
                        i_mergeAffectedHandler(StampEdits.Visibility, stampID, stampID);
                    }
                }
                tempChildNode = tempChildNode.NextSibling;
            } while (tempChildNode != null);
        }

        /// <summary>
        /// スタンプノードを更新する
        /// </summary>
        /// <param name="modifyStamp">更新対象のスタンプノード</param>
        /// <param name="xmlModifyData">テンポラリのスタンプノード</param>
        private static void makeSaveStampNode(XmlNode modifyStamp, XmlNode xmlModifyData)
        {
            //テンポラリファイルのノードの属性情報をユーザファイルのノードにコピー
            if (modifyStamp.Attributes.Count == 0)
            {
                // Attributes are copied only when the target has none, which is the case for a
                // newly created element; a target that already has attributes keeps its own.
                IEnumerator attLoop = xmlModifyData.Attributes.GetEnumerator();
                bool getData = attLoop.MoveNext();

                while (getData)
                {
                    XmlAttribute att = attLoop.Current as XmlAttribute;
                    XmlAttribute newAtt = modifyStamp.OwnerDocument.CreateAttribute(att.Name);
                    newAtt.Value = att.Value;
                    modifyStamp.Attributes.Append(newAtt);

                    getData = attLoop.MoveNext();
                }
            }

            //データ取得
            CDtStampData cnvData = new CDtStampData();
            // Round-tripping through CDtStampData normalises the content: child elements that
            // makeStampNode does not write, such as Exported or Visibility, are dropped.
            makeStampData(xmlModifyData, cnvData);

            //データ内容をユーザファイルのノードにコピー
            makeStampNode(modifyStamp, cnvData);

            //ユーザーファイルの編集状態を削除する
            foreach (string s in Enum.GetNames(typeof(StampEdits)))
            {
                // Any edit markers makeStampNode wrote (Registered, Modified, Moved) are then
                // removed, so the user file stores no edit state.
                XmlNode xmlEdit = modifyStamp.SelectSingleNode(s);
                if (xmlEdit != null)
                {
                    modifyStamp.RemoveChild(xmlEdit);
                }
            }
        }

        /// <summary>
        /// エクスポート・インポート/コンバート情報同期完了後の
        /// ステータス(登録、移動、修正、削除)情報削除
        /// </summary>
        /// <param name="document">CXmlDocumentオブジェクト</param>
        private static void deleteStampEdits(XmlDocument document)
        {
            // Nodes are collected first and removed afterwards, because GetElementsByTagName
            // returns a live list that would skip entries if it changed during iteration.
            List<XmlNode> parentNodes = new List<XmlNode>();
            List<XmlNode> deleteNodes = new List<XmlNode>();

            //編集状態の項目を削除する
            XmlNodeList removeLists = document.GetElementsByTagName(StampEdits.Removed.ToString());
            if (0 < removeLists.Count)
            {
                parentNodes.Clear();
                deleteNodes.Clear();
                foreach (XmlNode removeNode in removeLists)
                {
                    // A Removed marker deletes its whole stamp element. Registered, Moved,
                    // Modified and Visibility markers remove only the marker itself, and Exported
                    // markers are left in place.
                    deleteNodes.Add(removeNode.ParentNode);
                    parentNodes.Add(removeNode.ParentNode.ParentNode);
                }

                for (int i = 0; i < parentNodes.Count; i++)
                {
                    parentNodes[i].RemoveChild(deleteNodes[i]);
                }
            }

            //編集状態の項目を削除する
            XmlNodeList resistLists = document.GetElementsByTagName(StampEdits.Registered.ToString());
            if (0 < resistLists.Count)
            {
                parentNodes.Clear();
                deleteNodes.Clear();
                foreach (XmlNode resistNode in resistLists)
                {
                    deleteNodes.Add(resistNode);
                    parentNodes.Add(resistNode.ParentNode);
                }

                for (int i = 0; i < parentNodes.Count; i++)
                {
                    parentNodes[i].RemoveChild(deleteNodes[i]);
                }
            }

            //編集状態の項目を削除する
            XmlNodeList movedLists = document.GetElementsByTagName(StampEdits.Moved.ToString());
            if (0 < movedLists.Count)
            {
                parentNodes.Clear();
                deleteNodes.Clear();
                foreach (XmlNode movedNode in movedLists)
                {
                    deleteNodes.Add(movedNode);
                    parentNodes.Add(movedNode.ParentNode);
                }

                for (int i = 0; i < parentNodes.Count; i++)
                {
                    parentNodes[i].RemoveChild(deleteNodes[i]);
                }
            }

            //編集状態の項目を削除する
            XmlNodeList modifiedLists = document.GetElementsByTagName(StampEdits.Modified.ToString());
            if (0 < modifiedLists.Count)
            {
                parentNodes.Clear();
                deleteNodes.Clear();
                foreach (XmlNode modifiedNode in modifiedLists)
                {
                    deleteNodes.Add(modifiedNode);
                    parentNodes.Add(modifiedNode.ParentNode);
                }

                for (int i = 0; i < parentNodes.Count; i++)
                {
                    parentNodes[i].RemoveChild(deleteNodes[i]);
                }
            }

            //編集状態の項目を削除する
            XmlNodeList visiblityLists = document.GetElementsByTagName(StampEdits.Visibility.ToString());
            if (0 < visiblityLists.Count)
            {
                parentNodes.Clear();
                deleteNodes.Clear();
                foreach (XmlNode vijiblityNode in visiblityLists)
                {
                    deleteNodes.Add(vijiblityNode);
                    parentNodes.Add(vijiblityNode.ParentNode);
                }

                for (int i = 0; i < parentNodes.Count; i++)
                {
                    parentNodes[i].RemoveChild(deleteNodes[i]);
                }
            }
        }

        /// <summary>
        /// 保存対象のスタンプ情報の編集情報が存在するか確認
        /// </summary>
        /// <param name="document">確認対象のスタンプ情報ファイル</param>
        /// <returns>true:編集情報あり；false:編集情報なし</returns>
        private static bool checkStampEdits(XmlDocument document)
        {
            // Stops at the first kind of edit found. Removed, Registered and Modified are looked
            // up on User stamps, while Moved and Visibility are looked up on both Default and User
            // stamps, through the type filters passed to GetStampElements.
            bool retCheck = false;
            XmlNodeList stampList = document.GetStampElements(StampXmlExtensions.RootTags.Stamp, Stamps.User, StampEdits.Removed);
            if (0 < stampList.Count)
            {
                retCheck = true;
            }

            if (!retCheck)
            {
                stampList = document.GetStampElements(StampXmlExtensions.RootTags.Stamp, Stamps.User, StampEdits.Registered);
                if (0 < stampList.Count)
                {
                    retCheck = true;
                }
            }

            if (!retCheck)
            {
                stampList = document.GetStampElements(StampXmlExtensions.RootTags.Stamp, Stamps.Default, Stamps.User, StampEdits.Moved);
                if (0 < stampList.Count)
                {
                    retCheck = true;
                }
            }

            if (!retCheck)
            {
                stampList = document.GetStampElements(StampXmlExtensions.RootTags.Stamp, Stamps.User, StampEdits.Modified);
                if (0 < stampList.Count)
                {
                    retCheck = true;
                }
            }

            if (!retCheck)
            {
                stampList = document.GetStampElements(StampXmlExtensions.RootTags.Stamp, Stamps.Default, Stamps.User, StampEdits.Visibility);
                if (0 < stampList.Count)
                {
                    retCheck = true;
                }
            }

            return retCheck;
        }

        #region メソッド

        /// <summary>
        /// スタンプファイルのパスを生成
        /// </summary>
        /// <param name="i_temporaryFolderPath">テンポラリのフォルダパス</param>
        private void makeFolderPath(string i_temporaryFolderPath)
        {
            // The user and impression files live in the neutral local application data folder. The
            // temporary file uses the same file name, UserStamp.xml, inside the given temporary
            // folder.
            string commonFolderPath = CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral);

            //スタンプファイルパス
            m_userStampFilePath = Path.Combine(commonFolderPath, s_userStampFileName);
            //スタンプファイルパス
            m_userStampImpressionFilePath = Path.Combine(commonFolderPath, s_userStampImpressionFileName);
            
            //テンポラリのスタンプファイルパス
            if (!string.IsNullOrEmpty(i_temporaryFolderPath))
            {
                m_temporaryStampFilePath = Path.Combine(i_temporaryFolderPath, s_userStampFileName);
            }
        }

        /// <summary>
        /// スタンプID更新
        /// </summary>
        /// <param name="io_userLocalDocument">ドキュメントオブジェクト</param>
        /// <returns>true:更新あり; false:更新なし</returns>
        private static bool reassignedStampID(XmlDocument io_userLocalDocument)
        {
            // Walks the root's children. For each User stamp, any later stamp with the same
            // StampId gets a new GUID, so the first occurrence keeps its id. For example, ids X,
            // Y, X become X, Y and a new GUID.
            bool isUpdate = false;

            XmlNode genuineRoot = io_userLocalDocument.SelectSingleNode("elroVoStamp");

            for (int outIndex = 0; outIndex < genuineRoot.ChildNodes.Count; outIndex ++ )
            {
                XmlNode stampNode = genuineRoot.ChildNodes[outIndex];
                if (!stampNode.IsStampRootNode())
                {
                    continue;
                }

                string stampType = stampNode.Attributes.GetNamedItem(StampAttributes.Stamps.ToString()).InnerText;

                if (stampType != Stamps.User.ToString())
                {
                    continue;
                }

                // スタンプID比較用
                string currentID = stampNode.Attributes.GetNamedItem(StampAttributes.StampId.ToString()).Value;

                // The clone supplies the ids to compare, while new ids are written into the live
                // root at the same index. Both have the same number of children, so the indexes
                // line up.
                XmlNode copyDoc = genuineRoot.Clone();
                for (int inIndex = outIndex + 1; inIndex < copyDoc.ChildNodes.Count; inIndex++)
                {
                    XmlNode checkStampNode = copyDoc.ChildNodes[inIndex];
                    if (!checkStampNode.IsStampRootNode())
                    {
                        continue;
                    }

                    if (stampNode.Attributes.GetNamedItem(StampAttributes.Stamps.ToString()).InnerText != Stamps.User.ToString())
                    {
                        continue;
                    }

                    string checkID = checkStampNode.Attributes.GetNamedItem(StampAttributes.StampId.ToString()).Value;

                    if (string.Equals(checkID, currentID))
                    {
                        genuineRoot.ChildNodes[inIndex].Attributes.GetNamedItem(StampAttributes.StampId.ToString()).InnerText = System.Guid.NewGuid().ToString();

                        isUpdate = true;
                    }
                }
            }

            return isUpdate;
        }

        /// <summary>
        /// スタンプに関連する印影情報をテンポラリのスタンプ情報ファイルからエクスポートする
        /// </summary>
        /// <param name="io_mergedDocument">マージ完了のスタンプ情報ファイル</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void exportStampImpressionData(XmlDocument io_mergedDocument)
        {
            // Copies impressions from the merged temporary document into StampImpression.xml and
            // keeps only the newest impression for each base stamp. Failures after the null check
            // are logged and swallowed.
            if (io_mergedDocument == null)
            {
                Exception ex = new ArgumentNullException("io_mergedDocument");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            XmlDocument impressionDoc = new XmlDocument();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", io_mergedDocument);
                impressionDoc.PreserveWhitespace = true;

                //印影ファイルがある場合は読み込む
                if( File.Exists(m_userStampImpressionFilePath ) == true )
                {
                    // Starts from the existing impressions file, or from an empty list when the
                    // file does not exist.
                    CIwFile.Load(ref impressionDoc, m_userStampImpressionFilePath, false);
                }
                else
                {
                    impressionDoc.LoadXml(STAMP_XML_HEADER);
                }
                
                foreach (XmlNode node in io_mergedDocument.GetStampElements(StampXmlExtensions.RootTags.Stamp, Stamps.Impression))
                {
                    string tempId = node.GetStampID();
                    if (node.GetEditState(StampEdits.Registered))
                    {
                        // A newly registered impression gets an id from ReassignStampID before it
                        // is stored.
                        tempId = node.ReassignStampID();
                    }

                    if (tempId != null)
                    {
                        XmlElement imprezzionNode = impressionDoc.GetElementById(tempId);
                        if (imprezzionNode != null)
                        {
                            // Any stored impression with this id is removed, so an updated
                            // impression replaces it and a removed one disappears.
                            impressionDoc.DocumentElement.RemoveChild(imprezzionNode);
                        }

                        if (node.GetEditState(StampEdits.Removed))
                        {
                            // Removed impressions are also taken out of the merged document.
                            // Others that have a base stamp are copied into the impressions file.
                            io_mergedDocument.DocumentElement.RemoveChild(node);
                        }
                        else if( !String.IsNullOrEmpty(node.GetNodeValue(StampTags.ImpressionRelianceOn, (string)null)) )
                        {
                            XmlNode xmlNode = impressionDoc.ImportNode(node, true);
                            impressionDoc.DocumentElement.AppendChild(xmlNode);
                        }
                    }
                }

                // Edit markers copied along with the impressions are stripped before saving.
                deleteStampEdits(impressionDoc);

                //依存元スタンプID毎に最新の印影のみ保持する
                Dictionary<string, SortedList<DateTime, XmlNode>> removeList = new Dictionary<string, SortedList<DateTime, XmlNode>>();

                foreach (XmlNode node in impressionDoc.GetStampElements(StampXmlExtensions.RootTags.Stamp, Stamps.Impression))
                {
                    string baseId = node.GetNodeValue(StampTags.ImpressionRelianceOn, (string)null);
                    // Impressions are grouped by base id and sorted by date; a missing date counts
                    // as DateTime.MinValue and sorts first.
                    DateTime date = node.GetNodeValue(StampTags.ImpressionDate, DateTime.MinValue); 

                    if (!removeList.ContainsKey(baseId))
                    {
                        removeList.Add(baseId, new SortedList<DateTime, XmlNode>());
                    }

                    while (removeList[baseId].ContainsKey(date))
                    {
                        // A date already taken is moved 1 ms later until it is unique, because
                        // SortedList rejects duplicate keys. Of two impressions with the same
                        // date, the one enumerated later therefore counts as newer.
                        date = date.AddMilliseconds(1.0);
                    }

                    removeList[baseId].Add(date, node);
                }

                foreach (SortedList<DateTime, XmlNode> deleteList in removeList.Values)
                {
                    // Removes all but the last, newest entry for each base id; for example, dates
                    // t1 < t2 < t3 leave only t3.
                    for (int i = 0, length = deleteList.Count - 1; i < length; i++)
                    {
                        impressionDoc.DocumentElement.RemoveChild(deleteList.Values[i]);
                    }
                }               

                //バージョン情報の付与
                insertVersion(impressionDoc);                
             
                //印影情報を保存する
                CIwFile.Save(impressionDoc, m_userStampImpressionFilePath);

            }
            catch (Exception ex)
            {
                // Exceptions are logged but not rethrown, so MergeStampData goes on to strip the
                // markers and save.
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                impressionDoc = null;
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,"Result1 = {0}", io_mergedDocument);
            }

        }

        /// <summary>
        /// スタンプに関連する印影情報をエクスポートしたスタンプ情報ファイルからインポートする
        /// </summary>
        /// <param name="io_mergeDocument">固有スタンプ情報ファイル</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void importStampImpressionData(XmlDocument io_mergeDocument)
        {
            // Appends to io_mergeDocument each stored impression whose base stamp exists there.
            // Impressions whose base stamp is gone are removed from StampImpression.xml, which is
            // saved only when something was removed. Failures after the null check are logged and
            // swallowed.
            if (io_mergeDocument == null)
            {
                Exception ex = new ArgumentNullException("io_mergeDocument");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            XmlDocument impressionDoc = new XmlDocument();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", io_mergeDocument);
                impressionDoc.PreserveWhitespace = true;

                //印影ファイルがある場合のみ処理
                if (File.Exists(m_userStampImpressionFilePath ) == true )
                {
                    //印影ファイルを読み込む
                    CIwFile.Load(ref impressionDoc, m_userStampImpressionFilePath, false);
                    bool update = false;

                    foreach (XmlNode node in impressionDoc.GetStampElements(StampXmlExtensions.RootTags.Stamp, Stamps.Impression))
                    {
                        //依存スタンプが存在するかどうか
                        bool isDependentExist = false;

                        string relianceId = node.GetNodeValue(StampTags.ImpressionRelianceOn, (string)null);
                        // The base stamp lookup uses GetElementById, so it works only when
                        // io_mergeDocument's DTD declares StampId as an ID attribute.
                        if (relianceId != null && io_mergeDocument.GetElementById(relianceId) != null)
                        {
                            XmlNode xmlNode = io_mergeDocument.ImportNode(node, true);
                            io_mergeDocument.DocumentElement.AppendChild(xmlNode);
                            isDependentExist = true;
                        }
                        
                        //依存スタンプとなるスタンプが存在しない場合は印影情報を削除
                        if( isDependentExist == false )
                        {
                            impressionDoc.DocumentElement.RemoveChild(node);
                            update = true;
                        }
                    }

                    if( update == true )
                    {
                        CIwFile.Save(impressionDoc, m_userStampImpressionFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                impressionDoc = null;
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_mergeDocument);
            }

        }

        /// <summary>
        /// スタンプのステータスを変更する
        /// </summary>
        /// <param name="i_document">変更対象のスタンプドキュメント</param>
        /// <param name="i_relianceID">変更対象の依存スタンプID</param>
        /// <returns>true:更新あり; false:更新なし</returns>
        private static bool unregistImpression(XmlDocument i_document, string i_relianceID)
        {
            // Builds a filter such as ImpressionRelianceOn='S1' for id S1 and applies
            // UnRegistStamp to every impression it selects. Returns true if any matched.
            // Exceptions propagate, and the finally block still logs the exit.
            bool retVal = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_document, i_relianceID);

                string query = string.Format(CultureInfo.InvariantCulture, "{0}='{1}'",
                    StampTags.ImpressionRelianceOn.ToString(), i_relianceID);
                XmlNodeList xmlList = i_document.GetStampElements(StampXmlExtensions.RootTags.Stamp, Stamps.Impression, query);

                if (xmlList != null)
                {
                    foreach (XmlNode node in xmlList)
                    {
                        node.UnRegistStamp();
                    }

                    if (0 < xmlList.Count)
                    {
                        retVal = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// スタンプ名のチェック
        /// </summary>
        /// <remarks>スタンプ名が重複した場合に重複を解消する名称を生成する
        /// </remarks>
        /// <param name="registerStamp">ユーザスタンプリスト(更新済)に登録されているスタンプのデータ</param>
        /// <param name="userLocalDocument">ユーザスタンプリスト(更新前)に登録されているスタンプのデータ</param>
        private static void checkStampName(XmlNode registerStamp, XmlDocument userLocalDocument)
        {
            // Compares the stamp's Name with each user stamp's localized name using a
            // current-culture comparison. On the first match, it builds candidate names with
            // AppendSuffixNumberToName for 1, 2, … (length limit 31) until one matches no user
            // stamp, then writes that candidate into the stamp's Name.
            XmlNode xmlNode = registerStamp.SelectSingleNode(StampTags.Name.ToString());
            if (xmlNode == null)
            {
                return;
            }

            string stampName = xmlNode.InnerText;
            // An empty user document means no clash is possible, so the name stays as it is.
            XmlNode userStampNode = userLocalDocument.DocumentElement.FirstChild;

            if (userStampNode == null)
            {
                return;
            }

            bool isEqualName = false;

            while (userStampNode != null)
            {
                if (!userStampNode.IsStampRootNode())
                {
                    userStampNode = userStampNode.NextSibling;
                    continue;
                }

                //ユーザスタンプリストと、処理対象のスタンプの比較処理
                XmlNode namenode = userStampNode.SelectSingleNode(StampTags.Name.ToString());
                if (namenode != null)
                {
                    //ローカライズスタンプ名対応
                    string resourceStampName = string.Empty;
                    XmlNode attrNode = namenode.Attributes.GetNamedItem(STAMP_NODE_ATTRIBUTE_UID);
                    if (attrNode != null)
                    {
                        string resourceName = attrNode.InnerText;
                        resourceStampName = Application.Current.FindResource(resourceName) as string;
                    }
                    else
                    {
                        resourceStampName = namenode.InnerText;
                    }
                    
                    //スタンプ名が一致する
                    if (string.Compare(stampName, resourceStampName, StringComparison.CurrentCulture) == 0)
                    {
                        //スタンプ名の末尾に数字を追加する
                        for (int cnt = 1; cnt < int.MaxValue; cnt++)
                        {
                            // Each candidate is checked against the whole user document, and the
                            // first unused one is kept.
                            string addName = CDtFileControlCommon.AppendSuffixNumberToName(stampName, cnt, 31, DtAppendSuffixType.AddAndDelete);

                            XmlNode userSearchStampNode = userLocalDocument.DocumentElement.FirstChild;

                            //スタンプリストを走査し、スタンプ名の存在チェックを行う
                            while (userSearchStampNode != null)
                            {
                                if (!userSearchStampNode.IsStampRootNode())
                                {
                                    userSearchStampNode = userSearchStampNode.NextSibling;
                                    continue;
                                }

                                XmlNode searchnamenode = userSearchStampNode.SelectSingleNode( StampTags.Name.ToString() );

                                //ローカライズ後の名称が追加候補の名称と同じ場合は検索を終了する
                                string searchResourceStampName = string.Empty;
                                XmlNode searchAttrNode = searchnamenode.Attributes.GetNamedItem(STAMP_NODE_ATTRIBUTE_UID);
                                if (searchAttrNode != null)
                                {
                                    string resourceName = searchAttrNode.InnerText;
                                    searchResourceStampName = Application.Current.FindResource(resourceName) as string;
                                }
                                else
                                {
                                    searchResourceStampName = searchnamenode.InnerText;
                                }

                                if (string.Compare(addName, searchResourceStampName, StringComparison.CurrentCulture) == 0)
                                {
                                    break;
                                }

                                userSearchStampNode = userSearchStampNode.NextSibling;
                            }

                            //スタンプ情報が見つからない、スタンプ名の重複はない
                            if (userSearchStampNode == null)
                            {
                                xmlNode.InnerText = addName;
                                break;
                            }
                        }

                        // Only the first clashing user stamp triggers renaming; the outer scan
                        // stops right after.
                        isEqualName = true;
                    }
                }

                if (isEqualName)
                {
                    break;
                }

                userStampNode = userStampNode.NextSibling;
            }
        }

        /// <summary>
        /// Versionが存在しない場合、タグ情報を作成する
        /// </summary>
        /// <param name="io_document">ドキュメントオブジェクト</param>
        /// <returns>true:更新あり; false:更新なし</returns>
        private static bool insertVersion(XmlDocument io_document)
        {
            // Adds a Version element as the root's first child when none exists, with its text set
            // by UpdateVersion, and returns whether it did. An existing Version element is not
            // updated.
            bool result = false;
            XmlNode root = io_document.SelectSingleNode("elroVoStamp");
            XmlNode version = root.SelectSingleNode("Version");
            if (version == null)
            {
                version = io_document.CreateElement("Version");

                // Rootの一番上に追加する
                root.InsertBefore(version, root.FirstChild);

                //バージョン更新
                UpdateVersion(version);

                // バージョンを追加した場合trueにする
                result = true;
            }
            return result;
        }

        /// <summary>
        /// ユーザースタンプファイルを初期化する
        /// </summary>
        /// <param name="i_userStampFilePath">ユーザスタンプリストファイルパス</param>
        private static void initializeUserStampData(string i_userStampFilePath)
        {
            // Creates the user file as a copy of the default file plus a Version element, as the
            // first branch of Initialize does, but without recording _initialErrorFile.
            try
            {
                // スタンプファイル(DefaultStamp.xml)
                string commonFolderPath = CDtFolderControl.GetCommonFolderPath(LocaleType.Neutral);
                commonFolderPath = Path.Combine(commonFolderPath, s_defaultStampFileName);

                XmlDocument defaultDocument = new XmlDocument();
                // インデントを除去するよう設定する
                defaultDocument.PreserveWhitespace = true;
                CIwFile.Load(ref defaultDocument, commonFolderPath, false);

                CIwFile.Save(defaultDocument, i_userStampFilePath);

                // ユーザー固有ファイル読込
                XmlDocument userDoc = new XmlDocument();
                CIwFile.Load(ref userDoc, i_userStampFilePath, false);
                // ユーザー固有ファイルにバージョン情報が存在しない場合、追加し保存する
                if(insertVersion(userDoc))
                {
                    CIwFile.Save(userDoc, i_userStampFilePath);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                //例外をスロー
                throw;
            }
        }

        /// <summary>
        /// ユーザースタンプ情報のドキュメントを得る
        /// </summary>
        /// <returns>位置情報つきのユーザースタンプ情報のドキュメント</returns>
        private static IXPathNavigable getUserStampDocumet()
        {
            // Builds the same user file path as makeFolderPath, computed again because a static
            // method cannot read the instance fields. The file is created from the defaults if it
            // is missing.
            string commonFolderPath = CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral);
            string userStampFilePath = Path.Combine(commonFolderPath, s_userStampFileName);

            if (!File.Exists(userStampFilePath))
            {
                initializeUserStampData(userStampFilePath);
            }

            XmlDocument userLocalDocument = new XmlDocument();
            userLocalDocument.PreserveWhitespace = true;
            CIwFile.Load(ref userLocalDocument, userStampFilePath, false);

            return userLocalDocument;
        }

        /// <summary>
        /// インポートファイルのメジャーバージョンが正しいかをチェックする
        /// </summary>
        /// <param name="i_importData">インポート対象のスタンプインポート情報タグ（加工可能な形）</param>
        /// <returns>true：正常、false：異常</returns>
        private static bool checkImportFileMajorVersion(IXPathNavigable i_importData)
        {
            // Accepts a major version that parses as an integer no greater than
            // EXPORT_SETTING_FILE_STAMP_MAJOR_VERSION, so '1' or '0' pass while '2' and 'abc'
            // fail. A missing tag makes SelectSingleNode return null and InnerText throw, which
            // GetImportSettingData reports as InvalidDataError.
            bool isMatch = false;

            XmlNode importNode = i_importData as XmlNode;
            int importVersion;

            if (importNode != null &&
                int.TryParse(importNode.SelectSingleNode(EXPORT_SETTING_FILE_MAJOR_VERSION_TAG).InnerText, out importVersion) &&
                importVersion <= EXPORT_SETTING_FILE_STAMP_MAJOR_VERSION)
            {
                isMatch = true;
            }

            return isMatch;
        }

        #endregion        

        #region Export用function

        /// <summary>
        /// Export用function
        /// </summary>
        private static class CDtStampControl4Export
        {
            /// <summary>
            /// スタンプデータの選択分のファイル作成
            /// </summary>
            /// <param name="i_stampDataList">CDtStampDataのコレクション</param>
            /// <param name="i_savePath">保存先のファイルパス</param>
            public static void CreateFileWithSelectedStampData(IList<CDtStampData> i_stampDataList, string i_savePath)
            {
                // Writes the given stamps into a new file at i_savePath, after
                // ExportFileMajorVersion and ExportFileMinorVersion elements.
                if (i_stampDataList == null)
                {
                    throw new ArgumentNullException("i_stampDataList");
                }

                XmlDocument xmlStampExport = new XmlDocument();
                xmlStampExport.LoadXml(STAMP_XML_HEADER);
                XmlNode exportRootNode = xmlStampExport.SelectSingleNode("elroVoStamp");

                // バージョンを書き込む
                XmlNode majorVersionNode = xmlStampExport.CreateNode(XmlNodeType.Element, EXPORT_SETTING_FILE_MAJOR_VERSION_TAG, null);
                majorVersionNode.InnerText = EXPORT_SETTING_FILE_STAMP_MAJOR_VERSION.ToString(CultureInfo.InvariantCulture);
                exportRootNode.AppendChild(majorVersionNode);

                XmlNode minorVersionNode = xmlStampExport.CreateNode(XmlNodeType.Element, EXPORT_SETTING_FILE_MINOR_VERSION_TAG, null);
                minorVersionNode.InnerText = EXPORT_SETTING_FILE_STAMP_MINOR_VERSION.ToString(CultureInfo.InvariantCulture);
                exportRootNode.AppendChild(minorVersionNode);

                foreach (CDtStampData stampData in i_stampDataList)
                {
                    //スタンプのノードを作成
                    XmlNode stampNode = xmlStampExport.CreateNode(XmlNodeType.Element, StampXmlExtensions.RootTags.Stamp.ToString(), null);

                    //スタンプIDの設定
                    XmlAttribute stampIDAttribute = xmlStampExport.CreateAttribute(StampXmlExtensions.StampAttributes.StampId.ToString());

                    // A registered or modified stamp not yet exported gets a new GUID. The GUID is
                    // written back into the caller's object and IsSettingExported is set, so
                    // InsertExportMarkInTemporaryFile can later store the same id. Other stamps
                    // keep their id.
                    if (((stampData.IsRegistered && !stampData.IsSettingExported) || (stampData.IsModified && !stampData.IsSettingExported)))
                    {
                        stampIDAttribute.Value = System.Guid.NewGuid().ToString();
                        stampData.StampID = stampIDAttribute.Value;
                        stampData.IsSettingExported = true;
                    }
                    else
                    {
                        stampIDAttribute.Value = stampData.StampID;
                    }

                    stampNode.Attributes.Append(stampIDAttribute);

                    //スタンプ種別の設定
                    XmlAttribute stampsAttribute = xmlStampExport.CreateAttribute(StampXmlExtensions.StampAttributes.Stamps.ToString());
                    stampsAttribute.Value = stampData.Stamp.ToString();
                    stampNode.Attributes.Append(stampsAttribute);

                    //表示の有無の設定
                    XmlAttribute isVisibleAttebute = xmlStampExport.CreateAttribute(StampXmlExtensions.StampAttributes.IsVisible.ToString());
                    isVisibleAttebute.Value = stampData.IsVisible.ToString();
                    stampNode.Attributes.Append(isVisibleAttebute);

                    //エクスポート情報書き込み対象編集状態ノードの取得
                    bool isRegistered = stampData.IsRegistered;
                    bool isModified = stampData.IsModified;
                    bool isMoved = stampData.IsMoved;
                    
                    try
                    {
                        // The edit flags are cleared while the node is built, so the export file
                        // carries no edit markers. The finally block restores them even if
                        // makeStampNode throws.
                        stampData.IsRegistered = false;
                        stampData.IsModified = false;
                        stampData.IsMoved = false;

                        CDtStampControl.makeStampNode(stampNode, stampData);
                        exportRootNode.AppendChild(stampNode);
                    }
                    finally
                    {
                        if (stampData != null)
                        {
                            stampData.IsRegistered = isRegistered;
                            stampData.IsModified = isModified;
                            stampData.IsMoved = isMoved;
                        }
                    }
                }

                //ファイルの保存
                xmlStampExport.PreserveWhitespace = true;
                CIwFile.Save(xmlStampExport, i_savePath);
            }

            /// <summary>
            /// エクスポートとしてマークした情報を記録する
            /// </summary>
            /// <param name="i_stampDataList">CDtStampDataのコレクション</param>
            /// <param name="i_temporaryFilePath">テンポラリのスタンプファイルパス</param>
            public static void InsertExportMarkInTemporaryFile(IList<CDtStampData> i_stampDataList, string i_temporaryFilePath)
            {
                // Replaces each temporary User stamp that matches a listed stamp by Name with a
                // node built from that list entry plus an Exported marker, then saves the
                // temporary file.
                if (i_stampDataList == null)
                {
                    throw new ArgumentNullException("i_stampDataList");
                }

                if (string.IsNullOrEmpty(i_temporaryFilePath))
                {
                    if (i_temporaryFilePath == null)
                    {
                        throw new ArgumentNullException("i_temporaryFilePath");
                    }
                    else
                    {
                        throw new ArgumentException("path string empty.", "i_temporaryFilePath");
                    }
                }

                XmlDocument temporaryDoc = new XmlDocument();
                temporaryDoc.PreserveWhitespace = true;
                CIwFile.Load(ref temporaryDoc, i_temporaryFilePath, false);
                XmlNode temporaryDocumentNode = temporaryDoc.SelectSingleNode("elroVoStamp");

                XmlNodeList xmlList = temporaryDocumentNode.SelectNodes("Stamp");
                Dictionary<CDtStampData, XmlNode> retCheckList = new Dictionary<CDtStampData, XmlNode>();
                
                foreach (XmlNode node in xmlList)
                {
                    XmlNode stampNameNode = node.SelectSingleNode(StampXmlExtensions.StampTags.Name.ToString());
                    if (stampNameNode != null)
                    {
                        XmlNode stampTypeNode = node.Attributes.GetNamedItem(StampXmlExtensions.StampAttributes.Stamps.ToString());

                        if (stampTypeNode != null && (Stamps)Enum.Parse(typeof(Stamps), stampTypeNode.Value) == Stamps.User)
                        {
                            // Matching compares the Name text ordinally and takes the first list
                            // entry with that name.
                            CDtStampData matchStampData = i_stampDataList.FirstOrDefault(p => stampNameNode.InnerText.Equals(p.Name));

                            //選択中の処理対象スタンプ情報が選択分のスタンプ情報の中に存在するかチェック
                            if (matchStampData != null)
                            {
                                XmlNode stampRemovedStatus = node.SelectSingleNode(StampEdits.Removed.ToString());
                                bool stampRemove = false;
                                bool removeResult;
                                // Stamps whose Removed marker parses as true are not marked; a
                                // marker whose text does not parse counts as not removed.
                                if (stampRemovedStatus != null && bool.TryParse(stampRemovedStatus.InnerText, out removeResult))
                                {
                                    stampRemove = removeResult;
                                }

                                // 削除されていないものがあったら
                                if (!stampRemove)
                                {
                                    // エクスポート対象リストにスタンプ情報を登録
                                    retCheckList.Add(matchStampData, node);
                                }
                            }
                        }
                    }
                }

                //登録処理
                foreach (CDtStampData tmpData in retCheckList.Keys)
                {
                    // The rebuilt node takes its id, type and visibility from the list entry, so a
                    // new id assigned during export replaces the old one in the temporary file.
                    XmlNode xmlStamp = temporaryDoc.CreateNode(XmlNodeType.Element, StampXmlExtensions.RootTags.Stamp.ToString(), null);

                    //スタンプID
                    XmlAttribute attributeStampId = temporaryDoc.CreateAttribute(StampXmlExtensions.StampAttributes.StampId.ToString());
                    attributeStampId.Value = tmpData.StampID;
                    xmlStamp.Attributes.Append(attributeStampId);

                    //スタンプ種別
                    XmlAttribute attributeStamps = temporaryDoc.CreateAttribute(StampXmlExtensions.StampAttributes.Stamps.ToString());
                    attributeStamps.Value = tmpData.Stamp.ToString();
                    xmlStamp.Attributes.Append(attributeStamps);

                    //表示の有無
                    XmlAttribute attributeVisible = temporaryDoc.CreateAttribute(StampXmlExtensions.StampAttributes.IsVisible.ToString());
                    attributeVisible.Value = tmpData.IsVisible.ToString();
                    xmlStamp.Attributes.Append(attributeVisible);

                    CDtStampControl.makeStampNode(xmlStamp, tmpData);

                    XmlNode editNode = temporaryDoc.CreateNode(XmlNodeType.Element, StampEdits.Exported.ToString(), null);

                    //新規なのでtrue書き込み
                    editNode.InnerText = Boolean.TrueString;

                    // For a modified stamp, the Exported element also stores the old StampId;
                    // mergeModifyStampData reads it as the base id to find the stamp in the user
                    // file.
                    if (tmpData.IsModified)
                    {
                        XmlNode oldStampId = retCheckList[tmpData].Attributes.GetNamedItem(StampXmlExtensions.StampAttributes.StampId.ToString());
                        if (oldStampId != null)
                        {
                            XmlAttribute exportedAttStampId = temporaryDoc.CreateAttribute(StampXmlExtensions.StampAttributes.StampId.ToString());
                            exportedAttStampId.Value = oldStampId.InnerText;
                            editNode.Attributes.Append(exportedAttStampId);
                        }
                    }

                    // The Exported marker reads 'True', so mergeMoveAndRegistStampData keeps this
                    // id for a registered stamp instead of assigning a new GUID. The old element
                    // is then removed, and the new one is appended at the end of the root.
                    xmlStamp.AppendChild(editNode);

                    // 編集用記録情報から削除
                    temporaryDocumentNode.RemoveChild(retCheckList[tmpData]);

                    // スタンプ登録情報に登録
                    temporaryDocumentNode.AppendChild(xmlStamp);
                }

                //テンポラリファイルに保存する
                CIwFile.Save(temporaryDoc, i_temporaryFilePath);
            }
        }

        #endregion
    }
}
