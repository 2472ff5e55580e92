using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// ファイル振り分けツール データ取り込みユーティリティ
	/// </summary>
	public static class CDtDataImportUtility
	{
		/// <summary>
		/// POINTL構造体
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct POINTL
		{
			/// <summary>
			/// X 座標
			/// </summary>
			private int m_x;

			/// <summary>
			/// Y 座標
			/// </summary>
			private int m_y;

			/// <summary>
			/// X 座標
			/// </summary>
			public int X
			{
				// Field order m_x then m_y is the native POINTL layout used inside
				// FILEDESCRIPTORA/W; reordering changes the marshalled data.
				get { return m_x; }
				set { m_x = value; }
			}

			/// <summary>
			/// Y 座標
			/// </summary>
			public int Y
			{
				get { return m_y; }
				set { m_y = value; }
			}

			/// <summary>
			/// オブジェクトに対するハッシュ関数として機能します。
			/// </summary>
			/// <returns>現在のオブジェクトのハッシュ コードを格納している 32 ビット符号付き整数</returns>
			public override int GetHashCode()
			{
				// XOR gives equal points equal hashes, but swapped values collide: (3,5) and (5,3)
				// both hash to 6.
				return m_x ^ m_y;
			}

			/// <summary>
			/// 指定したオブジェクトが現在のオブジェクトと等しいかどうかを判断します。
			/// </summary>
			/// <param name="obj">現在のオブジェクトと比較するオブジェクト</param>
			/// <returns>指定したオブジェクトが現在のオブジェクトと等しい場合は true、それ以外の場合は false</returns>
			public override bool Equals(object obj)
			{
				if (!(obj is POINTL)) {
					return false;
				}

				return this.Equals((POINTL)obj);
			}

			/// <summary>
			/// 指定したオブジェクトが現在のオブジェクトと等しいかどうかを判断します。
			/// </summary>
			/// <param name="i_other">現在のオブジェクトと比較するオブジェクト</param>
			/// <returns>指定したオブジェクトが現在のオブジェクトと等しい場合は true、それ以外の場合は false</returns>
			public bool Equals(POINTL i_other)
			{
				if (m_x != i_other.m_x) {
					return false;
				}

				return m_y == i_other.m_y;
			}

			/// <summary>
			/// 指定された 2 つの Point 構造体が等しいかどうかを判断します。
			/// </summary>
			/// <param name="i_point1">比較する Point</param>
			/// <param name="i_point2">比較する Point</param>
			/// <returns>すべてのコンポーネントが等しい場合は true、それ以外の場合は false</returns>
			public static bool operator ==(POINTL i_point1, POINTL i_point2)
			{
				return i_point1.Equals(i_point2);
			}

			/// <summary>
			/// 指定された 2 つの Point 構造体が等しくないかどうかを判断します。
			/// </summary>
			/// <param name="i_point1">比較する Point</param>
			/// <param name="i_point2">比較する Point</param>
			/// <returns>とにかく 1 つのコンポーネントが等しくない場合は true、それ以外の場合は false</returns>
			public static bool operator !=(POINTL i_point1, POINTL i_point2)
			{
				return !i_point1.Equals(i_point2);
			}
		}

		/// <summary>
		/// SIZEL構造体
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct SIZEL
		{
			/// <summary>
			/// 幅
			/// </summary>
			private int m_cx;

			/// <summary>
			/// 高さ
			/// </summary>
			private int m_cy;

			/// <summary>
			/// 幅
			/// </summary>
			public int CX
			{
				get { return m_cx; }
				set { m_cx = value; }
			}

			/// <summary>
			/// 高さ
			/// </summary>
			public int CY
			{
				get { return m_cy; }
				set { m_cy = value; }
			}

			/// <summary>
			/// オブジェクトに対するハッシュ関数として機能します。
			/// </summary>
			/// <returns>現在のオブジェクトのハッシュ コードを格納している 32 ビット符号付き整数</returns>
			public override int GetHashCode()
			{
				return m_cx ^ m_cy;
			}

			/// <summary>
			/// 指定したオブジェクトが現在のオブジェクトと等しいかどうかを判断します。
			/// </summary>
			/// <param name="obj">現在のオブジェクトと比較するオブジェクト</param>
			/// <returns>指定したオブジェクトが現在のオブジェクトと等しい場合は true、それ以外の場合は false</returns>
			public override bool Equals(object obj)
			{
				if (!(obj is SIZEL)) {
					return false;
				}

				return this.Equals((SIZEL)obj);
			}

			/// <summary>
			/// 指定したオブジェクトが現在のオブジェクトと等しいかどうかを判断します。
			/// </summary>
			/// <param name="i_other">現在のオブジェクトと比較するオブジェクト</param>
			/// <returns>指定したオブジェクトが現在のオブジェクトと等しい場合は true、それ以外の場合は false</returns>
			public bool Equals(SIZEL i_other)
			{
				if (m_cx != i_other.m_cx) {
					return false;
				}

				return m_cy == i_other.m_cy;
			}

			/// <summary>
			/// 指定された 2 つの Point 構造体が等しいかどうかを判断します。
			/// </summary>
			/// <param name="i_size1">比較する Point</param>
			/// <param name="i_size2">比較する Point</param>
			/// <returns>すべてのコンポーネントが等しい場合は true、それ以外の場合は false</returns>
			public static bool operator ==(SIZEL i_size1, SIZEL i_size2)
			{
				return i_size1.Equals(i_size2);
			}

			/// <summary>
			/// 指定された 2 つの Point 構造体が等しくないかどうかを判断します。
			/// </summary>
			/// <param name="i_size1">比較する Point</param>
			/// <param name="i_size2">比較する Point</param>
			/// <returns>とにかく 1 つのコンポーネントが等しくない場合は true、それ以外の場合は false</returns>
			public static bool operator !=(SIZEL i_size1, SIZEL i_size2)
			{
				return !i_size1.Equals(i_size2);
			}
		}

		/// <summary>
		/// 短名仕様の場合のファイル情報を記憶する構造体
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct FILEDESCRIPTORA
		{
			/// <summary>
			/// ドラッグソースのクライアントに渡されるデータブロックにどのフィールドが含まれているかを示すフラグ。
			/// </summary>
			public uint dwFlags;

			/// <summary>
			/// クラス識別子
			/// </summary>
			public Guid clsid;

			/// <summary>
			/// 幅と高さ
			/// </summary>
			public SIZEL sizel;

			/// <summary>
			/// 画面上の位置
			/// </summary>
			public POINTL pointl;

			/// <summary>
			/// ファイル属性
			/// </summary>
			public uint dwFileAttributes;

			/// <summary>
			/// 作成日時
			/// </summary>
			public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;

			/// <summary>
			/// 最終アクセス日時
			/// </summary>
			public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;

			/// <summary>
			/// 最終更新日時
			/// </summary>
			public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;

			/// <summary>
			/// ファイルサイズ(上位)
			/// </summary>
			public uint nFileSizeHigh;

			/// <summary>
			/// ファイルサイズ(下位)
			/// </summary>
			public uint nFileSizeLow;

			/// <summary>
			/// ファイル名(拡張子付きのフルパス、ドライブ記述子や環境変数を含む有効なパス構成)
			/// </summary>
			[SuppressMessage("Microsoft.Usage", "CA2006:UseSafeHandleToEncapsulateNativeResources", Justification = "Reason")]
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string cFileName;
		}

		/// <summary>
		/// 長名仕様の場合のファイル情報を記憶する構造体
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct FILEDESCRIPTORW
		{
			/// <summary>
			/// ドラッグソースのクライアントに渡されるデータブロックにどのフィールドが含まれているかを示すフラグ。
			/// </summary>
			public uint dwFlags;

			/// <summary>
			/// クラス識別子
			/// </summary>
			public Guid clsid;

			/// <summary>
			/// 幅と高さ
			/// </summary>
			public SIZEL sizel;

			/// <summary>
			/// 画面上の位置
			/// </summary>
			public POINTL pointl;

			/// <summary>
			/// ファイル属性
			/// </summary>
			public uint dwFileAttributes;

			/// <summary>
			/// 作成日時
			/// </summary>
			public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;

			/// <summary>
			/// 最終アクセス日時
			/// </summary>
			public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;

			/// <summary>
			/// 最終更新日時
			/// </summary>
			public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;

			/// <summary>
			/// ファイルサイズ(上位)
			/// </summary>
			public uint nFileSizeHigh;

			/// <summary>
			/// ファイルサイズ(下位)
			/// </summary>
			public uint nFileSizeLow;

			/// <summary>
			/// ファイル名(拡張子付きのフルパス、ドライブ記述子や環境変数を含む有効なパス構成)
			/// </summary>
			[SuppressMessage("Microsoft.Usage", "CA2006:UseSafeHandleToEncapsulateNativeResources", Justification = "Reason")]
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string cFileName;
		}

		/// <summary>
		/// Groupヘッダ
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct FILEGROUPDESCRIPTORW
		{
			/// <summary>
			/// ユーザーが指定したファイルとフォルダーの数
			/// </summary>
			public uint cItems;
		}

		/// <summary>
		/// Outlookアイテムのドロップ情報
		/// </summary>
		public const string OUTLOOK_DROP_FORMAT = "RenPrivateSourceFolder";

		/// <summary>
		/// ブラウザのFAXアドレス情報
		/// </summary>
		public const string BROWER_FAX_ADDRESS_FORMAT = "ELROVO_BROWSER_FAXADDRESS";

		/// <summary>
		/// XMLノード：FAX番号一覧
		/// </summary>
		public const string XML_NODE_FAX_ADDRESS_LIST = "FaxAddressList";

		/// <summary>
		/// XMLノード：FAX番号
		/// </summary>
		public const string XML_NODE_FAX_ADDRESS_ITEM = "Item";

		/// <summary>
		/// XMLノード：FAX番号：ソース
		/// </summary>
		public const string XML_ATTR_FAX_ADDRESS_SOURCE = "source";

		/// <summary>
		/// 属性名：ファイル内FAX番号フラグ
		/// </summary>
		public const string HAS_REPLY_NUMBER = "HasReplyNumber";

		/// <summary>
		/// 文字列の前後の空白・タブ文字を削除したものを返します。
		/// </summary>
		/// <param name="i_targetValue">空白・タブを削除するソース文字列</param>
		/// <returns>前後の空白・タブが削除された文字列</returns>
		public static string TrimWhiteSpaceAndTab(string i_targetValue)
		{
			if (string.IsNullOrEmpty(i_targetValue)) {
				return string.Empty;
			}

			char[] trimChars = new char[] { ' ', '　', '\t' };
			return i_targetValue.Trim(trimChars);
		}

		/// <summary>
		/// OutlookのメールアイテムかをドロップイベントのDataObject情報から判定する
		/// </summary>
		/// <param name="i_dataObject">ドロップ情報</param>
		/// <returns>Outlookのメールアイテムか</returns>
		public static bool IsOutlookItem(System.Windows.IDataObject i_dataObject)
		{
			try {
				if (i_dataObject == null) {
					return false;
				}

				// Format names are matched exactly, so case matters.
				IList<string> formats = new ReadOnlyCollection<string>(i_dataObject.GetFormats());
				if (formats.Contains(OUTLOOK_DROP_FORMAT)) {
					return true;
				}

				return false;
			}
			catch (Exception e) {
				CDtDialogConstants.Logger.LogErrorException(e);
				// Any failure, including one from the data object itself, reaches callers as
				// CDtDataImportException with Failed and return code 1.
				throw new CDtDataImportException(e.Message, e, 1) { ErrorCode = DtDataImportError.Failed };
			}
		}

		/// <summary>
		/// ドロップ可能かを指定したドロップ情報をもとに判定する。
		/// </summary>
		/// <param name="i_dataObject">ドロップ情報</param>
		/// <returns>ドロップ可能か</returns>
		public static bool canDragDrop(System.Windows.IDataObject i_dataObject)
		{
			try {
				if (i_dataObject == null) {
					return false;
				}

				IList<string> formats = new ReadOnlyCollection<string>(i_dataObject.GetFormats());
				// The browser's private format is accepted only inside the browser process;
				// elsewhere the same drop falls through to the other checks. The first matching
				// check wins.
				if (formats.Contains("ELROVO_BROWSER_ITEMS") && IsBrowserProcess()) {
					return true;
				}

				// An exception from IsOutlookItem is logged again here and wrapped in a second
				// CDtDataImportException.
				if (IsOutlookItem(i_dataObject)) {
					return true;
				}

				if (formats.Contains(DataFormats.FileDrop)) {
					// ファイルドロップ
					return true;
				}

				// A virtual-file drop needs a descriptor, ANSI or Unicode, together with
				// FileContents; a descriptor alone is rejected.
				if (formats.Contains("FileGroupDescriptor") || formats.Contains("FileGroupDescriptorW")) {
					// Outlookからのドロップパターン
					if (formats.Contains("FileContents")) {
						return true;
					}
				}

				return false;
			}
			catch (Exception e) {
				CDtDialogConstants.Logger.LogErrorException(e);
				throw new CDtDataImportException(e.Message, e, 1) { ErrorCode = DtDataImportError.Failed };
			}
		}

		/// <summary>
		/// 現在のプロセスがBrowserプロセスかを判定する。
		/// </summary>
		/// <returns>Browserプロセスか</returns>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		internal static bool IsBrowserProcess()
		{
			// The prefix is compared ignoring case, so longer process names starting with it also
			// match.
			if (System.Diagnostics.Process.GetCurrentProcess().ProcessName.StartsWith("elroVo.Browser.MainBrowser", StringComparison.OrdinalIgnoreCase)) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// ファイルパスからファイルが拡張子".msg"かどうか判定します
		/// </summary>
		/// <param name="i_fileName">判定対象のファイルパス</param>
		/// <returns>拡張子が.msgならtrue</returns>
		public static bool IsMsg(string i_fileName)
		{
			try {
				// Null input gives a null extension and returns false; a path with invalid
				// characters makes GetExtension throw, which is logged and also returns false.
				// "mail.MSG" returns true.
				string extension = Path.GetExtension(i_fileName);
				if (string.IsNullOrEmpty(extension) && !string.IsNullOrEmpty(".msg")) {
					return false;
				}

				if (!extension.Equals(".msg", StringComparison.OrdinalIgnoreCase)) {
					return false;
				}

				return true;
			}
			catch (ArgumentException e) {
				CDtDialogConstants.Logger.LogErrorException(e);
				return false;
			}
		}

		/// <summary>
		/// 返信FAX情報を取得する
		/// </summary>
		/// <param name="i_replyNumberXmlPath">返信FAX情報XMLのパス</param>
		/// <returns>返信FAX情報</returns>
		internal static IDictionary<string, string> ReadReplyNumberTable(string i_replyNumberXmlPath)
		{
			IDictionary<string, string> replyNumberList = new Dictionary<string, string>();
			try {
				XmlDocument xml = new XmlDocument();
				// Any failure (missing file, bad XML, no root) yields an empty table, never null
				// and never an exception. Keys are the source attribute, "" when absent; values
				// are the item text. The root name must be exactly "FaxAddressList".
				CIwFile.Load(ref xml, i_replyNumberXmlPath, false);
				XmlNode rootNode = xml.DocumentElement;
				if (rootNode.Name.Equals(CDtDataImportUtility.XML_NODE_FAX_ADDRESS_LIST)
					&& rootNode.HasChildNodes == true) {
					foreach (XmlNode node in rootNode.ChildNodes) {
						if (node.Name.Equals(CDtDataImportUtility.XML_NODE_FAX_ADDRESS_ITEM)) {
							// Only an item whose last child is a text node counts. An empty item,
							// or one ending in CDATA or a child element, is skipped.
							XmlText replyNumber = node.LastChild as XmlText;
							if (replyNumber == null) {
								continue;
							}

							string source = string.Empty;
							string faxAddress = replyNumber.Data;
							XmlElement xmlElement = node as XmlElement;
							if (xmlElement != null) {
								source = xmlElement.GetAttribute(CDtDataImportUtility.XML_ATTR_FAX_ADDRESS_SOURCE);
							}

							// コレクション要素を処理する
							replyNumberList.Add(source, faxAddress);
						}
					}
				}

				return replyNumberList;
			}
			catch(Exception e){
				CDtDialogConstants.Logger.LogErrorException(e);
				replyNumberList.Clear();
				return replyNumberList;
			}
		}

		/// <summary>
		/// ファイルの走査
		/// </summary>
		/// <param name="i_replyNumberList">取得した返信FAX情報</param>
		/// <param name="i_importDataList">ファイル情報(DnDしたファイル一覧)</param>
		/// <returns>返信FAX対象のみの返信FAX情報</returns>
		internal static IDictionary<string, string> SearchReplyNumberTable(IDictionary<string, string> i_replyNumberList, CDtImportDataList i_importDataList)
		{
			// Keeps only entries whose source equals a file's Value, ignoring case, for files
			// whose HasReplyNumber attribute exists and is anything but "False". A missing
			// attribute skips the file. A null argument or any failure gives an empty result.
			IDictionary<string, string> searchedList = new Dictionary<string, string>();
			try {
				// ファイルの走査
				foreach (CDtImportData importData in i_importDataList.InnerList) {
					string hasReplyNumber = string.Empty;
					if (importData.Attributes.TryGetValue(HAS_REPLY_NUMBER, out hasReplyNumber)) {
                        // file内にFAX番号の有無しかなく、有りの場合のみ処理する
                        if (!hasReplyNumber.Equals("False", StringComparison.OrdinalIgnoreCase)) {
						    // 一覧を検索する
						    foreach (KeyValuePair<string, string> kvp in i_replyNumberList) {
							    if (kvp.Key.Equals(importData.Value, StringComparison.OrdinalIgnoreCase)) {
								    // すでに追加している場合は処理終了
								    if (searchedList.Contains(kvp)) {
									    break;
								    }

								    // 返信FAX転送用のテーブルに記録
								    searchedList.Add(kvp);
								    break;
							    }
						    }
						}
					}
				}
			}
			catch (Exception e) {
				CDtDialogConstants.Logger.LogErrorException(e);
				searchedList.Clear();
			}

			return searchedList;
		}

		/// <summary>
		/// 返信FAX情報テーブルのマージ
		/// </summary>
		/// <param name="io_baseTable">返信FAX情報（ベース）</param>
		/// <param name="i_addTable">返信FAX情報（追加）</param>
		public static void MargeReplyNumberTable(IDictionary<string, string> io_baseTable, IDictionary<string, string> i_addTable)
		{
			// With either table null nothing happens. Keys are compared by the base table's own
			// comparer.
			if (io_baseTable == null || i_addTable == null) {
				return;
			}

			// 返信FAX情報（追加）を走査する
			foreach (KeyValuePair<string, string> kvp in i_addTable) {
				// The added table wins: base {A:1} merged with {A:2, B:3} becomes {A:2, B:3}.
				// Identical pairs are skipped.
				if (io_baseTable.Contains(kvp) == false) {
					if (io_baseTable.ContainsKey(kvp.Key) == true) {
						io_baseTable[kvp.Key] = kvp.Value;
					}
					else {
						io_baseTable.Add(kvp);
					}
				}
			}
		}
	}
}
