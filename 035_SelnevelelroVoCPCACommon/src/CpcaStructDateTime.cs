/*
 * Holds a CPCA date-time as two members, a CpcaDate and a CpcaTime, registered under the names
 * Date and Time for the CpcaStructure base. The value is either absolute or relative, as reported
 * by the date part. DateTime and Span convert between those forms and .NET types, and each getter
 * throws InvalidOperationException when the date part is in the other form. The constructors
 * create the default pair first and then fill it through the matching setter.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// データクラス名：
    ///     <see cref="CpcaStructDateTime"/>
    /// </summary>
    /// <remarks>
    /// 【CPCA規約ver.4.0対応】
    /// </remarks>
    public class CpcaStructDateTime : CpcaStructure
    {
        public const string DATE = "Date";
        public const string TIME = "Time";

        #region プライベートメンバ変数

        /// <summary>
        /// Static and shared by all instances; each name sits at the same position as its object in
        /// m_objects.
        /// </summary>
        private static readonly string[] m_names = new string[] {
            DATE, TIME,
        };

        /// <summary>
        /// Per-instance, so each structure owns its own date and time objects.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[] {
            new CpcaDate(),
            new CpcaTime(),
        };

        #endregion プライベートメンバ変数
        
        #region 公開メソッド

        /// <summary>
        ///  <see cref="CpcaStructDateTime"/> クラスのインスタンスを初期化する。
        /// </summary>
        public CpcaStructDateTime() : base()
        {
        }

        /// <summary>
        /// 絶対時刻を使用して、 <see cref="CpcaStructDateTime"/> クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="i_datetime">絶対時刻</param>
        public CpcaStructDateTime(DateTime i_datetime)
            : this()
        {
            // this() runs first, so the setter writes into the default pair.
            DateTime = i_datetime;
        }

        /// <summary>
        /// 相対時刻を使用して、 <see cref="CpcaStructDateTime"/> クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="i_timespan">相対時刻</param>
        public CpcaStructDateTime(TimeSpan i_timespan)
            : this()
        {
            Span = i_timespan;
        }

        #endregion 公開メソッド

        #region 公開プロパティ

        /// <summary>
        /// 日付を取得する。
        /// </summary>
        public CpcaDate Date
        {
            // The as cast yields null if the entry under DATE is not a CpcaDate;
            // IsRelativeDateTime, IsRealDateTime, DateTime and Span would then throw
            // NullReferenceException.
            get { return this[DATE] as CpcaDate; }
        }

        /// <summary>
        /// 時刻を取得する。
        /// </summary>
        public CpcaTime Time
        {
            get { return this[TIME] as CpcaTime; }
        }

        /// <summary>
        /// この <see cref="CpcaStructDateTime"/> クラスのインスタンスが相対時刻を表すかどうかを示す値を取得する。
        /// </summary>
        /// <value>相対時刻を表す場合は true 、それ以外は false 。</value>
        public bool IsRelativeDateTime
        {
            get { return Date.IsRelativeDate; }
        }

        /// <summary>
        /// この <see cref="CpcaStructDateTime"/> クラスのインスタンスが絶対時刻を表すかどうかを示す値を取得する。
        /// </summary>
        public bool IsRealDateTime
        {
            get { return Date.IsRealDate; }
        }

        /// <summary>
        /// この <see cref="CpcaStructDateTime"/> クラスのインスタンスが示す絶対時刻を取得または設定する。
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                if (!IsRealDateTime)
                {
                    throw new InvalidOperationException();
                }

                // Adds Time.Span to Date.Date, so a time part of 13:45:30.250 lands that far into
                // the day given by the date part.
                return Date.Date + Time.Span;
            }
            set
            {
                // Only the year through the millisecond is passed on; ticks below one millisecond
                // and the DateTimeKind are dropped.
                Date.SetDate(value.Year, value.Month, value.Day);
                Time.SetTime(value.Hour, value.Minute, value.Second, value.Millisecond);
            }
        }

        /// <summary>
        /// この <see cref="CpcaStructDateTime"/> クラスのインスタンスが示す相対時刻を取得または設定する。
        /// </summary>
        public TimeSpan Span
        {
            get
            {
                if (!IsRelativeDateTime)
                {
                    throw new InvalidOperationException();
                }

                // Days from the date part plus the time part; for example, 2 days and 03:00:00
                // give a span of 2.03:00:00.
                return Date.Span + Time.Span;
            }
            set
            {
                // The span is split into its components: 1.02:03:04.005 sets Days to 1 and the
                // time to 2, 3, 4 and 5. A negative span gives negative components; for example,
                // -90 minutes gives hours -1 and minutes -30.
                Date.Days = value.Days;
                Time.SetTime(value.Hours, value.Minutes, value.Seconds, value.Milliseconds);
            }
        }

        #endregion 公開プロパティ

        #region 非公開プロパティ

        protected override IList<string> Names
        {
            get { return m_names; }
        }

        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }

        #endregion 非公開プロパティ

    }
}
