/*
 * Carries the formatting used when field values are output: a NumberFormatInfo, a date-time format
 * object, and two flags for whether zero numbers and zero currency values are written. The nested
 * CDtOutputStyle builds its formats from the current thread culture. CDtOutputStyleSetting's
 * default constructor instead uses a culture-independent NumberFormatInfo and leaves both flags
 * false. The copy constructor and Clone copy the flags and pass the same format objects along, so
 * a clone shares its NumberFormatInfo with the source.
 */
using System;
using System.Reflection;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
    /// <summary>
    /// 出力時のスタイル設定クラス
    /// </summary>
    public class CDtOutputStyleSetting
    {
        /// <summary>
        /// 出力時のスタイルのメンバ変数
        /// </summary>
        internal class CDtOutputStyle
        {
            #region" メンバ変数 "
            // 数値フォーマット
            private NumberFormatInfo m_NumberFormat;

            // 日時フォーマット
            private CDtDateTimeFormatInfo m_DateTimeFormat;
            #endregion

            #region" プロパティ "

            /// <summary>
            /// 数値フォーマットを取得する
            /// </summary>
            public NumberFormatInfo NumberFormat
            {
                get
                {
                    return m_NumberFormat;
                }
            }

            /// <summary>
            /// 日時フォーマットを取得する
            /// </summary>
            public CDtDateTimeFormatInfo DateTimeFormat
            {
                get
                {
                    return m_DateTimeFormat;
                }
            }

            #endregion

            #region" 定数 "

            #region" IsNumberZeroOutput """

            /// <summary>
            /// 数値の0出力フラグのデフォルト値
            /// </summary>
            public const Boolean IS_NUMBER_ZERO_OUTPUT = true;

            #endregion

            #region" IsCurrencyZeroOutput """

            /// <summary>
            /// 通貨の0出力フラグのデフォルト値
            /// </summary>
            public const Boolean IS_CURRENCY_ZERO_OUTPUT = true;

            #endregion
            #endregion

            #region" コンストラクタ "
            /// <summary>
            /// 出力時のスタイルのコンストラクタ
            /// </summary>
            public CDtOutputStyle()
            {
                // 数値書式
                m_NumberFormat = (System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.Clone() as System.Globalization.NumberFormatInfo);

                // 日時書式
                CultureInfo currentcultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
                // Both this and currentcultureInfo read the thread culture at construction time,
                // so later culture changes do not affect this style. The number format above is a
                // clone, which is writable even when the culture's own is read-only, and edits to
                // it do not reach the culture.
                DateTimeFormatInfo dtFormatInto = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;
                m_DateTimeFormat = new CDtDateTimeFormatInfo();
                m_DateTimeFormat.CultureName = currentcultureInfo.Name;
                // The calendar is kept as a type name, for example
                // "System.Globalization.GregorianCalendar" under en-US.
                m_DateTimeFormat.CalendarClassName = currentcultureInfo.DateTimeFormat.Calendar.GetType().FullName;
                // DateAndTime is set whatever the culture is.
                m_DateTimeFormat.DateTime = DtDateTime.DateAndTime;
                // Only the short patterns are taken. Under en-US these are "M/d/yyyy" and "h:mm
                // tt", with "AM" and "PM" designators.
                m_DateTimeFormat.DatePattern = dtFormatInto.ShortDatePattern;
                m_DateTimeFormat.TimePattern = dtFormatInto.ShortTimePattern;
                m_DateTimeFormat.AMDesignator = dtFormatInto.AMDesignator;
                m_DateTimeFormat.PMDesignator = dtFormatInto.PMDesignator;
            }
            #endregion
        }

        #region" メンバ変数 "

        // 数値フォーマット
        private NumberFormatInfo m_NumberFormatInfo;

        // 日時フォーマット
        private CDtDateTimeFormatInfo m_DateTimeFormat;

        // 数値の0出力フラグ
        private Boolean m_IsNumberZeroOutput;

        // 通貨の0出力フラグ
        private Boolean m_IsCurrencyZeroOutput;

        #endregion

        #region" プロパティ "

        /// <summary>
        /// 数値フォーマットを取得・設定する
        /// </summary>
        public NumberFormatInfo NumberFormatInfo
        {
            get
            {
                return m_NumberFormatInfo;
            }
            set
            {
                m_NumberFormatInfo = value;
            }
        }

        /// <summary>
        /// 日時フォーマットを取得・設定する
        /// </summary>
        public CDtDateTimeFormatInfo DateTimeFormat
        {
            get
            {
                return m_DateTimeFormat;
            }
            set
            {
                m_DateTimeFormat = value;
            }
        }

        /// <summary>
        /// 数値の0出力フラグを取得・設定する
        /// </summary>
        public Boolean IsNumberZeroOutput
        {
            set
            {
                m_IsNumberZeroOutput = value;
            }
            get
            {
                return m_IsNumberZeroOutput;
            }
        }

        /// <summary>
        /// 通貨の0出力フラグを取得・設定する
        /// </summary>
        public Boolean IsCurrencyZeroOutput
        {
            set
            {
                m_IsCurrencyZeroOutput = value;
            }
            get
            {
                return m_IsCurrencyZeroOutput;
            }
        }

        #endregion

        #region" コンストラクタ、デストラクタ "

        /// <summary>
        /// 出力スタイル設定のデフォルトコンストラクタ
        /// </summary>
        internal CDtOutputStyleSetting()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // new NumberFormatInfo() is culture-independent, not the current culture. The
                // zero-output flags stay at bool's default of false, not the true values declared
                // as constants in CDtOutputStyle.
                NumberFormatInfo = new NumberFormatInfo();
                DateTimeFormat = new CDtDateTimeFormatInfo();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 出力スタイル設定のコンストラクタ
        /// </summary>
        public CDtOutputStyleSetting(CDtOutputStyleSetting i_OutputStyleSetting)
            : this(i_OutputStyleSetting.NumberFormatInfo, i_OutputStyleSetting.DateTimeFormat,
            i_OutputStyleSetting.m_IsNumberZeroOutput, i_OutputStyleSetting.m_IsCurrencyZeroOutput)
        {
            try
            {
                // The chained call reads the source's fields directly, so a null source fails
                // there before this body runs.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_OutputStyleSetting);

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 出力スタイル設定のコンストラクタ
        /// </summary>
        /// <param name="i_NumberFormatInfo">数値フォーマット</param>
        /// <param name="i_DateTimeFormat">日時フォーマット</param>
        /// <param name="i_IsNumberZeroOutput">数値の0出力フラグ</param>
        /// <param name="i_IsCurrencyZeroOutput">通貨の0出力フラグ</param>
        public CDtOutputStyleSetting(NumberFormatInfo i_NumberFormatInfo, CDtDateTimeFormatInfo i_DateTimeFormat, Boolean i_IsNumberZeroOutput, Boolean i_IsCurrencyZeroOutput)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_NumberFormatInfo, i_DateTimeFormat, i_IsNumberZeroOutput, i_IsCurrencyZeroOutput);

                // Stored as given, with no null check or copy. A caller that later edits the
                // NumberFormatInfo it passed changes this setting as well.
                m_NumberFormatInfo = i_NumberFormatInfo;
                m_DateTimeFormat = i_DateTimeFormat;
                m_IsNumberZeroOutput = i_IsNumberZeroOutput;
                m_IsCurrencyZeroOutput = i_IsCurrencyZeroOutput;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 出力スタイル設定のデストラクタ
        /// </summary>
        ~CDtOutputStyleSetting()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region" 非パブリックメソッド "

        /// <summary>
        /// 出力スタイル設定のクローンを作成する
        /// </summary>
        /// <returns></returns>
        internal CDtOutputStyleSetting Clone()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // A shallow copy: the flags are copied by value, and the NumberFormatInfo instance
                // is shared with the source.
                return new CDtOutputStyleSetting(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
