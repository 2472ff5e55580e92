using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// パスを操作するクラスです。
	/// </summary>
	public static class CDtBrowserPathUtility
	{
		#region 定数
		/// <summary>
		/// アドレス区切り文字
		/// </summary>
		public const string ADDRESS_SEPARATOR = "/";

		/// <summary>
		/// アドレス区切り文字
		/// </summary>
		public const char ADDRESS_SEPARATOR_CHAR = '/';

		/// <summary>
		/// フォルダ区切り文字
		/// </summary>
		public const string DIRECTORY_SEPARATOR = "\\";

		/// <summary>
		/// フォルダ区切り文字
		/// </summary>
		public const char DIRECTORY_SEPARATOR_CHAR = '\\';
		#endregion

		#region メソッド
		/// <summary>
		/// 対象フォルダパスが指定の区切り文字で終了しているか判定
		/// </summary>
		/// <param name="i_targetPath">
		/// 対象フォルダパス
		/// </param>
		/// <returns>
		/// 対象フォルダパスが指定の区切り文字で終了しているか判定
		/// </returns>
		public static bool EndsWithSeparator( string i_targetPath ) {
			return EndsWithSeparator( i_targetPath, ADDRESS_SEPARATOR ); // "/"
		}

		/// <summary>
		/// 対象フォルダパスが指定の区切り文字で終了しているか判定
		/// </summary>
		/// <param name="i_targetPath">
		/// 対象フォルダパス
		/// </param>
		/// <param name="i_separatorChar">
		/// 区切り文字
		/// </param>
		/// <returns>
		/// 対象フォルダパスが指定の区切り文字で終了しているか判定
		/// </returns>
		public static bool EndsWithSeparator( string i_targetPath, string i_separatorChar ){
			// A null or empty path gives false. Ignoring case makes no difference for "/" or "\\",
			// so the comparison acts as an exact match.
			return ( string.IsNullOrEmpty( i_targetPath ) ) ? ( false ) : ( i_targetPath.EndsWith( i_separatorChar, StringComparison.OrdinalIgnoreCase ) );
		}

		/// <summary>
		/// 対象フォルダパスが指定の区切り文字で終了していない場合は、指定の区切り文字を連結
		/// </summary>
		/// <param name="i_targetPath">
		/// 対象フォルダパス
		/// </param>
		/// <returns>
		/// 対象フォルダパスが終了している区切り文字を連結した後のパス
		/// </returns>
		public static string ConcatSeparator( string i_targetPath ){
			return ConcatSeparator( i_targetPath, ADDRESS_SEPARATOR ); // "/"
		}

		/// <summary>
		/// 対象フォルダパスが指定の区切り文字で終了していない場合は、指定の区切り文字を連結
		/// </summary>
		/// <param name="i_targetPath">
		/// 対象フォルダパス
		/// </param>
		/// <param name="i_separatorChar">
		/// 区切り文字
		/// </param>
		/// <returns>
		/// 対象フォルダパスが終了している区切り文字を連結した後のパス
		/// </returns>
		public static string ConcatSeparator( string i_targetPath, string i_separatorChar ){
			// A null or empty path becomes just the separator. Example: "a/b" gives "a/b/", while
			// "a/b/" is returned unchanged.
			return ( EndsWithSeparator( i_targetPath, i_separatorChar ) ) ? ( i_targetPath ) : ( i_targetPath + i_separatorChar );
		}

		/// <summary>
		/// 対象フォルダパスが指定の区切り文字で終了している場合は、終了している区切り文字を除去
		/// </summary>
		/// <param name="i_targetPath">
		/// 対象フォルダパス
		/// </param>
		/// <returns>
		/// 対象フォルダパスが終了している区切り文字を除去した後のパス
		/// </returns>
		public static string RemoveLastSeparator( string i_targetPath ){
			return RemoveLastSeparator( i_targetPath, ADDRESS_SEPARATOR ); // "/"
		}

		/// <summary>
		/// 対象フォルダパスが終了している区切り文字を除去（「\」か「/」）
		/// </summary>
		/// <param name="i_targetPath">
		/// 対象フォルダパス
		/// </param>
		/// <returns>
		/// 対象フォルダパスが終了している区切り文字を除去した後のパス
		/// </returns>
		public static string RemoveLastSeparatorChars( string i_targetPath ) {
			var targetPath = i_targetPath;

			// 文字列が空の場合はそのまま返す
			if( string.IsNullOrEmpty( targetPath ) ) {
				return targetPath;
			}

			// At most one trailing separator is removed, and "/" is checked before "\\". Example:
			// "a//" gives "a/", and "a\\/" gives "a\\".
			if( EndsWithSeparator( targetPath, ADDRESS_SEPARATOR ) ) {
				targetPath = RemoveLastSeparator( targetPath, ADDRESS_SEPARATOR ); // "/"
			} else if( EndsWithSeparator( targetPath, DIRECTORY_SEPARATOR ) ) {
				targetPath = RemoveLastSeparator( targetPath, DIRECTORY_SEPARATOR ); // "\\"
			}

			return targetPath;
		}

		/// <summary>
		/// 対象フォルダパスが指定の区切り文字で終了している場合は、終了している区切り文字を除去
		/// </summary>
		/// <param name="i_targetPath">
		/// 対象フォルダパス
		/// </param>
		/// <param name="i_separatorChar">
		/// 区切り文字
		/// </param>
		/// <returns>
		/// 対象フォルダパスが終了している区切り文字を除去した後のパス
		/// </returns>
		public static string RemoveLastSeparator( string i_targetPath, string i_separatorChar ){
			string targetPath = i_targetPath;
			if( targetPath == null ) {
				targetPath = CDtBrowserUtility.ValidateArgument<string>( targetPath, "i_targetPath" );
			}
			// Exactly one character is cut, which equals the separator only when the separator is
			// one character long.
			return ( EndsWithSeparator( targetPath, i_separatorChar ) ) ? ( targetPath.Substring( 0, targetPath.Length - 1 ) ) : ( targetPath );
		}

		/// <summary>
		/// 対象フォルダパスからフォルダ名を取得
		/// 
		/// 対象フォルダパスの末尾に区切り文字数が含まれている場合はそれを除去してフォルダ名とする。
		/// </summary>
		/// <param name="i_targetPath">
		/// 対象フォルダパス
		/// </param>
		/// <returns>
		/// 対象フォルダパスからフォルダ名
		/// </returns>
		public static string GetFolderName( string i_targetPath ){
			return GetFolderName( i_targetPath, "/" );
		}

		/// <summary>
		/// 対象フォルダパスからフォルダ名を取得
		/// 
		/// 対象フォルダパスの末尾に区切り文字数が含まれている場合はそれを除去してフォルダ名とする。
		/// </summary>
		/// <param name="i_targetPath">
		/// 対象フォルダパス
		/// </param>
		/// <param name="i_separatorChar">
		/// 区切り文字
		/// </param>
		/// <returns>
		/// 対象フォルダパスからフォルダ名
		/// </returns>
		public static string GetFolderName( string i_targetPath, string i_separatorChar ){
			// Path.GetFileName splits on both "\\" and "/", whatever separator is passed in.
			// Example: "a/b/c/" gives "c".
			return Path.GetFileName( RemoveLastSeparator( i_targetPath, i_separatorChar ) ); 
		}
		
		/// <summary>
		/// 対象フォルダパスから一つ上位のフォルダパスを取得
		/// </summary>
		/// <param name="i_targetPath">
		/// 対象フォルダパス
		/// </param>
		/// <param name="i_isConcatSeparator">
		/// 出力フォルダパスの末尾に区切り文字を連結するかどうか(true:連結する/false:連結しない)
		/// </param>
		/// <returns>
		/// 対象フォルダパスから一つ上位のフォルダパス
		/// </returns>
		public static string GetFolderPath( string i_targetPath, bool i_isConcatSeparator ){
			if( i_targetPath == null ) {
				i_targetPath = CDtBrowserUtility.ValidateArgument<string>( i_targetPath, "i_targetPath" );
			}
			// The path must contain "/". With none, LastIndexOf returns -1 and Remove throws
			// ArgumentOutOfRangeException. Only the text after the last "/" is dropped, so "a/b/c"
			// gives "a/b", and "a/b/" also gives "a/b", not "a".
			int lastIndexOfAddressSeparator = i_targetPath.LastIndexOf( ADDRESS_SEPARATOR, StringComparison.OrdinalIgnoreCase );
			string folderPath = i_targetPath.Remove( lastIndexOfAddressSeparator );
			if( i_isConcatSeparator ){
				folderPath = CDtBrowserPathUtility.ConcatSeparator( folderPath );
			}
			return folderPath;
		}
		
		/// <summary>
		/// 相対パスを取得する
		/// </summary>
		/// <param name="i_standardPath">
		/// 基準とする元のパス
		/// </param>
		/// <param name="i_absolutePath">
		/// 相対パスを取得される対象のパス
		/// </param>
		/// <param name="i_changeSeparator">
		/// パスの区切り文字を「/」から「\」に変更するかどうか（true：変更する/false：変更しない）
		/// </param>
		/// <returns>
		/// 相対パス
		/// </returns>
		public static string GetRelativePath( string i_standardPath, string i_absolutePath, bool i_changeSeparator ){
			// Both strings must be absolute URIs or rooted local paths, or the Uri constructor
			// throws UriFormatException. If the base does not end with a separator, its last
			// segment is treated as a file. Example: base "C:\\x\\y\\a.txt" and target
			// "C:\\x\\z\\b.txt" give "../z/b.txt", or "..\\z\\b.txt" when the separators are
			// changed.
			Uri standardUri = new Uri( i_standardPath );
			Uri absUri = new Uri( i_absolutePath );
			// MakeRelativeUri returns escaped text, so it is unescaped below, for example "%20"
			// back to a space.
			string relativePath = standardUri.MakeRelativeUri( absUri ).ToString();
			if( i_changeSeparator ){
				relativePath = Uri.UnescapeDataString( relativePath ).Replace( '/', '\\' );
			}
			else{
				relativePath = Uri.UnescapeDataString( relativePath );
			}
			return relativePath;
		}

		/// <summary>
		/// 文字列からUriを作成し、ローカルパスを返します
		/// 
		/// Uri.LocalPathの補助関数。
		/// Uri.LocalPathはアンカーの#以降は削除してしまうので、この処理でアンカーを補強する。
		/// </summary>
		/// <param name="i_value">
		/// データ
		/// </param>
		/// <returns>
		/// ローカルパスを返します
		/// </returns>
		/// <see cref="Uri.LocalPath"/>
		public static string GetLocalUriString( string i_value ) {
			return GetLocalUriString( new Uri( i_value ) );
		}

		/// <summary>
		/// URIから、ローカルパスを返します。
		/// 
		/// Uri.LocalPathの補助関数。
		/// Uri.LocalPathはアンカーの#以降は削除してしまうので、この処理でアンカーを補強する。
		/// </summary>
		/// <param name="i_uri">
		/// データ
		/// </param>
		/// <returns>
		/// ローカルパスを返します
		/// </returns>
		/// <see cref="Uri.LocalPath"/>
		public static string GetLocalUriString( Uri i_uri ) {
			if( i_uri == null ) {
				return string.Empty;
			}

			if( string.IsNullOrEmpty( i_uri.Fragment ) ) {
				return i_uri.LocalPath;
			}

			// Fragmentが存在するのに、LocalPathに存在しない場合は、アンカー分の文字列を付加する。
			string wholePath = i_uri.OriginalString;
			int startIndexOfFragment = wholePath.IndexOf( "#", StringComparison.OrdinalIgnoreCase );
			return i_uri.LocalPath + ( ( startIndexOfFragment == -1 ? string.Empty : wholePath.Substring( startIndexOfFragment ) ) );
		}

		/// <summary>
		/// パスのハッシュコードを取得する
		/// </summary>
		/// <param name="i_path">
		/// パス
		/// ※nullの場合はstring.Emptyが返ります
		/// </param>
		/// <returns>
		/// パスのハッシュコード
		/// </returns>
		public static string GetHashCodePath(string i_path) {
			string hashCodePath = string.Empty;
			if (!string.IsNullOrEmpty(i_path))
			{
				// The 32-bit hash is written as eight uppercase hex digits. Negative values appear
				// in two's complement, so -1 gives "FFFFFFFF". string.GetHashCode is not
				// guaranteed to match across runtime versions or between 32-bit and 64-bit
				// processes.
				hashCodePath = i_path.GetHashCode().ToString( "X8", CultureInfo.InvariantCulture );
			}
			return hashCodePath;
		}

		/// <summary>
		/// 指定したパスが等しいかを取得
		/// </summary>
		/// <param name="i_sourceCabinet">
		/// キャビネットパス
		/// </param>
		/// <param name="i_sourceLocation">
		/// ユーザーロケーション
		/// </param>
		/// <param name="i_destLocation">
		/// データのロケーション
		/// </param>
		/// <param name="i_stringComparison">
		/// 文字列同士の比較方法
		/// </param>
		/// <returns>
		/// 　true:検索条件が折畳まれているSQLItemID、または、文書のドキュメントIDと一致している
		///   false:検索条件が折畳まれているSQLItemIDまたは、文書のドキュメントIDと一致しない
		/// </returns>
		public static bool EqualsLocation( string i_sourceCabinet, string i_sourceLocation, string i_destLocation, StringComparison i_stringComparison ) {
			// 引数チェック                    
			if( i_sourceCabinet == null
			 || i_sourceLocation == null
			 || i_destLocation == null ) {
				// Any null argument gives false. An empty cabinet is allowed and skips the folder
				// check below.
				return false;
			}

			string sourceLocation = i_sourceLocation;
			string destLocation = i_destLocation;

			// 後尾にスラッシュが含まれている場合は、削除して比較する
			sourceLocation = CDtBrowserPathUtility.RemoveLastSeparator( i_sourceLocation );
			// Only one trailing "/" is removed from each side before the exact comparison.
			destLocation = CDtBrowserPathUtility.RemoveLastSeparator( i_destLocation );

			if( sourceLocation.Equals( destLocation, i_stringComparison ) ) {
				return true;
			}

			// 比較先のロケーションがUserLocationの配下に存在するかを判定
			string sourceLocationPath = string.Empty;
			// The prefix test uses the untrimmed destination with "/" added, and it always ignores
			// case, whatever i_stringComparison says. The added "/" stops cabinet "a/b" from
			// matching "a/bc/x", while "a/b/c" still matches.
			string destLocationPath = CDtBrowserPathUtility.ConcatSeparator( i_destLocation );
			if( !string.IsNullOrEmpty( i_sourceCabinet ) ) {
				// 末尾に「/」がない場合は連結する
				sourceLocationPath = CDtBrowserPathUtility.ConcatSeparator( i_sourceCabinet );
			}
			if( !string.IsNullOrEmpty( sourceLocationPath ) ) {
				// ※比較先のロケーションにUserLocationが含まれていなければここで終了
				if( !destLocationPath.StartsWith( sourceLocationPath, System.StringComparison.OrdinalIgnoreCase ) ) {
					return false;
				}
			}

			// 比較先、比較元のID
			bool isDestDocumentID = CDtCommonDataUtility.HasQueryParameterDocumentID( sourceLocation );
			bool isSourceDocumentID = CDtCommonDataUtility.HasQueryParameterDocumentID( destLocation );

			// isDestDocumentID comes from sourceLocation and isSourceDocumentID comes from
			// destLocation. The test is symmetric, so only "both" or "neither" matters. If exactly
			// one side has an ID, the result is false.
			if( isDestDocumentID && isSourceDocumentID ) {
				// 比較先、比較元ともに、IDを含むURIの場合
				string destDocID = CDtCommonDataUtility.GetDocumentID( sourceLocation );
				string sourceDocID = CDtCommonDataUtility.GetDocumentID( destLocation );

				// 文書のDocIDと一致
				if( !string.IsNullOrEmpty( destDocID ) ) {
					// An empty ID from sourceLocation never matches, even when both IDs are empty.
					if( destDocID.Equals( sourceDocID, i_stringComparison ) ) {
						return true;
					}
				}
			} else if( !isDestDocumentID && !isSourceDocumentID ) {
				// 比較先、比較元ともに、IDを含まないURIの場合

				// SQLItemIDで比較する
				string destSQLItemID = CDtCommonDataUtility.GetCategorySearchItemID( sourceLocation );
				string sourceSQLItemID = CDtCommonDataUtility.GetCategorySearchItemID( destLocation );

				// 現在の折畳まれているSQLItemIDと一致
				if( !string.IsNullOrEmpty( destSQLItemID ) ) {
					// The same rule applies here: an empty SQLItemID from sourceLocation never
					// matches.
					if( destSQLItemID.Equals( sourceSQLItemID, i_stringComparison ) ) {
						return true;
					}
				}
			}

			return false;
		}
		#endregion
	}
}
