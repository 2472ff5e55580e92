/*
 * Reads and writes an XML-backed file of item properties, keeping the XML in XmlDoc and the open
 * file in Stream. OpenFile first closes any previous stream; Read mode opens an existing file
 * through DotnetFileOpenWrapper, which also records IsHidden, while other modes create a hidden
 * file through Win32FileCreate, and both paths turn IO failures into the module's own exception
 * types. SaveToFile or SaveToFileEx writes XmlDoc back through that stream, and CloseFile releases
 * it, so FilePath must be set and OpenFile called before saving. Derived classes supply loading,
 * creation, template paths and the template resource name; LoadTemplate reads template text from
 * the first existing file or from that resource. Static helpers turn CDtItemProperty objects into
 * XML elements and back, and find or remove elements by their item name attribute.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.Utility.IwzToolkit
{
	/// <summary>
	/// DMS用アイテム・プロパティをiwzにコンバートする抽象クラス.
	/// </summary>
	public abstract class CDtAbstractIwz : CDtItemPropertyXmlConvertBase
	{
		/// <summary> Hideファイルフラグ。
		/// 最後に開いたファイルがHideだったかを取得する.</summary>
		public bool IsHidden { get; private set; }

		#region 公開インタフェース

		/// <summary>
		/// ファイルを開く.
		/// </summary>
		/// <param name="i_iwzFileOpenMode">Iwzファイルのオープンモードを指定する</param>
		public virtual void OpenFile(DtIwzFileOpenMode i_iwzFileOpenMode)
		{
			// 現在ファイルストリームを閉じる
			this.CloseFile();

			// Read mode opens the existing file without creating it, sharing it only for reading;
			// IsHidden is updated only on this path, so after a Write or Create open it still
			// reflects the last Read open.
			if (i_iwzFileOpenMode == DtIwzFileOpenMode.Read)
			{
				// 読み込み専用ファイルオープン
				Stream = this.OpenFileStream(this.FilePath, i_iwzFileOpenMode);
			}
			else
			{
				// Only Write deletes the old file before creating; Create goes straight to
				// Win32FileCreate, so the new file is always created hidden either way.
				if (i_iwzFileOpenMode == DtIwzFileOpenMode.Write)
				{
					//上書きオープン
					// 既存ファイルを削除しておく
					CDtCommonItemOperation.DotnetFileDeleteWrapper(this.FilePath);
				}
				// その他の場合は新規作成オープン
				Stream = Win32FileCreate(this.FilePath);
			}

			// ファイルオープンフラグ有効化
			IsFileOpened = true;
		}

		/// <summary>
		/// ファイルを閉じる.
		/// </summary>
		public void CloseFile()
		{
			// Guarded by the flag so repeated calls, or a call before any open, do nothing; Stream
			// still references the disposed stream afterwards until the next OpenFile replaces it.
			if (IsFileOpened)
			{
				// ファイルストリームを閉じる
				Stream.Close();
				Stream.Dispose();

				// ファイルオープンフラグ無効化
				IsFileOpened = false;
			}
		}

		/// <summary>
		/// ファイルを保存する（ファイルストリームを切り詰めない場合）。
		/// </summary>
		public void SaveToFile()
		{
			// xmlをストリームに書き込み
			XmlDoc.Save(Stream);
			// Writing starts at the stream's current position and the file length is not reduced,
			// so if the new XML is shorter than the existing content, the old trailing bytes stay
			// in the file.
			Stream.Flush();
		}

		/// <summary>
		/// ファイルを保存する（ファイルストリームを切り詰める場合）。
		/// </summary>
		public void SaveToFileEx()
		{
			// ファイル用ストリームResize対応のためキャッシュにいったんデータ吐き出してサイズを調整してから、もとのストリームに書きこみに実装変更
			using (System.IO.MemoryStream cache = new System.IO.MemoryStream())
			{
				// xmlをストリームに書き込み
				XmlDoc.Save(cache);

				// ファイルストリームおよびMemoryストリームのサイズ調整
				this.Stream.Position = 0;
				// Setting the length before copying makes the file exactly as long as the new XML;
				// for example, an old 1000-byte file receiving 600 bytes of XML ends up 600 bytes
				// long instead of keeping 400 stale bytes.
				this.Stream.SetLength(cache.Length);
				// The cache was just written and sits at its end, so it must be rewound or CopyTo
				// would copy nothing.
				cache.Position = 0;

				// データコピー
				cache.CopyTo(this.Stream);
			}
			Stream.Flush();
		}
		#endregion

		#region プロパティ

		/// <summary>
		/// iwzファイルアクセス用のファイルストリームを取得・設定する.
		/// </summary>
		protected FileStream Stream { get; set; }

		/// <summary>
		/// ファイルオープンフラグを取得する.
		/// </summary>
		public bool IsFileOpened { get; set; }

		/// <summary>
		/// ファイルパスを取得する
		/// </summary>
		public string FilePath { get; set; }

		/// <summary>
		/// xml本体を取得する
		/// </summary>
		public XmlDocument XmlDoc { get; set; }

		/// <summary>
		/// iwzテンプレートの型を取得する
		/// </summary>
		public Type TemplateType { get; set; }

		#endregion

		#region 内部メソッド

		/// <summary>
		/// 指定したファイルパスで、Hiddenファイルを作成する
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <returns>ファイルストリーム</returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
		internal static FileStream Win32FileCreate(string i_filePath)
		{
			// Null or empty paths are rejected before the library call.
			if (string.IsNullOrEmpty(i_filePath))
			{
				throw CDtArgumentException.NewInstance("Argument is null or empty");
			}
			FileStream fileStream = null;

			// The outer try also catches the mapped exceptions thrown from the inner catch, so
			// they are logged by the general handler and then rethrown unchanged.
			try
			{
				try
				{
					// If CreateHiddenFile throws, the assignment never happens and fileStream
					// stays null, so the cleanup in the outer handlers has nothing to close in
					// that case.
					fileStream = CIwFile.CreateHiddenFile(i_filePath, FileAccess.ReadWrite, FileShare.None, FileMode.Create);
				}
				catch (CIwHiddenFileCreateFailedException e)
				{
					// エラーコードによってハンドリング
					if (e.LastError == 3)
					{
						// 対象ファイルが見つからない
						throw CDtItemNotFoundException.NewInstance(
							string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
					}
					else if (e.LastError == 5)
					{
						// アクセス拒否
						throw CDtUnauthorizedAccessException.NewInstance(
							string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
					}
					// 共有違反・ロック違反
					else if (e.LastError == 32 || e.LastError == 33)
					{
						// 対象ファイルをロック出来なかった
						throw CDtItemLockedException.NewInstance(
							string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
					}
					else
					{
						// Any error code other than the ones handled above is reported as an
						// argument error with the path in the message.
						throw CDtArgumentException.NewInstance(
							string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
					}
				}
			}
			catch (System.Security.SecurityException e)
			{
				// A SecurityException is logged and then converted into an unauthorized-access
				// exception, with the original kept as the inner exception.
				s_logger.LogErrorException(e);

				if (fileStream != null)
				{
					fileStream.Close();
					fileStream = null;
				}

				throw CDtUnauthorizedAccessException.NewInstance("SecurityException", e);
			}
			catch (System.Exception ex)
			{
				s_logger.LogErrorException(ex);

				if (fileStream != null)
				{
					fileStream.Close();
					fileStream = null;
				}

				// Rethrown with throw; so the original stack trace and exception type reach the
				// caller after logging.
				throw;
			}
			return fileStream;
		}

		/// <summary>
		/// 指定したファイルパスで、ファイルを開く
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="i_iwzFileOpenMode">Iwzファイルオープンモードを指定する</param>
		/// <returns>ファイルストリーム</returns>
		protected FileStream OpenFileStream(string i_filePath, DtIwzFileOpenMode i_iwzFileOpenMode)
		{
			// Defaults for Read mode: the file must already exist, it is opened read-only, and
			// other readers are still allowed.
			FileMode fileMode = FileMode.Open;
			FileAccess fileAccess = FileAccess.Read;
			FileShare fileShare = FileShare.Read;
			if (i_iwzFileOpenMode == DtIwzFileOpenMode.Write)
			{
				// 既存ファイルを削除してから新規作成オープンを行う
				CDtCommonItemOperation.DotnetFileDeleteWrapper(i_filePath);

				// Write deletes the file and then creates it again for exclusive read/write
				// access.
				fileMode = FileMode.Create;
				fileAccess = FileAccess.ReadWrite;
				fileShare = FileShare.None;
			}
			else if (i_iwzFileOpenMode == DtIwzFileOpenMode.Create)
			{
				// Create uses the same exclusive settings as Write but skips the delete, relying
				// on FileMode.Create to replace any existing content.
				fileMode = FileMode.Create;
				fileAccess = FileAccess.ReadWrite;
				fileShare = FileShare.None;
			}

			// Goes through the wrapper so that IsHidden is recorded and .NET exceptions are
			// mapped.
			return DotnetFileOpenWrapper(i_filePath, fileMode, fileAccess, fileShare);
		}

		///<summary>
		/// テンプレートを読み込む.
		/// </summary>
		/// <returns>テンプレートの戻り値</returns>
		protected string LoadTemplate()
		{
			string result = null;

			Stream stream = null;
			try
			{
				// テンプレートファイルのストリームを取得する
				stream = this.getTemplateFileStream();

				// If no template was found, stream is null and the StreamReader constructor throws
				// ArgumentNullException; the finally block then has nothing to close.
				using (TextReader sr = new StreamReader(stream, Encoding.Unicode))
				{
					// The reader now owns the stream and disposes it, so clearing the local keeps
					// the finally block from closing it a second time.
					stream = null;
					result = sr.ReadToEnd();
					sr.Close();
				}
			}
			finally
			{
				// Reached with a non-null stream only if the reader could not be created, so the
				// stream is closed here and not leaked.
				if (stream != null)
				{
					stream.Close();
					stream.Dispose();
				}
			}
			return result;
		}

		/// <summary>
		/// 指定された名前を持つItemProperty要素のインデックスを取得する
		/// </summary>
		/// <param name="i_navigable"> Item情報が記録されたXmlDocument </param>
		/// <param name="i_targetId"> 識別に用いるItem名</param>
		/// <returns>見つかった要素のインデックス。見つからない場合は-1</returns>
		protected static int GetPropertyIndex(IXPathNavigable i_navigable, string i_targetId)
		{
			// Both arguments are required; a navigable that is not an XmlNode is not an error and
			// simply gives -1.
			if (i_navigable == null)
			{
				throw CDtArgumentException.NewInstance("Argument i_navigable is null.");
			}

			if (i_targetId == null)
			{
				throw CDtArgumentException.NewInstance("Argument i_targetId is null.");
			}

			XmlNode nd = i_navigable as XmlNode;
			int result = -1;

			if (nd == null)
			{
				return result;
			}
			XmlNodeList nodes = nd.ChildNodes;
			int nodesCount = nodes.Count;

			if (nodesCount < 1)
			{
				return result;
			}
			// Scans from the last child back to the first, so with duplicate names the last match
			// wins; for children named A, B, A and target A, the result is 2.
			for (int i = (nodesCount - 1); 0 <= i; i--)
			{
				// Each child is cast to XmlElement so that its item name attribute can be read.
				XmlElement element = (XmlElement)nodes[i];
				if (i_targetId.Equals(element.GetAttribute(AttributeNameItemName)))
				{
					return i;
				}
			}
			return result;
		}

		/// <summary>
		/// 指定したDtItemPropertyの名前の情報を持つ,ItemProperty要素を削除する
		/// </summary>
		/// <param name="i_navigable"> Item情報が記録されたXmlDocument </param>
		/// <param name="i_property">消去対象となるDtItemPropertyインスタンス</param>
		/// <returns>削除に成功できた場合はTrue</returns>
		protected static bool RemoveItemPropertyElementFromXmlNode(IXPathNavigable i_navigable, CDtItemProperty i_property)
		{
			if (i_property == null)
			{
				throw CDtArgumentException.NewInstance("Argument i_property is null.");
			}
			// Delegates by the property's Item value, which is the same attribute that
			// GetPropertyIndex matches.
			return RemoveItemPropertyElementFromXmlNode(i_navigable, i_property.Item);
		}

		/// <summary>
		/// 指定した名前の情報を持つ,ItemProperty要素を削除する
		/// </summary>
		/// <param name="i_navigable"> Item情報が記録されたXmlDocument </param>
		/// <param name="i_propertyName">消去対象となるDtItemPropertyインスタンスのName</param>
		/// <returns>削除に成功できた場合はTrue</returns>
		protected static bool RemoveItemPropertyElementFromXmlNode(IXPathNavigable i_navigable, string i_propertyName)
		{
			if (i_navigable == null)
			{
				throw CDtArgumentException.NewInstance("Argument i_navigable is null.");
			}

			bool result = false;

			// A null name throws inside GetPropertyIndex; the index refers to the same ChildNodes
			// list used below.
			int propertyIndex = GetPropertyIndex(i_navigable, i_propertyName);

			XmlNode nd = i_navigable as XmlNode;
			if (nd == null)
			{
				return result;
			}

			//該当が無い場合はそもそも操作の必要が無いのでそのまま終了
			if (0 <= propertyIndex)
			{
				// Removes only one element, the last one with the name, so any earlier duplicates
				// remain in the document.
				nd.RemoveChild(nd.ChildNodes[propertyIndex]);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// ItemPropertyをXml要素の属性を持つDataのみ変換する
		/// </summary>
		/// <param name="i_property">保存を行うためのDtItemPropertyインスタンス</param>
		/// <param name="i_navigable">XmlDocument</param>
		/// <returns>XmlElement</returns>
		protected static IXPathNavigable ConvertItemPropertyToXmlElementWithoutValue(CDtItemProperty i_property, IXPathNavigable i_navigable)
		{
			if (i_property == null)
			{
				throw CDtArgumentException.NewInstance("Argument i_property is null.");
			}

			if (i_navigable == null)
			{
				throw CDtArgumentException.NewInstance("Argument i_navigable is null.");
			}

			XmlDocument xmlDocument = i_navigable as XmlDocument;
			// Only an XmlDocument can create the new element, so other navigable types are
			// rejected.
			if (i_navigable is XmlDocument == false)
			{
				throw CDtArgumentException.NewInstance("Argument xmlDocument is null.");
			}

			XmlElement xmlElement = xmlDocument.CreateElement(NodeNameItemPropertyElement, "");
			if (i_property.Format.FullName.Equals("System.String"))
			{
				// String properties keep their whitespace when the XML is read back.
				xmlElement.SetAttribute("xml:space", "preserve");
			}
			xmlElement.SetAttribute(AttributeNameItemName, i_property.Item);
			xmlElement.SetAttribute(AttributeNameTypeName, GetTypeName(i_property.Format));
			xmlElement.SetAttribute(AttributeNameCanonicalName, i_property.CanonicalName);
			xmlElement.SetAttribute(AttributeNameDisplayName, i_property.DisplayName);
			// Booleans are stored with bool.ToString, which gives "True" or "False".
			xmlElement.SetAttribute(AttributeNameIsRequired, i_property.IsRequired.ToString());
			xmlElement.SetAttribute(AttributeNameIsVisible, i_property.IsVisible.ToString());
			xmlElement.SetAttribute(AttributeNameSearchable, i_property.IsSearchable.ToString());
			// Only BASIC_ITEM_PROPERTY is written as "Basic"; every other property type is written
			// as "Extension".
			if (i_property.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
			{
				xmlElement.SetAttribute(AttributeNameElrovoImplType, "Basic");
			}
			else
			{
				xmlElement.SetAttribute(AttributeNameElrovoImplType, "Extension");
			}
			xmlElement.SetAttribute(AttributeNameUserEditable, i_property.IsUserEditable.ToString());
			xmlElement.SetAttribute(AttributeNameSystemEditable, i_property.IsSystemEditable.ToString());
			xmlElement.SetAttribute(AttributeNameDateOnly, i_property.DateOnly.ToString());
			// Owner is stored as its integer enum value in invariant culture, not as the enum
			// name.
			xmlElement.SetAttribute(AttributeNameOwner, ((int)i_property.Owner).ToString(CultureInfo.InvariantCulture));
			return xmlElement;
		}

		/// <summary>
		/// ItemPropertyをXmlの要素に変換する
		/// </summary>
		/// <param name="i_property">保存を行うためのDtItemPropertyインスタンス</param>
		/// <param name="i_navigable">XmlDocument</param>
		/// <returns>XmlElement</returns>
		protected static IXPathNavigable ConvertItemPropertyToXmlElement(CDtItemProperty i_property, IXPathNavigable i_navigable)
		{
			if (i_property == null)
			{
				throw CDtArgumentException.NewInstance("Argument i_property is null.");
			}

			if (i_navigable == null)
			{
				throw CDtArgumentException.NewInstance("Argument i_navigable is null.");
			}

			XmlDocument xmlDocument = i_navigable as XmlDocument;
			if (xmlDocument == null)
			{
				throw CDtArgumentException.NewInstance("Argument xmlDocument is null.");
			}
			// The attributes are built first; the value, if any, is then added as content of the
			// same element.
			XmlElement xmlElement = ConvertItemPropertyToXmlElementWithoutValue(i_property, xmlDocument) as XmlElement;

			// 値がnullでは無い場合のみ書き込み。
			if ((i_property.Value != null) && (xmlElement != null))
			{
				//Listの場合
				if (IsListProperty(i_property.Format))
				{
					// List values become one child element per entry rather than one text node.
					SetItemPropertyListValueToNode(i_property.Value, xmlElement, xmlDocument);
				}
				else
				{
					// Scalar values become a single text node; a null Value leaves an element with
					// attributes only.
					string propertyValueText = convertItemPropertyValueToString(i_property.Value);
					xmlElement.AppendChild(xmlDocument.CreateTextNode(propertyValueText));
				}
			}
			return xmlElement;
		}

		/// <summary>
		/// Xml要素からItemPropertyに変換する
		/// </summary>
		/// <param name="i_navigable">Xmlの要素</param>
		/// <returns>DtItemProperty</returns>
		protected CDtItemProperty ConvertXmlElementToItemProperty(IXPathNavigable i_navigable)
		{
			if (i_navigable == null)
			{
				throw CDtArgumentException.NewInstance("Argument i_navigable is null.");
			}
			XPathNavigator xpathNavigator = i_navigable.CreateNavigator();

			if (xpathNavigator == null)
			{
				throw CDtArgumentException.NewInstance("Argument element is null.");
			}
			// The attributes, including TextType and Format, are read first, because the value
			// parsing below depends on them.
			CDtItemProperty itemPropertyWithoutValue = ConvertXmlElementToItemPropertyWithoutValue(xpathNavigator);
			if (itemPropertyWithoutValue.TextType == DtTextType.List)
			{
				// Listの場合
				XmlNode node = i_navigable as XmlNode;

				if (node == null)
				{
					return itemPropertyWithoutValue;
				}
				// 子ノードが無い場合は値がない場合なので、操作の必要が無い
				if (node.HasChildNodes == false)
				{
					return itemPropertyWithoutValue;
				}
				// Each child node is parsed as one list entry using the property's Format.
				itemPropertyWithoutValue.Value = ConvertListToItemPropertyValue(node.ChildNodes, itemPropertyWithoutValue.Format);
			}
			else
			{
				// 子ノードが存在する場合のみ値を設定する
				if (xpathNavigator.MoveToFirstChild())
				{
					// After MoveToFirstChild the navigator sits on the first child, usually the
					// text node, and its Value is parsed; with no children the value is left as
					// read from the attributes.
					itemPropertyWithoutValue.Value = ConvertStringToItemPropertyValue(xpathNavigator.Value, itemPropertyWithoutValue.Format);
				}
			}
			return itemPropertyWithoutValue;
		}

		/// <summary>
		/// 指定したファイルパスで、ファイルを開く（例外を変換する）
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="i_fileMode">ファイルモード</param>
		/// <param name="i_fileAccess">ファイルアクセス</param>
		/// <param name="i_fileShare">ファイル共有</param>
		/// <returns>ファイルストリーム</returns>
		protected FileStream DotnetFileOpenWrapper(string i_filePath, FileMode i_fileMode, FileAccess i_fileAccess, FileShare i_fileShare)
		{
			try
			{
				// Hideファイルかどうかを記録する
				FileInfo fileInfo = new FileInfo(i_filePath);
				// The hidden flag is read before the open so that IsHidden describes the file
				// being opened.
				IsHidden = (fileInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
				return File.Open(i_filePath, i_fileMode, i_fileAccess, i_fileShare);
			}
			catch (ArgumentNullException e)
			{
				// The more specific exception types are caught first because ArgumentNullException
				// and ArgumentOutOfRangeException derive from ArgumentException, and
				// PathTooLongException, DirectoryNotFoundException and FileNotFoundException
				// derive from IOException.
				throw CDtArgumentException.NewInstance("Argument is illegal. Path=null", e);
			}
			catch (ArgumentOutOfRangeException e)
			{
				throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, e);
			}
			catch (ArgumentException e)
			{
				throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, e);
			}
			catch (PathTooLongException e)
			{
				throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, e);
			}
			catch (DirectoryNotFoundException e)
			{
				throw CDtItemNotFoundException.NewInstance("Argument is illegal. Path=" + i_filePath, e);
			}
			catch (FileNotFoundException e)
			{
				throw CDtAccessDeniedException.NewInstance("File not founded. Path=" + i_filePath, e);
			}
			catch (IOException e)
			{
				// ディスクフル以外はロックされているものとして扱う
				if (!CDtCommonFunctions.IsDiskFullCause(e))
				{
					// Apart from a full disk, IOExceptions here are treated as sharing or lock
					// conflicts; disk-full errors pass through unchanged.
					throw CDtItemLockedException.NewInstance("File open failed. Path=" + i_filePath, e);
				}
				throw;
			}
			catch (UnauthorizedAccessException e)
			{
				throw CDtUnauthorizedAccessException.NewInstance("File open failed. Path=" + i_filePath, e);
			}
			catch (NotSupportedException e)
			{
				throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, e);
			}
		}
		#endregion

		#region 非公開メソッド

		/// <summary>
		/// テンプレートファイルのストリームを取得する
		/// </summary>
		/// <returns>取得できたらテンプレートへのストリーム。失敗すればnull</returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
		private Stream getTemplateFileStream()
		{
			Stream stream = null;
			// The list is in priority order, and null or empty entries are skipped.
			var templatePaths = this.GetTemplateFilePath();

			// 優先順に、最初に存在するテンプレートファイルを開く
			foreach (string templatePath in templatePaths)
			{
				if ((!string.IsNullOrEmpty(templatePath)) && File.Exists(templatePath))
				{
					// The template is opened read-only and shared for reading, so other readers of
					// the same template are not blocked.
					stream = new FileStream(templatePath, FileMode.Open, FileAccess.Read, FileShare.Read);
					if (stream != null)
					{
						break;
					}
				}
			}

			// テンプレートファイルが存在しない場合
			if (stream == null && TemplateType != null)
			{
				// テンプレート型の属するアセンブリの埋め込みリソースから読み込む
				stream = TemplateType.Assembly.GetManifestResourceStream(TemplateResource);
			}
			// Returns null when no file exists and either TemplateType is unset or the resource is
			// missing.
			return stream;
		}

		/// <summary>
		/// Item要素を再構成する
		/// </summary>
		/// <param name="i_value">保存を行うDtItemPropertyインスタンス</param>
		/// <param name="io_parent">Item要素の親</param>
		/// <param name="i_xmlDocument">XmlDocument</param>
		private static void SetItemPropertyListValueToNode(object i_value, IXPathNavigable io_parent, XmlDocument i_xmlDocument)
		{
			XmlElement parentElement = io_parent as XmlElement;
			var list = i_value as System.Collections.IList;

			if (parentElement == null)
			{
				throw CDtArgumentException.NewInstance("Argument io_parent is null.");
			}

			if (list == null)
			{
				throw CDtArgumentException.NewInstance("Argument i_value is null.");
			}

			foreach (object value in list)
			{
				// Null entries are written as elements with empty text so the entry count is kept;
				// for a list of "a" and null, two elements are appended, the second one empty.
				string valueString = value != null ? convertItemPropertyValueToString(value) : string.Empty;

				XmlElement xmlElement = i_xmlDocument.CreateElement(NodeNameDataElement);

				// Whitespace preservation is added only to non-empty strings.
				if ((value is string) && (string.IsNullOrEmpty(valueString) == false))
				{
					xmlElement.SetAttribute("xml:space", "preserve");
				}

				xmlElement.AppendChild(i_xmlDocument.CreateTextNode(valueString));

				parentElement.AppendChild(xmlElement);
			}
		}

		/// <summary>
		/// 値をString型に変換する
		/// </summary>
		/// <param name="i_Value">Value</param>
		/// <returns>変換された文字列</returns>
		private static string convertItemPropertyValueToString(object i_Value)
		{
			if (i_Value == null)
			{
				throw CDtArgumentException.NewInstance("Argument i_Value is null.");
			}
			string strValue = "";

			if (i_Value is Color)
			{
				Color color = (Color)i_Value;
				// Written as #AARRGGBB in hex; opaque red, with A=255, R=255, G=0 and B=0, becomes
				// "#FFFF0000".
				strValue = string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
			}
			else if (i_Value is double)
			{
				// The "R" round-trip format keeps enough digits for the double to parse back to
				// the same value.
				strValue = ((double)i_Value).ToString("R", CultureInfo.InvariantCulture);
			}
			else if (i_Value is DateTime)
			{
				DateTime time = (DateTime)i_Value;

				// Local and Unspecified kinds are shifted to UTC by the local offset, while Utc
				// values are unchanged, so the stored text is always UTC.
				time = time.ToUniversalTime();

				// Fields are zero-padded to fixed widths, for example month 3 becomes "03" and
				// millisecond 7 becomes "007", giving a year-month-day
				// hour:minute:second.millisecond string.
				strValue = string.Format(CultureInfo.InvariantCulture, "{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}", time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Millisecond);
			}
			else if (i_Value is DateTime?)
			{
				DateTime? nullableTime = i_Value as DateTime?;
				if (nullableTime.HasValue)
				{
					strValue = convertItemPropertyValueToString(nullableTime.Value);
				}
				else
				{
					strValue = string.Empty;
				}
			}
			else if (i_Value is TimeSpan)
			{
				// TimeSpan uses its default invariant format; one day and two hours become
				// "1.02:00:00".
				strValue = ((TimeSpan)i_Value).ToString();
			}
			else if (i_Value is bool)
			{
				strValue = i_Value.ToString();
			}
			else if (i_Value is long)
			{
				strValue = ((long)i_Value).ToString("D", CultureInfo.InvariantCulture);
			}
			else
			{
				// Only strings are accepted from here on; any other type, such as int, throws.
				strValue = i_Value as string;

				if (strValue == null)
				{
					throw CDtArgumentException.NewInstance("Argument i_Value isn't supported type.");
				}
			}
			return strValue;
		}
		#endregion

		/// <summary>
		/// iwzファイルのテンプレートのリソース名を取得する
		/// </summary>
		/// <returns>実行クラスで設定されているものを返す</returns>
		protected abstract string TemplateResource
		{
			// Derived classes supply the embedded resource name that getTemplateFileStream uses
			// when no template file exists on disk.
			get;
		}

		/// <summary>
		/// テンプレートファイルのフルパスを取得する
		/// </summary>
		/// <returns>テンプレートファイルのパスを優先順で返す</returns>
		protected abstract IList<string> GetTemplateFilePath();

		/// <summary>
		/// ファイルからIwzファイルをメモリ上に展開する
		/// XmlDocumentへのロードを行う
		/// </summary>
		public abstract void LoadToMemory();

		/// <summary>
		/// 新しくIwzを作成する
		/// </summary>
		public abstract void CreateNewIwz();

		// ロガー
		private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
	}
}
