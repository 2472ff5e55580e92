/*
 * Groups one document structure with chapter and page structures keyed by integer index. The first
 * constructor keeps the given objects by reference, while the copy constructor and Clone deep-copy
 * every structure. ApplyPrintSettings writes the changed values of a conflict result set into the
 * after-settings of the document and of each matching chapter and page. The internal getters
 * return the held structures themselves, and an unknown chapter or page index throws
 * ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict
{
	/// <summary>
	/// コンフリクト複数のデータ
	/// </summary>
	public class CDtStructureSet
	{
		/// <summary>
		/// ドキュメントセット
		/// </summary>
		private CDtStructure m_documentStructure = null;
		/// <summary>
		/// 分冊セット
		/// </summary>
		private IDictionary<int, CDtStructure> m_chapterStructures = null;
		/// <summary>
		/// ページセット
		/// </summary>
		private IDictionary<int, CDtStructure> m_pageStructures = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_documentStructure">ドキュメントの印刷設定</param>
		/// <param name="i_chapterStructures">分冊ノードの印刷設定の集合</param>
		/// <param name="i_pageStructures">ページノードの印刷設定の集合</param>
		public CDtStructureSet( CDtStructure i_documentStructure, IDictionary<int, CDtStructure> i_chapterStructures, IDictionary<int, CDtStructure> i_pageStructures )
		{
			try
			{
				// Only the document structure is required; a null chapter or page dictionary is
				// replaced by an empty one below.
				if( null == i_documentStructure )
				{
					throw new ArgumentNullException( "i_documentStructure" );
				}

				m_documentStructure = i_documentStructure;

				if( null == i_chapterStructures )
				{
					m_chapterStructures = new Dictionary<int, CDtStructure>();
				}
				else
				{
					// The caller's dictionary is kept by reference, so entries the caller adds or
					// removes later are seen here.
					m_chapterStructures = i_chapterStructures;
				}

				if( null == i_pageStructures )
				{
					m_pageStructures = new Dictionary<int, CDtStructure>();
				}
				else
				{
					m_pageStructures = i_pageStructures;
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// コンストラクタ(ドキュメント、分冊、ページのコンフリクトデータセット)
		/// </summary>
		/// <param name="i_stractureSet">コンフリクトドキュメント、コンフリクト分冊、コンフリクトページデータセット</param>
		public CDtStructureSet( CDtStructureSet i_stractureSet )
		{
			try
			{
				if( null == i_stractureSet )
				{
					throw new ArgumentNullException( "i_stractureSet" );
				}

				// An existing set whose document structure is null is rejected with the same
				// parameter name as a null set.
				if( null == i_stractureSet.m_documentStructure )
				{
					throw new ArgumentNullException( "i_stractureSet" );
				}

				m_documentStructure = i_stractureSet.m_documentStructure.Clone();

				if( null == i_stractureSet.m_chapterStructures )
				{
					m_chapterStructures = new Dictionary<int, CDtStructure>();
				}
				else
				{
					// The copy gets a new dictionary and a clone of each value, so no settings
					// object is shared with the source; a null value in the source would throw on
					// Clone.
					m_chapterStructures = new Dictionary<int, CDtStructure>();
					foreach( KeyValuePair<int, CDtStructure> ls_chapterItem in i_stractureSet.m_chapterStructures )
					{
						m_chapterStructures.Add( ls_chapterItem.Key, ls_chapterItem.Value.Clone() );
					}
				}

				if( null == i_stractureSet.m_pageStructures )
				{
					m_pageStructures = new Dictionary<int, CDtStructure>();
				}
				else
				{
					m_pageStructures = new Dictionary<int, CDtStructure>();
					foreach( KeyValuePair<int, CDtStructure> ls_pageItem in i_stractureSet.m_pageStructures )
					{
						m_pageStructures.Add( ls_pageItem.Key, ls_pageItem.Value.Clone() );
					}
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// 分冊構造データの件数を取得する
		/// </summary>
		/// <returns>分冊構造データの件数</returns>
		public int GetChapterCount()
		{
			int li_chapterCount = 0;

			try
			{
				// Returns 0 when the constructor received no chapter dictionary.
				li_chapterCount = m_chapterStructures.Count;
			}
			finally
			{
			}
			return li_chapterCount;
		}

		/// <summary>
		/// ページ構造差分データの件数を取得する
		/// </summary>
		/// <returns>ページ構造差分データの件数</returns>
		public int GetPageCount()
		{
			int li_pageCount = 0;

			try
			{
				li_pageCount = m_pageStructures.Count;
			}
			finally
			{
			}
			return li_pageCount;
		}

		/// <summary>
		/// 分冊構造サブセットの索引キーの列挙可能コレクションを取得する
		/// </summary>
		/// <returns>分冊構造サブセットの索引キーの列挙可能コレクション</returns>
		public ICollection<int> GetChapterIndexList()
		{
			ICollection<int> la_con = new List<int>();

			try
			{
				// The empty list is replaced by the dictionary's own Keys collection, which is
				// returned as is rather than copied.
				la_con = m_chapterStructures.Keys;
			}
			finally
			{
			}
			return la_con;
		}

		/// <summary>
		/// ページ構造差分サブセットの索引キーの列挙可能コレクションを取得する
		/// </summary>
		/// <returns>ページ構造差分サブセットの索引キーの列挙可能コレクション</returns>
		public ICollection<int> GetPageIndexList()
		{
			ICollection<int> la_con = new List<int>();

			try
			{
				// Same as GetChapterIndexList, but for the page dictionary.
				la_con = m_pageStructures.Keys;
			}
			finally
			{
			}
			return la_con;
		}

		/// <summary>
		/// 印刷設定を適用する
		/// </summary>
		/// <param name="i_conflictResultSet">コンフリクト解決結果セット</param>
		public void ApplyPrintSettings( CDtConflictResultSet i_conflictResultSet )
		{
			try
			{
				// A null result set leaves every structure unchanged.
				if( null != i_conflictResultSet )
				{
					// Only items flagged as changed are applied; unlike the chapter and page
					// loops, a null after-value here is passed to SetValue rather than removed.
					foreach( CDtConflictResultSet.CDtAttributeConflictResult ls_item in i_conflictResultSet.Document.ConflictResultSet )
					{
						if( ls_item.IsChangedValue )
						{
							m_documentStructure.ChangedAfterPrintSettings.SetValue( ls_item.AttributeID, ls_item.AfterValue );
						}
					}

					// Every chapter index in the result set must exist in this set, or the indexer
					// throws KeyNotFoundException partway through, after earlier changes have
					// already been written.
					foreach( int li_chapterIndex in i_conflictResultSet.Chapters.Keys )
					{
						IDtPrintSettings ls_settings = m_chapterStructures[li_chapterIndex].ChangedAfterPrintSettings;

						foreach( CDtConflictResultSet.CDtAttributeConflictResult ls_item in i_conflictResultSet.Chapters[li_chapterIndex].ConflictResultSet )
						{
							if( ls_item.IsChangedValue )
							{
								// A null after-value removes the attribute from the settings
								// instead of storing null; for example, page results {A changed to
								// null, B changed to 5, C unchanged} leave A removed, B set to 5
								// and C untouched.
								if( null == ls_item.AfterValue )
								{
									ls_settings.RemoveAttribute( ls_item.AttributeID );
								}
								else
								{
									ls_settings.SetValue( ls_item.AttributeID, ls_item.AfterValue );
								}
							}
						}
					}

					foreach( int li_pageIndex in i_conflictResultSet.Pages.Keys )
					{
						// The same lookup rule as for chapters applies: a page index missing from
						// this set throws from the indexer.
						IDtPrintSettings ls_settings = m_pageStructures[li_pageIndex].ChangedAfterPrintSettings;

						foreach( CDtConflictResultSet.CDtAttributeConflictResult ls_item in i_conflictResultSet.Pages[li_pageIndex].ConflictResultSet )
						{
							if( ls_item.IsChangedValue )
							{
								if( null == ls_item.AfterValue )
								{
									ls_settings.RemoveAttribute( ls_item.AttributeID );
								}
								else
								{
									ls_settings.SetValue( ls_item.AttributeID, ls_item.AfterValue );
								}
							}
						}
					}
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns>コピーされたコンフリクト複数のデータ</returns>
		[SuppressMessage( "Microsoft.Globalization", "CA1305:SpecifyIFormatProvider" )]
		public CDtStructureSet Clone()
		{
			// A deep copy, through the copy constructor.
			return new CDtStructureSet( this );
		}

		/// <summary>
		/// フォーマット文字列への変換
		/// </summary>
		/// <returns>フォーマット文字列</returns>
		[SuppressMessage( "Microsoft.Globalization", "CA1305:SpecifyIFormatProvider" )]
		public override String ToString()
		{
			StringBuilder ls_stringbuilder = new StringBuilder();

			ls_stringbuilder.AppendFormat( CultureInfo.CurrentCulture, ", Base: {0}", base.ToString() );
			ls_stringbuilder.AppendFormat( CultureInfo.CurrentCulture, ", m_documentStructure: {0}", m_documentStructure );
			ls_stringbuilder.AppendFormat( CultureInfo.CurrentCulture, ", m_chapterStructures: {0}", m_chapterStructures );
			ls_stringbuilder.AppendFormat( CultureInfo.CurrentCulture, ", m_pageStructures: {0}", m_pageStructures );

			return ls_stringbuilder.ToString();
		}

		/// <summary>
		/// Internalにドキュメント情報を取得するインタフェース
		/// </summary>
		/// <returns>コンフリクトドキュメントのシンプルセット</returns>
		internal CDtStructure GetDocumentStructure()
		{
			CDtStructure ls_result = null;

			try
			{
				// Returns the held structure, not a copy, so callers edit this set's settings
				// directly.
				ls_result = m_documentStructure;
			}
			finally
			{
			}

			return ls_result;
		}

		/// <summary>
		/// Internalに分冊情報を取得するインタフェース
		/// </summary>
		/// <param name="i_chapterIndex">分冊におけるインデックスID</param>
		/// <returns>コンフリクト分冊のシンプルセット</returns>
		internal CDtStructure GetChapterStructure( int i_chapterIndex )
		{
			CDtStructure ls_result = null;

			try
			{
				// An unknown index throws ArgumentOutOfRangeException, with the index formatted
				// into the message using the invariant culture.
				if( !m_chapterStructures.TryGetValue( i_chapterIndex, out ls_result ) )
				{
					String as_message = String.Format( CultureInfo.InvariantCulture, "章Index({0})の印刷設定を取得できません", i_chapterIndex );
					throw new ArgumentOutOfRangeException( "i_chapterIndex", as_message );
				}
			}
			finally
			{
			}

			return ls_result;
		}

		/// <summary>
		/// Internalにページ情報を取得するインタフェース
		/// </summary>
		/// <param name="i_pageIndex">ページにおけるインデックスID</param>
		/// <returns>コンフリクトページのシンプルセット</returns>
		internal CDtStructure GetPageStructure( int i_pageIndex )
		{
			CDtStructure ls_result = null;

			try
			{
				// Same lookup rule as GetChapterStructure, applied to the page dictionary.
				if( !m_pageStructures.TryGetValue( i_pageIndex, out ls_result ) )
				{
					String as_message = String.Format( CultureInfo.InvariantCulture, "ページIndex({0})の印刷設定を取得できません", i_pageIndex );
					throw new ArgumentOutOfRangeException( "i_pageIndex", as_message );
				}
			}
			finally
			{
			}

			return ls_result;
		}
	}
}
