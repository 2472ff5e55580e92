/*
 * Normalizes strings for search and offers single conversions (case, width, kana) through the
 * Windows locale mapping API. ToSearchNormalize first runs ExtendedMapping, which replaces
 * characters using a shared dictionary loaded from SearchMapping.ini in the common application
 * data folder on first use. It then runs MappingString, which applies Unicode Form C followed by
 * full width, katakana and upper case together. Every conversion ends in MapString, which calls
 * the native API twice: once to size the result and once to fill an unmanaged buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using System.Text.RegularExpressions;


namespace Selnevel.iW.Common.Library.IO
{
	/// <summary>
	/// 文字列の入出力を行うクラス
	/// </summary>
	public static class CIwString
	{
		#region 内部変数
		internal const string MODULE_ID = "IWL";                        //モジュール名
		internal const string FILE_NAME = "SearchMapping.ini";          // 変換定義ファイル名
		internal static CIwLogger s_logger
										= CIwLogManager.GetLogger(MODULE_ID);
		/// <summary>
		/// Null until the first ExtendedMapping call; GetMappingData makes it non-null even when
		/// the file is missing, so the file is not read again afterwards.
		/// </summary>
		internal static Dictionary<string, string> s_dic = null;                    // 変換定義情報
		#endregion

		#region プライベート変数
		private const string LOCALE_NAME_INVARIANT = "";                // ロケール名
		private const string LOCALE_NAME_SYSTEM_DEFAULT = "!x-sys-default-locale";
		private const string LOCALE_NAME_USER_DEFAULT = null;
		#endregion

		#region マップフラグ
		/// <summary>
		/// マップフラグクラス
		/// </summary>
		private enum MapFlag : uint
		{
			/// <summary>
			/// Values are passed as uint straight to the native mapping calls and can be ORed
			/// together, as MappingString does.
			/// </summary>
			None = 0x00000000,      // なし
			FullWidth = 0x00800000, // 半角→全角
			HalfWidth = 0x00400000, // 全角→半角
			Hiragana = 0x00100000,  // カタカナ→全角ひらがな
			Katakana = 0x00200000,  // ひらがな→全角カタカナ
			LowerCase = 0x00000100, // 大文字→小文字
			UpperCase = 0x00000200, // 小文字→大文字
		}
		#endregion

		#region 正規化(外部向け)
		/// <summary>
		/// 正規化を行う
		/// </summary>
		/// <param name="i_src">正規化する文字列</param>
		/// <returns>正規化された文字列</returns>
		public static string ToSearchNormalize(string i_src)
		{
			// バッファリング
			string dist = i_src;
			// Null and empty input return untouched, without loading the mapping file or calling
			// the native API.
			if (i_src == null)
			{
				return i_src;
			}
			else if (i_src.Length == 0)
			{
				return i_src;
			}

			// 独自処理部分
			string dist2 = ExtendedMapping(i_src);
			s_logger.LogComment(2u,
								"ExtendedMapping⇒src={0} : dist={1}",
								new Object[] { i_src, dist2 });

			// Runs after the file mapping, so anything the file produces is still widened, made
			// katakana and upper-cased; a file entry mapping to "a" ends up as "Ａ".
			dist = MappingString(dist2);
			s_logger.LogComment(2u,
								"MappingString⇒src={0} : dist={1}",
								new Object[] { dist2, dist });

			// 完了
			return dist;
		}
		#endregion

		#region 正規化(マッピング定義設定なし)
		/// <summary>
		/// 正規化を行う(マッピング定義設定なし)
		/// </summary>
		/// <param name="i_src">正規化する文字列</param>
		/// <returns>正規化された文字列</returns>
		private static string MappingString(string i_src)
		{
			// バッファリング
			string dist = i_src;

			// 処理
			try
			{
				// 正規化した文字列に、マッピング指定子
				// LCMAP_FULLWIDTH/LCMAP_KATAKANA/LCMAP_UPPERCASE を使用する
				string src2 = i_src.Normalize(NormalizationForm.FormC);
				// Example: "abc" becomes "ＡＢＣ" and "あ" becomes "ア"; composing first lets a base
				// letter plus combining mark map as one precomposed character where one exists.
				MapFlag mapFlags = (MapFlag.FullWidth |
									MapFlag.Katakana |
									MapFlag.UpperCase);
				dist = MapString(src2, mapFlags, LOCALE_NAME_SYSTEM_DEFAULT);
			}
			catch (System.Exception err)
			{
				// On failure the ExtendedMapping output is returned as is, so this stage does not
				// throw to the caller.
				s_logger.LogErrorException(err);
			}

			// 完了
			return dist;
		}
		#endregion

		#region 正規化
		/// <summary>
		/// 正規化を行う
		/// </summary>
		/// <param name="i_src">正規化する文字列</param>
		/// <param name="i_mapFlag">正規化時のマッピング指定子</param>
		/// <returns>正規化された文字列</returns>
		private static string MappingString(string i_src, MapFlag i_mapFlag)
		{
			// バッファリング
			string dist = i_src;

			// 処理
			try
			{
				// Unlike the public converters, a null i_src throws inside the try, is logged, and
				// null is returned.
				dist = MapString(i_src.Normalize(NormalizationForm.FormC),
												i_mapFlag,
												LOCALE_NAME_SYSTEM_DEFAULT);
			}
			catch (System.Exception err)
			{
				s_logger.LogErrorException(err);
			}

			// 完了
			return dist;
		}
		#endregion

		#region 正規化(マッピング定義設定)
		/// <summary>
		/// 正規化を行う(マッピング定義設定)
		/// </summary>
		/// <param name="i_src">正規化する文字列</param>
		/// <returns>正規化された文字列</returns>
		private static string ExtendedMapping(string i_src)
		{
			// バッファリング
			string dist = i_src;
			// 処理
			try
			{
				if (s_dic == null)
				{
					GetMappingData();
				}
				// Loops over the original characters but replaces within dist, so each match is
				// replaced everywhere at once and text produced by an earlier replacement can be
				// replaced again by a later key. Only single-character keys can ever match.
				foreach (char tmp in i_src)
				{
					// 文字分割
					string sSepChar = tmp.ToString();		// 文字列置換用

					// 構成文字列の変換
					if (s_dic.ContainsKey(sSepChar) == true)
					{
						// 変換定義情報にあれば
						// その情報に変換
						dist = dist.Replace(sSepChar, s_dic[sSepChar]);
					}

				}
			}
			catch (System.Exception err)
			{
				s_logger.LogErrorException(err);
			}

			// 完了
			return dist;
		}
		#endregion

		#region 変換定義ファイルを読み込む
		/// <summary>
		/// 変換定義ファイルを読み込む
		/// </summary>
		private static void GetMappingData()
		{
			// Created before the existence check so that a missing file still leaves an empty,
			// non-null dictionary.
			s_dic = new Dictionary<string, string>();

			// 変更定義ファイルが存在しないなら処理を抜ける
			string sFilePath = Path.Combine(CIwAppEnvironment.GetCommonAppDataPath("Common", LocaleType.Neutral), FILE_NAME);
			if (File.Exists(sFilePath) == false)
			{
				return;
			}

			// ファイルを解析
			Char[] delimiter = (",").ToCharArray();
			using (StreamReader r = new StreamReader(sFilePath, Encoding.UTF8))
			{
				while (r.Peek() >= 0)
				{
					// The first comma field is the key and the second the replacement; further
					// fields are ignored.
					string[] sSep = r.ReadLine().Split(delimiter);
					if (sSep.Length < 2)
					{
						continue;
					}
					var p = new Regex(@"\\[uU]([0-9A-F]{4})", RegexOptions.IgnoreCase);
					sSep[0] = p.Replace(sSep[0], match => checked((char)int.Parse(match.Groups[1].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture)).ToString());
					sSep[1] = p.Replace(sSep[1], match => checked((char)int.Parse(match.Groups[1].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture)).ToString());
					// With duplicate keys the first line wins.
					if (!s_dic.ContainsKey(sSep[0]))
					{
						s_dic.Add(sSep[0], sSep[1]);
					}
				}
			}
		}
		#endregion

		#region 小文字に変換
		/// <summary>
		/// 小文字に変換
		/// </summary>
		/// <param name="i_src">変換対象の文字列</param>
		/// <returns>変換された文字列</returns>
		public static string ToLower(string i_src)
		{
			MapFlag flag = MapFlag.LowerCase;

			// Public converters call MapString directly, with no Form C step and no exception
			// handling, so a null argument throws to the caller.
			return MapString(i_src, flag, LOCALE_NAME_SYSTEM_DEFAULT);
		}
		#endregion

		#region 大文字に変換
		/// <summary>
		/// 大文字に変換
		/// </summary>
		/// <param name="i_src">変換対象の文字列</param>
		/// <returns>変換された文字列</returns>
		public static string ToUpper(string i_src)
		{
			MapFlag flag = MapFlag.UpperCase;

			return MapString(i_src, flag, LOCALE_NAME_SYSTEM_DEFAULT);
		}
		#endregion

		#region 全角に変換
		/// <summary>
		/// 全角に変換
		/// </summary>
		/// <param name="i_src">変換対象の文字列</param>
		/// <returns>変換された文字列</returns>
		public static string ToFullWidth(string i_src)
		{
			MapFlag flag = MapFlag.FullWidth;

			return MapString(i_src, flag, LOCALE_NAME_SYSTEM_DEFAULT);
		}
		#endregion

		#region 半角に変換
		/// <summary>
		/// 半角に変換
		/// </summary>
		/// <param name="i_src">変換対象の文字列</param>
		/// <returns>変換された文字列</returns>
		public static string ToHalfWidth(string i_src)
		{
			MapFlag flag = MapFlag.HalfWidth;

			return MapString(i_src, flag, LOCALE_NAME_SYSTEM_DEFAULT);
		}
		#endregion

		#region 半角に正規化
		/// <summary>
		/// 半角に正規化
		/// </summary>
		/// <param name="i_src">正規化する文字列</param>
		/// <returns>正規化された文字列</returns>
		public static string ToHalfWidthNormalize(string i_src)
		{
			MapFlag flag = MapFlag.HalfWidth;

			// Goes through MappingString, so input is composed to Form C first and errors are
			// logged rather than thrown.
			return MappingString(i_src, flag);
		}
		#endregion

		#region カタカナに変換
		/// <summary>
		/// カタカナに変換
		/// </summary>
		/// <param name="i_src">変換対象の文字列</param>
		/// <returns>変換された文字列</returns>
		public static string ToKatakana(string i_src)
		{
			MapFlag flag = MapFlag.Katakana;

			return MapString(i_src, flag, LOCALE_NAME_SYSTEM_DEFAULT);
		}
		#endregion

		#region ひらがなに変換
		/// <summary>
		/// ひらがなに変換
		/// </summary>
		/// <param name="i_src">変換対象の文字列</param>
		/// <returns>変換された文字列</returns>
		public static string ToHiragana(string i_src)
		{
			MapFlag flag = MapFlag.Hiragana;

			return MapString(i_src, flag, LOCALE_NAME_SYSTEM_DEFAULT);
		}
		#endregion

		#region 文字列のマップ操作
		/// <summary>
		/// 文字列のマップ操作
		/// </summary>
		/// <param name="i_src">変換の元の文字列</param>
		/// <param name="i_flags">マップフラグ</param>
		/// <param name="i_locale">ロケール名</param>
		/// <returns>変換された文字列</returns>
		private static string MapString(string i_src, MapFlag i_flags, string i_locale = LOCALE_NAME_SYSTEM_DEFAULT)
		{
			string dist = i_src;

			// マッピング指定子が指定されて無いなら処理を抜ける
			if ((uint)i_flags == (uint)MapFlag.None)
			{
				// An empty flag set skips the native call.
				return i_src;
			}

			// 必要なバッファの長さを取得
			System.OperatingSystem os = Environment.OSVersion;
			// On Windows NT 5.1 the older LCMapString runs with the current culture's LCID and
			// i_locale is ignored; elsewhere LCMapStringEx runs with the locale name.
			if (os.Platform == System.PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor == 1)
			{
				CultureInfo cultureInfo = CultureInfo.CurrentCulture;
				int srcOriginLen = i_src.Length;
				// A null buffer of size 0 makes the call return the needed length without mapping;
				// 0 means failure, leaving dist as the input.
				int distLength = NativeMethods.LCMapString(cultureInfo.LCID, (uint)i_flags, i_src, srcOriginLen, IntPtr.Zero, 0);
				if (0 < distLength)
				{
					// 変換した文字列分のバッファを確保
					// distLengthは文字数、バイト数なので2倍にする
					distLength = checked(distLength * 2);
					IntPtr lpDist = Marshal.AllocHGlobal(distLength);
					try
					{
						// 変換
						distLength = NativeMethods.LCMapString(cultureInfo.LCID, (uint)i_flags, i_src, srcOriginLen, lpDist, distLength);
						if (0 < distLength)
						{
							// 正常に変換できた
							// 変換後の文字列を設定
							dist = Marshal.PtrToStringUni(lpDist, distLength);
						}
					}
					finally
					{
						// 確保した領域は破棄
						Marshal.FreeHGlobal(lpDist);
					}
				}
			}
			else
			{
				int srcOriginLen = i_src.Length;
				// Same two-step sizing; the trailing null pointers fill the optional version,
				// reserved and sort-handle arguments.
				int distLength = NativeMethods.LCMapStringEx(i_locale, (uint)i_flags, i_src, srcOriginLen, System.IntPtr.Zero, 0, System.IntPtr.Zero, System.IntPtr.Zero, System.IntPtr.Zero);
				if (0 < distLength)
				{
					// 変換した文字列分のバッファを確保
					// distLengthは文字数、バイト数なので2倍にする
					distLength = checked(distLength * 2);
					IntPtr lpDist = Marshal.AllocHGlobal(distLength);
					try
					{
						// 変換
						distLength = NativeMethods.LCMapStringEx(i_locale, (uint)i_flags, i_src, srcOriginLen, lpDist, distLength, System.IntPtr.Zero, System.IntPtr.Zero, System.IntPtr.Zero);
						// If the second call fails, dist keeps the original input; the buffer is
						// freed in finally either way.
						if (0 < distLength)
						{
							// 正常に変換できた
							// 変換後の文字列を設定
							dist = Marshal.PtrToStringUni(lpDist, distLength);
						}
					}
					finally
					{
						// 確保した領域は破棄
						Marshal.FreeHGlobal(lpDist);
					}
				}
			}

			// 完了
			return dist;
		}
		#endregion
	}
}
