/*
 * Reads a pair of binary annotation files, an index file and a data file, and fills PageObjectList
 * with one marshalled detail structure per object, keyed by the object Id. Load checks its
 * arguments, then getIndexFile reads the index header and its records into a table keyed by
 * DataIndex, and getObjectList walks the data file, using each object header's Index to find that
 * object's RecordSize. readObjectData picks a per-type reader from ObjectType; the reader reads
 * the Unicode or MBCS variant of the detail structure and then discards whatever is left of the
 * record. Every fixed-size block goes through readStreamData, which copies the bytes into
 * unmanaged memory, and then through ptrToStructureAndFree, which marshals and frees them, so the
 * two are always called as a pair. Version flags from both headers and from skipped or unreadable
 * objects are OR-ed into the DtFileVersionStatus that Load returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Selnevel.iW.Common.Library.Control;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal
{
	/// <summary>
	/// アノテーション情報
	/// </summary>
	internal class CDtIwdAnnotation
	{
		#region 定数

		/// <summary>
		/// インデックスファイル識別子
		/// </summary>
		private const string INDEX_IDENFIFER = "dPOD Annotation Index File";

		/// <summary>
		/// データファイル識別子
		/// </summary>
		private const string DATA_IDENFIFER = "dPOD Annotation Data File";

		/// <summary>
		/// 識別子の長さ（sizeof）
		/// </summary>
		public const int IDENTIFER_NUM = 32;

		/// <summary>
		/// 現在のファイルバージョン
		/// </summary>
		private const uint CURRENT_FILEVERSION = 20000;

		/// <summary>
		/// 対応しているオブジェクトバージョン
		/// </summary>
		private const uint CURRENT_OBJECT_VERSION = 10011;

		#endregion

		#region メンバ変数

		/// <summary>
		/// メインになっているファイルのフォルダ（テキスト用ファイルのベースフォルダとなる）
		/// </summary>
		private string m_rootFolder;

		#endregion

		#region public メンバ変数

		/// <summary>
		/// ページに関連付けされているオブジェクトリスト
		/// </summary>
		public Hashtable PageObjectList
		{
			// Filled by getObjectList with the DT_PM_* values produced by the readers, keyed by
			// the Id from each object's DT_OBJECT_COMMON. There is no setter, but Load clears this
			// same table near the start of every call, so entries from an earlier load never
			// survive a later one.
			get;
		} = new Hashtable();

		#endregion

		#region メンバ変数

		/// <summary>
		/// 読み込み対象とするカテゴリーリスト
		/// </summary>
		private List<short> m_loadCategory = new List<short>();

		#endregion

		#region コンストラクタ/デストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtIwdAnnotation()
		{
			// Called in the constructor so that it has already run before Load is first called on
			// this instance.
			CIwLib.Initialize();
		}

		#endregion

		#region パブリック メソッド

		/// <summary>
		/// 指定したインデックスファイルとデータファイルからアノテーション情報を取得する
		/// </summary>
		/// <param name="i_indexFilePath">インデックスファイルのパス</param>
		/// <param name="i_dataFilePath">データファイルのパス</param>
		/// <param name="i_pmCategoryList">デスクトップで読み込む対象とするオブジェクトのカテゴリーリスト（EL_DT_PM_CATEGORYTYPE）</param>
		/// <returns>読み込んだデータのバージョン状態</returns>
		public DtFileVersionStatus Load(string i_indexFilePath, string i_dataFilePath, IList<short> i_pmCategoryList)
		{
			// 戻り値初期化
			var versionStatus = DtFileVersionStatus.None;

			// The finally block writes the end log with the current status even when an argument
			// check throws or a file turns out malformed, so every start log is matched by an end
			// log.
			try
			{
				// 関数開始ログ
				CDtDefines.LOGGER.LogFunctionStart(
					MethodBase.GetCurrentMethod().Name,
					"i_indexFilePath = {0}, i_dataFilePath = {1}, i_pmCategoryList = {2}",
					i_indexFilePath, i_dataFilePath, i_pmCategoryList);

				// 引数チェック
				if (string.IsNullOrEmpty(i_indexFilePath) || !File.Exists(i_indexFilePath))
				{
					// A null, empty or nonexistent index path is logged and thrown as
					// ArgumentException before anything is cleared, so a rejected call leaves
					// PageObjectList with its previous content.
					var exception = new ArgumentException("パスが不正です", nameof(i_indexFilePath));
					CDtDefines.LOGGER.LogErrorException(exception);
					throw exception;
				}
				if (string.IsNullOrEmpty(i_dataFilePath) || !File.Exists(i_dataFilePath))
				{
					// The same rule applies to the data file; both files must exist before either
					// is opened.
					var exception = new ArgumentException("パスが不正です", nameof(i_dataFilePath));
					CDtDefines.LOGGER.LogErrorException(exception);
					throw exception;
				}
				if (i_pmCategoryList == null)
				{
					// Only null is rejected; an empty category list is accepted and simply loads
					// nothing.
					var exception = new ArgumentNullException(nameof(i_pmCategoryList));
					CDtDefines.LOGGER.LogErrorException(exception);
					throw exception;
				}

				// 初期化
				PageObjectList.Clear();
				// Both collections are emptied before the count test, so a call with an empty
				// category list returns DtFileVersionStatus.None and leaves PageObjectList empty.
				m_loadCategory.Clear();

				// 必要なカテゴリーがある場合のみ取得する
				if (0 < i_pmCategoryList.Count)
				{
					// 必要なカテゴリー値
					m_loadCategory = new List<short>(i_pmCategoryList);

					// ルートフォルダ
					m_rootFolder = Path.GetDirectoryName(i_dataFilePath);

					// インデックスファイル取得
					var recordList = new Hashtable();
					// m_loadCategory and m_rootFolder are assigned before this point because
					// readObjectData and the image readers read them while the data file is
					// parsed. The index table is local to this call and only handed on to
					// getObjectList. When the index header reports a newer major version, the data
					// file is never opened and only the index flags are returned.
					versionStatus = getIndexFile(i_indexFilePath, recordList);
					// データ部は、インデックスデータのバージョンアップがない場合のみ取得する
					if ((versionStatus & DtFileVersionStatus.MajorUp) == 0)
					{
						// データファイル取得
						versionStatus |= getObjectList(i_dataFilePath, recordList, PageObjectList);
					}
				}
			}
			finally
			{
				// 関数修了ログ
				CDtDefines.LOGGER.LogLocalFunctionEnd(
					MethodBase.GetCurrentMethod().Name,
					"versionStatus = {0}", versionStatus);
			}
			// The result may combine MajorUp, MinorUp and RevisionUp from both files; MinorUp is
			// also set when objects were skipped as unknown or when only part of a file could be
			// read.
			return versionStatus;
		}

		#endregion

		#region プライベート メソッド

		/// <summary>
		/// ファイルバージョン情報をMajor毎分解する処理
		/// </summary>
		/// <param name="i_fileVersion">格納形式ファイルバージョン</param>
		/// <returns>Majorバージョン番号</returns>
		private static uint toMajorFileVersion(uint i_fileVersion)
		{
			// Versions are stored as major * 10000 + minor * 100 + revision, so integer division
			// by 10000 keeps the major part: 20000 gives 2 and 10011 gives 1.
			return i_fileVersion / 10000;
		}

		/// <summary>
		/// ファイルバージョン情報をMinor毎分解する処理
		/// </summary>
		/// <param name="i_fileVersion">格納形式ファイルバージョン</param>
		/// <returns>Minnorバージョン番号</returns>
		private static uint toMinorFileVersion(uint i_fileVersion)
		{
			// Division by 100 drops the revision and modulo 100 keeps two digits of minor: 20103
			// gives 1, 10011 gives 0.
			return i_fileVersion / 100 % 100;
		}

		/// <summary>
		/// ファイルバージョン情報をRevision毎分解する処理
		/// </summary>
		/// <param name="i_fileVersion">格納形式ファイルバージョン</param>
		/// <returns>Revisionバージョン番号</returns>
		private static uint toRevisionFileVersion(uint i_fileVersion)
		{
			// The last two decimal digits: 20103 gives 3, 10011 gives 11.
			return i_fileVersion % 100;
		}

		/// <summary>
		/// 指定したファイルバージョンが既知かどうかをチェックする
		/// </summary>
		/// <param name="i_fileVersion">ファイルバージョン値</param>
		/// <returns>バージョン状態</returns>
		private static DtFileVersionStatus toFileVersionStatus(uint i_fileVersion)
		{
			// アップなしで初期化
			var versionStatus = DtFileVersionStatus.None;

			// Each part is compared on its own with CURRENT_FILEVERSION, which splits into major
			// 2, minor 0 and revision 0, and each larger part adds its own flag. For 20103 the
			// result is MinorUp | RevisionUp, for 30000 only MajorUp, and for 20000 None. Because
			// the parts are not compared in order, 10500 also gives MinorUp even though its major
			// part is lower; an equal or lower part adds nothing.
			if (toMajorFileVersion(CURRENT_FILEVERSION) < toMajorFileVersion(i_fileVersion))
			{
				versionStatus |= DtFileVersionStatus.MajorUp;
			}
			if (toMinorFileVersion(CURRENT_FILEVERSION) < toMinorFileVersion(i_fileVersion))
			{
				versionStatus |= DtFileVersionStatus.MinorUp;
			}
			// Revisionは後方互換がキープされる
			if (toRevisionFileVersion(CURRENT_FILEVERSION) < toRevisionFileVersion(i_fileVersion))
			{
				versionStatus |= DtFileVersionStatus.RevisionUp;
			}
			// Callers treat only MajorUp as a reason to stop parsing; MinorUp and RevisionUp are
			// passed on to Load's caller.
			return versionStatus;
		}

		/// <summary>
		/// 指定したオブジェクトバージョンが既知かどうかをチェックする（Revisionは後方互換あり）
		/// </summary>
		/// <param name="i_objectVersion">ファイルバージョン値</param>
		/// <returns>既知の場合 true、未知の場合 false</returns>
		private static bool isCompatibleObjectVersion(uint i_objectVersion)
		{
			// Only the major part is checked, against CURRENT_OBJECT_VERSION whose major is 1:
			// versions 10011 and 10599 pass, 20011 fails, and any lower major also passes, while
			// minor and revision never matter here.
			var result = true;

			if (toMajorFileVersion(CURRENT_OBJECT_VERSION) < toMajorFileVersion(i_objectVersion))
			{
				// バージョン不一致
				result = false;
			}
			return result;
		}

		/// <summary>
		/// 指定したストリームから指定したサイズ分のデータを unsafe bytes で読み込む
		/// </summary>
		/// <param name="i_stream">読み込むデータを含むストリーム</param>
		/// <param name="i_readSize">読み込む予定のデータサイズ</param>
		/// <returns>読み込まれたバイナリデータ</returns>
		private static IntPtr readStreamData(Stream i_stream, int i_readSize)
		{
			// The returned pointer is unmanaged memory that the caller owns; every call in this
			// class hands it straight to ptrToStructureAndFree, which releases it.
			var returnValue = IntPtr.Zero;

			// 指定されたサイズ分のデータがストリーム内に残っているかチェックする
			if (i_stream.Length - i_stream.Position < i_readSize)
			{
				// When fewer than i_readSize bytes remain, the rest of the stream is consumed and
				// InvalidDataException is thrown, leaving the stream at its end. getIndexFile
				// catches this as a truncated index and readObjectData's per-type try catches it
				// as an unreadable object; at every other call it propagates out of Load.
				CDtDefines.LOGGER.LogError(
					MethodBase.GetCurrentMethod().Name,
					"i_readSize = {0}, stream.Length = {1}, stream.Length = {2}",
					i_readSize,
					i_stream.Length,
					i_stream.Position);
				var buffer = new byte[i_stream.Length - i_stream.Position];
				i_stream.Read(buffer, 0, buffer.Length);
				throw new InvalidDataException();
			}

			// 返す値の初期化
			returnValue = IntPtr.Zero;

			// 引数以上のバイト配列を作ってしまいそうだけど、Length プロパティで指定したストリームの長さ <= Int32.MaxValue となるので大丈夫
			byte[] buff = new byte[i_readSize];
			// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
			i_stream.Read(buff, 0, buff.Length);

			// 読み込んだら、malloc してポインター返す
			returnValue = Marshal.AllocHGlobal(buff.Length);
			// The managed buffer is copied into a block of exactly i_readSize bytes, the
			// Marshal.SizeOf value the callers pass, so PtrToStructure reads only within this
			// allocation.
			Marshal.Copy(buff, 0, returnValue, buff.Length);

			return returnValue;
		}

		/// <summary>
		/// 指定したアンマネージデータを構造体に変換し、アンマネージデータを解放する
		/// </summary>
		/// <param name="i_ptr">readStreamData で取得したデータ</param>
		/// <param name="i_type">変換先の型</param>
		/// <returns>変換した構造体</returns>
		private static object ptrToStructureAndFree(IntPtr i_ptr, Type i_type)
		{
			try
			{
				// Marshal.PtrToStructure builds a new managed instance of i_type from the raw
				// bytes, after which the unmanaged block is no longer needed.
				return Marshal.PtrToStructure(i_ptr, i_type);
			}
			finally
			{
				// FreeHGlobal runs in finally, so the block from readStreamData is released even
				// when marshalling throws; the pointer must not be used after this method returns.
				Marshal.FreeHGlobal(i_ptr);
			}
		}

		/// <summary>
		/// 指定したファイルからアノテーションのインデックス情報を取得する
		/// </summary>
		/// <param name="i_indexFilePath">読み込むインデックスファイルのパス</param>
		/// <param name="o_recordList">インデックス情報</param>
		/// <returns>読み込んだファイルのバージョン状態</returns>
		private static DtFileVersionStatus getIndexFile(string i_indexFilePath, Hashtable o_recordList)
		{
			// 初期化
			var versionStatus = DtFileVersionStatus.None;
			// The caller's table is emptied first, so when the header reports MajorUp it comes
			// back empty and Load skips the data file.
			o_recordList.Clear();

			// ファイルを開く
			using (Stream stream = new FileStream(i_indexFilePath, FileMode.Open, FileAccess.Read))
			{
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_INDEX_FILEHEADER index_filehdr =
					(DT_INDEX_FILEHEADER)ptrToStructureAndFree(
						readStreamData(stream, Marshal.SizeOf(typeof(DT_INDEX_FILEHEADER))),
						typeof(DT_INDEX_FILEHEADER));
				// 読み込んだ値のチェック
				if (INDEX_IDENFIFER != index_filehdr.Identifier)
				{
					// 識別子が違うのでファイルフォーマットのエラー
					CDtDefines.LOGGER.LogError(
						MethodBase.GetCurrentMethod().Name, 
						"IndexIdentifier = {0}", index_filehdr.Identifier);
					// This exception is not caught inside getIndexFile, so a file with the wrong
					// identifier ends Load with InvalidDataException.
					throw new InvalidDataException();
				}

				// ファイルバージョンの最終チェック
				versionStatus = toFileVersionStatus(index_filehdr.FileVersion);
				// Records are read only when the major version is known; otherwise the loop is
				// skipped and the MajorUp flag alone is returned.
				if ((versionStatus & DtFileVersionStatus.MajorUp) == 0)
				{
					// オブジェクト固有情報取得
					for (var i = 0; i < index_filehdr.DataNumber; i++)
					{
						// DataNumber comes from the header; if the file holds fewer whole records,
						// readStreamData throws on the first short one, and the catch keeps the
						// records already added, sets MinorUp and leaves the loop.
						try
						{
							// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
							DT_INDEX_RECORD index_record =
								(DT_INDEX_RECORD)ptrToStructureAndFree(
									readStreamData(stream, Marshal.SizeOf(typeof(DT_INDEX_RECORD))),
									typeof(DT_INDEX_RECORD));
							// For files of exactly version 10000 the stored RecordSize is replaced
							// by one object header plus 512 bytes; getObjectList uses this
							// replaced size both for its bounds check and for how far each object
							// is skipped.
							if (index_filehdr.FileVersion == 10000)
							{
								// 旧テキストマーカーのデータ量だと、DT_OBJECT_COMMON分足りないので、追加処理
								index_record.RecordSize = (uint)(Marshal.SizeOf(typeof(DT_OBJECT_HEADER)) + 512);
							}
							// Keyed by DataIndex, which getObjectList matches against each object
							// header's Index. Hashtable.Add throws ArgumentException for a
							// repeated DataIndex, and that exception is not caught by the
							// InvalidDataException handler, so it leaves Load.
							o_recordList.Add(index_record.DataIndex, index_record);
						}
						catch (InvalidDataException)
						{
							// 部分切り出し
							versionStatus |= DtFileVersionStatus.MinorUp;
							break;
						}
					}
				}
			}
			// These flags come only from the index header and any truncation; Load ORs in the data
			// file's flags afterwards.
			return versionStatus;
		}

		/// <summary>
		/// 指定したアノテーションデータファイルを解析して、ページに関連付けされているオブジェクトを取得する
		/// </summary>
		/// <param name="i_dataFilePath">読み込むデータファイルのパス</param>
		/// <param name="i_indexRecordList">インデックス情報</param>
		/// <param name="o_objectRecordList">アノテーション情報</param>
		/// <returns>読み込んだファイルのバージョン状態</returns>
		private DtFileVersionStatus getObjectList(string i_dataFilePath, Hashtable i_indexRecordList, Hashtable o_objectRecordList)
		{
			// 初期化
			var versionStatus = DtFileVersionStatus.None;
			// The output table is PageObjectList itself, so it is cleared again here before being
			// filled.
			o_objectRecordList.Clear();

			// ファイルを開く
			DT_DATA_FILEHEADER data_filehdr;
			// The stream stays open for the whole object loop and every reader advances the same
			// position, so each object must consume exactly its RecordSize bytes for the next
			// object header to line up.
			using (Stream stream = new FileStream(i_dataFilePath, FileMode.Open, FileAccess.Read))
			{
				// ファイルヘッダー本体取得
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				data_filehdr = (DT_DATA_FILEHEADER)ptrToStructureAndFree(
					readStreamData(stream, Marshal.SizeOf(typeof(DT_DATA_FILEHEADER))),
					typeof(DT_DATA_FILEHEADER));
				// 読み込んだ値のチェック
				if (DATA_IDENFIFER != data_filehdr.Identifier)
				{
					// 識別子が違うのでファイルフォーマットのエラー
					CDtDefines.LOGGER.LogError(
						MethodBase.GetCurrentMethod().Name, 
						"DataIdentifier = {0}", data_filehdr.Identifier);
					// As with the index file, a wrong identifier ends Load with
					// InvalidDataException and the index flags already computed are not returned.
					throw new InvalidDataException();
				}

				// ファイルバージョンの最終チェック
				versionStatus = toFileVersionStatus(data_filehdr.FileVersion);
				// The data file's version is checked on its own; a MajorUp here returns that flag
				// without reading any objects, so PageObjectList stays empty.
				if ((versionStatus & DtFileVersionStatus.MajorUp) == 0)
				{
					// オブジェクトチェックのためのコモンデータのバイトデータ確保
					var buff = new byte[Marshal.SizeOf(typeof(DT_OBJECT_HEADER))];
					// オブジェクト固有情報取得
					for (var i = 0; i < i_indexRecordList.Count; i++)
					{
						// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
						// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
						DT_OBJECT_HEADER object_header =
							(DT_OBJECT_HEADER)ptrToStructureAndFree(
								readStreamData(stream, buff.Length),
								typeof(DT_OBJECT_HEADER));
						// オブジェクトデータのインデックス情報を取得
						DT_INDEX_RECORD recordInfo = (DT_INDEX_RECORD)i_indexRecordList[object_header.Index];
						// レコード長がヘッダー分に満たない、またはストリームの残りを超える場合はファイルフォーマットのエラー
						if (recordInfo.RecordSize < buff.Length
							|| i_stream_remain(stream) < recordInfo.RecordSize - buff.Length)
						{
							// The loop runs once per index record, reading object headers in file
							// order and finding each one's size through its Index. The record must
							// hold at least the object header just read, and the rest of the
							// record must fit in the stream: if the header were 16 bytes, a
							// RecordSize of 100 with 50 bytes left would need 84 and fail. Unlike
							// the per-object failures, this one is not caught and ends Load.
							CDtDefines.LOGGER.LogError(
								MethodBase.GetCurrentMethod().Name,
								"RecordSize = {0}, stream.Length = {1}, stream.Position = {2}",
								recordInfo.RecordSize,
								stream.Length,
								stream.Position);
							throw new InvalidDataException();
						}

						// パース処理
						if (readObjectData(stream, recordInfo, ref o_objectRecordList))
						{
							// readObjectData returns true when the object had an unknown type or
							// its detail block could not be read; either case adds MinorUp and the
							// loop goes on with the next header.
							versionStatus |= DtFileVersionStatus.MinorUp;
						}
					}
				}
			}
			// Only the data file's own flags are returned here; Load ORs them with the index
			// flags.
			return versionStatus;
		}

		/// <summary>
		/// 取得した１オブジェクト分のデータorスキップ処理
		/// </summary>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		/// <returns>部分切り出しフラグ(true＝ファイル途中解析容認エラー発生)</returns>
		private bool readObjectData(Stream i_stream, DT_INDEX_RECORD i_recordInfo, ref Hashtable io_objectRecordList)
		{
			// minorUp reports a tolerated failure for this object to getObjectList, and
			// rest_byte_size collects how many bytes of the record are still unread after the
			// chosen branch, which the skip at the end consumes.
			var minorUp = false;
			var rest_byte_size = 0u;

			// カテゴリが想定外でなければ(ファイルが壊れていなければ)
			if (m_loadCategory.Contains(i_recordInfo.ObjectCategory))
			{
				// オブジェクトコモンを取得(1オブジェクトヘッダのデータサイズ以上はあることが保証できているのでこのままでよし=>がそうでないことがわかった)
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				var objectCommonPtr = readStreamData(i_stream, Marshal.SizeOf(typeof(DT_OBJECT_COMMON)));
				if (objectCommonPtr == IntPtr.Zero)
				{
					CDtDefines.LOGGER.LogError(MethodBase.GetCurrentMethod().Name, null, null);
					throw new InvalidDataException();
				}
				// The common block holds the Id used as the PageObjectList key and the Version
				// that decides both compatibility and text encoding; it is read only for objects
				// whose category is in m_loadCategory.
				DT_OBJECT_COMMON objectCommon = (DT_OBJECT_COMMON)ptrToStructureAndFree(objectCommonPtr, typeof(DT_OBJECT_COMMON));
				// オブジェクトバージョンけん制チェック
				if (isCompatibleObjectVersion(objectCommon.Version))
				{
					// UNICODEフラグ（偶数=MBCS,奇数=UNICODE）
					var isUnicode = (objectCommon.Version % 10) == 1;

					// カテゴリ別パース処理
					try
					{
						// ObjectType from the index record picks the reader. Each reader consumes
						// its detail structure and then the rest of the record itself, so
						// rest_byte_size stays zero on these paths. Version 10011 ends in 1 and
						// selects the Unicode structures; 10010 ends in 0 and selects MBCS.
						switch (i_recordInfo.ObjectType)
						{
							// 下線
							case (short)EL_DT_PMTYPE.TEXT:
								readText(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// テキストメモ
							case (short)EL_DT_PMTYPE.MEMO:
								readMemo(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// テキストマーカー
							case (short)EL_DT_PMTYPE.MARKER:
								readMarker(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// 直線
							case (short)EL_DT_PMTYPE.LINE:
								readLine(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// 矩形
							case (short)EL_DT_PMTYPE.RECT:
								readRect(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// 角丸矩形
							case (short)EL_DT_PMTYPE.ROUND_RECT:
								readRoundRect(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// 円
							case (short)EL_DT_PMTYPE.CIRCLE:
								readCircle(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// 画像
							case (short)EL_DT_PMTYPE.IMAGE:
								// The image, image watermark and extra image readers are instance
								// methods because they resolve SourceFilePath against
								// m_rootFolder; the other readers use no instance state and are
								// static.
								readImage(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// 矩形マスク
							case (short)EL_DT_PMTYPE.RECT_MASK:
								readRectMask(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// 円形マスク
							case (short)EL_DT_PMTYPE.CIRCLE_MASK:
								readCircleMask(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// テキスト透かし
							case (short)EL_DT_PMTYPE.WATERMARK_TEXT:
								readTextWatarMark(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// 画像透かし
							case (short)EL_DT_PMTYPE.WATERMARK_IMAGE:
								readImageWatarMark(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// ヘッダー
							case (short)EL_DT_PMTYPE.HEADER:
								readHeader(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// フッター
							case (short)EL_DT_PMTYPE.FOOTER:
								readFooter(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// カテゴリ20 TabString
							case (short)EL_DT_PMTYPE.TAB_STRING:
								readTabString(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// カテゴリ20 Border
							case (short)EL_DT_PMTYPE.BORDER:
								readBorder(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// カテゴリ20 ExtraText
							case (short)EL_DT_PMTYPE.EXTRA_TEXT:
								readExtraText(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// カテゴリ20 ExtraImage
							case (short)EL_DT_PMTYPE.EXTRA_IMAGE:
								readExtraImage(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// カテゴリ20 ExtraFill
							case (short)EL_DT_PMTYPE.EXTRA_FILL:
								readExtraFill(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// カテゴリ20 BleadMark
							case (short)EL_DT_PMTYPE.BLEED_MARK:
								readBleedMark(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// カテゴリ20 FaceOption
							case (short)EL_DT_PMTYPE.FACE_OPTION:
								readFaceOption(i_stream, isUnicode, ref i_recordInfo, ref objectCommon, io_objectRecordList);
								break;
							// 未対応のタイプ
							default:
								// 残りのデータサイズ計算
								rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, 0);
								// 未知以降のタイプは、部分読み込みフラグON
								minorUp = true;
								// For a type not listed above, the default branch counts the whole
								// detail part as unread (RecordSize minus the object header and
								// common sizes) and sets minorUp, so loading goes on with the next
								// object; if the record is smaller than those two blocks,
								// getRemainObjectDataSize throws and the catch below handles it.
								break;
						}	// END switch (i_recordInfo.ObjectType)
					}
					catch (InvalidDataException)
					{
						// An InvalidDataException from a reader or from getRemainObjectDataSize
						// ends up here; rest_byte_size is still zero at this point, so no further
						// bytes of this record are skipped before true is returned.
						minorUp = true;		// 部分読み込みフラグON
					}
				} // END if (isCompatibleObjectVersion(objectCommon.Version))
				else
				{
					// オブジェクトバージョンの未対応
					// 残りのデータサイズ計算(データ属性分も含めた残りのサイズとなる)
					rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, 0);
				}
				// else = コモンのバージョンがけん制以上 は、内容を見ない ⇒ 残りはスキップ
			} // END if (m_loadCategory.Contains(i_recordInfo.ObjectCategory))
			else
			{
				// 未読み込みのカテゴリは、コモンも読まないため、残りのサイズは、コモン分も含めたレコードサイズから読み込んだヘッダー分を引いたもの
				rest_byte_size = i_recordInfo.RecordSize - (uint)Marshal.SizeOf(typeof(DT_OBJECT_HEADER));
			} // END if(読み込み対象外のカテゴリの場合)
			// 残りのサイズがあれば
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// Covers both skip paths without a reader. An object of an unloaded category skips
				// RecordSize minus the object header, since its common block was never read: with
				// a RecordSize of 120 and a 16-byte header, 104 bytes are discarded. An object
				// with a newer major Version skips RecordSize minus header and common, and does
				// not set minorUp. getObjectList has already checked that RecordSize is at least
				// the header size, so the first subtraction cannot wrap.
				i_stream.Read(buff, 0, buff.Length);
			}
			// false means the object was either read or deliberately skipped because of its
			// category or object version.
			return minorUp;
		}

		/// <summary>
		/// 指定したオブジェクトの詳細データ以外の部分のデータを取得
		/// </summary>
		/// <param name="i_recordSize">オブジェクト１分のレコード長</param>
		/// <param name="objectDetailDataSize">詳細データ部分のサイズ</param>
		/// <returns>取得したデータ</returns>
		private static uint getRemainObjectDataSize(uint i_recordSize, int objectDetailDataSize)
		{
			// The sizes are added as long so the sum cannot overflow before the comparison. For
			// instance, if the header, common and detail structures were 16, 48 and 400 bytes, a
			// RecordSize of 500 would leave 36 bytes to skip, and a RecordSize of 400 would throw
			// InvalidDataException.
			var usedSize = (long)Marshal.SizeOf(typeof(DT_OBJECT_HEADER)) + Marshal.SizeOf(typeof(DT_OBJECT_COMMON)) + objectDetailDataSize;
			if (i_recordSize < usedSize)
			{
				CDtDefines.LOGGER.LogError(
					MethodBase.GetCurrentMethod().Name,
					"i_recordSize = {0}, usedSize = {1}",
					i_recordSize,
					usedSize);
				throw new InvalidDataException();
			}
			// The cast back to uint cannot wrap, because this line is reached only when usedSize
			// is no larger than i_recordSize.
			return (uint)(i_recordSize - usedSize);
		}

		/// <summary>
		/// 指定したストリームの残りのデータサイズを取得する
		/// </summary>
		/// <param name="i_stream">ストリーム</param>
		/// <returns>残りのデータサイズ</returns>
		private static long i_stream_remain(Stream i_stream)
		{
			// Used for the bounds check in getObjectList; gives how many bytes can still be read
			// from the current position.
			return i_stream.Length - i_stream.Position;
		}

		/// <summary>
		/// 四角形の領域の左上と右下の位置情報を正にする。
		/// </summary>
		/// <param name="i_rect">補正前の四角形の領域</param>
		/// <returns>補正後の四角形の領域</returns>
		private static DT_PM_RECT normalizeRect(DT_PM_RECT i_rect)
		{
			// XSdk x UI 着地点でLeftjTopがLeftjBottomより大きいオブジェクトが返ってくるためここで修正
			return new DT_PM_RECT
			{
				Left = Math.Min(i_rect.Left, i_rect.Right),
				Right = Math.Max(i_rect.Left, i_rect.Right),
				Top = Math.Min(i_rect.Top, i_rect.Bottom),
				Bottom = Math.Max(i_rect.Top, i_rect.Bottom),
			};
		}

		#region オブジェクト単位処理
		/// <summary>
		/// 取得した下線のオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readText(
			Stream i_stream,
			bool i_isUnicode,
			ref DT_INDEX_RECORD i_recordInfo, 
			ref DT_OBJECT_COMMON i_objectCommon, 
			Hashtable io_objectRecordList)
		{
			// The encoding chosen in readObjectData picks the structure: the _W variant for object
			// versions ending in 1, the _A variant otherwise. Both branches follow the same steps
			// and differ only in the type and its marshalled size. i_recordInfo and i_objectCommon
			// are passed by ref but only read.
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_TEXT_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				DT_PM_TEXT_W objectAnnounceInfo =
					(DT_PM_TEXT_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize), 
						announceType);
				// normalizeRect rebuilds Frame so that Left <= Right and Top <= Bottom: a frame
				// stored with Left 300 and Right 100 comes back as Left 100 and Right 300, and Top
				// and Bottom are ordered the same way.
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				// Hashtable.Add throws ArgumentException when an object with the same Id is
				// already stored; since that is not an InvalidDataException, readObjectData does
				// not catch it and Load ends.
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				// The remainder is measured against the index RecordSize rather than against the
				// bytes actually consumed; it is read and thrown away below so the stream reaches
				// the next object header.
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_TEXT_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				DT_PM_TEXT_A objectAnnounceInfo =
					(DT_PM_TEXT_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// The MBCS branch mirrors the Unicode one step for step, so a change to one branch
				// is needed in the other as well.
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得したテキストメモのオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readMemo(
			Stream i_stream, 
			bool i_isUnicode, 
			ref DT_INDEX_RECORD i_recordInfo, 
			ref DT_OBJECT_COMMON i_objectCommon, 
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_MEMO_W);
				// announceSize is both the number of bytes read for the memo and the detail size
				// passed to getRemainObjectDataSize, so the remainder excludes exactly the bytes
				// read here.
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_MEMO_W objectAnnounceInfo =
					(DT_PM_MEMO_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				// The memo is stored under its Id before the remainder is computed, so a record
				// too short for this structure still leaves the entry in PageObjectList even
				// though readObjectData reports minorUp.
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_MEMO_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_MEMO_A objectAnnounceInfo =
					(DT_PM_MEMO_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得したテキストマーカーのオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readMarker(
			Stream i_stream, 
			bool i_isUnicode, 
			ref DT_INDEX_RECORD i_recordInfo, 
			ref DT_OBJECT_COMMON i_objectCommon, 
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_MARKER_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_MARKER_W objectAnnounceInfo =
					(DT_PM_MARKER_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Marker frames are normalized the same way. For index files of version 10000,
				// getIndexFile replaced RecordSize with a fixed size, and the remainder below is
				// computed from that replaced size.
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_MARKER_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_MARKER_A objectAnnounceInfo =
					(DT_PM_MARKER_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得した直線のオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readLine(
			Stream i_stream, 
			bool i_isUnicode, 
			ref DT_INDEX_RECORD i_recordInfo, 
			ref DT_OBJECT_COMMON i_objectCommon, 
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_LINE_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_LINE_W objectAnnounceInfo =
					(DT_PM_LINE_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Unlike the rectangle-based types, no normalizeRect call is made for lines; the
				// structure is stored exactly as marshalled.
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_LINE_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_LINE_A objectAnnounceInfo =
					(DT_PM_LINE_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得した矩形のオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readRect(
			Stream i_stream, 
			bool i_isUnicode, 
			ref DT_INDEX_RECORD i_recordInfo, 
			ref DT_OBJECT_COMMON i_objectCommon, 
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_RECT_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_RECT_W objectAnnounceInfo =
					(DT_PM_RECT_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// The rectangle's Frame is ordered before Add, so every value in PageObjectList
				// already has Left <= Right and Top <= Bottom.
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_RECT_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_RECT_A objectAnnounceInfo =
					(DT_PM_RECT_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				// With the MBCS structure the detail size differs from the Unicode one, so the
				// remainder is computed from this branch's own announceSize.
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得した角丸矩形のオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readRoundRect(
			Stream i_stream, 
			bool i_isUnicode, 
			ref DT_INDEX_RECORD i_recordInfo, 
			ref DT_OBJECT_COMMON i_objectCommon, 
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_ROUNDRECT_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_ROUNDRECT_W objectAnnounceInfo =
					(DT_PM_ROUNDRECT_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Rounded rectangles get the same Frame ordering as plain rectangles before they
				// are stored.
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_ROUNDRECT_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_ROUNDRECT_A objectAnnounceInfo =
					(DT_PM_ROUNDRECT_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得した円形のオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readCircle(
			Stream i_stream, 
			bool i_isUnicode, 
			ref DT_INDEX_RECORD i_recordInfo, 
			ref DT_OBJECT_COMMON i_objectCommon, 
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_CIRCLE_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_CIRCLE_W objectAnnounceInfo =
					(DT_PM_CIRCLE_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Circles are also described by a Frame, which is ordered here like the rectangle
				// types.
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_CIRCLE_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_CIRCLE_A objectAnnounceInfo =
					(DT_PM_CIRCLE_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得した画像のオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private void readImage(
			Stream i_stream, 
			bool i_isUnicode, 
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_IMAGE_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_IMAGE_W objectAnnounceInfo =
					(DT_PM_IMAGE_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				// Path.Combine joins the data file's folder with the stored path, so a relative
				// image path resolves beside the data file; when the stored path is already
				// rooted, Path.Combine returns it unchanged.
				objectAnnounceInfo.SourceFilePath = Path.Combine(m_rootFolder, objectAnnounceInfo.SourceFilePath);
				// Both the ordered Frame and the combined path are set before Add, so the stored
				// value already carries both changes.
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_IMAGE_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_IMAGE_A objectAnnounceInfo =
					(DT_PM_IMAGE_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				// The MBCS image path is resolved against the same m_rootFolder as the Unicode
				// one.
				objectAnnounceInfo.SourceFilePath = Path.Combine(m_rootFolder, objectAnnounceInfo.SourceFilePath);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}

			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得した矩形マスクのオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readRectMask(
			Stream i_stream,
			bool i_isUnicode, 
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_RECTMASK_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_RECTMASK_W objectAnnounceInfo =
					(DT_PM_RECTMASK_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Rectangular masks use the same Frame ordering as rectangles before they are
				// stored.
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_RECTMASK_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_RECTMASK_A objectAnnounceInfo =
					(DT_PM_RECTMASK_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				// If the stream ends inside this structure, readStreamData throws; since this runs
				// inside readObjectData's try, the mask is not added and minorUp is reported.
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得した円形マスクのオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readCircleMask(
			Stream i_stream, 
			bool i_isUnicode, 
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_CIRCLEMASK_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_CIRCLEMASK_W objectAnnounceInfo =
					(DT_PM_CIRCLEMASK_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Circular masks order their Frame the same way as circles.
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_CIRCLEMASK_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_CIRCLEMASK_A objectAnnounceInfo =
					(DT_PM_CIRCLEMASK_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				objectAnnounceInfo.Frame = normalizeRect(objectAnnounceInfo.Frame);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得したテキスト透かしのオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readTextWatarMark(
			Stream i_stream, 
			bool i_isUnicode,
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_WATERMARK_TEXT_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_WATERMARK_TEXT_W objectAnnounceInfo =
					(DT_PM_WATERMARK_TEXT_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Text watermarks are stored without any rectangle or path change.
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_WATERMARK_TEXT_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_WATERMARK_TEXT_A objectAnnounceInfo =
					(DT_PM_WATERMARK_TEXT_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得した画像透かしのオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private void readImageWatarMark(
			Stream i_stream, 
			bool i_isUnicode,
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_WATERMARK_IMAGE_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_WATERMARK_IMAGE_W objectAnnounceInfo =
					(DT_PM_WATERMARK_IMAGE_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Only the path is adjusted for image watermarks; no normalizeRect call is made
				// here.
				objectAnnounceInfo.SourceFilePath = Path.Combine(m_rootFolder, objectAnnounceInfo.SourceFilePath);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_WATERMARK_IMAGE_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_WATERMARK_IMAGE_A objectAnnounceInfo =
					(DT_PM_WATERMARK_IMAGE_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				objectAnnounceInfo.SourceFilePath = Path.Combine(m_rootFolder, objectAnnounceInfo.SourceFilePath);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得したヘッダーのオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readHeader(
			Stream i_stream, 
			bool i_isUnicode,
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_HEADER_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_HEADER_W objectAnnounceInfo =
					(DT_PM_HEADER_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Headers keep no rectangle fix-up or path change; the value stored under the Id
				// is the marshalled _W or _A structure itself.
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				// If RecordSize is smaller than the object header, common block and this structure
				// together, InvalidDataException is thrown after the value was already added, so
				// PageObjectList keeps this entry while readObjectData reports minorUp.
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_HEADER_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_HEADER_A objectAnnounceInfo =
					(DT_PM_HEADER_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得したフッターのオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readFooter(
			Stream i_stream, 
			bool i_isUnicode, 
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_FOOTER_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_FOOTER_W objectAnnounceInfo =
					(DT_PM_FOOTER_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Footers are stored as read, the same way as headers.
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_FOOTER_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_FOOTER_A objectAnnounceInfo =
					(DT_PM_FOOTER_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得したタブ文字列のオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readTabString(
			Stream i_stream, 
			bool i_isUnicode,
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_TAB_STRING_W);
				// Marshal.SizeOf gives the unmanaged size of the structure, which is how many
				// bytes are read from the file for it; a layout change to the structure changes
				// both the bytes read here and the bytes skipped below.
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_TAB_STRING_W objectAnnounceInfo =
					(DT_PM_TAB_STRING_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_TAB_STRING_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_TAB_STRING_A objectAnnounceInfo =
					(DT_PM_TAB_STRING_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得したボーダーのオブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readBorder(
			Stream i_stream, 
			bool i_isUnicode,
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_BORDER_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_BORDER_W objectAnnounceInfo =
					(DT_PM_BORDER_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Borders are stored as marshalled, with no frame or path change.
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_BORDER_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_BORDER_A objectAnnounceInfo =
					(DT_PM_BORDER_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得したエキストラテキスト情報オブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readExtraText(
			Stream i_stream, 
			bool i_isUnicode,
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_EXTRATEXT_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_EXTRATEXT_W objectAnnounceInfo =
					(DT_PM_EXTRATEXT_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// The extra text structure is stored as read; the remainder below uses this
				// structure's own size.
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_EXTRATEXT_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_EXTRATEXT_A objectAnnounceInfo =
					(DT_PM_EXTRATEXT_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得したエキストライメージ情報オブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private void readExtraImage(
			Stream i_stream, 
			bool i_isUnicode,
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_EXTRAIMAGE_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_EXTRAIMAGE_W objectAnnounceInfo =
					(DT_PM_EXTRAIMAGE_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Relies on m_rootFolder, which Load sets from the data file's directory, so
				// relative paths resolve beside the data file.
				objectAnnounceInfo.SourceFilePath = Path.Combine(m_rootFolder, objectAnnounceInfo.SourceFilePath);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_EXTRAIMAGE_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_EXTRAIMAGE_A objectAnnounceInfo =
					(DT_PM_EXTRAIMAGE_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				objectAnnounceInfo.SourceFilePath = Path.Combine(m_rootFolder, objectAnnounceInfo.SourceFilePath);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得したエキストラフィル情報オブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readExtraFill(
			Stream i_stream, 
			bool i_isUnicode,
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_EXTRAFILL_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_EXTRAFILL_W objectAnnounceInfo =
					(DT_PM_EXTRAFILL_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Extra fill objects are stored as read, with no frame or path change.
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_EXTRAFILL_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_EXTRAFILL_A objectAnnounceInfo =
					(DT_PM_EXTRAFILL_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得したブリードマーク情報オブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readBleedMark(
			Stream i_stream, 
			bool i_isUnicode,
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_BLEEDMARK_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_BLEEDMARK_W objectAnnounceInfo =
					(DT_PM_BLEEDMARK_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Bleed mark objects are stored as marshalled under their Id.
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_BLEEDMARK_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_BLEEDMARK_A objectAnnounceInfo =
					(DT_PM_BLEEDMARK_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}

		/// <summary>
		/// 取得したフェイスオプション情報オブジェクト情報を[ハッシュに登録
		/// </summary>
		/// <param name="i_isUnicode">(true＝UNICODE)</param>
		/// <param name="i_recordInfo">インデックス情報</param>
		/// <param name="i_objectCommon">オブジェクトコモン</param>
		/// <param name="i_stream">ファイルストリーム</param>
		/// <param name="io_objectRecordList">アノテーション情報</param>
		private static void readFaceOption(
			Stream i_stream, 
			bool i_isUnicode,
			ref DT_INDEX_RECORD i_recordInfo,
			ref DT_OBJECT_COMMON i_objectCommon,
			Hashtable io_objectRecordList)
		{
			var rest_byte_size = 0u;
			if (i_isUnicode)
			{
				// UNICODE
				Type announceType = typeof(DT_PM_FACE_OPTION_W);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_FACE_OPTION_W objectAnnounceInfo =
					(DT_PM_FACE_OPTION_W)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				// Face option objects are stored as read; like every reader, this one must leave
				// the stream at the end of its record so the next object header in getObjectList
				// starts at the right byte.
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			else
			{
				// MBCS
				Type announceType = typeof(DT_PM_FACE_OPTION_A);
				int announceSize = Marshal.SizeOf(announceType);
				// InteropServices 用のアンマネージセクションの確保・解放とマネージセクションの変換を行っています。
				DT_PM_FACE_OPTION_A objectAnnounceInfo =
					(DT_PM_FACE_OPTION_A)ptrToStructureAndFree(
						readStreamData(i_stream, announceSize),
						announceType);
				io_objectRecordList.Add(i_objectCommon.Id, objectAnnounceInfo);
				// For a record that exactly fits the object header, common block and this
				// structure, the remainder is zero and nothing more is read.
				rest_byte_size = getRemainObjectDataSize(i_recordInfo.RecordSize, announceSize);
			}
			// 残りがあれば捨てる
			if (0 < rest_byte_size)
			{
				// 残りのサイズの行を捨てるかスキップ
				var buff = new byte[(int)rest_byte_size];
				// 指定されたサイズ分、読み込めなかった場合はストリームの長さの例外
				i_stream.Read(buff, 0, buff.Length);
			}
		}
		#endregion
		#endregion
	}
}
