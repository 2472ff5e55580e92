/*
 * Builds print data for a binder document: a list of CDtPrepress sheets, each holding layouted
 * pages, produced either synchronously through the Create overloads or in a loop driven by an
 * asynchronous director. Every entry point refreshes m_binderFileData, prepares a director and
 * calls create, which decides whether anything is rebuilt and whether existing sheets are reused
 * or createPrepress lays the document out again. createPrepress walks document front, chapters,
 * pages and document back, asking the director before each phase and reporting each phase done.
 * Along the way it inserts covers, tab papers, inserted sheets and blank padding pages into the
 * shared m_prepressList. Output helpers then mark print targets from a page or chapter range
 * parsed by the nested CDtPrintRange, and static helpers trim a list at a tree position or build
 * stamps on their own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Security.Permissions;
using System.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel;


namespace Selnevel.elroVo.Binder.Prepress
{
	using static CDtDefines;
	using Convert = System.Convert;

	/// <summary>
	/// 印刷データを作成するクラス。
	/// </summary>
	public class CDtPrepressCreator : IDisposable
	{
		#region クラス定数

		/// <summary>ログ出力用クラス名</summary>
		private const string LOG_CLASS_NAME = "CDtPrepressCreator";

		#endregion

		#region 自クラスで定義したメンバ変数

		/// <summary>
		/// Set when Dispose(bool) first runs, so any later Dispose call only logs and changes
		/// nothing.
		/// </summary>
		private bool m_disposed = false;
		/// <summary>
		/// Wraps the binder file and its edited document. Each creation path calls Update on it
		/// before reading EditDocument, so settings changed since the last run are seen; Dispose
		/// releases it and sets it to null.
		/// </summary>
		private CDtBinderFileData m_binderFileData = null;
		/// <summary>
		/// Its target and clipping mode are rewritten at the start of every creation path and then
		/// handed to the settings manager's Initialize, so the same object carries the mode of the
		/// latest request.
		/// </summary>
		private CDtCreationMode m_creationMode = null;
		/// <summary>
		/// The print data every method works on. The Create overloads return it wrapped read-only,
		/// which is a live view, and the asynchronous director is given this same list object, so
		/// sheets must be changed in place rather than replaced by a new list.
		/// </summary>
		private List<CDtPrepress> m_prepressList = null;
		/// <summary>
		/// A clone of the binder file's update history taken at the last rebuild; create compares
		/// the current history with it to decide whether a synchronous run must rebuild.
		/// </summary>
		private CDtHistory m_binderFileHistory = null;
		/// <summary>
		/// Non-null only while BeginAsynchronousCreate is running. It serves as the marker that a
		/// run is active, and UpdateDocumentSettings uses it to reach the running director.
		/// </summary>
		private CDtCreationDirectorForAsynchronous m_directorForAsynchronous = null;
		private CDtBinderLibrarySettings m_binderLibrarySettings = null;
		/// <summary>
		/// Header/footer manager kept between asynchronous runs so that a later re-creation caused
		/// by header/footer settings can update its structure from the old sheets. It is disposed
		/// and set to null when neither cover nor slip-sheet header/footer is in use.
		/// </summary>
		private CDtHeaderFooterDecorationManager m_headerFooterDecorationManagerForAsynchronous = null;
		/// <summary>
		/// Holds the document-level settings and the current per-chapter and per-page settings. It
		/// is created once per instance; createPrepress calls its Initialize on each run and then
		/// updates it as chapters and pages change.
		/// </summary>
		private CDtPrepressCreatorSettingsManager m_prepressCreatorSettingsManager = null;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public CDtPrepressCreator()
		{
			// Starts with an empty CDtBinderFileData, default library settings and
			// PaperKind.Custom as the default paper. Only an out-of-memory failure is caught,
			// logged and rethrown; the end of the call is logged in every case.
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".CDtPrepressCreator" );

				this.m_creationMode = new CDtCreationMode();

				this.m_disposed = false;
				this.m_binderFileData = new CDtBinderFileData();
				this.m_binderLibrarySettings = new CDtBinderLibrarySettings();
				this.m_binderFileHistory = new CDtHistory();
				this.m_prepressList = new List<CDtPrepress>();
				// The settings manager is built here once and reused; each run reinitializes it
				// instead of creating a new one.
				this.m_prepressCreatorSettingsManager = new CDtPrepressCreatorSettingsManager( this.m_binderLibrarySettings, PaperKind.Custom );
				this.m_headerFooterDecorationManagerForAsynchronous = null;
				// IsActive starts false, and create rebuilds nothing while it is false, so a
				// caller must set it to true before a Create call produces any sheets.
				this.IsActive = false;
				this.DeviceReadyEvent = null;
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".CDtPrepressCreator" );
			}
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="i_binderFile">製本ファイルのオブジェクト。</param>
		/// <param name="i_binderLibrarySettings">製本ライブラリの環境設定情報。</param>
		public CDtPrepressCreator( CDtBinderFile i_binderFile, CDtBinderLibrarySettings i_binderLibrarySettings )
		{
			// Differs from the parameterless constructor only in wrapping the given binder file
			// and keeping the caller's library settings object by reference; the default paper is
			// still PaperKind.Custom.
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".CDtPrepressCreator", "Argument1 = {0} : Argument2 = {1}",
										 "CDtBinderFile", i_binderLibrarySettings );

				this.m_creationMode = new CDtCreationMode();

				this.m_disposed = false;
				this.m_binderFileData = new CDtBinderFileData( i_binderFile );
				this.m_binderLibrarySettings = i_binderLibrarySettings;
				this.m_binderFileHistory = new CDtHistory();
				this.m_prepressList = new List<CDtPrepress>();
				this.m_prepressCreatorSettingsManager = new CDtPrepressCreatorSettingsManager( this.m_binderLibrarySettings, PaperKind.Custom );
				this.m_headerFooterDecorationManagerForAsynchronous = null;
				this.IsActive = false;
				this.DeviceReadyEvent = null;
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".CDtPrepressCreator" );
			}
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="i_binderFile">製本ファイルのオブジェクト。</param>
		/// <param name="i_binderLibrarySettings">製本ライブラリの環境設定情報。</param>
		/// <param name="i_defaultPaper">デフォルトの用紙サイズ。</param>
		public CDtPrepressCreator( CDtBinderFile i_binderFile, CDtBinderLibrarySettings i_binderLibrarySettings, PaperKind i_defaultPaper )
		{
			// Same as the two-argument constructor except that i_defaultPaper goes to the settings
			// manager, which createPrepressCreatorSettingsManager later reads back as DefaultPaper
			// when it builds a second manager.
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".CDtPrepressCreator", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
										 "CDtBinderFile", i_binderLibrarySettings, i_defaultPaper );

				this.m_creationMode = new CDtCreationMode();

				this.m_disposed = false;
				this.m_binderFileData = new CDtBinderFileData( i_binderFile );
				this.m_binderLibrarySettings = i_binderLibrarySettings;
				this.m_binderFileHistory = new CDtHistory();
				this.m_prepressList = new List<CDtPrepress>();
				this.m_prepressCreatorSettingsManager = new CDtPrepressCreatorSettingsManager( this.m_binderLibrarySettings, i_defaultPaper );
				this.m_headerFooterDecorationManagerForAsynchronous = null;
				this.IsActive = false;
				this.DeviceReadyEvent = null;
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".CDtPrepressCreator" );
			}
		}

		#endregion

		#region プロパティ

		/// <summary>プリプレス作成がアクティブか。</summary>
		public bool IsActive { get; set; }

		/// <summary>装置の準備が整ったことを示す同期オブジェクト。</summary>
		public WaitHandle DeviceReadyEvent { get; set; }

		#endregion

		/// <summary>
		/// オブジェクトの文字列表現を返す。
		/// </summary>
		/// <returns>オブジェクトの文字列表現。</returns>
		public override string ToString()
		{
			// Puts "Base: " before the default object text, which for this class is its full type
			// name.
			return string.Format( CultureInfo.CurrentCulture, "Base: {0}", base.ToString() );
		}

		#region IDisposableメンバ

		/// <summary>
		/// リソースの解放を行う
		/// （CA1063対応: 他の継承されたクラスからの呼び出し対応も含む）
		/// </summary>
		public void Dispose()
		{
			// Runs the shared cleanup with the managed branch enabled and then suppresses
			// finalization. After this the list and binder data are null, so any creation call
			// fails.
			LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".Dispose" );
			Dispose( true );
			GC.SuppressFinalize( this );
			LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".Dispose" );
		}

		/// <summary>リソース開放に必要な共通処理を行う。</summary>
		/// <param name="i_disposing">TrueならManaged, Unmanaged両方、
		/// ListがマネージドならTrue。Destructorから呼ばれたらFalse。</param>
		protected virtual void Dispose( bool i_disposing )
		{
			LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".Dispose", "Argument1 = {0}", i_disposing );

			// The flag makes repeated disposal harmless; the second call skips all releases.
			if ( !this.m_disposed )
			{
				// Only the managed branch releases anything; with false, just the flag is set.
				if ( i_disposing )
				{
					if ( this.m_binderFileData != null )
					{
						this.m_binderFileData.Dispose();
						this.m_binderFileData = null;
					}
					this.m_binderFileHistory = null;
					// Clearing before dropping the reference empties the list object itself, so a
					// read-only view returned earlier by a Create overload now shows no sheets.
					this.m_prepressList.Clear();
					this.m_prepressList = null;
					// The asynchronous director and the kept header/footer manager exist only
					// after an asynchronous run, so both are checked for null before disposal.
					if ( m_directorForAsynchronous != null )
					{
						m_directorForAsynchronous.Dispose();
						m_directorForAsynchronous = null;
					}
					if ( m_headerFooterDecorationManagerForAsynchronous != null )
					{
						m_headerFooterDecorationManagerForAsynchronous.Dispose();
						m_headerFooterDecorationManagerForAsynchronous = null;
					}
				}
				this.m_disposed = true;
			}
			LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".Dispose" );
		}

		#endregion
        
        /// <summary>
        /// <para>印字位置までの印刷データを切り出して取得する。</para>
		/// <para>クエスチョンがある時にPSで使用。</para>
        /// </summary>
        /// <param name="i_prepressList">元の印刷データ。</param>
        /// <param name="i_cutoffTreePosition">印字位置(製本の場合はクリアクエスチョンの位置)。</param>
        /// <returns>切り出した印刷データリスト。</returns>
		public static ReadOnlyCollection<CDtPrepress> CutoffPrepressList( ReadOnlyCollection<CDtPrepress> i_prepressList, CDtTreePosition i_cutoffTreePosition )
		{
			// Returns a trimmed copy, never the input: each sheet is cloned first, so the caller's
			// list and sheets stay unchanged. The copy is cut at the first layout whose tree
			// position equals or follows i_cutoffTreePosition, searching sheet by sheet, page by
			// page and layout by layout.
			List<CDtPrepress> cutoffPrepressList = null;
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".CutoffPrepressList", "Argument1 = {0} : Argument2 = {1}", i_prepressList, i_cutoffTreePosition );

				// Both arguments are checked before any work; a null one throws
				// ArgumentNullException, and the end log then records a null result.
				if ( i_prepressList == null )
				{
					throw new ArgumentNullException( "i_prepressList" );
				}
				if ( i_cutoffTreePosition == null )
				{
					throw new ArgumentNullException( "i_cutoffTreePosition" );
				}

				// 新しいLayoutedPageリストを作る
				cutoffPrepressList = new List<CDtPrepress>( );
				// Clone each sheet so the RemoveRange and cutoff calls below act only on copies.
				foreach( CDtPrepress prepress in i_prepressList )
				{
					cutoffPrepressList.Add( prepress.Clone() );
				}
				
				// カットオフ位置を特定
				if( false == i_cutoffTreePosition.IsInvalid )
				{
					bool isCutoffPosition = false;
					int cutoffPrepressIndex = -1;
					int cutoffLayoutedPageIndex = -1;
					int cutoffLayoutIndex = -1;
					CDtTreePosition layoutTreePosition = new CDtTreePosition();
					// All three loops test isCutoffPosition, so they stop together at the first
					// match and the three indices record that match in list order.
					for ( int prepressIndex = 0; ( !isCutoffPosition )&&( prepressIndex < cutoffPrepressList.Count ); ++prepressIndex )
					{
						CDtPrepress prepress = cutoffPrepressList[ prepressIndex ];
						for ( int layoutedPageIndex = 0; ( !isCutoffPosition )&&( layoutedPageIndex < prepress.LayoutedPageList.Count ); ++layoutedPageIndex )
						{
							CDtLayoutedPage layoutedPage = prepress.LayoutedPageList[ layoutedPageIndex ];
							for ( int layoutIndex = 0; ( !isCutoffPosition )&&( layoutIndex < layoutedPage.LayoutList.Count ); ++layoutIndex )
							{
								CDtLayout layout = layoutedPage.LayoutList[ layoutIndex ];
								layoutTreePosition = layout.TreePosition;
								// A layout counts as the cut point when its position equals the
								// cutoff or compares greater than it, so an exact position is not
								// needed; the first later layout is taken.
								if( layoutTreePosition.Equals( i_cutoffTreePosition ) || ( layoutTreePosition > i_cutoffTreePosition ) )
								{
									isCutoffPosition = true;
									cutoffPrepressIndex = prepressIndex;
									cutoffLayoutedPageIndex = layoutedPageIndex;
									cutoffLayoutIndex = layoutIndex;
								}
							}
						}
					}

					// 切り取る
					if( isCutoffPosition )
					{
						// 指定した印刷データのカット
						if ( cutoffPrepressList.Count > cutoffPrepressIndex + 1 )
						{
							// Drops every sheet after the matched one; with 5 sheets and a match
							// in sheet 1, RemoveRange(2, 3) leaves sheets 0 and 1.
							cutoffPrepressList.RemoveRange( cutoffPrepressIndex + 1, cutoffPrepressList.Count - ( cutoffPrepressIndex + 1 ) );
						}

						// 切り取り位置の印刷データのLayoutedPageListを削除
						CDtPrepress cutoffPrepress = cutoffPrepressList[ cutoffPrepressIndex ];
						// Pages after the matched page are trimmed only when there are some; the
						// call receives the index of the first page to drop.
						if ( cutoffPrepress.LayoutedPageList.Count > cutoffLayoutedPageIndex + 1 )
						{
							cutoffPrepress.CutoffLayoutedPageList( cutoffLayoutedPageIndex + 1 );
						}

						// 切り取り位置のLayoutedPageのLayoutListを削除
						CDtLayoutedPage cutoffLayoutedPage = cutoffPrepress.LayoutedPageList[ cutoffLayoutedPageIndex ];
						// Unlike the two steps above, which pass the index after the match, this
						// step passes the matched layout's own index.
						cutoffLayoutedPage.CutoffLayoutList( cutoffLayoutIndex );
					}
				}
			}
			finally
			{
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".CutoffPrepressList", "Return = {0}", cutoffPrepressList );
			}

			// When no layout reaches the cutoff position, none of the cut steps run and the whole
			// cloned list is returned.
			return cutoffPrepressList.AsReadOnly();
		}

		/// <summary>
		/// <para>出力ページ範囲をPrintRangeと同じ解釈で内容重複を削除して、ソートして返す</para>
		/// </summary>
		/// <param name="i_range">出力ページ範囲。</param>
		/// <param name="i_min">最小値。</param>
		/// <param name="i_max">最大値。</param>
		/// <returns>切り出したページ数リスト。</returns>
		public static IList<int> ConvertOutputPageRangeList( string i_range, int i_min, int i_max )
		{
			// A null or empty range returns an empty list without building CDtPrintRange, so i_min
			// and i_max are not validated in that case.
			List<int> resultList = new List<int>( );
			
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".ConvertOutputPageRangeList", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_range, i_min, i_max );

				if ( !string.IsNullOrEmpty( i_range ) )
				{
					// CDtPrintRange throws when i_min < 1, i_max < 1 or i_min > i_max, and Parse
					// throws on a bad character, a value outside the bounds or a page named twice,
					// so "1-3,2" fails rather than being merged; none of these is caught here.
					CDtPrintRange printRange = new CDtPrintRange( i_min, i_max );
					HashSet<int> pageList = printRange.Parse( i_range );

					foreach( int templateIndex in pageList )
					{
						resultList.Add( templateIndex );
					}

					// HashSet enumeration order is not defined, so the pages are sorted; "5,1-3"
					// with bounds 1 to 10 yields 1, 2, 3, 5.
					resultList.Sort( );
				}
			}
			finally
			{
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".ConvertOutputPageRangeList", "Return = {0}", resultList );
			}
			return resultList;
		}

		#region Public メソッド

		/// <summary>
		/// 印刷データを作成する。
		/// </summary>
		/// <returns>作成された印刷データの読み取り専用のリスト。</returns>
		[SecurityPermission( SecurityAction.Demand, Unrestricted = true )]
		public ReadOnlyCollection<CDtPrepress> Create()
		{
			// Runs a normal-target build of the whole document: resets the creation mode,
			// refreshes the binder data, starts a synchronous director and calls create without
			// forcing. The director is disposed in the finally block even when creation fails.
			CDtCreationDirectorForSynchronous director = null;
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".Create" );
				LOGGER.LogPerformanceStart( LOG_CLASS_NAME + ".Create()" );

				this.m_creationMode.Target = DtCreationTarget.Normal;
				// Clipping mode is taken from the library's preview setting on every call, so a
				// setting changed between calls takes effect on the next build.
				this.m_creationMode.SetClippingMode( this.m_binderLibrarySettings.PreviewClippingMode );

				// Update must come before the director is initialized, because Initialize receives
				// the EditDocument that Update refreshes.
				this.m_binderFileData.Update();
				director = new CDtCreationDirectorForSynchronous();
				// These are the same arguments the three-argument overload passes when it is given
				// no last position: an empty tree position and the whole-document flag.
				director.Initialize( this.m_binderFileData.EditDocument, new CDtTreePosition(), true );
				// Not forced: create rebuilds only when the history differs from the stored copy
				// or the list is empty, and only while IsActive is true.
				this.create( director, false );
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( CIwException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( Exception ex )
			{
				// Exceptions other than out-of-memory and CIwException are logged and rethrown
				// wrapped in a CDtPrepressCreationException that keeps the original as its inner
				// exception.
				LOGGER.LogErrorException( ex );
				CDtPrepressCreationException wrapException = new CDtPrepressCreationException( "CDtPrepressCreator.Create()でエラー発生。", ex );
				LOGGER.LogError( "{0}", wrapException.Message );
				throw wrapException;
			}
			finally
			{
				if ( director != null )
				{
					director.Dispose();
					director = null;
				}
				LOGGER.LogPerformanceEnd( LOG_CLASS_NAME + ".Create()" );
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".Create", "Return = {0}", this.m_prepressList );
			}

			// The returned view wraps the live list, so a later creation or Dispose changes what
			// this caller sees.
			return this.m_prepressList.AsReadOnly();
		}


		/// <summary>
		/// 印刷データを作成する。
		/// </summary>
		/// <param name="i_forced">印刷データの作成を強制的に行うか。
		/// （ブックレットの色モード違反、クリッピングモードの変更などで再作成が必要なのに再作成されない場合に、強制的に再作成を実行）</param>
		/// <returns>作成された印刷データの読み取り専用のリスト。</returns>
		[SecurityPermission( SecurityAction.Demand, Unrestricted = true )]
		public ReadOnlyCollection<CDtPrepress> Create( bool i_forced )
		{
			// Identical to Create() except that i_forced is passed on; true makes a synchronous
			// run rebuild even when the history is unchanged and sheets already exist.
			CDtCreationDirectorForSynchronous director = null;
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".Create" );
				LOGGER.LogPerformanceStart( LOG_CLASS_NAME + ".Create( Boolean )" );

				this.m_creationMode.Target = DtCreationTarget.Normal;
				this.m_creationMode.SetClippingMode( this.m_binderLibrarySettings.PreviewClippingMode );

				this.m_binderFileData.Update();
				director = new CDtCreationDirectorForSynchronous();
				director.Initialize( this.m_binderFileData.EditDocument, new CDtTreePosition(), true );
				this.create( director, i_forced );
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( CIwException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				CDtPrepressCreationException wrapException = new CDtPrepressCreationException( "CDtPrepressCreator.Create()でエラー発生。", ex );
				LOGGER.LogError( "{0}", wrapException.Message );
				throw wrapException;
			}
			finally
			{
				if ( director != null )
				{
					director.Dispose();
					director = null;
				}
				LOGGER.LogPerformanceEnd( LOG_CLASS_NAME + ".Create( Boolean )" );
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".Create", "Return = {0}", this.m_prepressList );
			}

			return this.m_prepressList.AsReadOnly();
		}

		/// <summary>
		/// <para>出力向けの印刷データを作成する。</para>
		/// </summary>
		/// <param name="i_printRange">印刷レンジ。</param>
		/// <param name="i_copy">濃度割当て対策で印刷データをコピーして作成するか。</param>
		/// <param name="i_forced">印刷データの作成を強制的に行うか。
		/// （ブックレットの色モード違反、クリッピングモードの変更などで再作成が必要なのに再作成されない場合に、強制的に再作成を実行）</param>
		/// <returns>作成された印刷データの読み取り専用のリスト。</returns>
		[SecurityPermission( SecurityAction.Demand, Unrestricted = true )]
		public ReadOnlyCollection<CDtPrepress> CreateForOutput( CDtOutputRange i_printRange, bool i_copy, bool i_forced )
		{
			// Starts out as the shared list itself; only i_copy replaces it with a separate list
			// before returning.
			List<CDtPrepress> resultList = this.m_prepressList;
			CDtCreationDirectorForSynchronous director = null;
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".CreateForOutput", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
												i_printRange, i_copy, i_forced );

				// A null range throws before anything is created; the generic handler wraps this
				// ArgumentNullException into a CDtPrepressCreationException.
				if ( i_printRange == null )
				{
					throw new ArgumentNullException( "i_printRange" );
				}

				// The only synchronous path that sets the ForOutput target; the settings manager
				// receives this mode through Initialize in createPrepress.
				this.m_creationMode.Target = DtCreationTarget.ForOutput;
				this.m_creationMode.SetClippingMode( this.m_binderLibrarySettings.PreviewClippingMode );

				this.m_binderFileData.Update();
				director = new CDtCreationDirectorForSynchronous();
				director.Initialize( this.m_binderFileData.EditDocument, new CDtTreePosition(), true );
				this.create( director, i_forced );
				// Print-target marking runs after creation because page numbers and chapter
				// membership are read from the finished sheets.
				this.applyPrintRange( i_printRange );

				// 濃度割当てをつけた場合は特定のページ向けのコピーを作る。
				if ( i_copy )
				{
					// Copies only the list: the new List holds the same sheet objects, so later
					// runs cannot change its membership, but the sheets and their IsPrintTarget
					// flags are still shared.
					resultList = new List<CDtPrepress>( this.m_prepressList );
				}
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( CIwException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				CDtPrepressCreationException wrapException = new CDtPrepressCreationException( "CDtPrepressCreator.Create( String )でエラー発生。", ex );
				LOGGER.LogError( "{0}", wrapException.Message );
				throw wrapException;
			}
			finally
			{
				if ( director != null )
				{
					director.Dispose();
					director = null;
				}
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".CreateForOutput", "Return = {0}", resultList );
			}

			return resultList.AsReadOnly();
		}

		/// <summary>
		/// 印刷データを作成する。
		/// </summary>
		/// <param name="i_forced">印刷データの作成を強制的に行うか。
		/// （ブックレットの色モード違反、クリッピングモードの変更などで再作成が必要なのに再作成されない場合に、強制的に再作成を実行）</param>
		/// <param name="i_lastTreePosition">ドキュメントの最後位置を示す CDtTreePosition</param>
		/// <param name="i_completedDocument">ドキュメント全部か。</param>
		/// <returns>作成された印刷データの読み取り専用のリスト。i_lastTreePositionを指定した場合は出力向けの切り出しを行う為、本メソッドで返される結果とは別物になる。</returns>
		[SecurityPermission( SecurityAction.Demand, Unrestricted = true )]
		public ReadOnlyCollection<CDtPrepress> Create( bool i_forced, CDtTreePosition i_lastTreePosition, bool i_completedDocument )
		{
			// Stays null unless a trim happens; the return statement then falls back to a view of
			// the shared list.
			ReadOnlyCollection<CDtPrepress> resultList = null;
			CDtCreationDirectorForSynchronous director = null;
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".Create", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
												i_forced, i_lastTreePosition, i_completedDocument );
				LOGGER.LogPerformanceStart( LOG_CLASS_NAME + ".Create( Boolean, CDtTreePosition, Boolean )" );

				this.m_creationMode.Target = DtCreationTarget.Normal;
				this.m_creationMode.SetClippingMode( this.m_binderLibrarySettings.PreviewClippingMode );

				this.m_binderFileData.Update();

				// Only chapter and page are copied from the argument, so the caller's position
				// object is not kept or changed.
				CDtTreePosition printCompositionPosition = null;
				if( i_lastTreePosition == null )
				{
					printCompositionPosition = new CDtTreePosition();
				}
				else
				{
					printCompositionPosition = new CDtTreePosition( i_lastTreePosition.ChapterIndex, i_lastTreePosition.PageIndex );
				}
				// A requested position after the document's last position is rejected with
				// ArgumentOutOfRangeException before any director is created; the generic handler
				// then wraps it.
				CDtTreePosition documentLast = new CDtTreePosition( m_binderFileData.EditDocument.GetLastPosition() );
				if( printCompositionPosition.CompareTo( documentLast ) > 0 )
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException( "i_lastTreePosition", "i_lastTreePosition.CompareTo( documentLast ) > 0" );
					LOGGER.LogErrorException( ex );
					throw ex;
				}

				director = new CDtCreationDirectorForSynchronous();
				// Unlike the other overloads, the director receives the stop position and the
				// caller's i_completedDocument flag.
				director.Initialize( this.m_binderFileData.EditDocument, printCompositionPosition, i_completedDocument );
				this.create( director, i_forced );

				// 印字位置の指定があった場合はカットする
				if( false == printCompositionPosition.IsInvalid )
				{
					// Becomes true only when the built data goes past the requested position, or
					// when the position of the last layouted page cannot be determined.
					bool isCutoff = false;
					// 成功を通知されてはいるが作成結果を調べると印刷データが無い（ドキュメントツリー外）
					using( CDtPrepressAnalyzer analyzer = new CDtPrepressAnalyzer( this.m_prepressList, this.m_binderFileData.EditDocument ) )
					{
						// With no layouted pages at all, nothing is trimmed and the full list is
						// returned.
						int layoutedPageCount = analyzer.GetLayoutedPageCount();
						if ( layoutedPageCount > 0 )
						{
							// The last layouted page in document order is checked; its last tree
							// position shows how far creation actually went.
							CDtPrepressPosition checkPos = analyzer.GetLayoutedPagePosition( layoutedPageCount - 1 );
							CDtTreePosition lastTreePos = analyzer.GetLastTreePosition( checkPos );
							if( false == lastTreePos.IsInvalid )
							{
								if( lastTreePos > printCompositionPosition )
								{
									isCutoff = true;
								}
							}
							// ありえないがINVALIDなら怪しいのでカットする
							else
							{
								isCutoff = true;
							}
						}
					}

					// カットする
					if( isCutoff )
					{
						// 表紙などの影響を考慮して１つ大きい位置でカット
						CDtTreePosition cutPosition = new CDtTreePosition( printCompositionPosition.ChapterIndex, printCompositionPosition.PageIndex + 1 );
						// The trimmed result is a cloned list; m_prepressList keeps the full
						// creation. The cut is one page after the requested position, so layouts
						// at the requested page survive: a stop at chapter 1 page 3 cuts at
						// chapter 1 page 4.
						resultList = CutoffPrepressList( m_prepressList.AsReadOnly() , cutPosition );
					}
				}
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( CIwException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				CDtPrepressCreationException wrapException = new CDtPrepressCreationException( "CDtPrepressCreator.Createでエラー発生。", ex );
				LOGGER.LogError( "{0}", wrapException.Message );
				throw wrapException; 
			}
			finally
			{
				if ( director != null )
				{
					director.Dispose();
					director = null;
				}
				LOGGER.LogPerformanceEnd( LOG_CLASS_NAME + ".Create( Boolean, CDtTreePosition, Boolean )" );
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".Create" );
			}

			return ( resultList != null ) ? resultList : this.m_prepressList.AsReadOnly();
		}

		/// <summary>
		/// 印刷データ作成依頼用の非同期コントローラを作成する。
		/// </summary>
		/// <param name="i_callback">コールバック関数へのポインタ。</param>
		/// <param name="i_callbackUserData">コールバック関数で渡すユーザーデータ。</param>
		/// <returns>作成された非同期コントローラ。</returns>
		public static IDtAsynchronousController CreateAsynchronousController( AsynchronousResponseCallback i_callback, object i_callbackUserData )
		{
			// Static factory with no shared state; the callback and user data go to
			// CDtAsynchronousController unchanged, and BeginAsynchronousCreate later casts the
			// interface back to that class.
			IDtAsynchronousController controller = null;
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".CreateAsynchronousController", "Argument1 = {0} : Argument2 = {1}", i_callback, i_callbackUserData );

				controller = new CDtAsynchronousController( i_callback, i_callbackUserData );
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( CIwException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				CDtPrepressCreationException wrapException = new CDtPrepressCreationException( "CDtPrepressCreator.CreateAsynchronousControllerでエラー発生。", ex );
				LOGGER.LogError( "{0}", wrapException.Message );
				throw wrapException;
			}
			finally
			{
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".CreateAsynchronousController", "Return = {0}", controller );
			}

			return controller;
		}

		/// <summary>
		/// 指定された継承IDtAsynchronousControllerのオブジェクトを使って、印刷データの作成依頼を開始する。
		/// </summary>
		/// <param name="i_controller">CreateAsynchronousControllerで作成した非同期コントローラ。</param>
		[SecurityPermission( SecurityAction.Demand, Unrestricted = true )]
		public void BeginAsynchronousCreate( IDtAsynchronousController i_controller )
		{
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".BeginAsynchronousCreate", "Argument1 = {0}", i_controller );

				// A non-null director means a run is already active; the InvalidOperationException
				// thrown here is not out-of-memory or CIwException, so the outer handler wraps it.
				if ( m_directorForAsynchronous != null )
				{
					InvalidOperationException ex = new InvalidOperationException( "既にBeginAsynchronousCreateが呼ばれている" );
					LOGGER.LogErrorException( ex );
					throw ex;
				}
				m_directorForAsynchronous = new CDtCreationDirectorForAsynchronous();
				// The director is given the shared list and the controller cast to
				// CDtAsynchronousController; a controller of any other type makes this cast throw
				// InvalidCastException.
				m_directorForAsynchronous.Initialize( this.m_binderFileData.EditDocument, new CDtTreePosition(), this.m_prepressList, ( CDtAsynchronousController )i_controller );

				// The loop runs until the controller asks for termination, so this call occupies
				// the calling thread for the whole session.
				while ( false == m_directorForAsynchronous.IsRequestTerminate() )
				{
					try
					{
						// Each RoutineStart the director grants starts a full pass with a normal
						// target; in asynchronous mode create always rebuilds while IsActive is
						// true, so the forced flag changes nothing there.
						if ( m_directorForAsynchronous.QueryDoPhase( CDtCreationDirector.DtCreationPhase.RoutineStart ) )
						{
							this.m_creationMode.Target = DtCreationTarget.Normal;
							this.m_creationMode.SetClippingMode( this.m_binderLibrarySettings.PreviewClippingMode );
							this.create( m_directorForAsynchronous, true );
						}

						// Abort requests are acknowledged after each pass rather than interrupting
						// it.
						if( m_directorForAsynchronous.IsRequestAbort() )
						{
							m_directorForAsynchronous.ResponseAbort();
						}
					}
					catch ( Exception ex )
					{
						// A failure inside one pass is reported to the director, the list and
						// stored history are cleared, and the loop continues, so the next request
						// starts from an empty list.
						LOGGER.LogErrorException( ex );
						this.m_directorForAsynchronous.NoticeError( ex );
						this.m_prepressList.Clear();
						this.m_binderFileHistory.Clear();
					}
				}
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( CIwException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				CDtPrepressCreationException wrapException = new CDtPrepressCreationException( "CDtPrepressCreator.BeginAsynchronousCreateでエラー発生。", ex );
				LOGGER.LogError( "{0}", wrapException.Message );
				throw wrapException;
			}
			finally
			{
				if ( m_directorForAsynchronous != null )
				{
					// On every exit, including failures, the director is told the run terminated,
					// disposed and cleared, which allows a later call to start a new session.
					this.m_directorForAsynchronous.ResponseTerminate();
					m_directorForAsynchronous.Dispose();
					m_directorForAsynchronous = null;
				}
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".BeginAsynchronousCreate" );
			}
		}

		/// <summary>
		/// 印刷データ作成において、印刷データ作成後に製本ファイルの設定を変えた場合に
		/// その設定を適用させる。
		/// </summary>
		public void UpdateDocumentSettings()
		{
			try
			{
				// Refreshes the binder data and, while an asynchronous run exists, hands the
				// director the refreshed document structure and the current DeviceReadyEvent.
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".UpdateDocumentSettings" );
				// Guards calls made after Dispose, when the binder data has been set to null.
				if ( m_binderFileData != null )
				{
					m_binderFileData.Update();
				}
				if ( m_directorForAsynchronous != null )
				{
					m_directorForAsynchronous.ResetDocumentStructure( m_binderFileData.EditDocument );
				}
				if ( m_directorForAsynchronous != null )
				{
					// DeviceReadyEvent reaches the director only through this method; setting the
					// property alone does not forward it to a running session.
					m_directorForAsynchronous.DeviceReadyEvent = this.DeviceReadyEvent;
				}
				
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( CIwException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				CDtPrepressCreationException wrapException = new CDtPrepressCreationException( "CDtPrepressCreator.UpdateDocumentSettingsでエラー発生。", ex );
				LOGGER.LogError( "{0}", wrapException.Message );
				throw wrapException;
			}
			finally
			{
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".UpdateDocumentSettings" );
			}
		}

		#region 非同期処理以外で単体のスタンプを扱いたい用のメソッド
		/// <summary>
		/// 非同期処理以外で単体のスタンプを扱いたい用のメソッド
		/// </summary>
		/// <param name="i_pageWidth">確認対象のプレビューページの横サイズ（pt）</param>
		/// <param name="i_pageHeight">基準確認対象のプレビューページの縦サイズ（pt）</param>
		/// <param name="i_stampDataList">スタンプデータリスト</param>
		/// <returns>作成されたスタンプの情報のリスト</returns>
		public static IList<CDtDecoration> CreateStampDecorationData( int i_pageWidth, int i_pageHeight, IList<CDtStampData> i_stampDataList )
		{
			// Builds stamp decorations for one page outside any print-data run; no instance state
			// is read.
			IList<CDtDecoration> resultList = null;
			
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".CreateStampDecorationData" );

				// A null list throws ArgumentNullException; an empty list or a negative width or
				// height throws ArgumentException. Zero width or height passes these checks.
				if( null == i_stampDataList )
				{
					ArgumentNullException ex = new ArgumentNullException( "i_stampDataList", "スタンプデータリストがnullです" );
					LOGGER.LogError( "{0}", ex.Message );
					throw ex;
				}
				if ( ( 0 >= i_stampDataList.Count ) || ( 0 > i_pageWidth ) || ( 0 > i_pageHeight ) )
				{
					ArgumentException ex = new ArgumentException( "不正なスタンプデータが指定されました" );
					LOGGER.LogError( "{0}", ex.Message );
					throw ex;
				}

				// One rectangle at the origin with the given size is passed for all four page-area
				// arguments of Create.
				CDtPdfRectangle pageSize = new CDtPdfRectangle( 0, 0, i_pageWidth, i_pageHeight );
				CDtDecorationStampCreator stampCreator = new CDtDecorationStampCreator();
				// Scale 1 is used here, whereas createDecorationStampCreator passes the booklet
				// extra scale from the settings manager.
				stampCreator.Initialize( i_stampDataList , 1 );
				resultList = stampCreator.Create( pageSize, pageSize, pageSize, pageSize );

				return resultList;
			}
			catch ( Exception ex )
			{
				// Errors are logged and rethrown unchanged; unlike the public creation methods,
				// nothing is wrapped here.
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".CreateStampDecorationData" );
			}
		}
		#endregion//スタンプ用公開Create

		#endregion

		#region Private メソッド（呼び出し用）

		/// <summary>
		/// 印刷データを作成する。
		/// </summary>
		/// <param name="i_director">印刷データを作成するオブジェクト。</param>
		/// <param name="i_forced">印刷データの作成を強制的に行うか。
		/// （ブックレットの色モード違反、クリッピングモードの変更などで再作成が必要なのに再作成されない場合に、強制的に再作成を実行）</param>
		[SecurityPermission( SecurityAction.Demand, Unrestricted = true )]
		private void create( CDtCreationDirector i_director, bool i_forced )
		{
			try
			{
				// Decides whether and how to rebuild: a fresh layout through createPrepress, or
				// reuse of the existing sheets when the director reports that header/footer
				// settings or a booklet colour exception require re-creation.
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".create", "Argument1 = {0} : Argument2 = {1}", i_director, i_forced );

				// A null director throws InvalidOperationException, which the generic handler
				// below wraps into a CDtPrepressCreationException.
				if ( i_director == null )
				{
					InvalidOperationException ex = new InvalidOperationException( "Directorが設定されていない" );
					LOGGER.LogErrorException( ex );
					throw ex;
				}

				bool isAsychronous = false;
				// Asynchronous mode changes three things below: it always rebuilds, it keeps the
				// header/footer manager between runs, and it passes that manager into layout.
				isAsychronous = ( i_director.GetProcessMode() == CDtCreationDirector.DtProcessMode.AsynchrenousMode );

				// 作成対象チェック

				bool isReCreate = false;
				bool isReCreateByBookletException = false;
				bool isReCreateByCutOff = false;
				// 再作成強制
				// 設定変化（環境設定、印刷設定）による自動的な変化
				isReCreateByCutOff = i_director.IsReCreateByHeaderFooterSetting();
				isReCreate |= isReCreateByCutOff;

				// ブックレットの色モード違反修正による再作成
				isReCreateByBookletException = i_director.IsReCreateByBookletColorException();
				isReCreate |= isReCreateByBookletException;

				// 変更点による再作成
				bool historyUpdated = false;
				// While IsActive is false nothing is rebuilt, so the list is returned as it
				// stands.
				if ( this.IsActive )
				{
					if ( !isAsychronous )
					{
						// Documents without pages clear the list and skip rebuilding, even when
						// forced.
						int totalPageCount = this.m_binderFileData.EditDocument.GetTotalPageCount();
						if ( totalPageCount > 0 )
						{
							if ( !historyUpdated )
							{
								// Synchronous rebuild conditions in order: forced, then history
								// differs from the stored copy, then the list is empty. Unforced
								// with equal history and 12 sheets already built does nothing.
								historyUpdated = i_forced;
							}
							if ( !historyUpdated )
							{
								historyUpdated = (! this.m_binderFileData.UpdateHistory.Equals( this.m_binderFileHistory ) );
							}
							if ( !historyUpdated )
							{
								historyUpdated = ( this.m_prepressList.Count == 0 );
							}
						}
						else
						{
							this.m_prepressList.Clear();
						}
					}
					else
					{
						// Asynchronous runs always rebuild, whatever the history or force flag.
						historyUpdated = true;
					}
				}

				if ( historyUpdated )
				{
					bool isAvailableDivideHeaderFooter = false;
					List<CDtPrepress> oldPrepressList = null;

					// Convert.ToBoolean returns false for a null value, so an unset document
					// attribute reads as not used.
					bool useCoverHeaderFooter = Convert.ToBoolean( m_binderFileData.EditDocument.GetDocumentValue( DtAttribute.UseCoverHeaderFooter ), CultureInfo.InvariantCulture );
					bool useSlipSheetHeaderFooter = Convert.ToBoolean( m_binderFileData.EditDocument.GetDocumentValue( DtAttribute.UseSlipSheetHeaderFooter ), CultureInfo.InvariantCulture );
					// Either cover or slip-sheet header/footer use turns on the separate
					// header/footer handling below.
					if ( useCoverHeaderFooter || useSlipSheetHeaderFooter )
					{
						isAvailableDivideHeaderFooter = true;
					}

					if ( isReCreate )
					{
						// The old sheets are kept by reference before the list is cleared; the
						// reuse loop moves pages out of clones of them, and an escape restores
						// these same objects.
						oldPrepressList = new List<CDtPrepress>(  );
						foreach( CDtPrepress prepress in m_prepressList )
						{
							oldPrepressList.Add( prepress );
						}
					}

					this.m_prepressList.Clear();
					// The history is cloned rather than referenced, so later edits to the binder
					// file's history show up as a difference on the next synchronous run.
					this.m_binderFileHistory = ( CDtHistory )this.m_binderFileData.UpdateHistory.Clone();

					// Notifications of created sheets are re-enabled for every rebuild;
					// createPrepress pauses them again only for a manuscript front cover.
					i_director.PauseNotifyCreatedPrepress = false;
					if ( !isReCreate )
					{
						// Only fresh builds clear the current culture's cached data; re-creation
						// skips this.
						CultureInfo.CurrentCulture.ClearCachedData();
					}

					// ヘッダーフッター管理クラスのオブジェクトを作成する.
					if ( isAvailableDivideHeaderFooter )
					{
						// A fresh asynchronous build replaces the kept manager with one bound to
						// the shared list, which is empty at this point; total-page and structure
						// flags start false, whereas the synchronous manager built after layout
						// sets them true.
						if ( isAsychronous && !isReCreate )
						{
							// 非同期処理の場合のみ、メモリ管理で解放する
							if ( m_headerFooterDecorationManagerForAsynchronous != null )
							{
								m_headerFooterDecorationManagerForAsynchronous.Dispose();
								m_headerFooterDecorationManagerForAsynchronous = null;
							}

							m_headerFooterDecorationManagerForAsynchronous = new CDtHeaderFooterDecorationManager( m_prepressList, this.m_binderFileData.EditDocument );
							this.m_headerFooterDecorationManagerForAsynchronous.TextManager.IsIncludeTotalPage = false;
							this.m_headerFooterDecorationManagerForAsynchronous.TextManager.IsCreatedStructure = false;
							this.m_headerFooterDecorationManagerForAsynchronous.TextManager.DocumentName = this.m_binderFileData.DocumentName;
							this.m_headerFooterDecorationManagerForAsynchronous.TextManager.Date = DateTime.Now;
						}
						else if ( isReCreateByCutOff )
						{
							// Header/footer re-creation reuses the manager left by an earlier
							// asynchronous build and rebuilds its text structure from the old
							// sheets, now with total pages included.
							m_headerFooterDecorationManagerForAsynchronous.TextManager.UpdateStructure( oldPrepressList, this.m_binderFileData.EditDocument );
							this.m_headerFooterDecorationManagerForAsynchronous.TextManager.IsIncludeTotalPage = true;
							this.m_headerFooterDecorationManagerForAsynchronous.TextManager.IsCreatedStructure = true;
						}
					}
					else
					{
						// When neither header/footer kind is used, any kept manager is released so
						// a later re-creation does not read stale structure.
						if ( m_headerFooterDecorationManagerForAsynchronous != null )
						{
							m_headerFooterDecorationManagerForAsynchronous.Dispose();
							m_headerFooterDecorationManagerForAsynchronous = null;
						}
					}

					if ( isReCreate )
					{
						// スケールは現行(再作成前)と同じものにしておく
						double scale = 1.0d;
						if( isReCreateByCutOff )
						{
							// Scale stays 1.0 for a booklet-colour re-creation; only header/footer
							// re-creation asks the settings manager for the booklet extra scale.
							scale = m_prepressCreatorSettingsManager.GetBookletExtraScale( m_binderFileData );
						}

						
						// 既に作られた印刷データを再利用して再作成する
						foreach ( CDtPrepress recreatePrepress in oldPrepressList )
						{
							// The escape check runs before each sheet and each page, so a
							// cancelled re-creation stops within one page.
							if( true == i_director.IsEscapeRoutine() )
							{
								break;
							}

							// An empty shell with the old sheet's properties is appended, and
							// pages are moved into it one at a time.
							this.m_prepressList.Add( recreatePrepress.CloneWithoutPages() );
							CDtPrepress recreatedPrepress = this.m_prepressList[ this.m_prepressList.Count - 1 ];

							// Pages come from a clone so the old sheet stays whole for a restore;
							// each move takes the clone's first page out, which is why the inner
							// loop always reads index 0 of the clone.
							CDtPrepress recreatePrepressClone = recreatePrepress.Clone();
							for ( int i = 0; i < recreatePrepress.LayoutedPageList.Count; ++i )
							{
								if( true == i_director.IsEscapeRoutine() )
								{
									break;
								}

								if ( isReCreateByCutOff )
								{
									// LayoutedPageListのDecorationListから、全ページHeaderFooterを削除
									List<CDtDecoration> headerFooterDecorations = new List<CDtDecoration>();
									// Matches any decoration carrying all Type_HeaderFooter bits,
									// whatever its area or category bits.
									foreach( CDtDecoration decoration in recreatePrepressClone.LayoutedPageList[0].DecorationList )
									{
										if( ( decoration.Kind & DtDecorationKind.Type_HeaderFooter ) == DtDecorationKind.Type_HeaderFooter )
										{
											headerFooterDecorations.Add( decoration );
										}
									}
									// Deletion runs in a second pass over a separate list, leaving
									// DecorationList unchanged while it is being enumerated.
									foreach( CDtDecoration decoration in headerFooterDecorations )
									{
										recreatePrepressClone.LayoutedPageList[0].DeleteDecoration( decoration );
									}

									// Layouted-page decorations are rebuilt only on pages holding
									// layouts. The position given is the shell just appended and
									// index i, which is where the page lands; horizontal reversal
									// also needs a style other than OneSide.
									if( recreatePrepressClone.LayoutedPageList[0].LayoutList.Count > 0 )
									{
										CDtLayoutedPageHelper.AddLayoutedPageHeaderFooterDecoration( m_prepressList, this.m_headerFooterDecorationManagerForAsynchronous, recreatePrepressClone.LayoutedPageList[0],
											new CDtPrepressPosition( m_prepressList.Count - 1, i ),
											m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings.CanReverseHeaderFooterHorizontalPosition.Value && ( recreatedPrepress.PrintStyle != DtPrintStyle.OneSide ),
											scale );
										foreach( CDtLayout layout in recreatePrepressClone.LayoutedPageList[0].LayoutList )
										{
											CDtLayoutedPageHelper.AddManuscriptPageHeaderFooterDecoration( this.m_headerFooterDecorationManagerForAsynchronous, recreatePrepressClone.LayoutedPageList[0], layout, scale );
										}
									}
								}

								// The page moves into position i of the rebuilt sheet, and the
								// director is told after each page so progress is reported page by
								// page.
								recreatedPrepress.MoveLayoutedPage( i, recreatePrepressClone, 0, 1 );
								i_director.NoticePhaseDone( CDtCreationDirector.DtCreationPhase.RefreshingAfterCreation );
							}
						}

						if( i_director.IsEscapeRoutine() )
						{
							// 中断された場合は再作成前の印刷データに戻す
							this.m_prepressList.Clear();
							// Because pages were taken from clones, the old sheets are unchanged
							// and can be put back as they were.
							foreach ( CDtPrepress oldPrepress in oldPrepressList )
							{
								this.m_prepressList.Add( oldPrepress );
							}
						}
						// The re-creation path reports completion itself; a fresh build reports it
						// inside createPrepress.
						i_director.NoticePhaseDone(CDtCreationDirector.DtCreationPhase.RoutineCompleted);
					}
					else
					{
						if ( isAsychronous )
						{
							// Asynchronous builds hand the kept manager to createPrepress, which
							// passes it to page layout as each page is placed.
							this.createPrepress( i_director, this.m_headerFooterDecorationManagerForAsynchronous );
						}
						else
						{
							// Synchronous builds lay out without a manager, then add all
							// header/footer decorations in one pass once every sheet exists; the
							// temporary manager is disposed after that pass.
							this.createPrepress( i_director, null );

							if ( isAvailableDivideHeaderFooter )
							{
								using ( CDtHeaderFooterDecorationManager nonReCreateByCutOffHeaderFooterDecorationManager = 
									new CDtHeaderFooterDecorationManager( m_prepressList, this.m_binderFileData.EditDocument ) )
								{
									nonReCreateByCutOffHeaderFooterDecorationManager.TextManager.IsIncludeTotalPage = true;
									nonReCreateByCutOffHeaderFooterDecorationManager.TextManager.IsCreatedStructure = true;
									nonReCreateByCutOffHeaderFooterDecorationManager.TextManager.DocumentName = this.m_binderFileData.DocumentName;
									nonReCreateByCutOffHeaderFooterDecorationManager.TextManager.Date = DateTime.Now; 

									this.addHeaderFooterDecoration( nonReCreateByCutOffHeaderFooterDecorationManager, this.m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings.CanReverseHeaderFooterHorizontalPosition.Value );
								}
							}
						}
					}
				}
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( CIwException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				CDtPrepressCreationException wrapException = new CDtPrepressCreationException( "CDtPrepressCreator.createでエラー発生。", ex );
				LOGGER.LogError( "{0}", wrapException.Message );
				throw wrapException;
			}
			finally
			{
				LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".create" );
			}
		}
		/// <summary>
		/// 印刷データを作成する。
		/// </summary>
		/// <param name="i_director">印刷データを作成するオブジェクト。</param>
		/// <param name="i_headerFooterDecorationManager">ヘッダーフッター管理クラスのオブジェクト。</param>
		[SecurityPermission( SecurityAction.Demand, Unrestricted = true )]
		private void createPrepress( CDtCreationDirector i_director, CDtHeaderFooterDecorationManager i_headerFooterDecorationManager )
		{
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".createPrepress", "Argument1 = {0} : Argument2 = {1}", i_director, i_headerFooterDecorationManager );

				// Carries the colour-split flag reported by one page layout into the next, and
				// finally into the booklet colour pairing at the document back.
				bool dividePrepressByColorMode = false;

				// @note 最終的な印刷レイアウトの準備
				i_director.NoticePhaseDone( CDtCreationDirector.DtCreationPhase.RoutineStart );

				// 印刷設定の初期化
				this.m_prepressCreatorSettingsManager.Initialize( this.m_binderFileData.CurrentDevice, this.m_binderFileData.EditDocument, this.m_binderFileData.PrintMode, this.m_binderFileData.SavedMinPaperSize, this.m_creationMode );
				CDtPrepressCreatorSettings currentPrepressCreatorSettings = this.m_prepressCreatorSettingsManager.CurrentPrepressCreatorSettings;

				bool isBinding = false;				// 製本印刷が有効かどうか

				double scale = 1.0d;
				// The booklet extra scale is computed once per run and reused for stamps, layout
				// and header/footer remaking.
				scale = this.m_prepressCreatorSettingsManager.GetBookletExtraScale( this.m_binderFileData );
				DtPrintStyle documentPrintStyle = ( DtPrintStyle )this.m_binderFileData.EditDocument.GetDocumentValue( DtAttribute.PrintStyle );
				isBinding = documentPrintStyle == DtPrintStyle.Booklet;

				// フリースタンプの作成
				CDtDecorationStampCreator stampCreator = null;
				if ( currentPrepressCreatorSettings.Stamp == true )
				{
					// The stamp creator is made only when stamps are enabled in the settings, and
					// it may still be null; layout then adds no stamps.
					stampCreator = this.createDecorationStampCreator( scale );
				}
				CDtPrepress currentPrepress = null;
				CDtLayoutedPage currentLayoutedPage = null;
				bool isAddedStampDecolation = false;		// スタンプ付加完了したかどうか
				int tabIndex = 0;
				bool isPrepressDivided = false;			// CDtPrepressをDivideで分割したか

				// @note 表紙
				if ( currentPrepressCreatorSettings.FrontCover == true &&
					  currentPrepressCreatorSettings.FrontCoverPrintMode == DtCoverPrintMode.Manuscript )
				{
					// A manuscript front cover is not built now: the flag defers it until normal
					// pages exist to cut it from, and created-sheet notifications pause because
					// every sheet index shifts by one when the cover is inserted at 0.
					isPrepressDivided = true;
					i_director.PauseNotifyCreatedPrepress = true;
				}
				if ( i_director.QueryDoPhase( CDtCreationDirector.DtCreationPhase.DocumentFront ) )
				{
					if ( currentPrepressCreatorSettings.FrontCover == true )
					{
						if ( !isPrepressDivided )
						{
							// A non-manuscript front cover is a sheet of its own, appended first
							// while the list is still empty.
							addFrontCover();
						}
					}
					i_director.NoticePhaseDone( CDtCreationDirector.DtCreationPhase.DocumentFront );
				}

				// @note 個別ステイプルが設定されてたら、インサーター排紙先を特定することを覚えて
				// 終わり時に再調整する。
				bool isPostProcessorCoveterRecalculation = false;
				// With CollectSamePage stapling, trailing inserter sheets are trimmed at the end of every
				// chapter; otherwise they are trimmed once at the end of the document.
				if ( this.m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings.Staple.HasValue )
				{
					if ( this.m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings.Staple.Value == DtStaple.CollectSamePage )
					{
						isPostProcessorCoveterRecalculation = true;
					}
				}
				// @note チャプターループ
				while ( i_director.QueryDoPhase( CDtCreationDirector.DtCreationPhase.EnterChapterLoop ) )
				{
					// Each pass handles the chapter the director's CurrentTreePosition points at;
					// the director decides which chapters run.
					CDtChapter chapter = null;
					ReadOnlyCollection<CDtPage> pages = null;
					DtColorSetteingsPriority pageColorSettingPriority = DtColorSetteingsPriority.Document;
					// Holds a sheet index into m_prepressList, not a page index: the sheet count
					// when the chapter starts, later moved to where an inserted sheet goes.
					int startLayoutedPageIndex = m_prepressList.Count;
					chapter = this.m_binderFileData.EditDocument.GetChapter( i_director.CurrentTreePosition.ChapterIndex ) as CDtChapter;
					// A chapter-level colour mode gives this chapter's pages chapter priority over
					// the document setting.
					if ( this.m_binderFileData.EditDocument.GetChapterValue( i_director.CurrentTreePosition.ChapterIndex, DtAttribute.ColorMode ) != null )
					{
						pageColorSettingPriority = DtColorSetteingsPriority.Chapter;
					}
					pages = chapter.Pages;

					// @note チャプター切り替わりの印刷設定差分の吸収
					CDtPrintSettings currentChapterPrintSettings = this.m_binderFileData.EditDocument.GetChapterPrintSettings( i_director.CurrentTreePosition.ChapterIndex );
					// The local settings variable is re-read after every update call, so it always
					// reflects the manager's state for this chapter.
					this.m_prepressCreatorSettingsManager.UpdataCurrentPrepresssCreatorSettings( chapter, currentChapterPrintSettings );
					currentPrepressCreatorSettings = this.m_prepressCreatorSettingsManager.CurrentPrepressCreatorSettings;

					//チャプター末尾の扱い
					DtChapterEnd chapterEndCategory = currentPrepressCreatorSettings.ChapterEnd.Value;
					// Yes pads a both-sides prepress to an even page count so the next chapter
					// starts on a fresh sheet. Example: a folio prepress holding 5 pages gets 1
					// blank page. Other styles are not padded here.
					switch ( chapterEndCategory )
					{
						// LayoutOnly only drops the current layouted page so the next page
						// starts a new one; the sheet is not padded.
						case DtChapterEnd.LayoutOnly:
							{
								//何もしない＝ページはそのまま
								currentLayoutedPage = null;
							}
							break;
						case DtChapterEnd.Yes:
							{
								//:白紙を挿入するの場合
								if ( currentPrepress != null )
								{
									//集計関連がまだ対応してないので、後程用紙を変えてもうまく表示されない可能性あり、注意
									if ( currentPrepress.PrintStyle == DtPrintStyle.BothSides )
									{
										addNecessaryBlankLayoutedPage( currentPrepress, false, false );
									}
									else
									{
										//上記２パターン以外は白紙挿入を実施しない
									}
								}
								// Both chapter-end cases drop the open layouted page, so the
								// chapter's first page opens a new one even when no padding is
								// added.
								currentLayoutedPage = null;
							}
							break;
					}

					// @note 差分検知
					if ( currentPrepressCreatorSettings.IsChangePrepress == true )
					{
						// A settings change that needs a new sheet closes the current one; the
						// first page of the chapter then creates it.
						currentPrepress = null;
					}

					// @note チャプターの表印刷設定
					i_director.NoticePhaseDone( CDtCreationDirector.DtCreationPhase.EnterChapterLoop );

					// @note 挿入紙・タブ紙用処理
					bool canCreateInsertedSheetWithManuscript = false;
					if ( i_director.QueryDoPhase( CDtCreationDirector.DtCreationPhase.ChapterFront ) )
					{
						//チャプター前方の画像を作る順番（装飾紙からの印刷設定かタブ紙からの印刷設定かを区別して、それに合わせて装飾紙を作る）
						List<DtPrintedPaperType> insertedSheetOrTabPaperTypeList = new List<DtPrintedPaperType>();
						// The paper order setting decides whether the inserted sheet or the tab
						// paper comes first in front of the chapter.
						if ( currentPrepressCreatorSettings.DecoretionPaperOrder == DtPaperOrderSelection.InsertedSheetToTabPaper )
						{
							insertedSheetOrTabPaperTypeList.Add( DtPrintedPaperType.InsertedSheet );
							insertedSheetOrTabPaperTypeList.Add( DtPrintedPaperType.TabPaper );
						}
						else
						{
							insertedSheetOrTabPaperTypeList.Add( DtPrintedPaperType.TabPaper );
							insertedSheetOrTabPaperTypeList.Add( DtPrintedPaperType.InsertedSheet );
						}

						foreach( DtPrintedPaperType type in insertedSheetOrTabPaperTypeList )
						{
							if( type == DtPrintedPaperType.TabPaper )
							{
								//タブ紙印刷設定
								if ( currentPrepressCreatorSettings.TabPaper == true )
								{
									// Tab numbers count only chapters that received a tab,
									// starting at 1: if chapters 0 and 2 have tabs and chapter 1
									// has none, they get numbers 1 and 2.
									addTabPaper( i_director.CurrentTreePosition.ChapterIndex, tabIndex + 1, chapter.Name );

									// タブ数の加算
									++tabIndex;
								}
							}
							else if( type == DtPrintedPaperType.InsertedSheet )
							{
								//装飾紙印刷設定
								if ( currentPrepressCreatorSettings.InsertedSheet == true )
								{
									// The inserted sheet goes at the current end of the list, and
									// this index is kept for later cutting, header/footer trimming
									// and rewinding.
									startLayoutedPageIndex = m_prepressList.Count;
									if ( currentPrepressCreatorSettings.InsertedSheetPrintMode == DtInsertSheetPrintMode.Manuscript )
									{
										// Manuscript mode defers the inserted sheet until after
										// the chapter's pages are laid out, because it is cut from
										// those pages in the chapter-back phase.
										canCreateInsertedSheetWithManuscript = true;
									}
									else
									{
										canCreateInsertedSheetWithManuscript = false;
										addInsertedSheet( i_director.CurrentTreePosition.ChapterIndex, startLayoutedPageIndex );
									}
								}

							}
						}

						// @note チャプターの表印刷設定
						i_director.NoticePhaseDone( CDtCreationDirector.DtCreationPhase.ChapterFront );
					}

					// @note ページループ
					while ( i_director.QueryDoPhase( CDtCreationDirector.DtCreationPhase.ImposePage ) )
					{
						// The director chooses the page; the chapter's page list is indexed by its
						// current page index.
						CDtPage page = pages[ i_director.CurrentTreePosition.PageIndex ];
						DtColorSetteingsPriority pagePriority = pageColorSettingPriority;
						//-- フレームベースの簡易印刷設定任せで動作を行ってみる
						bool needRecreationByPrintSettingChange = false;
						//チャプター末尾の扱い
						DtChapterEnd pageChapterEndCategory = currentPrepressCreatorSettings.ChapterEnd.Value;

						//前ページとの差分により、新たな作成を必要とする印刷設定の変更を調べる
						//BOOKLET EXCEPTION:ブックレットの真ん中にページが入ってくる等
						bool checkMixedPaper = ( null != currentPrepress )
								&&( 0 == i_director.CurrentTreePosition.PageIndex )
								&&( DtPageLayout.AlternatePages != currentPrepressCreatorSettings.Layout )
								&&( currentPrepressCreatorSettings.PaperSize.HasValue )
								&&( CDtMixedPaperInformation.IsMixedPaper( currentPrepressCreatorSettings.PaperSize.Value ) );
						// Runs only on a chapter's first page with an open sheet, a layout other
						// than AlternatePages and a mixed paper size. The settings are re-resolved
						// from page 0, and a differing paper size closes the sheet, padding a
						// both-sides sheet first.
						if ( checkMixedPaper )
						{
							m_prepressCreatorSettingsManager.UpdateCurrentChapterPrepressAfterStartingImposePage( chapter.Pages[ 0 ] );

							currentPrepressCreatorSettings = m_prepressCreatorSettingsManager.CurrentPrepressCreatorSettings;

							// @note チャプター切り替わりの時点ではミックス紙で確定しきれないBookletのケース
							// BOOKLET EXCEPTION:先頭ページで判断しきれないMixedPaper紙
							if ( currentPrepressCreatorSettings.PaperSize != currentPrepress.PaperSize )
							{
								needRecreationByPrintSettingChange = true;
								if ( currentPrepress.PrintStyle == DtPrintStyle.BothSides )
								{
									addNecessaryBlankLayoutedPage( currentPrepress, false, false );
								}
							}
						}
						CDtPrintSettings currentRecruitmentPageSetting = this.m_binderFileData.EditDocument.GetPagePrintSettings( i_director.CurrentTreePosition );
						// Page-level print settings override the chapter ones; every following
						// decision reads the settings as updated for this page.
						this.m_prepressCreatorSettingsManager.UpdataCurrentPrepresssCreatorSettings( page, currentRecruitmentPageSetting );
						currentPrepressCreatorSettings = m_prepressCreatorSettingsManager.CurrentPrepressCreatorSettings;

						if ( currentPrepressCreatorSettings.IsMixedPaperSizeDecisionByManuscript == true )
						{
							// When the manuscript decides the mixed paper, the page size picks the
							// paper component, and a resulting paper size different from the open
							// sheet forces a new sheet.
							m_prepressCreatorSettingsManager.UpdateMixedPaperDataByPageSize( page.Size );

							// @note ページ切り替わりの時点ではミックス紙で確定しきれないFolioのケース
							// FOLIO EXCEPTION:後続ページが入るとミックス紙混みの印刷が必要なケース
							currentPrepressCreatorSettings = m_prepressCreatorSettingsManager.CurrentPrepressCreatorSettings;
							if ( ( null != currentPrepress )
								&&( currentPrepressCreatorSettings.PaperSize != currentPrepress.PaperSize ) )
							{
								needRecreationByPrintSettingChange = true;
							}
						}
						else
						{
							// Otherwise the manager matches the paper to the page size and returns
							// true when that change needs a new sheet.
							bool isClearCache = m_prepressCreatorSettingsManager.UpdataMatchPageSize( page.Size );
							if ( isClearCache )
							{
								needRecreationByPrintSettingChange = true;
							}
						}

						//チャプター末尾の扱い
						pageChapterEndCategory = currentPrepressCreatorSettings.ChapterEnd.Value;
						// Evaluated for every page from the page-level settings, so whenever
						// ChapterEnd is Yes or LayoutOnly the page opens a new layouted page, and
						// with Yes a both-sides sheet is padded first.
						switch ( pageChapterEndCategory )
						{
							case DtChapterEnd.LayoutOnly:
								{
									//何もしない＝ページはそのまま
									currentLayoutedPage = null;
								}
								break;
							case DtChapterEnd.Yes:
								{
									//:白紙を挿入するの場合
									if ( currentPrepress != null )
									{
										//集計関連がまだ対応してないので、後程用紙を変えてもうまく表示されない可能性あり、注意
										if ( currentPrepress.PrintStyle == DtPrintStyle.BothSides )
										{
											//rebookletは意味がない。先行ページと後続ページのPrepressが一致しないので。
											addNecessaryBlankLayoutedPage( currentPrepress, false, false );
										}
										else
										{
											//上記２パターン以外は白紙挿入を実施しない
										}
									}
									currentLayoutedPage = null;
								}
								break;
						}

						// @note 差分検知
						if ( currentPrepressCreatorSettings.IsChangePrepress == true )
						{
							// A settings difference between pages closes the sheet as well.
							needRecreationByPrintSettingChange = true;
						}

						// @note 何かがあった場合
						if ( needRecreationByPrintSettingChange )
						{
							// Any reason to close the sheet: drop the layouted page, pad a
							// both-sides sheet to an even count, then forget the sheet so a new
							// one is created below.
							currentLayoutedPage = null;
							if ( currentPrepress != null )
							{
								//集計関連がまだ対応してないので、後程用紙を変えてもうまく表示されない可能性あり、注意
								if ( currentPrepress.PrintStyle == DtPrintStyle.BothSides )
								{
									addNecessaryBlankLayoutedPage( currentPrepress, false, false );
								}
							}
							currentPrepress = null;
						}

						// @note 印刷データがまだない場合
						if ( currentPrepress == null )
						{
							// New sheets are always Normal type and appended at the end of the
							// list.
							currentPrepress = this.m_prepressCreatorSettingsManager.CreatePrepress( DtPrintedPaperType.Normal );
							this.m_prepressList.Add( currentPrepress );
						}

						//フロント作成直後正しいページ入力を実施する為、正しい情報を入力する
						bool needRemakeFrontCoverHeaderFooter = false;
						// @note レイアウトページの取得
						if ( ( currentLayoutedPage == null )
							|| ( currentLayoutedPage.LayoutableCount == 0 ) )
						{
							// The new page counts as following a chapter break when the page-level
							// setting is Yes, or the chapter-level one is Yes and no page was
							// open; this is stored as IsAfterPaperChange.
							bool isCreatingLayoutedPageAfterChapterBreak = false;
							if ( ( pageChapterEndCategory == DtChapterEnd.Yes ) || ( ( chapterEndCategory == DtChapterEnd.Yes ) && ( currentLayoutedPage == null ) ) )
							{
								isCreatingLayoutedPageAfterChapterBreak = true;
							}

							CDtFirstPageLastPageLayouter.LayoutFirstPage(m_prepressCreatorSettingsManager, currentPrepressCreatorSettings, m_prepressList, currentPrepress, isCreatingLayoutedPageAfterChapterBreak);
							//開始時にはPrepressがない為、最新印刷設定のサイズを用いてPrepressを作成する

							//ここで先頭ページPrepressが確定する。(ただしブックレット・フォリオ例外あり)
							if ( isPrepressDivided == true )
							{
								// The deferred front cover is attempted each time a new layouted
								// page is opened, and succeeds once enough normal pages exist.
								CDtPrepressPosition specialCoverPosition = searchPositionForFrontCoverWithManuscript();
								if ( !specialCoverPosition.IsInvalid )
								{
									// If the cover came from the last sheet and emptied it, that
									// sheet was removed from the list; the still-referenced
									// current sheet is appended again so layout continues into it.
									bool isSourcePrepressLast = ( specialCoverPosition.PrepressIndex == m_prepressList.Count - 1 );
									createCoverWithManuscript( DtPrintedPaperType.FrontCover, specialCoverPosition );
									if ( isSourcePrepressLast && ( currentPrepress.LayoutedPageList.Count == 0 ) )
									{
										m_prepressList.Add( currentPrepress );
									}
									// Every sheet shifted by one, so reporting restarts from sheet
									// 0; notifications resume and the deferral ends.
									i_director.RewindCreatedPrepressPosition( new CDtPrepressPosition( 0, 0 ) );
									i_director.PauseNotifyCreatedPrepress = false;
									isPrepressDivided = false;
									// The chapter's saved sheet index moves by one unless it lies
									// after the source: source 0 with saved 0 gives 1, source 0
									// with saved 2 stays 2.
									startLayoutedPageIndex += ( startLayoutedPageIndex > specialCoverPosition.PrepressIndex ) ? 0 : 1;

									//ヘッダーフッター情報カット
									if ( i_headerFooterDecorationManager != null )
									{
										// Header/footer text is cut from the start so it is
										// rebuilt to match the shifted pages, and the flag asks
										// layout to remake the cover's header/footer.
										i_headerFooterDecorationManager.TextManager.Cutoff( 0 );
										needRemakeFrontCoverHeaderFooter = true;
									}
								}
							}

							// Side kind depends on the sheet's style and how many pages it already
							// holds, so the new page gets the side of its own position.
							DtSideKind newPageSideKind = CDtLayoutedPageHelper.GetSideKind( currentPrepress.PrintStyle, currentPrepress.LayoutedPageList.Count );

							//最初はLayoutedPageがないから、印刷設定を取得する
							currentLayoutedPage = this.m_prepressCreatorSettingsManager.GetNormalLayoutedPage( true, newPageSideKind );
							currentLayoutedPage.IsAfterPaperChange = isCreatingLayoutedPageAfterChapterBreak;
							currentPrepress.AddPage( currentLayoutedPage );

							// A new layouted page has no stamps yet, so the flag is reset for it.
							isAddedStampDecolation = false;
						}

						//BOOKLETEXCEPTIONケースで必要
						CDtLayoutParam layoutParam = new CDtLayoutParam( 
							m_binderFileData, m_prepressCreatorSettingsManager, i_headerFooterDecorationManager, 
							stampCreator, isBinding, scale, m_prepressList, currentPrepress, 
							currentLayoutedPage, page, i_director.CurrentTreePosition, isAddedStampDecolation,
							pagePriority, needRemakeFrontCoverHeaderFooter, dividePrepressByColorMode );
						// LayoutPage places the manuscript page and may change the sheets; three
						// flags come back through the parameter object and carry over to the next
						// page.
						CDtLayoutedPageHelper.LayoutPage( layoutParam );
						dividePrepressByColorMode = layoutParam.IsNecessaryToColorSettingInDocumentBack;
						isAddedStampDecolation = layoutParam.IsAddedStampDecolation;
						needRemakeFrontCoverHeaderFooter = layoutParam.NeedRemakeFrontCoverHeaderFooter;

						i_director.NoticePhaseDone( CDtCreationDirector.DtCreationPhase.ImposePage );
					}

					// @note チャプター後方の処理
					if ( i_director.QueryDoPhase( CDtCreationDirector.DtCreationPhase.ChapterBack ) )
					{
						// @note 挿入紙原稿兼用用処理
						if ( canCreateInsertedSheetWithManuscript )
						{
							// While the front cover is still deferred, a plain inserted sheet is
							// added instead of cutting one from manuscript pages.
							if ( isPrepressDivided )
							{
								addInsertedSheet( i_director.CurrentTreePosition.ChapterIndex, startLayoutedPageIndex );
							}
							else
							{
								// The first Normal sheet at or after the chapter's start index
								// supplies the pages for the inserted sheet.
								CDtPrepressPosition insertedSheetWithManuscriptSourcePosition = searchPositionForInsertedSheetWithManuscript( startLayoutedPageIndex );
								if ( !insertedSheetWithManuscriptSourcePosition.IsInvalid )
								{
									bool isSourcePrepressLast = ( insertedSheetWithManuscriptSourcePosition.PrepressIndex == m_prepressList.Count - 1 );
									createInsertedSheetWithManuscript( startLayoutedPageIndex, insertedSheetWithManuscriptSourcePosition.PrepressIndex );
									// If the source was the last sheet and has been emptied, the
									// current sheet is forgotten so the next page creates a new
									// one.
									if ( isSourcePrepressLast && ( currentPrepress.LayoutedPageList.Count == 0 ) )
									{
										currentPrepress = null;
									}
								}
								else
								{
									// No Normal sheet follows the chapter start, so a plain
									// inserted sheet is placed there instead.
									addInsertedSheet( i_director.CurrentTreePosition.ChapterIndex, startLayoutedPageIndex );
								}
							}

							//ヘッダーフッター情報カット
							if ( i_headerFooterDecorationManager != null )
							{
								using ( CDtPrepressAnalyzer cutoffAnalyzer = new CDtPrepressAnalyzer( this.m_prepressList, this.m_binderFileData.EditDocument ) )
								{
									// The chapter's first sheet is turned into a global
									// layouted-page index, and header/footer text from that page
									// onward is cut so it is rebuilt for the changed pages.
									int startLayoutedPageIndexCutoffTarget = cutoffAnalyzer.GetLayoutedPageIndex( new CDtPrepressPosition( startLayoutedPageIndex, 0 ) );
									i_headerFooterDecorationManager.TextManager.Cutoff( startLayoutedPageIndexCutoffTarget );
								}
							}

							// Reporting restarts at the chapter's first sheet, since sheets from
							// there on have changed.
							i_director.RewindCreatedPrepressPosition( new CDtPrepressPosition( startLayoutedPageIndex, 0 ) );
							canCreateInsertedSheetWithManuscript = false;
						}

						// @note 個別ステイプルによる絞り込みの位置修正
						if( isPostProcessorCoveterRecalculation == true )
						{
							// CollectSamePage stapling: trailing inserter-only sheets are trimmed per
							// chapter, and reporting restarts at the lowest removed index.
							List<int> removeTargetPrepressIndexList = removeLastInserterPaper( 0, m_prepressList.Count - 1 );
							if ( 0 < removeTargetPrepressIndexList.Count )
							{
								i_director.RewindCreatedPrepressPosition( new CDtPrepressPosition( removeTargetPrepressIndexList[ 0 ], 0 ) );
							}
						}						
						i_director.NoticePhaseDone( CDtCreationDirector.DtCreationPhase.ChapterBack );
					}
				}

				// @note ドキュメント後方の処理
				if ( i_director.QueryDoPhase( CDtCreationDirector.DtCreationPhase.DocumentBack ) )
				{
					if ( currentPrepress != null )
					{
						//最後段に白ページ必要なら追加する
						int addedBlankLayoutedPageCount = addNecessaryBlankLayoutedPage( currentPrepress, true, false );

						// @note 製本印刷の場合、追加した白紙ページは出力対象外とする。
						if ( ( this.m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings.PrintStyle.HasValue ) &&
							( this.m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings.PrintStyle.Value == DtPrintStyle.Booklet ) )
						{
							// In a booklet, padding pages stay printable only when a front cover
							// comes from a non-inserter source; otherwise they are excluded from
							// PDF output.
							bool hasNoLayoutedPage = false;
							if ( this.m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings.FrontCover == true )
							{
								if ( false == Device.CDtDevice.IsInserter( this.m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings.FrontCoverSource.Value ) )
								{
									hasNoLayoutedPage = true;
								}
							}

							//上記以外は追加した白紙ページすべてに IsMakablePdf == false をセットする
							if ( false == hasNoLayoutedPage )
							{
								for ( int i = 1; i <= addedBlankLayoutedPageCount; ++i )
								{
									// Padding pages are the last ones: with 3 added to a 12-page
									// sheet, indices 11, 10 and 9 are marked.
									CDtLayoutedPage blankLayoutedPage = currentPrepress.LayoutedPageList[ currentPrepress.LayoutedPageList.Count - i ];
									blankLayoutedPage.IsMakablePdf = false;
								}
							}
						}
					}

					if ( isPrepressDivided == true )
					{
						// A manuscript front cover still deferred after the last page is made
						// here; the header/footer text is remade rather than cut, and reporting
						// restarts at sheet 0.
						CDtPrepressPosition specialCoverPosition = searchPositionForFrontCoverWithManuscript();
						if ( !specialCoverPosition.IsInvalid )
						{
							createCoverWithManuscript( DtPrintedPaperType.FrontCover, specialCoverPosition );
							i_director.RewindCreatedPrepressPosition( new CDtPrepressPosition( 0, 0 ) );
							i_director.PauseNotifyCreatedPrepress = false;

							isPrepressDivided = false;
							//ヘッダーフッター情報のカットはしない
							
							if ( i_headerFooterDecorationManager != null )
							{
								CDtLayoutedPageHelper.RemakeFrontCoverHeaderFooterDecorationData(
									m_prepressList, i_headerFooterDecorationManager, currentPrepressCreatorSettings, scale);
							}
						}
					}

					// 最終段の挿入紙除去を適用
					if ( isPostProcessorCoveterRecalculation == false )
					{
						// Trailing inserter sheets left at the document end are removed, unless
						// CollectSamePage stapling already trimmed them per chapter.
						List<int> removeTargetPrepressIndexList = removeLastInserterPaper( 0, m_prepressList.Count - 1 );
						if ( 0 < removeTargetPrepressIndexList.Count )
						{
							i_director.RewindCreatedPrepressPosition( new CDtPrepressPosition( removeTargetPrepressIndexList[ 0 ], 0 ) );
						}
					}

					// 製本印刷で表紙がある場合は裏表紙を作成する
					bool useBackCoverPrepress = false;
					// A back cover is needed when it is set explicitly, or when a booklet has a
					// front cover.
					if ( currentPrepressCreatorSettings.BackCover == true )
					{
						useBackCoverPrepress = true;
					}
					else
					{
						if ( ( currentPrepressCreatorSettings.FrontCover == true ) &&
							( currentPrepressCreatorSettings.PrintStyle.HasValue ) &&
							( currentPrepressCreatorSettings.PrintStyle.Value == DtPrintStyle.Booklet ) )
						{
							useBackCoverPrepress = true;
						}
					}

					if( useBackCoverPrepress == true )
					{
						bool isCoverWithManuscript = false;
						// Booklet decides by the front cover mode, because in a booklet the cover is
						// always created as a FrontCover-type prepress.
						if ( currentPrepressCreatorSettings.PrintStyle == DtPrintStyle.Booklet )
						{
							isCoverWithManuscript = ( currentPrepressCreatorSettings.FrontCoverPrintMode == DtCoverPrintMode.Manuscript );
						}
						else
						{
							isCoverWithManuscript = ( currentPrepressCreatorSettings.BackCoverPrintMode == DtCoverPrintMode.Manuscript );
						}

						if ( isCoverWithManuscript )
						{
							// For manuscript mode the back cover is cut from the last sheet's
							// final pages.
							CDtPrepressPosition backCoverSourcePosition = searchPositionForBackCoverWithManuscript();
							if ( !backCoverSourcePosition.IsInvalid )
							{
								using ( CDtPrepressAnalyzer cutoffAnalyzer = new CDtPrepressAnalyzer( this.m_prepressList, this.m_binderFileData.EditDocument ) )
								{
									// The global page index is taken before the cover pages move,
									// so it still names the first page that left the source.
									int cutoffLayoutedPageIndex = cutoffAnalyzer.GetLayoutedPageIndex( backCoverSourcePosition );
									createCoverWithManuscript( DtPrintedPaperType.BackCover, backCoverSourcePosition );
									
									if ( i_headerFooterDecorationManager != null )
									{
										// With a manager, all header/footer text is cut; without
										// one, the analyzer cuts at the moved page.
										i_headerFooterDecorationManager.TextManager.Cutoff( 0 );
									}
									else
									{
										cutoffAnalyzer.Cutoff( cutoffLayoutedPageIndex );
									}
									
									CDtPrepressPosition rewindPosition = null;
									// An index of -1 or less yields an invalid rewind position
									// (-1, -1); otherwise the position is looked up again after
									// the move.
									if ( -1 >= cutoffLayoutedPageIndex )
									{
										rewindPosition = new CDtPrepressPosition( -1, -1 );
									}
									else
									{
										rewindPosition = cutoffAnalyzer.GetLayoutedPagePosition( cutoffLayoutedPageIndex );
									}

									i_director.RewindCreatedPrepressPosition( rewindPosition );
								}
							}
							else
							{
								//製本印刷以外は最後のチャプターの裏表紙を作成する
								if ( currentPrepressCreatorSettings.PrintStyle != DtPrintStyle.Booklet )
								{
									// Without a usable source, non-booklet documents get a
									// separate back cover sheet belonging to the last chapter.
									int maxChapterIndex = m_binderFileData.EditDocument.GetChapterCount() - 1;
									addBackCover( maxChapterIndex );
								}
								else
								{
									InvalidOperationException ex = new InvalidOperationException("製本印刷の裏表紙が作成出来なかった");
									LOGGER.LogError( "{0}", ex.Message );
									// A booklet cannot fall back to a separate sheet here, so
									// creation fails with InvalidOperationException.
									throw ex;
								}
							}
						}
						else
						{
							//上記以外は裏表紙を作成する方向に持っていく
							if ( currentPrepressCreatorSettings.PrintStyle == DtPrintStyle.Booklet )
							{
								// A non-manuscript booklet back cover is built as another
								// FrontCover-type sheet appended at the end; other styles get a
								// BackCover sheet, passed chapter index -1.
								addFrontCover();
							}
							else
							{
								addBackCover( -1 );
							}
						}
					}

					// @note 最終段の始末
					CDtPrepressPosition resetPrepressPosition = CDtFirstPageLastPageLayouter.LayoutLastPage(
						this.m_binderFileData, currentPrepressCreatorSettings, i_headerFooterDecorationManager, stampCreator, m_prepressList, createPrepressCreatorSettingsManager );
					// LayoutLastPage receives a method that builds a separate settings manager
					// rather than the shared one; an invalid returned position means no rewind is
					// needed.
					if ( false == resetPrepressPosition.IsInvalid )
					{
						i_director.RewindCreatedPrepressPosition( resetPrepressPosition );
					}

					// ブックレットで裏表紙作成時に一部の値をクリアしているので改めて文字を追加する
					if ( ( i_headerFooterDecorationManager != null ) && ( m_prepressList.Count > 0 ) )
					{
						CDtPrepress prepress = m_prepressList[ m_prepressList.Count - 1 ];
						if ( prepress.LayoutedPageList.Count > 0 )
						{
							CDtLayoutedPage targetLayoutedPage = prepress.LayoutedPageList[ prepress.LayoutedPageList.Count - 1 ];

							List<CDtDecoration> deletedDecorationList = new List<CDtDecoration>();
							// A decoration matches when it carries every bit of a kind:
							// layouted-page area, header/footer type, and the header or footer
							// category.
							DtDecorationKind headerKind = DtDecorationKind.Area_LayoutedPage | DtDecorationKind.Type_HeaderFooter | DtDecorationKind.Category_Header;
							DtDecorationKind footerKind = DtDecorationKind.Area_LayoutedPage | DtDecorationKind.Type_HeaderFooter | DtDecorationKind.Category_Footer;

							// 余計なヘッダーフッター文字列を除外
							foreach ( CDtDecoration decoration in targetLayoutedPage.DecorationList )
							{
								if ( ( decoration.Kind & headerKind ) == headerKind )
								{
									deletedDecorationList.Add( decoration );
								}
								else if ( ( decoration.Kind & footerKind ) == footerKind )
								{
									deletedDecorationList.Add( decoration );
								}
							}

							// 処理が必要な場合は文字列構造を作り直す。
							if ( deletedDecorationList.Count > 0 )
							{
								foreach( CDtDecoration decoration in deletedDecorationList )
								{
									targetLayoutedPage.DeleteDecoration( decoration );
								}

								int prepressIndex = m_prepressList.Count - 1;
								int layoutedPageIndex = m_prepressList[ prepressIndex ].LayoutedPageList.Count - 1;
								CDtPrepressPosition layoutedPagePosition = new CDtPrepressPosition( prepressIndex, layoutedPageIndex );

								// The structure flag is set before rebuilding, so the last page's
								// header and footer are regenerated from the existing text
								// structure.
								i_headerFooterDecorationManager.TextManager.IsCreatedStructure = true;

								CDtLayoutedPageHelper.AddLayoutedPageHeaderFooterDecoration( m_prepressList, i_headerFooterDecorationManager, targetLayoutedPage,
									layoutedPagePosition, currentPrepressCreatorSettings.CanReverseHeaderFooterHorizontalPosition.Value, scale );
							}
						}
					}						

					// 見開き合わせ
					if ( dividePrepressByColorMode == true )
					{
						// Booklet page pairs are aligned to one colour mode only when page layout
						// reported the need.
						setColorModeToBookletPairLayoutedPage();
					}

					//最終ページのブランク関係で新たに、IDQ最終ページ白紙が発生するケースが存在する
					if ( m_creationMode.IsDividePrepressByColorMode == true )
					{
						// Each sheet is replaced by the sheets DivideWithColorMode returns,
						// keeping their order.
						List<CDtPrepress> newPrepressList = new List<CDtPrepress>();

						foreach ( CDtPrepress pp in m_prepressList )
						{
							ReadOnlyCollection<CDtPrepress> devidedPrepressList = pp.DivideWithColorMode();
							newPrepressList.AddRange( devidedPrepressList );
						}

						// The list is refilled in place rather than replaced, so views already
						// handed out and the asynchronous director keep seeing the same list
						// object.
						m_prepressList.Clear();
						m_prepressList.AddRange( newPrepressList );
					}

					// 見開き対応処理
					if ( m_prepressList.Count > 0 )
					{
						if ( m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings.PrintStyle == DtPrintStyle.BothSides )
						{
							//後方にあるタブ・表紙・裏表紙紙・装飾紙用紙を避けたいので、あえて＠[最後尾非挿入紙指定用紙]の対応処理を取る。
							CDtPrepress foundPrepress = null;
							// Searching from the end skips trailing sheets fed from an inserter,
							// such as tabs, covers and inserted sheets, to find the last sheet
							// printed from a normal source.
							for ( int i = m_prepressList.Count - 1; ( foundPrepress == null )&&( ! ( i < 0 ) ); --i )
							{
								bool isInserterSupplied = Device.CDtDevice.IsInserter( m_prepressList[ i ].PaperSource );
								if ( false == isInserterSupplied )
								{
									foundPrepress = m_prepressList[ i ];
								}
							}

							if ( ( foundPrepress != null ) && ( foundPrepress.PrintStyle == DtPrintStyle.BothSides ) && ( foundPrepress.LayoutedPageList.Count > 0 ) )
							{
								CDtLayoutedPage lastLayoutedPage = foundPrepress.LayoutedPageList[ foundPrepress.LayoutedPageList.Count - 1 ];
								// A blank final page on that both-sides sheet is kept for printing
								// but left out of the PDF.
								if ( lastLayoutedPage.IsBlank )
								{
									lastLayoutedPage.IsMakablePdf = false;
								}
							}
						}
					}

					i_director.NoticePhaseDone( CDtCreationDirector.DtCreationPhase.DocumentBack );
				}

				// Completion is reported even when the director skipped the document-back phase.
				i_director.NoticePhaseDone( CDtCreationDirector.DtCreationPhase.RoutineCompleted );
			}
			catch ( Exception ex1 )
			{
				LOGGER.LogErrorException( ex1 );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".createPrepress" );
			}
		}

		#endregion

		#region Private メソッド

		/// <summary>
		/// 印刷データを作成する為のプリプレス作成設定管理クラスを作成する。
		/// </summary>
		/// <returns>印刷データを作成する為のプリプレス作成設定管理クラス</returns>
		private CDtPrepressCreatorSettingsManager createPrepressCreatorSettingsManager()
		{
			// Builds a second, independent settings manager with the same library settings and
			// default paper, initialized from the current binder data, so the shared manager's
			// chapter and page state is left untouched. Returns null when no shared manager
			// exists.
			CDtPrepressCreatorSettingsManager result = null;
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".createPrepressCreatorSettingsManager" );

				if ( this.m_prepressCreatorSettingsManager != null )
				{
					result = new CDtPrepressCreatorSettingsManager( this.m_binderLibrarySettings, this.m_prepressCreatorSettingsManager.DefaultPaper );
					result.Initialize( this.m_binderFileData.CurrentDevice, this.m_binderFileData.EditDocument, this.m_binderFileData.PrintMode , this.m_binderFileData.SavedMinPaperSize, this.m_creationMode );
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".createPrepressCreatorSettingsManager" , "Return = {0}" , result );
			}

			return result;
		}

		/// <summary>
		/// 指定範囲の中で最終段の挿入紙を除去する。
		/// </summary>
		/// <param name="i_startIndex">除去対象とする範囲の開始位置。</param>
		/// <param name="i_endIndex">除去対象とする範囲の終了位置。</param>
		/// <returns>除去された挿入紙の位置リスト。</returns>
		private List<int> removeLastInserterPaper( int i_startIndex, int i_endIndex )
		{
			// Walks from i_endIndex down to i_startIndex and removes trailing inserted-sheet and
			// tab sheets whose first deciding page comes from an inserter. Returns the removed
			// indices in ascending order.
			List<int> removeTargetPrepressIndexList = null;
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".removeLastInserterPaper", "Argument1 = {0} : Argument2 = {1}", i_startIndex , i_endIndex );

				removeTargetPrepressIndexList = new List<int>();
				for ( int prepressIndex = i_endIndex ; !( prepressIndex < i_startIndex ); --prepressIndex )
				{
					CDtPrepress prepress = this.m_prepressList[ prepressIndex ];
					// The first sheet of any other type ends the scan, so only sheets after the
					// last normal or cover sheet are candidates.
					if ( prepress.PrintedPaperType == DtPrintedPaperType.InsertedSheet || prepress.PrintedPaperType == DtPrintedPaperType.TabPaper )
					{
						//装飾紙・タブ紙を探深していく
						bool isAlreadyHeld = false;
						bool isInserted = false;
						int iLayoutedPageCount = prepress.LayoutedPageList.Count;
						// Pages are read until one decides: an inserter page marks the sheet for
						// removal; a non-inserter page on a tab sheet, or one holding layouts on
						// an inserted sheet, ends the whole scan.
						for ( int iLayoutedPage = 0; iLayoutedPage < iLayoutedPageCount; ++iLayoutedPage )
						{
							CDtLayoutedPage layoutedPage = prepress.LayoutedPageList[ iLayoutedPage ];
							if ( false == layoutedPage.IsInserter )
							{
								if( ( prepress.PrintedPaperType != DtPrintedPaperType.InsertedSheet ) || ( 0 != layoutedPage.LayoutList.Count ) )
								{
									isAlreadyHeld = true;
									break;
								}
							}
							else
							{
								isInserted = true;
								break;
							}
						}

						//すでに後処理タイプの用紙が入っていたらこの先は探さなくてよし
						if ( isAlreadyHeld )
						{
							break;
						}
						if ( isInserted )
						{
							// Removing while walking backwards leaves the indices still to visit
							// unchanged; inserting at 0 keeps the result ascending, so removing 7
							// then 6 yields [6, 7].
							this.m_prepressList.Remove( prepress );
							removeTargetPrepressIndexList.Insert( 0, prepressIndex );
						}
					}
					else
					{
						break;
					}
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				CDtPrepressCreationException wrapException = new CDtPrepressCreationException( "removeLastInserterPaper error", ex );
				LOGGER.LogError( "{0}", wrapException.Message );
				throw wrapException;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".removeLastInserterPaper", "Return = {0}", removeTargetPrepressIndexList );
			}

			return ( removeTargetPrepressIndexList );
		}

		/// <summary>
		/// 出力向けに指定した印刷レンジにしたがって、印刷対象をマークする。
		/// </summary>
		/// <param name="i_printRange">指定している印刷レンジ。</param>
		private void applyPrintRange( CDtOutputRange i_printRange )
		{
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".applyPrintRange", "Argument1 = {0}", i_printRange );

				// 対象となる印刷データがない場合は処理を行わない。
				if ( this.m_prepressList.Count > 0 )
				{
					// DtSearch means a page range, DtIndex a chapter range, and any other mode
					// marks every page.
					if ( i_printRange.RangeMode == DtOutputRangeMode.DtSearch )
					{
						this.applyPrintPageRange( i_printRange );
					}
					else if ( i_printRange.RangeMode == DtOutputRangeMode.DtIndex )
					{
						this.applyPrintChapterRange( i_printRange );
					}
					else
					{
						this.applyPrintAllRange();
					}
				}
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( CIwException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				CDtPrepressCreationException wrapException = new CDtPrepressCreationException( "CDtPrepressCreator.applyPrintRange()でエラー発生。", ex );
				LOGGER.LogError( "{0}", wrapException.Message );
				throw wrapException;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".applyPrintRange" );
			}
		}

		/// <summary>
		/// 印刷対象をすべてマークする。(制限解除的動き)
		/// </summary>
		private void applyPrintAllRange()
		{
			foreach ( CDtPrepress prepress in this.m_prepressList )
			{
				// Every page, blanks and inserter sheets included, becomes a print target.
				foreach ( CDtLayoutedPage layoutedPage in prepress.LayoutedPageList )
				{
					layoutedPage.IsPrintTarget = true;
				}
			}
		}

		/// <summary>
		/// ページ指定で出力する時に印刷対象のマークを行う。
		/// </summary>
		/// <param name="i_printRange">指定している印刷レンジ。</param>
		private void applyPrintPageRange( CDtOutputRange i_printRange )
		{
			//Calculate total layouted page size.
			int totalPageCount = 0;
			// Page numbers count layouted pages across all sheets, 1-based, covers, tabs and
			// padding pages included.
			for ( int iPrepress = 0; iPrepress < this.m_prepressList.Count; ++iPrepress )
			{
				totalPageCount += this.m_prepressList[ iPrepress ].LayoutedPageList.Count;
			}

			// Create print range
			CDtPrintRange printRange = new CDtPrintRange( 1, totalPageCount );
			// With no layouted pages the CDtPrintRange constructor throws, since its maximum must
			// be at least 1; a value above the total, or a null or empty range value, throws from
			// Parse.
			HashSet<int> pageList = printRange.Parse( i_printRange.RangeValue );

			// 全部の履歴を一つずらされて応急処置（専用のクラスがあるべし）
			DtPrintStyle currentPrepressPritStyle = DtPrintStyle.OneSide;
			int processedPageCount = 0;
			for ( int iPrepress = 0; iPrepress < this.m_prepressList.Count; ++iPrepress )
			{
				CDtPrepress prepress = this.m_prepressList[ iPrepress ];
				// Each sheet's own print style decides how its pages are matched.
				currentPrepressPritStyle = prepress.PrintStyle;
				for ( int iPage = 0; iPage < prepress.LayoutedPageList.Count; ++iPage )
				{
					CDtLayoutedPage page = prepress.LayoutedPageList[ iPage ];
					processedPageCount += 1;

					bool isTarget = false;
					// One-sided pages match their own number only; pages of any style other than
					// OneSide or BothSides, such as Booklet, are never marked here.
					if ( currentPrepressPritStyle == DtPrintStyle.OneSide )
					{
						if ( pageList.Contains( processedPageCount ) )
						{
							isTarget = true;
						}
					}
					else if( currentPrepressPritStyle == DtPrintStyle.BothSides )
					{
						int oppositePagePosition = 0;
						// BothSides: a page counts when it or its sheet partner is in range, so both
						// sides print. Example: with range "3", page 3 at an odd position also
						// marks page 4.
						if ( page.IsOddPosition )
						{
							oppositePagePosition = processedPageCount + 1;
						}
						else
						{
							oppositePagePosition = processedPageCount - 1;
						}
						if ( pageList.Contains( processedPageCount ) || pageList.Contains( oppositePagePosition ) )
						{
							isTarget = true;
						}
					}

					// Every page's flag is overwritten, so marks from an earlier range do not
					// survive.
					page.IsPrintTarget = isTarget;
				}
			}
		}

		/// <summary>
		/// チャプター指定で出力する時に印刷対象のマークを行う。
		/// </summary>
		/// <param name="i_printRange">指定している印刷レンジ。</param>
		private void applyPrintChapterRange( CDtOutputRange i_printRange )
		{
			// Calculate total chapter size
			CDtPrintRange printRange = new CDtPrintRange( 1, m_binderFileData.EditDocument.GetChapterCount() );
			// Chapter numbers in the range are 1-based, while layouts carry 0-based chapter
			// indexes.
			HashSet<int> chapetrList = printRange.Parse( i_printRange.RangeValue );

			foreach( CDtPrepress prepress in m_prepressList )
			{
				DtPrintStyle currentPrepressPritStyle = prepress.PrintStyle;
				for ( int iPage = 0; iPage < prepress.LayoutedPageList.Count; ++iPage )
				{
					CDtLayoutedPage page = prepress.LayoutedPageList[ iPage ];

					// 対象となるチャプター決定
					bool isTarget = isTargetChapterLayoutPage( page, chapetrList );

					// 化けドキュメントの吸収・フォリオの場合は相方が対象かも見る
					if( ( false == isTarget ) && ( currentPrepressPritStyle == DtPrintStyle.BothSides ) )
					{
						// The partner index is within the same sheet: an odd-position page pairs
						// with the next page, an even one with the previous page, so index 2 at an
						// odd position checks index 3.
						int oppositePagePosition = iPage;
						if ( page.IsOddPosition )
						{
							oppositePagePosition = oppositePagePosition + 1;
						}
						else
						{
							oppositePagePosition = oppositePagePosition - 1;
						}
						CDtLayoutedPage oppositePage = prepress.LayoutedPageList[ oppositePagePosition ];
						isTarget = isTargetChapterLayoutPage( oppositePage, chapetrList );
					}

					// As with page ranges, every page's earlier mark is overwritten.
					page.IsPrintTarget = isTarget;
				}
			}

			// 印刷レンジが０だったらエラーとする
			IEnumerable<CDtLayoutedPage> exportTargetLayoutedPageEnumerable =
				from p in
					(
						from prepress in m_prepressList
						from layoutedPage in prepress.LayoutedPageList
						select new { prepress, layoutedPage }
					)
				where ( p.layoutedPage.IsPrintTarget && p.layoutedPage.IsLayoutablePage && ( 0 < p.layoutedPage.LayoutList.Count ) )
				select p.layoutedPage;

			// After marking, at least one marked page must be layoutable and hold layouts;
			// otherwise a CDtPrintRangeException flagged IsEmptyChapter is thrown, for example
			// when every page of the chosen chapters has no layouts.
			if( 0 == exportTargetLayoutedPageEnumerable.Count() )
			{
				CDtPrintRangeException ex = new CDtPrintRangeException( "指定範囲に印刷対象ページがない。", "BPP", 2 );
				ex.IsEmptyChapter = true;
				LOGGER.LogError( "{0}", ex.Message );
				throw ex;
			}
		}

		/// <summary>
		/// チャプター印刷指定によって印刷可能ページか調査する。
		/// </summary>
		/// <param name="i_layoutedPage">判定対象の印刷データ。</param>
		/// <param name="i_chapterList">印刷指定のチャプターリスト。</param>
		/// <returns>印刷対象</returns>
		private static bool isTargetChapterLayoutPage( CDtLayoutedPage i_layoutedPage, HashSet<int> i_chapterList )
		{
			// Layoutable pages with layouts are judged by their layouts' chapters, and any one in
			// range is enough; a page holding layouts from chapter indexes 1 and 2 is a target for
			// range "3". Other pages use their own ChapterIndex.
			bool isTarget = false;
			if ( i_layoutedPage.IsLayoutablePage && ( 0 < i_layoutedPage.LayoutList.Count ) )
			{
				IEnumerable<int> chapterIndexEnumerable = from layout in i_layoutedPage.LayoutList
														  select layout.TreePosition.ChapterIndex;
				// Distinct only avoids checking the same chapter twice; the result does not depend
				// on it.
				chapterIndexEnumerable = chapterIndexEnumerable.Distinct();
				foreach ( int i in chapterIndexEnumerable )
				{
					int chapterPage = i + 1;
					if ( i_chapterList.Contains( chapterPage ) )
					{
						isTarget = true;
						break;
					}
				}
			}
			else
			{
				int chapterPage = i_layoutedPage.ChapterIndex + 1;
				if ( i_chapterList.Contains( chapterPage ) )
				{
					isTarget = true;
				}
			}

			return isTarget;
		}

		/// <summary>
		/// 印刷データを作成する為に絶対に必要なLayoutedPageの数（折り数）を返す
		/// </summary>
		/// <param name="i_printStyle">印刷方式</param>
		/// <param name="i_printedPaperType">印刷データを作成するのに必要なLayoutedPage</param>
		/// <returns>printStyleとprintedPaperTypeの印刷データを作成するのに必要なLayoutedPage</returns>
		private static int getNecessaryLayoutedPageCount( DtPrintStyle i_printStyle, DtPrintedPaperType i_printedPaperType )
		{
			// Layouted pages one sheet needs: OneSide 1, BothSides 2, Booklet front cover 2, Booklet
			// normal 4. Every other combination, Booklet back cover included, returns 0.
			int count = 0;
			try
			{
				LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".getNecessaryLayoutedPageCount", "Argument1 = {0} : Argument2 = {1}", i_printStyle, i_printedPaperType );

				// This table is the single source of sheet sizes for padding, for cutting covers
				// and inserted sheets, and for locating back-cover pages.
				if ( i_printStyle == DtPrintStyle.OneSide )
				{
					count = 1;
				}
				else if ( i_printStyle == DtPrintStyle.BothSides )
				{
					count = 2;
				}
				else if ( i_printStyle == DtPrintStyle.Booklet )
				{
					if ( i_printedPaperType == DtPrintedPaperType.FrontCover )
					{
						count = 2;
					}
					else if ( i_printedPaperType == DtPrintedPaperType.Normal )
					{
						count = 4;
					}
				}
			}
			catch ( OutOfMemoryException ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".getNecessaryLayoutedPageCount", "Result1 = {0}", count );
			}

			return count;
		}

		/// <summary>
		/// 印刷データに終わりに白紙が必要なら追加する。
		/// </summary>
		/// <param name="i_prepress">白紙を付ける対象のPrepress。</param>
		/// <param name="i_current">カレントのLayoutedPageを追加するか、
		/// そうでなければ印刷設定のみ反映した新規のLayoutedPageを追加するか。</param>
		/// <param name="i_mustAdd">必ずページを追加する。
		/// Prepressの作成が必要な場合は見出し用の白紙を追加する。
		/// </param>
		/// <returns>追加されたページ数。</returns>
		[SecurityPermission( SecurityAction.Demand, Unrestricted = true )]
		private int addNecessaryBlankLayoutedPage( CDtPrepress i_prepress, bool i_current, bool i_mustAdd )
		{
			// Pads a sheet with blank pages up to a whole number of physical sheets and returns
			// how many pages were appended.
			int result = 0;
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".addNecessaryBlankLayoutedPage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_prepress, i_current, i_mustAdd );

				// A null sheet throws ArgumentNullException, which the local handler logs and
				// rethrows unchanged.
				if ( i_prepress == null )
				{
					ArgumentNullException ex1 = new ArgumentNullException( "i_prepress", "nullを指定できない" );
					LOGGER.LogError( "{0}", ex1.Message );
					throw ex1;
				}
				// Sheets other than Normal accept only i_current true; false throws
				// CDtPrepressCreationException.
				if ( ( i_prepress.PrintedPaperType != DtPrintedPaperType.Normal ) && ( !i_current ) )
				{
					CDtPrepressCreationException ex2 = new CDtPrepressCreationException( "用紙タイプが普通紙以外はi_current:falseは未対応" );
					LOGGER.LogError( "{0}", ex2.Message );
					throw ex2;
				}

				//1.
				//Total 端数の調整
				int necessaryLayoutedPageCount = getNecessaryLayoutedPageCount( i_prepress.PrintStyle, i_prepress.PrintedPaperType );
				int necessaryMoreBlankLayoutedPageCount = 0;
				int nowLayoutedPageCount = 0;
				if ( ( i_prepress.PrintStyle == DtPrintStyle.Booklet ) && ( i_prepress.PrintedPaperType == DtPrintedPaperType.Normal ) )
				{
					// Booklet with a manuscript front cover counts pages across the whole list.
					// The cover's pages are later cut out of the first normal prepress, and the
					// rest must still fill four-page sheets.
					if ( this.m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings.FrontCover == true &&
						 this.m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings.FrontCoverPrintMode == DtCoverPrintMode.Manuscript )
					{
						//一つ前段との兼ね合いでLayoutedPageの調整を行わないと、最後段の印刷データ作成時に前段との
						//兼ね合いでスロー。
						foreach ( CDtPrepress beforePrepress in this.m_prepressList )
						{
							nowLayoutedPageCount += beforePrepress.LayoutedPageList.Count;
						}
					}
					else
					{
						//同一印刷データでページを数えるケース
						nowLayoutedPageCount = i_prepress.LayoutedPageList.Count;
					}
				}
				else
				{
					//未サポートだが、一応前の設定で動作を続ける
					nowLayoutedPageCount = i_prepress.LayoutedPageList.Count;
				}

				// The shortfall is the gap to the next multiple: 10 pages on a 4-page booklet
				// sheet need 4 − (10 % 4) = 2 blanks, while 8 pages need none.
				if ( ( nowLayoutedPageCount % necessaryLayoutedPageCount ) > 0 )
				{
					necessaryMoreBlankLayoutedPageCount = necessaryLayoutedPageCount - ( ( nowLayoutedPageCount ) % necessaryLayoutedPageCount );
				}
				else
				{
					necessaryMoreBlankLayoutedPageCount = 0;
				}

				//2.
				//必須ページ分が0ページでも、ページが0ならPrepress初期生成時なので
				//必須用紙分を自動的に加える。
				if ( i_mustAdd )
				{
					if ( i_prepress.LayoutedPageList.Count == 0 )
					{
						// With i_mustAdd, an empty sheet gets a full sheet of blanks, for example
						// 2 for a both-sides cover; a sheet that already has pages is only padded.
						necessaryMoreBlankLayoutedPageCount = necessaryLayoutedPageCount;
					}
				}
				else
				{
					// Without i_mustAdd, an empty sheet or a one-page style gets no blanks at all.
					if ( ( i_prepress.LayoutedPageList.Count <= 0 ) 
						|| ( necessaryLayoutedPageCount == 1 ) )
					{
						//Prepressに印刷ページがないか、ページ端数なしの場合は追加しない
						necessaryMoreBlankLayoutedPageCount = 0;
					}
				}

				for ( int i = 0; i < necessaryMoreBlankLayoutedPageCount; ++i )
				{
					CDtLayoutedPage newPage = null;

					// @note 用紙種類でLayoutedPageを切換える
					if ( i_prepress.PrintedPaperType == DtPrintedPaperType.Normal )
					{
						if ( this.m_prepressCreatorSettingsManager.CurrentPrepressCreatorSettings.IsMixedPaperSizeDecisionByManuscript == true )
						{
							// ミックス紙原稿兼用
							CDtLayoutedPageProperties adjustLayoutedPageProperties = new CDtLayoutedPageProperties();
							// The reference is re-read after each addition, so blanks copy the
							// latest page and alternate position: a last page at an odd position
							// gives blanks at even, odd, even.
							CDtLayoutedPage layoutedPageOfReference = i_prepress.LayoutedPageList[ i_prepress.LayoutedPageList.Count - 1 ];
							adjustLayoutedPageProperties.Width = layoutedPageOfReference.Width;
							adjustLayoutedPageProperties.Height = layoutedPageOfReference.Height;
							adjustLayoutedPageProperties.DivisionX = layoutedPageOfReference.DivisionX;
							adjustLayoutedPageProperties.DivisionY = layoutedPageOfReference.DivisionY;
							adjustLayoutedPageProperties.LayoutOrder = layoutedPageOfReference.LayoutOrder;
							adjustLayoutedPageProperties.LayoutArea = layoutedPageOfReference.LayoutArea;
							adjustLayoutedPageProperties.ColorMode = layoutedPageOfReference.ColorMode;
							adjustLayoutedPageProperties.IsMakablePdf = true;
							adjustLayoutedPageProperties.IsOddPosition = ( layoutedPageOfReference.IsOddPosition ? false : true );
							adjustLayoutedPageProperties.DocumentColorMode = layoutedPageOfReference.DocumentColorMode;

							//情報番号を入れる。
							m_prepressCreatorSettingsManager.CurrentPrepressCreatorSettings.LayoutedPageNumber++;

							// 必要数分ページを追加させる
							newPage = new CDtLayoutedPage( adjustLayoutedPageProperties );
						}
						else
						{
							// Each blank's side kind comes from the sheet's page count at that
							// moment, so successive blanks get successive sides.
							DtSideKind newPageSideKind = CDtLayoutedPageHelper.GetSideKind( i_prepress.PrintStyle, i_prepress.LayoutedPageList.Count );
							// @note レイアウトページの取得(通常用紙)
							newPage = this.m_prepressCreatorSettingsManager.GetNormalLayoutedPage( i_current, newPageSideKind );
						}
					}
					else if ( i_prepress.PrintedPaperType == DtPrintedPaperType.FrontCover )
					{
						// @note レイアウトページの取得(表紙)
						newPage = this.m_prepressCreatorSettingsManager.GetFrontCoverLayoutedPage();
					}
					else if ( i_prepress.PrintedPaperType == DtPrintedPaperType.BackCover )
					{
						// @note レイアウトページの取得(裏表紙)
						newPage = this.m_prepressCreatorSettingsManager.GetBackCoverLayoutedPage();
					}
					else if ( i_prepress.PrintedPaperType == DtPrintedPaperType.TabPaper )
					{
						// @note レイアウトページの取得(タブ紙)
						newPage = this.m_prepressCreatorSettingsManager.GetTabLayoutedPage();
					}
					else if ( i_prepress.PrintedPaperType == DtPrintedPaperType.InsertedSheet )
					{
						// @note レイアウトページの取得(挿入紙)
						newPage = this.m_prepressCreatorSettingsManager.GetInsertedLayoutedPage();
					}

					// @note いずれか適用できれば印刷データに追加する。
					if ( null != newPage )
					{
						// @note チャプターのページであるチャプター情報はダミーページでも付与
						if ( i_prepress.LayoutedPageList.Count > 0 )
						{
							// Blanks inherit the chapter index of the sheet's last page, so
							// chapter-range marking treats them as part of that chapter.
							CDtLayoutedPage lastPage = i_prepress.LayoutedPageList[ i_prepress.LayoutedPageList.Count - 1 ];
							newPage.ChapterIndex = lastPage.ChapterIndex;
						}
						i_prepress.AddPage( newPage );

						// Only pages actually created are counted; a paper type with no template
						// adds nothing.
						result++;
					}
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".addNecessaryBlankLayoutedPage", "Return = {0}", result );
			}

			return result;
		}

		/// <summary>
		/// Prepressの先頭（表紙）を作成する。
		/// </summary>
		[SecurityPermission( SecurityAction.Demand, Unrestricted = true )]
		private void addFrontCover()
		{
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".addFrontCover" );

				//表紙用の印刷データを作成。
				CDtPrepress frontCoverPrepress = this.m_prepressCreatorSettingsManager.CreatePrepress( DtPrintedPaperType.FrontCover );
				// Appended at the end of the list: at the start of a run this is index 0, and for
				// a booklet back cover it follows every other sheet.
				this.m_prepressList.Add( frontCoverPrepress );

				//印刷ページがないケースも想定して、強制挿入を行う
				this.addNecessaryBlankLayoutedPage( frontCoverPrepress, true, true );

				// 表紙用のページ処理
				CDtPrepressCreatorSettings documentPrepressCreatorSettings = this.m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings;

				bool isMixed = false;
				// Paper handling differs only when the document paper is mixed and the cover is
				// fed from an inserter.
				if ( CDtMixedPaperInformation.IsMixedPaper( documentPrepressCreatorSettings.PaperSize.Value ) )
				{
					// 表紙を指定された箇所で印刷する
					if ( CDtDevice.IsInserter( documentPrepressCreatorSettings.FrontCoverSource.Value ) )
					{
						isMixed = true;
					}
				}

				//ミックス紙の場合、先頭ページの用紙から表紙の用紙が大きい側か小さい側かを判別する
				DtComponentMixedPaper documentComponentMixedPaper = default( DtComponentMixedPaper );

				if ( isMixed )
				{
					CDtTreePosition specResearchLayoutedPageSizePosition = null;
					int chapterCount = this.m_binderFileData.EditDocument.GetChapterCount();
					// The first chapter that has pages decides which component of the mixed paper
					// the cover uses.
					for ( int chapretIndex = 0 ; chapretIndex < chapterCount ; ++chapretIndex )
					{
						int pageCount = this.m_binderFileData.EditDocument.GetPageCountInChapter( chapretIndex );
						if ( pageCount > 0 )
						{
							specResearchLayoutedPageSizePosition = new CDtTreePosition( chapretIndex, 0 );
							break;
						}
					}
					if( null != specResearchLayoutedPageSizePosition )
					{
						CDtChapter chapter = this.m_binderFileData.EditDocument.GetChapter( specResearchLayoutedPageSizePosition.ChapterIndex ) as CDtChapter;
						int pageSizeID = documentPrepressCreatorSettings.PaperSize.Value;
						object attributeValue = this.m_binderFileData.EditDocument.GetChapterValue( specResearchLayoutedPageSizePosition.ChapterIndex, DtAttribute.PaperSize );
						// A chapter-level paper size overrides the document one when set.
						if ( attributeValue != null )
						{
							pageSizeID = (int)attributeValue;
						}

						// A fixed chapter paper is compared with the mixed paper's small
						// component: equal means small, anything else large. A mixed chapter paper
						// is decided from the first page's size instead.
						if ( !(CDtMixedPaperInformation.IsMixedPaper( pageSizeID ) ) )
						{
							//チャプターの用紙がミックス紙の小さい側と一致すれば小さい側、それ以外は大きい側とする
							int modeSize = CDtMixedPaperInformation.GetFixedPaperSizeID( documentPrepressCreatorSettings.PaperSize.Value, DtComponentMixedPaper.SmallPaper );
							if( pageSizeID == modeSize )
							{
								documentComponentMixedPaper = DtComponentMixedPaper.SmallPaper;
							}
							else
							{
								documentComponentMixedPaper = DtComponentMixedPaper.LargePaper;
							}
						}
						else
						{
							CDtPage page = chapter.Pages[ specResearchLayoutedPageSizePosition.PageIndex ];
							documentComponentMixedPaper = CDtMixedPaperInformation.GetComponentMixedPaper( documentPrepressCreatorSettings.PaperSize.Value, page.Size );
						}
					}
				}

				// @note 表紙毎に印刷データの設定を初期化する
				if ( isMixed && documentComponentMixedPaper == DtComponentMixedPaper.LargePaper )
				{
					// ミックス紙大側
					frontCoverPrepress.PaperSize = this.m_prepressCreatorSettingsManager.GetFixedPaperSizeId( documentPrepressCreatorSettings.PaperSize.Value, DtComponentMixedPaper.LargePaper );
					// Only the large component changes the sheet: it takes the large paper's size
					// id, keeps the orientation when the mixed paper keeps it or flips it
					// otherwise, and swaps width and height for landscape.
					if ( CDtMixedPaperInformation.IsSamePaperOrient( documentPrepressCreatorSettings.PaperSize.Value ) )
					{
						frontCoverPrepress.PaperOrient = documentPrepressCreatorSettings.PaperOrient.Value;
					}
					else
					{
						frontCoverPrepress.PaperOrient = ( documentPrepressCreatorSettings.PaperOrient == DtPaperOrient.Portrait ) ? DtPaperOrient.Landscape : DtPaperOrient.Portrait;
					}
					if ( frontCoverPrepress.PaperOrient == DtPaperOrient.Portrait )
					{
						frontCoverPrepress.PaperWidth = documentPrepressCreatorSettings.LargePaperWidth.Value;
						frontCoverPrepress.PaperHeight = documentPrepressCreatorSettings.LargePaperHeight.Value;
					}
					else
					{
						frontCoverPrepress.PaperWidth = documentPrepressCreatorSettings.LargePaperHeight.Value;
						frontCoverPrepress.PaperHeight = documentPrepressCreatorSettings.LargePaperWidth.Value;
					}
					frontCoverPrepress.PrintableArea = documentPrepressCreatorSettings.LargePrintableArea.Value;

					// Pages already added as blanks are resized to the new paper.
					foreach ( CDtLayoutedPage normalPage in frontCoverPrepress.LayoutedPageList )
					{
						normalPage.Width = frontCoverPrepress.PaperWidth;
						normalPage.Height = frontCoverPrepress.PaperHeight;
					}
				}

				// A manuscript cover takes the document's layout grid, so it can later hold
				// manuscript pages.
				if ( documentPrepressCreatorSettings.FrontCoverPrintMode.Value == DtCoverPrintMode.Manuscript )
				{
					foreach ( CDtLayoutedPage manscriptCover in frontCoverPrepress.LayoutedPageList )
					{
						manscriptCover.DivisionX = documentPrepressCreatorSettings.LayoutCols.Value;
						manscriptCover.DivisionY = documentPrepressCreatorSettings.LayoutRows.Value;
					}
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".addFrontCover" );
			}
		}

		/// <summary>
		/// Prepressの最後（裏表紙）を作成する。
		/// </summary>
		/// <param name="i_chapterIndex">挿入先のチャプターインデックス。</param>
		[SecurityPermission( SecurityAction.Demand, Unrestricted = true )]
		private void addBackCover( int i_chapterIndex )
		{
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".addBackCover" );

				//裏表紙用の印刷データを作成。
				CDtPrepress backCoverPrepress = this.m_prepressCreatorSettingsManager.CreatePrepress( DtPrintedPaperType.BackCover );
				this.m_prepressList.Add( backCoverPrepress );

				// Forced padding guarantees at least one sheet of pages even though no manuscript
				// page goes here.
				this.addNecessaryBlankLayoutedPage( backCoverPrepress, true, true );

				// 裏表紙用のページ処理
				CDtPrepressCreatorSettings documentPrepressCreatorSettings = this.m_prepressCreatorSettingsManager.DocumentPrepressCreatorSettings;

				bool isMixed = false;
				// As for the front cover, paper handling differs only for mixed paper fed from an
				// inserter.
				if ( CDtMixedPaperInformation.IsMixedPaper( documentPrepressCreatorSettings.PaperSize.Value ) )
				{
					// 裏表紙を指定された箇所で印刷する
					if ( CDtDevice.IsInserter( documentPrepressCreatorSettings.BackCoverSource.Value ) )
					{
						isMixed = true;
					}
				}

				//ミックス紙の場合、最後の通常用紙から裏表紙の用紙が大きい側か小さい側かを判別する
				DtComponentMixedPaper documentComponentMixedPaper = default( DtComponentMixedPaper );
				if ( isMixed )
				{
					CDtPrepress lastSourcePrepress = null;
					// Scans from the end for the last non-inserter sheet with pages; because
					// isMixed requires an inserter source, the back-cover sheet just appended is
					// skipped.
					for ( int removeTargetPrepressIndex = this.m_prepressList.Count - 1 ; removeTargetPrepressIndex >= 0 ; --removeTargetPrepressIndex )
					{
						bool isInserterSupplied = Device.CDtDevice.IsInserter( this.m_prepressList[ removeTargetPrepressIndex ].PaperSource );
						if ( false == isInserterSupplied )
						{
							CDtPrepress prepress = this.m_prepressList[ removeTargetPrepressIndex ];
							if ( prepress.LayoutedPageList.Count > 0 )
							{
								lastSourcePrepress = this.m_prepressList[ removeTargetPrepressIndex ];
								break;
							}
						}
					}

					if( null != lastSourcePrepress )
					{
						// The paper component is decided from that sheet's paper width and height
						// rather than from a chapter setting.
						Size chapterPaperSize = new Size( lastSourcePrepress.PaperWidth, lastSourcePrepress.PaperHeight );
						documentComponentMixedPaper = CDtMixedPaperInformation.GetComponentMixedPaper( documentPrepressCreatorSettings.PaperSize.Value, chapterPaperSize );
					}
				}

				// @note 裏表紙毎に印刷データの設定を初期化する
				if ( isMixed && documentComponentMixedPaper == DtComponentMixedPaper.LargePaper )
				{
					// ミックス紙大側
					backCoverPrepress.PaperSize = this.m_prepressCreatorSettingsManager.GetFixedPaperSizeId( documentPrepressCreatorSettings.PaperSize.Value, DtComponentMixedPaper.LargePaper );
					if ( CDtMixedPaperInformation.IsSamePaperOrient( documentPrepressCreatorSettings.PaperSize.Value ) )
					{
						backCoverPrepress.PaperOrient = documentPrepressCreatorSettings.PaperOrient.Value;
					}
					else
					{
						backCoverPrepress.PaperOrient = ( documentPrepressCreatorSettings.PaperOrient == DtPaperOrient.Portrait ) ? DtPaperOrient.Landscape : DtPaperOrient.Portrait;
					}
					if ( backCoverPrepress.PaperOrient == DtPaperOrient.Portrait )
					{
						backCoverPrepress.PaperWidth = documentPrepressCreatorSettings.LargePaperWidth.Value;
						backCoverPrepress.PaperHeight = documentPrepressCreatorSettings.LargePaperHeight.Value;
					}
					else
					{
						backCoverPrepress.PaperWidth = documentPrepressCreatorSettings.LargePaperHeight.Value;
						backCoverPrepress.PaperHeight = documentPrepressCreatorSettings.LargePaperWidth.Value;
					}
					backCoverPrepress.PrintableArea = documentPrepressCreatorSettings.LargePrintableArea.Value;

					foreach ( CDtLayoutedPage normalPage in backCoverPrepress.LayoutedPageList )
					{
						normalPage.Width = backCoverPrepress.PaperWidth;
						normalPage.Height = backCoverPrepress.PaperHeight;
					}
				}

				if ( documentPrepressCreatorSettings.BackCoverPrintMode.Value == DtCoverPrintMode.Manuscript )
				{
					foreach ( CDtLayoutedPage manscriptCover in backCoverPrepress.LayoutedPageList )
					{
						manscriptCover.DivisionX = documentPrepressCreatorSettings.LayoutCols.Value;
						manscriptCover.DivisionY = documentPrepressCreatorSettings.LayoutRows.Value;
						// Only manuscript mode stores ChapterIndex, so the -1 passed from the
						// non-manuscript path is never written to the pages.
						manscriptCover.ChapterIndex = i_chapterIndex;
					}
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".addBackCover" );
			}
		}

		/// <summary>
		/// Prepressにタブ紙を追加する。
		/// </summary>
		/// <param name="i_chapterIndex">挿入先のチャプターインデックス。</param>
		/// <param name="i_tabIndex">タブの番号。</param>
		/// <param name="i_chapterName">チャプター名。</param>
		[SecurityPermission( SecurityAction.Demand, Unrestricted = true )]
		private void addTabPaper( int i_chapterIndex, int i_tabIndex, string i_chapterName )
		{
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".addTabPaper", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterIndex, i_tabIndex, i_chapterName );

				// A null chapter name throws ArgumentNullException before any sheet is added.
				if ( null == i_chapterName )
				{
					ArgumentNullException ex1 = new ArgumentNullException( "i_chapterName", "nullを指定できない" );
					LOGGER.LogError( "{0}", ex1.Message );
					throw ex1;
				}

				//タブ印刷データを作成。
				CDtPrepressCreatorSettings currentPrepressSetting = m_prepressCreatorSettingsManager.CurrentPrepressCreatorSettings;

				CDtTabPrintSettings tabPrintSetting = currentPrepressSetting.TabPrintSettings;
				DtTabPaperFormat tabPaperFormat = currentPrepressSetting.TabPaperFormat.Value;
				DtTabPaperOrder tabPaperOrder = currentPrepressSetting.TabPaperOrder.Value;
				// Custom tab data is cloned, so the label creator works on its own copy and not on
				// the settings object.
				CDtTabCustomData tabCustomData = ( null == currentPrepressSetting.TabCustomData ) ? null : currentPrepressSetting.TabCustomData.Clone();

				CDtPrepress tabPrepress = this.m_prepressCreatorSettingsManager.CreatePrepress( DtPrintedPaperType.TabPaper );
				// The tab sheet is appended at the current end of the list, in front of the
				// chapter's pages laid out next.
				this.m_prepressList.Add( tabPrepress );

				// A printed tab gets one page with label decorations and is then padded; an
				// unprinted tab gets only forced blanks.
				if ( tabPrintSetting.IsPrint )
				{
					CDtLayoutedPage tabLayoutedPage = m_prepressCreatorSettingsManager.GetTabLayoutedPage();
					tabLayoutedPage.ChapterIndex = i_chapterIndex;

					tabPrepress.AddPage( tabLayoutedPage );
					CDtDecorationTabLabelCreatorProperties tabProprties = new CDtDecorationTabLabelCreatorProperties( );
					tabProprties.TabLabelArea = tabLayoutedPage.DecorationArea;
					tabProprties.ChapterName = i_chapterName;
					tabProprties.ChapterNumber = i_tabIndex;
					tabProprties.PageSize = tabPrepress.PaperSize;
					tabProprties.PageWidth = tabLayoutedPage.Width;
					tabProprties.PageHeight = tabLayoutedPage.Height;
					tabProprties.TabPrintSettings = tabPrintSetting;
					tabProprties.TabPaperFormat = tabPaperFormat;
					tabProprties.TabPaperOrder = tabPaperOrder;
					tabProprties.TabCustomData = tabCustomData;
					tabProprties.PrintableArea = currentPrepressSetting.OriginalPrintableArea.Value;

					// A null decoration list leaves the tab page without labels and is not an
					// error.
					IList<CDtDecoration> decorationList = CDtDecorationTabLabelCreator.Create( tabProprties );
					if ( decorationList != null )
					{
						foreach ( CDtDecoration decoration in decorationList )
						{
							tabLayoutedPage.AddDecoration( decoration );
						}
					}

					// Padding after the label page completes the physical sheet, for example
					// adding one blank for a two-page style.
					addNecessaryBlankLayoutedPage( tabPrepress, true, false );
				}
				else
				{
					//タブを印刷しない場合は白紙のタブを強制追加する。
					this.addNecessaryBlankLayoutedPage( tabPrepress, true, true );

					// The blank tab pages are tagged with the chapter so chapter-range marking
					// includes them.
					foreach ( CDtLayoutedPage layoutedPage in tabPrepress.LayoutedPageList )
					{
						layoutedPage.ChapterIndex = i_chapterIndex;
					}
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".addTabPaper" );
			}
		}

		/// <summary>
		/// Prepressに装飾挿入紙を追加する。
		/// </summary>
		/// <param name="i_chapterIndex">挿入先のチャプターインデックス。</param>
		/// <param name="i_prepressIndex">挿入先の印刷データのインデックス。</param>
		[SecurityPermission( SecurityAction.Demand, Unrestricted = true )]
		private void addInsertedSheet( int i_chapterIndex, int i_prepressIndex )
		{
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".addInsertedSheet", "Argument1 = {0}", i_prepressIndex );

				//装飾挿入紙用の印刷データを作成。
				CDtPrepress insertedSheetPrepress = this.m_prepressCreatorSettingsManager.CreatePrepress( DtPrintedPaperType.InsertedSheet );
				// Inserted at the given index rather than appended, so every later sheet shifts by
				// one.
				this.m_prepressList.Insert( i_prepressIndex, insertedSheetPrepress );

				//印刷ページがないケースも想定して、強制挿入を行う
				this.addNecessaryBlankLayoutedPage( insertedSheetPrepress, true, true );

				CDtPrepressCreatorSettings insertedSheetSetting = this.m_prepressCreatorSettingsManager.CurrentPrepressCreatorSettings;

				// Manuscript mode also gives the pages the layout grid; both branches tag the
				// chapter index.
				if ( insertedSheetSetting.InsertedSheetPrintMode.Value == DtInsertSheetPrintMode.Manuscript )
				{
					foreach ( CDtLayoutedPage layoutedPage in insertedSheetPrepress.LayoutedPageList )
					{
						layoutedPage.DivisionX = insertedSheetSetting.LayoutCols.Value;
						layoutedPage.DivisionY = insertedSheetSetting.LayoutRows.Value;
						layoutedPage.ChapterIndex = i_chapterIndex;
					}
				}
				else
				{
					foreach ( CDtLayoutedPage layoutedPage in insertedSheetPrepress.LayoutedPageList )
					{
						layoutedPage.ChapterIndex = i_chapterIndex;
					}
				}

				// Staple state is adjusted at the same index where the sheet was inserted.
				this.adjustInsertedSheetStapleState( i_prepressIndex );
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".addInsertedSheet" );
			}
		}

		#region

		/// <summary>
		/// 捜査結果は、（原稿兼用になれるn番紙の１ページ目, 中での１段目）の特定である。
		/// </summary>
		/// <return>特殊表紙作成の印刷データ位置を返す</return>
		private CDtPrepressPosition searchPositionForFrontCoverWithManuscript()
		{
			// Returns (-1, -1) when no sheet can supply a front cover, otherwise the first Normal
			// sheet and its page 0.
			CDtPrepressPosition resultPosition = null;
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".searchPositionForFrontCoverWithManuscript" );

				resultPosition = new CDtPrepressPosition( -1, -1 );

				//最初の通常用紙を探す
				int prepressIndex = -1;
				bool isFinalPrepress = false;
				for ( int iPrepress = 0; iPrepress < this.m_prepressList.Count; ++iPrepress )
				{
					if ( this.m_prepressList[ iPrepress ].PrintedPaperType == DtPrintedPaperType.Normal )
					{
						prepressIndex = iPrepress;
						isFinalPrepress = ( iPrepress == ( this.m_prepressList.Count - 1 ) );
						break;
					}
				}

				// @note 表紙兼用用紙の存在を確認
				bool canCreateSpecialCoverWithPrepressOfManuscript = false;
				if ( ( prepressIndex >= 0 ) )
				{
					if ( isFinalPrepress )
					{
						// When that sheet is the last in the list, it must already hold a cover's
						// worth of pages: 2 for booklet or both-sides, 1 for one-sided. An earlier
						// sheet is accepted as is.
						int recquiredCurrentSideKindPrepress = getNecessaryLayoutedPageCount( this.m_prepressList[ prepressIndex ].PrintStyle, DtPrintedPaperType.FrontCover );
						if ( this.m_prepressList[ prepressIndex ].LayoutedPageList.Count >= recquiredCurrentSideKindPrepress )
						{
							canCreateSpecialCoverWithPrepressOfManuscript = true;
						}
					}
					else
					{
						canCreateSpecialCoverWithPrepressOfManuscript = true;
					}
				}

				// @note 表紙兼用 Prepress が確認できたので、位置を設定
				if ( canCreateSpecialCoverWithPrepressOfManuscript )
				{
					resultPosition.PrepressIndex = prepressIndex;
					resultPosition.LayoutedPageIndex = 0;
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".searchPositionForFrontCoverWithManuscript", "Return = {0}" , resultPosition );
			}

			return resultPosition;
		}

		/// <summary>
		/// 捜査結果は、（原稿兼用になれるn番紙の１ページ目, 中での１段目）の特定である。
		/// </summary>
		/// <param name="i_prepressIndex">印刷データを作成済みのprepressIndexの位置。</param>
		/// <return>挿入紙作成の印刷データ位置を返す</return>
		private CDtPrepressPosition searchPositionForInsertedSheetWithManuscript( int i_prepressIndex )
		{
			// Returns the first Normal sheet at or after i_prepressIndex with page 0, or (-1, -1)
			// when none exists.
			CDtPrepressPosition resultPosition = null;
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".searchPositionForInsertedSheetWithManuscript", "Argument1 = {0}", i_prepressIndex );

				resultPosition = new CDtPrepressPosition( -1, -1 );

				// 挿入紙兼用用紙の存在を確認
				int prepressIndex = -1;
				for ( int iPrepress = i_prepressIndex ; iPrepress < this.m_prepressList.Count ; ++iPrepress )
				{
					if ( this.m_prepressList[ iPrepress ].PrintedPaperType == DtPrintedPaperType.Normal )
					{
						prepressIndex = iPrepress;
						break;
					}
				}

				// 印刷データが存在する。挿入紙原稿兼用出力可能。
				bool canEstablishPrepress = false;
				if ( prepressIndex >= 0 )
				{
					canEstablishPrepress = true;
				}

				// @note 挿入紙兼用 Prepress が確認できたので、位置を設定
				if ( canEstablishPrepress )
				{
					resultPosition.PrepressIndex = prepressIndex;
					resultPosition.LayoutedPageIndex = 0;
				}

			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".searchPositionForInsertedSheetWithManuscript", "Return = {0}", resultPosition );
			}

			return resultPosition;
		}

		/// <summary>
		/// 捜査結果は、（原稿兼用になれるn番紙の最終段, 中での最終−（n番紙で必要なページ数-1）段目）の特定である。
		/// </summary>
		/// <return>特殊裏表紙作成の印刷データ位置を返す</return>
		private CDtPrepressPosition searchPositionForBackCoverWithManuscript()
		{
			// Only the last sheet is considered, and only when it is Normal; otherwise the result
			// stays (-1, -1).
			CDtPrepressPosition resultPosition = null;
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".searchPositionForBackCoverWithManuscript" );

				resultPosition = new CDtPrepressPosition( -1, -1 );

				CDtPrepress parentPrepress = null;
				int parentPrepressIndex = -1;
				// An empty list makes this index -1, and the list access throws
				// ArgumentOutOfRangeException, which is logged and rethrown.
				CDtPrepress lastSourcePrepress = this.m_prepressList[ this.m_prepressList.Count - 1 ];
				if ( lastSourcePrepress.PrintedPaperType == DtPrintedPaperType.Normal )
				{
					parentPrepressIndex = this.m_prepressList.Count - 1;
					parentPrepress = lastSourcePrepress;
				}

				int candidateLayoutedPageCount = 0;
				if ( parentPrepressIndex >= 0 )
				{
					if( parentPrepress.PrintStyle == DtPrintStyle.Booklet )
					{
						// Booklet uses the FrontCover count of 2 because the table gives 0 for a
						// booklet back cover; both-sides uses 2 and one-sided 1.
						candidateLayoutedPageCount = getNecessaryLayoutedPageCount( parentPrepress.PrintStyle, DtPrintedPaperType.FrontCover );
					}
					else
					{
						candidateLayoutedPageCount = getNecessaryLayoutedPageCount( parentPrepress.PrintStyle, DtPrintedPaperType.BackCover );
					}
				}

				// 最終段の印刷データから裏表紙に使うページの開始位置を求める
				int sourceLayoutedPageIndex = -1;
				if ( parentPrepressIndex >= 0 )
				{
					// The start counts back from the end: 9 pages with 2 needed gives index 7;
					// fewer pages than needed gives a negative index and an invalid result.
					sourceLayoutedPageIndex = parentPrepress.LayoutedPageList.Count - candidateLayoutedPageCount;
				}

				// @note 裏表紙兼用 Prepress が確認できたので、位置を設定
				if ( ( 0 <= parentPrepressIndex  ) && ( 0 <= sourceLayoutedPageIndex ) )
				{
					resultPosition.PrepressIndex = parentPrepressIndex;
					resultPosition.LayoutedPageIndex = sourceLayoutedPageIndex;
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".searchPositionForBackCoverWithManuscript", "Return = {0}", resultPosition );
			}

			return resultPosition;
		}
		#endregion

		/// <summary>
		/// 兼用化で表紙の印刷データを作成する。
		/// </summary>
		/// <param name="i_paperType">処理後印刷データの用紙種類（表紙、裏表紙）。</param>
		/// <param name="i_sourcePosition">印刷データを作成する元の印刷データの位置。</param>
		private void createCoverWithManuscript( DtPrintedPaperType i_paperType, CDtPrepressPosition i_sourcePosition )
		{
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".createCoverWithManuscript", "Argument1 = {0} : Argument2 = {1}", i_paperType, i_sourcePosition );

				// Rejects a paper type other than front or back cover, a sheet index outside the
				// list, a source that is not Normal, or a page index outside that sheet.
				if ( i_paperType != DtPrintedPaperType.FrontCover && i_paperType != DtPrintedPaperType.BackCover )
				{
					ArgumentException ex = new ArgumentException( "指定されたTypeが表紙でも裏表紙でもない", "i_paperType" );
					LOGGER.LogError( "{0}", ex.Message );
					throw ex;
				}
				if ( ( i_sourcePosition.PrepressIndex < 0 ) || ( i_sourcePosition.PrepressIndex >= this.m_prepressList.Count ) )
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException( "i_sourcePosition" );
					LOGGER.LogError( "{0}", ex.Message );
					throw ex;
				}
				if ( this.m_prepressList[ i_sourcePosition.PrepressIndex ].PrintedPaperType != DtPrintedPaperType.Normal )
				{
					ArgumentException ex = new ArgumentException( "指定されたPrepressが通常用紙ではない", "i_sourcePosition" );
					LOGGER.LogError( "{0}", ex.Message );
					throw ex;
				}
				if ( ( i_sourcePosition.LayoutedPageIndex < 0 ) || ( i_sourcePosition.LayoutedPageIndex >= this.m_prepressList[ i_sourcePosition.PrepressIndex ].LayoutedPageList.Count ) )
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException( "i_sourcePosition" );
					LOGGER.LogError( "{0}", ex.Message );
					throw ex;
				}

				CDtPrepress sourcePrepress = this.m_prepressList[ i_sourcePosition.PrepressIndex ];
				// The new sheet copies the source's properties without pages; a booklet cover is
				// always FrontCover type, whichever type was requested.
				CDtPrepress createPrepress = sourcePrepress.CloneWithoutPages();
				if ( createPrepress.PrintStyle == DtPrintStyle.Booklet )
				{
					createPrepress.PrintedPaperType = DtPrintedPaperType.FrontCover;
				}
				else
				{
					createPrepress.PrintedPaperType = i_paperType;
				}
				// The paper source is replaced by the one configured for the cover type, so the
				// cover is fed from its own tray.
				CDtPrepressProperties newProperties = this.m_prepressCreatorSettingsManager.GetPrepressProperties( createPrepress.PrintedPaperType );
				createPrepress.PaperSource = newProperties.PaperSource;
				// 印刷データ用の必要なLayoutedPage数を求める
				int recquiredCurrentSideKindPrepress = getNecessaryLayoutedPageCount( createPrepress.PrintStyle, createPrepress.PrintedPaperType );
				// Moves the required number of pages, starting at the given page, from the source
				// into the empty new sheet.
				createPrepress.MoveLayoutedPage( 0, sourcePrepress, i_sourcePosition.LayoutedPageIndex, recquiredCurrentSideKindPrepress );

				if ( i_paperType == DtPrintedPaperType.FrontCover )
				{
					// A front cover goes to index 0 and a back cover to the end of the list.
					this.m_prepressList.Insert( 0, createPrepress );
				}
				else
				{
					this.m_prepressList.Insert( this.m_prepressList.Count, createPrepress );
				}

				// 元の印刷データのページがなくなった場合は削除する
				if ( 0 == sourcePrepress.LayoutedPageList.Count )
				{
					if ( i_paperType == DtPrintedPaperType.FrontCover )
					{
						// Inserting at 0 shifts the source by one, hence the +1; a back cover
						// appended at the end leaves the source index unchanged.
						this.m_prepressList.RemoveAt( i_sourcePosition.PrepressIndex + 1 );
					}
					else
					{
						this.m_prepressList.RemoveAt( i_sourcePosition.PrepressIndex );
					}
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".createCoverWithManuscript" );
			}
		}

		/// <summary>
		/// 兼用化で挿入紙を作成する。
		/// </summary>
		/// <param name="i_insertIndex">挿入箇所。</param>
		/// <param name="i_sourcePrepressIndex">印刷データを作成する元の印刷データのインデックス位置。</param>
		private void createInsertedSheetWithManuscript( int i_insertIndex, int i_sourcePrepressIndex )
		{
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".createInsertedSheetWithManuscript", "Argument1 = {0} : Argument2 = {1}", i_insertIndex, i_sourcePrepressIndex );

				// The insert index must name an existing sheet no later than the source, and the
				// source must be Normal; otherwise an argument exception is thrown.
				if ( ( i_insertIndex < 0 ) || ( i_insertIndex >= this.m_prepressList.Count ) )
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException( "i_insertIndex" );
					LOGGER.LogError( "{0}", ex.Message );
					throw ex;
				}
				if ( ( i_sourcePrepressIndex < 0 ) || ( i_sourcePrepressIndex >= this.m_prepressList.Count ) )
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException( "i_sourcePrepressIndex" );
					LOGGER.LogError( "{0}", ex.Message );
					throw ex;
				}
				if ( i_insertIndex > i_sourcePrepressIndex )
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException( "i_insertIndex" );
					LOGGER.LogError( "{0}", ex.Message );
					throw ex;
				}
				if ( this.m_prepressList[ i_sourcePrepressIndex ].PrintedPaperType != DtPrintedPaperType.Normal )
				{
					ArgumentException ex = new ArgumentException( "指定されたPrepressが通常用紙ではない", "i_sourcePrepressIndex" );
					LOGGER.LogError( "{0}", ex.Message );
					throw ex;
				}

				CDtPrepress sourcePrepress = this.m_prepressList[ i_sourcePrepressIndex ];
				// The source is padded first so it holds whole physical sheets before pages are
				// taken from it.
				addNecessaryBlankLayoutedPage( sourcePrepress, true, false );
				CDtPrepress createPrepress = sourcePrepress.CloneWithoutPages();
				createPrepress.PrintedPaperType = DtPrintedPaperType.InsertedSheet;
				CDtPrepressProperties newProperties = this.m_prepressCreatorSettingsManager.GetPrepressProperties( createPrepress.PrintedPaperType );
				createPrepress.PaperSource = newProperties.PaperSource;
				int recquiredCurrentSideKindPrepress = getNecessaryLayoutedPageCount( createPrepress.PrintStyle, createPrepress.PrintedPaperType );
				// The inserted sheet takes the source's first pages, the start of the chapter's
				// manuscript.
				createPrepress.MoveLayoutedPage( 0, sourcePrepress, 0, recquiredCurrentSideKindPrepress );

				// @note 挿入紙作成時の挿入位置を更新する
				m_prepressList.Insert( i_insertIndex, createPrepress);

				// Staple state is set while the new sheet sits at the insert index and the source
				// follows it.
				adjustInsertedSheetStapleState( i_insertIndex );

				if ( 0 == sourcePrepress.LayoutedPageList.Count )
				{
					// The insertion sits before the source, shifting it by one, so an emptied
					// source is removed at index + 1.
					this.m_prepressList.RemoveAt( i_sourcePrepressIndex + 1 );
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".createInsertedSheetWithManuscript" );
			}
		}

		/// <summary>
		/// 挿入紙の設定の位置に応じてステイプル設定の調整を行う
		/// </summary>
		/// <param name="i_insertIndex">挿入紙を追加した位置。</param>
		private void adjustInsertedSheetStapleState( int i_insertIndex )
		{
			// With CollectSamePage stapling, the inserted sheet starts a stapled subset and the entry right
			// after it continues that subset. This applies only when no tabs are used or inserted
			// sheets come before tabs.
			CDtPrepressCreatorSettings setting = this.m_prepressCreatorSettingsManager.CurrentPrepressCreatorSettings;
			// 装飾紙を挿入して個別ステイプルの場合
			if ( setting.InsertedSheet == true && setting.Staple == DtStaple.CollectSamePage )
			{
				// タブ紙を挿入しない場合と重ねる指定で
				if ( setting.TabPaper == false || setting.DecoretionPaperOrder == DtPaperOrderSelection.InsertedSheetToTabPaper )
				{
					// 挿入紙に個別ステイプルを設定し、次の段を挿入紙と続けて綴じる
					CDtPrepress insertPrepress = this.m_prepressList[ i_insertIndex ];
					insertPrepress.SubsetStapleState = DtSubsetStapleState.Staple;
					CDtPrepress nextPrepress = null;
					// When the inserted sheet is the last one, no following sheet is marked.
					if ( ( i_insertIndex + 1 ) < m_prepressList.Count )
					{
						nextPrepress = this.m_prepressList[ i_insertIndex + 1 ];
					}
					if ( nextPrepress != null )
					{
						//挿入紙の次の印刷データを挿入紙と同じにしている
						nextPrepress.SubsetStapleState = DtSubsetStapleState.Continue;
					}
				}
			}
		}

		/// <summary>
		/// 通常指定されたChapter/Pageではないページ個別に指定された印刷設定を反映させたCDtDecorationStampCreatorを作成する
		/// </summary>
		/// <param name="i_decorationScale">装飾文字列生成時の引き伸ばしるために使用</param>
		/// <returns>印刷設定を反映させたCDtDecorationStampCreator</returns>
		private CDtDecorationStampCreator createDecorationStampCreator( double i_decorationScale )
		{
			// Only Valid stamps are used. Returns null when there is no stamp manager or stamp
			// list; createPrepress then passes null on and adds no stamps.
			CDtDecorationStampCreator result = null;
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".createDecorationStampCreator", "Argument1 = {0}", i_decorationScale );

				CDtStampManager currentStampManager = this.m_binderFileData.StampManager;
				if ( ( null != currentStampManager ) && ( null != currentStampManager.StampList ) )
				{
					List<CDtStampData> targetStampDataList = new List<CDtStampData>();
					foreach ( CDtStampData stampData in currentStampManager.StampList )
					{
						if ( DtStampState.Valid == stampData.State )
						{
							targetStampDataList.Add( stampData );
						}
					}

					result = new CDtDecorationStampCreator();
					// A stamp list with no valid entries still yields a creator, initialized with
					// an empty list.
					result.Initialize( targetStampDataList , i_decorationScale );
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".createDecorationStampCreator", "Return = {0}", result );
			}
			return result;
		}

		/// <summary>
		/// ヘッダー・フッターを印刷データに追加する。
		/// </summary>
		/// <param name="i_headerFooterDecorationManager">ヘッダー・フッターを管理するオブジェクト。</param>
		/// <param name="i_canReverseHeaderFooterHorizontalPosition">左右反転の見え方を反転するか。</param>
		private void addHeaderFooterDecoration( CDtHeaderFooterDecorationManager i_headerFooterDecorationManager, bool i_canReverseHeaderFooterHorizontalPosition )
		{
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".addHeaderFooterDecoration", "Argument1 = {0} : Argument2 = {1}", i_headerFooterDecorationManager, i_canReverseHeaderFooterHorizontalPosition );

				double scale = 1.0d;
				// The booklet extra scale is applied to every header/footer decoration added in
				// this pass.
				scale = this.m_prepressCreatorSettingsManager.GetBookletExtraScale( this.m_binderFileData );

				// 構造の作成がされてなかった場合はここ
				using ( CDtPrepressAnalyzer analyzer = new CDtPrepressAnalyzer( this.m_prepressList, this.m_binderFileData.EditDocument ) )
				{
					// Pages are visited in document order through the analyzer's global index,
					// which also gives each page's sheet and page position.
					int layoutedPageCount = analyzer.GetLayoutedPageCount();
					for ( int index = 0; index < layoutedPageCount; ++index )
					{
						CDtPrepressPosition prepressPosition = analyzer.GetLayoutedPagePosition( index );
						CDtLayoutedPage layoutedPage = analyzer.GetLayoutedPage( prepressPosition );

						if ( ( layoutedPage.IsLayoutablePage )&&( layoutedPage.LayoutList.Count > 0 ) )
						{
							// Layouted-page header/footer goes only on layoutable pages with
							// layouts; horizontal reversal needs the setting and a sheet style
							// other than OneSide.
							CDtLayoutedPageHelper.AddLayoutedPageHeaderFooterDecoration( this.m_prepressList, i_headerFooterDecorationManager, layoutedPage,
								prepressPosition,
								i_canReverseHeaderFooterHorizontalPosition && ( this.m_prepressList[ prepressPosition.PrepressIndex ].PrintStyle != DtPrintStyle.OneSide ),
								scale );
						}

						foreach ( CDtLayout layout in layoutedPage.LayoutList )
						{
							// Manuscript-page header/footer is added for every layout on the page,
							// independent of the check above.
							CDtLayoutedPageHelper.AddManuscriptPageHeaderFooterDecoration( i_headerFooterDecorationManager, layoutedPage, layout, scale );
						}
					}
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".addHeaderFooterDecoration" );
			}
		}

		/// <summary>
		/// 見開き印刷データ内を双方の印刷データの段の色情報のバッティングがなくなる様にそろえていく
		/// </summary>
		private void setColorModeToBookletPairLayoutedPage()
		{
			try
			{
				LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".setColorModeToBookletPairLayoutedPage" );

				using ( CDtPrepressAnalyzer analyzer = new CDtPrepressAnalyzer( this.m_prepressList, this.m_binderFileData.EditDocument ) )
				{
					// The counter advances for every page, including skipped ones, so it stays
					// equal to the analyzer's global page index.
					int index = 0;
					foreach ( CDtPrepress prepress in m_prepressList )
					{
						foreach ( CDtLayoutedPage layoutedPage in prepress.LayoutedPageList )
						{
							// Pages with priority 0 are skipped and not paired.
							if( 0 != layoutedPage.ColorSetteingsPriority )
							{
								CDtLayoutedPage pairLayoutedPage = analyzer.SearchBookletPairLayoutedPage( index );
								// The page whose colour setting has higher priority passes its
								// colour mode to the other page of the booklet pair.
								if ( (int)layoutedPage.ColorSetteingsPriority > (int)pairLayoutedPage.ColorSetteingsPriority )
								{
									DtColorMode? colorMode = new DtColorMode?( layoutedPage.ColorMode );
									pairLayoutedPage.SetLayoutColorMode( colorMode, layoutedPage.ColorSetteingsPriority );
								}
								else if( (int)pairLayoutedPage.ColorSetteingsPriority > (int)layoutedPage.ColorSetteingsPriority )
								{
									DtColorMode? colorMode = new DtColorMode?( pairLayoutedPage.ColorMode );
									layoutedPage.SetLayoutColorMode( colorMode, layoutedPage.ColorSetteingsPriority );
								}
								else
								{
									// With equal priority and different modes, monochrome wins:
									// colour paired with monochrome leaves both monochrome.
									// Between two non-monochrome modes, the current page takes its
									// partner's mode.
									if( layoutedPage.ColorMode != pairLayoutedPage.ColorMode )
									{
										if( layoutedPage.ColorMode == DtColorMode.Monochrome )
										{
											DtColorMode? colorMode = new DtColorMode?( layoutedPage.ColorMode );
											pairLayoutedPage.SetLayoutColorMode( colorMode, layoutedPage.ColorSetteingsPriority );
										}
										else
										{
											DtColorMode? colorMode = new DtColorMode?( pairLayoutedPage.ColorMode );
											layoutedPage.SetLayoutColorMode( colorMode, pairLayoutedPage.ColorSetteingsPriority );
										}
									}
								}
							}

							++index;
						}
					}
				}
			}
			catch ( Exception ex )
			{
				LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".setColorModeToBookletPairLayoutedPage" );
			}
		}

		#endregion

		/// <summary>プリントレンジをマージ、整列して持つクラス。</summary>
		private class CDtPrintRange
		{
			/// <summary>
			/// Log prefix for the nested range parser, separate from the outer class's.
			/// </summary>
			private const string LOG_CLASS_NAME = "CDtPrintRange";

			/// <summary>印刷ページ番号のリスト。</summary>
			private HashSet<int> m_rangeList = null;

			/// <summary>
			/// コンストラクタ。
			/// </summary>
			public CDtPrintRange()
			{
				try
				{
					LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".CDtPrintRange" );

					// With both bounds 0, only the value 0 passes the checks in addRangeList; the
					// callers shown use the bounded constructor.
					this.m_rangeList = new HashSet<int>();
					this.Min = 0;
					this.Max = 0;
				}
				catch ( OutOfMemoryException ex )
				{
					LOGGER.LogErrorException( ex );
					throw;
				}
				finally
				{
					LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".CDtPrintRange" );
				}
			}

			/// <summary>
			/// コンストラクタ。
			/// </summary>
			/// <param name="i_min">取りうる最小値。</param>
			/// <param name="i_max">取りうる最大値。</param>
			public CDtPrintRange( int i_min, int i_max )
			{
				try
				{
					LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".CDtPrintRange", "Argument1 = {0} : Argument2 = {1}", i_min, i_max );

					// Both bounds must be at least 1 and the minimum must not exceed the maximum,
					// otherwise ArgumentOutOfRangeException is thrown.
					if ( i_min < 1 )
					{
						ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException( "i_min", "1以上を指定する必要がある" );
						LOGGER.LogError( "{0}", ex.Message );
						throw ex;
					}
					if ( i_max < 1 )
					{
						ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException( "i_max", "1以上を指定する必要がある" );
						LOGGER.LogError( "{0}", ex.Message );
						throw ex;
					}
					if ( i_min > i_max )
					{
						ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException( "i_max", "i_min <= i_maxとする必要がある" );
						LOGGER.LogError( "{0}", ex.Message );
						throw ex;
					}
					this.m_rangeList = new HashSet<int>();
					this.Min = i_min;
					this.Max = i_max;
				}
				catch ( OutOfMemoryException ex )
				{
					LOGGER.LogErrorException( ex );
					throw;
				}
				finally
				{
					LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".CDtPrintRange" );
				}
			}
			/// <summary>プリントレンジを分解して一つにまとめる。</summary>
			/// <param name="i_range">未加工のプリントレンジ。</param>
			/// <returns>分解された1からiPageMaxまでのページ番号。</returns>
			public HashSet<int> Parse( string i_range )
			{
				try
				{
					LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".Parse", "Argument1 = {0}", i_range );

					// A null or empty range throws ArgumentException, so callers must check
					// emptiness first, as ConvertOutputPageRangeList does.
					if ( string.IsNullOrEmpty( i_range ) )
					{
						ArgumentException ex = new ArgumentException( "null、もしくは空文字を指定できない", "i_range" );
						LOGGER.LogError( "{0}", ex.Message );
						throw ex;
					}
					// Can only fail when Min or Max is set after construction, since the
					// constructors enforce the order.
					if ( this.Min > this.Max )
					{
						InvalidOperationException ex = new InvalidOperationException( "Min <= Minとする必要がある" );
						LOGGER.LogError( "{0}", ex.Message );
						throw ex;
					}

					// コンマで区切って、ハイフンの個数チェックを行う。
					string[] splitRangeList = i_range.Split( ",".ToCharArray() );
					foreach ( string targetText in splitRangeList )
					{
						// Each comma part is a single number or start-end: "3-" means 3 to Max,
						// "-5" means Min to 5, and "1-2-3" throws. An empty part such as in
						// "1,,2", or a lone "-", reaches addRangeList with two empty strings and
						// throws.
						if ( targetText.Contains( "-" ) )
						{
							string[] splitHyphenRangeList = targetText.Split( "-".ToCharArray() );
							if ( splitHyphenRangeList.Length == 2 )
							{
								addRangeList( splitHyphenRangeList[ 0 ], splitHyphenRangeList[ 1 ] );
							}
							else
							{
								CDtPrintRangeException ex = new CDtPrintRangeException( "ハイフンが複数指定されている。", "BPP", 2 );
								LOGGER.LogError( "{0}", ex.Message );
								throw ex;
							}
						}
						else
						{
							addRangeList( targetText, targetText );
						}
					}
				}
				catch ( Exception ex )
				{
					LOGGER.LogErrorException( ex );
					// On any failure the set is cleared, so no partial result remains; it is not
					// cleared on success, so a second Parse on the same instance adds to the
					// first, and a repeated page then throws.
					m_rangeList.Clear();
					throw;
				}
				finally
				{
					LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".Parse", "Return = {0}", m_rangeList );
				}

				// Returns the internal set itself, not a copy.
				return m_rangeList;
			}

			/// <summary>プリントレンジを分解して保持する。</summary>
			/// <param name="i_start">文字列化した数値の開始位置。</param>
			/// <param name="i_end">文字列化した数値の終了位置。</param>
			private void addRangeList( string i_start, string i_end )
			{
				try
				{
					LOGGER.LogLocalFunctionStart( LOG_CLASS_NAME + ".addRangeList", "Argument1 = {0} : Argument2 = {1}", i_start, i_end );

					// Both starting values are overwritten in every branch below; an empty side
					// falls back to the bound.
					int startNumber = this.Min;
					int endNumber = this.Max;

					if ( string.IsNullOrEmpty( i_start ) && string.IsNullOrEmpty( i_end ) )
					{
						CDtPrintRangeException ex = new CDtPrintRangeException( "範囲が指定されていない。", "BPP", 2 );
						LOGGER.LogError( "{0}", ex.Message );
						throw ex;
					}

					// 開始位置を解析
					if ( !string.IsNullOrEmpty( i_start ) )
					{
						int convertedValue = 0;
						// int.TryParse accepts surrounding spaces and a leading sign, so "1, 3"
						// parses as pages 1 and 3; letters or decimals throw
						// CDtPrintRangeCharacterException.
						if ( !int.TryParse( i_start, out convertedValue ) )
						{
							CDtPrintRangeCharacterException ex = new CDtPrintRangeCharacterException( "不正な文字が指定された。", "BPP", 3 );
							LOGGER.LogError( "{0}", ex.Message );
							throw ex;
						}
						// Only the start is checked against Min and only the end against Max; a
						// start above Max fails later, as with Max 10 and "12-", which gives start
						// 12 and end 10.
						if ( convertedValue < this.Min )
						{
							CDtPrintRangeException ex = new CDtPrintRangeException( "最小範囲より値が小さかった。", "BPP", 2 );
							LOGGER.LogError( "{0}", ex.Message );
							throw ex;
						}
						startNumber = convertedValue;
					}
					else
					{
						startNumber = this.Min;
					}

					// 終了位置の解析
					if ( !string.IsNullOrEmpty( i_end ) )
					{
						int convertedValue = 0;
						if ( !int.TryParse( i_end, out convertedValue ) )
						{
							CDtPrintRangeCharacterException ex = new CDtPrintRangeCharacterException( "不正な文字が指定された。", "BPP", 3 );
							LOGGER.LogError( "{0}", ex.Message );
							throw ex;
						}
						if ( convertedValue > this.Max )
						{
							CDtPrintRangeException ex = new CDtPrintRangeException( "最大範囲より値が大きかった。", "BPP", 2 );
							LOGGER.LogError( "{0}", ex.Message );
							throw ex;
						}

						endNumber = convertedValue;
					}
					else
					{
						endNumber = this.Max;
					}

					// A reversed range such as "5-3" throws rather than being swapped.
					if ( startNumber > endNumber )
					{
						CDtPrintRangeException ex = new CDtPrintRangeException( "終了位置より開始位置の値が大きかった。", "BPP", 2 );
						LOGGER.LogError( "{0}", ex.Message );
						throw ex;
					}

					for ( int iPage = startNumber; iPage <= endNumber; ++iPage )
					{
						// Every page is added one by one, and HashSet.Add returns false for a page
						// already present, so overlapping parts like "1-3,3" throw.
						if ( !this.m_rangeList.Add( iPage ) )
						{
							CDtPrintRangeException ex = new CDtPrintRangeException( "値が重複した。", "BPP", 2 );
							LOGGER.LogError( "{0}", ex.Message );
							throw ex;
						}
					}
				}
				finally
				{
					LOGGER.LogLocalFunctionEnd( LOG_CLASS_NAME + ".addRangeList" );
				}
			}

			/// <summary>取りうる最小値。</summary>
			public int Min { get; set;}

			/// <summary>取りうる最大値。</summary>
			public int Max { get; set;}
		}
	}
}
