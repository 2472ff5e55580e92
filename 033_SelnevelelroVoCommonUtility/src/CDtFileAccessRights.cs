/*
 * Judges what may be done with a file by combining a file-attribute check and file-name rules read
 * from a restriction XmlDocument. GetFileAccessRights folds these results into an AttributesFile
 * flag value. CanFileAccessControl instead tries the operations directly: it reads the file,
 * appends to it, writes the original text back and restores the attributes. The ACL helpers take
 * the current user's and groups' allow rights minus their deny rights, and each right listed in
 * FileSystemRightsListRead or FileSystemRightsListDelete must be present for a read or delete to
 * count as possible.
 */
using System;
using Selnevel.iW.Common.Library.IO;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Text;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Globalization;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// 指定したファイルが持つアクセス権を確認を行います。
	/// </summary>
	[Serializable]
	public static class CDtFileAccessRights
	{
		/// <summary>
		/// 各ファイル操作でのアクセス権をチェックメソッドで使用する配列
		/// </summary>
		internal static int[] FileSystemRightsListRead = {
															 (int)(FileSystemRights.ListDirectory),					// ディレクトリの一覧表示
															 (int)(FileSystemRights.ReadAttributes),					// ファイル属性の読み取り
															 (int)(FileSystemRights.ReadExtendedAttributes)			// ファイル機能拡張属性の読み取り
														 };
		
		/// <summary>
		/// 各ファイル操作でのアクセス権をチェックメソッドで使用する配列
		/// </summary>
		internal static int[] FileSystemRightsListDelete = {
																(int)(FileSystemRights.ListDirectory),				// ディレクトリの一覧表示
																(int)(FileSystemRights.ReadAttributes),				// ファイル属性の読み取り
																(int)(FileSystemRights.ReadExtendedAttributes),		// ファイル機能拡張属性の読み取り
																(int)(FileSystemRights.Delete)						// 削除
		};

		/// <summary>
		/// 指定したファイルが持つアクセス権を確認を行います。
		/// </summary>
		/// <param name="i_filePath">対象ファイルパス</param>
		/// <param name="i_restricts">デフォルトの制限が保存されているXmlDocument</param>
		/// <returns>対象ファイルのアクセス権 AttributesFile型</returns>
		public static AttributesFile GetFileAccessRights(string i_filePath, IXPathNavigable i_restricts)
		{
			// Passes i_isMove as false, so a full-path length rule measures the whole path without
			// subtracting the move folder name.
			return GetFileAccessRights(i_filePath, i_restricts, false);
		}

		/// <summary>
		/// 指定したファイルが持つアクセス権を確認を行います。
		/// </summary>
		/// <param name="i_filePath">対象ファイルパス</param>
		/// <param name="i_restricts">デフォルトの制限が保存されているXmlDocument</param>
		/// <param name="i_isMove">保存先の移動の場合はtrue</param>
		/// <returns>対象ファイルのアクセス権 AttributesFile型</returns>
		public static AttributesFile GetFileAccessRights(string i_filePath, IXPathNavigable i_restricts, bool i_isMove)
		{
			//初期化
			//Nullは指定不可
			if (string.IsNullOrEmpty(i_filePath))
			{
				// A null or empty path yields no flags, before any file-system call is made.
				return AttributesFile.None;
			}

			int returnValue = 0;
			// The read and delete flags start true and are not changed below, so the result
			// depends only on the attribute and file-name checks.
			bool isEnableAccessFileRead = true;
			bool isEnableAccessFileDelete = true;
			// False for hidden, system, directory, device, temporary or encrypted entries, and
			// also when the path cannot be found.
			bool isEnableAttribute = CDtFileAccessRights.isEnableAttribute(i_filePath);
			bool isEnableFileName = true;

			// With no restriction document the name check is skipped and counts as allowed. A
			// document that is not an XmlDocument makes isEnableFileName return false.
			if (i_restricts != null)
			{
				isEnableFileName = CDtFileAccessRights.isEnableFileName(i_filePath, i_restricts, i_isMove);
			}

			// Example: a hidden file whose name passes the rules adds neither InAttribute nor
			// OutAttribute, but still gets StoreOrient and Attributes.
			if (isEnableAccessFileRead && isEnableAttribute && isEnableFileName)
			{
				returnValue += (int)AttributesFile.InAttribute;
			}

			if (isEnableFileName)
			{
				returnValue += (int)AttributesFile.StoreOrient;
			}

			if (isEnableAccessFileDelete && isEnableAttribute && isEnableFileName)
			{
				returnValue += (int)AttributesFile.OutAttribute;
			}

			if (isEnableAccessFileRead)
			{
				returnValue += (int)AttributesFile.Attributes;
			}

			// Each flag is added at most once, so the sum is cast back as a combination of flags.
			return ((AttributesFile)returnValue);
		}

		/// <summary>
		/// 指定したファイルが制御可能かチェックを行います。
		/// </summary>
		/// <param name="i_filePath">対象ファイルのパス</param>
		/// <returns>可能な場合はtrue</returns>
		public static bool CanFileAccessControl(string i_filePath)
		{
			// Tests access by trying it, not by reading the ACL. The method saves the attributes,
			// sets them to Normal, reads the whole file, appends a "test" line, then rewrites the
			// file with the text it read. The finally block restores the saved attributes.
			bool returnValue = false;
			StreamReader sr = null;
			StreamWriter sw = null;
			StreamWriter sw2 = null;
			// Nullable, so the finally block restores attributes only when GetAttributes
			// succeeded.
			FileAttributes? orgAttributes = null;
			try
			{
				if (string.IsNullOrEmpty(i_filePath))
				{
					// Returns before anything is touched; the finally block still runs, but
					// orgAttributes has no value, so nothing is restored.
					return false;
				}

				//属性情報の退避
				orgAttributes = File.GetAttributes(i_filePath);
				//属性情報クリア
				SetAttributesWrap(i_filePath, FileAttributes.Normal);

				// ISO-8859-1 maps each byte to exactly one character and back, so rewriting the
				// text read here reproduces the original bytes. BOM detection is turned off for
				// the same reason.
				Encoding enc = Encoding.GetEncoding("iso-8859-1");


				if (string.IsNullOrEmpty(i_filePath))
				{
					return false;
				}

				//ファイル読み込み(子ファイルの書込み可能チェックを行うため、読込むのみのチェックが必要)
				sr = new StreamReader(i_filePath, enc, false);
				// The content is kept in memory so the appended test line can be undone
				// afterwards.
				string str = sr.ReadToEnd();
				sr.Close();
				sr = null;

				//ファイル書き込み(追記モードで書き込んで書込み可能かチェックする)
				sw = new StreamWriter(i_filePath, true, enc);
				// If the append fails, one of the catches below returns false before the file
				// content has changed.
				sw.WriteLine("test");
				sw.Close();
				sw = null;

				//同じ内容で元のファイルに戻しておく
				sw2 = new StreamWriter(i_filePath, false, enc);
				sw2.Write(str);
				sw2.Close();
				sw2 = null;

				// Reached only after the attributes were cleared and the writes succeeded; the
				// finally below sets the saved attributes back (属性情報を退避情報で復元).
				returnValue = true;
			}
			catch (UnauthorizedAccessException)
			{
				// Only the exception types caught here turn into false; any other exception
				// propagates to the caller after the finally block.
				returnValue = false;
			}
			catch (DirectoryNotFoundException)
			{
				returnValue = false;
			}
			catch (IOException)
			{
				returnValue = false;
			}
			catch (SecurityException)
			{
				returnValue = false;
			}
			catch (ArgumentException)
			{
				returnValue = false;
			}
			catch (NotSupportedException)
			{
				returnValue = false;
			}
			finally
			{
				// Closes any stream left open by an exception before the attributes are set back.
				if (sr != null)
				{
					sr.Close();
				}

				if (sw != null)
				{
					sw.Close();
				}

				if (sw2 != null)
				{
					sw2.Close();
				}

				if (orgAttributes.HasValue)
				{
					SetAttributesWrap(i_filePath, orgAttributes.Value);
				}
			}

			return returnValue;
		}

		/// <summary>
		/// FileInfo.Attributeの設定にはファイルシステム権限が必要な場合があるため、
		/// 設定に失敗したとしてもExceptionを送出しないようにラップをかけたラッパメソッド
		/// </summary>
		/// <param name="i_targetPath">変更対象のパス(ファイルパス、もしくはディレクトリパス)</param>
		/// <param name="i_fileAttributes">設定する値</param>
		public static bool SetAttributesWrap(string i_targetPath, FileAttributes i_fileAttributes)
		{
			// Returns whatever CIwFile.TrySetAttributes reports; CanFileAccessControl ignores this
			// result.
			return CIwFile.TrySetAttributes(i_targetPath, i_fileAttributes);
		}

		/// <summary>
		/// 指定したファイルのファイル名がデフォルトの制限に引っかかるか確認を行います。
		/// </summary>
		/// <param name="i_filePath">対象ファイルパス</param>
		/// <param name="i_restricts">デフォルトの制限が保存されているXmlDocument</param>
		/// <param name="i_isMove">保存先の移動の場合はtrue</param>
		/// <returns>制限がない場合はTrue</returns>
		internal static bool isEnableFileName(string i_filePath, IXPathNavigable i_restricts, bool i_isMove)
		{
			// Finds the first child of the root element named "fileName", then checks each of its
			// element children in document order. A "format" child is checked against the name and
			// extension; a "length.max" child is checked against the lengths. The method stops at
			// the first failing rule; a missing document or missing "fileName" node also gives
			// false.
			bool isEnableFileName = true;

			try
			{
				string fileName = Path.GetFileName(i_filePath);
				string extension = Path.GetExtension(i_filePath);

				XmlDocument xmlDocument = new XmlDocument();
				// The XmlDocument created on the line above is replaced at once by this cast,
				// which yields null for any navigable that is not an XmlDocument.
				xmlDocument = i_restricts as XmlDocument;

				if (xmlDocument == null)
				{
					isEnableFileName = false;
					return isEnableFileName;
				}

				XmlNode xmlNodeFileName = null;

				// A document without a root element throws NullReferenceException here, which the
				// catch below turns into false.
				foreach (XmlNode childNodeRule in xmlDocument.DocumentElement.ChildNodes)
				{
					if (childNodeRule.Name == "fileName")
					{
						xmlNodeFileName = childNodeRule;
						break;
					}
				}

				if (xmlNodeFileName == null)
				{
					isEnableFileName = false;
					return isEnableFileName;
				}

				foreach (XmlNode childNode in xmlNodeFileName)
				{
					XmlElement childElement = childNode as XmlElement;
					// Comments, text and other non-element children are skipped.
					if (childElement == null)
					{
						continue;
					}

					if (childElement.Name.Equals("format"))
					{
						isEnableFileName = canIdentifyXmlElement(childElement, fileName, extension);
					}
					else if (childElement.Name.Equals("length.max"))
					{
						// "Move\\" is passed as the folder name, so its 5 characters are
						// subtracted from the path length when i_isMove is true.
						isEnableFileName = canIdentifyXmlElement(childElement, i_filePath, i_isMove, "Move\\", fileName);
					}

					if (isEnableFileName == false)
					{
						return isEnableFileName;
					}
				}
			}
			catch (ArgumentNullException)
			{
				// Int16.Parse throws FormatException on non-numeric limits and OverflowException
				// above 32767; each of these, like the exceptions caught here, ends as false.
				isEnableFileName = false;
				return isEnableFileName;
			}
			catch (FormatException)
			{
				isEnableFileName = false;
				return isEnableFileName;
			}
			catch (OverflowException)
			{
				isEnableFileName = false;
				return isEnableFileName;
			}
			catch (NullReferenceException)
			{
				isEnableFileName = false;
				return isEnableFileName;
			}

			return true;
		}

		/// <summary>
		/// 指定した文字列がXmlElementの条件と同じかを確認を行います。
		/// </summary>
		/// <param name="element">送付指定するXmlElement</param>
		/// <param name="fileName">送付指定するDocumentName</param>
		/// <param name="extensionName">送付指定するExtensionName</param>
		/// <returns>XmlElement条件と同じだった場合はfalse</returns>
		private static bool canIdentifyXmlElement(XmlElement element, string fileName, string extensionName)
		{
			// Returns false when the name matches the element's text in the way its type attribute
			// selects. "perf" is a whole-name match, "ext" matches the extension, "pre" a prefix
			// and "post" a suffix, all ignoring case. An unknown or missing type returns true.
			// Example: type "ext" with text ".tmp" and the file "a.TMP" gives extension ".TMP",
			// which matches, so the result is false.
			bool returnValue = true;

			if (element.GetAttribute("type").Equals("perf"))
			{
				if (fileName.Equals(element.InnerText, StringComparison.OrdinalIgnoreCase))
				{
					returnValue = false;
					return returnValue;
				}
			}
			else if (element.GetAttribute("type").Equals("ext"))
			{
				if (extensionName.Equals(element.InnerText, StringComparison.OrdinalIgnoreCase))
				{
					returnValue = false;
					return returnValue;
				}
			}
			else if (element.GetAttribute("type").Equals("pre"))
			{
				if (fileName.StartsWith(element.InnerText, StringComparison.OrdinalIgnoreCase))
				{
					returnValue = false;
					return returnValue;
				}
			}
			else if (element.GetAttribute("type").Equals("post"))
			{
				if (fileName.EndsWith(element.InnerText, StringComparison.OrdinalIgnoreCase))
				{
					returnValue = false;
					return returnValue;
				}
			}
			else if (element.GetAttribute("type").Equals("part"))
			{
				// Contains compares ordinally and is case-sensitive, unlike the other four match
				// types.
				if (fileName.Contains(element.InnerText))
				{
					returnValue = false;
					return returnValue;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// 指定した整数が最大値を超えているかどうか
		/// </summary>
		/// <param name="element">送付指定するXmlElement</param>
		/// <param name="i_filePath">送付指定するファイルパス</param>
		/// <param name="i_isMove">保存先の移動の場合はtrue</param>
		/// <param name="fileName">送付指定するファイル名</param>
		/// <param name="moveFolderName">移動用フォルダ名</param>
		/// <returns>XmlElement条件と同じだった場合はfalse</returns>
		private static bool canIdentifyXmlElement(XmlElement element, string i_filePath, bool i_isMove, string moveFolderName, string fileName)
		{
			// Compares either the full path ("fullpath") or the file name ("file") with the
			// element's integer limit; other types pass. Example with a limit of 10 and a
			// 14-character path: without a move, 14 > 10 gives false; with a move, 14 - 5 = 9
			// gives true.
			bool returnValue = true;

			if (element.GetAttribute("type").Equals("fullpath"))
			{
				// Parsed as Int16, so limits above 32767 throw OverflowException, which the caller
				// turns into false.
				int maxLength = Int16.Parse(element.InnerText, CultureInfo.InvariantCulture);

				if (i_isMove == false)
				{
					if (i_filePath.Length > maxLength)
					{
						returnValue = false;
						return returnValue;
					}
				}
				else
				{
					if ((i_filePath.Length - moveFolderName.Length) > maxLength)
					{
						returnValue = false;
						return returnValue;
					}
				}
			}
			else if (element.GetAttribute("type").Equals("file"))
			{
				int maxLength = Int16.Parse(element.InnerText, CultureInfo.InvariantCulture);

				if (fileName.Length > maxLength)
				{
					returnValue = false;
					return returnValue;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// 指定したファイルの属性に制限がないかチェックを行います。
		/// </summary>
		/// <param name="i_filePath">チェック対象のファイルパス</param>
		/// <returns>制限がない場合はTrue</returns>
		internal static bool isEnableAttribute(string i_filePath)
		{
			try
			{
				// Missing files and bad paths end in the catches below as false. Other exceptions,
				// such as UnauthorizedAccessException, are not caught here.
				FileAttributes attributes = File.GetAttributes(i_filePath);

				//隠蔽ファイルの場合はfalse
				if ((attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
				{
					return false;
				}

				//システムファイルの場合はfalse
				if ((attributes & FileAttributes.System) == FileAttributes.System)
				{
					return false;
				}

				//ディレクトリの場合はfalse
				if ((attributes & FileAttributes.Directory) == FileAttributes.Directory)
				{
					return false;
				}

				//予約済みファイルの場合はfalse
				if ((attributes & FileAttributes.Device) == FileAttributes.Device)
				{
					return false;
				}

				//一時ファイルの場合はfalse
				if ((attributes & FileAttributes.Temporary) == FileAttributes.Temporary)
				{
					return false;
				}

				//暗号化ファイルの場合はfalse
				if ((attributes & FileAttributes.Encrypted) == FileAttributes.Encrypted)
				{
					return false;
				}

				return true;
			}
			catch (ArgumentException)
			{
				return false;
			}
			catch (PathTooLongException)
			{
				return false;
			}
			catch (NotSupportedException)
			{
				return false;
			}
			catch (FileNotFoundException)
			{
				return false;
			}
			catch (DirectoryNotFoundException)
			{
				return false;
			}
		}

		/// <summary>
		/// ファイルへのアクセス権の許可拒否の状態を調べます。
		/// </summary>
		/// <param name="arc">FileSystemAccessRuleのコレクション</param>
		/// <returns>許可されたフラグの値</returns>
		internal static int getAccessRights(AuthorizationRuleCollection arc)
		{
			// ORs the rights of every rule whose identity is the current user's SID, then of every
			// rule for each of the user's groups. Deny bits are then removed from allow bits, so a
			// deny always wins. Example: allow 0b0111 and deny 0b0010 give 0b0101.
			int allowFlags = 0;
			int denyFlags = 0;

			foreach (FileSystemAccessRule fsar in arc)
			{
				// 処理中のユーザに対する許可か、拒否か
				if (fsar.IdentityReference.Value.Equals(WindowsIdentity.GetCurrent().User.Value))
				{
					if (fsar.AccessControlType == AccessControlType.Allow)
					{
						allowFlags |= (int)fsar.FileSystemRights;
					}
					else if (fsar.AccessControlType == AccessControlType.Deny)
					{
						denyFlags |= (int)fsar.FileSystemRights;
					}
				}
			}


			// 処理中のユーザが属しているグループを取得
			IdentityReferenceCollection irc = WindowsIdentity.GetCurrent().Groups;
			foreach (IdentityReference id in irc)
			{
				// 処理中のグループに対する許可か、拒否か
				foreach (FileSystemAccessRule far in arc)
				{
					if (far.IdentityReference.Value.Equals(id.Value))
					{
						if (far.AccessControlType == AccessControlType.Allow)
						{
							allowFlags |= (int)far.FileSystemRights;
						}
						else if (far.AccessControlType == AccessControlType.Deny)
						{
							denyFlags |= (int)far.FileSystemRights;
						}
					}
				}
			}

			return allowFlags & (~denyFlags);
		}

		/// <summary>
		/// ファイルへのアクセス権の許可拒否の状態を調べます。
		/// </summary>
		/// <param name="path">ファイルパス</param>
		/// <returns>許可されたフラグの値</returns>
		internal static int getFileAccessRights(string path)
		{
			// ファイルへのアクセス規則を取得する
			AuthorizationRuleCollection arc = null;
			// A missing file throws FileNotFoundException, which both callers catch and turn into
			// false.
			if (File.Exists(path))
			{
				FileInfo fi = new FileInfo(path);
				// The two true arguments include both explicit and inherited rules.
				arc = fi.GetAccessControl().GetAccessRules(
					true,
					true,
					typeof(SecurityIdentifier)
					);
			}
			else
			{
				throw new FileNotFoundException(path);
			}

			return getAccessRights(arc);
		}

		/// <summary>
		/// ファイルの読み取り、コピー可能か確認します。
		/// </summary>
		/// <param name="filePath">チェック対象のファイルのパス</param>
		/// <returns>読み取り、コピー可能ならtrue</returns>
		internal static bool isEnableAccessFileRead(string filePath)
		{
			bool isEnableAccessRead = true;

			try
			{
				int flags = 0;
				flags = getFileAccessRights(filePath);

				// ファイルへのアクセス権を一つずつ見ていく
				for (int i = 0; i < FileSystemRightsListRead.Length; i++)
				{
					// 読み取りに必要なチェック条件
					if ((flags & FileSystemRightsListRead[i]) == 0)
					{
						isEnableAccessRead = false;
						break;
					}
				}
			}
			catch (FileNotFoundException)
			{
				isEnableAccessRead = false;
			}

			return isEnableAccessRead;
		}

		/// <summary>
		/// ファイルの削除可能か確認します。
		/// </summary>
		/// <param name="filePath">チェック対象のファイルのパス</param>
		/// <returns>削除可能ならtrue</returns>
		private static bool isEnableAccessFileDelete(string filePath)
		{
			bool isEnableAccessDelete = true;

			try
			{
				int flags = 0;
				flags = getFileAccessRights(filePath);

				//ファイルへのアクセス権を一つずつ見ていく
				for (int i = 0; i < FileSystemRightsListDelete.Length; i++)
				{
					//削除に必要なチェック条件
					if ((flags & FileSystemRightsListDelete[i]) == 0)
					{
						//Deleteの条件に一つでも合致しない場合はfalse
						isEnableAccessDelete = false;
						break;
					}
				}
			}
			catch (FileNotFoundException)
			{
				isEnableAccessDelete = false;
			}

			return isEnableAccessDelete;
		}
	}
}
