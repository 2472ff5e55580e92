/*
 * Reads and creates a library's control file, a hidden dt.iwu XML file whose CabinetProperties
 * element holds item properties. OpenFile first checks that the file appears in its directory
 * listing and only then opens it. LoadToMemory parses the file and keeps the CabinetProperties
 * node, which SetCabinetProperty edits in memory before the caller saves. CreateNewIwz instead
 * writes a new file from the template, filling in the library display name found in Cabinets.xml
 * and the current Windows user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using System.Text;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.SMB.IwzToolkit
{
	/// <summary>
	/// ライブラリアクセス用クラス。Footer,Facets情報を保持する。（ヘッダーは一部）
	/// </summary>
	class CDtCabinetIwz : CDtAbstractIwz
	{
		/// <summary>
		/// プロパティ定義ＸＭＬノード名
		/// </summary>
		protected const string XMLNODE_PROPERTY_DESCRIPTIONS = "PropertyDescriptions";

		/// <summary>
		/// キャビネットプロパティＸＭＬノード名
		/// </summary>
		protected const string XMLNODENAME_CABINET_PROPERTIES = "CabinetProperties";

		/// <summary>
		/// iwz拡張子（アルファベットで記入すること）
		/// </summary>
		public const string IWZC_FILE_NAME = "dt.iwu";
		protected const string FILE_EXTENSION_WITHOUT_COMMA = "iwu";

		/// <summary>
		/// キャビネットプロパティＸＭＬノード
		/// </summary>
		protected XmlNode m_cabinetPropertiesNode;


		/// <summary>
		/// コンストラク
		/// </summary>
		/// <remarks>
		/// IWUファイルを新規作成する。
		/// </remarks>
		/// <param name="filePath">ライブラリーコントロールファイルのパス</param>
		public CDtCabinetIwz(string filePath)
		{
			// Only stores the path; nothing is read or created until OpenFile or CreateNewIwz is
			// called.
			FilePath = filePath;
		}

		/// <summary>
		/// コンストラク
		/// </summary>
		/// <remarks>
		/// IWUファイルを新規作成する。
		/// </remarks>
		/// <param name="filePath">ライブラリーコントロールファイルのパス</param>
		/// <param name="isUsedCrawl">テンプレート用リソースファイルのクロールトークン（true:「クロール表示属性を利用するテンプレートを参照する」false:「クロール表示属性を利用しないテンプレートを参照する」）</param>
		public CDtCabinetIwz(string filePath,bool isUsedCrawl)
		{
			FilePath = filePath;
			// false selects the non-crawl embedded template when no template file is found on
			// disk.
			m_isUsedCrawl = isUsedCrawl;
		}

		/// <summary>
		/// IWZC を開き Stream と Reader のない初期状態に設定する
		/// </summary>
		/// <param name="i_iwzFileOpenMode">IWZC を開くモード</param>
		public override void OpenFile(DtIwzFileOpenMode i_iwzFileOpenMode)
		{
			// The existence check runs for every mode, so even Create or Write throws
			// CDtDMSIwuNotFoundException when the file is absent; new files go through
			// CreateNewIwz instead.
			this.IsIwzFileExist();
			
			base.OpenFile(i_iwzFileOpenMode);

		}
		
		/// <summary>
		/// ファイルからXmlDocumentにiwu情報を読みだす
		/// </summary>
		/// <exception cref="XmlException">XMLドキュメントが正しくない場合の例外</exception>
		public override void LoadToMemory()
		{
			this.XmlDoc = new XmlDocument();
			// With no resolver, DTDs and external entities referenced by the file are not fetched.
			this.XmlDoc.XmlResolver = null;
			try {
				// Reads from the stream's current position, so it expects a stream that has just
				// been opened.
				this.XmlDoc.Load(this.Stream);
			} catch (XmlException) {
				throw;
			}
			
			// If the file has no CabinetProperties element, the indexer returns null and the node
			// stays null.
			m_cabinetPropertiesNode = this.XmlDoc.GetElementsByTagName(XMLNODENAME_CABINET_PROPERTIES)[0];
		}


		/// <summary>
		/// iwuファイルが存在するかを確認する
		/// </summary>
		/// <exception cref="CDtDMSIwuNotFoundException">格納領域が見つからなかった場合の例外</exception>
		public void IsIwzFileExist()
		{
			// Returning normally means the file was found. An IOException from the directory
			// listing is also caught and ignored, so in that case the method returns as well.
			try {
				// The path is compared against the directory listing, ignoring case, after it has
				// been passed through ReplaceEnFromSlash.
				string[] files = Directory.GetFiles(Path.GetDirectoryName(FilePath));
				string searchIwu = CDtCommonFunctions.ReplaceEnFromSlash(FilePath);
				
				foreach (string file in files) {
					// 検索対象のIWUファイルパスと、格納領域のファイルパスを比較
					if (file.Equals(searchIwu, StringComparison.OrdinalIgnoreCase)) return;
				}
				//iwuファイル無し
				s_logger.LogWarning("IsIwzFileExist Not Found iwu File[{0}]", FilePath);
				throw CDtDMSIwuNotFoundException.NewInstance("iwu file not found. path=" + FilePath);
			
			} catch(System.UnauthorizedAccessException UAException) {
				// Access errors become CDtUnauthorizedAccessException, with the original exception
				// kept as the inner exception.
				throw CDtUnauthorizedAccessException.NewInstance(UAException.Message, UAException);
			//ドライブが存在しない場合	
			} catch(DirectoryNotFoundException) {
				s_logger.LogWarning("IsIwzFileExist Not Found iwu File Directory [{0}]", FilePath);
				// A missing directory is reported with the same exception type as a missing file.
				throw CDtDMSIwuNotFoundException.NewInstance("iwu file Directory not found. path=" + FilePath);
			//PathTooLongExceptionはこのモジュール内では起こりえないので、catchは非対象
			//ArgumentExceptionが発生した場合は、このモジュールでは想定しない(起こりえない) inner処理なので、catchは非対象
			//無名共有でディレクトリを指定した場合
			} catch(IOException) {
			}
		}

		/// <summary>
		/// キャビネットプロパティをセットする。
		///  iwu格納
		/// </summary>
		/// <param name="i_cabinetProperties">キャビネットプロパティ</param>
		public void SetCabinetProperty(IList<CDtItemProperty> i_cabinetProperties)
		{
			XmlElement oItemPropertyElement;

			// Each property replaces any element with the same item name: the old element is
			// removed and the new one appended, so replaced properties move to the end of the
			// node.
			foreach (CDtItemProperty property in i_cabinetProperties) {

				// 置き換え対象のアイテムを削除する
				// メタファイルにリプレースプロパティが無い場合は処理に影響を与えない。
				removeItemPropertyElementFromXmlNode(m_cabinetPropertiesNode, property);

				// Uses the loaded XmlDoc, so LoadToMemory must have run first; the changes stay in
				// memory until SaveToFile.
				oItemPropertyElement = ConvertItemPropertyToXmlElement(property, XmlDoc);
				m_cabinetPropertiesNode.AppendChild(oItemPropertyElement);
			}
		}
		

		/// <summary>
		/// 新規作成時に空のインデックスファイルの代わりとしてテンプレートを保存する
		/// </summary>
		/// <param name="i_cabinetPath">キャビネットパス</param>
		/// <exception cref="CDtAccessDeniedException">テンプレート用ファイルが無いか、格納先のファイルが開けない場合の例外</exception>
		public void CreateNewIwz(string i_cabinetPath)
		{
			FileStream indexFileStream = null;
			try {
				string template = loadTemplate();

				// Counts placeholders such as {0} or {3}; a template containing {0} through {3}
				// gives 4 matches and passes the check.
				MatchCollection matchReplaceHolderList = Regex.Matches(template, @"\{[0-9]*\}", RegexOptions.IgnoreCase);
				int matchCount = matchReplaceHolderList.Count;
				//以下の順で書かれている。
				//巡回ライブラリーの表示名
				//非表示のまま残っている理由不明な値(スペースを埋めてずらす方が期待通りに動く可能性があるが)
				//非表示のまま残っている理由不明な値(スペースを埋めてずらす方が期待通りに動く可能性があるが)
				//ライブラリオーナー（現状は作成者と同じユーザ名になる）
				if (matchReplaceHolderList != null && 4 <= matchCount) {
					matchCount = matchReplaceHolderList.Count;
				} else {
					throw CDtDMSException.NewInstance("iwz template file was wrong. Expected template file has 4 or over than 4's replace holde, but has " + matchCount + ".");
				}

				// Throws before any file is touched if the path has no entry in Cabinets.xml.
				string libraryName = getLibraryNameFromXml(i_cabinetPath);

				// The owner is written as the domain name, a backslash and the user name of the
				// account running the process.
				String userName = System.Environment.UserDomainName + "\\" + Environment.UserName;
				List<Object> replaceValues = new List<object>();
				// The values fill {0} to {3} in order: the display name, two empty strings, then
				// the owner.
				replaceValues.AddRange(new object[] {
					libraryName,
					"",
					"",
					userName
				});

				//指定のパスのテンプレートを使用してファイルを作成する

				string dir = System.IO.Path.GetDirectoryName(FilePath);
				if (!Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}
				// Create mode does not delete an existing file first; the new file is then set
				// Hidden.
				indexFileStream = OpenFileStream(FilePath, DtIwzFileOpenMode.Create);
				File.SetAttributes(FilePath, FileAttributes.Hidden);
				
				using (StreamWriter templateWriter = new StreamWriter(indexFileStream, Encoding.UTF8)) {
					//リーダーが作れたらGCに任せて以後deferする
					indexFileStream = null;
					// This Write overload formats like String.Format, so any literal brace in the
					// template must be doubled, or it throws FormatException.
					templateWriter.Write(template, replaceValues.ToArray());
				}
			} finally {
				// Non-null only if the StreamWriter could not be built; otherwise disposing the
				// writer already closed the stream.
				if (indexFileStream != null) {
					indexFileStream.Close();
					indexFileStream = null;
				}
			}
		}

		/// <summary>
		/// Cabinets.xmlより、キャビネットパスをキーに検索し、ライブラリ名を取得する。
		/// </summary>
		/// <exception cref="CDtAccessDeniedException">compose.xmlの読み込みに失敗した場合</exception>
		/// <exception cref="CDtDMSException">指定キャビネットの取得に失敗した場合</exception>
		/// <param name="i_cabinetPath">キャビネットパス</param>
		/// <returns>ライブラリ名</returns>
		private static string getLibraryNameFromXml(string i_cabinetPath)
		{
			// Cabinets.xml is read from the Cabinets folder under the DMS local application data
			// path.
			string cabinetConfigFilePath =
				CIwAppEnvironment.GetLocalAppDataPath("DMS",LocaleType.Neutral) +
				Path.DirectorySeparatorChar + "Cabinets" + Path.DirectorySeparatorChar + "Cabinets.xml";

			XmlDocument document = new XmlDocument();
			CIwFile.Load(ref document, cabinetConfigFilePath, false);

			XmlNodeList cabinetList = document.SelectNodes("/Cabinets/Cabinet");

			//ライブラリ名
			string cabinetName = string.Empty;
			foreach (XmlNode cabinetNode in cabinetList) {
				string cabinetRootPath = cabinetNode.Attributes["LibraryRootPath"].Value;
				// Trailing slashes are trimmed except on a drive root: X:/ stays X:/, while
				// X:/docs/ becomes X:/docs.
				if (!cabinetRootPath.EndsWith(":/", StringComparison.OrdinalIgnoreCase)) {
					cabinetRootPath = cabinetRootPath.TrimEnd(new char[] { '/' });
				}
				// The whole path is compared, ignoring case, and the first match is used.
				if (i_cabinetPath.Equals(cabinetRootPath, StringComparison.OrdinalIgnoreCase)) {
					cabinetName = cabinetNode.Attributes[AttributeNameDisplayName].Value;
					break;
				}
			}

			// Both no matching entry and a match with an empty display name end in
			// CDtDMSException.
			if (string.IsNullOrEmpty(cabinetName)) {
				throw CDtDMSException.NewInstance("This library is not defined as Cabinets.xml. CabinetPath:" + i_cabinetPath);
			}

			return cabinetName;
		}
		
		/// <summary>
		/// テンプレート用ファイルのリソース名を返す
		/// </summary>
		protected override String TemplateResource { get { return "Selnevel.elroVo.DMS.SMB.Template.iwu.xml"; } }

		/// <summary>
		/// 非クロールテンプレート用ファイルのリソース名を返す
		/// </summary>
		protected override String NonCrawlTemplateResource { get { return "Selnevel.elroVo.DMS.SMB.Template.iwu2.xml"; } }

		/// <summary>
		/// テンプレート用ファイル格納箇所の配列を返す
		/// </summary>
		/// <returns>テンプレート用ファイル格納箇所の配列</returns>
		protected override IList<string> getTemplateFilePath()
		{
			// The local application data path is listed first, so a per-user iwu.xml takes
			// precedence over the shared one under common application data.
			return new List<String>() {
				(new StringBuilder(CIwAppEnvironment.GetLocalAppDataPath("Plugin\\SMB", LocaleType.Neutral)))
					.Append(Path.DirectorySeparatorChar).Append("iwu.xml").ToString(),
				(new StringBuilder(CIwAppEnvironment.GetCommonAppDataPath("Plugin\\SMB", LocaleType.Neutral)))	
					.Append(Path.DirectorySeparatorChar).Append("iwu.xml").ToString()};
		}

	}
}
