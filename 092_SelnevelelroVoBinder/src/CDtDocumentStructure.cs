/*
 * Holds a document as an ordered list of CDtChapter objects, with document-wide print settings,
 * two print-setting strings and per-page contents settings. The chapter list and the inherited
 * m_chapterCount counter are set together by InsertChapter, RemoveAtChapter, the copy constructor
 * and deserialization, and GetChapterCount reads only the counter. Copying rebuilds each chapter
 * through the CDtChapter copy constructor and clones the document settings when the source is
 * exactly a CDtDocumentStructure. Serialization writes the chapter list, both strings and the
 * print settings, but not the contents settings. Dispose releases a stamp manager found in the
 * print settings and then drops the chapter list.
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
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder
{
	#region CDtDocumentStructure

	/// <summary>
	/// (内部クラス)ドキュメント情報構造体
	/// </summary>
	[Serializable]
	public class CDtDocumentStructure : CDtDocumentComposition, IDisposable
	{
		/// <summary>
		/// Used as the return-type label in the log entry written by Copy.
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtDocumentStructure";

		#region フィールド

		/// <summary> オブジェクトが破棄されているかどうかを示す値を格納します。 </summary>
		/// <remarks> 一度要素管理フィールドの削除処理が実行されていればtrueです。</remarks>
		[NonSerialized]
		private Boolean m_disposed = false;

		/// <summary>ページごとの設定情報</summary>
		[NonSerialized]
		private CDtContentsSettings _contentsSettings = null;

		///////////////////////////////////////////////////////////////////////
		//
		// このクラス内部のみで使用するフィールド
		//
		///////////////////////////////////////////////////////////////////////
		private CDtPrintSettings _printSettings = null;

		/// <summary> バインダ情報格納先 </summary>
		private List<CDtChapter> _chapterList = null;

		// Serialize アクセス用のキー
		protected const string SERIALIZABLE_CHAPTERLIST_KEY = "_chapterList";
		/// <summary>
		/// Each key must match a case in the deserializing constructor. The backing-field form
		/// covers the two auto-properties.
		/// </summary>
		protected const string SERIALIZABLE_PRINTSETTINGS_V5_1LATER_KEY = "<PrintSettingsV5_1Later>k__BackingField";
		protected const string SERIALIZABLE_DIFFERENCE_PRINTSETTINGS_KEY = "<DifferencePrintSettings>k__BackingField";
		protected const string SERIALIZABLE_PRINTSETTINGS_KEY = "_printSettings";

		#endregion

		#region プロパティ

		/// <summary>
		/// 印刷の各種設定を表す値を取得または設定します。
		/// </summary>
		/// <value> 印刷の各種設定を表す値 </value>
		/// <exception cref="ArgumentNullException">
		/// set アクセサが呼び出され、 プロパティ値に null が設定された場合。
		/// </exception>
		/// <remarks>
		/// </remarks>
		internal CDtPrintSettings PrintSettings
		{
			// Can return null, because the constructors and deserialization assign _printSettings
			// directly and bypass the setter's null check.
			get { return _printSettings; }
			set
			{
				// Rejects null by logging the message and throwing ArgumentNullException. The
				// field keeps its previous value.
				if (value != null)
				{
					_printSettings = value;
				}
				else
				{
					ArgumentNullException exception =
						new ArgumentNullException("value", "nullを指定できない");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
			}
		}

		/// <summary> バインダ情報をすべて取得する読み取り専用プロパティ </summary>
		public ReadOnlyCollection<CDtChapter> Chapters
		{
			get
			{
				// Returns a live read-only wrapper over the list. It throws NullReferenceException
				// after Dispose(true), because the list is then null.
				return _chapterList.AsReadOnly();
			}
		}
		
		/// <summary>
		/// PJobにおける、ドキュメント全体の印刷設定情報のStringデータを取得する
		/// </summary>
		public String PrintSettingsV5_1Later { get; set; }

		/// <summary>
		/// 差分PJOBデータを表す値を取得または設定します。
		/// </summary>
		public String DifferencePrintSettings { get; set; }

		/// <summary>
		/// ページごとの設定情報を取得する
		/// </summary>
		public CDtContentsSettings ContentsSettings
		{
			get
			{
				// Null after deserialization, because the field is NonSerialized and the
				// deserializing constructor never sets it. The setter also accepts null.
				return this._contentsSettings;
			}
			set
			{
				this._contentsSettings = value;
			}
		}


		#endregion Property

		#region メソッド

		/// <summary>
		/// <inheritdoc cref="CDtDocumentStructure"/>コンストラクタ
		/// </summary>
		public CDtDocumentStructure()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructure.CDtDocumentStructure", null);

				// メンバ関数に引数を渡して初期化
				_printSettings = null;

				//初期化
				this.PrintSettingsV5_1Later = String.Empty;
				// Unlike the CDtChapter constructors, both strings start as String.Empty here.
				this.DifferencePrintSettings = String.Empty;
				_chapterList = new List<CDtChapter>();
				// メソッドで初期化
				_contentsSettings = CDtContentsSettings.CreateInstance();
				// フラグ初期化
				m_disposed = false;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructure.CDtDocumentStructure", null);
			}
		}

		/// <summary>
		/// <inheritdoc cref="CDtDocumentStructure"/>コンストラクタ
		/// </summary>
		/// <param name="i_documentStructure">コピー対象</param>
		/// <remarks>
		/// 引数 i_documentStructure の CDtDocumentComposition 内にあるチャプターの情報を
		/// チャプター型の CDtChapter にディープコピーで生成するコンストラクタ
		/// </remarks>
		public CDtDocumentStructure(CDtDocumentComposition i_documentStructure)
			: base(i_documentStructure)
		{
			// The null check below runs only after the base constructor has already received the
			// argument.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructure.CDtDocumentStructure", "Argument1 = {0}", "CDtDocumentComposition");

				// ArgumentNullException (i_documentStructue = null)
				if (i_documentStructure == null)
				{
					throw new ArgumentNullException("i_documentStructure");
				}
				// インスタンス化
				_chapterList = new List<CDtChapter>();

				// 指定されたドキュメントが保持するチャプター数
				int documentChapterCount = i_documentStructure.GetChapterCount();

				// チャプター数だけ回す
				for (int i = 0; i < documentChapterCount; i++)
				{
					// チャプターを取得
					CDtChapterComposition chapterComposition = i_documentStructure.GetChapterComposition(i);

					// インデックス「i」に追加
					_chapterList.Insert(i, new CDtChapter(chapterComposition));
				}
				// The counter is set once from the source count. This equals the list size because
				// each chapter was inserted at its own index; for example, 4 source chapters fill
				// indices 0..3 and set m_chapterCount to 4. Each chapter is a deep copy made by
				// CDtChapter's copy constructor.
				m_chapterCount = documentChapterCount;

				//型情報による分岐
				var docutype = i_documentStructure.GetType();

				// CDtDocumentComposition型からの生成かどうか判定
				if (docutype == typeof(CDtDocumentComposition))
				{
					// A bare composition has no document settings, so defaults are set: no print
					// settings, empty strings and fresh contents settings.
					_printSettings = null;

					// フラグオフ
					m_disposed = false;

					//初期化
					this.PrintSettingsV5_1Later = String.Empty;
					this.DifferencePrintSettings = String.Empty;

					//目次ページ設定情報
					this.ContentsSettings = CDtContentsSettings.CreateInstance();
				}
				// CDtDocumentStructure型の生成からかどうか判定
				else if (docutype == typeof(CDtDocumentStructure))
				{
					CDtDocumentStructure copy = (CDtDocumentStructure)i_documentStructure;

					// コピー
					if (copy.PrintSettings != null)
					{
						// The settings are cloned so the copy does not share the source's object.
						// A null source value stays null here, whereas CDtChapter creates an empty
						// one.
						_printSettings = copy.PrintSettings.Clone() as CDtPrintSettings;
					}
					else
					{
						_printSettings = null;
					}

					//コピー
					if (copy.PrintSettingsV5_1Later != null)
					{
						// A null string on the source becomes String.Empty. A non-null string is
						// copied to a separate instance.
						this.PrintSettingsV5_1Later = string.Copy(copy.PrintSettingsV5_1Later);
					}
					else
					{
						this.PrintSettingsV5_1Later = String.Empty;
					}
					//コピー
					if (copy.DifferencePrintSettings != null)
					{
						this.DifferencePrintSettings = string.Copy(copy.DifferencePrintSettings);
					}
					else
					{
						this.DifferencePrintSettings = string.Empty;
					}

					// ページ毎の設定情報をコピー
					if (copy.ContentsSettings != null)
					{
						// Copied through ContentsSettings' own Copy. A null source gets a fresh
						// instance, so this branch never leaves ContentsSettings null.
						this.ContentsSettings = copy.ContentsSettings.Copy();
					}
					else
					{
						this.ContentsSettings = CDtContentsSettings.CreateInstance();
					}

					// ソースから、「破棄されている」フラグを取ってくる
					m_disposed = copy.m_disposed;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructure.CDtDocumentStructure", null);
			}
		}
		#endregion メソッド

		#region ISerializable メンバ

		/// <summary>
		/// 指定された CDtDocumentStructure に格納された情報をコピーして
		/// 新しい CDtDocumentStructure のインスタンスを初期化する。
		/// </summary>
		/// <param name="i_serialzationInfo">オブジェクトをシリアル化またはデシリアル化のため必要な全データを保持する SerializationInfo。</param>
		/// <param name="i_context">serialzationInfo に関連付けられたシリアル化のストリーム コンテキスト。</param>
		protected CDtDocumentStructure(SerializationInfo i_serialzationInfo, StreamingContext i_context)
			: base(i_serialzationInfo, i_context)
		{
			try
			{
				if(i_serialzationInfo == null)
				{
					throw new ArgumentNullException("i_serialzationInfo");
				}

				// Entries are read by key name, and unknown names are skipped. A stream without
				// _chapterList leaves the list null and m_chapterCount untouched, and
				// ContentsSettings is never restored here.
				SerializationInfoEnumerator en = i_serialzationInfo.GetEnumerator();

				while(en.MoveNext())
				{
					switch(en.Name)
					{
						// 格納値
						// _chapterList
						case CDtDocumentStructure.SERIALIZABLE_CHAPTERLIST_KEY:
							// The counter is taken from the restored list so that GetChapterCount
							// matches it.
							_chapterList = (List<CDtChapter>)i_serialzationInfo.GetValue(CDtDocumentStructure.SERIALIZABLE_CHAPTERLIST_KEY, typeof(List<CDtChapter>));
							// 保持するチャプター数は m_chapterCount に格納する
							m_chapterCount = _chapterList.Count;
							break;
						//PJobの印刷設定
						case CDtDocumentStructure.SERIALIZABLE_PRINTSETTINGS_V5_1LATER_KEY:
							this.PrintSettingsV5_1Later = i_serialzationInfo.GetString(CDtDocumentStructure.SERIALIZABLE_PRINTSETTINGS_V5_1LATER_KEY);
							break;
						//PJob差分データ
						case CDtDocumentStructure.SERIALIZABLE_DIFFERENCE_PRINTSETTINGS_KEY:
							this.DifferencePrintSettings = i_serialzationInfo.GetString(CDtDocumentStructure.SERIALIZABLE_DIFFERENCE_PRINTSETTINGS_KEY);
							break;

						case CDtDocumentStructure.SERIALIZABLE_PRINTSETTINGS_KEY:
							_printSettings = (CDtPrintSettings)i_serialzationInfo.GetValue(CDtDocumentStructure.SERIALIZABLE_PRINTSETTINGS_KEY, typeof(CDtPrintSettings));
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
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructure.GetObjectData",
					"Argument1 = {0} : Argument2 = {1}", "SerializationInfo", "StreamingContext");

				if(info == null)
				{
					throw new ArgumentNullException("info");
				}

				// These four keys are exactly the ones the deserializing constructor reads.
				// ContentsSettings is absent because its field is NonSerialized.
				info.AddValue(SERIALIZABLE_CHAPTERLIST_KEY, _chapterList, typeof(List<CDtChapter>));
				//PJobの印刷設定
				info.AddValue(SERIALIZABLE_PRINTSETTINGS_V5_1LATER_KEY, this.PrintSettingsV5_1Later);
				info.AddValue(SERIALIZABLE_DIFFERENCE_PRINTSETTINGS_KEY, this.DifferencePrintSettings);
				info.AddValue(SERIALIZABLE_PRINTSETTINGS_KEY, _printSettings, typeof(CDtPrintSettings));
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructure.GetObjectData", null);
			}
		}
		#endregion

		#region ToString

		/// <summary>
		/// CDtDocumentStructure インスタンスを表す文字列を作成する
		/// </summary>
		///	<returns>
		/// このメソッドは、メンバがすべて出力されていいる CDtDocumentStructure を表す文字列を返します。
		/// </returns>
		public override string ToString()
		{
			string retString = string.Empty;
			try
			{
				StringBuilder builder = new StringBuilder();
				// Each part starts with a comma. Chapters prints the collection's type name rather
				// than the chapters, and reading it throws once the object is disposed.
				builder.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
				builder.AppendFormat(CultureInfo.CurrentCulture, ", PrintSettings: {0}", this.PrintSettings);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", Chapters: {0}", this.Chapters);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", PrintSettingsV5_1Later: {0}", this.PrintSettingsV5_1Later);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", ContentsSettings: {0}", this.ContentsSettings);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", DifferencePrintSettings: {0}", this.DifferencePrintSettings);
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
				// Releases resources only once; later calls see m_disposed set and return.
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

					if (i_disposing)
					{
						// 要素管理フィールドの削除（Managed）
						if (_printSettings != null)
						{
							// A stamp manager stored under DtAttribute.StampSetting is the one
							// object disposed here. A value of another type under that key is
							// skipped by the as cast.
							if (_printSettings.IsExistAttribute(DtAttribute.StampSetting))
							{
								CDtStampManager manager = _printSettings.GetValue(DtAttribute.StampSetting) as CDtStampManager;
								if (manager != null)
								{
									manager.Dispose();
								}
							}
						}
						// The print settings are dropped whether or not they held a stamp manager.
						_printSettings = null;
						
						// フィールド解放
						_chapterList.Clear();
						// The chapters are removed from the list but not disposed. Afterwards the
						// list is null, so Chapters and the chapter methods must not be used.
						_chapterList = null;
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

		#region CDtDocumentComposition メンバ

		/// <summary>
		/// このドキュメントが持つチャプターの数を返す
		/// </summary>
		/// <returns>このドキュメントが持つチャプターの数</returns>
		/// <seealso cref="Selnevel.elroVo.DocumentModel.Common.CDtDocumentComposition.GetChapterCount"/>
		public override int GetChapterCount()
		{
			// Returns the counter rather than the list size. Dispose leaves the counter unchanged.
			return this.m_chapterCount;
		}

		/// <summary>
		/// 文章に格納されているチャプターを削除する
		/// </summary>
		/// <param name="i_index"> 削除対象のチャプターが格納されている位置を表す 0 以上の値 </param>
		/// <exception cref="ArgumentOutOfRangeException"> チャプターが保持するチャプター数を超えた値を引数 i_index に指定した場合 </exception>
		/// <remarks>引数 i_index で指定した位置に格納するチャプターを削除する</remarks>
		/// <seealso cref="Selnevel.elroVo.DocumentModel.Common.CDtDocumentComposition.RemoveAtChapter"/>
		public override void RemoveAtChapter(int i_index)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructure.RemoveAtChapter", "Argument1 = {0}", i_index);
				// An out-of-range index throws here, before the counter is decremented, so the
				// list and the count stay equal.
				_chapterList.RemoveAt(i_index);
				m_chapterCount = checked(m_chapterCount - 1);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructure.RemoveAtChapter", null);
			}
		}

		/// <summary>
		/// 文章に格納されているチャプターのインスタンスを取得する
		/// </summary>
		/// <param name="i_chapterIndex"> 取得を行なうチャプターのインデックス </param>
		/// <returns> 引数 i_chapterIndex で指定したチャプター </returns>
		/// <exception cref="ArgumentOutOfRangeException"> チャプターが保持するチャプター数を超えた値を引数 i_chapterIndex に指定した場合 </exception>
		/// <remarks>引数 i_chapterIndex で指定したバインダが保持するチャプター配列から、指定したチャプターのインスタンスを返す</remarks>
		/// <seealso cref="Selnevel.elroVo.DocumentModel.Common.CDtDocumentComposition.GetChapterComposition"/>
		public override CDtChapterComposition GetChapterComposition(int i_chapterIndex)
		{
			// Throws ArgumentOutOfRangeException for an index below 0 or at or beyond the list
			// size.
			return _chapterList[i_chapterIndex];
		}

		/// <summary>
		/// 文章にチャプターを挿入する
		/// </summary>
		/// <param name="i_index"> 挿入位置を表す 0 以上の値 </param>
		/// <param name="i_chapter"> 挿入を行なうチャプター </param>
		/// <remarks>引数 i_index で指定した位置に、引数 i_chapter で指定したチャプターを挿入する</remarks>
		/// <seealso cref="Selnevel.elroVo.DocumentModel.Common.CDtDocumentComposition.InsertChapter"/>
		public override void InsertChapter(int i_index, CDtChapterComposition i_chapter)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructure.InsertChapter", "Argument1 = {0} : Argument2 = {1}", i_index, "CDtChapterComposition");

				// A chapter that is not a CDtChapter is stored as null by the as cast and is still
				// counted. An index outside 0..Count throws before the counter moves.
				_chapterList.Insert(i_index, i_chapter as CDtChapter);
				m_chapterCount = checked(m_chapterCount + 1);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructure.InsertChapter", null);
			}
		}
		#endregion

		/// <summary>
		/// Builds a deep copy through the copy constructor. For an instance of exactly this type,
		/// that path clones the print settings, the strings and the contents settings, and copies
		/// every chapter.
		/// </summary>
		public CDtDocumentStructure Copy()
		{
			CDtDocumentStructure copy = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructure.Copy", null);

				copy = new CDtDocumentStructure(this);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructure.Copy", "Return = {0}", LOG_CLASS_NAME);
			}
			return copy;
		}
	}

	#endregion CDtDocumentStructure
}
