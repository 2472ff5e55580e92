/*
 * Keeps an in-memory, observable list of log entries of one of three record kinds and stores it as
 * an XML file at FilePath, choosing the reader, writer and pruning routine by comparing T at run
 * time. ReadListData parses the file on the calling thread, then refills the shared collection and
 * drops entries older than KeepDays on the dispatcher's thread. AddLogObject and AddLogObjects
 * load lazily when the list is empty, prune, append and count unsaved entries. SaveListData
 * rewrites the whole file from the collection, and the add methods force it once more than 100
 * entries are pending. When a load failure wraps an XmlException, the file is rewritten as an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor {
	/// <summary>
	/// Only CDtLogObjectNewDoc, CDtLogObjectImport and CDtLogObjectAutoExecution are handled; for
	/// any other T, ReadListData leaves the collection empty, SaveListData writes nothing but still
	/// resets the unsaved count, and no pruning runs.
	/// </summary>
	public class CDtLogHandler<T> {
		/// <summary>
		/// The collection is created once in the constructor and every reload or prune clears and
		/// refills that same instance, so anything bound to it keeps seeing updates.
		/// </summary>
		public ObservableCollection<T> LogItems {
			get { return m_logItems; }
		}

		/// <summary>
		/// Every reader and writer in this class loads or overwrites this whole file, so it must be
		/// set before ReadListData, SaveListData or any add call.
		/// </summary>
		public String FilePath {
			get { return m_filePath; }
			set { m_filePath = value; }
		}

		/// <summary>
		/// Retention in calendar days, used by every prune. It defaults to 0; UpdateList does
		/// nothing while it is not positive, but the prunes run by loading and adding still apply
		/// it, keeping only entries dated today or later.
		/// </summary>
		public Int32 KeepDays {
			get { return m_keepDays; }
			set { m_keepDays = value; }
		}

		/// <summary>
		/// Optional callback, invoked just before a damaged log file is rewritten as an empty list.
		/// </summary>
		internal ShowRetrieveMessageDeleagte showRetrieveMessage;
		private ObservableCollection<T> m_logItems;
		/// <summary>
		/// Pending-entry threshold: the add methods force a save once the unsaved count goes above
		/// this value.
		/// </summary>
		private Int32 m_dataWriteLimitCount = 100;
		/// <summary>
		/// Number of entries added since the last save that completed without an exception;
		/// SaveListData without force writes only when this is above zero.
		/// </summary>
		private Int32 m_unwriteDataCount;
		private String m_filePath;
		private Int32 m_keepDays;
		/// <summary>
		/// Serializer for the whole collection type, used only by retrieveLogFile to write the
		/// emptied list back to the file.
		/// </summary>
		private CDtXMLAccessor m_xmlAccessor;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
		public CDtLogHandler() {
			try {
				// 開始ログ
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

				// ローカル変数の初期化
				this.m_logItems = new ObservableCollection<T>();
				// Built for ObservableCollection<T> so that m_logItems itself can be serialized
				// when the file has to be rebuilt.
				this.m_xmlAccessor = new CDtXMLAccessor( typeof( ObservableCollection<T> ) );
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
			}
		}

        // DMSHistoryView用
		#region private method
		/// <summary>
		/// CDtLogObjectNewDocのファイル読み込み
		/// </summary>
		/// <returns>CDtLogObjectNewDocのコレクション</returns>
		private ObservableCollection<CDtLogObjectNewDoc> readNewDoc() {
			try {
				// 開始ログ
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

                // XMLを読み込む
                XmlDocument doc = new XmlDocument();
                // The helper fills the document passed by reference; everything below works on
                // that parsed tree.
                CDtXmlFileAccess.Load( ref doc, m_filePath );
				// GetElementsByTagName matches record elements at any depth under the root, in
				// document order, so the root element's own name is never checked.
				XmlNodeList nodes = doc.DocumentElement.GetElementsByTagName( "CDtLogObjectNewDoc" );

				ObservableCollection<CDtLogObjectNewDoc> list = new ObservableCollection<CDtLogObjectNewDoc>();
				foreach( XmlNode node in nodes ) {
					// A record element with no children, such as a self-closing one, yields no
					// entry at all.
					if( node.HasChildNodes ) {
						//　CDtLogObjectNewDocに値をセット
						CDtLogObjectNewDoc log = new CDtLogObjectNewDoc();
						// Child names are compared case-sensitively; whitespace text nodes and
						// unknown elements match no branch and are ignored, and if a name repeats,
						// the last occurrence wins.
						foreach( XmlNode childNode in node.ChildNodes ) {
							if( childNode.Name.Equals( "Status" ) ) {
								// Only the exact texts New, Update and Import are recognised;
								// anything else, including None or a differently cased word,
								// becomes LogStatusType.None.
								if( childNode.InnerText == "New" ) {
									log.Status = LogStatusType.New;
								}
								else if( childNode.InnerText == "Update" ) {
									log.Status = LogStatusType.Update;
								}
								else if( childNode.InnerText == "Import" ) {
									log.Status = LogStatusType.Import;
								}
								else {
									log.Status = LogStatusType.None;
								}
							}
							else if( childNode.Name.Equals( "DocumentName" ) ) {
								log.DocumentName = childNode.InnerText;
							}
							else if( childNode.Name.Equals( "Location" ) ) {
								log.Location = childNode.InnerText;
							}
							else if( childNode.Name.Equals( "UpdateTime" ) ) {
								// Stored times are written in UTC by XmlConvert. Parsing turns the
								// trailing Z back into local time, the kind the entries were added
								// with, so the round trip does not shift by the local offset.
								log.UpdateTime = DateTime.Parse( childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture,
 									System.Globalization.DateTimeStyles.None );
							}
							else if( childNode.Name.Equals( "Updater" ) ) {
								log.Updater = childNode.InnerText;
							}
							else if( childNode.Name.Equals( "FilePath" ) ) {
								log.FilePath = childNode.InnerText;
							}
							else if( childNode.Name.Equals( "NotificationTime" ) ) {
								// Read with the same UTC-to-local conversion as UpdateTime; this
								// value is what the retention check later compares against today.
								log.NotificationTime = DateTime.Parse( childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture,
 									System.Globalization.DateTimeStyles.None );
							}
						}
						// A record is added even when some child elements are missing; those
						// properties keep whatever the CDtLogObjectNewDoc constructor gave them.
						list.Add( log );
					}
				}

				// 取得したリストを戻り値にセット
				return list;
			}
			catch ( Exception ex ) {
				// Any failure, including a malformed file or an unparsable date, is logged and
				// rethrown wrapped with code 200 and the original as inner exception; ReadListData
				// searches that inner chain for an XmlException.
				CDtDefines.Logger.LogErrorException( ex );
				throw new CDtBaseXmlLoadException("XMLReadException", ex, 200);	// FD251
			}
			finally {
				// 終了ログ
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
			}
		}
		#endregion


        // DMSHistoryView用
		#region private method
		/// <summary>
        /// CDtLogObjectImportのファイル読み込み
		/// </summary>
		/// <returns>CDtLogObjectImportのコレクション</returns>
        private ObservableCollection<CDtLogObjectImport> readImport()
        {
			try {
				// 開始ログ
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

                //XMLを読み込む
                XmlDocument doc = new XmlDocument();
                // Same load path as readNewDoc; the file is expected to contain CDtLogObjectImport
                // records.
                CDtXmlFileAccess.Load(ref doc, m_filePath);
                XmlElement root = doc.DocumentElement;
                // 変数宣言
                ObservableCollection<CDtLogObjectImport> retList = new ObservableCollection<CDtLogObjectImport>();

                //CDtLogObjectImportを全て取得
                XmlNodeList itemList = root.GetElementsByTagName("CDtLogObjectImport");
                // Records without children are skipped, and child elements are matched by exact,
                // case-sensitive name as in readNewDoc.
                foreach (XmlNode item in itemList) {
                    if (item.HasChildNodes) {
                        //　CDtLogObjectImportに値をセット
                        CDtLogObjectImport log = new CDtLogObjectImport();
                        foreach (XmlNode child in item.ChildNodes) {
                            if (child.Name.Equals("Status")) {
								if (child.InnerText == "New") {
									log.Status = LogStatusType.New;
								}
								else if (child.InnerText == "Update") {
									log.Status = LogStatusType.Update;
								}
								else if (child.InnerText == "Import") {
									log.Status = LogStatusType.Import;
								}
								else {
									log.Status = LogStatusType.None;
								}
                            }
                            else if (child.Name.Equals("DocumentID")) {
                                log.DocumentID = child.InnerText;
                            }
                            else if (child.Name.Equals("DocumentName")) {
                                log.DocumentName = child.InnerText;
                            }
                            else if (child.Name.Equals("Location")) {
                                log.Location = child.InnerText;
                            }
                            else if (child.Name.Equals("FilePath")) {
                                log.FilePath = child.InnerText;
                            }
                            else if (child.Name.Equals("MetaDataPath")) {
                                log.MetaDataPath = child.InnerText;
                            }
                            else if (child.Name.Equals("NotificationTime")) {
                                // Converted from the stored UTC text back to local time, as for
                                // the other time fields.
                                log.NotificationTime = DateTime.Parse(child.InnerText,
                                                       System.Globalization.CultureInfo.InvariantCulture,
                                                       System.Globalization.DateTimeStyles.None);
                            }
                            else if (child.Name.Equals("Comment")) {
                                log.Comment = child.InnerText;
                            }
                            else {
                                // 何もしない
                            }
                        }
						if( log.Comment == null ) {
							log.Comment = String.Empty;	// コメントがない場合はnullではなく空文字にする
						}
                        // 取得したリストを戻り値にセット
                        retList.Add(log);
                    }
                }
                //取得したリストを戻り値に入れて、リターン
                return retList;
            }
            catch ( Exception ex ) {
                // Wrapped with code 200 and the original kept as inner exception, which
                // ReadListData needs to recognise a damaged file.
                CDtDefines.Logger.LogErrorException( ex );
                throw new CDtBaseXmlLoadException("XMLWriteException", ex, 200);	// FD251
            }
            finally {
                //終了ログ
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
            }
        }
		#endregion

        /// <summary>
        /// CDtLogObjectAutoExecutionのファイル読み込み
        /// </summary>
        /// <returns>CDtLogObjectAutoExecutionのコレクション</returns>
        private ObservableCollection<CDtLogObjectAutoExecution> readAutoExecutionLog()
        {
            try
            {
                // 開始ログ
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

                // XMLを読み込む
                XmlDocument doc = new XmlDocument();
                // Same load path as the other readers, here expecting CDtLogObjectAutoExecution
                // records.
                CDtXmlFileAccess.Load(ref doc, m_filePath);
                XmlElement root = doc.DocumentElement;

                // CDtLogObjectAutoExecutionを全て取得
                XmlNodeList itemList = root.GetElementsByTagName("CDtLogObjectAutoExecution");

                // 返却用のリスト
                ObservableCollection<CDtLogObjectAutoExecution> retList = new ObservableCollection<CDtLogObjectAutoExecution>();
                foreach (XmlNode item in itemList)
                {
                    // Empty record elements are skipped; children are matched by exact name.
                    if (item.HasChildNodes)
                    {
                        // CDtLogObjectAutoExecutionに値をセット
                        CDtLogObjectAutoExecution log = new CDtLogObjectAutoExecution();

                        // 各内容を取得してセット
                        foreach (XmlNode child in item.ChildNodes)
                        {
                            if (child.Name.Equals("FileName"))
                            {
                                log.FileName = child.InnerText;
                            }
                            else if (child.Name.Equals("FolderPath"))
                            {
                                log.FolderPath = child.InnerText;
                            }
                            else if (child.Name.Equals("AutoExecutionType"))
                            {
                                // Stored as plain text with no mapping, unlike the Status field of
                                // the other record kinds.
                                log.AutoExecutionType = child.InnerText;
                            }
                            else if (child.Name.Equals("ExecutionDetail"))
                            {
                                // The detail and execution time are written into the nested
                                // ExecutionResult of the new entry rather than onto the entry
                                // itself.
                                log.ExecutionResult.Detail = child.InnerText;
                            }
                            else if (child.Name.Equals("ExecutionTime"))
                            {
                                // ExecutionTime is the value that deleteOldAutoExecutionLog uses
                                // for retention, so a record whose time cannot be parsed makes the
                                // whole read fail.
                                log.ExecutionResult.ExecutionTime = DateTime.Parse(child.InnerText,
                                                                    System.Globalization.CultureInfo.InvariantCulture,
                                                                    System.Globalization.DateTimeStyles.None);
                            }
                            else if (child.Name.Equals("NotificationTime"))
                            {
                                log.NotificationTime = DateTime.Parse(child.InnerText,
                                                                    System.Globalization.CultureInfo.InvariantCulture,
                                                                    System.Globalization.DateTimeStyles.None);
                            }
                            else {
                                // 何もしない
                            }
                        }

                        // 取得したログをリストに追加
                        retList.Add(log);
                    }
                }

                // 返却用のリストを返却
                return retList;
            }
            catch (Exception ex)
            {
                // Logged and rethrown wrapped with code 200, the same shape the other readers
                // produce.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("XMLWriteException", ex, 200);	// FD251
            }
            finally
            {
                // 終了ログ
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
            }
        }


        // DMSHistoryView用
		#region private method
		/// <summary>
        /// CDtLogObjectNewDocのファイル書き込み
		/// <param name="objtmp">CDtLogObjectNewDocのコレクション</param>
		/// </summary>
		private void saveLogNewDoc(ObservableCollection<CDtLogObjectNewDoc> objtmp) {
			try {
				// 開始ログ
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

                //XmlDocumentを作成
                XmlDocument doc = new XmlDocument();
                // A fresh document is built on every save, so the file always holds exactly the
                // entries in the collection passed in.
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(dec);
                //ドキュメントタグ作成
                XmlElement itemDocument = doc.CreateElement("ArrayOfCDtLogObjectNewDoc");
                doc.AppendChild(itemDocument);

                //ドキュメントタグ以下にノードを作成する
                foreach (CDtLogObjectNewDoc log in objtmp) {
                    //行タグ作成
                    XmlElement itemRecord = doc.CreateElement("CDtLogObjectNewDoc");
                    // One record element per entry in collection order; readers match children by
                    // name, so the order of these child elements does not matter to them.
                    itemDocument.AppendChild(itemRecord);
                    //列タグ作成
                    XmlElement itemSelectID = doc.CreateElement("Status");
					// The enum is written by name, for example LogStatusType.Update becomes
					// Update, which is one of the exact texts readNewDoc maps back.
					itemSelectID.InnerText = Convert.ToString( log.Status, System.Globalization.CultureInfo.InvariantCulture );
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("DocumentName");
                    itemSelectID.InnerText = Convert.ToString(log.DocumentName, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("Location");
                    itemSelectID.InnerText = Convert.ToString(log.Location, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("UpdateTime");
					// The "Utc" mode writes the value with a trailing Z, which the read side turns
					// back into local time.
					itemSelectID.InnerText = XmlConvert.ToString( log.UpdateTime, XmlDateTimeSerializationMode.Utc );
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("Updater");
                    itemSelectID.InnerText = Convert.ToString(log.Updater, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("FilePath");
                    itemSelectID.InnerText = Convert.ToString(log.FilePath, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("NotificationTime");
					// Written in the same UTC form as UpdateTime so readNewDoc restores local time
					// on reload.
					itemSelectID.InnerText = XmlConvert.ToString( log.NotificationTime, XmlDateTimeSerializationMode.Utc );
                    itemRecord.AppendChild(itemSelectID);
                }

				// The whole file is overwritten with the rebuilt document; a list of three entries
				// gives a root with three record elements.
				CDtXMLDocAccessor xmlAccessor = new CDtXMLDocAccessor();
                xmlAccessor.XMLSave( m_filePath, doc );
				return;
			}
			catch ( Exception ex ) {
                // Any failure while building or writing is logged and rethrown wrapped;
                // SaveListData catches it so callers do not see it.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException( "XMLWriteException", ex, 200 );
			}
			finally {
				// 終了ログ
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
			}
		}
		#endregion

        // DMSHistoryView用
		#region private method
		/// <summary>
        /// CDtLogObjectImportのファイル書き込み
		/// <param name="objtmp">CDtLogObjectImportのコレクション</param>
		/// </summary>
        private void saveImport(ObservableCollection<CDtLogObjectImport> objtmp)
        {
			try {
				// 開始ログ
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

                //XmlDocumentを作成
                XmlDocument doc = new XmlDocument();
                // As in saveLogNewDoc, the document is rebuilt from scratch so the file mirrors
                // the collection exactly.
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(dec);
                //ドキュメントタグ作成
                XmlElement itemDocument = doc.CreateElement("ArrayOfCDtLogObjectImport");
                doc.AppendChild(itemDocument);

                //ドキュメントタグ以下にノードを作成する
                foreach (CDtLogObjectImport log in objtmp) {
                    //行タグ作成
                    XmlElement itemRecord = doc.CreateElement("CDtLogObjectImport");
                    itemDocument.AppendChild(itemRecord);
                    //列タグ作成
                    XmlElement itemSelectID = doc.CreateElement("Status");
					// Written by enum name so that readImport maps New, Update and Import back to
					// the same values.
					itemSelectID.InnerText = Convert.ToString( log.Status, System.Globalization.CultureInfo.InvariantCulture );
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("DocumentID");
                    itemSelectID.InnerText = Convert.ToString(log.DocumentID, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("DocumentName");
                    itemSelectID.InnerText = Convert.ToString(log.DocumentName, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("Location");
                    itemSelectID.InnerText = Convert.ToString(log.Location, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("FilePath");
                    itemSelectID.InnerText = Convert.ToString(log.FilePath, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("MetaDataPath");
                    itemSelectID.InnerText = Convert.ToString(log.MetaDataPath, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("NotificationTime");
					// UTC form with trailing Z, restored to local time by readImport.
					itemSelectID.InnerText = XmlConvert.ToString( log.NotificationTime, XmlDateTimeSerializationMode.Utc );
                    itemRecord.AppendChild(itemSelectID);

                    // Comment is written for every entry; readImport turns a missing Comment
                    // element into an empty string.
                    itemSelectID = doc.CreateElement("Comment");
                    itemSelectID.InnerText = Convert.ToString(log.Comment, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);
                }

				// Overwrites the whole file with the rebuilt document.
				CDtXMLDocAccessor xmlAccessor = new CDtXMLDocAccessor();
				xmlAccessor.XMLSave( m_filePath, doc );
				return;
			}
			catch ( Exception ex ) {
                // Logged and rethrown wrapped; SaveListData absorbs it.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException( "XMLWriteException", ex, 200 );
			}
			finally {
				// 終了ログ
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
			}
		}
		#endregion

        /// <summary>
        /// CDtLogObjectAutoExecutionのファイル書き込み
        /// </summary>
        /// <param name="objtmp">CDtLogObjectAutoExecutionのコレクション</param>
        private void saveAutoExecutionLog(ObservableCollection<CDtLogObjectAutoExecution> objtmp)
        {
            try
            {
                // 開始ログ
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

                // XmlDocumentを作成
                XmlDocument doc = new XmlDocument();
                // Rebuilt from scratch on every save, like the other writers.
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(dec);

                // ドキュメントタグ作成
                XmlElement itemDocument = doc.CreateElement("ArrayOfCDtLogObjectAutoExecution");
                doc.AppendChild(itemDocument);

                // ドキュメントタグ以下にノードを作成する
                foreach (CDtLogObjectAutoExecution log in objtmp)
                {
                    // 行タグ作成
                    XmlElement itemRecord = doc.CreateElement("CDtLogObjectAutoExecution");
                    itemDocument.AppendChild(itemRecord);

                    // 列タグ作成
                    XmlElement itemSelectID = doc.CreateElement("FileName");
                    itemSelectID.InnerText = Convert.ToString(log.FileName, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("FolderPath");
                    itemSelectID.InnerText = Convert.ToString(log.FolderPath, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("AutoExecutionType");
                    // Assigned directly rather than through Convert.ToString, matching how
                    // readAutoExecutionLog reads it back as plain text.
                    itemSelectID.InnerText = log.AutoExecutionType;
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("ExecutionDetail");
                    itemSelectID.InnerText = Convert.ToString(log.ExecutionResult.Detail, System.Globalization.CultureInfo.InvariantCulture);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("ExecutionTime");
                    // Stored in UTC form; after reload this is the time deleteOldAutoExecutionLog
                    // measures retention from.
                    itemSelectID.InnerText = XmlConvert.ToString(log.ExecutionResult.ExecutionTime, XmlDateTimeSerializationMode.Utc);
                    itemRecord.AppendChild(itemSelectID);

                    itemSelectID = doc.CreateElement("NotificationTime");
                    itemSelectID.InnerText = XmlConvert.ToString(log.NotificationTime, XmlDateTimeSerializationMode.Utc);
                    itemRecord.AppendChild(itemSelectID);
                }

                // 保存
                CDtXMLDocAccessor xmlAccessor = new CDtXMLDocAccessor();
                // Overwrites the whole file with the rebuilt document.
                xmlAccessor.XMLSave(m_filePath, doc);
                return;
            }
            catch (Exception ex)
            {
                // Logged and rethrown wrapped; SaveListData absorbs it.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("XMLWriteException", ex, 200);
            }
            finally
            {
                // 終了ログ
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
            }
        }


        #region public method
        /// <summary>
        /// DocumentMonitorから呼び出し
        /// </summary>
        public void ReadListData()
        {
            try
            {
                // 開始ログ
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

                //ファイル読み込んで、LogItems（データが格納されているListみたいなもの）に入れる
                ObservableCollection<T> readLogItems = new ObservableCollection<T>();
				// When T equals the record type, ObservableCollection<T> and the reader's
				// collection are the same type, so the as-cast yields the read list rather than
				// null.
				if (typeof(T) == typeof(CDtLogObjectNewDoc))
                {
                    //ファイルから読み込んだデータを、ObservableCollectionにして、それを直接LogItemsにセット
                    readLogItems = readNewDoc() as ObservableCollection<T>;
                }
                else if (typeof(T) == typeof(CDtLogObjectImport))
                {
                    //ファイルから読み込んだデータを、ObservableCollectionにして、それを直接LogItemsにセット
                    readLogItems = readImport() as ObservableCollection<T>;
                }
                else if (typeof(T) == typeof(CDtLogObjectAutoExecution))
                {
                    // 自動実行ログを読み込む
                    readLogItems = readAutoExecutionLog() as ObservableCollection<T>;
                }

                // UIスレッドで実行するためにDispatcherを作る
                Dispatcher dis = DocumentMonitorMain.s_dispatcher;
                // Changes to the shared collection are made on the dispatcher's thread: directly
                // when already on it, otherwise through Invoke, which blocks until the refill is
                // done.
                if (dis.CheckAccess())
                {
                    // Clears and refills the existing instance instead of replacing it, so bound
                    // views stay attached.
                    m_logItems.Clear();
                    foreach (T log in readLogItems)
                    {
                        m_logItems.Add(log);
                    }

                    // Entries past KeepDays are dropped right after loading; the unsaved count is
                    // not changed, so the pruned list reaches the file only on a forced save or
                    // when other entries are pending.
                    if (typeof(T) == typeof(CDtLogObjectNewDoc))
                    {
                        // 読み込んだデータからキープ期間を超えているログは除外される
                        deleteOldNewDocLog();
                    }
                    else if (typeof(T) == typeof(CDtLogObjectImport))
                    {
                        // 読み込んだデータからキープ期間を超えているログは除外される
                        deleteOldImportLog();
                    }
                    else if (typeof(T) == typeof(CDtLogObjectAutoExecution))
                    {
                        // 読み込んだデータからキープ期間を超えているログは除外される
                        deleteOldAutoExecutionLog();
                    }
                }
                else
                {
                    // UIスレッドで実行するのが必要があるのなら、UIスレッドで実行する
                    System.Action ac = delegate()
                    {
                        // Same refill and prune as the direct branch, run on the dispatcher's
                        // thread.
                        m_logItems.Clear();

                        foreach (T log in readLogItems)
                        {
                            m_logItems.Add(log);
                        }

                        if (typeof(T) == typeof(CDtLogObjectNewDoc))
                        {
                            // 読み込んだデータからキープ期間を超えているログは除外される
                            deleteOldNewDocLog();
                        }
                        else if (typeof(T) == typeof(CDtLogObjectImport))
                        {
                            // 読み込んだデータからキープ期間を超えているログは除外される
                            deleteOldImportLog();
                        }
                        else if (typeof(T) == typeof(CDtLogObjectAutoExecution))
                        {
                            // 読み込んだデータからキープ期間を超えているログは除外される
                            deleteOldAutoExecutionLog();
                        }
                    };
                    // The file was already parsed on the calling thread; only the collection
                    // update is marshalled here.
                    dis.Invoke(ac);
                }

                //処理なし
                return;
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // The read failure is logged first, then its inner-exception chain is searched for
                // a malformed-XML cause.
                CDtDefines.Logger.LogErrorException(ex);
                //XmlExceptionの場合、ファイルが壊れている可能性があるので、空になったファイルをセット
                Exception ex2 = ex;
                // Walks the inner-exception chain; only an exact XmlException matches, not a
                // derived type.
                do {
                    if (ex2.GetType().Equals(typeof(XmlException))) {
                        CDtDefines.Logger.LogErrorException(ex2);
                        // Rewrites the file as an empty list, then stops searching after the first
                        // match.
                        retrieveLogFile();
                        break;
                    }
                    ex2 = ex2.InnerException;
                } while (ex2 != null);

                // The original exception is rethrown even after the file was rebuilt, so callers
                // such as the add methods and ClearLogs still take their failure path.
                throw;
            }
            finally
            {
                // 終了
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ログデータをファイルに保存する
        /// </summary>
		/// <param name="isForce">true...未保存データ保持件数を無視して保存する</param>
        public void SaveListData(bool isForce)
        {
            try
            {
                // 開始ログ
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

                //LogItemのデータを保存
                if (isForce || m_unwriteDataCount > 0) {
					// Runs when forced, or when unsaved entries are pending; with isForce false
					// and a count of 0 nothing is written.
					if (typeof(T) == typeof(CDtLogObjectNewDoc)) {
						// The cast succeeds because T is exactly this record type, so the live
						// collection itself is passed to the writer.
						ObservableCollection<CDtLogObjectNewDoc> objectNewDocList = m_logItems as ObservableCollection<CDtLogObjectNewDoc>;
						saveLogNewDoc(objectNewDocList);
					}
					else if (typeof(T) == typeof(CDtLogObjectImport)) {
						ObservableCollection<CDtLogObjectImport> objectImportList = m_logItems as ObservableCollection<CDtLogObjectImport>;
						saveImport(objectImportList);
					}
                    else if (typeof(T) == typeof(CDtLogObjectAutoExecution))
                    {
                        ObservableCollection<CDtLogObjectAutoExecution> objectAutoExecutionList = m_logItems as ObservableCollection<CDtLogObjectAutoExecution>;
                        saveAutoExecutionLog(objectAutoExecutionList);
                    }
                    // Reached only when the writer returned without throwing; after a failed write
                    // the count stays so a later non-forced call tries again.
                    m_unwriteDataCount = 0;
				}

				// 処理なし
                return;
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // 例外履歴を変数に格納
                CDtDefines.Logger.LogErrorException(ex);
                // Write failures stop here after logging, so callers of SaveListData never see
                // them and the in-memory list is kept.
                return;
            }
            finally
            {
                // 終了ログ
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 設定からキープ日数を受け取って古いログを削除する。
        /// </summary>
        public void UpdateList() {
			try {
				// 開始ログ
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

				// リストを更新
				if( (m_logItems != null) && (m_keepDays > 0) ) {
					// The guard above limits this to KeepDays greater than zero and an existing
					// collection; each branch prunes and then forces a save.
					if (typeof(T) == typeof(CDtLogObjectNewDoc)) {
						updateNewDocLog();
					}
					if (typeof(T) == typeof(CDtLogObjectImport)) {
						updateImportLog();
					}
					if (typeof(T) == typeof(CDtLogObjectAutoExecution)) {
						updateAutoExecutionLog();
					}
				}
			}
			finally {
				// 終了ログ
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
			}
        }

		/// <summary>
		/// ログデータを追加する
		/// </summary>
		/// <param name="log">追加するログデータ</param>
		public void AddLogObject(T log) {
			try {
				// 開始ログ
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

				// ログデータを開く
				if (m_logItems.Count == 0) {
                    // Loads from the file only while the list is empty, so a file with no entries
                    // is read again on each add.
                    this.ReadListData();
				}

				// Prunes before appending, so the new entry itself is never removed by this call
				// even if its date is old.
				if (typeof(T) == typeof(CDtLogObjectNewDoc)) {
					// 古いログを削除
					deleteOldNewDocLog();
				}
				else if (typeof(T) == typeof(CDtLogObjectImport)) {
					// 古いログを削除
					deleteOldImportLog();
				}
				else if (typeof(T) == typeof(CDtLogObjectAutoExecution))
                {
                    // 古いログを削除
                    deleteOldAutoExecutionLog();
                }

				// メモリ上にログを追加
				m_logItems.Add( log );
				// Example: with 100 entries pending, the next add makes the count 101, which
				// exceeds the threshold of 100 and forces a save that resets the count to 0.
				m_unwriteDataCount = m_unwriteDataCount + 1;	// 未保存データ件数+1
				if (m_unwriteDataCount > m_dataWriteLimitCount) {
					this.SaveListData(true);	// ログファイル上書き保存
				}

				// 処理なし
                return;
			}
			catch ( CDtBaseXmlLoadException ex ) {
				// A failed load rethrown by ReadListData arrives here; the entry is removed if
				// present, and when the load failed before appending, the call ends without adding
				// it.
				CDtDefines.Logger.LogErrorException( ex );
				if( m_logItems.Contains( log ) ) {
					m_logItems.Remove( log );
				}
				return;
			}
            finally
            {
                // 終了ログ
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
            }
		}

		/// <summary>
		/// ログデータを追加する
		/// </summary>
		/// <param name="i_logItems">追加するログデータ</param>
		public void AddLogObjects(Collection<T> i_logItems) {
			try {
				// 開始ログ
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

				// ログデータを開く
				if( m_logItems.Count == 0 ) {
                    // Same lazy load as AddLogObject.
                    this.ReadListData();
				}

				// UIスレッドで実行するためにDispatcherを作る
				Dispatcher dis = DocumentMonitorMain.s_dispatcher;
				// Unlike AddLogObject, the prune and the appends run on the dispatcher's thread,
				// directly or through a blocking Invoke.
				if( dis.CheckAccess() ) {
					if (typeof(T) == typeof(CDtLogObjectNewDoc)) {
						// 古いログを削除
						deleteOldNewDocLog();
					}
					else if (typeof(T) == typeof(CDtLogObjectImport)) {
						// 古いログを削除
						deleteOldImportLog();
					}
					else if (typeof(T) == typeof(CDtLogObjectAutoExecution))
					{
						// 古いログを削除
						deleteOldAutoExecutionLog();
					}
					// Each appended entry adds one to the unsaved count; entries are appended in
					// the order the input collection yields them.
					foreach ( T log in i_logItems ) {
						m_logItems.Add( log );
						m_unwriteDataCount = m_unwriteDataCount + 1;	// 未保存データ件数+1
					}
				}
				else {
					// UIスレッドで実行するのが必要があるのなら、UIスレッドで実行する
					System.Action ac = delegate() {

						if (typeof(T) == typeof(CDtLogObjectNewDoc)) {
							// 古いログを削除
							deleteOldNewDocLog();
						}
						else if (typeof(T) == typeof(CDtLogObjectImport)) {
							// 古いログを削除
							deleteOldImportLog();
						}
						else if (typeof(T) == typeof(CDtLogObjectAutoExecution))
						{
							// 古いログを削除
							deleteOldAutoExecutionLog();
						}

						// メモリ上にログを追加
						foreach ( T log in i_logItems ) {
							m_logItems.Add( log );
							m_unwriteDataCount = m_unwriteDataCount + 1;	// 未保存データ件数+1
						}
					};
					// Blocks until the prune and appends are finished, so the threshold check
					// below sees the updated count.
					dis.Invoke( ac );
				}
				// Checked once after the whole batch; example: 95 pending plus a batch of 10 gives
				// 105, which exceeds 100 and forces one save.
				if( m_unwriteDataCount > m_dataWriteLimitCount ) {
					SaveListData( true );	// ログファイル上書き保存
				}

				// 処理なし
                return;
			}
			catch ( CDtBaseXmlLoadException ex ) {
				CDtDefines.Logger.LogErrorException( ex );
				// On failure every batch entry still found in the list is removed; the catch
				// itself runs on the calling thread.
				foreach ( T log in i_logItems ) {
					if( m_logItems.Contains( log ) ) {
						m_logItems.Remove( log );
					}
				}
				return;
			}
            finally
            {
                // 終了ログ
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
            }
		}

		/// <summary>
		/// ログをクリアする
		/// </summary>
		public void ClearLogs() {
			try {
				// 開始ログ
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

				// ログをクリア
				this.ReadListData();	// ログデータを開く
				// The load comes first so a damaged file is rebuilt by ReadListData; if that load
				// throws, the catch below logs and returns without reaching this clear and save.
				m_logItems.Clear();
				// Forced so that the empty list is written even though no entries are pending,
				// leaving a file with only the root element.
				SaveListData(true);

				// 処理なし
                return;
			}
			catch ( CDtBaseXmlLoadException ex ) {
				CDtDefines.Logger.LogErrorException( ex );
				return;
			}
			finally {
				// 終了ログ
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
			}
		}
		#endregion

		#region private method
		/// <summary>
		/// Prunes to KeepDays and forces a write so the file loses the expired entries too.
		/// </summary>
		private void updateNewDocLog() {
			try {
				// 開始ログ
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

				// キープ期間を超えているログを削除
				deleteOldNewDocLog();

				// 保持しているログをファイルに保存
				SaveListData(true);

				// 処理なし
				return;
			}
			catch ( CDtBaseXmlLoadException ex ) {
				// SaveListData already absorbs write failures; this catch logs anything else of
				// that type and returns.
				CDtDefines.Logger.LogErrorException( ex );
				return;
			}
			finally {
				// 終了ログ
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
			}
		}

		private void deleteOldNewDocLog() {
			// The entries are first copied to a separate list because the Where query below is
			// evaluated lazily; filtering m_logItems directly would enumerate it after the Clear
			// and keep nothing.
			ObservableCollection<CDtLogObjectNewDoc> objList = new ObservableCollection<CDtLogObjectNewDoc>();
			foreach (T wkObj in m_logItems) {
				CDtLogObjectNewDoc obj = wkObj as CDtLogObjectNewDoc;
				objList.Add(obj);
			}

			// キープ期間を超えているログを削除
			IEnumerable<CDtLogObjectNewDoc> query = objList.Where(r => (DateTime.Now.Date - r.NotificationTime.Date).Days <= this.m_keepDays);

			// 履歴を閉じる
			m_logItems.Clear();
			// オブジェクトの入れ替え
			ObservableCollection<CDtLogObjectNewDoc> Obj = this.m_logItems as ObservableCollection<CDtLogObjectNewDoc>;
			// Refills the same collection with the survivors in their original order. Example:
			// KeepDays 7 and today the 10th, an entry notified on the 3rd gives 7 days and stays,
			// one from the 2nd gives 8 and is dropped, and a future date gives a negative count
			// and stays.
			foreach (CDtLogObjectNewDoc log in query) {
				Obj.Add(log);
			}
		}

		/// <summary>
		/// Same prune-then-forced-save sequence as updateNewDocLog, for import entries.
		/// </summary>
		private void updateImportLog() {
			try {
				// 開始ログ
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

				// キープ期間を超えているログを削除
				deleteOldImportLog();

				// 保持しているログをファイルに保存
				SaveListData(true);

				// 処理なし
                return;
			}
			catch ( CDtBaseXmlLoadException ex ) {
				// Logged and absorbed like updateNewDocLog's catch.
				CDtDefines.Logger.LogErrorException( ex );
				return;
			}
			finally {
				// 終了ログ
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
			}
		}

		/// <summary>
		/// Copies to a separate list so the lazy filter below still has entries to read after
		/// m_logItems is cleared.
		/// </summary>
		private void deleteOldImportLog() {
			ObservableCollection<CDtLogObjectImport> objList = new ObservableCollection<CDtLogObjectImport>();
			foreach (T wkObj in m_logItems) {
				CDtLogObjectImport obj = wkObj as CDtLogObjectImport;
				objList.Add(obj);
			}
			// キープ期間を超えているログを削除
			IEnumerable<CDtLogObjectImport> query = objList.Where(r => (DateTime.Now.Date - r.NotificationTime.Date).Days <= this.m_keepDays);

			// 履歴を閉じる
			m_logItems.Clear();
			// オブジェクトの入れ替え
			ObservableCollection<CDtLogObjectImport> Obj = this.m_logItems as ObservableCollection<CDtLogObjectImport>;
			// Keeps entries whose NotificationTime date is at most KeepDays calendar days before
			// today, in their original order.
			foreach (CDtLogObjectImport log in query) {
				Obj.Add(log);
			}
		}

        /// <summary>
        /// Same prune-then-forced-save sequence, for automatic-execution entries.
        /// </summary>
        private void updateAutoExecutionLog()
        {
            try
            {
                // 開始ログ
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

                // キープ期間を超えているログを削除
                deleteOldAutoExecutionLog();

                // 保持しているログをファイルに保存
                SaveListData(true);

                // 処理なし
                return;
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Logged and absorbed like the other update methods.
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                // 終了ログ
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Retention here is measured from ExecutionResult.ExecutionTime, not from NotificationTime
        /// as for the other two kinds.
        /// </summary>
        private void deleteOldAutoExecutionLog()
        {
            // 自動実行ログを全て取得
            ObservableCollection<CDtLogObjectAutoExecution> objList = new ObservableCollection<CDtLogObjectAutoExecution>();
            // Copy taken before the Clear below, because the Where query is only run when the
            // refill loop enumerates it.
            foreach (T wkObj in m_logItems)
            {
                CDtLogObjectAutoExecution obj = wkObj as CDtLogObjectAutoExecution;
                objList.Add(obj);
            }

            // キープ期間を超えているログを削除
            IEnumerable<CDtLogObjectAutoExecution> query = objList.Where(r => (DateTime.Now.Date - r.ExecutionResult.ExecutionTime.Date).Days <= this.m_keepDays);

            // 履歴を閉じる
            m_logItems.Clear();

            // オブジェクトの入れ替え
            ObservableCollection<CDtLogObjectAutoExecution> Obj = this.m_logItems as ObservableCollection<CDtLogObjectAutoExecution>;
            // Survivors are added back to the same collection instance in their original order.
            foreach (CDtLogObjectAutoExecution log in query)
            {
                Obj.Add(log);
            }
        }

        /// <summary>
        /// Called when the log file holds malformed XML: it notifies through the optional callback,
        /// empties the in-memory list and writes that empty list over the file.
        /// </summary>
        private void retrieveLogFile() {
			try {
				// 開始ログ
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

				// Invoked first, before the list and file are changed.
				if( showRetrieveMessage != null ) {
					showRetrieveMessage();
				}
				// Emptied before serializing so the rewritten file holds no entries; later loads
				// then start from an empty list.
				m_logItems.Clear();
				// Uses the collection serializer from the constructor, not the hand-built XML the
				// writers produce.
				m_xmlAccessor.SaveSerialize( m_filePath, m_logItems );

				// 処理なし
                return;
			}
			catch( System.IO.IOException ex ) {
                // File-system and access failures while rewriting are logged and absorbed, so
                // ReadListData still goes on to rethrow its original exception.
                CDtDefines.Logger.LogErrorException(ex);
				return;
			}
			catch( UnauthorizedAccessException ex ) {
                CDtDefines.Logger.LogErrorException(ex);
				return;
			}
			finally {
				// 終了ログ
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
			}
		}
		#endregion
    }
}
