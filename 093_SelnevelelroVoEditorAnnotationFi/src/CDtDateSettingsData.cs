/*
 * Holds the settings of one date-and-time input item and renders them as text: separate date and
 * time values, a custom format pattern, a culture name, a calendar, optional AM/PM designators and
 * range limits. The instance GetDateString merges Date and Time through the DateTime property and
 * hands everything to the static overload. That overload rewrites the pattern with
 * convertCorrectDateFormat, rejects it through CheckDateFormat, and formats with a culture whose
 * calendar and designators are replaced. CalendarName and CalendarType give string forms of the
 * calendar that CreateCalendar accepts to find it again. Equality and hashing ignore the range
 * limits.
 */
using System;
using System.Globalization;
using System.Text;
using System.Reflection;
using System.Linq;
using System.Windows;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
	///<summary>日付入力コンポーネント共有アイテム</summary>
	public class CDtDateSettingsData
	{
		/// <summary>固定時間フラグ</summary>
		/// <remarks>入力が可能ならtrue、不可能ならfalse。</remarks>
		public bool? IsFixedTime { get; set; }

		/// <summary>年ごよみ付き日付の取得</summary>
		/// <returns>年ごよみ付き日付</returns>
        public DateTime? DateTime
		{
			get
			{
                // Stays null unless both Date and Time have values. Year, month and day come from
                // Date, and hour through millisecond from Time, so Time's date part and any
                // sub-millisecond ticks are dropped.
                DateTime? dateTime = null;
                if (Date != null && Date.HasValue)
                {
                    if (Time != null && Time.HasValue)
                    {
                        dateTime = new DateTime(Date.Value.Year, Date.Value.Month, Date.Value.Day, Time.Value.Hour, Time.Value.Minute, Time.Value.Second, Time.Value.Millisecond);
                    }
                }
				return dateTime;
			}
		}

		/// <summary>年ごよみ付き日付</summary>
        public DateTime? Date { get; set; }

		/// <summary>時間</summary>
        public DateTime? Time { get; set; }

		/// <summary>書式</summary>
		public string DateFormat { get; set; }

		/// <summary>午前時刻表現</summary>
		/// <remarks>
		/// 未定義の場合、日本語カルチャーが午前時刻表現として適用される。未入力も無効。
		/// 入力した場合はカレンダーに依存しない時刻表現が出力される。
		/// </remarks>
		public string AMDesignator { get; set; }

		/// <summary>午後時刻表現</summary>
		/// <remarks>
		/// 未定義の場合、日本語カルチャーが午後時刻表現として適用される。未入力も無効。
		/// また、"午前"と"午後"を同様の値にすると不正な書式パターンが作成されます。（処理の流れ上、カスタムデートの作成・変更が出来ません。）
		/// 入力した場合はカレンダーに依存しない時刻表現が出力される。
		/// </remarks>
		public string PMDesignator { get; set; }

		/// <summary>年ごよみ情報</summary>
		public Calendar Calendar { get; set; }

		/// <summary>年ごよみクラス名</summary>
		public string CalendarName
		{
			get
			{
				// Empty rather than null when no calendar is set. The full type name is the same
				// string CreateCalendar compares against.
				var name = string.Empty;
				if (Calendar != null)
				{
					name = Calendar.GetType().FullName;
				}
				return name;
			}
		}

		/// <summary>年ごよみタイプ</summary>
		public string CalendarType
		{
			get
			{
				// Only a GregorianCalendar yields a value, the name of its GregorianCalendarTypes
				// member. Other calendar classes and a missing calendar give an empty string.
				var type = string.Empty;
				if (Calendar != null)
				{
					var cal = Calendar as GregorianCalendar;
					if (cal != null)
					{
						type = cal.CalendarType.ToString();
					}
				}
				return type;
			}
		}

		/// <summary>カルチャ―</summary>
		public string Culture { get; set; }

		/// <summary>設定可能な最大日付</summary>
		public DateTime MaxDateTime { get; set; }

		/// <summary>設定可能な最小日付</summary>
		public DateTime MinDateTime { get; set; }

		/// <summary>設定可能な年ごよみクラスでの最大日付</summary>
		public DateTime MaxCalendarSupportedDateTime { get; set; }

		/// <summary>設定可能な年ごよみクラスでの最小日付</summary>
		public DateTime MinCalendarSupportedDateTime { get; set; }


		/// <summary>コンストラクタ</summary>
		public CDtDateSettingsData()
		{
		}

		/// <summary>設定を満たす文字列取得</summary>
		/// <remarks>
		/// 書式設定が正しく、かつ正しい文字列を取得できたとき、それ以外の場合、
		/// 書式パターンをそのまま出力する。
		/// </remarks>
		/// <returns>継承文字列IDの共有アイテムから取得した文字列。</returns>
		public string GetDateString()
		{
			// Returns an empty string unless a non-empty DateFormat, both Date and Time, a
			// Calendar and a Culture are all present.
			string dateString = string.Empty;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

				if (!string.IsNullOrEmpty(DateFormat))
				{
                    if (DateTime != null && Calendar != null && Culture != null && DateFormat != null)
                    {
                        if (DateTime.HasValue)
                        {
                            dateString = GetDateString(DateTime.Value, DateFormat, Culture, Calendar, AMDesignator, PMDesignator);
                        }
                    }
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", dateString);
			}
			return dateString;
		}

		/// <summary>設定を満たす文字列取得</summary>
		/// <remarks>
		/// 書式設定が正しく、かつ正しい文字列を取得できたとき
		/// それ以外の場合は書式設定パラメータをそのまま返す。
		/// </remarks>
		/// <param name="i_dateTime">日付パラメータ</param>
		/// <param name="i_dateFormat">日付パラメータ</param>
		/// <param name="i_culture">カルチャ情報</param>
		/// <param name="i_calendar">年ごよみ情報</param>
		/// <param name="i_amDesignator">午前時刻表現</param>
		/// <param name="i_pmDesignator">午後時刻表現</param>
		/// <returns>引数情報より取得した文字列。</returns>
		public static string GetDateString( DateTime i_dateTime, string i_dateFormat, string i_culture, Calendar i_calendar, string i_amDesignator, string i_pmDesignator)
		{
			string dateString = string.Empty;
			try
			{
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", i_dateTime, i_dateFormat, i_culture, i_calendar, i_amDesignator, i_pmDesignator);

                if (!string.IsNullOrEmpty(i_dateFormat) && i_calendar != null && i_culture != null && i_dateFormat != null)
				{
					// The converted pattern is what DateTime.ToString receives. CheckDateFormat
					// gets the raw pattern and runs the same conversion itself before counting
					// quotes.
					var convertFormat = convertCorrectDateFormat(i_dateFormat);
					var checkResult = CheckDateFormat(i_dateFormat);
					// Passing false for useUserOverride keeps the named culture's formatting data
					// independent of the local user's regional settings.
					var culc = new CultureInfo(i_culture, false);
					culc.DateTimeFormat.Calendar = i_calendar;

					// The designators replace the culture's own only as a pair. If either one is
					// null, both stay as the culture defines them.
					if (i_amDesignator != null && i_pmDesignator != null)
					{
						culc.DateTimeFormat.AMDesignator = i_amDesignator;
						culc.DateTimeFormat.PMDesignator = i_pmDesignator;
					}

					// A pattern with an unclosed quote yields an empty string. A pattern that .NET
					// rejects with FormatException yields the raw, unconverted pattern as the
					// text.
					if (checkResult)
					{
						try
						{
							dateString = i_dateTime.ToString(convertFormat, culc);
						}
						catch (FormatException)
						{
							dateString = i_dateFormat;
						}
					}
				}
			}
			finally
			{
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", dateString);
			}
			return dateString;
		}

		/// <summary>年ごよみ生成</summary>
		/// <param name="i_calendarName">年ごよみ情報のクラス名</param>
		/// <param name="i_calendarType">年ごよみ情報の元号</param>
		/// <param name="i_cultureName">カルチャー名</param>
		/// <returns>作成した年ごよみ情報</returns>
		public static Calendar CreateCalendar(string i_calendarName, string i_calendarType, string i_cultureName)
		{
			// Returns null when the class name or culture name is empty, or when no optional
			// calendar of the culture matches. An unknown culture name makes the CultureInfo
			// constructor throw.
			Calendar cal = null;
			if (!string.IsNullOrEmpty(i_calendarName) && !string.IsNullOrEmpty(i_cultureName))
			{
				var ignoreCalendarType = string.IsNullOrEmpty(i_calendarType);
				CultureInfo cultureInfo = new CultureInfo(i_cultureName);

				// A culture can list several GregorianCalendar instances that differ only in
				// CalendarType, so for those the type string must parse to the same enum member.
				// An empty type skips every Gregorian candidate, and Enum.Parse throws for a name
				// that is not a member. The first match wins.
				foreach (var calendar in cultureInfo.OptionalCalendars)
				{
					if (calendar.GetType().FullName == i_calendarName)
					{
						var g = calendar as GregorianCalendar;
						if (g != null)
						{
							if (ignoreCalendarType)
							{
								continue;
							}
							var genkakuType = (GregorianCalendarTypes) Enum.Parse(typeof(GregorianCalendarTypes), i_calendarType);
							if (g.CalendarType != genkakuType)
							{
								continue;
							}
						}
						cal = calendar;
						break;
					}
				}
			}
			return cal;
		}

		/// <summary>年ごよみ設定</summary>
		/// <param name="i_calendarName">年ごよみ情報のクラス名</param>
		/// <param name="i_calendarType">年ごよみ情報の元号</param>
		/// <param name="i_cultureName">カルチャー名</param>
		public void SetCalender(string i_calendarName, string i_calendarType, string i_cultureName)
		{
			// A failed lookup stores null, clearing any previous calendar.
			Calendar = CreateCalendar(i_calendarName, i_calendarType, i_cultureName);
		}

		/// <summary>書式の正当性確認</summary>
		/// <returns>正当な書式ならtrue、そうでないならfalse</returns>
		public static bool CheckDateFormat(string i_dateFormat)
		{
			// Null input counts as valid. Only a quote still open at the end of the converted
			// pattern gives false.
			var isOk = true;
			try
			{
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_dateFormat);

                if (i_dateFormat != null)
				{
					// ignore1byte marks a single-quoted span and ignore2byte a double-quoted span.
					// A quote of the other kind inside a span is literal and toggles nothing. For
					// example, yyyy'abc ends with ignore1byte true and fails, while yyyy'abc'
					// passes.
					var ignore1byte = false;
					var ignore2byte = false;
					var backSlfash = false;
					var convertFormat = convertCorrectDateFormat(i_dateFormat);

					for (int i = 0; i < convertFormat.Length; i++)
					{
						var c = convertFormat[i];

						if (!backSlfash)
						{
							if (Equals(c, '\"'))
							{
								if (!ignore1byte)
								{
									ignore2byte = ignore2byte ? false : true;
								}
							}
							else if (Equals(c, '\''))
							{
								if (!ignore2byte)
								{
									ignore1byte = ignore1byte ? false : true;
								}
							}
							else if (Equals(c, '\\'))
							{
								backSlfash = true;
							}
						}
						else
						{
							backSlfash = false;
						}
					}

					if ((ignore2byte || ignore1byte))
					{
						isOk = false;
					}
				}
			}
			finally
			{
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isOk);
			}

			return isOk;
		}

		/// <summary>書式パターンの'をノーマルな文字列に変換する</summary>
		/// <param name="i_dateFormat">書式パターン</param>
		public static string convertCorrectDateFormat(string i_dateFormat)
		{
			string correctPattern = string.Empty;
			try
			{
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_dateFormat);

                if (i_dateFormat != null)
				{
					// Every backslash is doubled, so in the final pattern each backslash prints as
					// itself. Because backslashes now come in pairs, backSlfash is set and cleared
					// within each pair and never covers a quote; for example, a\b becomes a\\b.
					var l_strCount = new StringBuilder();
					foreach (char c in i_dateFormat)
					{
						l_strCount.Append(c);
						if (Equals(c, '\\'))
						{
							l_strCount.Append(c);
						}
					}
					correctPattern = l_strCount.ToString();

					// This pass finds each pair of identical adjacent quotes outside a span of the
					// other quote kind and marks the pair's first position in l_strAry. Unmarked
					// positions keep the default char. For example, in yyyy'' index 4 is marked
					// because the quote at index 5 follows a quote.
					var ignore2byte = false;
					var ignore1byte = false;
					var backSlfash = false;
					var befChar = ' ';
					var l_strAry = new char [correctPattern.Length];

					for (int i = 0; i < correctPattern.Length; i++)
					{
						var c = correctPattern[i];

						if (!backSlfash)
						{
							if (Equals(c, '\"'))
							{
								if (!ignore1byte)
								{
									if (Equals(befChar, '\"'))
									{
										l_strAry[i - 1] = '\"';
									}
									ignore2byte = ignore2byte ? false : true;
								}
							}
							else if (Equals(c, '\''))
							{
								if (!ignore2byte)
								{
									if (Equals(befChar, '\''))
									{
										l_strAry[i - 1] = '\'';
									}
									ignore1byte = ignore1byte ? false : true;
								}
							}
							else if (Equals(c, '\\'))
							{
								backSlfash = true;
							}
						}
						else
						{
							backSlfash = false;
						}
						befChar = c;
					}

					// Each marked pair is rewritten as one quote wrapped in the other quote kind,
					// so '' becomes "'" and "" becomes '"', each printing one literal quote. The
					// i++ skips the pair's second character, and unmarked positions copy
					// correctPattern at the same index; for example, yyyy'' becomes yyyy"'".
					StringBuilder l_strCount2 = new StringBuilder();

					for (int i = 0; i < l_strAry.Length; i++)
					{
						char c = l_strAry[i];
						if (Equals(c, '\"'))
						{
							l_strCount2.Append("'\"'");
							i++;
						}
						else if (Equals(c, '\''))
						{
							l_strCount2.Append("\"'\"");
							i++;
						}
						else
						{
							l_strCount2.Append(correctPattern[i]);
						}
					}
					correctPattern = l_strCount2.ToString();

					// .NET reads a one-character pattern as a standard format specifier, so the %
					// prefix forces the custom meaning. For example, d becomes %d and prints the
					// day number instead of the short date.
					if (correctPattern.Length == 1)
					{
						correctPattern = String.Format(CultureInfo.InvariantCulture, "%{0}", correctPattern);
					}
				}
			}
			finally
			{
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", correctPattern);
			}

			return correctPattern;
		}

		/// <summary>クローン作成</summary>
		/// <returns>作成したクローンのインスタンス</returns>
		public CDtDateSettingsData Clone()
		{
			// The calendar is copied with Calendar.Clone instead of being shared. CalendarName and
			// CalendarType are computed from it, so they need no assignment.
			CDtDateSettingsData res = null;
			try
			{
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				res = new CDtDateSettingsData();

				res.IsFixedTime = IsFixedTime;
				res.DateFormat = DateFormat;
				res.Date = Date;
				res.Time = Time;
				res.AMDesignator = AMDesignator;
				res.PMDesignator = PMDesignator;
				res.Culture = Culture;

				if (Calendar != null)
				{
					res.Calendar = Calendar.Clone() as Calendar;
				}

				res.MaxDateTime = MaxDateTime;
				res.MinDateTime = MinDateTime;
				res.MaxCalendarSupportedDateTime = MaxCalendarSupportedDateTime;
				res.MinCalendarSupportedDateTime = MinCalendarSupportedDateTime;
			}
			finally
			{
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", res);
			}
			return res;
		}

		/// <summary>プロパティの値をエルにしたものを返す</summary>
		/// <returns>プロパティの値をエルにしたもの</returns>
		public override string ToString()
		{
			// Base shows the runtime type name from object.ToString. DateTime and the calendar
			// strings are computed again on each call.
			return String.Format( CultureInfo.CurrentCulture,
"Base: {0}, " +
"IsFixedTime: {1}, DateTime: {2}, Date: {3}, Time: {4}, " +
"DateFormat: {5}, AMDesignator: {6}, PMDesignator: {7}, " +
"CalendarName: {8} CalendarType: {9}, Culture: {10}, " +
"MaxDateTime: {11}, MaxCalendarSupportedDateTime: {12}, " +
"MinDateTime: {13}, MinCalendarSupportedDateTime: {14}",
										base.ToString(),
										IsFixedTime, DateTime, Date, Time,
										DateFormat, AMDesignator, PMDesignator,
										CalendarName, CalendarType, Culture,
										MaxDateTime, MaxCalendarSupportedDateTime,
										MinDateTime, MinCalendarSupportedDateTime);
		}

		/// <summary>Equalsメソッドをオーバーライド</summary>
		/// <param name="obj">比較対象</param>
		/// <returns>引数と同値ならtrue、ちがうならfalse</returns>
		public override bool Equals(object obj)
		{
			// Null or any other type is unequal. Otherwise the settings and the date and time
			// parts must all match, while the four range limits are not compared.
			var res = false;
			var data = obj as CDtDateSettingsData;
			if (data != null)
			{
				res = equalsWithoutDateTime(data);
				if (res)
				{
					res = equalsDateTime(data);
				}
			}
			return res;
		}

		/// <summary>DateTimeを除いて比較</summary>
		/// <param name="i_dateSettingsData">比較対象データ</param>
		/// <returns>引数と同値ならtrue、ちがうならfalse</returns>
		public bool EqualsWithoutDateTime(CDtDateSettingsData i_dateSettingsData)
		{
			// Null gives false. This is the public form of the settings-only comparison that
			// Equals and IsComparable run first.
			var res = false;
			if (i_dateSettingsData != null)
			{
				res = equalsWithoutDateTime(i_dateSettingsData);
			}
			return res;
		}

		/// <summary>ハッシュ関数のオーバーライド</summary>
		/// <remarks>比較対象アイテムのハッシュ値より作成する。</remarks>
		/// <returns>ハッシュ値</returns>
		public override int GetHashCode()
		{
			// Hashes the members Equals compares, with Date reduced to its date part and Time to
			// its time of day, so values equal under equalsDateTime hash alike. CalendarName and
			// CalendarType are never null, so their branches always run.
			int hashValue = 0;
			if (IsFixedTime != null)
			{
				hashValue ^= IsFixedTime.GetHashCode();
			}
            if (Date != null)
            {
                hashValue ^= Date.Value.Date.GetHashCode();
            }
            if (Time != null)
            {
                hashValue ^= Time.Value.TimeOfDay.GetHashCode();
            }
			if (DateFormat != null)
			{
				hashValue ^= DateFormat.GetHashCode();
			}
			if (AMDesignator != null)
			{
				hashValue ^= AMDesignator.GetHashCode();
			}
			if (PMDesignator != null)
			{
				hashValue ^= PMDesignator.GetHashCode();
			}
			if (Calendar != null)
			{
				hashValue ^= Calendar.AlgorithmType.GetHashCode();
			}
			if (CalendarName != null)
			{
				hashValue ^= CalendarName.GetHashCode();
			}
			if (CalendarType != null)
			{
				hashValue ^= CalendarType.GetHashCode();
			}
			if (Culture != null)
			{
				hashValue ^= Culture.GetHashCode();
			}
			return hashValue;
		}

		/// <summary>指定共通アイテム情報と同一か。</summary>
		/// <param name="i_targetData">比較先の情報</param>
		/// <returns>指定情報と同一ならtrue、それ以外はfalse</returns>
		public bool IsComparable(CDtDateSettingsData i_targetData)
		{
			// Time values matter only when IsFixedTime is true. When it is false or null, items
			// with equal settings but different dates count as comparable. Only this instance's
			// flag is read, but equalsWithoutDateTime has already required both flags to be equal.
			bool res = false;
			if (i_targetData != null)
			{
				res = equalsWithoutDateTime(i_targetData);
				if (res)
				{
					if (IsFixedTime == true)
					{
						res = equalsDateTime(i_targetData);
					}
				}
			}
			return res;
		}

		/// <summary>DateTime以外が同じか比較</summary>
		/// <param name="i_targetData">比較対象データ</param>
		/// <returns>引数と同値ならtrue、ちがうならfalse</returns>
		private bool equalsWithoutDateTime(CDtDateSettingsData i_targetData)
		{
			// Each check runs only while all earlier ones matched. Calendars match when
			// AlgorithmType, class name and Gregorian type all agree, and a calendar set on only
			// one side is a mismatch. Two nulls count as equal.
			var res = false;
			if (i_targetData != null)
			{
				res = Equals(IsFixedTime, i_targetData.IsFixedTime);
				if (res)
				{
					res = Equals(DateFormat, i_targetData.DateFormat);
				}
				if (res)
				{
					res = Equals(AMDesignator, i_targetData.AMDesignator);
				}
				if (res)
				{
					res = Equals(PMDesignator, i_targetData.PMDesignator);
				}
				if (res)
				{
					if (Calendar != null && i_targetData.Calendar != null)
					{
						res = Calendar.AlgorithmType.Equals(i_targetData.Calendar.AlgorithmType);
					}
					else if (Calendar == null && i_targetData.Calendar == null)
					{
						res = true;
					}
					else
					{
						res = false;
					}
				}
				if (res)
				{
					res = Equals(CalendarName, i_targetData.CalendarName);
				}
				if (res)
				{
					res = Equals(CalendarType, i_targetData.CalendarType);
				}
				if (res)
				{
					res = Equals(Culture, i_targetData.Culture);
				}
			}
			return res;
		}

		/// <summary>DateTimeのみを比較</summary>
		/// <param name="i_targetData">比較対象データ</param>
		/// <returns>引数と同値ならtrue、ちがうならfalse</returns>
		private bool equalsDateTime(CDtDateSettingsData i_targetData)
		{
			// Both sides must agree on whether Date and Time have values. Where they do, only
			// Date's calendar date and Time's time of day are compared.
			var res = false;
			if (i_targetData != null)
			{
                res = Equals(Date.HasValue, i_targetData.Date.HasValue);
                if (res)
                {
                    if (Date.HasValue)
                    {
                        res = Date.Value.Date.Equals(i_targetData.Date.Value.Date);
                    }
                }
                if (res)
                {
                    res = Equals(Time.HasValue, i_targetData.Time.HasValue);
                    if (res)
                    {
                        if (Time.HasValue)
                        {
                            res = Time.Value.TimeOfDay.Equals(i_targetData.Time.Value.TimeOfDay);
                        }
                    }
                }
			}
			return res;
		}
	}
}
