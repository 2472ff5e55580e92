/*
 * Models one chapter as an ordered list of CDtPage objects, together with chapter-level print
 * settings, two print-setting strings, a contents type and a contents visibility value. The page
 * list and the inherited m_pageCount counter are changed together by InsertPage, RemoveAtPage and
 * deserialization. GetPageCount reads only the counter, so the two must stay in step. Copy goes
 * through the copy constructor, which deep-copies every page and copies the settings only when the
 * source is exactly a CDtChapter. GetObjectData writes the fields under fixed keys and the
 * deserializing constructor reads them back by name, while Dispose empties and drops the page
 * list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder
{
	#region CDtChapter

	/// <summary>
	/// (内部クラス)チャプター情報構造体
	/// </summary>
	[Serializable]
	public class CDtChapter : CDtChapterComposition, IDisposable
	{
		private const string LOG_CLASS_NAME = "CDtChapter";

		#region Field

		///////////////////////////////////////////////////////////////////////
		//
		// このクラス内部のみで使用するフィールド
		//
		///////////////////////////////////////////////////////////////////////
		// Serialize アクセス用のキー
		protected const string SERIALIZABLE_PAGELIST_KEY = "_pageList";
		/// <summary>
		/// These keys are the serialized member names, including the backing-field form used for
		/// the two auto-properties. Renaming any of them stops streams written with the old name
		/// from mapping back onto these members.
		/// </summary>
		protected const string SERIALIZABLE_PRINTSETTINGS_V5_1LATER_KEY = "<PrintSettingsV5_1Later>k__BackingField";
		protected const string SERIALIZABLE_DIFFERENCE_PRINTSETTINGS_KEY = "<DifferencePrintSettings>k__BackingField";
		protected const string SERIALIZABLE_CHAPTER_CONTENTS_TYPE_KEY = "_chapterContentsType";
		protected const string SERIALIZABLE_CONTENTS_VISIBILITY_KEY = "_contentsVisibility";
		protected const string SERIALIZABLE_PRINTSETTINGS_KEY = "_printSettings";

		/// <summary>CDtChapterComposition の型情報</summary>
		private static Type CHAPTER_COMPOSITION_TYPE = typeof(CDtChapterComposition);

		/// <summary>CDtChapter の型情報</summary>
		private static Type CHAPTER_TYPE = typeof(CDtChapter);

		/// <summary>
		/// Holds the chapter's pages. It is null after Dispose(true), or after deserializing a
		/// stream that has no _pageList key. In either case Pages and the page methods throw
		/// NullReferenceException.
		/// </summary>
		private List<CDtPage> _pageList = null;

		/////////////////////////////////////////////////////////////////////////
		////
		//// HIDLの仕様で使用するフィールド
		////
		/////////////////////////////////////////////////////////////////////////

		private CDtPrintSettings _printSettings = null;

		/// <summary>目次・しおり設定</summary>
		private int _chapterContentsType = 0;

		/// <summary>
		/// Stored as an int, like _chapterContentsType, so serialization writes a plain Int32. The
		/// properties cast both ways, so an int with no named enum member passes through unchanged.
		/// </summary>
		private int _contentsVisibility = 0;

		#region IDisposable メンバ

		/// <summary> オブジェクトが破棄されているかどうかを示す値を格納します。 </summary>
		/// <remarks> 一度要素管理フィールドの削除処理が実行されていればtrueです。</remarks>
		[NonSerialized]
		private Boolean m_disposed = false;

		#endregion

		#endregion

		#region Property

		/// <summary>
		/// ページコンポジションの配列を取得する
		/// </summary>
		public ReadOnlyCollection<CDtPage> Pages
		{
			get
			{
				// Wraps the live list without copying it. Callers see later inserts and removals
				// but cannot change the list through the wrapper.
				return _pageList.AsReadOnly();
			}
		}

		/// <summary>
		/// 印刷の各種設定を表す値を取得または設定します。
		/// </summary>
		/// <value> 印刷の各種設定を表す値 </value>
		/// <remarks>
		/// </remarks>
		internal CDtPrintSettings PrintSettings
		{
			get { return _printSettings; }
			// Accepts null, unlike the document-level PrintSettings setter. Null is what the
			// constructors, and the copy from a plain CDtChapterComposition, leave here.
			set { _printSettings = value; }
		}
		
		/// <summary>
		/// PJobにおける、ドキュメント・チャプターの印刷設定情報のStringデータを取得する
		/// </summary>
		public String PrintSettingsV5_1Later { get; set; }

		/// <summary>
		/// 差分PJOBデータを表す値を取得または設定します。
		/// </summary>
		public String DifferencePrintSettings { get; set; }

		/// <summary>目次・しおり設定を取得する。</summary>
		public DtChapterContentsType ChapterContentsType
		{
			get { return (DtChapterContentsType)_chapterContentsType; }
			set { _chapterContentsType = (int)value; }
		}

		public DtContentsVisibility ContentsVisibility
		{
			get { return (DtContentsVisibility)_contentsVisibility; }
			set { _contentsVisibility = (int)value; }
		}
		#endregion Property

		#region Method

		/// <summary>
		/// <inheritdoc cref="CDtChapter"/>コンストラクタ
		/// </summary>
		internal CDtChapter()
		{
			// Starts with an empty page list, no print settings, an empty PrintSettingsV5_1Later
			// and the None/Visible contents values. DifferencePrintSettings is not set and stays
			// null.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtChapter.CDtChapter", null);

				// オブジェクト生成
				_pageList = new List<CDtPage>();
				_printSettings = null;

				//初期化
				this.PrintSettingsV5_1Later = String.Empty;

                // 目次・しおり設定
				ChapterContentsType = DtChapterContentsType.None;

				// 文章サーチ設定
				ContentsVisibility = DtContentsVisibility.Visible;

				// フラグオフ
				m_disposed = false;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtChapter.CDtChapter", null);
			}
		}

		/// <summary>
		/// <inheritdoc cref="CDtChapter"/>コンストラクタ
		/// </summary>
		/// <param name="i_name">新しいチャプターのタイトルを表す値</param>
		/// <remarks>
		/// 引数 i_name に指定されたタイトルを持ち、ページ数が 0 のチャプターを生成する<br/>
		/// </remarks>
		internal CDtChapter(String i_name)
			: base(String.Copy(i_name))
		{
			// Initializes the same way as the parameterless constructor. String.Copy hands the
			// base a separate string instance, and a null name makes it throw
			// ArgumentNullException before this body runs.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtChapter.CDtChapter", "Argument1 = {0}", i_name);

				// オブジェクト生成
				_pageList = new List<CDtPage>();
				_printSettings = null;

				//初期化
				this.PrintSettingsV5_1Later = String.Empty;

                // 目次・しおり設定
				ChapterContentsType = DtChapterContentsType.None;

				// 文章サーチ設定
				ContentsVisibility = DtContentsVisibility.Visible;

				// フラグオフ
				m_disposed = false;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtChapter.CDtChapter", null);
			}
		}

		/// <summary>
		/// <inheritdoc cref="CDtChapter"/>コンストラクタ
		/// </summary>
		/// <param name="i_ID">新しいチャプターのIDを表す値</param>
		/// <param name="i_name">新しいチャプターのタイトルを表す値</param>
		/// <remarks>
		/// 引数 i_ID に指定されたIDを持ち、 
		/// 引数 i_name に指定されたタイトルを持ち、ページ数が 0 のチャプターを生成する<br/>
		/// </remarks>
		internal CDtChapter(UInt32 i_ID, String i_name)
			: base(i_ID, String.Copy(i_name))
		{
			// Initializes the same way as the parameterless constructor, keeping the given ID. A
			// null name throws ArgumentNullException from String.Copy before this body runs.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtChapter.CDtChapter", "Argument1 = {0} : Argument2 = {1}", i_ID, i_name);

				// オブジェクト生成
				_pageList = new List<CDtPage>();
				_printSettings = null;

				//初期化
				this.PrintSettingsV5_1Later = String.Empty;

                // 目次・しおり設定
				ChapterContentsType = DtChapterContentsType.None;

				// 文章サーチ設定
				ContentsVisibility = DtContentsVisibility.Visible;

				// フラグオフ
				m_disposed = false;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtChapter.CDtChapter", null);
			}
		}

		/// <summary>
		/// <inheritdoc cref="CDtChapter"/>コピーコンストラクタ
		/// </summary>
		/// <param name="i_chapter">コピー対象</param>
		/// <remarks>
		/// 引数 i_chapter に指定された CDtChapterComposition からディープコピーで生成する<br/>
		/// </remarks>
		internal CDtChapter(CDtChapterComposition i_chapter)
			: base(i_chapter.ID, String.Copy(i_chapter.Name))
		{
			// A null source throws NullReferenceException while the base-constructor arguments are
			// evaluated, before this body runs.
			try
			{
				_pageList = new List<CDtPage>();

				// 指定されたチャプターが保持するページ数
				int chapterPageCount = i_chapter.GetPageCount();

				// チャプターにページがあれば
				if (0 < chapterPageCount)
				{
					// Each source page is wrapped in a new CDtPage and added through InsertPage,
					// which adds one to m_pageCount per page. Inserting at i while i equals the
					// number already added appends, so page order is kept. For example, a 3-page
					// source produces InsertPage(0), InsertPage(1) and InsertPage(2).
					for (int i = 0; i < chapterPageCount; i++)
					{
						// 指定されたチャプターのインデックス「i」ページ
						CDtPageComposition page = i_chapter.GetPageComposition(i);

						//ページを追加する
						InsertPage(i, new CDtPage(page));
					}
				}

				//型情報保持
				var chapterType = i_chapter.GetType();
				// CDtChapterComposition型なら
				if (chapterType == CHAPTER_COMPOSITION_TYPE)
				{
					// 目次・しおり設定
					ChapterContentsType = DtChapterContentsType.None;

					// 文章サーチ設定
					ContentsVisibility = DtContentsVisibility.Visible;

					// A plain composition carries no chapter settings. Print settings stay null,
					// and both PrintSettingsV5_1Later and DifferencePrintSettings are left null
					// rather than empty.
					PrintSettings = null;

					// フラグオフ
					m_disposed = false;
				}
				// チャプター型なら
				else if (chapterType == CHAPTER_TYPE)
				{
					CDtChapter castedTypeChapter = (CDtChapter)i_chapter;

					ChapterContentsType = castedTypeChapter.ChapterContentsType;

					ContentsVisibility = castedTypeChapter.ContentsVisibility;

					// nullでなければ印刷設定をコピー
					if (castedTypeChapter.PrintSettings != null)
					{
						// The settings are cloned so the copy does not share the source's settings
						// object. The as cast turns a Clone result of another type into null.
						PrintSettings = castedTypeChapter.PrintSettings.Clone() as CDtPrintSettings;
					}
					else
					{
						// A source without print settings gets a new, empty CDtPrintSettings, so a
						// chapter copied from a CDtChapter never has null PrintSettings.
						PrintSettings = new CDtPrintSettings();
					}

					//PJobの印刷設定
					if (castedTypeChapter.PrintSettingsV5_1Later != null)
					{
						// A null string on the source becomes String.Empty in the copy. A non-null
						// string is copied to a separate instance.
						PrintSettingsV5_1Later = String.Copy(castedTypeChapter.PrintSettingsV5_1Later);
					}
					else
					{
						PrintSettingsV5_1Later = String.Empty;
					}

					//PJob差分データ
					if (castedTypeChapter.DifferencePrintSettings != null)
					{
						DifferencePrintSettings = String.Copy(castedTypeChapter.DifferencePrintSettings);
					}
					else
					{
						DifferencePrintSettings = String.Empty;
					}

					// ソースから、「破棄されている」フラグを取ってくる
					m_disposed = castedTypeChapter.m_disposed;
				}
			}
			finally
			{
			}
		}
		#endregion Method

		#region ISerializable メンバ

		/// <summary>
		/// 指定された CDtChapter に格納された情報をコピーして
		/// 新しい CDtChapter のインスタンスを初期化する。
		/// </summary>
		/// <param name="i_serialzationInfo">オブジェクトをシリアル化またはデシリアル化のため必要な全データを保持する SerializationInfo。</param>
		/// <param name="i_context">serialzationInfo に関連付けられたシリアル化のストリーム コンテキスト。</param>
		protected CDtChapter(SerializationInfo i_serialzationInfo, StreamingContext i_context)
			:base(i_serialzationInfo, i_context)
		{
			try
			{
				// This check runs only after the base constructor has already been given the same
				// info.
				if(i_serialzationInfo == null)
				{
					throw new ArgumentNullException("i_serialzationInfo");
				}
				// i_serialzationInfoでループ
				SerializationInfoEnumerator en = i_serialzationInfo.GetEnumerator();

				// Entries are matched by name as they appear in the stream, and unknown names are
				// skipped. A missing key leaves its field at the initializer value, so a stream
				// without _pageList leaves the list null and the count untouched.
				while(en.MoveNext())
				{
					switch(en.Name)
					{
						// 格納値
						// _pageList
						case CDtChapter.SERIALIZABLE_PAGELIST_KEY:
							// m_pageCount is set from the restored list because GetPageCount reads
							// the counter, not the list.
							_pageList = (List<CDtPage>)i_serialzationInfo.GetValue(CDtChapter.SERIALIZABLE_PAGELIST_KEY, typeof(List<CDtPage>));
							// ソース側のページ数を、ページ数フィールドに格納
							m_pageCount = _pageList.Count;
							break;
						//PJobの印刷設定
						case CDtChapter.SERIALIZABLE_PRINTSETTINGS_V5_1LATER_KEY:
							this.PrintSettingsV5_1Later = i_serialzationInfo.GetString(CDtChapter.SERIALIZABLE_PRINTSETTINGS_V5_1LATER_KEY);
							break;
						//PJob差分データ
						case CDtChapter.SERIALIZABLE_DIFFERENCE_PRINTSETTINGS_KEY:
							this.DifferencePrintSettings = i_serialzationInfo.GetString(CDtChapter.SERIALIZABLE_DIFFERENCE_PRINTSETTINGS_KEY);
							break;

						// HIDLの仕様で使用するフィールド
						case SERIALIZABLE_CHAPTER_CONTENTS_TYPE_KEY:
							// The raw int is read back with no check against the enum's named
							// values.
							_chapterContentsType = i_serialzationInfo.GetInt32(CDtChapter.SERIALIZABLE_CHAPTER_CONTENTS_TYPE_KEY);
							break;
						case SERIALIZABLE_CONTENTS_VISIBILITY_KEY:
							_contentsVisibility = i_serialzationInfo.GetInt32(CDtChapter.SERIALIZABLE_CONTENTS_VISIBILITY_KEY);
							break;
						case SERIALIZABLE_PRINTSETTINGS_KEY:
							_printSettings = (CDtPrintSettings)i_serialzationInfo.GetValue(CDtChapter.SERIALIZABLE_PRINTSETTINGS_KEY, typeof(CDtPrintSettings));
							break;
					}
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// ターゲットオブジェクトをシリアル化するために必要な追加情報を設定する
		/// </summary>
		/// <param name="info">オブジェクトをシリアル化またはデシリアル化するためのデータを保持する SerializationInfo。</param>
		/// <param name="context">シリアル化のストリーム コンテキスト。</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtChapter.GetObjectData",
					"Argument1 = {0} : Argument2 = {1}", "SerializationInfo", "StreamingContext");

				if(info == null)
				{
					throw new ArgumentNullException("info");
				}

				// Writes the same keys that the deserializing constructor switches on. A key added
				// here needs a matching case there, or it is ignored on load.
				info.AddValue(SERIALIZABLE_PAGELIST_KEY, _pageList, typeof(List<CDtPage>));

				//PJobの印刷設定
				info.AddValue(SERIALIZABLE_PRINTSETTINGS_V5_1LATER_KEY, this.PrintSettingsV5_1Later);
				//PJob差分データ
				info.AddValue(SERIALIZABLE_DIFFERENCE_PRINTSETTINGS_KEY, this.DifferencePrintSettings);

				// HIDLの仕様で使用するフィールド
				info.AddValue(SERIALIZABLE_CHAPTER_CONTENTS_TYPE_KEY, _chapterContentsType);
				info.AddValue(SERIALIZABLE_CONTENTS_VISIBILITY_KEY, _contentsVisibility);
				// _name and _ID are written under their field names. The switch in this class's
				// deserializing constructor has no case for them, so they reach only the base
				// constructor, through the same info.
				info.AddValue("_name", _name);
				info.AddValue("_ID", _ID);
				info.AddValue(SERIALIZABLE_PRINTSETTINGS_KEY, _printSettings, typeof(CDtPrintSettings));
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtChapter.GetObjectData", null);
			}
		}
		#endregion

		#region CDtChapterComposition メンバ

		/// <summary>
		/// チャプターに格納するページ数を返す
		/// </summary>
		/// <returns>チャプターのページ数</returns>
		public override int GetPageCount()
		{
			// Returns the counter kept by InsertPage, RemoveAtPage and deserialization, not
			// _pageList.Count. Dispose does not reset it.
			return this.m_pageCount;
		}

		/// <summary>
		/// チャプターに格納するページのインスタンスを取得する
		/// </summary>
		/// <param name="i_pageIndex"> 取得を行なうページのインデックス </param>
		/// <returns> 引数 i_pageIndex で指定したページ </returns>
		/// <exception cref="ArgumentOutOfRangeException"> チャプターが保持するページ数を超えた値を引数 i_pageIndex に指定した場合 </exception>
		/// <remarks>引数 i_pageIndex で指定したチャプターが保持するページ配列から、指定したページのインスタンスを返す</remarks>
		public override CDtPageComposition GetPageComposition(int i_pageIndex)
		{
			// Throws ArgumentOutOfRangeException for an index below 0 or at or beyond the list
			// size.
			return _pageList[i_pageIndex];
		}

		/// <summary>
		/// チャプターにページを挿入する
		/// </summary>
		/// <param name="i_pageIndex"> 挿入位置を表す 0 以上の値 </param>
		/// <param name="i_page"> 挿入を行なうページ </param>
		/// <remarks>引数 i_pageIndex で指定した位置に、引数 i_page で指定したページを挿入する</remarks>
		public override void InsertPage(int i_pageIndex, CDtPageComposition i_page)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtChapter.InsertPage", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, "CDtPageComposition");

				// The as cast turns a page that is not a CDtPage into a null entry, which is still
				// counted. The list changes before the counter, so an index outside 0..Count
				// throws before m_pageCount moves.
				_pageList.Insert(i_pageIndex, i_page as CDtPage);
				m_pageCount = checked(m_pageCount + 1);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtChapter.InsertPage", null);
			}
		}

		/// <summary>
		/// チャプターに格納されているページを削除する
		/// </summary>
		/// <param name="i_pageIndex"> 削除対象のページが格納されている位置を表す 0 以上の値 </param>
		/// <exception cref="ArgumentOutOfRangeException"> チャプターが保持するページ数を超えた値を引数 i_pageIndex に指定した場合 </exception>
		/// <remarks> 引数 i_pageIndex で指定した位置に格納されているページを削除する </remarks>
		public override void RemoveAtPage(int i_pageIndex)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtChapter.RemoveAtPage", "Argument1 = {0}", i_pageIndex);
				// RemoveAt throws for a bad index before the counter is decremented, which keeps
				// the list and the count equal.
				_pageList.RemoveAt(i_pageIndex);
				m_pageCount = checked(m_pageCount - 1);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtChapter.RemoveAtPage", null);
			}
		}

		/// <summary>
		/// 指定された値のオブジェクトを生成する
		/// </summary>
		/// <returns>生成したオブジェクト</returns>
		public override CDtChapterComposition Copy()
		{
			CDtChapter copy = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtChapter.Copy", null);
				// Takes the copy constructor's CDtChapter branch, and so copies the settings, only
				// when this object's runtime type is exactly CDtChapter.
				copy = new CDtChapter(this);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtChapter.Copy", "Return = {0}", "CDtChapterComposition");
			}
			return copy;
		}

		#endregion

		#region ToString

		/// <summary>
		/// CDtChapter インスタンスを表す文字列を作成する
		/// </summary>
		///	<returns>
		/// このメソッドは、メンバがすべて出力されていいる CDtChapter を表す文字列を返します。
		/// </returns>
		public override string ToString()
		{
			string retString = string.Empty;
			try
			{
				StringBuilder builder = new StringBuilder();
				// Every segment starts with a comma, so the result itself begins with ", Base:".
				builder.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
				// Pages is formatted with the collection's default ToString, which gives its type
				// name rather than the pages. Once the list has been disposed, reading Pages
				// throws.
				builder.AppendFormat(CultureInfo.CurrentCulture, ", Pages: {0}", this.Pages);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", PrintSettings: {0}", this.PrintSettings);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", PrintSettingsV5_1Later: {0}", this.PrintSettingsV5_1Later);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", ChapterContentsType: {0}", this.ChapterContentsType);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", ContentsVisibility: {0}", this.ContentsVisibility);
				retString = builder.ToString();
			}
			catch (Exception)
			{
				retString = string.Empty;
				throw;
			}
			return retString;
		}

		#endregion ToString

		#region IDisposable メンバ

		/// <summary>
		/// アンマネージ リソースの解放またはリセットに関連付けられているアプリケーション定義のタスクを実行します。
		/// </summary>
		public void Dispose()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
				// Dispose(true) releases the page list. A second call finds m_disposed set and
				// does nothing.
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// アンマネージ リソースの解放またはリセットに関連付けられているアプリケーション定義のタスクを実行します。
		/// </summary>
		/// <param name="i_disposing">アンマネージ リソースだけのDisposeの場合 false　をおそれ以外 true</param>
		protected virtual void Dispose(bool i_disposing)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);
				
				// 一度要素管理フィールドの削除処理が実行されているか判定
				if (!m_disposed)
				{
					// When i_disposing is false, only the flag is set and the list is kept.
					if (i_disposing)
					{
						// 要素管理フィールドの削除
						if (_pageList != null)
						{
							// The pages are removed from the list but not disposed here.
							// Afterwards the list is null, so Pages and the page methods must not
							// be called.
							_pageList.Clear();
							_pageList = null;
						}
					}

					// 一度要素管理フィールドの削除処理が実行されたことを示す値にして保持
					m_disposed = true;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		#endregion
	}


	#endregion CDtChapter
}
