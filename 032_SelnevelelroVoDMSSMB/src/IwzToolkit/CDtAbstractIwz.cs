/*
 * Base for a library's hidden XML control file. It opens the file through OpenFileStream, which
 * turns .NET I/O exceptions into DMS exceptions, and holds the resulting FileStream together with
 * an XmlDocument that subclasses fill in LoadToMemory. SaveToFile writes that document back.
 * Callers open with OpenFile, load or edit XmlDoc, save, then call CloseFile; OpenFile closes any
 * stream it still holds before opening a new one. New files start from template text taken from a
 * file on disk or, if none is found, from an embedded resource chosen by m_isUsedCrawl. Static
 * helpers convert item properties to and from XML elements and find or remove them by item name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Globalization;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.Logger;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.SMB.IwzToolkit
{
	/// <summary>
	/// Iwzのfooter部の書き込みを行うクラス
	/// </summary>
	abstract class CDtAbstractIwz : CDtItemPropertyXmlConverter
	{
		/// <summary>
		/// 文字数数制限無しの場合
		/// </summary>
		protected const int MAX_STRING_LENGTH = 0;

		/// <summary>
		/// ファイルからXmlDocumentに情報を読みだす
		/// </summary>
		public abstract void LoadToMemory();
		
		/// <summary>
		/// Ｓｔｒｅａｍ
		/// </summary>
		protected FileStream Stream { get; set; }

		/// <summary>
		/// IWZC を開き Stream と Reader のない初期状態に設定する
		/// </summary>
		/// <param name="i_iwzFileOpenMode">IWZC を開くモード</param>
		/// <exception cref="CDtAccessDeniedException">ファイルが見つからなかった場合の例外</exception>
		/// <exception cref="CDtItemLockedException">すでにファイルが使用されていた場合の例外</exception>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス権限が無い場合の例外</exception>
		/// <exception cref="CDtArgumentException">存在しないドライブ指定の場合の例外</exception>
		public virtual void OpenFile(DtIwzFileOpenMode i_iwzFileOpenMode)
		{
			// Closing first means a second OpenFile replaces the stream it already holds instead
			// of keeping two handles open on the file.
			this.CloseFile();

			// The mode decides the access. Read opens for reading and lets others read. Write
			// deletes the file and recreates it, and Create recreates it without deleting; both of
			// these are exclusive.
			this.Stream = OpenFileStream(this.FilePath, i_iwzFileOpenMode);
			
			// File.SetAttributes replaces the whole attribute set, so a file opened for writing
			// ends up with Hidden alone, and flags such as ReadOnly or Archive are cleared.
			if (i_iwzFileOpenMode != DtIwzFileOpenMode.Read) {
				File.SetAttributes(this.FilePath, FileAttributes.Hidden);
			}

			// CloseFile checks this flag. It is set only after the open has succeeded, so a failed
			// open leaves it unchanged.
			this.IsFileOpened = true;
		}
		/// <summary>
		/// iwzファイルを閉じる
		/// </summary>
		public void CloseFile()
		{
			// Does nothing when no file is open, so it can be called more than once and before any
			// OpenFile.
			if (this.IsFileOpened){
				//読み込みのために開いたiwzであれば容量が大きいのでFlushを行わない
				this.Stream.Close();
				// Resetting the flag lets a later OpenFile, or a caller checking IsFileOpened, see
				// that the file is closed.
				this.Stream.Dispose();
				this.IsFileOpened = false;
			}
		}

		/// <summary>
		/// 更新後のＩＷＺ（ＩＷＵ）ファイルを保存する。
		/// </summary>
		public void SaveToFile()
		{
			//xml保存
			this.XmlDoc.Save(this.Stream);
			//ファイルに書き込み
			this.Stream.Flush();
		}

		/// <summary>
		/// IWZC，IWZのファイルパス
		/// </summary>
		internal string FilePath { get; set; }

		/// <summary>
		/// IWenergyライブラリーコントロールファイル情報
		/// </summary>
		internal XmlDocument XmlDoc { get; set; }
			
		/// <summary>
		/// IWZファイルが開かれているかどうか
		/// </summary>
		public bool IsFileOpened { get; set; }

		/// <summary>
		/// .Net Framework ファイルのオープン
		/// </summary>
		/// <remarks>
		///	 外部から直接使用はしないで下さい
		///	 呼出す例外をdmsのものに変換するラッパです
		/// </remarks>
		/// <param name="i_filePath">ファイル名</param>
		/// <param name="i_fileMode">ファイルの作成および作成方法</param>
		/// <param name="i_fileAccess">ファイルへのアクセス方法</param>
		/// <param name="i_fileShare">ファイルとしてアクセスする権利</param>
		/// <returns>ファイルストリーム</returns>
		/// <exception cref="CDtItemNotFoundException">指定された名前のファイル、ディレクトリまたはドライブが存在しない</exception>
		/// <exception cref="CDtArgumentException">指定されたパスが無効である (マップされていないドライブにあるなど)またはファイルモード、アクセス、共有の 3 つの組み合わせが無効である</exception>
		/// <exception cref="CDtArgumentException">指定された path が、最大長を超えています</exception>
		/// <exception cref="CDtAccessDeniedException">指定された path が見つかりませんでした</exception>
		/// <exception cref="CDtArgumentException">指定された path は無効です。 (マップされていないドライブにあるなど)</exception>
		/// <exception cref="CDtArgumentException">パス 引数の値がArgumentExceptionを投入したCからC ++/CLIからマネージコードからスローされた</exception>
		/// <exception cref="CDtItemNotFoundException">指定されたパスが無効である (マップされていないドライブにあるなど)</exception>
		/// <exception cref="CDtItemLockedException">共有違反が起こった場合</exception>
		/// <exception cref="CDtUnauthorizedAccessException">保護されたシステム ファイルを開こうとした場合</exception>
		/// <exception cref="CDtArgumentException">ファイル モード引数が無効である場合</exception>
		private static FileStream dotnetFileOpenWrapper ( string i_filePath, System.IO.FileMode i_fileMode, System.IO.FileAccess i_fileAccess, System.IO.FileShare i_fileShare )
		{
			// Each .NET exception is mapped to a DMS exception that carries the path. The catch
			// order matters because several of these types derive from ArgumentException or
			// IOException.
			try
			{
				return System.IO.File.Open(i_filePath, i_fileMode, i_fileAccess, i_fileShare);
			}
			catch (ArgumentNullException exception) {
				// ArgumentNullException and ArgumentOutOfRangeException must come before
				// ArgumentException, their base class, or their handlers could never be reached;
				// this one means the path was null.
				throw CDtArgumentException.NewInstance("Argument is illegal. Path=null", exception);
			}
			catch (ArgumentOutOfRangeException exception) {
				throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, exception);
			}
			catch (ArgumentException exception) {
				throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, exception);
			}
			catch (PathTooLongException exception) {
				throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, exception);
			}
			catch (DirectoryNotFoundException exception) {
				// DirectoryNotFoundException, like PathTooLongException and FileNotFoundException,
				// derives from IOException, so it must be caught before the general IOException
				// handler.
				throw CDtItemNotFoundException.NewInstance("Argument is illegal. Path=" + i_filePath, exception);
			}
			catch (FileNotFoundException exception) {
				// A missing file is reported as access denied, not as item not found, which
				// matters to callers that catch by exception type.
				throw CDtAccessDeniedException.NewInstance("File not founded. Path=" + i_filePath, exception);
			}
			catch (IOException exception) {
				// Any other IOException, such as a sharing violation when another process holds
				// the file, is reported as a locked item.
				throw CDtItemLockedException.NewInstance("File open failed. Path=" + i_filePath, exception);
			}
			catch (UnauthorizedAccessException exception) {
				throw CDtUnauthorizedAccessException.NewInstance("File open failed. Path=" + i_filePath, exception);
			}
			catch (NotSupportedException exception) {
				// NotSupportedException comes from paths in a form File.Open rejects, such as a
				// colon in the middle of the path.
				throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, exception);
			}
		}

		/// <summary>
		///  .Net Framework ファイルオープン処理
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="i_iwzFileOpenMode">ファイルモード</param>
		/// <exception cref="CDtItemNotFoundException">指定された名前のファイル、ディレクトリまたはドライブが存在しない</exception>
		/// <exception cref="CDtArgumentException">指定されたパスが無効である (マップされていないドライブにあるなど)またはファイルモード、アクセス、共有の 3 つの組み合わせが無効である</exception>
		/// <exception cref="CDtArgumentException">指定された path が、最大長を超えています</exception>
		/// <exception cref="CDtAccessDeniedException">指定された path が見つかりませんでした</exception>
		/// <exception cref="CDtArgumentException">指定された path は無効です。 (マップされていないドライブにあるなど)</exception>
		/// <exception cref="CDtArgumentException">パス 引数の値がArgumentExceptionを投入したCからC ++/CLIからマネージコードからスローされた</exception>
		/// <exception cref="CDtItemNotFoundException">指定されたパスが無効である (マップされていないドライブにあるなど)</exception>
		/// <exception cref="CDtItemLockedException">共有違反が起こった場合</exception>
		/// <exception cref="CDtUnauthorizedAccessException">保護されたシステム ファイルを開こうとした場合</exception>
		/// <exception cref="CDtArgumentException">ファイル モード引数が無効である場合</exception>
		protected static FileStream OpenFileStream(string i_filePath, DtIwzFileOpenMode i_iwzFileOpenMode)
		{
			// These defaults give read-only access that still lets others read; they apply to
			// DtIwzFileOpenMode.Read and to any value not listed below.
			FileMode fileMode = FileMode.Open;
			FileAccess fileAccess = FileAccess.Read;
			FileShare fileShare = FileShare.Read;
			if (i_iwzFileOpenMode == DtIwzFileOpenMode.Write) {
				// Deleting first means FileMode.Create never meets an existing file. On Windows,
				// replacing an existing hidden file with FileMode.Create is refused with an access
				// error, and these files are set Hidden.
				CDtCommonItemOperation.DotnetFileDeleteWrapper(i_filePath);
				fileMode = FileMode.Create;
				fileAccess = FileAccess.ReadWrite;
				fileShare = FileShare.None;
			} else if (i_iwzFileOpenMode == DtIwzFileOpenMode.Create) {
				// Create differs from Write only in skipping the delete, so it suits paths where
				// no file exists yet.
				fileMode = FileMode.Create;
				fileAccess = FileAccess.ReadWrite;
				fileShare = FileShare.None;
			}
			// All modes go through the wrapper, so callers see only DMS exceptions.
			return dotnetFileOpenWrapper(i_filePath, fileMode, fileAccess, fileShare);
		}


		/// <summary>
		/// ライブラリを作るのに用いるテンプレートを読み込む
		/// </summary>
		/// <exception cref="CDtAccessDeniedException">テンプレート用ファイルが無い場合の例外</exception>
		/// <returns>テンプレートの文字列</returns>
		protected string loadTemplate()
		{
			string template = null;
			Stream templateFileStream = null;
			try {
				// Comes from the first existing candidate file or, if there is none, from an
				// embedded resource.
				templateFileStream = getTemplateFileStream();
				// The reader takes ownership of the stream: disposing it at the end of the using
				// block also disposes the stream.
				using (TextReader templateReader = new StreamReader(templateFileStream, Encoding.UTF8))
				{
					//リーダーが作れたらGCに任せて以後deferする
					templateFileStream = null;
		
					// The template is read whole as UTF-8 text; callers fill its numbered
					// placeholders afterwards.
					template = templateReader.ReadToEnd();
					templateReader.Close();
				}
			} finally {
				// This path is reached with a stream only when the StreamReader constructor threw,
				// because the local is cleared as soon as the reader exists.
				if (templateFileStream != null) {
					templateFileStream.Close();
					templateFileStream.Dispose();
				}
			}
			return template;
		}
		
		/// <summary>
		/// テンプレート用のストリームを返す
		/// </summary>
		/// <returns>ストリーム</returns>
		private Stream getTemplateFileStream() 
		{
			Stream templateFileStream = null;
			// Candidates are tried in the order the subclass returns them, and the first existing
			// file is used.
			foreach (string templateFilePath in getTemplateFilePath()) {
				// Null or empty entries and paths with no file are skipped. A file that exists but
				// cannot be opened lets the FileStream exception escape instead of moving on to
				// the next path.
				if (string.IsNullOrEmpty(templateFilePath) == false
				    && File.Exists(templateFilePath)) 
				{
					//ストリームが作れるかどうかを確認
					templateFileStream = new FileStream(
						templateFilePath,
						System.IO.FileMode.Open, System.IO.FileAccess.Read,
						System.IO.FileShare.Read);
					if (templateFileStream != null) {
						break;
					}
				}
				
			}
			
			//ファイルが見つからなければリソース
			if (templateFileStream == null) {
				// When no file is found, m_isUsedCrawl chooses between the two embedded resources.
				// GetManifestResourceStream returns null if the name is not in the assembly.
				if (m_isUsedCrawl) {
					templateFileStream = this.GetType().Assembly.GetManifestResourceStream(TemplateResource);
				} else {
					templateFileStream = this.GetType().Assembly.GetManifestResourceStream(NonCrawlTemplateResource);
				}
			}

			return templateFileStream;
		}
		
		/// <summary>
		/// テンプレート用ファイル格納箇所の配列を返す
		/// </summary>
		/// <returns>テンプレート用ファイル格納箇所の配列</returns>
		protected abstract IList<string> getTemplateFilePath() ;

		/// <summary>
		/// テンプレート用ファイルのリソース名を返す
		/// </summary>
		protected abstract String TemplateResource { get; }
		
		/// <summary>
		/// 非クロールテンプレート用ファイルのリソース名を返す
		/// </summary>
		protected abstract String NonCrawlTemplateResource { get; }
#region XmlAttributeHelperMethods
		
		/// <summary>
		/// 指定されたＩｔｅｍＰｒｏｐｅｒｔｙのＩｎｄｅｘ値を取得する。存在しない時は-1を返す
		/// </summary>
		internal static int getPropertyIndex(XmlNode i_targetNode, string i_targetId)
		{
			// A null id is an error, but a null node only means not found and returns -1.
			if (i_targetId == null) {
				throw CDtArgumentException.NewInstance("Argument i_targetId is null.");
			}
			int returnValue = -1;
			if (i_targetNode == null) {
				return returnValue;
			}

			XmlElement itemPropertyElement;

			XmlNodeList nodes = i_targetNode.ChildNodes;
			int length = nodes.Count;
			if (length < 1) {
				return returnValue;
			}

			// The search runs from the last child back, so the last match wins: with children
			// named A, B, A and id A, the result is 2, not 0.
			for (int i = length - 1; i >= 0; i--) {
				// Every child must be an element, because each one is cast to XmlElement; a text,
				// comment or whitespace node would make the cast throw.
				itemPropertyElement = (XmlElement)nodes[i];
				// The match is exact and case-sensitive on the item-name attribute; a child
				// without that attribute gives an empty string and does not match a non-empty id.
				if (i_targetId.Equals(itemPropertyElement.GetAttribute(AttributeNameItemName))) {
					return i;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// XmlNodeから、アイテムプロパティ要素を削除する
		/// </summary>
		/// <param name="i_targetNode">削除対象のXmlNode</param>
		/// <param name="i_property">削除対象のCDtItemProperty</param>
		/// <returns>削除が行われたかどうか</returns>
		/// <exception cref="CDtArgumentException">引数が null の場合</exception>
		internal static bool removeItemPropertyElementFromXmlNode(XmlNode i_targetNode, CDtItemProperty i_property)
		{
			if (i_property == null) {
				throw CDtArgumentException.NewInstance("Argument i_property is null.");
			}
			
			// Delegates using the property's Item name as the key.
			return removeItemPropertyElementFromXmlNode(i_targetNode, i_property.Item);
		}

		/// <summary>
		/// XmlNodeから、アイテムプロパティ要素を削除する
		/// </summary>
		/// <param name="i_targetNode">削除対象のXmlNode</param>
		/// <param name="i_propertyName">削除対象Item名</param>
		/// <returns>削除が行われたかどうか</returns>
		/// <exception cref="CDtArgumentException">引数が null の場合</exception>
		internal static bool removeItemPropertyElementFromXmlNode(XmlNode i_targetNode, string i_propertyName)
		{
			// Unlike getPropertyIndex, this method rejects a null node instead of treating it as
			// no match.
			if (i_targetNode == null) {
				throw CDtArgumentException.NewInstance("Argument i_targetNode is null.");
			}

			bool returnValue = false;
			int replacePropertyIndex;
			// Only one element is removed, the last one with that name, so any earlier duplicates
			// stay.
			replacePropertyIndex = getPropertyIndex(i_targetNode, i_propertyName);
			if (0 <= replacePropertyIndex) {
				i_targetNode.RemoveChild(i_targetNode.ChildNodes[replacePropertyIndex]);
				returnValue = true;
			}

			return returnValue;
		}

		/// <summary>
		/// プロパティvalueの値をXMLファイルに記載する文字列に変換する
		/// </summary>
		private static string ConvertItemPropertyValueToString(object i_Value)
		{
			if (i_Value == null) {
				throw CDtArgumentException.NewInstance("Argument i_Value is null.");
			}
			
			string value = "";
			// Doubles use the round-trip format with the invariant culture, so 0.1 is written as
			// 0.1 with a dot whatever the locale, and it parses back to the same value.
			if (i_Value is double) {
				value = ((double) i_Value).ToString("R", CultureInfo.InvariantCulture);
			} else if (i_Value is DateTime) {
				// ToUniversalTime treats a value of Unspecified kind as local. Every field has a
				// fixed width, so a time of 9:05:07 plus 5 ms is written as 09:05:07.005 after the
				// date.
				DateTime datetime = (DateTime)i_Value;
				//なお、代入時にUTCに変換されているはずだが、ここで明示しておく。
				datetime = datetime.ToUniversalTime();
				
				// ユニバーサルタイム形式に変更。
				value = string.Format(CultureInfo.InvariantCulture, 
				                      "{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}", 
				                      datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute, datetime.Second, datetime.Millisecond);
			} else {
				// Any value that is not a double, DateTime or string is rejected; an int of 5
				// throws instead of becoming "5".
				value = i_Value as string;
				if (value == null)
				{
					throw CDtArgumentException.NewInstance("Argument i_Value isn't supported type.");
				}
			}
			return value;
		}
		
		
		/// <summary>
		/// 指定されたルートにItemProperty情報の要素を付加する（Valueは入れない）
		/// </summary>
		/// <returns> 追加された要素</returns>
		internal static XmlElement ConvertItemPropertyToXmlElementWithoutValue(CDtItemProperty i_property, XmlDocument i_xmlDocument)
		{
			if (i_property == null) {
				throw CDtArgumentException.NewInstance("Argument i_property is null.");
			}
			if (i_xmlDocument == null) {
				throw CDtArgumentException.NewInstance("Argument i_xmlDocument is null.");
			}
			
			XmlElement itempropertyElement = i_xmlDocument.CreateElement(NodeNameItemPropertyElement,"");
			// String properties get xml:space="preserve" so that leading, trailing or repeated
			// whitespace in the value survives a reload.
			if(i_property.Format.FullName.Equals("System.String"))
			{
				itempropertyElement.SetAttribute("xml:space", "preserve");
			}

			itempropertyElement.SetAttribute(AttributeNameItemName, i_property.Item);
			itempropertyElement.SetAttribute(AttributeNameTypeName, i_property.Format.FullName);
			itempropertyElement.SetAttribute(AttributeNameCanonicalName, i_property.CanonicalName);
			itempropertyElement.SetAttribute(AttributeNameDisplayName, i_property.DisplayName);

			// Booleans are written with bool.ToString, which gives True or False.
			itempropertyElement.SetAttribute(AttributeNameIsRequired, i_property.IsRequired.ToString());
			itempropertyElement.SetAttribute(AttributeNameIsVisible, i_property.IsVisible.ToString());
			itempropertyElement.SetAttribute(AttributeNameSearchable, i_property.IsSearchable.ToString());
			// Every type other than BASIC_ITEM_PROPERTY is written as Extension.
			if (i_property.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY) {
				itempropertyElement.SetAttribute(AttributeNameElrovoImplType, "Basic");
			}else{
				itempropertyElement.SetAttribute(AttributeNameElrovoImplType, "Extension");
			}
			itempropertyElement.SetAttribute(AttributeNameUserEditable, i_property.IsUserEditable.ToString());
			itempropertyElement.SetAttribute(AttributeNameSystemEditable, i_property.IsSystemEditable.ToString());
			return itempropertyElement;
		}
		/// <summary>
		/// 指定したＸｍｌドキュメントにアイテムプロパティを変換したＸｍｌ要素を作る
		/// </summary>
		/// <param name="i_property">アイテムプロパティオブジェクト</param>
		/// <param name="i_xmlDocument">生成したＸｍｌ要素を加えるＸｍｌドキュメント</param>
		/// <exception cref="CDtArgumentException">引数が null の場合</exception>
		/// <returns> 追加された要素</returns>
		internal static XmlElement ConvertItemPropertyToXmlElement(CDtItemProperty i_property, XmlDocument i_xmlDocument)
		{
			// The attributes are built first; the value, if there is one, becomes a single text
			// child.
			XmlElement itempropertyElement = ConvertItemPropertyToXmlElementWithoutValue(i_property, i_xmlDocument);
			
			if (i_property == null) {
				throw CDtArgumentException.NewInstance("Argument i_property is null.");
			}
			if (i_xmlDocument == null) {
				throw CDtArgumentException.NewInstance("Argument i_xmlDocument is null.");
			}

			// A null Value leaves the element without children, and
			// ConvertXmlElementToItemProperty reads that back as no value.
			if (i_property.Value != null) {
				string value = ConvertItemPropertyValueToString(i_property.Value);
				itempropertyElement.AppendChild(i_xmlDocument.CreateTextNode(value));
			}
			return itempropertyElement;
		}
		
		/// <summary>
		/// XmlElementからアイテムプロパティ情報の要素を取得する(属性)
		/// </summary>
		///<returns>アイテムプロパティ</returns>
		protected static CDtItemProperty ConvertXmlElementToItemProperty(System.Xml.XPath.IXPathNavigable i_navigable)
		{
			// The navigator starts on the element itself, so both the attribute read and
			// MoveToFirstChild refer to that element.
			System.Xml.XPath.XPathNavigator i_element = i_navigable.CreateNavigator();
			CDtItemProperty returnProperty = CDtItemPropertyXmlConverter.ConvertXmlElementToItemPropertyWithoutValue(i_element);
			
			//Ver0.0.0.22では10MB以上の文字列は登録できないため、10Mに拡張し10MB以上の文字列が入ることが在り得ることの対応
			if ("System.String".Equals(returnProperty.Format.FullName)) {
				returnProperty.MaxLength = MAX_STRING_LENGTH;
				returnProperty.TextType = DtTextType.Note;
			}
			
			//値が格納されているか確認
			if (i_element == null) {
				throw CDtArgumentException.NewInstance("Argument i_element is null.");
			}
			// MoveToFirstChild lands on the text child written by ConvertItemPropertyToXmlElement;
			// an element with no child leaves Value unset.
			if (i_element.MoveToFirstChild()) {
				// The text is parsed using the Format type read from the element's attributes.
				returnProperty.Value = CDtItemPropertyXmlConverter.ConvertStringToItemPropertyValue(i_element.Value, returnProperty.Format);
			}


			return returnProperty;
		}
#endregion XmlAttributeHelperMethods
	
		/// <summary>
		/// テンプレート用リソースファイルのクロールトークン
		/// true:クロール表示属性を利用するテンプレートを参照する / false:クロール表示属性を利用しないテンプレートを参照する
		/// </summary>
		protected bool m_isUsedCrawl = true;

		/// <summary>
		/// protected デフォルトコンストラクタ。継承クラスから呼ぶ。
		/// </summary>
		protected CDtAbstractIwz()
		{
		}

		/// <summary>
		/// One static logger is shared by every instance and every subclass.
		/// </summary>
		protected static CIwLogger s_logger = CIwLogManager.GetLogger("tocolHandlerSMB");
	}
}
