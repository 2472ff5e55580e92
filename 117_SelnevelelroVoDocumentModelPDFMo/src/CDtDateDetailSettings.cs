/*
 * Holds the detail settings of a date stamp inserted into a document: culture, calendar
 * information and type, format string, a fixed time with its on/off flag, AM/PM strings and a
 * default marker. All are kept as strings or booleans, with no parsing here. Clone returns an
 * independent shallow copy. ToString lists every field as name:value pairs separated by
 * semicolons.
 */
using System;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 日付差込みスタンプ詳細設定クラス
    /// </summary>
    public class CDtDateDetailSettings : ICloneable
    {
        #region properties member

        /// <summary>
        /// 指定カルチャ
        /// </summary>
        public string Culture { get; set; }

        /// <summary>
        /// 指定カレンダー
        /// </summary>
        public string CalendarInfo { get; set; }

        /// <summary>
        /// カレンダー種別
        /// </summary>
        public string CalendarType { get; set; }

        /// <summary>
        /// 日付情報
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// 指定時刻
        /// </summary>
        public string FixedTime { get; set; }

        /// <summary>
        /// 固定時刻挿入 
        /// </summary>
        public bool? IsFixedTime { get; set; }

        /// <summary>
        /// 午前文字
        /// </summary>
        public string AM { get; set; }

        /// <summary>
        /// 午後文字
        /// </summary>
        public string PM { get; set; }

        /// <summary>
        /// デフォルト
        /// </summary>
        public bool HasDefault { get; set; }

        #endregion public member

        #region Public Methods
        /// <summary>
        /// イニシャライザ
        /// </summary>
        public CDtDateDetailSettings()
        {
            Culture = null;
            CalendarInfo = null;
            CalendarType = null;
            Format = null;
            FixedTime = null;
            // IsFixedTime is nullable but starts as false rather than null, so a fresh instance
            // reads as not using a fixed time; null appears only when a caller assigns it.
            IsFixedTime = false;
            AM = null;
            PM = null;
            HasDefault = false;
        }

        /// <summary>
        /// IClonableのメソッド
        /// </summary>
        /// <returns>データ複製先</returns>
        public object Clone()
        {
            // MemberwiseClone copies each field, and since the members are immutable strings and
            // value types, changing the copy never affects the original. The as cast succeeds
            // because the clone has the same runtime type.
            return MemberwiseClone() as CDtDateDetailSettings;
        }


        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // StringBuilder.Append writes nothing for a null string or a null IsFixedTime, so an
            // unset member shows as an empty value after its label.
            StringBuilder data = new StringBuilder()
                .Append("Culture:").Append(Culture)
                .Append("; CalendarInfo:").Append(CalendarInfo)
                .Append("; CalendarType:").Append(CalendarType)
                .Append("; Format:").Append(Format)
                .Append("; FixedTime:").Append(FixedTime)
                .Append("; IsFixedTime:").Append(IsFixedTime)
                .Append("; AM:").Append(AM)
                .Append("; PM:").Append(PM);
            data.Append("; HasDefault:").Append(HasDefault);
            return data.ToString();
        }
        #endregion
    }
}
