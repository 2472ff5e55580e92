/*
 * Holds one date pattern entry: its kind, an ID, the pattern string, and the culture, calendar
 * class name, calendar type and AM/PM designators used to format it. Every property is a plain
 * settable value with no checks. Neither constructor sets the culture, calendar or designator
 * fields, so those stay null until assigned.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
	/// <summary>
	/// DateTimeƒ‰ƒCƒuƒ‰ƒŠƒpƒ^[ƒ“Ý’èî•ñƒNƒ‰ƒX
	/// </summary>
	public class CDtCustomaizeDatePatternData
	{
		/// <summary>ƒtƒH[ƒ}ƒbƒgŽí—Þ</summary>
		public DtDatePatternKind DatePatternKind { get; set; }

		/// <summary>ƒpƒ^[ƒ“ID</summary>
		public string ID { get; set; }

		/// <summary>ƒpƒ^[ƒ“</summary>
		public string DatePattern { get; set; }

		/// <summary>‹““ú”\•¶Žš—ñ</summary>
		public string Culture { get; set; }

		/// <summary>‹““úƒNƒ‰ƒX–¼</summary>
		public string CalendarName { get; set; }

		/// <summary>‹““úƒ^ƒCƒvƒNƒ‰ƒX–¼</summary>
		public string CalendarType { get; set; }


		/// <summary>午前時刻表現</summary>
		/// <remarks>
		/// 未定義の場合、日本語カルチャーが午前時刻表現として適用される。未入力も無効。
		/// </remarks>
		public string AMDesignator { get; set; }

		/// <summary>午後時刻表現</summary>
		/// <remarks>
		/// 未定義の場合、日本語カルチャーが午後時刻表現として適用される。未入力も無効。
		/// また、"午前"と"午後"を同様の値にすると不正な書式パターンが作成されます。（処理の流れ上、カスタムデートの作成・変更が出来ません。）
		/// </remarks>
		public string PMDesignator { get; set; }

		/// <summary>コンストラクタ</summary>
		public CDtCustomaizeDatePatternData()
		{
			// Logging runs in try/finally so the exit entry is written even if the start call
			// throws. All properties keep their defaults: null for the strings and
			// default(DtDatePatternKind) for the kind.
			try
			{
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
			}
			finally
			{
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>コンストラクタ</summary>
		/// <param name="i_kind">日付ライブラリパターン種類</param>
		/// <param name="i_id">日付フォーマットのID</param>
		/// <param name="i_pattern">日付フォーマット</param>
		public CDtCustomaizeDatePatternData( DtDatePatternKind i_kind, string i_id, string i_pattern )
		{
			try
			{
                // The three arguments are logged before they are assigned, and a null ID or
                // pattern is stored as is.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_kind, i_id, i_pattern);
				DatePatternKind = i_kind;
				ID = i_id;
				DatePattern = i_pattern;
			}
			finally
			{
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>プロパティの値をエルにしたものを返す</summary>
		/// <returns>プロパティの値をエルにしたもの</returns>
		public override string ToString()
		{
			// Formatting uses the current culture, so the output can vary with the thread's
			// culture. Base shows the runtime type name from object.ToString, and null properties
			// appear as empty text.
			return String.Format( CultureInfo.CurrentCulture,
"Base: {0}, " +
"DatePatternKind: {1}, ID: {2}, DatePattern: {3}, Culture: {4}, CalendarName: {5}, CalendarType: {6}, " +
"AMDesignator: {7}, PMDesignator: {8} ",
										base.ToString(),
										DatePatternKind, ID, DatePattern, Culture, CalendarName, CalendarType,
										AMDesignator, PMDesignator );
		}
	}
}
