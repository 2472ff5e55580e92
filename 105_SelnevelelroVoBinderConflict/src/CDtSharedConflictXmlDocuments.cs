/*
 * Keeps one process-wide cache of parsed XML documents keyed by path. The single instance is
 * created lazily with double-checked locking. GetXmlDocument loads a file on its first request and
 * returns the same XmlDocument on every later request, so all callers share one object per path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;

namespace Selnevel.elroVo.Binder.Conflict
{
	/// ***************************************************************************
	/// <summary>
	/// コンフリクト XMLドキュメントセット保持クラス
	/// </summary>
	/// <remarks>
	/// 機能 :Binderでコンフリクトに使用しているXMLを共有する実装をするためのクラス
	/// 役割 :コンフリクトでの共有XMLをキャッシュし、提供を行う
	/// </remarks>
	/// ***************************************************************************
	internal class CDtSharedConflictXmlDocuments
	{
		//---( メンバ変数 )---------------------------------------------------------
		/// <summary>単一インスタンス保持用</summary>
		private static volatile CDtSharedConflictXmlDocuments s_sharedConflictXmlDocuments = null;
		/// <summary>ロックオブジェクト</summary>
		private static object s_lockObject = new Object();
		/// <summary>xmlをキャッシュしているDictionary</summary>
		private Dictionary<string, XmlDocument> m_conflictXmlDictionary = null;

		//---( プロパティ )---------------------------------------------------------

		/// <summary>
		/// 共有 インスタンス
		/// </summary>
		internal static CDtSharedConflictXmlDocuments Instance
		{
			get
			{
				// The outer check avoids taking the lock once the instance exists; the inner check
				// stops two threads that both saw null from each creating an instance, and the
				// volatile field makes the finished instance visible to other threads.
				if( null == s_sharedConflictXmlDocuments )
				{
					lock( s_lockObject )
					{
						if( null == s_sharedConflictXmlDocuments )
						{
							s_sharedConflictXmlDocuments = new CDtSharedConflictXmlDocuments();
						}
					}
				}
				return s_sharedConflictXmlDocuments;
			}
		}

		//---( メソッド )-----------------------------------------------------------

		/// <summary>
		/// プライベート コンストラクタ
		/// </summary>
		private CDtSharedConflictXmlDocuments()
		{
			m_conflictXmlDictionary = new Dictionary<string, XmlDocument>();
		}

		/// <summary>
		/// 文字列表現を取得する
		/// </summary>
		/// <returns>文字列表現</returns>
		public override string ToString()
		{
			StringBuilder ls_stringBuilder = new StringBuilder();
			ls_stringBuilder.AppendFormat( System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString() );
			ls_stringBuilder.AppendFormat( System.Globalization.CultureInfo.CurrentCulture, ", Instance: {0}", Instance );
			return ls_stringBuilder.ToString();
		}

		/// <summary>
		/// XmlDocumentを取得する
		/// </summary>
		/// <remarks>
		/// Dictionaryで保持していなかった場合、XmlDocumentをロード、Dictionaryにて保持する
		/// </remarks>
		/// <param name="i_xmlPath">ファイルパス</param>
		/// <returns>共有データ</returns>
		internal XmlDocument GetXmlDocument( string i_xmlPath )
		{
			XmlDocument ls_result = null;

			// Lookup, existence check, load and add all happen under one lock, so a given path is
			// loaded at most once even with concurrent callers.
			lock( m_conflictXmlDictionary )
			{
				// The key is the exact path string, so two different spellings of the same file
				// are cached as separate documents.
				m_conflictXmlDictionary.TryGetValue( i_xmlPath, out ls_result );

				if( null == ls_result )
				{
					// A missing file throws and nothing is cached, so a later call for the same
					// path tries again.
					if( !File.Exists( i_xmlPath ) )
					{
						throw new FileNotFoundException( "指定のXMLファイルが存在しませんでした.", i_xmlPath );
					}
					else
					{
						ls_result = new XmlDocument();
						// With no resolver, Load does not fetch external resources such as DTDs or
						// external entities.
						ls_result.XmlResolver = null;
						ls_result.Load( i_xmlPath );
						// Added only after Load succeeds; if parsing throws, the path stays
						// uncached.
						m_conflictXmlDictionary.Add( i_xmlPath, ls_result );
					}
				}
			}
			return ls_result;
		}
	}
}
