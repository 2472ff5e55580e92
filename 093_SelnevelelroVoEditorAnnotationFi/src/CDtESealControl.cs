using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Xml;
using System.Xml.XPath;

using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl.ESealXmlExtensions;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;


namespace Selnevel.elroVo.Editor.Annotation.FileControl {
	/// <summary>
	///E采ネータの印影ファイル（Eシールファイル）操作を行うAPI群実装クラス。 </summary>
	public class CDtESealControl : IDtESealControl {
		#region member

		/// <summary>
		/// e精算ツール固有項目単位文字列定義。
		/// </summary>
		private const string ESEAL_XML_HEADER = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
				"<!DOCTYPE iWDTESeal [<!ELEMENT ESeal ANY><!ATTLIST ESeal ESealId ID #REQUIRED>]>" +
				"<iWDTESeal xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"></iWDTESeal>";

		/// <summary>
		/// Eシールの印鑑数の最大値。
		/// </summary>
		private const int ESEAL_IMPRESSIONS_MAX = 1;

		/// <summary>
		/// Eシールノード属性「Uid」のタグ。
		/// </summary>
		private const string ESEAL_NODE_ATTRIBUTE_UID = "x:Uid";

		/// <summary>
		/// Eシールノード属性「PatternID」のタグ。
		/// </summary>
		private const string ESEAL_NODE_ATTRIBUTE_PATTERN_ID = "PatternID";

		/// <summary>
		/// 設定情報ファイルこのプロダクトのみのメジャーバージョンタグ。
		/// </summary>
		private const string EXPORT_SETTING_FILE_MAJOR_VERSION_TAG = "ExportFileMajorVersion";

		/// <summary>
		/// 設定情報ファイルこのプロダクトのマイナーバージョンタグ。
		/// </summary>
		private const string EXPORT_SETTING_FILE_MINOR_VERSION_TAG = "ExportFileMinorVersion";

		/// <summary>
		/// 設定情報Eシールファイルのメジャーバージョン。
		/// </summary>
		private const int EXPORT_SETTING_FILE_ESEAL_MAJOR_VERSION = 1;

		/// <summary>
		/// 設定情報Eシールファイルのマイナーバージョン。
		/// </summary>
		private const int EXPORT_SETTING_FILE_ESEAL_MINOR_VERSION = 0;

		/// <summary>
		/// ListBox描画するeシールの列挙体
		/// </summary>
		private IEnumerator<CDtESealData> m_esealDatas = null;

		/// <summary>
		///デフォルトEシールファイル名称。 </summary>
		private const string s_defaultESealFileName = "DefaultESeal.xml";

		/// <summary>
		///ユーザEシールファイル名称。 </summary>
		private const string s_userESealFileName = "UserESeal.xml";

		/// <summary>
		///確定印影ファイル名称。 </summary>
		private const string s_userESealImpressionFileName = "ESealImpression.xml";

		/// <summary>
		///ユーザEシールファイル名称。 </summary>
		private string m_userESealFilePath;

		/// <summary>
		/// TemporaryFileName。 </summary>
		private string m_temporaryESealFilePath;

		/// <summary>
		/// ユーザ印影ファイルパス。 </summary>
		private string m_userESealImpressionFilePath;

		/// <summary>
		/// Eシールファイル読み込みエラー原因格納用
		/// </summary>
		private InitialErrorFiles _initialErrorFile;

		#endregion

		/// <summary>コンストラクタ</summary>
		public CDtESealControl() {
		}

		/// <summary>
		/// Eシール情報の初期化処理を行います。
		/// テンポラリファイルが存在する場合は、読み込んだファイルをマージする処理を含んでいます。
		/// ユーザーフォルダーのローカル(LocalApplicationDataNeutral)にDefaultのファイルをもとにUser用のファイルを作る。
		/// ファイルがUser、Temporaryに存在する際DefaultファイルとUserファイルのバージョン比較し、新しい情報があるなら上書きする
		/// </summary>
		/// <param name="i_temporaryFolderPath">テンポラリフォルダのパス。空文字可。</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public void Initialize(string i_temporaryFolderPath) {
			// Declared outside the try so the finally block can clear it; it is only filled when
			// the user file does not exist yet and must be created from the default file.
			XmlDocument defaultXmlDocument = null;
			try {
				// フォルダーのパスを作る
				this.makeFolderPath(i_temporaryFolderPath);

				//ユーザーフォルダのデフォルトファイルが無い場合は、ファイルを作成する。
				if (!File.Exists(this.m_userESealFilePath)) {
					//Eシールファイルのパスを取り出す
					string filePath = CDtFolderControl
						.GetCommonFolderPath(LocaleType.Neutral);
					// The default file lives in the common neutral folder. Its path is also stored
					// in DefaultESealFilePath, which GetDefaultESealFile returns later.
					filePath = Path.Combine(filePath, s_defaultESealFileName);
					this.DefaultESealFilePath = filePath;//プロパティに入れる

					//エラーが初期化で発生した場所保持
					this._initialErrorFile = InitialErrorFiles.DefaultFile;
					//ファイル読み込み
					defaultXmlDocument = new XmlDocument();
					// Whitespace is preserved so that the copy written to the user folder keeps
					// the layout of the default file.
					defaultXmlDocument.PreserveWhitespace = true;
					// _initialErrorFile is updated before each load or save, so that if an
					// exception escapes, GetInitialErrorFile reports the file that was being
					// handled: DefaultFile while reading the default, then UserFile while writing
					// the copy.
					CIwFile.Load(ref defaultXmlDocument, filePath);
					// From here on a failure is reported as belonging to the user file, because
					// the next step writes the copy into the user folder.
					this._initialErrorFile = InitialErrorFiles.UserFile;
					//ユーザフォルダにコピーする
					CIwFile.Save(defaultXmlDocument, this.m_userESealFilePath);

				}


				//Temporaryファイルが存在しない場合という条件だけしか使えない
				if (!File.Exists(this.m_temporaryESealFilePath)) {
					// Runs only when no temporary file exists; an existing temporary file is left
					// as it is, together with any edit marks it holds.
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.PreserveWhitespace = true;

					//Defauktとのバージョンとのチェックを行う
					string mergeXml = this.mergeCurrentESealDefault();
					// mergeCurrentESealDefault returns null when nothing changed and an empty
					// string when it failed; in both cases the user file is loaded unchanged
					// instead.
					if (!string.IsNullOrEmpty(mergeXml)) {
						// The merged XML is used only in memory here: this path writes it to the
						// temporary file, not back to the user file.
						xmlDocument.LoadXml(mergeXml);
					} else {
						//エラーが初期化で発生した場所保持
						this._initialErrorFile = InitialErrorFiles.UserFile;
						// The user file is read as it is when merging produced nothing new.
						CIwFile.Load(ref xmlDocument, this.m_userESealFilePath);
					}

					// 印影ファイルが存在する場合は作業ファイルに適用する
					if (File.Exists(this.m_userESealImpressionFilePath)) {
						// Impressions are added to the working document before it is saved.
						// importESealImpressionData keeps only impressions whose base seal ID
						// exists in this document, so the seals must already be loaded at this
						// point.
						CDtDefines.LOGGER.LogPerformance("Start ImportESealImpression");
						this.importESealImpressionData(xmlDocument);
						CDtDefines.LOGGER.LogPerformance("End ImportESealImpression");
					}

					//エラーが初期化で発生した場所保持
					this._initialErrorFile = InitialErrorFiles.TemporaryFile;
					//読み込んだTemporaryファイルパスに保存する
					CIwFile.Save(xmlDocument, this.m_temporaryESealFilePath);
					xmlDocument = null;
				} else {
					// Xmlの初期化
					XmlDocument xmlDocument = new XmlDocument();
					//エラーが初期化で発生した場所保持
					this._initialErrorFile = InitialErrorFiles.UserFile;
					// Xmlの読み込み
					CIwFile.Load(ref xmlDocument, this.m_userESealFilePath);
				}
			} catch (Exception ex) {
				// The failure is logged first. The nested try then attempts a fallback before the
				// original exception is rethrown.
				CDtDefines.LOGGER.LogErrorException(ex);
				// The fallback writes an empty header document as the temporary file if none
				// exists, so later calls have a file to load. Any failure of this fallback is
				// swallowed so that the original exception is the one that propagates.
				try {
					//  Temporaryファイルが存在しない場合にヘッダ文字列を入れる
					if (!File.Exists(this.m_temporaryESealFilePath)) {
						//エラーが初期化で発生した場所保持
						this._initialErrorFile = InitialErrorFiles.TemporaryFile;
						XmlDocument xmlDocument = new XmlDocument();
						// ESEAL_XML_HEADER carries an internal DTD that declares ESealId as the ID
						// attribute of ESeal. XmlDocument.GetElementById can only find elements
						// through such declared ID attributes, which is why every new document in
						// this class starts from this header.
						xmlDocument.LoadXml(ESEAL_XML_HEADER);
						CIwFile.Save(xmlDocument, this.m_temporaryESealFilePath);
					}
				} catch (Exception) {
				}
				// A bare throw rethrows the original exception and keeps its stack trace.
				throw;
			} finally {
				// Clears the reference whether the method succeeds or fails.
				defaultXmlDocument = null;
			}
		}

		/// <summary>
		/// 現行バージョンのデフォルトの印影データとマージする
		/// </summary>
		/// <returns>マージしたXML文字列</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private string mergeCurrentESealDefault() {
			// isChange records whether the in-memory user document now differs from the user file
			// on disk. When it stays false, the method returns null and callers keep the file as
			// it is.
			bool isChange = false;

			try {
				// Eシールファイルのパスを取り出す
				string filePath = CDtFolderControl
					.GetCommonFolderPath(LocaleType.Neutral);
				filePath = Path.Combine(filePath, s_defaultESealFileName);
				// Sets DefaultESealFilePath as a side effect, the same way Initialize does.
				this.DefaultESealFilePath = filePath;//プロパティに入れる

                //エラーが初期化で発生した場所保持
                this._initialErrorFile = InitialErrorFiles.DefaultFile;

                // デフォルトのEシールファイル（読み込み用）を構築する
                XmlDocument defaultXmlDocument = new XmlDocument();
				// The default document is loaded without preserving whitespace. Only its ESeal
				// elements are compared with the user data or copied into it.
				CIwFile.Load(ref defaultXmlDocument, filePath);

                //エラーが初期化で発生した場所保持
                this._initialErrorFile = InitialErrorFiles.UserFile;

                // ユーザーフォルダのローカル(LocalApplicationDataNeutral)にあるEシールファイルを構築する
                XmlDocument userLocalDocument = new XmlDocument();
				userLocalDocument.PreserveWhitespace = true;
				// The user document keeps its whitespace because it is serialized back through
				// OuterXml.
				CIwFile.Load(ref userLocalDocument, this.m_userESealFilePath);

                //現在のユーザに設定してあるノードを取得する
                XmlNode esealsNode = userLocalDocument.SelectSingleNode("iWDTESeal");
				//デフォルトのXmlとマージを行う
				XmlNode defaultEsealsNode = defaultXmlDocument.SelectSingleNode("iWDTESeal");
                //ユーザーフォルダのXmlからデフォルトの情報を変換していく
                foreach (XmlNode esealNode in esealsNode.SelectNodes("ESeal")) {
					//型取得を行ってデフォルト以外ならば何もしない
					XmlAttributeCollection attributes = esealNode.Attributes;
					string eSeal;
					// Reads the ESeals attribute. An ESeal element without this attribute causes
					// an exception here, which the outer catch turns into an empty-string result,
					// so the whole merge is abandoned.
					eSeal = attributes.GetNamedItem(ESealAttributes.ESeals.ToString()).Value;
					// Only seals typed Default are compared with the default file. Every other
					// type only has a missing IsVisible attribute added.
					if (ESeals.Default.ToString().Equals(eSeal)) {
						//以下デフォルトの型でのみ行う
						//Xmlから参照元となりうるIDとノードを取得
						attributes = esealNode.Attributes;
						//ESealIdの獲得
						string eSealID = attributes.GetNamedItem(ESealAttributes.ESealId.ToString()).Value;
						// Builds an XPath filter on the declared ID. For example, the ESealId "A1"
						// gives ESeal[@ESealId='A1'], which is searched among the default file's
						// ESeal children.
						string filter = string.Format(CultureInfo.InvariantCulture, "ESeal[@ESealId='{0}']", eSealID);
						//defaultの情報から対象のノードを含んだリストを取得する
						XmlNode defaultESealNode = defaultEsealsNode.SelectSingleNode(filter);

						//Eシールに存在した場合のみ以下の処理を行う。
						if (defaultESealNode != null) {
							//リストに該当するノードが存在した場合に処理を実行する
							//ノード間を比較
							DtESealDataEquality equality = checkESealDataEquality(defaultESealNode, esealNode);

							// checkESealDataEquality parses both nodes and returns flags. Any
							// result without the All flag counts as a difference that needs
							// updating.
							if (!equality.HasFlag(DtESealDataEquality.All)) {
                                // 属性を判定する
                                if (!equality.HasFlag(DtESealDataEquality.Attributes)) {
									// When attributes differ, the only change made is adding
									// IsVisible=True if it is missing. The other attributes of the
									// user node are not copied from the default node.
									XmlAttributeCollection attributeCollection = esealNode.Attributes;
									XmlNode visibleNode = attributeCollection.GetNamedItem(ESealAttributes.IsVisible.ToString());
									if(visibleNode == null) {
										XmlAttribute visibleAttribute =
											userLocalDocument.CreateAttribute(ESealAttributes.IsVisible.ToString());
										visibleAttribute.Value = bool.TrueString;
										esealNode.Attributes.Append(visibleAttribute);
									}
                                }

                                // 中の要素を判定する
                                if (!equality.HasFlag(DtESealDataEquality.InnerData)) {
									// When inner data differs, the user node's whole content is
									// replaced by the default node's content, while the user
									// node's attributes, including IsVisible, stay as they are.
									esealNode.InnerXml = defaultESealNode.InnerXml;
                                }

                                // isChange is set for any difference found, even when the
                                // attribute branch had nothing to add. Next, the matched default
                                // node is removed from the default list, so after the loop only
                                // default seals missing from the user file remain in it.
                                isChange = true;
                            }
							//リストからデフォルトを抜く
							defaultEsealsNode.RemoveChild(defaultESealNode);
                        }
					} else {
						//デフォルト以外のESealは表示のフラグを入れる
						//IsVisibleが無かったら追加する
						XmlAttributeCollection attributeCollection = esealNode.Attributes;
						// Non-default seals get IsVisible=True when the attribute is missing. Only
						// then does the document count as changed.
						XmlNode visibleNode = attributeCollection.GetNamedItem(ESealAttributes.IsVisible.ToString());
						if (visibleNode == null) {
							XmlAttribute visibleAttribute =
								userLocalDocument.CreateAttribute(ESealAttributes.IsVisible.ToString());
							visibleAttribute.Value = bool.TrueString;//特に判定せずTrueを入れる
							esealNode.Attributes.Append(visibleAttribute);
							isChange = true;
						}
					}
				}
				//残っているノードがあったら足りなかったノードを保存ファイルに入れる
				if (defaultEsealsNode.ChildNodes.Count != 0) {
					foreach (XmlNode defaultXmlNode in defaultEsealsNode.SelectNodes("ESeal")) {
						// ImportNode with deep=true copies the default node and its subtree into
						// the user document, because a node from another document cannot be
						// appended directly.
						XmlNode copyNode = userLocalDocument.ImportNode(defaultXmlNode, true);
						esealsNode.AppendChild(copyNode);
						isChange = true;
					}
				}
				//変更がなかった場合は何もせずにリターンさせる
				string xml = userLocalDocument.OuterXml;
				if (!isChange) {
					xml = null;
				}
				return xml;
			} catch (Exception ex) {
				CDtDefines.LOGGER.LogErrorException(ex);
				// Any failure is logged and reported as an empty string, which the callers treat
				// the same way as null (no merge result).
				return string.Empty;
			}
		}

		/// <summary>
		/// 保存されているデフォルトのEシールファイルパスを返します。
		/// </summary>
		/// <returns>デフォルトのEシールファイルパス。</returns>
		public string GetDefaultESealFile() {
			// Null until Initialize or RepetitionESealCheck has run mergeCurrentESealDefault or
			// the creation branch, because those are the only places in this class that set the
			// property.
			return this.DefaultESealFilePath;
		}

		/// <summary>
		/// ユーザのEシールファイル名称を取得する。
		/// </summary>
		/// <returns>ユーザのEシールファイル名称。</returns>
		public String GetUserESealFileName() {
			// Returns the path built by makeFolderPath, or null if no folder path has been set
			// yet.
			return this.UserESealFileNamePath;
		}

		/// <summary>
		/// テンポラリEシールファイル名称を取得する。
		/// </summary>
		/// <returns>テンポラリEシールファイル名称。</returns>
		public String GetTemporaryESealFileName() {
			// Returns the temporary path, which stays null on a new instance until makeFolderPath
			// receives a non-empty folder path.
			return this.TemporaryESealFileNamePath;
		}

		/// <summary>
		/// E署名ファイル読み込みエラー原因を返します。
		/// </summary>
		/// <returns>E署名ファイル読み込みエラー原因</returns>
		public InitialErrorFiles GetInitialErrorFile() {
			// Returns the file that was being read or written when the last initialization step
			// set the marker. This is only meaningful after a failed Initialize or merge.
			return this.InitialErrorFileType;
		}

		#region property

		/// <summary>
		/// デフォルトのEシールファイルパスを取得する。
		/// </summary>
		public string DefaultESealFilePath { get; set; }

		/// <summary>
		/// ユーザのEシールファイル名称を取得する。
		/// </summary>
		public string UserESealFileNamePath {
			// Exposes the field that makeFolderPath fills.
			get {
				return this.m_userESealFilePath;
			}
		}

		/// <summary>
		/// テンポラリEシールファイル名称を取得する。
		/// </summary>
		public string TemporaryESealFileNamePath {
			// Exposes the temporary file path used by every editing method.
			get {
				return this.m_temporaryESealFilePath;
			}
		}

		/// <summary>
		/// E署名ファイル読み込みエラー原因を返します。
		/// </summary>
		public InitialErrorFiles InitialErrorFileType {
			// Same value that GetInitialErrorFile returns.
			get {
				return this._initialErrorFile;
			}
		}

		#endregion

		/// <summary>
		/// Eシールデータの検索準備を行います。
		/// </summary>
		public void FindESealData() {
			// Same as passing false: impression seals are left out of the enumeration.
			this.FindESealData(false);
		}

		/// <summary>
		/// Eシールデータの検索準備を行います。
		/// </summary>
		/// <param name="i_isIncludeImpression">印鑑を取得するかどうか</param>
		public void FindESealData(bool i_isIncludeImpression) {
			// getESealInfo is an iterator, so this call only creates the enumerator. The temporary
			// file is actually read on the first MoveNext inside NextESealData, and load errors
			// surface there.
			try {
				// Temporaryファイルが存在しない場合は作成する
				if (!File.Exists(this.m_temporaryESealFilePath)) {
					XmlDocument xmlDocument;
					xmlDocument = new XmlDocument();
					// A missing temporary file is created from the empty header. If saving throws
					// an IOException, the partly written file is deleted so that the next call
					// starts again from nothing.
					xmlDocument.LoadXml(ESEAL_XML_HEADER);
					try {
						CIwFile.Save(xmlDocument, this.m_temporaryESealFilePath);
					} catch (IOException) {
						File.Delete(this.m_temporaryESealFilePath);
						throw;
					}
				}

				//リスト用のIEnumerator取り出し
				this.m_esealDatas = this.getESealInfo(i_isIncludeImpression);

			} catch (Exception ex) {
				CDtDefines.LOGGER.LogErrorException(ex);
				// Errors are logged and rethrown unchanged.
				throw;
			}
		}

		/// <summary>
		/// Eシールデータの検索結果を順次返します。
		/// </summary>
		/// <returns>
		///  Eシールデータ。
		///  最終まで取得している場合はnull。
		///  エラーが発生した場合は空のEシールデータ。
		///  印影が削除されている場合はスキップします。
		/// </returns>
		public CDtESealData NextESealData() {
			// Stays null when the enumerator has no more items, which tells the caller that the
			// end has been reached.
			CDtESealData eSealData = null;
			try {
				// m_esealDatas is set only by FindESealData; calling this method first throws, and
				// the exception is logged and rethrown.
				bool existNext = this.m_esealDatas.MoveNext();
				while (existNext) {

					//Removedがtrueの時はスキップする
					if (!this.m_esealDatas.Current.IsRemoved) {
						eSealData = this.m_esealDatas.Current;
						break;
					}
					existNext = this.m_esealDatas.MoveNext();
				}
			} catch (Exception ex) {
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			return eSealData;
		}

		/// <summary>
		/// Eシールデータを登録します。
		/// </summary>
		/// <param name="esealData">登録対象のEシールデータ。</param>
		/// <param name="eseal">eseal。</param>
		/// <remarks>esealDataのESealIDとDatePickerは書き換わります。</remarks>
		[SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドの引数の検証", MessageId = "0")]
		[SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
		public CDtESealData RegisterESealData(CDtESealData esealData, ESeals eseal) {
			try {
				XmlDocument xmlDocument;
				xmlDocument = new XmlDocument();
				xmlDocument.PreserveWhitespace = true;
				// Every editing method reloads the temporary file from disk, changes it, and saves
				// it. No document is cached between calls, so the file is the only shared state.
				CIwFile.Load(ref xmlDocument, this.m_temporaryESealFilePath);
				XmlElement rootElement;
				rootElement = xmlDocument.DocumentElement;

				XmlNode esealNode;
				// The new ESeal element is created in the loaded document with no namespace,
				// matching the existing ESeal elements.
				esealNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealXmlExtensions.RootTags.ESeal.ToString(),
						null);

				// Impression seals must be passed as CDtESealImpressionData. Their
				// impression-specific children are written first, before the attributes and the
				// common children.
				if (eseal == ESeals.Impression) {
					//印影のとき
					CDtESealImpressionData impressionData = esealData as CDtESealImpressionData;
					if (impressionData != null) {
						makeESealImpressionNode(esealNode, impressionData);
                    } else {
						// The wrong type is logged and thrown as an ArgumentException before
						// anything is saved, so the temporary file stays unchanged.
						Exception ex = new ArgumentException("Not cast to CDtESealImpressionData.", "esealData");
						CDtDefines.LOGGER.LogError("{0}", ex.Message);
						throw ex;
					}
				}

				XmlAttribute idAttribute;
				idAttribute = xmlDocument.CreateAttribute(ESealXmlExtensions.ESealAttributes.ESealId.ToString());
				// The new ID is the current UTC tick count written in uppercase hex; for example,
				// a tick value of 255 would give "FF". The caller's object receives this ID.
				esealData.ESealID = DateTime.UtcNow.Ticks.ToString(
						"X",
						CultureInfo.InvariantCulture);
				// The same ID goes into the ESealId attribute, which the DTD declares as ID, so
				// GetElementById can find the seal later.
				idAttribute.Value = esealData.ESealID;
				esealNode.Attributes.Append(idAttribute);

				XmlAttribute esealAttribute;
				esealAttribute = xmlDocument
					.CreateAttribute(ESealXmlExtensions.ESealAttributes.ESeals.ToString());
				// The caller's data object is changed in place: ESeal, ESealID, IsRegistered and
				// IsRemoved are all overwritten.
				esealData.ESeal = eseal;
				esealAttribute.Value = esealData.ESeal.ToString();
				esealNode.Attributes.Append(esealAttribute);
				XmlAttribute isVisibleAttribute;
				isVisibleAttribute = xmlDocument
					.CreateAttribute((ESealXmlExtensions.ESealAttributes.IsVisible.ToString()));
				// IsVisible is written with bool.ToString, giving "True" or "False", which
				// makeESealData reads back with bool.TryParse.
				isVisibleAttribute.Value = esealData.IsVisible.ToString();
				esealNode.Attributes.Append(isVisibleAttribute);

				// IsRegistered=true makes makeESealNode write a Registered edit element.
				// MergeESealData later treats that element as a new registration and copies the
				// seal into the user file.
				esealData.IsRegistered = true;
				esealData.IsRemoved = false;
				// makeESealNode appends the common child elements after any impression children
				// that are already there.
				makeESealNode(esealNode, esealData);

				// Inserting after LastChild places the new seal at the end of the root, after any
				// trailing whitespace node.
				rootElement.InsertAfter(esealNode, rootElement.LastChild);

				xmlDocument.PreserveWhitespace = true;
				CIwFile.Save(xmlDocument, this.m_temporaryESealFilePath);
			} catch (Exception ex) {
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}

			// Returns the same instance that was passed in, now carrying the new ID and flags.
			return esealData;
		}

		/// <summary>
		/// Eシールデータを登録抹消します。
		/// </summary>
		/// <param name="esealData">登録抹消対象のEシールデータ。</param>
		[SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドの引数の検証", MessageId = "0")]
		[SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
		public void UnRegisterESealData(CDtESealData esealData) {
			try {
				XmlDocument xmlDocument;
				xmlDocument = new XmlDocument();
				xmlDocument.PreserveWhitespace = true;
				CIwFile.Load(ref xmlDocument, this.m_temporaryESealFilePath);
				// The lookup relies on the ESealId attribute declared as ID in the DTD. A missing
				// ID raises InvalidOperationException, and the file is left unsaved.
				XmlElement esealNode = xmlDocument.GetElementById(esealData.ESealID);

				if (esealNode == null) {
					throw new InvalidOperationException();
				}

				// The marking itself is done by the UnRegistESeal extension on the element. The
				// change only reaches the user file when MergeESealData runs.
				esealNode.UnRegistESeal();

				xmlDocument.PreserveWhitespace = true;
				CIwFile.Save(xmlDocument, this.m_temporaryESealFilePath);
			} catch (Exception ex) {
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		}

		/// <summary>
		/// Eシールデータの属性セット処理
		/// </summary>
		/// <param name="i_eSealData">セットするデータ</param>
		[SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
		public void SetESealAttributes(CDtESealData i_eSealData) {
			try {
				//ESealIDの確認
				if (i_eSealData == null) {
					// The null check sits inside the try, so it is logged like any other failure
					// before it is rethrown.
					throw new ArgumentNullException("i_eSealData");
				}

				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.PreserveWhitespace = true;
				CIwFile.Load(ref xmlDocument, this.m_temporaryESealFilePath);
				XmlElement esealNode = xmlDocument.GetElementById(i_eSealData.ESealID);
				if (esealNode == null) {
					throw new InvalidOperationException();
				}

				//属性ノードの獲得
				XmlAttributeCollection attributesESealNode = esealNode.Attributes;

				//必要な属性がついていなかったら外に飛ばす。
				XmlNode esealTypeNode = attributesESealNode.GetNamedItem(ESealAttributes.ESeals.ToString());
				if (esealTypeNode == null) {
					// An element without an ESeals attribute is rejected with
					// InvalidDataException, and nothing is saved.
					throw new InvalidDataException();
				}

				//IsVisibleの獲得と登録
				XmlNode node = attributesESealNode.GetNamedItem(ESealAttributes.IsVisible.ToString());
                if (node == null) {
					XmlAttribute isVisibleAttribute =
						xmlDocument.CreateAttribute(ESealAttributes.IsVisible.ToString());
					// The new visibility is written with the invariant culture, giving "True" or
					// "False".
					isVisibleAttribute.Value = i_eSealData.IsVisible.ToString(CultureInfo.InvariantCulture);
					esealNode.Attributes.Append(isVisibleAttribute);
				}
				else {
					node.Value = i_eSealData.IsVisible.ToString(CultureInfo.InvariantCulture);
				}

                //Visibilityノードの獲得
                XmlNodeList movedList = esealNode.GetElementsByTagName(ESealEdits.Visibility.ToString());
                // The Visibility edit element only records that visibility was changed; it is set
                // to True whatever the new value is. mergeVisibilityESealData later copies the
                // IsVisible attribute itself into the user file.
                if (movedList.Count != 0) {
					//trueに変更する
					movedList[0].InnerText = bool.TrueString;
                }
                else {
					//Visibilityノードを加える
					XmlNode addMovedNode = xmlDocument.CreateNode(XmlNodeType.Element,
								ESealEdits.Visibility.ToString(), null);
					// A missing Visibility mark is created with the value True.
					addMovedNode.InnerText = bool.TrueString;
					esealNode.AppendChild(addMovedNode);
				}

                xmlDocument.PreserveWhitespace = true;
                // The edit becomes persistent only in the temporary file.
                CIwFile.Save(xmlDocument, this.m_temporaryESealFilePath);
            }
			catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		}


		/// <summary>
		/// Eシールデータの前へのを移動を行います。
		/// </summary>
		/// <param name="esealID">Eシールデータの移動するESealID。</param>
		[SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
		public void MoveBefore(string esealID) {
			try {
				XmlDocument xmlDocument;
				xmlDocument = new XmlDocument();
				xmlDocument.PreserveWhitespace = true;
				CIwFile.Load(ref xmlDocument, this.m_temporaryESealFilePath);
				XmlElement esealNode = xmlDocument.GetElementById(esealID);

				if (esealNode == null) {
					throw new InvalidOperationException();
				}

				//移動先のノード分確保
				XmlNode cloneEsealNode = esealNode.Clone();

				//1つ上を参照して移動対象のSealを調べる
				XmlNode confirmNode = esealNode.PreviousSibling;
				// Walks backwards past whitespace nodes, impressions and seals marked Removed, and
				// stops at the first live seal. For example, with A, B (removed), C, calling
				// MoveBefore on C lands on A and gives C, A, B, so the visible order A, C becomes
				// C, A.
				while (confirmNode != null) {
					//テキストの場合はSkipする
					if (confirmNode.NodeType != XmlNodeType.Element) {
						confirmNode = confirmNode.PreviousSibling;
						continue;
					}
					//印影の場合はスキップする
					if (confirmNode.GetESeals() == ESeals.Impression) {
						confirmNode = confirmNode.PreviousSibling;
						continue;
					}
					//removedがあるときはスキップする
					XmlNode removedNode = confirmNode.SelectSingleNode(ESealEdits.Removed.ToString());
					if (removedNode == null) {
						//抜けたときはremovedがない一番上のNode
						break;
					}
					//スキップするようにNodeを移す
					confirmNode = confirmNode.PreviousSibling;
				}

				//見つからなかった場合の上移動を行うとエラー
				if (confirmNode == null) {
					// No live seal above means the seal is already first. The method returns
					// without saving, and no Moved mark is written.
					return;
				}

				//moveフラグを入れる
				XmlNode isMoveNode = cloneEsealNode.SelectSingleNode(ESealEdits.Moved.ToString());
				// The Moved mark goes on the clone that will be inserted. An existing mark is set
				// to True instead of being added twice.
				if (isMoveNode == null) {
					// moveノードが存在しないときは、moveノードを作成し、存在するときは書き換える
					XmlNode moveNode = xmlDocument.CreateNode(XmlNodeType.Element,
									ESealEdits.Moved.ToString(), null);
					moveNode.InnerText = bool.TrueString;
					cloneEsealNode.AppendChild(moveNode);
				} else {
					isMoveNode.InnerText = bool.TrueString;
				}

				// The original is removed first and the clone is then inserted before the target,
				// so the document never holds two elements with the same ID.
				xmlDocument.DocumentElement.RemoveChild(esealNode);
				xmlDocument.DocumentElement.InsertBefore(cloneEsealNode, confirmNode);

				xmlDocument.PreserveWhitespace = true;
				CIwFile.Save(xmlDocument, this.m_temporaryESealFilePath);
				xmlDocument = null;
			} catch (Exception ex) {
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		}

		/// <summary>
		/// Eシールデータの後への移動を行います。
		/// </summary>
		/// <param name="esealID">Eシールデータの移動するESealID。</param>
		[SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
		public void MoveAfter(string esealID) {
			try {
				XmlDocument xmlDocument;
				xmlDocument = new XmlDocument();
				xmlDocument.PreserveWhitespace = true;
				CIwFile.Load(ref xmlDocument, this.m_temporaryESealFilePath);
				XmlElement esealNode = xmlDocument.GetElementById(esealID);

				if (esealNode == null) {
					throw new InvalidOperationException();
				}

				//移動先のノード分確保
				XmlNode cloneEsealNode = esealNode.Clone();

				//1つ下を参照して移動対象のSealを調べる
				XmlNode confirmNode = esealNode.NextSibling;
				// Mirrors MoveBefore in the forward direction. For example, with A, B, C
				// (impression), D, calling MoveAfter on B skips C and lands on D, giving A, C, D,
				// B.
				while (confirmNode != null) {
					//テキストの場合はSkipする
					if (confirmNode.NodeType != XmlNodeType.Element) {
						confirmNode = confirmNode.NextSibling;
						continue;
					}
					//印影の場合はスキップする
					if (confirmNode.GetESeals() == ESeals.Impression) {
						confirmNode = confirmNode.NextSibling;
						continue;
					}
					//removedがあるときはスキップする
					XmlNode removedNode = confirmNode.SelectSingleNode(ESealEdits.Removed.ToString());
					if (removedNode == null) {
						//抜けたときはremovedがない一番上のNode
						break;
					}
					//スキップするようにNodeを移す
					confirmNode = confirmNode.NextSibling;
				}

				//見つからなかった場合の下移動を行うとエラー
				if (confirmNode == null) {
					// No live seal below means the seal is already last. The method returns
					// without saving.
					return;
				}

				//moveフラグを入れる
				XmlNode isMoveNode = cloneEsealNode.SelectSingleNode(ESealEdits.Moved.ToString());
				// Same marking rule as in MoveBefore: the clone gets a Moved element with the
				// value True.
				if (isMoveNode == null) {
					// moveノードが存在しないときは、moveノードを作成し、存在するときは書き換える
					XmlNode moveNode = xmlDocument.CreateNode(XmlNodeType.Element,
									ESealEdits.Moved.ToString(), null);
					moveNode.InnerText = bool.TrueString;
					cloneEsealNode.AppendChild(moveNode);
				} else {
					isMoveNode.InnerText = bool.TrueString;
				}

				xmlDocument.DocumentElement.RemoveChild(esealNode);
				// The clone goes directly after the target, so any skipped removed seals or
				// impressions now come before it.
				xmlDocument.DocumentElement.InsertAfter(cloneEsealNode, confirmNode);

				xmlDocument.PreserveWhitespace = true;
				CIwFile.Save(xmlDocument, this.m_temporaryESealFilePath);
				xmlDocument = null;
			} catch (Exception ex) {
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		}

		/// <summary>
		/// Eシールデータを置き換えします。
		/// </summary>
		/// <param name="esealData">置き換え対象のEシールデータ。</param>
		[SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドの引数の検証", MessageId = "0")]
		[SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
		public void ReplaceESealData(CDtESealData esealData) {
			try {
				XmlDocument xmlDocument;
				xmlDocument = new XmlDocument();
				xmlDocument.PreserveWhitespace = true;
				CIwFile.Load(ref xmlDocument, this.m_temporaryESealFilePath);
				// The element to replace is found by the caller's ID. If the ID is unknown,
				// InvalidOperationException is thrown and the file is not saved.
				XmlElement existed = xmlDocument.GetElementById(esealData.ESealID);

				if (existed == null) {
					throw new InvalidOperationException();
				}

				// Registered and Moved marks on the old element are copied into esealData, so a
				// replaced seal that was newly registered or moved is still merged as such. These
				// flags are only ever set to true here, never cleared.
				XmlNode curEditState = existed.SelectSingleNode(ESealEdits.Registered.ToString());

				// 印影データを登録しているかどうか判断
				// 上部分を流用
				if (curEditState != null) {
					if (curEditState.InnerText.Equals(bool.TrueString)) {
						esealData.IsRegistered = true;
					}
				}

				curEditState = existed.SelectSingleNode(ESealEdits.Moved.ToString());
				// 印影データを移動したかどうか判断
				if (curEditState != null) {
					if (curEditState.InnerText.Equals(bool.TrueString)) {
						esealData.IsMoved = true;
					}
				}

				// IsModified is always set, so the new element carries a Modified mark for
				// mergeModifyESealData.
				esealData.IsModified = true;

				// A new element is built from the data instead of editing the old element, so
				// child elements the data no longer has are dropped.
				XmlNode esealNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealXmlExtensions.RootTags.ESeal.ToString(),
						null);

				if (esealData.ESeal == ESeals.Impression) {
					//印影のとき
					CDtESealImpressionData impressionData = esealData as CDtESealImpressionData;
					if (impressionData != null) {
						// Same impression-type rule as in RegisterESealData.
						makeESealImpressionNode(esealNode, impressionData);
                    } else {
						Exception ex = new ArgumentException("Not cast to CDtESealImpressionData.", "esealData");
						CDtDefines.LOGGER.LogError("{0}", ex.Message);
						throw ex;
					}
				}

				XmlAttribute attribute;
				attribute = xmlDocument
					.CreateAttribute(ESealXmlExtensions.ESealAttributes.ESealId.ToString());
				// The old ID is kept, so other seals and impressions that refer to this ID still
				// resolve.
				attribute.Value = esealData.ESealID;
				esealNode.Attributes.Append(attribute);
				attribute = xmlDocument
					.CreateAttribute(ESealXmlExtensions.ESealAttributes.ESeals.ToString());
				attribute.Value = esealData.ESeal.ToString();
				esealNode.Attributes.Append(attribute);
				attribute = xmlDocument
					.CreateAttribute(ESealXmlExtensions.ESealAttributes.IsVisible.ToString());
				attribute.Value = esealData.IsVisible.ToString();
				esealNode.Attributes.Append(attribute);

				makeESealNode(esealNode, esealData);

				// ReplaceChild keeps the seal at the same position in the document.
				xmlDocument.DocumentElement.ReplaceChild(esealNode, existed);

				xmlDocument.PreserveWhitespace = true;
				CIwFile.Save(xmlDocument, this.m_temporaryESealFilePath);
			} catch (Exception ex) {
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		}

		/// <summary>
		/// Eシールファイルの一時ファイルをユーザーフォルダ上のEシールファイルにマージします。
		/// </summary>
		/// <param name="i_mergeAffectedHandler">Eシールファイルがマージされたときに呼び出されるハンドラ。</param>
		[SuppressMessage("Microsoft.Usage", "CA2202:オブジェクトを複数回破棄しない")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public void MergeESealData(ESealDataMergeAffectedHandler i_mergeAffectedHandler) {
			try {
				// Tracks whether the user file could be read. If it could not, the else branch
				// rebuilds the user file from the temporary file.
				bool loadUserFileSuccess = true;
				XmlDocument userXmlDocument = new XmlDocument();
				userXmlDocument.PreserveWhitespace = true;
				try {
					// Load failures are logged and swallowed here, and the fallback branch is
					// taken instead.
					CIwFile.Load(ref userXmlDocument, this.m_userESealFilePath);
				} catch (Exception e) {
					CDtDefines.LOGGER.LogErrorException(e);
					loadUserFileSuccess = false;
				}

				if (loadUserFileSuccess) {
					// 読み込んだXmlの初期化
					XmlDocument inputXmlDocument = new XmlDocument();
					inputXmlDocument.PreserveWhitespace = true;
					// The temporary file holds the edit marks written by the editing methods.
					CIwFile.Load(ref inputXmlDocument, this.m_temporaryESealFilePath);

					// 編集結果があった場合のみ保存する
					bool useEdit = checkESealEdits(inputXmlDocument);
					// The order matters: deletions run first so removed seals play no part in the
					// later steps, modify removes its mark from registered and moved nodes so the
					// next step handles them, and visibility runs last on the final nodes.
					if (useEdit) {
						//削除処理
						mergeDeleteESealData(userXmlDocument, inputXmlDocument, i_mergeAffectedHandler);

						//変更処理
						mergeModifyESealData(userXmlDocument, inputXmlDocument, i_mergeAffectedHandler);

						//登録及び移動
						mergeMoveAndRegistESealData(userXmlDocument, inputXmlDocument, i_mergeAffectedHandler);

						//Visibilityの処理
						mergeVisibilityESealData(userXmlDocument, inputXmlDocument, i_mergeAffectedHandler);
					}

                    // 印影情報をマージする
                    CDtDefines.LOGGER.LogPerformance("Start ExportESealImpression");
					// Impressions are exported even when no seal edit exists. The export also
					// removes impression nodes marked Removed from inputXmlDocument.
					this.exportESealImpressionData(inputXmlDocument);
                    CDtDefines.LOGGER.LogPerformance("End ExportESealImpression");

					//Editノードを削除
					deleteESealEdits(inputXmlDocument);

					// Temporary用のXmlを保存する
					CIwFile.Save(inputXmlDocument, this.m_temporaryESealFilePath);
					// deleteESealEdits has stripped every mark, so the saved temporary file starts
					// clean for the next editing session.
					inputXmlDocument = null;

					// The user file is rewritten only when edits were merged. The temporary file
					// is always saved.
					if (useEdit) {
						// Localフォルダ上のファイル用のXmlを保存する
						CIwFile.Save(userXmlDocument, this.m_userESealFilePath);
					}
					userXmlDocument = null;
				} else {
					// Temporaryフォルダーにあるファイルの読み込み
					XmlDocument temporaryXmlDocument = new XmlDocument();
					temporaryXmlDocument.PreserveWhitespace = true;
					// Fallback: the user file could not be read, so the temporary file becomes the
					// source of truth.
					CIwFile.Load(ref temporaryXmlDocument, this.m_temporaryESealFilePath);

					// 印影情報をマージする
					CDtDefines.LOGGER.LogPerformance("Start ExportESealImpression");
					this.exportESealImpressionData(temporaryXmlDocument);
					CDtDefines.LOGGER.LogPerformance("End ExportESealImpression");

                    //Editノードを削除
                    deleteESealEdits(temporaryXmlDocument);

                    // デフォルト及びユーザー定義のEシールを取得
                    XmlNodeList xmlNodes = temporaryXmlDocument.GetESealElements(RootTags.ESeal, ESeals.Default, ESeals.User);
					// The user file is rebuilt from the header plus the Default and User seals of
					// the temporary file, after the marks have been removed. Impression seals are
					// not included.
					if (xmlNodes != null) {
						try {
							// LoadXml replaces the contents of the same XmlDocument instance, so
							// nothing of the failed user file is kept.
							userXmlDocument.LoadXml(ESEAL_XML_HEADER);
							foreach (XmlNode node in xmlNodes) {
								XmlNode importNode = userXmlDocument.ImportNode(node, true);
								userXmlDocument.DocumentElement.AppendChild(importNode);
							}
							CIwFile.Save(userXmlDocument, this.m_userESealFilePath);
						} finally {
							userXmlDocument = null;
						}
					}
				}
			} catch (Exception e) {
				CDtDefines.LOGGER.LogErrorException(e);
				// Errors outside the user-file load are logged and rethrown.
				throw;
			}
		}
		
		#region インポート/エクスポート

		/// <summary>
		/// 指定されたEシールデータから一時ファイルをインポートするためのファイルを生成します。
		/// </summary>
		/// <param name="i_eSealDataList">Eシールファイル作成対象となるEシールデータのリスト。</param>
		/// <param name="i_savePath">保存先のパス。</param>
		public static void CreateFileWithSelectedESealData(IList<CDtESealData> i_eSealDataList, string i_savePath) {
			// Passes straight through to the nested helper class.
			CDtESealControl4Export.CreateFileWithSelectedESealData(i_eSealDataList, i_savePath);
		}

		/// <summary>
		/// 一時ファイルをインポートするためのファイルを読み取り、Eシールデータを返します。
		/// </summary>
		/// <param name="i_workFolderPath">Eシールファイルのある作業フォルダパス。</param>
		/// <param name="io_importDataList">インポート対象のEシールデータ格納用リスト。</param>
		/// <returns>ファイルの生成結果。</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static DtSettingImportResultType GetImportSettingData(string i_workFolderPath, IList<CDtESealData> io_importDataList) {
			// The result starts as Success and is downgraded as checks fail. Each later stage runs
			// only while it is still Success.
			DtSettingImportResultType result = DtSettingImportResultType.Success;
			try {

				if (io_importDataList == null) {
					throw new ArgumentNullException("io_importDataList");
				}

				if (string.IsNullOrEmpty(i_workFolderPath)) {
					// A null or empty folder path is turned into InvalidDataError by the catch
					// below; it is not thrown to the caller.
					throw new ArgumentException("path has not been specified.", "i_workFolderPath");
				}

				// The import file name is fixed; only the folder comes from the caller.
				string filePath = Path.Combine(i_workFolderPath, s_userESealFileName);
				if (!File.Exists(filePath)) {
					result = DtSettingImportResultType.InvalidDataError;
				}

				if (result == DtSettingImportResultType.Success) {

					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.PreserveWhitespace = true;
					CIwFile.Load(ref xmlDocument, filePath);

					XmlNode esealsNode = xmlDocument.SelectSingleNode("iWDTESeal");

					// インポート対象ファイルのバージョン判定
					if (!checkImportFileMajorVersion(esealsNode)) {
						result = DtSettingImportResultType.VersionError;
					}

					if (result == DtSettingImportResultType.Success) {
						// Every ESeal element is converted with makeESealData and added, whatever
						// its type. A file with no ESeal elements is reported as InvalidDataError.
						XmlNodeList nodes = esealsNode.SelectNodes("ESeal");
						if (nodes.Count != 0) {
							foreach (XmlNode node in nodes) {
								CDtESealData data = new CDtESealData();
								makeESealData(node, data);
								io_importDataList.Add(data);
							}
						}
						else {
							result = DtSettingImportResultType.InvalidDataError;
						}
					}
				}
			}
			catch (Exception e) {
				CDtDefines.LOGGER.LogErrorException(e);
				// Any exception is reported as InvalidDataError. Items added to io_importDataList
				// before the failure stay in the list.
				result = DtSettingImportResultType.InvalidDataError;
			}
			return result;
		}
		#endregion インポート / エクスポート

		/// <summary>
		/// ユーザーフォルダーのローカル(LocalApplicationDataNeutral)にあるEシールファイルを元に、ユーザーが登録したデータを返します
		/// 存在しない場合の初期化を行う
		/// </summary>
		/// <returns>ユーザーが登録したEシールデータ</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static IList<CDtESealData> GetUserESealData() {
			// Starts empty, so a user file without User seals returns an empty list rather than
			// null.
			IList<CDtESealData> eSealDataList = new List<CDtESealData>();
			try {
				// getUserESealDocumet creates the user file from the default file when it does not
				// exist yet.
				XmlDocument xmlDocument = (XmlDocument)getUserESealDocumet();
				XmlNode esealsNode;
				esealsNode = xmlDocument.SelectSingleNode("iWDTESeal");

				//ユーザが作ったEシールを取り出す
				XmlNodeList esealNodes = esealsNode.SelectNodes("ESeal");
				if (esealNodes.Count != 0) {
					foreach (XmlNode node in esealNodes) {
						//ノードの"User"属性のみ取り出す
						XmlNode nodeCheckType = node.Attributes.GetNamedItem(ESealAttributes.ESeals.ToString());
						if (nodeCheckType != null) {
							// Enum.Parse is case-sensitive. An unknown ESeals value throws, and
							// the whole method then returns null.
							if (ESeals.User == (ESeals)Enum.Parse(typeof(ESeals), nodeCheckType.Value)) {
								CDtESealData data = new CDtESealData();

								makeESealData(node, data);

								eSealDataList.Add(data);
							}
						}
					}
				}
			} catch (Exception ex) {
				CDtDefines.LOGGER.LogErrorException(ex);
				// Null marks a failure, so callers can tell it apart from an empty result.
				eSealDataList = null;
				//外部にはnullで返す
			}

			return eSealDataList;
		}

		/// <summary>
		/// 設定情報ファイルからユーザーフォルダーのローカル(LocalApplicationDataNeutral)にあるEシールファイルに、ユーザーが登録したデータをマージする
		/// </summary>
		/// <param name="i_importDataList">ユーザーフォルダーのローカル(LocalApplicationDataNeutral)にあるEシールファイルに登録するデータ</param>
		/// <returns>マージに成功した場合はtrue</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static bool MergeImportData(IList<CDtESealData> i_importDataList) {
			bool isSuccess = true;
			try {

				if (i_importDataList == null) {
					throw new ArgumentNullException("i_importDataList");
				}

				// The user file itself is edited, not the temporary file.
				XmlDocument xmlDocument = (XmlDocument) getUserESealDocumet();
				XmlNode esealsNode;
				esealsNode = xmlDocument.SelectSingleNode("iWDTESeal");

				// Each imported item becomes a new ESeal element with IsVisible forced to True,
				// whatever the imported value was.
				foreach (CDtESealData data in i_importDataList) {
					Debug.Assert(data != null);
					//セーブデータを作る
					XmlNode xmlSaveData = xmlDocument
						.CreateNode(XmlNodeType.Element, ESealXmlExtensions.RootTags.ESeal.ToString(), null);

					//Nodeの属性データを作る
					XmlAttribute attribute;
					attribute = xmlDocument
						.CreateAttribute(ESealXmlExtensions.ESealAttributes.ESealId.ToString());
					// The imported ID is used as it is. reassignedESealID later gives new IDs to
					// later User-seal duplicates.
					attribute.Value = data.ESealID;
					xmlSaveData.Attributes.Append(attribute);
					attribute = xmlDocument
						.CreateAttribute(ESealXmlExtensions.ESealAttributes.ESeals.ToString());
					attribute.Value = data.ESeal.ToString();
					xmlSaveData.Attributes.Append(attribute);
					attribute = xmlDocument
						.CreateAttribute(ESealXmlExtensions.ESealAttributes.IsVisible.ToString());
					attribute.Value = bool.TrueString;
					xmlSaveData.Attributes.Append(attribute);

					//セーブデータを作る
					makeESealNode(xmlSaveData, data);

					//ノードを選別するフレーム
					bool isImportSuccess = false;

					//名前でチェック
					string beforeName = string.Empty;
					// An item without a Name element leaves isImportSuccess false, which stops the
					// whole import.
					XmlNode nodeName = xmlSaveData.SelectSingleNode(ESealXmlExtensions.ESealTags.Name.ToString());
					if (nodeName != null) {
						//名前取り出し
						beforeName = nodeName.InnerText;
						//セーブ処理して名前を確定
						checkESealName(xmlSaveData, xmlDocument);

						//名前で判定"(", ")"で複数挿入されるのを防ぐ
						nodeName = xmlSaveData.SelectSingleNode(ESealXmlExtensions.ESealTags.Name.ToString());
						// checkESealName may have added a suffix. The result still passes as long
						// as it contains the original name as an ordinal substring; a renamed
						// value that no longer contains it fails the import.
						if ((nodeName != null) && (nodeName.InnerText.IndexOf(beforeName, StringComparison.Ordinal) >= 0)) {
							isImportSuccess = true;
						}
					}

					// The first failure stops the loop. Nothing is saved, because the save below
					// depends on isSuccess, so earlier appended nodes exist only in memory.
					if (!isImportSuccess) {
						isSuccess = false;
						break;
					}

					//挿入
					esealsNode.AppendChild(xmlSaveData);
				}

				// Duplicate IDs are settled before the save, so later GetElementById lookups find
				// one element per ID.
				if (isSuccess) {
					// ユーザーフォルダにあるEシールファイルに上書きするためにIDを修正する
					reassignedESealID(xmlDocument);

					//ローカルファイルのファイルにアクセスする
					string filePath = CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral);
					filePath = Path.Combine(filePath, s_userESealFileName);
					CIwFile.Save(xmlDocument, filePath);
				}
			} catch (Exception ex) {
				CDtDefines.LOGGER.LogErrorException(ex);
				// Exceptions are logged and reported as false, not rethrown.
				isSuccess = false;
			}

			return isSuccess;
		}

        /// <summary>
        /// Eシールファイルのクリーンナップを行います。
        /// </summary>
        /// <param name="i_temporaryFolderPath">テンポラリフォルダのパス。空文字可。</param>
        public void RepetitionESealCheck(string i_temporaryFolderPath)
        {
            // The temporary folder argument only goes to makeFolderPath. This method reads and
            // writes the user file only.
            try
            {
                // フォルダーのパスを作る
                this.makeFolderPath(i_temporaryFolderPath);

				//ユーザーフォルダのデフォルトファイルが存在する場合に処理を行う
				if (File.Exists(this.m_userESealFilePath)) {
					// ユーザーフォルダのローカル(LocalApplicationDataNeutral)にあるEシールファイルを構築する
					XmlDocument userLocalDocument = new XmlDocument();
					userLocalDocument.PreserveWhitespace = true;
					// This copy is used only when mergeCurrentESealDefault returns no merged XML.
					CIwFile.Load(ref userLocalDocument, this.m_userESealFilePath);

					//値を入れる。
					string defaultMixId = this.mergeCurrentESealDefault();
					bool isSave = false;//保存フラグ

					XmlDocument writeXmlDocument = null;
					// A merged result replaces the loaded document and always forces a save.
					if (!string.IsNullOrEmpty(defaultMixId)) {
						writeXmlDocument = new XmlDocument();
						writeXmlDocument.PreserveWhitespace = true;

						writeXmlDocument.LoadXml(defaultMixId);
						isSave = true;
					} else {
						writeXmlDocument = userLocalDocument;
					}

					// The file is also saved when duplicate User-seal IDs had to be replaced with
					// new GUIDs.
					if (reassignedESealID(writeXmlDocument)) {
						isSave = true;
					}

					//ファイルを保存しなければならないとき
					if (isSave) {
						//保存を行う
						CIwFile.Save(writeXmlDocument, this.m_userESealFilePath);
					}
				}
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Errors are logged and rethrown.
                throw;
            }
        }

		/// <summary>
		/// 一時ファイルをインポートするためのファイルに修正箇所及び削除フラグを挿入します。
		/// </summary>
		/// <param name="i_eSealDataList">Eシールファイル作成対象となるEシールデータのリスト。</param>
		/// <param name="i_temporaryFilePath">一時ファイルのパス。</param>
		public static void InsertExportMarkInTemporaryFile(IList<CDtESealData> i_eSealDataList, string i_temporaryFilePath) {
			// Passes straight through to the nested helper class.
			CDtESealControl4Export.InsertExportMarkInTemporaryFile(i_eSealDataList, i_temporaryFilePath);
		}

		/// <summary>
		/// The iterator body runs only when MoveNext is called, so the temporary file is read on
		/// the first call to NextESealData, not in FindESealData.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private IEnumerator<CDtESealData> getESealInfo(bool i_isIncludeImpression) {
			// Xmlの初期化
			XmlDocument xmlDocument = new XmlDocument();
			// Whitespace is preserved, so the loop must skip whitespace text nodes between the
			// ESeal elements.
			xmlDocument.PreserveWhitespace = true;
			// Xmlの読み込み
			CIwFile.Load(ref xmlDocument, this.m_temporaryESealFilePath);
			// rootElement取得
			XmlElement rootElement = xmlDocument.DocumentElement;
			// 子供たちの取得
			XmlNode node = rootElement.FirstChild;
			while (node != null) {
				// Only element children become seal data.
				if (node.NodeType != XmlNodeType.Element) {
					node = node.NextSibling;
					continue;
				}

				CDtESealData eSealData = null;
				try {
					// Default and User seals are always built. Impressions are built only when
					// requested and only when they carry a non-empty base seal ID.
					if (ESealXmlExtensions.CDtESealNodeExtensions.GetESeals(node) != ESeals.Impression) {
						// デフォルト、ユーザー定義のEシール
						eSealData = new CDtESealData();
						makeESealData(node, eSealData);
					} else if (i_isIncludeImpression) {
						// 印影
						CDtESealImpressionData impressionData = new CDtESealImpressionData();
						makeESealImpressionData(node, impressionData);
						// An impression without ImpressionRelianceOn cannot be drawn, so it is
						// left out. Its common fields are filled from the same node afterwards.
						if (!string.IsNullOrEmpty(impressionData.BaseID)) {
							// 印影に依拠するEシールIDを保持しているときのみ作図可能
							makeESealData(node, impressionData);
							eSealData = impressionData;
						}
					}
				}
				catch(Exception) {
					// これはCDtESealDataの作成に失敗したときに発生する
					// ここで失敗したときはスキップしてループを継続する
				} finally {
					// Moving to the next sibling in finally makes the loop advance even when
					// building a node throws.
					node = node.NextSibling;
				}

				// エラーとなったデータを除外して、次へ進む
				if (eSealData == null) {
					continue;
				}
				//E署名ごとで不正がある場合は除外する

				//ESealIdが空の場合
				bool string1 = string.IsNullOrEmpty(eSealData.ESealID);
				//名前が空の場合は外す
				bool string2 = string.IsNullOrEmpty(eSealData.Name);

				// Entries without an ID or a name are not returned. This also covers nodes without
				// an ESealId attribute, because makeESealData then leaves the ID empty.
				if (string1 || string2) {
					continue;
				}

				//画像データだけの場合はパスが無い場合除外する
				if (eSealData.ESealType == ESealTypes.ImageESeal &&
					string.IsNullOrEmpty(eSealData.ImageSource)) {
					continue;
				}

				// Each valid item is produced one at a time as NextESealData pulls it.
				yield return eSealData;
			}
		}

		#region private method
		/// <summary>
		/// XmlNodeからeSealDataを作る
		/// </summary>
		/// <param name="esealNode">XmlNode</param>
		/// <param name="esealData">CDtESealData</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private static void makeESealData(XmlNode esealNode, CDtESealData esealData) {
			//属性のタグから情報を取得する。
			XmlAttributeCollection attributes = esealNode.Attributes;
			// Without an ESealId attribute the method returns at once and leaves every field of
			// esealData unchanged.
			XmlNode node = attributes.GetNamedItem(ESealAttributes.ESealId.ToString());

			if (node == null) {
				return;
			}
			//ESealID
			esealData.ESealID = node.Value;

			node = attributes.GetNamedItem(ESealAttributes.ESeals.ToString());
			if (node != null) {
				//EsealTypeの質
				try {
					// Enum.Parse is case-sensitive. For example, "user" in lower case throws
					// ArgumentException and the seal is treated as Default, as is a missing
					// attribute.
					esealData.ESeal = (ESeals)Enum.Parse(typeof(ESeals), node.Value);
				} catch (ArgumentNullException) {
					esealData.ESeal = ESeals.Default;
				} catch (ArgumentException) {
					esealData.ESeal = ESeals.Default;
				}
			} else {
				// IsDefaultがなかったのでデフォルトに
				esealData.ESeal = ESeals.Default;
			}
			//印影以外すべて自身を参照することとする。（依拠していないのは同じなので）
			if (esealData.ESeal != ESeals.Impression) {
				// Non-impression seals use their own ID as base ID. Impressions keep the BaseID
				// that makeESealImpressionData set from ImpressionRelianceOn.
				esealData.BaseID = esealData.ESealID;
            }

			//IsVisible
			node = attributes.GetNamedItem(ESealAttributes.IsVisible.ToString());
			if (node != null) {
				bool isVisible = false;
				// Text that cannot be parsed counts as visible. A missing attribute counts as
				// hidden and triggers Debug.Fail in debug builds.
				if (bool.TryParse(node.Value, out isVisible)) {
					esealData.IsVisible = isVisible;
				} else {
					// 値が不正のためデフォルトを設定
					esealData.IsVisible = true;
				}
			} else {
				//ここに入ることは無いべき
				Debug.Fail("IsVisible is not found");
				esealData.IsVisible = false;
			}

			// XmlNodeの取得
			XmlNode childNode = esealNode.SelectSingleNode(ESealTags.ESealType.ToString());
            if (childNode != null) {
				// ESealTypeの設定
				esealData.SetESealType(childNode.InnerText);
            }
			else {
				// 外部から追加したのでまれに存在しないケースがある
				// その場合は指定しない
			}

			//名前
			childNode = esealNode.SelectSingleNode(ESealTags.Name.ToString());
			if (childNode != null) {
				string name = string.Empty;
                //uidが存在したら強制的に変換を行う
                //コンバートを実行しない
                XmlNode uid = childNode.Attributes.GetNamedItem(ESEAL_NODE_ATTRIBUTE_UID);
                // An x:Uid attribute means the element text is ignored and the name is looked up
                // in the application resources under that key. WPF's FindResource throws for an
                // unknown key; this method does not catch that exception, so it propagates to the
                // caller.
                if (uid != null) {
                    var uidKey = uid.InnerText;
					name = Application.Current.FindResource(uidKey) as string;
                } else {
					name = childNode.InnerText;
                }
                    
				esealData.Name = name;
                try
                {
                    // Only the first line is kept: "Paid" followed by Environment.NewLine and
                    // "extra" becomes "Paid". A null name (for example a resource that is not a
                    // string) makes Split throw, and the name becomes null.
                    string[] temp = esealData.Name.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);
                    esealData.Name = temp[0];
                }
                catch (Exception)
                {
                    esealData.Name = null;
                }
            }

            //日付印有無
            childNode = esealNode.SelectSingleNode(ESealTags.IsAddDate.ToString());
            // Flags default to false. Convert.ToBoolean accepts "True" or "False" in any case; any
            // other text throws, and the flag stays false.
            esealData.IsAddDate = false;
			if (childNode != null) {
				try {
					esealData.IsAddDate = Convert.ToBoolean(
							childNode.InnerText,
							CultureInfo.InvariantCulture);
				} catch (Exception) {
                    esealData.IsAddDate = false;
                }
			}

            //テキスト有無
            childNode = esealNode.SelectSingleNode(ESealTags.IsAddText.ToString());
            esealData.IsAddText = false;
			if (childNode != null) {
				try {
					esealData.IsAddText = Convert.ToBoolean(
							childNode.InnerText,
							CultureInfo.InvariantCulture);
				} catch (Exception) {
                    esealData.IsAddText = false;
                }
			}

			//テキスト
			childNode = esealNode.SelectSingleNode(ESealTags.Text.ToString());
			if (childNode != null) {
				// The same first-line rule applies to the text line.
				esealData.Text = childNode.InnerText;
                try
                {
                    string[] temp = esealData.Text.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);
                    esealData.Text = temp[0];
                }
                catch (Exception)
                {
                    esealData.Text = null;
                }
            }

            //上段テキスト有無
            childNode = esealNode.SelectSingleNode(ESealTags.IsAddUpperText.ToString());
            esealData.IsAddUpperText = false;
			if (childNode != null) {
				try {
					esealData.IsAddUpperText = Convert.ToBoolean(
							childNode.InnerText,
							CultureInfo.InvariantCulture);
				} catch (Exception) {
                    esealData.IsAddUpperText = false;
                }
			}

			//上段テキスト
			childNode = esealNode.SelectSingleNode(ESealTags.UpperText.ToString());
			if (childNode != null) {
				// The same first-line rule applies to the upper text line.
				esealData.UpperText = childNode.InnerText;
                try
                {
                    string[] temp = esealData.UpperText.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);
                    esealData.UpperText = temp[0];
                }
                catch (Exception)
                {
                    esealData.UpperText = null;
                }
            }

			//フォント
			childNode = esealNode.SelectSingleNode(ESealTags.FontFamily.ToString());
			if (childNode != null) {
                string fontFamily = string.Empty;
                //uidが存在したら強制的に変換を行う
                //コンバートを実行しない
                XmlNode uid = childNode.Attributes.GetNamedItem(ESEAL_NODE_ATTRIBUTE_UID);
                if (uid != null) {
                    var uidKey = uid.InnerText;
					// The font family follows the same x:Uid resource rule as the name.
					fontFamily = Application.Current.FindResource(uidKey) as string;
                } else {
					fontFamily = childNode.InnerText;
                }
                    
				try {
					// The setter may reject the value. In that case the font family is reset to
					// null.
					esealData.FontFamilyString = fontFamily;
				} catch (Exception) {
					esealData.FontFamilyString = null;
				}
			}
            else {
                // 外部から追加したのでまれに存在しないケースがある
                // その場合は指定しない
            }

            //フォントサイズ
            childNode = esealNode.SelectSingleNode(ESealTags.FontSize.ToString());
			if (childNode != null) {
                try
                {
                    // The size is passed to the setter as text; a rejected value is reset to null.
                    esealData.FontSize = childNode.InnerText;
                }
                catch (Exception)
                {
                    esealData.FontSize = null;
                }
			}
            else {
                // 外部から追加したのでまれに存在しないケースがある
                // その場合は指定しない
            }

			//色
			childNode = esealNode.SelectSingleNode(ESealTags.Foreground.ToString());
			if (childNode != null) {
				try {
					esealData.ForegroundString = childNode.InnerText;
				} catch (Exception) {
					esealData.ForegroundString = null;
				}
			}
            else {
                // 外部から追加したのでまれに存在しないケースがある
                // その場合は指定しない
            }

            //太字
            childNode = esealNode.SelectSingleNode(ESealTags.FontStyle.ToString());
			if (childNode != null) {
                try
                {
                    // SetFontStyle receives the raw text. If it throws, it is called again with
                    // null.
                    esealData.SetFontStyle(childNode.InnerText);
                }
                catch (Exception)
                {
                    esealData.SetFontStyle(null);
                }
			}
            else {
                // 外部から追加したのでまれに存在しないケースがある
                // その場合は指定しない
            }

            //枠の有無
            #region 取得
            childNode = esealNode.SelectSingleNode(ESealTags.Box.ToString());
			if (childNode != null) {
				// SetBox is called without a try, so an exception from it ends this conversion.
				esealData
					.SetBox(childNode.InnerText);
			}
            else {
                // 外部から追加したのでまれに存在しないケースがある
                // その場合は指定しない
            }
            #endregion

            //TextDecorationSet
            childNode = esealNode.SelectSingleNode(ESealTags.TextDecoration.ToString());
			if (childNode != null) {
                try
                {
                    esealData.SetTextDecoration(childNode.InnerText);
                }
                catch (Exception)
                {
                    // このタグは過去のバージョンは作成していなかったので指定しないこともある
					esealData.SetTextDecoration(null);
                }
			}
            else
            {
                // 外部から追加したのでまれに存在しないケースがある
                // その場合は指定しない
            }

			//Opacity
			childNode = esealNode.SelectSingleNode(ESealTags.Opacity.ToString());
			if (childNode != null) {
				try {
			        // An opacity text the setter rejects, or a missing element, leaves the opacity
			        // at 1.0.
			        esealData.OpacityString = childNode.InnerText;
				} catch (Exception) {
			        esealData.Opacity = 1.0;
				}
			} else {
			    // 外部から追加したのでまれに存在しないケースがある
				// その場合は指定しない
				esealData.Opacity = 1.0;
			}

			//ImageSource
			childNode = esealNode.SelectSingleNode(ESealTags.ImageSource.ToString());
			if (childNode != null) {
				try {
					esealData.ImageSource = childNode.InnerText;
				} catch (Exception ) {
					esealData.ImageSource = null;
				}
			}

			//IsRegistered
			childNode = esealNode.SelectSingleNode(ESealEdits.Registered.ToString());
			// The edit marks are reset to false before reading, so a reused data object does not
			// keep flags from an earlier node.
			esealData.IsRegistered = false;
			if (childNode != null) {
				try {
					esealData.IsRegistered = Convert.ToBoolean(
							childNode.InnerText,
							CultureInfo.InvariantCulture);
				} catch (Exception) {
					esealData.IsRegistered = false;
				}
			}

			//IsRemoved
			childNode = esealNode.SelectSingleNode(ESealEdits.Removed.ToString());
			esealData.IsRemoved = false;
			if (childNode != null) {
				try {
					esealData.IsRemoved = Convert.ToBoolean(
							childNode.InnerText,
							CultureInfo.InvariantCulture);
				} catch (Exception) {
					esealData.IsRemoved = false;
				}
			}

			//IsMoved
			childNode = esealNode.SelectSingleNode(ESealEdits.Moved.ToString());
			esealData.IsMoved = false;
			if (childNode != null) {
				try {
					esealData.IsMoved = Convert.ToBoolean(
							childNode.InnerText,
							CultureInfo.InvariantCulture);
				} catch (Exception) {
					esealData.IsMoved = false;
				}
			}

			//IsModified
			childNode = esealNode.SelectSingleNode(ESealEdits.Modified.ToString());
			esealData.IsModified = false;
			if (childNode != null) {
				try {
					esealData.IsModified = Convert.ToBoolean(
							childNode.InnerText,
							CultureInfo.InvariantCulture);
				} catch (Exception) {
					esealData.IsModified = false;
				}
			}

			//フォントストレッチを取得
			childNode = esealNode.SelectSingleNode(ESealTags.FontStretch.ToString());
			if (childNode != null) {
				// Unknown stretch names fall back to Normal inside makeFontStretchFromString.
				esealData.FontStretch = makeFontStretchFromString(childNode.InnerText);
			}

			//WindowsTrueTypeフォントを取得
			childNode = esealNode.SelectSingleNode(ESealTags.Win32FontName.ToString());
			if (childNode != null) {
				esealData.Win32FontFamilyString = childNode.InnerText;
			}

			//日時情報を入れる
			esealData.DateData = makeESealDateSettings(esealNode);
		}

        /// <summary>
        /// Xmlから印鑑情報を取得し、印鑑情報サブクラスへ格納する
        /// </summary>
        /// <param name="i_mpressionNode"></param>
        /// <param name="io_impressionData"></param>
        private static void makeESealImpressionData(XmlNode i_mpressionNode, CDtESealImpressionData io_impressionData) {
            // 依拠しているEシールID
            string eSealID = i_mpressionNode.GetNodeValue(ESealTags.ImpressionRelianceOn, (string)null);
            // The base ID is set only when the element holds text. Otherwise the object keeps its
            // existing BaseID.
            if (!string.IsNullOrEmpty(eSealID)) {
                io_impressionData.BaseID = eSealID;
            }

            // 年次表示付きか
            bool? isWarrant = i_mpressionNode.GetNodeValue(ESealTags.ImpressionWithWarrant, (bool?)null);
            // A missing or unreadable warrant value is stored as false.
            if (isWarrant != null) {
                io_impressionData.IsWarrant = isWarrant.Value;
            } else {
                io_impressionData.IsWarrant = false;
            }

            // 保存日時
            io_impressionData.ImpressionDate = i_mpressionNode.GetNodeValue(ESealTags.ImpressionDate, DateTime.Now);

            // 座標等
            io_impressionData.X = i_mpressionNode.GetNodeValue(ESealTags.ImpressionX, Double.NaN);
            // Missing coordinates and sizes become NaN. ImpressionDate defaults to the current
            // time when the element is absent.
            io_impressionData.Y = i_mpressionNode.GetNodeValue(ESealTags.ImpressionY, Double.NaN);
            io_impressionData.Width = i_mpressionNode.GetNodeValue(ESealTags.ImpressionWidth, Double.NaN);
            io_impressionData.Height = i_mpressionNode.GetNodeValue(ESealTags.ImpressionHeight, Double.NaN);
        }

		/// <summary>
		/// Both nodes are parsed into new data objects, so the comparison works on the parsed
		/// values rather than on the raw XML, and CheckDetailEquality decides which flags are set.
		/// </summary>
		private static DtESealDataEquality checkESealDataEquality(XmlNode i_esealNodeA, XmlNode i_esealNodeB) {
			CDtESealData eSealDataA = new CDtESealData();
			CDtESealData eSealDataB = new CDtESealData();
			makeESealData(i_esealNodeA, eSealDataA);
			makeESealData(i_esealNodeB, eSealDataB);
			return eSealDataA.CheckDetailEquality(eSealDataB);
		}
		
		/// <summary>
		/// 日付スタンプ情報を入れたものを作成
		/// </summary>
		/// <param name="i_esealNode">ESealのXMLノード</param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private static CDtDateSettingsData makeESealDateSettings(XmlNode i_esealNode) {
			// The result is built afresh for every node, and each field falls back to a default
			// when its element is missing.
			CDtDateSettingsData dateSettings = new CDtDateSettingsData();

			//有効時刻表示フラグ
			XmlNode targetNode;
			targetNode = i_esealNode.SelectSingleNode(ESealTags.IsFixedTime.ToString());
			// Defaults to false, and stays false when the text is not a boolean.
			dateSettings.IsFixedTime = false;
			if (targetNode != null) {
				try {
					dateSettings.IsFixedTime = Convert.ToBoolean(
							targetNode.InnerText,
							CultureInfo.InvariantCulture);
				} catch (Exception) {
					dateSettings.IsFixedTime = false;
				}
			}

			//日付フォーマットなどのデフォルト値取得
			DateTimeFormatInfo dateTimeFormatInfo = CultureInfo.CurrentCulture.DateTimeFormat;

			//現在時刻
			DateTime datetimeNow = DateTime.Now;

			//有効期限日
			targetNode = i_esealNode.SelectSingleNode(ESealTags.Date.ToString());
			// Defaults to the current time. The text is parsed with the invariant culture, which
			// matches how makeESealDateSettingsNode writes it, and text that cannot be parsed
			// leaves the default in place.
			dateSettings.Date = datetimeNow;
			if (targetNode != null) {
				try {
					dateSettings.Date = DateTime.Parse(
							targetNode.InnerText,
							CultureInfo.InvariantCulture);
				} catch (Exception) {
				}
			}

			//有効期限時刻
			targetNode = i_esealNode.SelectSingleNode(ESealTags.Time.ToString());
			// The time follows the same rules as the date.
			dateSettings.Time = datetimeNow;
			if (targetNode != null) {
				try {
					dateSettings.Time = DateTime.Parse(
							targetNode.InnerText,
							CultureInfo.InvariantCulture);
				} catch (Exception) {
				}
			}

			//フォーマット
			string formatText = getLocalizableText(i_esealNode, ESealTags.DateFormat);
			if(formatText == null) {
				// Without a stored format, the current culture's short date pattern is used.
				dateSettings.DateFormat = dateTimeFormatInfo.ShortDatePattern;
            } else {
				dateSettings.DateFormat = formatText;
			}

			//AM
			string amDesignatorText = getLocalizableText(i_esealNode, ESealTags.AMDesignator);
			if (amDesignatorText == null) {
				// Missing designators fall back to the current culture's AM and PM designators.
				dateSettings.AMDesignator = dateTimeFormatInfo.AMDesignator;
			} else {
				dateSettings.AMDesignator = amDesignatorText;
			}
			
			//PM
			string pmDesignatorText = getLocalizableText(i_esealNode, ESealTags.PMDesignator);
			if (pmDesignatorText == null) {
				dateSettings.PMDesignator = dateTimeFormatInfo.PMDesignator;
			} else {
				dateSettings.PMDesignator = pmDesignatorText;
			}

			//カレンダー
			string calendarNameText = getLocalizableText(i_esealNode, ESealTags.CalendarName);
			string calendarTypeText = getLocalizableText(i_esealNode, ESealTags.CalendarType);
			
			dateSettings.Culture = getLocalizableText(i_esealNode, ESealTags.Culture);

			// The stored calendar is applied only when its name is non-empty, its type is not null
			// (empty is allowed) and the culture is non-empty. Otherwise the current culture's
			// calendar is used and Culture is overwritten; for example, a stored culture without a
			// calendar name is replaced by the current culture's name.
			if (!string.IsNullOrEmpty(calendarNameText) &&
				!(calendarTypeText == null) &&
				!string.IsNullOrEmpty(dateSettings.Culture)) {
				dateSettings.SetCalender(
					calendarNameText,
					calendarTypeText,
					dateSettings.Culture);
			} else {
				dateSettings.Calendar = CultureInfo.CurrentCulture.Calendar;
				dateSettings.Culture = CultureInfo.CurrentCulture.ToString();
			}
		
			return dateSettings;
		}
		
		/// <summary>
		/// uidのデータを優先的に考慮した文字列の取得を行う。
		/// </summary>
		/// <param name="i_stampNode">日付スタンプのノード。</param>
		/// <param name="i_tag">固有タグ。</param>
		/// <remarks>
		/// 1.日付フォーマットの場合はuidから取得する
		/// 2.言語に依存存しないところはそのまま使う持つ
		/// 値が無いときはnullをかえす
		/// そうでないときは文字列を返す
		/// </remarks>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private static string getLocalizableText(XmlNode i_stampNode, ESealTags i_tag) {
			// Stays null when the element is absent or the tag is not one of the handled ones.
			string retText = null;
			switch (i_tag) {
				case ESealTags.DateFormat:
					//日付の場合はUidを確認して返還を行うが、テキスト形式もあるのでチェック方法は後で変える
					XmlNode dateFormatNode = i_stampNode.SelectSingleNode(i_tag.ToString());

					//カルチャを使わない
					if (dateFormatNode != null) {
						//属性にuidがあるか確認する
						XmlNode uid = dateFormatNode.Attributes.GetNamedItem(ESEAL_NODE_ATTRIBUTE_UID);
						// An x:Uid attribute redirects the lookup to the application resources. A
						// resource that is not a string yields null.
						if (uid != null) {
							string uidKey = uid.InnerText;
							retText = Application.Current.FindResource(uidKey)
													as string;
						} else {
							retText = dateFormatNode.InnerText;
							//PatternIDを確認する
							XmlNode PatternID = dateFormatNode.Attributes.GetNamedItem(ESEAL_NODE_ATTRIBUTE_PATTERN_ID);
							// A PatternID that parses as DtDatePattern replaces the stored text
							// with the matching pattern of the current culture; for example,
							// ShortDatePattern under en-US gives "M/d/yyyy". An unrecognized key
							// keeps the element text.
							if (PatternID != null) {
								string temp = retText;

								//変更を行う
								string key = PatternID.InnerText;
								if (key != null) {
									//略称を取り出す
									//列挙型に変換
									DtDatePattern pattern;
									if (Enum.TryParse<DtDatePattern>(key, out pattern)) {
										switch (pattern) {
											case DtDatePattern.LongDatePattern:
												temp = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
												break;
											case DtDatePattern.ShortDatePattern:
												temp = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
												break;
											case DtDatePattern.LongTimePattern:
												temp = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
												break;
											case DtDatePattern.ShortTimePattern:
												temp = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
												break;
											default:
												break;
										}
									}
									//値は全般情報で更新される
									retText = temp;
								}
							}
						}

						try {
							// Only the first line is returned. A null value makes Split throw, and
							// the result becomes null.
							retText = retText.Split(new string[] { Environment.NewLine }, StringSplitOptions.None)[0];
						} catch {
							retText = null;
						}
					}
					break;
				// These tags use the same x:Uid rule but have no PatternID handling.
				case ESealTags.AMDesignator:
				case ESealTags.PMDesignator:
				case ESealTags.CalendarName:
				case ESealTags.CalendarType:
				case ESealTags.Culture:

					XmlNode findNode = i_stampNode.SelectSingleNode(i_tag.ToString());
					//カルチャを使わない
					if (findNode != null) {
						//属性にuidがあるか確認する
						XmlNode uid = findNode.Attributes.GetNamedItem(ESEAL_NODE_ATTRIBUTE_UID);
						if (uid != null) {
							string uidKey = uid.InnerText;
							retText = Application.Current.FindResource(uidKey)
													as string;
						} else {
							retText = findNode.InnerText;
						}
						try {
							retText = retText.Split(new string[] { Environment.NewLine }, StringSplitOptions.None)[0];
						} catch {
							retText = null;
						}
					}
					break;
			}
			return retText;
		}

		#region makeSaveParameter
		/// <summary>
		/// フォントストレッチの文字列からWindowsFontStretchを取得、不正な場合はデフォルトを取得
		/// </summary>
		/// <param name="fontStretchText">解釈するテキスト</param>
		/// <returns>WindowsFontStretchの値</returns>
		private static System.Windows.FontStretch makeFontStretchFromString(string fontStretchText) {
			// Starts at Normal, so an unknown or null text returns Normal.
			System.Windows.FontStretch fontStretch = System.Windows.FontStretches.Normal;
			// Names must match exactly, including case; "normal" in lower case falls through to
			// the default branch.
			switch (fontStretchText) {
				case "UltraCondensed":
					fontStretch = System.Windows.FontStretches.UltraCondensed;
					break;
				case "ExtraCondensed":
					fontStretch = System.Windows.FontStretches.ExtraCondensed;
					break;
				case "Condensed":
					fontStretch = System.Windows.FontStretches.Condensed;
					break;
				case "SemiCondensed":
					fontStretch = System.Windows.FontStretches.SemiCondensed;
					break;
				case "Normal":
					fontStretch = System.Windows.FontStretches.Normal;
					break;
				case "Medium":
					fontStretch = System.Windows.FontStretches.Medium;
					break;
				case "SemiExpanded":
					fontStretch = System.Windows.FontStretches.SemiExpanded;
					break;
				case "Expanded":
					fontStretch = System.Windows.FontStretches.Expanded;
					break;
				case "ExtraExpanded":
					fontStretch = System.Windows.FontStretches.ExtraExpanded;
					break;
				case "UltraExpanded":
					fontStretch = System.Windows.FontStretches.UltraExpanded;
					break;
				default:
					//Normalで初期化してあるので何もしない
					break;
			}
			return fontStretch;
		}

		/// <summary>
		/// Eシールノード作成
		/// </summary>
		/// <param name="esealNode">Eシールノード</param>
		/// <param name="esealData">Eシールデータ</param>
		private static void makeESealNode(XmlNode esealNode, CDtESealData esealData) {
			// Children are created in the node's owner document and appended after any existing
			// children, such as impression elements.
			XmlDocument xmlDocument = esealNode.OwnerDocument;

			XmlNode childNode;

			//ESealType
			childNode = xmlDocument.CreateNode(
					XmlNodeType.Element,
					ESealTags.ESealType.ToString(),
					null);
			// ESealType is always written, so makeESealData can restore the kind of seal.
			childNode.InnerText = esealData.ESealType.ToString();
			esealNode.AppendChild(childNode);

			//名前
			if (!string.IsNullOrEmpty(esealData.Name)) {
				childNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealTags.Name.ToString(),
						null);
				childNode.InnerText = esealData.Name;
				esealNode.AppendChild(childNode);
			}

			//イメージ
			if (esealData.ESealType == ESealTypes.ImageESeal) {
				if (!string.IsNullOrEmpty(esealData.ImageSource)) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.ImageSource.ToString(),
							null);
					childNode.InnerText = esealData.ImageSource;
					esealNode.AppendChild(childNode);
				}
			} else { 
				//テキストESeal

				//テキスト付加
				//テキスト値
				childNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealTags.IsAddText.ToString(),
						null);
				// Flags are written with bool.ToString, giving "True" or "False", which
				// Convert.ToBoolean reads back.
				childNode.InnerText = esealData.IsAddText.ToString();
				esealNode.AppendChild(childNode);

				//テキスト値
				if (!string.IsNullOrEmpty(esealData.Text)) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.Text.ToString(),
							null);
					childNode.InnerText = esealData.Text;
					esealNode.AppendChild(childNode);
				}

				//上段付加
				//テキスト値
				childNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealTags.IsAddUpperText.ToString(),
						null);
				childNode.InnerText = esealData.IsAddUpperText.ToString();
				esealNode.AppendChild(childNode);

				//テキスト値
				if (!string.IsNullOrEmpty(esealData.UpperText)) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.UpperText.ToString(),
							null);
					childNode.InnerText = esealData.UpperText;
					esealNode.AppendChild(childNode);
				}

				//日付付加
				//値
				childNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealTags.IsAddDate.ToString(),
						null);
				childNode.InnerText = esealData.IsAddDate.ToString();
				esealNode.AppendChild(childNode);


				//フォント
				if (!string.IsNullOrEmpty(esealData.FontFamilyString)) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.FontFamily.ToString(),
							null);
					childNode.InnerText = esealData.FontFamilyString;
					esealNode.AppendChild(childNode);
				}

				//フォントサイズ
				if (!string.IsNullOrEmpty(esealData.FontSize)) {
					childNode = xmlDocument.CreateNode(
						   XmlNodeType.Element,
						   ESealTags.FontSize.ToString(),
						   null);
					childNode.InnerText = esealData.FontSize;
					esealNode.AppendChild(childNode);
				}

				//色付加
				if (!string.IsNullOrEmpty(esealData.ForegroundString)) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.Foreground.ToString(),
							null);
					childNode.InnerText = esealData.ForegroundString;
					esealNode.AppendChild(childNode);
				}

				//太字付加
				childNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealTags.FontStyle.ToString(),
						null);
				// Style, box, decoration and stretch are always written, even when they hold
				// default values.
				childNode.InnerText = esealData.ESealFontStyle.ToString();
				esealNode.AppendChild(childNode);

				//枠付加
				childNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealTags.Box.ToString(),
						null);
				childNode.InnerText = esealData.Box.ToString();
				esealNode.AppendChild(childNode);

				//TextDecorationの追加
				childNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealTags.TextDecoration.ToString(),
						null);
				childNode.InnerText = esealData.ESealTextDecoration.ToString();
				esealNode.AppendChild(childNode);

				//透過
				if (!string.IsNullOrEmpty(esealData.OpacityString)) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.Opacity.ToString(),
							null);
					childNode.InnerText = esealData.OpacityString;
					esealNode.AppendChild(childNode);
				}

				//Win32フォント名を入れる。
				if (!string.IsNullOrEmpty(esealData.Win32FontFamilyString)) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.Win32FontName.ToString(),
							null);
					childNode.InnerText = esealData.Win32FontFamilyString;
					esealNode.AppendChild(childNode);
				}

				//フォントストレッチ処理
				childNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealTags.FontStretch.ToString(),
						null);
				childNode.InnerText = esealData.FontStretch.ToString();
				esealNode.AppendChild(childNode);

				//日付設定
				makeESealDateSettingsNode(esealNode, esealData.DateData);
			}

			//登録
			if (esealData.IsRegistered) {
				// Edit marks are written only when their flag is set. When the data is read back,
				// an absent mark means false.
				childNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealEdits.Registered.ToString(),
						null);
				childNode.InnerText = esealData.IsRegistered.ToString();
				esealNode.AppendChild(childNode);
			}

			//変更
			if (esealData.IsModified) {
				childNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealEdits.Modified.ToString(),
						null);
				childNode.InnerText = esealData.IsModified.ToString();
				esealNode.AppendChild(childNode);
			}

			//移動
			if (esealData.IsMoved) {
				childNode = xmlDocument.CreateNode(
						XmlNodeType.Element,
						ESealEdits.Moved.ToString(),
						null);
				childNode.InnerText = esealData.IsMoved.ToString();
				esealNode.AppendChild(childNode);
			}
		}

		/// <summary>
		/// 日付スタンプのノードに値を入れるものを作成
		/// </summary>
		/// <param name="io_esealNode">ESealのXMLノード</param>
		/// <param name="i_dateSettings">日付設定情報を持ったデータ</param>
		private static void makeESealDateSettingsNode(XmlNode io_esealNode, CDtDateSettingsData i_dateSettings) {

			// Null settings write nothing, and the reader then falls back to its defaults.
			if (i_dateSettings != null) {
				XmlDocument xmlDocument = io_esealNode.OwnerDocument;

				XmlNode childNode = null;
				//有効時刻表示フラグ
				if (i_dateSettings.IsFixedTime != null) {
					// IsFixedTime is nullable here and is written with the invariant culture only
					// when it has a value.
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.IsFixedTime.ToString(),
							null);
					childNode.InnerText = i_dateSettings.IsFixedTime.Value
												   .ToString(CultureInfo.InvariantCulture);
					io_esealNode.AppendChild(childNode);
				}

				//有効期限日
				if (i_dateSettings.Date != null) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.Date.ToString(),
							null);
					// Date and time are written with the invariant culture, which is the culture
					// makeESealDateSettings parses them with.
					childNode.InnerText = i_dateSettings.Date.Value
												 .ToString(CultureInfo.InvariantCulture);
					io_esealNode.AppendChild(childNode);
				}

				//有効期限時刻
				if (i_dateSettings.Time != null) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.Time.ToString(),
							null);
					childNode.InnerText = i_dateSettings.Time.Value
												 .ToString(CultureInfo.InvariantCulture);
					io_esealNode.AppendChild(childNode);
				}


				//フォーマット
				if (!string.IsNullOrEmpty(i_dateSettings.DateFormat)) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.DateFormat.ToString(),
							null);
					childNode.InnerText = i_dateSettings.DateFormat;
					io_esealNode.AppendChild(childNode);
				}

				//AM
				if (i_dateSettings.AMDesignator != null) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.AMDesignator.ToString(),
							null);
					childNode.InnerText = i_dateSettings.AMDesignator;
					io_esealNode.AppendChild(childNode);
				}

				//PM
				if (i_dateSettings.PMDesignator != null) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.PMDesignator.ToString(),
							null);
					childNode.InnerText = i_dateSettings.PMDesignator;
					io_esealNode.AppendChild(childNode);
				}

				//カレンダー
				if (!string.IsNullOrEmpty(i_dateSettings.CalendarName)) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.CalendarName.ToString(),
							null);
					childNode.InnerText = i_dateSettings.CalendarName;
					io_esealNode.AppendChild(childNode);
				}

				// CalendarType is written even when empty, which matches the reader's check that
				// only rejects null.
				if (i_dateSettings.CalendarType != null) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.CalendarType.ToString(),
							null);
					childNode.InnerText = i_dateSettings.CalendarType;
					io_esealNode.AppendChild(childNode);
				}

				//カルチャ
				if (!string.IsNullOrEmpty(i_dateSettings.Culture)) {
					childNode = xmlDocument.CreateNode(
							XmlNodeType.Element,
							ESealTags.Culture.ToString(),
							null);
					childNode.InnerText = i_dateSettings.Culture;
					io_esealNode.AppendChild(childNode);
				}
			}
		}

                /// <summary>
		/// 印影ノード作成
		/// </summary>
		/// <param name="io_esealNode">Eシールノード</param>
		/// <param name="i_mpressionData">印影データ</param>
		private static void makeESealImpressionNode(XmlNode io_esealNode, CDtESealImpressionData i_mpressionData) {
            // Nothing is written for null data. SetNodeValue writes each value under its
            // impression tag.
            if (i_mpressionData != null) {
                // 依拠しているEシールID
                io_esealNode.SetNodeValue(ESealTags.ImpressionRelianceOn, i_mpressionData.BaseID);

                // 年次表示付きか
                io_esealNode.SetNodeValue(ESealTags.ImpressionWithWarrant, i_mpressionData.IsWarrant);

                // 保存日時
                io_esealNode.SetNodeValue(ESealTags.ImpressionDate, i_mpressionData.ImpressionDate);

                // 座標等
                io_esealNode.SetNodeValue(ESealTags.ImpressionX, i_mpressionData.X);
                io_esealNode.SetNodeValue(ESealTags.ImpressionY, i_mpressionData.Y);
                io_esealNode.SetNodeValue(ESealTags.ImpressionWidth, i_mpressionData.Width);
                io_esealNode.SetNodeValue(ESealTags.ImpressionHeight, i_mpressionData.Height);
            }
		}

		/// <summary>
		/// 削除されたEシールをユーザーフォルダのEシールファイルに反映する
		/// </summary>
		/// <param name="userLocalDocument">ユーザーフォルダのEシールファイルのXmlドキュメント</param>
		/// <param name="tempESealFileDocument">一時ファイルのXmlドキュメント</param>
		/// <param name="i_mergeAffectedHandler">マージされたときに呼び出されるハンドラ</param>
		private static void mergeDeleteESealData(XmlDocument userLocalDocument, XmlDocument tempESealFileDocument, ESealDataMergeAffectedHandler i_mergeAffectedHandler) {
			// Walks the temporary file and handles only live-format seals that carry a Removed
			// mark.
			XmlNode node = tempESealFileDocument.DocumentElement.FirstChild;
			while (node != null) {
				//テキストの場合はスキップする
				if (node.NodeType != XmlNodeType.Element) {
					node = node.NextSibling;
					continue;
				}
				//印影の場合はスキップする
				if (node.GetESeals() == ESeals.Impression) {
					node = node.NextSibling;
					continue;
				}
				//削除されていない場合はスキップする
				if (node.SelectSingleNode(ESealEdits.Removed.ToString()) == null) {
					node = node.NextSibling;
					continue;
				}

				// The same ID is looked up in the user document. A seal that only exists in the
				// temporary file is simply dropped.
				XmlNode idNode = node.Attributes.GetNamedItem(ESealAttributes.ESealId.ToString());
				XmlElement userNode = userLocalDocument.GetElementById(idNode.Value);
				if (userNode != null) {
					userLocalDocument.DocumentElement.RemoveChild(userNode);
				}

				//依拠している印影の登録を解除する
				unregistImpression(tempESealFileDocument, idNode.Value);

				// The next sibling is read before removing the node, because a removed node no
				// longer has siblings.
				XmlNode nextNode = node.NextSibling;
				tempESealFileDocument.DocumentElement.RemoveChild(node);
				if (i_mergeAffectedHandler != null) {
					// The handler receives the Removed edit, the removed ID and a null new ID.
					i_mergeAffectedHandler(ESealEdits.Removed, idNode.Value, null);
				}
				node = nextNode;
			}
		}

		/// <summary>
		/// 変更されたEシールをユーザーフォルダのEシールファイルに反映する
		/// </summary>
		/// <param name="userLocalDocument">ユーザーフォルダのEシールファイルのXmlドキュメント</param>
		/// <param name="tempESealFileDocument">一時ファイルのXmlドキュメント</param>
		/// <param name="i_mergeAffectedHandler">マージされたときに呼び出されるハンドラ</param>
		private static void mergeModifyESealData(XmlDocument userLocalDocument, XmlDocument tempESealFileDocument, ESealDataMergeAffectedHandler i_mergeAffectedHandler) {
			XmlNode node = tempESealFileDocument.DocumentElement.FirstChild;
			while (node != null) {
				//テキストの場合はスキップする
				if (node.NodeType != XmlNodeType.Element) {
					node = node.NextSibling;
					continue;
				}
				//印影の場合はスキップする
				if (node.GetESeals() == ESeals.Impression) {
					node = node.NextSibling;
					continue;
				}

				// Only seals with a Modified mark are processed.
				XmlNode modifiedNode = node.SelectSingleNode(ESealEdits.Modified.ToString());
				if (modifiedNode != null) {
					//登録または移動されている場合は変更フラグを外して登録及び移動の処理に任せる
					if (node.SelectSingleNode(ESealEdits.Registered.ToString()) != null) {
						node.RemoveChild(modifiedNode);
						node = node.NextSibling;
						continue;
					}
					if (node.SelectSingleNode(ESealEdits.Moved.ToString()) != null) {
						node.RemoveChild(modifiedNode);
						node = node.NextSibling;
						continue;
					}

					XmlNode idNode = node.Attributes.GetNamedItem(ESealAttributes.ESealId.ToString());
					string newESealID = string.Empty;
					string oldESealID = idNode.Value;
					// An Exported mark, written by InsertExportMarkInTemporaryFile, stores the ID
					// from before export in its own ESealId attribute. The current ID is then kept
					// as the new ID, and the stored one is used to find the user node. Without an
					// Exported mark, a new GUID becomes the ID.
					XmlNode exportedNode = node.SelectSingleNode(ESealEdits.Exported.ToString());
					if (exportedNode != null) {
						//エクスポート済みの場合は元のIDを取り出す
						newESealID = idNode.Value;
						oldESealID = exportedNode.Attributes.GetNamedItem(ESealAttributes.ESealId.ToString()).Value;
					} else {
						newESealID = Guid.NewGuid().ToString();
					}

					//依拠している印影の登録を解除する
					unregistImpression(tempESealFileDocument, oldESealID);

					XmlNode nameNode = node.SelectSingleNode(ESealTags.Name.ToString());
					if (nameNode != null && idNode != null) {
						//同じ名前と同じIDのノードを探す
						XmlNode sameNameNode = null;
						XmlNode sameIdNode = null;
						// Finds the first user seal with the same raw Name text and the first one
						// with the old ID. The scan stops once both are found.
						foreach (XmlNode userNode in userLocalDocument.DocumentElement.ChildNodes) {
							if (sameNameNode == null) {
								XmlNode userNameNode = userNode.SelectSingleNode(ESealTags.Name.ToString());
								if (userNameNode != null) {
									if (nameNode.InnerText.Equals(userNameNode.InnerText)) {
										sameNameNode = userNode;
									}
								}
							}
							if (sameIdNode == null && userNode.Attributes != null) {
								XmlNode userIdNode = userNode.Attributes.GetNamedItem(ESealAttributes.ESealId.ToString());
								if (userIdNode != null) {
									if (oldESealID.Equals(userIdNode.Value)) {
										sameIdNode = userNode;
									}
								}
							}
							if (sameNameNode != null && sameIdNode != null) {
								break;
							}
						}

						// The temporary node takes the new ID before it is copied, so the saved
						// copy carries it.
						idNode.Value = newESealID;
						// A seal with the same ID is replaced in place: the copy goes right after
						// it, and the old element is removed.
						if (sameIdNode != null) {
							//同じIDのノードを置き換える
							node.RemoveChild(modifiedNode);
							XmlNode saveNode = userLocalDocument.CreateNode(XmlNodeType.Element, RootTags.ESeal.ToString(), null);
							makeSaveESealNode(saveNode, node);
							userLocalDocument.DocumentElement.InsertAfter(saveNode, sameIdNode);
							userLocalDocument.DocumentElement.RemoveChild(sameIdNode);
						} else if (sameNameNode != null) {
							//同じ名前のノードの前に名前を変えて挿入する
							checkESealName(node, userLocalDocument);
							XmlNode saveNode = userLocalDocument.CreateNode(XmlNodeType.Element, RootTags.ESeal.ToString(), null);
							makeSaveESealNode(saveNode, node);
							userLocalDocument.DocumentElement.InsertBefore(saveNode, sameNameNode);
							XmlNode sameNameChildNode = sameNameNode.SelectSingleNode(ESealTags.Name.ToString());
							nameNode.InnerText = sameNameChildNode.InnerText;
						} else {
							//末尾に追加する
							XmlNode saveNode = userLocalDocument.CreateNode(XmlNodeType.Element, RootTags.ESeal.ToString(), null);
							makeSaveESealNode(saveNode, node);
							userLocalDocument.DocumentElement.AppendChild(saveNode);
						}

						if (i_mergeAffectedHandler != null) {
							// The handler receives the Modified edit with the old and new IDs.
							i_mergeAffectedHandler(ESealEdits.Modified, oldESealID, newESealID);
						}
					}
				}
				node = node.NextSibling;
			}
		}

		/// <summary>
		/// 登録及び移動されたEシールをユーザーフォルダのEシールファイルに反映する
		/// </summary>
		/// <param name="userLocalDocument">ユーザーフォルダのEシールファイルのXmlドキュメント</param>
		/// <param name="tempESealFileDocument">一時ファイルのXmlドキュメント</param>
		/// <param name="i_mergeAffectedHandler">マージされたときに呼び出されるハンドラ</param>
		private static void mergeMoveAndRegistESealData(XmlDocument userLocalDocument, XmlDocument tempESealFileDocument, ESealDataMergeAffectedHandler i_mergeAffectedHandler) {
			XmlNode node = tempESealFileDocument.DocumentElement.FirstChild;
			while (node != null) {
				//テキストの場合はスキップする
				if (node.NodeType != XmlNodeType.Element) {
					node = node.NextSibling;
					continue;
				}
				//印影の場合はスキップする
				if (node.GetESeals() == ESeals.Impression) {
					node = node.NextSibling;
					continue;
				}

				// The defaults describe a registration: it has no old ID.
				ESealEdits editType = ESealEdits.Registered;
				string oldESealID = null;
				XmlNode editNode = node.SelectSingleNode(ESealEdits.Registered.ToString());
				XmlNode saveNode = null;
				// Moves only apply to seals that already exist in the user file. Their Moved mark
				// is removed before copying, and the old user element is removed so the seal can
				// be placed again.
				if (editNode == null) {
					//移動の場合
					editNode = node.SelectSingleNode(ESealEdits.Moved.ToString());
					if (editNode == null) {
						node = node.NextSibling;
						continue;
					}
					XmlNode idNode = node.Attributes.GetNamedItem(ESealAttributes.ESealId.ToString());
					XmlNode userNode = userLocalDocument.GetElementById(idNode.Value);
					if (userNode == null) {
						node = node.NextSibling;
						continue;
					}
					editType = ESealEdits.Moved;
					oldESealID = idNode.Value;
					saveNode = userLocalDocument.CreateNode(XmlNodeType.Element, RootTags.ESeal.ToString(), null);
					node.RemoveChild(editNode);
					makeSaveESealNode(saveNode, node);
					userLocalDocument.DocumentElement.RemoveChild(userNode);
				} else {
					//登録の場合
					saveNode = userLocalDocument.CreateNode(XmlNodeType.Element, RootTags.ESeal.ToString(), null);
					// A new registration that has not been exported, or whose Exported mark is
					// "False", gets a new GUID. Exported seals keep the ID that the export wrote.
					XmlNode exportedNode = node.SelectSingleNode(ESealEdits.Exported.ToString());
					if (exportedNode == null || string.Equals(exportedNode.InnerText, bool.FalseString)) {
						//エクスポートされていない場合はIDを振り直す
						node.Attributes.GetNamedItem(ESealAttributes.ESealId.ToString()).Value = Guid.NewGuid().ToString();
					}
					makeSaveESealNode(saveNode, node);
				}

				//ユーザーフォルダのファイルに存在する直前のノードを探す
				XmlNode previousUserNode = null;
				// The new position follows the temporary file: the seal goes after the nearest
				// earlier sibling whose ID exists in the user file, or first if no such sibling
				// exists.
				XmlNode previousNode = node.PreviousSibling;
				while (previousNode != null) {
					if (previousNode.NodeType != XmlNodeType.Element) {
						previousNode = previousNode.PreviousSibling;
						continue;
					}
					XmlNode previousIdNode = previousNode.Attributes.GetNamedItem(ESealAttributes.ESealId.ToString());
					previousUserNode = userLocalDocument.GetElementById(previousIdNode.Value);
					if (previousUserNode != null) {
						break;
					}
					previousNode = previousNode.PreviousSibling;
				}

				// Names are checked against the user document after a moved seal's old element has
				// been removed, so the seal does not collide with itself.
				checkESealName(saveNode, userLocalDocument);
				if (previousUserNode == null) {
					userLocalDocument.DocumentElement.PrependChild(saveNode);
				} else {
					userLocalDocument.DocumentElement.InsertAfter(saveNode, previousUserNode);
				}

				if (i_mergeAffectedHandler != null) {
					// The handler receives Registered with a null old ID, or Moved with an ID that
					// stays the same.
					i_mergeAffectedHandler(editType, oldESealID, saveNode.GetESealID());
				}
				node = node.NextSibling;
			}
		}

		/// <summary>
		/// 表示状態が変更されたEシールをユーザーフォルダのEシールファイルに反映する
		/// </summary>
		/// <param name="userLocalDocument">ユーザーフォルダのEシールファイルのXmlドキュメント</param>
		/// <param name="tempESealFileDocument">一時ファイルのXmlドキュメント</param>
		/// <param name="i_mergeAffectedHandler">マージされたときに呼び出されるハンドラ</param>
		private static void mergeVisibilityESealData(XmlDocument userLocalDocument, XmlDocument tempESealFileDocument, ESealDataMergeAffectedHandler i_mergeAffectedHandler) {
			XmlNode node = tempESealFileDocument.DocumentElement.FirstChild;
			while (node != null) {
				//テキストの場合はスキップする
				if (node.NodeType != XmlNodeType.Element) {
					node = node.NextSibling;
					continue;
				}
				//印影の場合はスキップする
				if (node.GetESeals() == ESeals.Impression) {
					node = node.NextSibling;
					continue;
				}
				//表示状態が変更されていない場合はスキップする
				if (node.SelectSingleNode(ESealEdits.Visibility.ToString()) == null) {
					node = node.NextSibling;
					continue;
				}

				// Looks up the seal in the user file by the temporary file's ID. A seal missing
				// from the user file is skipped.
				string eSealID = node.GetESealID();
				XmlElement userNode = userLocalDocument.GetElementById(eSealID);
				if (userNode != null) {
					XmlNode userVisibleNode = userNode.Attributes.GetNamedItem(ESealAttributes.IsVisible.ToString());
					XmlNode visibleNode = node.Attributes.GetNamedItem(ESealAttributes.IsVisible.ToString());
					// Copies the temporary IsVisible value onto the user seal. Both elements are
					// expected to carry the attribute.
					userVisibleNode.Value = visibleNode.Value;
					if (i_mergeAffectedHandler != null) {
						i_mergeAffectedHandler(ESealEdits.Visibility, eSealID, eSealID);
					}
				}
				node = node.NextSibling;
			}
		}

		/// <summary>
		/// 登録するEシールの名前が重複している場合は連番を付けた名前に変更する
		/// </summary>
		/// <param name="registerESeal">登録するEシールのノード</param>
		/// <param name="userLocalDocument">ユーザーフォルダのEシールファイルのXmlドキュメント</param>
		private static void checkESealName(XmlNode registerESeal, XmlDocument userLocalDocument) {
			// A seal without a Name element is left unchanged.
			XmlNode nameNode = registerESeal.SelectSingleNode(ESealTags.Name.ToString());
			if (nameNode == null) {
				return;
			}
			string name = nameNode.InnerText;

			// Compares with the current culture, reading resource-backed names through their x:Uid
			// key.
			XmlNode node = userLocalDocument.DocumentElement.FirstChild;
			bool isChecked = false;
			while (node != null) {
				if (node.NodeType != XmlNodeType.Element) {
					node = node.NextSibling;
					continue;
				}

				XmlNode userNameNode = node.SelectSingleNode(ESealTags.Name.ToString());
				if (userNameNode != null) {
					//uidが存在したらリソースから名前を取得する
					string userName = string.Empty;
					XmlNode uid = userNameNode.Attributes.GetNamedItem(ESEAL_NODE_ATTRIBUTE_UID);
					if (uid != null) {
						string uidKey = uid.InnerText;
						userName = Application.Current.FindResource(uidKey) as string;
					} else {
						userName = userNameNode.InnerText;
					}

					if (string.Compare(name, userName, StringComparison.CurrentCulture) == 0) {
						//重複しない連番の名前を探す
						for (int i = 1; i < int.MaxValue; ++i) {
							string newName = CDtFileControlCommon.AppendSuffixNumberToName(name, i, 31, DtAppendSuffixType.AddAndDelete);
							XmlNode checkNode = userLocalDocument.DocumentElement.FirstChild;
							while (checkNode != null) {
								if (checkNode.NodeType != XmlNodeType.Element) {
									checkNode = checkNode.NextSibling;
									continue;
								}
								XmlNode checkNameNode = checkNode.SelectSingleNode(ESealTags.Name.ToString());
								string checkName = string.Empty;
								XmlNode checkUid = checkNameNode.Attributes.GetNamedItem(ESEAL_NODE_ATTRIBUTE_UID);
								if (checkUid != null) {
									string checkUidKey = checkUid.InnerText;
									checkName = Application.Current.FindResource(checkUidKey) as string;
								} else {
									checkName = checkNameNode.InnerText;
								}
								if (string.Compare(newName, checkName, StringComparison.CurrentCulture) == 0) {
									break;
								}
								checkNode = checkNode.NextSibling;
							}
							if (checkNode == null) {
								nameNode.InnerText = newName;
								break;
							}
						}
						// Only the first matching seal starts the renaming, and the scan stops
						// after it.
						isChecked = true;
					}
				}
				if (isChecked) {
					break;
				}
				node = node.NextSibling;
			}
		}

		/// <summary>
		/// 保存用ノードに作業ノードの属性と要素をコピーする。
		/// </summary>
		/// <param name="modifyESeal">E署名ファイルの作業XMLノード</param>
		/// <param name="xmlModifyData">E署名情報</param>
		private static void makeSaveESealNode(XmlNode modifyESeal, XmlNode xmlModifyData) {
			// Attributes are copied only onto a node that has none yet. The nodes created by the
			// merge steps are always empty, so they receive every attribute of the temporary node.
			if (modifyESeal.Attributes.Count == 0) {
				//属性をコンバートする
				var xmlModifyAtrributes = xmlModifyData.Attributes.GetEnumerator();
				while (xmlModifyAtrributes.MoveNext()) {
					XmlAttribute atrribute = xmlModifyAtrributes.Current as XmlAttribute;
					Debug.Assert(atrribute != null);
					XmlAttribute nodeElement = modifyESeal.OwnerDocument.CreateAttribute(atrribute.Name);
					nodeElement.Value = atrribute.Value;
					modifyESeal.Attributes.Append(nodeElement);
				}
			}

			// Only child names listed in ESealTags are copied, and only as InnerText. Attributes
			// on those children, such as x:Uid, are not copied.
			foreach (string name in Enum.GetNames(typeof(ESealXmlExtensions.ESealTags))) {
				XmlNode modifyNode = modifyESeal.SelectSingleNode(name);
				XmlNode modifyDataNode = xmlModifyData.SelectSingleNode(name);
				if (modifyDataNode != null) {
					if (modifyNode == null) {
						modifyNode = modifyESeal.OwnerDocument.CreateNode(XmlNodeType.Element, name, null);
						modifyNode = modifyESeal.AppendChild(modifyNode);
					}
					modifyNode.InnerText = modifyDataNode.InnerText;
				}
			}
		}

		/// <summary>
		/// Eシールの変更情報を削除する
		/// </summary>
		/// <param name="document">対象ドキュメント。</param>
		private static void deleteESealEdits(XmlDocument document) {

			// GetElementsByTagName returns a live list, so the targets are collected first and
			// removed afterwards.
			List<XmlNode> parentNodes = new List<XmlNode>();
			List<XmlNode> childrenNodes = new List<XmlNode>();

			//削除処理
			XmlNodeList nodeList;
			nodeList = document.GetElementsByTagName(ESealEdits.Removed.ToString());
			if (0 < nodeList.Count) {
				parentNodes.Clear();
				childrenNodes.Clear();
				foreach (XmlNode node in nodeList) {
					// A Removed mark takes its whole ESeal element with it, not just the mark.
					childrenNodes.Add(node.ParentNode);
					parentNodes.Add(node.ParentNode.ParentNode);
				}
				for (int i = 0; i < parentNodes.Count; ++i) {
					parentNodes[i].RemoveChild(childrenNodes[i]);
				}
			}

			//登録処理
			nodeList = document.GetElementsByTagName(ESealEdits.Registered.ToString());
			if (0 < nodeList.Count) {
				parentNodes.Clear();
				childrenNodes.Clear();
				foreach (XmlNode node in nodeList) {
					childrenNodes.Add(node);
					parentNodes.Add(node.ParentNode);
				}
				for (int i = 0; i < parentNodes.Count; ++i) {
					parentNodes[i].RemoveChild(childrenNodes[i]);
				}
			}

			//移動処理
			nodeList = document.GetElementsByTagName(ESealEdits.Moved.ToString());
			if (0 < nodeList.Count) {
				parentNodes.Clear();
				childrenNodes.Clear();
				foreach (XmlNode node in nodeList) {
					childrenNodes.Add(node);
					parentNodes.Add(node.ParentNode);
				}
				for (int i = 0; i < parentNodes.Count; ++i) {
					parentNodes[i].RemoveChild(childrenNodes[i]);
				}
			}

			//変更処理
			nodeList = document.GetElementsByTagName(ESealEdits.Modified.ToString());
			if (0 < nodeList.Count) {
				parentNodes.Clear();
				childrenNodes.Clear();
				foreach (XmlNode node in nodeList) {
					childrenNodes.Add(node);
					parentNodes.Add(node.ParentNode);
				}
				for (int i = 0; i < parentNodes.Count; ++i) {
					parentNodes[i].RemoveChild(childrenNodes[i]);
				}
			}

			//Visibilityの削除
			nodeList = document.GetElementsByTagName(ESealEdits.Visibility.ToString());
			if (0 < nodeList.Count) {
				parentNodes.Clear();
				childrenNodes.Clear();
				foreach (XmlNode node in nodeList) {
					childrenNodes.Add(node);
					parentNodes.Add(node.ParentNode);
				}
				for (int i = 0; i < parentNodes.Count; ++i) {
					parentNodes[i].RemoveChild(childrenNodes[i]);
				}
			}
		}

		/// <summary>
		/// Eシール編集情報（削除・登録・移動・変更）があるかどうかを判定します
		/// </summary>
		/// <param name="i_document">編集情報がないか確認を行うドキュメント</param>
		/// <returns>編集情報が存在する場合はtrueを返し、ない場合はfalseを返す</returns>
		private static bool checkESealEdits(XmlDocument i_document) {
			// Stops at the first kind of mark found.
			bool check = false;

			// 編集されているか分からないので使った後にチェックを行う
			XmlNodeList xmlNodes = i_document.GetESealElements(RootTags.ESeal, ESeals.User, ESealEdits.Removed);
			// Removed, Registered and Modified are looked for on User seals only, while Moved and
			// Visibility also count on Default seals.
			if (0 < xmlNodes.Count) {
				check = true;
			}

			if (!check) {
				xmlNodes = i_document.GetESealElements(RootTags.ESeal, ESeals.User, ESealEdits.Registered);
				if (0 < xmlNodes.Count) {
					check = true;
				}
			}

			if (!check) {
				xmlNodes = i_document.GetESealElements(RootTags.ESeal, ESeals.Default, ESeals.User, ESealEdits.Moved);
				if (0 < xmlNodes.Count) {
					check = true;
				}
			}

			if (!check) {
				xmlNodes = i_document.GetESealElements(RootTags.ESeal, ESeals.User, ESealEdits.Modified);
				if (0 < xmlNodes.Count) {
					check = true;
				}
			}

			if (!check) {
				xmlNodes = i_document.GetESealElements(RootTags.ESeal, ESeals.Default, ESeals.User, ESealEdits.Visibility);
				if (0 < xmlNodes.Count) {
					check = true;
				}
			}

			return check;
		}


		#endregion

		#endregion

		/// <summary>
		/// フォルダーのパスを設定する
		/// </summary>
		/// <param name="i_temporaryFolderPath">テンポラリフォルダのパス。空文字可。</param>
		private void makeFolderPath(string i_temporaryFolderPath) {
			// 保存フォルダのパスを取得
			string folderPath = CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral);

			//ユーザーフォルダにあるEパススファイル
			this.m_userESealFilePath = Path.Combine(folderPath, s_userESealFileName);

			//ユーザー印影ファイル
			this.m_userESealImpressionFilePath = Path.Combine(folderPath, s_userESealImpressionFileName);

			//Temporaryフォルダのファイルのパスを作る
			if (!string.IsNullOrEmpty(i_temporaryFolderPath)) {
				// The temporary path changes only for a non-empty folder. An empty folder keeps
				// the previous value, which is null on a new instance.
				this.m_temporaryESealFilePath = Path.Combine(i_temporaryFolderPath, s_userESealFileName);
			}
		}

		#region 「デフォルトのEシールと一致する項目」のユーザー公開用ID修正/削除

		/// <summary>
		/// 「デフォルトのEシールと一致する項目」のIDのうちユーザー公開用IDを修正する
		/// </summary>
		/// <param name="io_userLocalDocument">Localユーザーフォルダのファイルの書き込み用Xmlドキュメント</param>
		/// <returns>IDの変更がおこなわれたかどうか</returns>
		private static bool reassignedESealID(XmlDocument io_userLocalDocument) {

			//保存フラグ
			bool isSave = false;

			//ドキュメントの再編集
			//書き込み先のxmlのルートタブに初期化の状態になってしまう
			XmlNode existed = io_userLocalDocument.SelectSingleNode("iWDTESeal");
			
			// For each User seal, every later element with the same ID gets a new GUID; for
			// example, User seals with IDs X, Y, X give the third one a new ID and report a
			// change.
			for (int i = 0; i < existed.ChildNodes.Count; ++i) {
				XmlNode current = existed.ChildNodes[i];
				if (current.NodeType != XmlNodeType.Element) {
					continue;
				}

				if (current.Attributes.GetNamedItem(ESealAttributes.ESeals.ToString()).InnerText ==
					ESeals.User.ToString()) {
					String targetESealId = current.Attributes.GetNamedItem(ESealAttributes.ESealId.ToString()).Value;
					// The inner loop reads IDs from a clone of the root but writes the new GUIDs
					// into the live document, at the same child index.
					XmlNode copyDocment = existed.Clone();
					//提出した影は二重にしないことにする
					for (int j = (i + 1); j < copyDocment.ChildNodes.Count; ++j) {
						XmlNode copyCurrent = copyDocment.ChildNodes[j];
						if (copyCurrent.NodeType != XmlNodeType.Element) {
							continue;
						}

						// This test looks at the outer seal, so later elements are renamed on an
						// ID match whatever their own ESeals type is.
						if (current.Attributes.GetNamedItem(ESealAttributes.ESeals.ToString()).InnerText ==
							ESeals.User.ToString()) {
							if (string.Equals(copyCurrent.Attributes.GetNamedItem(ESealAttributes.ESealId.ToString()).Value, targetESealId)) {
								//Idの再設定
								existed.ChildNodes[j].Attributes.GetNamedItem(ESealAttributes.ESealId.ToString()).InnerText = Guid.NewGuid().ToString();
								isSave = true;
							}
						}

					}
				}
			}
			
			// True if any ID was replaced, which callers use to decide whether to save.
			return isSave;
		}
		#endregion

		/// <summary>
		/// Eシールの印影データをエクスポートする
		/// </summary>
		/// <param name="io_mergedDocument">マージ済みの書き込み先XMLドキュメント</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void exportESealImpressionData(XmlDocument io_mergedDocument) {
            // A null document is logged and thrown before any file is touched.
            if (io_mergedDocument == null) {
                Exception ex = new ArgumentNullException("io_mergedDocument");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            XmlDocument xmlDocument = new XmlDocument();

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", io_mergedDocument);

                #region Import impression data

                xmlDocument.PreserveWhitespace = true;

                // The existing impression file is extended. Without one, the build starts from the
                // empty header.
                if (File.Exists(this.m_userESealImpressionFilePath)) {
                    CIwFile.Load(ref xmlDocument, this.m_userESealImpressionFilePath);
                }
                else {
                    xmlDocument.LoadXml(ESEAL_XML_HEADER);
                }

                //印影に関しては削除されたものを削除する
                XmlNodeList nodes = io_mergedDocument.GetESealElements(RootTags.ESeal, ESeals.Impression);
                foreach (XmlNode node in nodes) {
                    string eSealID = node.GetESealID();
                    if (node.GetEditState(ESealEdits.Registered)) {
                        // 登録時はたまたま作られたeSealIDとユーザー登録のものとの区別が付かないので再設定する
                        eSealID = node.ReassignESealID();
                    }

                    if (eSealID == null) {
                        // 印影データでない場合
                        continue;
                    }

                    //同一の印影データを消す
                    XmlElement existNode = xmlDocument.GetElementById(eSealID);
                    if (existNode != null) {
                        xmlDocument.DocumentElement.RemoveChild(existNode);
                    }

                    // Impressions marked Removed are deleted from the merged document and not
                    // stored. Impressions with a base seal ID are copied into the impression file.
                    if (node.GetEditState(ESealEdits.Removed)) {
                        //削除されていた場合はスキップ
                        io_mergedDocument.DocumentElement.RemoveChild(node);
                    }
                    else if (!string.IsNullOrEmpty(node.GetNodeValue(ESealTags.ImpressionRelianceOn, (string)null))) {

                        XmlNode copyNode = xmlDocument.ImportNode(node, true);
                        //入れる
                        xmlDocument.DocumentElement.AppendChild(copyNode);
                    }
                }

                //エディットを削除
                deleteESealEdits(xmlDocument);

                #endregion

                #region 保存要件の印影が複数あった場合過去に生成された印影を削除する

                //依拠先のESealIDは複数ノードが存在する可能性がある。このとき、最も依拠日が新しいノードに依存しているとして、他のノードを削除する
                var savedESealIdAndDates = new Dictionary<string, SortedList<DateTime, XmlNode>>();
                // Impressions without a warrant are discarded. The others are grouped by base seal
                // ID and ordered by impression date.
                foreach (XmlNode node in xmlDocument.GetESealElements(RootTags.ESeal, ESeals.Impression)) {
                    var relianceId = node.GetNodeValue(ESealTags.ImpressionRelianceOn, (string)null);
                    var isWarrant = node.GetNodeValue(ESealTags.ImpressionWithWarrant, false);
                    var relianceDate = node.GetNodeValue(ESealTags.ImpressionDate, DateTime.MinValue);
                    //年次表示のない印影は削除する
                    if (!isWarrant) {
                        xmlDocument.DocumentElement.RemoveChild(node);
                        continue;
                    }

                    //依拠先のESealIDが無いなら依拠先ESealIDを追加する
                    if (!savedESealIdAndDates.ContainsKey(relianceId)) {
                        savedESealIdAndDates.Add(relianceId, new SortedList<DateTime, XmlNode>());
                    }


                    //依拠先のESealIdの日付にミリ秒単位加算して衝突しないようにする
                    while (savedESealIdAndDates[relianceId].ContainsKey(relianceDate)) {
                        relianceDate = relianceDate.AddMilliseconds(1);
                    }

                    savedESealIdAndDates[relianceId].Add(relianceDate, node);
                }

                // SortedList orders the dates ascending, so all but the last, newest impression of
                // each base seal are removed; with three impressions, the two oldest go.
                foreach (var temp in savedESealIdAndDates.Values) {
                    for (int i = 0, count = temp.Count - 1; i < count; ++i) {
                        xmlDocument.DocumentElement.RemoveChild(temp.Values[i]);
                    }
                }

                #endregion

                //保存
                CIwFile.Save(xmlDocument, this.m_userESealImpressionFilePath);
            } catch (Exception e) {
                // Errors are logged and swallowed, so the seal merge continues without the
                // impression update.
                CDtDefines.LOGGER.LogErrorException(e);
            }
            finally
            {
                xmlDocument = null;
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_mergedDocument);
            }
		}

		/// <summary>
		/// Eシールの印影データをインポートする
		/// </summary>
		/// <param name="io_mergeDocument">マージ先のXMLドキュメント</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void importESealImpressionData(XmlDocument io_mergeDocument) {
            if (io_mergeDocument == null)
            {
                Exception ex = new ArgumentNullException("io_mergeDocument");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", io_mergeDocument);

                xmlDocument.PreserveWhitespace = true;

                // Without an impression file, nothing is added to the merge document.
                if (File.Exists(this.m_userESealImpressionFilePath))
                {
                    CIwFile.Load(ref xmlDocument, this.m_userESealImpressionFilePath);

                    //依拠先のEシールがあることを確認して再度インポートする処理
                    //印影のみリストを取得
                    //Eシールがこの段階で読み込まれていないと何も印影データが吸い込まれない。
                    bool isChanged = false;
                    foreach (XmlNode node in xmlDocument.GetESealElements(RootTags.ESeal, ESeals.Impression))
                    {
                        //存在確認
                        bool result = false;
                        //依拠先のIDをリストのIDから取得し
                        string relianceId = node.GetNodeValue(ESealTags.ImpressionRelianceOn, (string)null);

                        //Xml内に依拠するEシールがあるかどうかを確認する。
                        if (relianceId != null && io_mergeDocument.GetElementById(relianceId) != null)
                        {
                            XmlNode copyNode = io_mergeDocument.ImportNode(node, true);
                            //Xmlに足す
                            io_mergeDocument.DocumentElement.AppendChild(copyNode);
                            //chackフラグを立てる
                            result = true;
                        }

                        //存在しないノード、不正なフォーマットのノードは削除を行う
                        if (!result)
                        {
                            //依拠先のEシールがないので削除する
                            xmlDocument.DocumentElement.RemoveChild(node);
                            //保存フラグを立てる
                            isChanged = true;
                        }
                    }

                    //保存条件を満たしていた場合に保存を行う。
                    if (isChanged)
                    {
                        //保存を行う
                        CIwFile.Save(xmlDocument, this.m_userESealImpressionFilePath);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so Initialize continues.
                CDtDefines.LOGGER.LogErrorException(e);
            }
            finally
            {
                xmlDocument = null;
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_mergeDocument);
            }
		}

		/// <summary>
		/// 印影データの登録を解除する
		/// </summary>
		/// <param name="i_document">判定対象のXMLドキュメント</param>
		/// <param name="i_relianceID">登録解除を行う印影データが依存しているEシールのID</param>
		private static bool unregistImpression(XmlDocument i_document, string i_relianceID) {
			bool ret = false;
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtESealControl.unregistImpression", "Argument1 = {0} : Argument2 = {1}", i_document, i_relianceID);

				// Builds the filter for GetESealElements; for example, the ID "A1" gives
				// ImpressionRelianceOn='A1'.
				string attribute = string.Format(
						CultureInfo.InvariantCulture,
						"{0}='{1}'",
						ESealTags.ImpressionRelianceOn.ToString(),
						i_relianceID);
				XmlNodeList impressionList = i_document.GetESealElements(
						RootTags.ESeal,
						ESeals.Impression,
						attribute);

				if (impressionList != null) {
					// Each impression that depends on the seal is marked through UnRegistESeal in
					// the same document.
					foreach (object node in impressionList) {
					  ESealXmlExtensions.CDtESealNodeExtensions.UnRegistESeal((XmlNode)node);
					}

					// Returns true if at least one impression matched. Exceptions are not caught
					// here and propagate after the end log entry.
					if (0 < impressionList.Count) {
						ret = true;
					}
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtESealControl.unregistImpression", "Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// ユーザEシールドキュメントの情報を取得する
		/// </summary>
		/// <returns>ユーザEシールXmlドキュメント</returns>
		private static IXPathNavigable getUserESealDocumet() {
			string filePath =
				Path.Combine(
						CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral),
						s_userESealFileName);

			// A missing user file is first created from the default file.
			if (!File.Exists(filePath)) {
				//ファイルが無いときは、新たに作ってfilePathに保存する。
				initializeUserESealData(filePath);
			}

			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.PreserveWhitespace = true;
			// Every call reads the file again from disk.
			CIwFile.Load(ref xmlDocument, filePath);

			return xmlDocument;
		}

		/// <summary>
		/// Eシールファイルが存在しない場合の初期化処理
		/// </summary>
		/// <param name="i_userESealFilePath">Eシールファイルパス</param>
		private static void initializeUserESealData(string i_userESealFilePath) {

			//Eシールファイルの初期化処理
			try {
				//Eシールファイルのパスを取り出す
				string filePath = CDtFolderControl
					.GetCommonFolderPath(LocaleType.Neutral);
				// Copies the default file unchanged to the given path. Failures are logged and
				// rethrown.
				filePath = Path.Combine(filePath, s_defaultESealFileName);

				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.PreserveWhitespace = true;
				//Eシールファイルの読み込みと保存
				CIwFile.Load(ref xmlDocument, filePath);
				CIwFile.Save(xmlDocument, i_userESealFilePath);
			} catch (Exception ex) {
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		}

        #region インポート/エクスポート

        /// <summary>
        /// インポートするESealデータに現在のメジャーバージョンより高いバージョンが含まれていないかを確認する
        /// </summary>
        /// <param name="i_importData">アプリケーションごとに取り扱うデータのフォーマットを持つデータ</param>
        /// <returns>含まれていない場合はtrue、含まれている場合はfalse。</returns>
        private static bool checkImportFileMajorVersion(IXPathNavigable i_importData) {
            bool result = false;
            
            XmlNode node = i_importData as XmlNode;

            int majorVersion;
            // The major version element must parse as an integer no greater than 1: "1" passes,
            // while "2" and "abc" fail. A missing element throws, and the caller catches it.
            if (node != null &&
                int.TryParse(node.SelectSingleNode(EXPORT_SETTING_FILE_MAJOR_VERSION_TAG).InnerText, out majorVersion) &&
                majorVersion <= EXPORT_SETTING_FILE_ESEAL_MAJOR_VERSION) {
                result = true;
            }

            return result;
        }


        #endregion

        /// <summary>
        /// Builds and marks the settings export files that GetImportSettingData and MergeESealData
        /// read later.
        /// </summary>
        private static class CDtESealControl4Export {

			/// <summary>
			/// 指定されたEシールデータから一時ファイルをインポートするためのファイルを生成します。
			/// </summary>
			/// <param name="i_eSealDataList">Eシールファイル作成対象となるEシールデータのリスト。</param>
			/// <param name="i_savePath">保存先のパス。</param>
			public static void CreateFileWithSelectedESealData(IList<CDtESealData> i_eSealDataList, string i_savePath) {
				if (i_eSealDataList == null) {
					throw new ArgumentNullException("i_eSealDataList");
				}

				XmlDocument xmlDocument = new XmlDocument();
				// Starts from the header so the DTD ID declaration is present. The version
				// elements come before the seals.
				xmlDocument.LoadXml(ESEAL_XML_HEADER);

				XmlNode esealsNode = xmlDocument.SelectSingleNode("iWDTESeal");

				//メジャーバージョンを取り込む
				XmlNode node = xmlDocument.CreateNode(XmlNodeType.Element, EXPORT_SETTING_FILE_MAJOR_VERSION_TAG, null);
				node.InnerText = EXPORT_SETTING_FILE_ESEAL_MAJOR_VERSION.ToString(CultureInfo.InvariantCulture);
				esealsNode.AppendChild(node);

				//マイナーバージョンを取り込む
				node = xmlDocument.CreateNode(XmlNodeType.Element, EXPORT_SETTING_FILE_MINOR_VERSION_TAG, null);
				node.InnerText = EXPORT_SETTING_FILE_ESEAL_MINOR_VERSION.ToString(CultureInfo.InvariantCulture);
				esealsNode.AppendChild(node);

				foreach (CDtESealData data in i_eSealDataList) {
					XmlNode xmlSaveData =
							xmlDocument.CreateNode(
									XmlNodeType.Element,
									ESealXmlExtensions.RootTags.ESeal.ToString(),
									null);

					XmlAttribute attribute = xmlDocument.CreateAttribute(ESealXmlExtensions
						.ESealAttributes.ESealId.ToString());
					// 登録済みまたは変更済みのEシールの場合のみ、IDを再設定する（ただし一回だけ）
					if (data.IsRegistered && !data.IsSettingExported || data.IsModified && !data.IsSettingExported)
					{
						attribute.Value = Guid.NewGuid().ToString();
						data.ESealID = attribute.Value;
						data.IsSettingExported = true;
					}
					else
					{
						attribute.Value = data.ESealID;
					}

					xmlSaveData.Attributes.Append(attribute);
					attribute = xmlDocument.CreateAttribute(ESealXmlExtensions.ESealAttributes.ESeals.ToString());
					attribute.Value = data.ESeal.ToString();
					xmlSaveData.Attributes.Append(attribute);

					attribute = xmlDocument.CreateAttribute(ESealXmlExtensions.ESealAttributes.IsVisible.ToString());
					attribute.Value = data.IsVisible.ToString();
					xmlSaveData.Attributes.Append(attribute);

					// The edit flags are cleared while the node is built, so the export file
					// carries no edit marks. finally restores them even if makeESealNode throws.
					bool isRegistered = data.IsRegistered;
					bool isModified = data.IsModified;
					bool isMoved = data.IsMoved;
					try {
						data.IsRegistered = false;
						data.IsModified = false;
						data.IsMoved = false;
						makeESealNode(xmlSaveData, data);
						esealsNode.AppendChild(xmlSaveData);
					} finally {
						// 編集状態を元に戻す
						data.IsRegistered = isRegistered;
						data.IsModified = isModified;
						data.IsMoved = isMoved;
					}
				}

				xmlDocument.PreserveWhitespace = true;
				CIwFile.Save(xmlDocument, i_savePath);
			}

			/// <summary>
			/// 指定されたEシールデータから一時ファイルをインポートするためのファイルに修正箇所及び削除フラグを挿入します。
			/// </summary>
			/// <param name="i_eSealDataList">Eシールファイル作成対象となるEシールデータのリスト。</param>
			/// <param name="i_temporaryFilePath">一時ファイルのパス。</param>
			public static void InsertExportMarkInTemporaryFile(IList<CDtESealData> i_eSealDataList, string i_temporaryFilePath) {
				if (i_eSealDataList == null) {
					throw new ArgumentNullException("i_eSealDataList");
				}
				// A null path raises ArgumentNullException and an empty path raises
				// ArgumentException.
				if (string.IsNullOrEmpty(i_temporaryFilePath)) {
					if (i_temporaryFilePath == null)
						throw new ArgumentNullException("i_temporaryFilePath");
					else if (string.IsNullOrEmpty(i_temporaryFilePath))
						throw new ArgumentException("path string empty.", "i_temporaryFilePath");
				}

				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.PreserveWhitespace = true;
				CIwFile.Load(ref xmlDocument, i_temporaryFilePath);
				XmlNode esealsNode = xmlDocument.SelectSingleNode("iWDTESeal");

				XmlNodeList tempEsealDatas = esealsNode.SelectNodes("ESeal");

				//一時ファイルのユーザンド所の取得
				Dictionary<CDtESealData, XmlNode> savingESealDatas = new Dictionary<CDtESealData, XmlNode>();
				// Pairs each User seal of the temporary file with the first data item that has the
				// same name, skipping seals marked Removed. A second temporary seal matching the
				// same item makes Dictionary.Add throw.
				foreach (XmlNode tempEsealData in tempEsealDatas) {
					XmlNode eSealNameNode = tempEsealData.SelectSingleNode(ESealXmlExtensions.ESealTags.Name.ToString());
					if (eSealNameNode != null) {
						XmlNode esealTypeNode = tempEsealData.Attributes.GetNamedItem(ESealXmlExtensions.ESealAttributes.ESeals.ToString());
						// Enum.Parse is case-sensitive. An unknown ESeals value throws and ends
						// the method.
						if (esealTypeNode != null && (ESeals)Enum.Parse(typeof(ESeals), esealTypeNode.Value) == ESeals.User) {
							CDtESealData corresponded = i_eSealDataList.FirstOrDefault(eSealData => eSealNameNode.InnerText.Equals(eSealData.Name));
							if (corresponded != null) {
								XmlNode removedNode = tempEsealData.SelectSingleNode((ESealXmlExtensions.ESealEdits.Removed.ToString()));
								bool removedFlag = false;
								bool removedResult;
								if (removedNode != null && bool.TryParse(removedNode.InnerText, out removedResult)) {
									removedFlag = removedResult;
								}
								if (!removedFlag) {
									savingESealDatas.Add(corresponded, tempEsealData);
								}
							}
						}
					}
				}

				//存在するものを外に出す
				foreach (CDtESealData data in savingESealDatas.Keys) {
					XmlNode xmlSaveData =
							xmlDocument.CreateNode(
									XmlNodeType.Element,
									ESealXmlExtensions.RootTags.ESeal.ToString(),
									null);

					// The replacement node takes the data's ID, attributes and content.
					XmlAttribute attribute = xmlDocument.CreateAttribute(ESealXmlExtensions.ESealAttributes.ESealId.ToString());
					attribute.Value = data.ESealID;
					xmlSaveData.Attributes.Append(attribute);
					attribute = xmlDocument.CreateAttribute(ESealXmlExtensions.ESealAttributes.ESeals.ToString());
					attribute.Value = data.ESeal.ToString();
					xmlSaveData.Attributes.Append(attribute);

					attribute = xmlDocument.CreateAttribute(ESealXmlExtensions.ESealAttributes.IsVisible.ToString());
					attribute.Value = data.IsVisible.ToString();
					xmlSaveData.Attributes.Append(attribute);

					makeESealNode(xmlSaveData, data);

					//変更記録
					XmlNode exportedNode = xmlDocument.CreateNode(XmlNodeType.Element, ESealXmlExtensions
						.ESealEdits.Exported.ToString(), null);
					// Writes "True". For modified data, the mark also stores the temporary seal's
					// old ID, which mergeModifyESealData reads back.
					exportedNode.InnerText = true.ToString();
					if(data.IsModified) {
						XmlNode savingNode = savingESealDatas[data].Attributes.GetNamedItem(ESealXmlExtensions.ESealAttributes.ESealId.ToString());
						if (savingNode != null) {
							XmlAttribute revisedAttribute = xmlDocument.CreateAttribute(ESealXmlExtensions.ESealAttributes
								.ESealId.ToString());
							revisedAttribute.Value = savingNode.InnerText;
							exportedNode.Attributes.Append(revisedAttribute);
						}
					}
					xmlSaveData.AppendChild(exportedNode);

					// The old temporary node is removed and the new one is appended at the end, so
					// marked seals move to the end of the file.
					esealsNode.RemoveChild(savingESealDatas[data]);
					esealsNode.AppendChild(xmlSaveData);
				}

				// Saves the marked temporary file back to the same path.
				CIwFile.Save(xmlDocument, i_temporaryFilePath);//一時ファイルの保存を行う
			}
        }
	}
}
