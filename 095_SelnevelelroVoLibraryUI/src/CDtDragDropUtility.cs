/*
 * Reads dragged "virtual files", which arrive as file group descriptors plus per-item contents,
 * from a WPF IDataObject and optionally writes them under a target directory. The public entry
 * points check for the wide-character descriptor format first and fall back to the ANSI one. They
 * call GetData, which turns the descriptor block into an array of FILEDESCRIPTORA/W structs and
 * then, for FileContents, fetches each item through the COM IDataObject as a stream or a storage
 * and copies it into a MemoryStream. Each name then goes through containsInvalidFilePathChar,
 * GetShortFilePath (truncation, containment check, duplicate numbering) and isInsideDirectory
 * before any file or folder is created. The static s_allFilePathList is replaced by
 * SetDescriptorData and CheckFileFolderData and read by SetFileData, so SetFileData only makes
 * sense after one of those calls.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Threading;
using System.Security;

using TtyFormat = System.Windows.DataFormats;
using IDataObject = System.Windows.IDataObject;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>DateObjectのユーティリティクラスです。</summary>
	public static class CDtDragDropUtility
	{
		#region 定数

		/// <summary>
		/// Also a case label in GetData, where this value selects manual parsing of the ANSI
		/// descriptor block.
		/// </summary>
		public const string CF_FILEGROUPDESCRIPTOR = "FileGroupDescriptor";

		/// <summary>
		/// The entry points test for this format first and use the ANSI format only when it is
		/// absent.
		/// </summary>
		public const string CF_FILEGROUPDESCRIPTORW = "FileGroupDescriptorW";

		/// <summary>
		/// Requested once per item, with FORMATETC.lindex set to the descriptor index, so contents
		/// slot i always pairs with descriptor i.
		/// </summary>
		public const string CFSTR_FILECONTENTS = "FileContents";

		public const string CFSTR_PREFERREDDROPEFFECT = "Preferred DropEffect";

		public const string CFSTR_PERFORMEDDROPEFFECT = "Performed DropEffect";

		private const uint MAXDWORD = 0xFFFFFFFF;

		#endregion

		#region 列挙型

		/// <summary>
		/// Only FILE_ATTRIBUTE_DIRECTORY is tested in this class, to decide which descriptors get
		/// no contents stream.
		/// </summary>
		[Flags]
		enum DtFileAttributes : int
		{
			None = 0,
			FILE_ATTRIBUTE_ARCHIVE = 0x20,
			FILE_ATTRIBUTE_ENCRYPTED = 0x4000,
			FILE_ATTRIBUTE_HIDDEN = 0x2,
			FILE_ATTRIBUTE_NORMAL = 0x80,
			FILE_ATTRIBUTE_NOT_CONTENT_INDEXED = 0x2000,
			FILE_ATTRIBUTE_OFFLINE = 0x1000,
			FILE_ATTRIBUTE_READONLY = 0x00000001,
			FILE_ATTRIBUTE_SYSTEM = 0x4,
			FILE_ATTRIBUTE_TEMPORARY = 0x100,
			FILE_ATTRIBUTE_DIRECTORY = 0x10,
		}
		#endregion

		#region 構造体
		/// <summary>POINTL構造体</summary>
		internal struct POINTL
		{
			#region 参照

			/// <summary>
			/// With the default sequential layout of a C# struct, these two ints keep this order
			/// when the struct is marshalled inside FILEDESCRIPTORA/W.
			/// </summary>
			private int m_x;
			private int m_y;

			#endregion

			#region プロパティ

			/// <summary>Xプロパティ</summary>
			public int X
			{
				get { return m_x; }
				set { m_x = value; }
			}

			/// <summary>Yプロパティ</summary>
			public int Y
			{
				get { return m_y; }
				set { m_y = value; }
			}

			#endregion

			#region メソッド

			#region IEquatable<POINTL> メンバ

			/// <summary>ハッシュ化</summary>
			/// <returns>ハッシュ値</returns>
			public override int GetHashCode()
			{
				// XOR of the two coordinates; equal points hash equally, but different points can
				// collide, e.g. (1,2) and (2,1) both give 3.
				return m_x ^ m_y;
			}

			/// <summary>等価判定</summary>
			/// <param name="obj">ポイント構造体</param>
			/// <returns>比較結果</returns>
			public override bool Equals(object obj)
			{
				// The type test comes before unboxing, so null or any non-POINTL argument returns
				// false instead of throwing.
				if (!(obj is POINTL))
				{
					return false;
				}

				return Equals((POINTL)obj);
			}

			/// <summary>等価判定</summary>
			/// <param name="i_other">ポイント構造体</param>
			/// <returns>比較結果</returns>
			public bool Equals(POINTL i_other)
			{
				if (m_x != i_other.m_x)
				{
					return false;
				}

				return m_y == i_other.m_y;
			}


			#endregion
			#endregion
			#region 演算子
			/// <summary>等価演算子</summary>
			/// <param name="i_point1">ポイント構造体</param>
			/// <param name="i_point2">ポイント構造体</param>
			/// <returns>等号式</returns>
			public static bool operator ==(POINTL i_point1, POINTL i_point2)
			{
				// Delegates to Equals(POINTL), so == and Equals never disagree.
				return i_point1.Equals(i_point2);
			}

			/// <summary>非等価演算子</summary>
			/// <param name="i_point1">ポイント構造体</param>
			/// <param name="i_point2">ポイント構造体</param>
			/// <returns>等号式</returns>
			public static bool operator !=(POINTL i_point1, POINTL i_point2)
			{
				return !i_point1.Equals(i_point2);
			}
			#endregion
		}

		/// <summary>SIZE構造体</summary>
		internal struct SIZEL
		{
			#region 参照

			/// <summary>
			/// Width then height, kept in this order when marshalled inside the descriptor structs.
			/// </summary>
			private int m_cx;
			private int m_cy;

			#endregion

			#region プロパティ

			/// <summary>幅プロパティ</summary>
			public int CX
			{
				get { return m_cx; }
				set { m_cx = value; }
			}

			/// <summary>高さプロパティ</summary>
			public int CY
			{
				get { return m_cy; }
				set { m_cy = value; }
			}

			#endregion
			#region メソッド

			#region IEquatable<SIZEL> メンバ

			/// <summary>ハッシュ化</summary>
			/// <returns>ハッシュ値</returns>
			public override int GetHashCode()
			{
				// XOR hash; e.g. (3,3) and (5,5) both hash to 0.
				return m_cx ^ m_cy;
			}

			/// <summary>等価判定</summary>
			/// <param name="obj">サイズ構造体</param>
			/// <returns>比較結果</returns>
			public override bool Equals(object obj)
			{

				// The type test prevents an invalid unboxing cast; null returns false.
				if (!(obj is SIZEL))
				{
					return false;
				}

				return Equals((SIZEL)obj);
			}

			/// <summary>等価判定</summary>
			/// <param name="i_other">サイズ構造体</param>
			/// <returns>比較結果</returns>
			public bool Equals(SIZEL i_other)
			{
				if (m_cx != i_other.m_cx)
				{
					return false;
				}

				return m_cy == i_other.m_cy;
			}
			#endregion
			#endregion
			#region 演算子

			/// <summary>等価演算子</summary>
			/// <param name="i_size1">サイズ構造体</param>
			/// <param name="i_size2">サイズ構造体</param>
			/// <returns>等号式</returns>
			public static bool operator ==(SIZEL i_size1, SIZEL i_size2)
			{
				return i_size1.Equals(i_size2);
			}

			/// <summary>非等価演算子</summary>
			/// <param name="i_size1">サイズ構造体</param>
			/// <param name="i_size2">サイズ構造体</param>
			/// <returns>等号式</returns>
			public static bool operator !=(SIZEL i_size1, SIZEL i_size2)
			{
				return !i_size1.Equals(i_size2);
			}
			#endregion
		}

		/// <summary>
		/// Field order mirrors the native file descriptor. GetData reads one struct per item and
		/// advances its pointer by Marshal.SizeOf, so adding, removing or reordering fields shifts
		/// every later item.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct FILEDESCRIPTORA
		{
			public UInt32 dwFlags;
			public Guid clsid;
			public SIZEL sizel;
			public POINTL pointl;
			public UInt32 dwFileAttributes;
			public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
			public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
			public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
			public UInt32 nFileSizeHigh;
			public UInt32 nFileSizeLow;
			/// <summary>
			/// ByValTStr with SizeConst 260 marshals an inline 260-character buffer; with
			/// CharSet.Ansi each character is one byte.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string cFileName;
		}

		/// <summary>
		/// Same layout as FILEDESCRIPTORA, but CharSet.Unicode makes the 260-character name two
		/// bytes per character, so the per-item step in GetData is larger.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct FILEDESCRIPTORW
		{
			public UInt32 dwFlags;
			public Guid clsid;
			public SIZEL sizel;
			public POINTL pointl;
			public UInt32 dwFileAttributes;
			public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
			public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
			public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
			public UInt32 nFileSizeHigh;
			public UInt32 nFileSizeLow;
			/// <summary>
			/// The text up to the first null character becomes cFileName; it may hold a relative
			/// name with backslash-separated subfolders.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string cFileName;
		}

		/// <summary>
		/// Only the leading count is declared; GetData reads the descriptor array that follows it
		/// by pointer arithmetic.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct FILEGROUPDESCRIPTORA
		{
			public UInt32 cItems; //  Count of "DW" array members.
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct FILEGROUPDESCRIPTORW
		{
			public UInt32 cItems; //  Count of "DW" array members.
		}


		#endregion

		#region インターフェイス

		/// <summary>
		/// Hand-declared COM interface bound by vtable slot (InterfaceIsIUnknown), so methods must
		/// stay in this order. Only CopyTo and Commit are called here, to copy a dropped storage
		/// into memory.
		/// </summary>
		[ComImport]
		[Guid("0000000B-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		internal interface IStorage
		{
			/// <summary>
			/// Creates a new stream object
			/// </summary>

			[return: MarshalAs(UnmanagedType.Interface)]
			IStream CreateStream([In][MarshalAs(UnmanagedType.BStr)] string pwcsName,
			[In][MarshalAs(UnmanagedType.U4)] int grfMode,
			[In][MarshalAs(UnmanagedType.U4)] int reserved1,
			[In][MarshalAs(UnmanagedType.U4)] int reserved2);

			/// <summary>
			/// Opens an existing stream object
			/// </summary>
			[return: MarshalAs(UnmanagedType.Interface)]
			IStream OpenStream([In][MarshalAs(UnmanagedType.BStr)] string pwcsName,
			IntPtr reserved1, // must be IntPtr.Zero
			[In][MarshalAs(UnmanagedType.U4)] int grfMode,
			[In][MarshalAs(UnmanagedType.U4)] int reserved2);

			/// <summary>
			/// Creates a new storage subobject
			/// </summary>
			[return: MarshalAs(UnmanagedType.Interface)]
			IStorage CreateStorage([In][MarshalAs(UnmanagedType.BStr)] string pwcsName,
			[In][MarshalAs(UnmanagedType.U4)] int grfMode,
			[In][MarshalAs(UnmanagedType.U4)] int reserved1,
			[In][MarshalAs(UnmanagedType.U4)] int reserved2);

			/// <summary>
			/// Opens an existing storage subobject
			/// </summary>
			[return: MarshalAs(UnmanagedType.Interface)]
			IStorage OpenStorage([In][MarshalAs(UnmanagedType.BStr)] string pwcsName,
			IntPtr pstgPriority, // must be NULL
			[In][MarshalAs(UnmanagedType.U4)] int grfMode,
			IntPtr snbExclude, // must be NULL
			[In][MarshalAs(UnmanagedType.U4)] int reserved);

			/// <summary>
			/// Copies storage object into another
			/// </summary>
			void CopyTo(int ciidExclude,
			[In][MarshalAs(UnmanagedType.LPArray)] Guid[] pIIDExclude,
			IntPtr snbExclude,
			[In][MarshalAs(UnmanagedType.Interface)] IStorage stgDest);

			/// <summary>
			/// Moves or renames as subordinate storage object
			/// </summary>
			void MoveElementTo(
			[In][MarshalAs(UnmanagedType.BStr)] string pwcsName,
			[In][MarshalAs(UnmanagedType.Interface)] IStorage stgDest,
			[In][MarshalAs(UnmanagedType.BStr)] string pwcsNewName,
			[In][MarshalAs(UnmanagedType.U4)] int grfFlags);

			/// <summary>
			/// Ensure that any changes made to a storage object open in transacted mode
			/// are reflected in the parent storage
			/// </summary>
			void Commit(int grfCommitFlags);

			/// <summary>
			/// Discard all changes that have been made to a transacted storage object
			/// since the last IStorage::Commit call
			/// </summary>
			void Revert();

			/// <summary>
			/// Retrieves an enumerator object that can be used to enumerate
			/// the storage and stream objects contained within the current storage object.
			/// </summary>
			void EnumElements([In][MarshalAs(UnmanagedType.U4)] int reserved1,
			IntPtr reserved2,
			[In][MarshalAs(UnmanagedType.U4)] int reserved3,
			[MarshalAs(UnmanagedType.Interface)] out object ppVal); // actually an IEnumSTATSTG


			/// <summary>
			/// Removes a specified storage or stream from this storage object
			/// </summary>
			void DestroyElement([In][MarshalAs(UnmanagedType.BStr)] string pwcsName);

			/// <summary>
			/// Renames the specified storage or stream contained in this storage object
			/// </summary>
			void RenameElement([In][MarshalAs(UnmanagedType.BStr)] string pwcsOldName,
			[In][MarshalAs(UnmanagedType.BStr)] string pwcsNewName);

			/// <summary>
			/// Sets the modification, access, and creation times of the specified
			/// storage or stream object
			/// </summary>
			void SetElementTimes([In][MarshalAs(UnmanagedType.BStr)] string pwcsName,
			[In] System.Runtime.InteropServices.ComTypes.FILETIME pctime,
			[In] System.Runtime.InteropServices.ComTypes.FILETIME patime,
			[In] System.Runtime.InteropServices.ComTypes.FILETIME pmtime);

			/// <summary>
			/// Sets the storage class identifier (CLSID) of this storage object.
			/// </summary>
			void SetClass([In] ref Guid  clsid);

			/// <summary>
			/// Stores up to 32 bits of application-specific flag information in the
			/// structured storage in which this object is stored
			/// </summary>
			void SetStateBits(int grfStateBits, int grfMask);

			/// <summary>
			/// Retrieves the STATSTG structure for this storage object
			/// </summary>
			void Stat(out STATSTG pStatStg, int grfStatFlag);
		}

		/// <summary>
		/// In-memory byte array behind the destination storage in GetData; after the copy its Stat
		/// gives the total size and ReadAt pulls the bytes out. Method order matches the vtable and
		/// must not change.
		/// </summary>
		[ComImport]
		[Guid("0000000A-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		internal interface ILockBytes
		{
			/// <summary>
			/// Reads a specified number of bytes starting at a specified offset
			/// from the beginning of the byte array
			/// </summary>
			void ReadAt(
			[In][MarshalAs(UnmanagedType.U8)] long ulOffset,
			[Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] pv,
			[In][MarshalAs(UnmanagedType.U4)] int cb,
			[Out][MarshalAs(UnmanagedType.LPArray)] int[] pcbRead);

			/// <summary>
			/// Writes a buffer of a specified length into the byte array at
			/// a specified offset
			/// </summary>
			void WriteAt(
			[In][MarshalAs(UnmanagedType.U8)] long ulOffset,
			IntPtr pv,
			[In][MarshalAs(UnmanagedType.U4)] int cb,
			[Out][MarshalAs(UnmanagedType.LPArray)] int[] pcbWritten);

			/// <summary>
			/// Ensures that any changes made to an ILockBytes object are
			/// physically written to the underlying storage
			/// </summary>
			void Flush();

			/// <summary>
			/// Changes the size of the byte array object
			/// </summary>
			void SetSize([In][MarshalAs(UnmanagedType.U8)] long cb);

			/// <summary>
			/// Restricts access to a specified range of bytes in the byte array
			/// </summary>
			void LockRegion(
			[In][MarshalAs(UnmanagedType.U8)] long libOffset,
			[In][MarshalAs(UnmanagedType.U8)] long cb,
			[In][MarshalAs(UnmanagedType.U4)] int dwLockType);

			/// <summary>
			/// Removes the access restriction on a range of bytes previously
			/// restricted with LockRegion
			/// </summary>
			void UnlockRegion(
			[In][MarshalAs(UnmanagedType.U8)] long libOffset,
			[In][MarshalAs(UnmanagedType.U8)] long cb,
			[In][MarshalAs(UnmanagedType.U4)] int dwLockType);


			/// <summary>
			/// Returns information about this byte array
			/// </summary>
			void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg,
			[In][MarshalAs(UnmanagedType.U4)] int grfStatFlag);
		}
		#endregion

		#region メンバ

		/// <summary>logger</summary>
		private static CIwLogger s_logger = CDtDefines.Logger;
		/// <summary>s_allFilePathList</summary>
		private static IList<string> s_allFilePathList = null;

		#endregion

		#region メソッド

		/// <summary>ファイルディスクリプタ―データの取得します。</summary>
		/// <param name="i_target">ファイルリストが格納されているオブジェクト。</param>
		/// <returns>ファイル名リスト。</returns>
		[SecurityCritical]
		public static IList<string> GetDescriptorData(IDataObject i_target)
		{
			// GetDataPresent below dereferences i_target directly, so null is rejected here.
			if (i_target == null)
			{
				throw new ArgumentNullException("i_target");
			}
			//WindowsXP以下ではW（ワイド文字）がないので
			if (i_target.GetDataPresent(CF_FILEGROUPDESCRIPTORW))
			{
				// GetData logs failures and returns null, so the as-cast plus null check covers
				// both a failed read and an unexpected type; both end at the final return of null.
				FILEDESCRIPTORW[] fileDescriptors = GetData(i_target, CF_FILEGROUPDESCRIPTORW) as FILEDESCRIPTORW[];
				if (fileDescriptors != null)
				{
					// Only top-level names are returned; getMergePathList drops any name
					// containing a directory separator.
					return getMergePathList(fileDescriptors);
				}
			}
			else
			{
				FILEDESCRIPTORA[] fileDescriptors = GetData(i_target, CF_FILEGROUPDESCRIPTOR) as FILEDESCRIPTORA[];
				if (fileDescriptors != null)
				{
					return getMergePathList(fileDescriptors);
				}
			}
			// Null when neither descriptor format could be read.
			return null;
		}

		/// <summary>ディスクプタ情報を設定、ファイルを作成します。</summary>
		/// <param name="i_target">ディスクプタ情報が格納されているオブジェクト。</param>
		/// <param name="i_path">ファイル作成するディレクトリ。</param>
		/// <returns>作成したファイルのリスト。</returns>
		[SecurityCritical]
		public static IList<string> SetDescriptorData(IDataObject i_target, string i_path)
		{
			// True means contents are written to disk.
			return SetDescriptorData(i_target, i_path, true);
		}

		/// <summary>ディスクプタ情報を設定、ファイルを作成します。</summary>
		/// <param name="i_target">ディスクプタ情報が格納されているオブジェクト。</param>
		/// <param name="i_path">ファイル作成するディレクトリ。</param>
		/// <returns>作成したファイルのリスト。</returns>
		[SecurityCritical]
		public static IList<string> SetFileFolderData(IDataObject i_target, string i_path)
		{
			// False means no file contents are written; the resolved paths go to s_allFilePathList
			// for SetFileData instead. Folders for directory entries are still created.
			return SetDescriptorData(i_target, i_path, false);
		}
		/// <summary>ディスクプタ情報を設定、ファイルを作成します。</summary>
		/// <param name="i_target">ディスクプタ情報が格納されているオブジェクト。</param>
		/// <param name="i_path">ファイル作成するディレクトリ。</param>
		/// <returns>作成したファイルのリスト。</returns>
		[SecurityCritical]
		public static IList<string> SetDescriptorData(IDataObject i_target, string i_path, bool i_isCreate)
		{
			// Thrown as ArgumentException, not ArgumentNullException.
			if (i_target == null)
			{
				throw new ArgumentException("DataObject is null.");
			}

			// CreateDirectory also creates missing parents, so a deep target path is built in one
			// call.
			if (!Directory.Exists(i_path))
			{
				s_logger.LogComment(15u, "CreateDirectory:{0} at {1}", new object[] { i_path, "CDtDragDropUtility." + CIwLogger.GetMethodName("SetDescriptorData") });
				Directory.CreateDirectory(i_path);
			}

			// These three are filled together; index i in descrptorFileNames and fileContents
			// refers to the same dropped item.
			IList<string> descrptorFileNames = null;
			IList<string> pathList = null;
			MemoryStream[] fileContents = null;
			
			//WindowsXP以下ではW（ワイド文字）がないので
			if (i_target.GetDataPresent(CF_FILEGROUPDESCRIPTORW))
			{
				FILEDESCRIPTORW[] fileDescriptors = GetData(i_target, CF_FILEGROUPDESCRIPTORW) as FILEDESCRIPTORW[];
				if (fileDescriptors != null)
				{
					// Directory descriptors, and items whose contents GetData could not fetch as a
					// stream or storage, get null slots; the loop below turns null slots into
					// folders.
					fileContents = GetData(i_target, CFSTR_FILECONTENTS, fileDescriptors) as MemoryStream[];
					descrptorFileNames = new Collection<string>();
					foreach (FILEDESCRIPTORW fd in fileDescriptors)
					{
						// Full relative names, subfolder parts included, in contrast to pathList.
						descrptorFileNames.Add(fd.cFileName);
					}
					// Top-level names only, used to decide which created paths are returned.
					pathList = getMergePathList(fileDescriptors);
				}
			}
			else
			{
				FILEDESCRIPTORA[] fileDescriptors = GetData(i_target, CF_FILEGROUPDESCRIPTOR) as FILEDESCRIPTORA[];
				if (fileDescriptors != null)
				{
					fileContents = GetData(i_target, CFSTR_FILECONTENTS, fileDescriptors) as MemoryStream[];
					descrptorFileNames = new Collection<string>();
					foreach (FILEDESCRIPTORA fd in fileDescriptors)
					{
						descrptorFileNames.Add(fd.cFileName);
					}
					pathList = getMergePathList(fileDescriptors);
				}
			}
			// Both must be present; otherwise the method ends with the ArgumentException below
			// rather than an empty list.
			if (descrptorFileNames != null && fileContents != null)
			{
				IList<string> descriptorFilePath = new Collection<string>();
				// A new static list on every call, so SetFileData reflects only the most recent
				// call. Lists returned earlier keep their old contents.
				s_allFilePathList = new List<string>();
				for (int fileIndex = 0; fileIndex < descrptorFileNames.Count; fileIndex++)
				{
					string fileName = descrptorFileNames[fileIndex];
					MemoryStream contents = fileContents[fileIndex];
					// Names with characters invalid in file names are skipped without notice;
					// backslash separators are allowed, so "A\b.txt" passes.
					if (!containsInvalidFilePathChar(fileName))
					{
						if (contents == null)
						{
							// Built by plain concatenation; isInsideDirectory then resolves it and
							// rejects names such as "..\x" that would land outside i_path.
							string dir = i_path + System.IO.Path.DirectorySeparatorChar + fileName;
							if (!String.IsNullOrEmpty(dir) && isInsideDirectory(i_path, dir))
							{
								s_logger.LogComment(15u, "CreateDirectory:{0} at {1}", new object[] { dir, "CDtDragDropUtility." + CIwLogger.GetMethodName("SetDescriptorData") });
								// CreateDirectory does not fail on an existing folder, so repeated
								// drops merge into it; files, by contrast, get numbered names.
								Directory.CreateDirectory(dir);
								// Only top-level folders are reported; for items "A" and "A\B"
								// only i_path\A is added.
								if (pathList.Contains(fileName))
								{
									descriptorFilePath.Add(dir);
								}
							}
						}
						else
						{
							// Caps the full path at 253 characters, shortens the base name if
							// needed, checks containment and appends " (2)", " (3)" and so on for
							// an existing file. An empty result skips the item.
							string filePath = GetShortFilePath(i_path, fileName, 253);
							if (!String.IsNullOrEmpty(filePath))
							{
								FileStream contentsfile = null;
								try
								{
									s_logger.LogComment(15u, "CreateFile:{0} at {1}", new object[] { filePath, "CDtDragDropUtility." + CIwLogger.GetMethodName("SetDescriptorData") });
									if (i_isCreate)
									{
										// File.Create would overwrite, but
										// putNumberToDuplicateName has already chosen a name that
										// does not exist. WriteTo copies the whole MemoryStream
										// buffer whatever its position.
										contentsfile = File.Create(filePath);
										contents.WriteTo(contentsfile);
									}
									else
									{
										// The name was still checked against disk, so recorded
										// paths avoid existing files and folders.
										s_allFilePathList.Add(filePath);
									}
									// Nested files are still written, but only top-level ones are
									// returned.
									if (pathList.Contains(fileName))
									{
										descriptorFilePath.Add(filePath);
									}
								}
								finally
								{
									// Closes the file even when WriteTo throws; the exception
									// itself still leaves the method.
									if (contentsfile != null)
									{
										contentsfile.Close();
									}
								}

							}
						}
					}
				}
				// May be empty when every item was skipped.
				return descriptorFilePath;
			}
			// Reached when descriptors or contents could not be read.
			throw new ArgumentException("DataObject.GetData Failed.");
		}

		/// <summary>ファイルディスクプタ情報を設定、ファイルが存在するかをチェックします。</summary>
		/// <param name="i_target">ディスクプタ情報が格納されているオブジェクト。</param>
		/// <param name="i_path">チェックするディレクトリ。</param>
		/// <returns>存在したらTRUE,なかったらFALSE。</returns>
		[SecurityCritical]
		public static bool CheckFileFolderData(IDataObject i_target, string i_path)
		{
			if (i_target == null)
			{
				throw new ArgumentException("DataObject is null.");
			}

			// Reads the same descriptors and contents as SetDescriptorData but writes nothing and
			// never touches i_path. Returns true as soon as the drop holds a top-level folder, a
			// top-level .msg file, or more than one top-level file.
			IList<string> descrptorFileNames = null;
			IList<string> pathList = null;
			MemoryStream[] fileContents = null;
			
			//WindowsXP以下ではW（ワイド文字）がないので
			if (i_target.GetDataPresent(CF_FILEGROUPDESCRIPTORW))
			{
				FILEDESCRIPTORW[] fileDescriptors = GetData(i_target, CF_FILEGROUPDESCRIPTORW) as FILEDESCRIPTORW[];
				if (fileDescriptors != null)
				{
					fileContents = GetData(i_target, CFSTR_FILECONTENTS, fileDescriptors) as MemoryStream[];
					descrptorFileNames = new Collection<string>();
					foreach (FILEDESCRIPTORW fd in fileDescriptors)
					{
						descrptorFileNames.Add(fd.cFileName);
					}
					pathList = getMergePathList(fileDescriptors);
				}
			}
			else
			{
				FILEDESCRIPTORA[] fileDescriptors = GetData(i_target, CF_FILEGROUPDESCRIPTOR) as FILEDESCRIPTORA[];
				if (fileDescriptors != null)
				{
					fileContents = GetData(i_target, CFSTR_FILECONTENTS, fileDescriptors) as MemoryStream[];
					descrptorFileNames = new Collection<string>();
					foreach (FILEDESCRIPTORA fd in fileDescriptors)
					{
						descrptorFileNames.Add(fd.cFileName);
					}
					pathList = getMergePathList(fileDescriptors);
				}
			}
			if (descrptorFileNames != null && fileContents != null)
			{
				IList<string> descriptorFilePath = new Collection<string>();
				// Replaced with an empty list that this method never fills, so SetFileData after
				// this call returns an empty list.
				s_allFilePathList = new List<string>();
				for (int fileIndex = 0; fileIndex < descrptorFileNames.Count; fileIndex++)
				{
					string fileName = descrptorFileNames[fileIndex];
					MemoryStream contents = fileContents[fileIndex];
					if (!containsInvalidFilePathChar(fileName))
					{
						if (contents == null)
						{
							// A top-level folder answers true at once; nested folders are ignored.
							if (pathList.Contains(fileName))
							{
								return true;
							}
						}
						else
						{
							// Used only for its extension and for counting; nothing on disk is
							// checked.
							string filePath = i_path + System.IO.Path.DirectorySeparatorChar + fileName;
							if (pathList.Contains(fileName))
							{
								// A top-level .msg file answers true regardless of how many other
								// items there are.
								if (Path.GetExtension(filePath).Equals(".msg", StringComparison.OrdinalIgnoreCase))
								{
									return true;
								}
								else
								{
									descriptorFilePath.Add(filePath);
									// For example, "a.txt" and "b.txt" at top level make Count
									// reach 2 on the second item, giving true; a single plain file
									// gives false.
									if (descriptorFilePath.Count > 1)
									{
										return true;
									}
								}
							}
						}
					}
				}
				// False for a single plain top-level file, or when every item is nested or
				// skipped.
				return false;
			}
			throw new ArgumentException("DataObject.GetData Failed.");
		}
		/// <summary>現ファイルパスリストを取得します。</summary>
		/// <returns>ファイル作成のリスト。</returns>
		[SecurityCritical]
		public static IList<string> SetFileData()
		{
			// Returns the list set by the most recent SetDescriptorData, SetFileFolderData or
			// CheckFileFolderData call, and null before any such call. Paths are added only when
			// i_isCreate is false.
			return s_allFilePathList;
		}

		/// <summary>i_dataObjectからi_formatにて指定したデータを取得します。</summary>
		/// <param name="i_target">データを取得するターゲットオブジェクト。</param>
		/// <param name="i_format">取得するデータのフォーマット。</param>
		/// <returns>取得データのObject。</returns>
		[SecurityCritical]
		public static object GetData(IDataObject i_target, string i_format, params object[] i_args)
		{
			// Remains null for FileContents without a usable descriptor array, and after any
			// caught exception.
			object retObj = null;
			try
			{
				// The two descriptor formats are parsed by hand, FileContents is fetched item by
				// item, and any other format goes straight to WPF.
				switch (i_format)
				{
					case CF_FILEGROUPDESCRIPTOR:
						{
							IntPtr unManagePtr = IntPtr.Zero;
							try
							{
								if (i_target == null)
								{
									throw new ArgumentNullException("i_target");
								}

								// A non-MemoryStream result leaves retObj null, with nothing
								// allocated.
								MemoryStream contents = i_target.GetData(CF_FILEGROUPDESCRIPTOR) as MemoryStream;

								if (contents != null)
								{
									// Copied to unmanaged memory so PtrToStructure can read
									// structs at byte offsets.
									byte[] fileGroupDescriptors = contents.ToArray();
									contents.Close();

									unManagePtr = Marshal.AllocHGlobal(fileGroupDescriptors.Length);
									Marshal.Copy(fileGroupDescriptors, 0, unManagePtr, fileGroupDescriptors.Length);

									// The count sits at offset 0; for example, with two items the
									// first descriptor starts at offset 4 and the second at 4 +
									// SizeOf(FILEDESCRIPTORA).
									var fileGroupDescriptorA = (FILEGROUPDESCRIPTORA)Marshal.PtrToStructure(unManagePtr, typeof(FILEGROUPDESCRIPTORA));

									FILEDESCRIPTORA[] dw_Array = new FILEDESCRIPTORA[fileGroupDescriptorA.cItems];

									// SizeOf of the boxed uint count is 4, the width of the count
									// field.
									IntPtr pDW_ARRAY = (IntPtr)((long)unManagePtr + Marshal.SizeOf(fileGroupDescriptorA.cItems));

									for (int i = 0; i < fileGroupDescriptorA.cItems; i++)
									{
										var dw = (FILEDESCRIPTORA)Marshal.PtrToStructure(pDW_ARRAY, typeof(FILEDESCRIPTORA));
										dw_Array[i] = dw;
										// Steps by the marshalled size of one ANSI descriptor to
										// reach the next item.
										pDW_ARRAY = (IntPtr)((long)pDW_ARRAY + Marshal.SizeOf(dw));
									}

									retObj = dw_Array;
								}
							}
							finally
							{
								// FreeHGlobal accepts IntPtr.Zero, so no check is needed when
								// nothing was allocated.
								Marshal.FreeHGlobal(unManagePtr);
							}
						}
						break;
					case CF_FILEGROUPDESCRIPTORW:
						{
							IntPtr unManagePtr = IntPtr.Zero;
							try
							{
								if (i_target == null)
								{
									throw new ArgumentNullException("i_target");
								}

								MemoryStream contents = i_target.GetData(CF_FILEGROUPDESCRIPTORW) as MemoryStream;

								if (contents != null)
								{
									byte[] fileGroupDescriptors = contents.ToArray();

									contents.Close();

									unManagePtr = Marshal.AllocHGlobal(fileGroupDescriptors.Length);
									Marshal.Copy(fileGroupDescriptors, 0, unManagePtr, fileGroupDescriptors.Length);

									var fileGroupDescriptorW = (FILEGROUPDESCRIPTORW)Marshal.PtrToStructure(unManagePtr, typeof(FILEGROUPDESCRIPTORW));

									FILEDESCRIPTORW[] dw_Array = new FILEDESCRIPTORW[fileGroupDescriptorW.cItems];

									// Same walk as the ANSI case, but each step is the larger
									// Unicode descriptor size.
									IntPtr pDW_ARRAY = (IntPtr)((long)unManagePtr + Marshal.SizeOf(fileGroupDescriptorW.cItems));

									for (int i = 0; i < fileGroupDescriptorW.cItems; i++)
									{
										var dw = (FILEDESCRIPTORW)Marshal.PtrToStructure(pDW_ARRAY, typeof(FILEDESCRIPTORW));
										dw_Array[i] = dw;
										pDW_ARRAY = (IntPtr)((long)pDW_ARRAY + Marshal.SizeOf(dw));
									}
									retObj = dw_Array;
								}
							}
							finally
							{
								Marshal.FreeHGlobal(unManagePtr);
							}
						}
						break;
					case CFSTR_FILECONTENTS:
						// i_args[0] must be the descriptor array from a prior descriptor call; any
						// other argument leaves retObj null.
						if (i_args != null && i_args.Length > 0)
						{
							if (i_args[0] is FILEDESCRIPTORA[])
							{
								FILEDESCRIPTORA[] fdArray = i_args[0] as FILEDESCRIPTORA[];
								MemoryStream[] msArray = new MemoryStream[fdArray.Length];
								for (int i = 0; i < fdArray.Length; i++)
								{
									// A folder gets a null slot, which keeps msArray indices
									// aligned with the descriptors.
									if ((fdArray[i].dwFileAttributes & (uint)DtFileAttributes.FILE_ATTRIBUTE_DIRECTORY) == (uint)DtFileAttributes.FILE_ATTRIBUTE_DIRECTORY)
									{
										//ディレクトリはやらない
										msArray[i] = null;
									}
									else
									{
										long size = fdArray[i].nFileSizeHigh * MAXDWORD + fdArray[i].nFileSizeLow;
										// Resolves to the (IDataObject, string, int, long)
										// overload, not back to this params method, because those
										// arguments match it exactly. i is sent as the item index.
										msArray[i] = GetData(i_target, i_format, i, size);
									}
								}
								retObj = msArray;
							}
							else if (i_args[0] is FILEDESCRIPTORW[])
							{
								FILEDESCRIPTORW[] fdArray = i_args[0] as FILEDESCRIPTORW[];
								MemoryStream[] msArray = new MemoryStream[fdArray.Length];
								for (int i = 0; i < fdArray.Length; i++)
								{
									if ((fdArray[i].dwFileAttributes & (uint)DtFileAttributes.FILE_ATTRIBUTE_DIRECTORY) == (uint)DtFileAttributes.FILE_ATTRIBUTE_DIRECTORY)
									{
										//ディレクトリはやらない
										msArray[i] = null;
									}
									else
									{
										long size = fdArray[i].nFileSizeHigh * MAXDWORD + fdArray[i].nFileSizeLow;
										// Same per-item fetch for wide descriptors.
										msArray[i] = GetData(i_target, i_format, i, size);
									}
								}
								retObj = msArray;
							}
						}
						break;
					default:
						if (i_target != null)
						{
							// Formats other than the three above are passed through to WPF's
							// GetData unchanged.
							retObj = i_target.GetData(i_format);
						}
						else
						{
							throw new ArgumentNullException("i_target");
						}
						break;
				}
			}
			catch (ArgumentException ex)
			{
				// Also catches the ArgumentNullException thrown above, so a null i_target returns
				// null here instead of throwing.
				s_logger.LogErrorException(ex);
				retObj = null;
			}
			catch (OutOfMemoryException ex)
			{
				// Can come from AllocHGlobal or from the per-item byte buffers.
				s_logger.LogErrorException(ex);
				retObj = null;
			}
			catch (COMException ex)
			{
				// A COM failure on any one item leaves the loop, so the whole contents array
				// becomes null, not just that slot.
				s_logger.LogErrorException(ex);
				retObj = null;
			}
			return retObj;
		}

		/// <summary>i_dataOBjectからi_formatにて指定したファイルコンテンツを取得します。</summary>
		/// <param name="i_target">データを取得するターゲットオブジェクト。</param>
		/// <param name="i_format">取得するデータのフォーマット。</param>
		/// <param name="i_fileSize">取得データのファイルコンテンツ。</param>
		/// <returns>取得データのMemoryStream。</returns>
		public static MemoryStream GetData(IDataObject i_target, string i_format, int i_index, Int64 i_fileSize)
		{
			// Built by hand because WPF's IDataObject has no item-index parameter; the COM
			// IDataObject below accepts one through lindex.
			FORMATETC fe = new FORMATETC();
			// Converts the format name to its registered clipboard id, narrowed to short as
			// FORMATETC requires.
			fe.cfFormat = (short)TtyFormat.GetDataFormat(i_format).Id;
			fe.dwAspect = DVASPECT.DVASPECT_CONTENT;
			fe.lindex = i_index;
			// A zero ptd means no target device.
			fe.ptd = new IntPtr(0);
			// Either medium is accepted; the source picks one and the switch below handles each.
			fe.tymed = TYMED.TYMED_ISTREAM | TYMED.TYMED_ISTORAGE;
			STGMEDIUM stg_medium = new STGMEDIUM();

			// Works only when the WPF object also implements the COM IDataObject, as
			// System.Windows.DataObject does; otherwise the method returns null.
			System.Runtime.InteropServices.ComTypes.IDataObject dataObject = i_target as System.Runtime.InteropServices.ComTypes.IDataObject;
			if (dataObject != null)
			{
				// Failures surface as COMException, which the calling GetData catches.
				dataObject.GetData(ref fe, out stg_medium);
				TYMED tymed = stg_medium.tymed;
				switch (tymed)
				{
					case TYMED.TYMED_ISTREAM:
						{
							IStream stm = null;
							try
							{
								// The runtime wrapper takes its own reference, so the medium's
								// reference is released straight away.
								stm = (IStream)Marshal.GetObjectForIUnknown(stg_medium.unionmember);
								Marshal.Release(stg_medium.unionmember);
								Int64 streamSize = 0;
								try
								{
									// Rewinds to the start; Stat then reports the full stream
									// size.
									stm.Seek(0, 0, System.IntPtr.Zero);
									STATSTG stat = new STATSTG();
									stm.Stat(out stat, 0);
									streamSize = stat.cbSize;
								}
								catch (NotImplementedException)
								{
									// Fallback for sources whose stream does not implement Stat:
									// the size from the descriptor.
									streamSize = i_fileSize;
								}
								Byte[] streamData = new Byte[streamSize];
								// One Read into a buffer of the full size; the byte count is not
								// requested.
								stm.Read(streamData, streamData.Length, System.IntPtr.Zero);
								return getMemoryStream(streamData);
							}
							finally
							{
								Marshal.ReleaseComObject(stm);
							}
						}
					case TYMED.TYMED_ISTORAGE:
						{

							IStorage stg = null;
							IStorage destStorage = null;
							ILockBytes ilbt = null;

							try
							{
								stg = (IStorage)Marshal.GetObjectForIUnknown(stg_medium.unionmember);
								Marshal.Release(stg_medium.unionmember);

								// HGLOBAL-backed lock bytes; true asks for the memory to be freed
								// when the object is released.
								ilbt = NativeMethods.CreateILockBytesOnHGlobal(IntPtr.Zero, true);

								// A new compound file on those bytes: create, read-write,
								// exclusive.
								destStorage = NativeMethods.StgCreateDocfileOnILockBytes(ilbt, (int)STGM.CREATE | (int)STGM.READWRITE | (int)STGM.SHARE_EXCLUSIVE, 0);

								// Copies the whole source storage with no exclusions.
								stg.CopyTo(0, null, IntPtr.Zero, destStorage);
								// Flush and Commit both run before Stat, so the byte array holds
								// the complete copied storage when its size is read.
								ilbt.Flush();
								destStorage.Commit(0);

								STATSTG iLockBytesStatus = new STATSTG();
								// STATFLAG_NONAME skips allocating the name, since only cbSize is
								// needed.
								ilbt.Stat(out iLockBytesStatus, (int)STATFLAG.STATFLAG_NONAME);

								Byte[] streamData = new Byte[iLockBytesStatus.cbSize]; ;
								// The result is the whole compound-file image, not any single
								// stream inside it.
								ilbt.ReadAt(0, streamData, streamData.Length, null);

								return getMemoryStream(streamData);
							}
							finally
							{
								// Release everything participating in the copy.
								Marshal.ReleaseComObject(destStorage);
								Marshal.ReleaseComObject(ilbt);
								Marshal.ReleaseComObject(stg);
							}
						}
				}

			}
			// Null for other medium types or a non-COM data object; callers treat null contents as
			// a folder.
			return null;
		}

		/// <summary>Streamデータを確定して、Memory Streamに変更します。</summary>
		/// <param name="i_StreamContent">Streamコンテンツ。</param>
		/// <returns>MemoryStream。</returns>
		public static MemoryStream getMemoryStream(byte[] i_StreamContent)
		{
			// Wraps the array without copying; the stream starts at position 0 and cannot grow.
			return new MemoryStream(i_StreamContent);
		}
		/// <summary>FILEDESCRIPTORの配列からファイル名リストを取得します。</summary>
		/// <param name="i_fileDescriptorArray">FILEDESCRIPTORの配列。</param>
		/// <returns>ファイル名リスト。</returns>
		private static IList<string> getMergePathList(FILEDESCRIPTORA[] i_fileDescriptorArray)
		{
			IList<string> fileNameList = new Collection<string>();
			foreach (FILEDESCRIPTORA fileDescriptor in i_fileDescriptorArray)
			{
				// Skips nested names, e.g. "Docs\a.txt", and keeps top-level ones such as "a.txt"
				// or "Docs".
				if (!fileDescriptor.cFileName.Contains(System.IO.Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture)))
				{
					fileNameList.Add(fileDescriptor.cFileName);
				}
			}
			return fileNameList;
		}

		/// <summary>FILEDESCRIPTORの配列からファイル名リストを取得します。</summary>
		/// <param name="i_fileDescriptorArray">FILEDESCRIPTORの配列。</param>
		/// <returns>ファイル名リスト。</returns>
		private static IList<string> getMergePathList(FILEDESCRIPTORW[] i_fileDescriptorArray)
		{
			IList<string> fileNameList = new Collection<string>();
			foreach (FILEDESCRIPTORW fileDescriptor in i_fileDescriptorArray)
			{
				if (!fileDescriptor.cFileName.Contains(System.IO.Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture)))
				{
					fileNameList.Add(fileDescriptor.cFileName);
				}
			}
			return fileNameList;
		}
		/// <summary>ファイルパスをチェックます。</summary>
		/// <param name="i_targetPath">チェック対象パスです。</param>
		/// <returns>使えない文字が入るならTrue、使えるならFalse。</returns>
		private static bool containsInvalidFilePathChar(string i_targetPath)
		{
			// Empty or null names are not rejected here; later steps decide.
			if (string.IsNullOrEmpty(i_targetPath))
			{
				return false;
			}

			string targetPath = i_targetPath;

			char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
			for (int i = 0; i < invalidChars.Length; i++)
			{
				char c = invalidChars[i];
				// Skips only the primary separator so subfolder names pass. "a\b.txt" gives false,
				// while "a/b.txt" or "a:b" gives true.
				if (c != System.IO.Path.DirectorySeparatorChar)
				{
					if (targetPath.Contains(c.ToString()))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>i_tempPathにi_fileNameの不要文字を除いて、チェックします。</summary>
		/// <param name="i_tempPath">チェックする対象のパス名。</param>
		/// <param name="i_fileName">チェックするファイル名。</param>
		/// <param name="i_maxLength">チェックするファイルのMax長さ。</param>
		/// <returns>組んだ後のパス。</returns>
		public static string GetShortFilePath(string i_tempPath, string i_fileName, int i_maxLength)
		{
			// Every failure returns an empty string, and callers skip the item.
			string shortPath = string.Empty;
			try
			{
				s_logger.LogComment(15u, "i_tempPath:{0}, i_fileName:{1} at {2}", new object[] { i_tempPath, i_fileName, "CDtDragDropUtility." + CIwLogger.GetMethodName("GetShortFilePath") });
				if (string.IsNullOrEmpty(i_tempPath) || string.IsNullOrEmpty(i_fileName))
				{
					return shortPath;
				}
				// The +1 counts the separator. For example, i_tempPath resolving to "C:\Temp" (7
				// characters) gives 8, leaving 245 of a 253 limit for the name.
				int tempFullPathLength = System.IO.Path.GetFullPath(i_tempPath).Length + 1;

				int fileNameCanUseLength = i_maxLength - tempFullPathLength;// temppathとファイルの「\\」分を除く

				if (fileNameCanUseLength <= 0)
				{
					s_logger.LogComment(15u, "tempPath is PathTooLong:{0} at {1}", new object[] { i_tempPath, "CDtDragDropUtility." + CIwLogger.GetMethodName("GetShortFilePath") });
					return shortPath;
				}
				// For example, a 250-character name with 245 available gives removeLength 5.
				int removeLength = i_fileName.Length - fileNameCanUseLength;

				// ファイル名の長さを超えたら、削除します。
				if (removeLength > 0)
				{
					string fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(i_fileName);
					string extension = System.IO.Path.GetExtension(i_fileName);

					//拡張子を除いての長さが削除文字より短いなら、何でもエラーにします。
					if (fileNameWithoutExtension.Length <= removeLength)
					{
						s_logger.LogComment(15u, "Length of file name without extension is less than remove length: file name{0}, remove length{1} at {2}", new object[] { fileNameWithoutExtension, removeLength, "CDtDragDropUtility." + CIwLogger.GetMethodName("GetShortFilePath") });
						return shortPath;
					}

					// Keeps the subfolder part of a relative name, so the shortened file stays in
					// its folder.
					string dirName = System.IO.Path.GetDirectoryName(i_fileName);
					string targetPath = i_tempPath + System.IO.Path.DirectorySeparatorChar;
					if (!string.IsNullOrEmpty(dirName))
					{
						targetPath += dirName + System.IO.Path.DirectorySeparatorChar;
					}

					// For example, "report_final.txt" with removeLength 3 becomes "report_fi.txt".
					shortPath = fileNameWithoutExtension.Substring(0, (fileNameWithoutExtension.Length - removeLength));
					shortPath = targetPath + shortPath + extension;
				}
				else
				{
					shortPath = i_tempPath + System.IO.Path.DirectorySeparatorChar + i_fileName;
				}
				// Rejects results that resolve outside i_tempPath, such as names containing "..".
				if (!isInsideDirectory(i_tempPath, shortPath))
				{
					s_logger.LogComment(15u, "Path is outside of tempPath:{0} at {1}", new object[] { shortPath, "CDtDragDropUtility." + CIwLogger.GetMethodName("GetShortFilePath") });
					return string.Empty;
				}
				s_logger.LogComment(15u, "shortPath:{0} at {1}", new object[] { shortPath, "CDtDragDropUtility." + CIwLogger.GetMethodName("GetShortFilePath") });
				// Numbering keeps the result within i_maxLength, shortening the base name again if
				// needed; an empty return still means the item is skipped.
				shortPath = putNumberToDuplicateName(shortPath, i_maxLength);
			}
			catch (Exception ex)
			{
				// Any exception, e.g. from GetFullPath on a malformed path, leads to an empty
				// result.
				s_logger.LogErrorException(ex);
				shortPath = string.Empty;
			}
			return shortPath;
		}
		/// <summary>パスが基準ディレクトリ配下にあるかをチェックします。</summary>
		/// <param name="i_basePath">基準ディレクトリ。</param>
		/// <param name="i_targetPath">チェック対象パス。</param>
		/// <returns>配下にあるならTrue、ないならFalse。</returns>
		private static bool isInsideDirectory(string i_basePath, string i_targetPath)
		{
			// The base gets exactly one trailing separator, so "C:\Temp2\x" does not match
			// "C:\Temp"; the base path without a trailing separator does not match either. The
			// comparison ignores case.
			string basePath = System.IO.Path.GetFullPath(i_basePath).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
			string targetPath = System.IO.Path.GetFullPath(i_targetPath);
			return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}
		/// <summary>重複するファイル・フォルダ名に数字を入れます。</summary>
		/// <param name="i_fileFolderPath">チェックする対象のパス名。</param>
		/// <param name="i_maxLength">チェックするファイルのMax長さ。</param>
		/// <returns>組んだ後のパス。</returns>
		private static string putNumberToDuplicateName(string i_fileFolderPath, int i_maxLength)
		{
			string result = i_fileFolderPath;
			bool isDuplicate = false;

			bool isDirectory = false;

			string path = string.Empty;
			string fileName = string.Empty;
			string extension = string.Empty;

			// The separator as a one-character string.
			string directoryPath = string.Format(CultureInfo.CurrentCulture, "{0}", System.IO.Path.DirectorySeparatorChar);
			// Numbering starts at 2: "a.txt" becomes "a (2).txt", then "a (3).txt".
			int number = 2;

			// Folders are checked first and get no extension split, so "v1.0" becomes "v1.0 (2)".
			if (Directory.Exists(i_fileFolderPath))
			{
				s_logger.LogComment(15u, "Duplicate Directory :{0} at{1}", new object[] { i_fileFolderPath, "CDtDragDropUtility." + CIwLogger.GetMethodName("putNumberToDuplicateName") });
				isDuplicate = true;
				isDirectory = true;
				path = System.IO.Path.GetDirectoryName(i_fileFolderPath) + directoryPath;
				// The trailing separator is dropped so GetFileName returns the last folder name
				// instead of an empty string.
				if (i_fileFolderPath.EndsWith(directoryPath, StringComparison.OrdinalIgnoreCase))
				{
					i_fileFolderPath = i_fileFolderPath.Substring(0, i_fileFolderPath.Length - 1);
				}
				fileName = System.IO.Path.GetFileName(i_fileFolderPath);
			}
			else if (File.Exists(i_fileFolderPath))
			{
				s_logger.LogComment(15u, "Duplicate File :{0} at {1}", new object[] { i_fileFolderPath, "CDtDragDropUtility." + CIwLogger.GetMethodName("putNumberToDuplicateName") });
				isDuplicate = true;
				path = System.IO.Path.GetDirectoryName(i_fileFolderPath) + directoryPath;
				fileName = System.IO.Path.GetFileNameWithoutExtension(i_fileFolderPath);
				extension = System.IO.Path.GetExtension(i_fileFolderPath);
			}

			// Skipped when nothing exists at the path, so the input is returned unchanged.
			while (isDuplicate)
			{
				result = string.Format(CultureInfo.CurrentCulture, "{0}{1} ({2}){3}", path, fileName, number, extension);

				// Shortens the base name to fit; for example, a 256-character candidate with limit
				// 253 loses 3 characters. The shortening carries over to later attempts.
				if (result.Length > i_maxLength)
				{
					int removeLength = result.Length - i_maxLength;
					if (fileName.Length <= removeLength)
					{
						s_logger.LogComment(15u, "Length of file name without extension is less than remove length: file name{0}, remove length{1} at {2}", new object[] { fileName, removeLength, "CDtDragDropUtility." + CIwLogger.GetMethodName("putNumberToDuplicateName") });
						return string.Empty;
					}

					fileName = fileName.Substring(0, fileName.Length - removeLength);
					result = string.Format(CultureInfo.CurrentCulture, "{0}{1} ({2}){3}", path, fileName, number, extension);
				}

				// A folder candidate is checked only against folders, and a file candidate only
				// against files.
				if (isDirectory)
				{
					if (!Directory.Exists(result))
					{
						s_logger.LogComment(15u, "New Directory Name :{0} at {1}", new object[] { result, "CDtDragDropUtility." + CIwLogger.GetMethodName("putNumberToDuplicateName") });
						isDuplicate = false;
					}
				}
				else
				{
					if (!File.Exists(result))
					{
						s_logger.LogComment(15u, "New File Name :{0} at {1}", new object[] { result, "CDtDragDropUtility." + CIwLogger.GetMethodName("putNumberToDuplicateName") });
						isDuplicate = false;
					}
				}
				// Goes up by one per attempt until a free name is found.
				number++;
			}

			return result;
		}
		#endregion
	}
}
