/*
 * Detail body of the fax transmission result report for event attribute 54. Its nineteen CPCA
 * members cover the job, the line and protocol used, the destination, two date-time stamps, an
 * elapsed time, page counts, three error codes and trailing extension bytes. Each property looks
 * up its member by name through the CpcaStructure base indexer and converts it to a plain .NET
 * value. The exceptions are the two date-time members, which are handed out as nested structures.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// イベント属性番号 54:ファックス送信結果のレポートのレポート詳細属性
    /// </summary>
    /// <remarks>
    /// 【CPCA規約ver.4.0対応】
    /// </remarks>
    public class CpcaStructEventReportFaxResult: CpcaStructure
    {
        public const string CLASS = "Class";
        public const string JOB = "Job";
        public const string JOB_IDENTIFIER = "JobIdentifier";
        public const string LINE = "Line";
        public const string COMM_TYPE = "CommType";
        public const string PROTOCOL = "Protocol";
        public const string REDIAL = "Redial";
        public const string SPEED_DIAL = "SpeedDial";
        public const string DESTINATION_NO = "DestinationNo";
        public const string DESTINATION_NAME = "DestinationName";
        public const string RECEIEVE_TIME = "ReceiveTime";
        public const string START_DATE = "StartDate";
        public const string TIME = "Time";
        public const string CONFIRM_PAGE = "ConfirmPage";
        public const string TOTAL_PAGE = "TotalPage";
        public const string ERR_CODE = "ErrCode";
        public const string DIAL_ERR_CODE = "DialErrCode";
        public const string ERR_DETAIL_CODE = "ErrDetailCode";
        public const string EXTENDED = "Extended";

        #region プライベートメンバ変数

        /// <summary>
        /// Nineteen names, each at the same position as its object in m_objects; the array is
        /// static and shared by all instances.
        /// </summary>
        private static readonly string[] m_names = new string[] {
            CLASS, JOB, JOB_IDENTIFIER, LINE, COMM_TYPE, PROTOCOL, REDIAL, SPEED_DIAL, DESTINATION_NO, 
            DESTINATION_NAME, RECEIEVE_TIME, START_DATE, TIME, CONFIRM_PAGE, TOTAL_PAGE, ERR_CODE,
            DIAL_ERR_CODE, ERR_DETAIL_CODE, EXTENDED
        };

        /// <summary>
        /// A fresh set of member objects for each instance, in the same order as m_names. Class is
        /// a CpcaUnsignedShort, Job and JobIdentifier are CpcaUnsignedLong, and Line through Redial
        /// are CpcaUnsignedByte. SpeedDial is a CpcaUnsignedShort, the two destination fields are
        /// CpcaString8CodeSet, and ReceiveTime and StartDate are CpcaStructDateTime. Time is a
        /// CpcaTime, the five page and error counts are CpcaUnsignedShort, and Extended is a
        /// CpcaField8.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[] {
            new CpcaUnsignedShort(),
            new CpcaUnsignedLong(),
            new CpcaUnsignedLong(),
            new CpcaUnsignedByte(),
            new CpcaUnsignedByte(),
            new CpcaUnsignedByte(),
            new CpcaUnsignedByte(),
            new CpcaUnsignedShort(),
            new CpcaString8CodeSet(),
            new CpcaString8CodeSet(),
            new CpcaStructDateTime(),
            new CpcaStructDateTime(),
            new CpcaTime(),
            new CpcaUnsignedShort(),
            new CpcaUnsignedShort(),
            new CpcaUnsignedShort(),
            new CpcaUnsignedShort(),
            new CpcaUnsignedShort(),
            new CpcaField8(),
        };

        #endregion プライベートメンバ変数
        #region 公開プロパティ

        public ushort Class
        {
            // If the entry is not the expected type, the as cast yields null and the access throws
            // NullReferenceException; every property below follows the same pattern.
            get { return (this[CLASS] as CpcaUnsignedShort).Value; }
            set { (this[CLASS] as CpcaUnsignedShort).Value = value; }
        }

        public uint Job
        {
            get { return (this[JOB] as CpcaUnsignedLong).Value; }
            set { (this[JOB] as CpcaUnsignedLong).Value = value; }
        }

        public uint JobIdentifier
        {
            get { return (this[JOB_IDENTIFIER] as CpcaUnsignedLong).Value; }
            set { (this[JOB_IDENTIFIER] as CpcaUnsignedLong).Value = value; }
        }

        public byte Line
        {
            get { return (this[LINE] as CpcaUnsignedByte).Value; }
            set { (this[LINE] as CpcaUnsignedByte).Value = value; }
        }

        public byte CommType
        {
            get { return (this[COMM_TYPE] as CpcaUnsignedByte).Value; }
            set { (this[COMM_TYPE] as CpcaUnsignedByte).Value = value; }
        }

        public byte Protocol
        {
            get { return (this[PROTOCOL] as CpcaUnsignedByte).Value; }
            set { (this[PROTOCOL] as CpcaUnsignedByte).Value = value; }
        }

        public byte Redial
        {
            get { return (this[REDIAL] as CpcaUnsignedByte).Value; }
            set { (this[REDIAL] as CpcaUnsignedByte).Value = value; }
        }

        public ushort SpeedDial
        {
            get { return (this[SPEED_DIAL] as CpcaUnsignedShort).Value; }
            set { (this[SPEED_DIAL] as CpcaUnsignedShort).Value = value; }
        }

        public string DestinationNo
        {
            // Text of a CpcaString8CodeSet; how the string is encoded or limited in length is up
            // to that class.
            get { return (this[DESTINATION_NO] as CpcaString8CodeSet).Text; }
            set { (this[DESTINATION_NO] as CpcaString8CodeSet).Text = value; }
        }

        public string DestinationName
        {
            get { return (this[DESTINATION_NAME] as CpcaString8CodeSet).Text; }
            set { (this[DESTINATION_NAME] as CpcaString8CodeSet).Text = value; }
        }

        public CpcaStructDateTime ReceiveTime
        {
            // Returns the nested date-time structure itself, so its DateTime or Span getter throws
            // InvalidOperationException if asked for the other form. The setter places a new
            // structure under RECEIEVE_TIME through the base indexer.
            get { return this[RECEIEVE_TIME] as CpcaStructDateTime; }
            set { this[RECEIEVE_TIME] = value; }
        }

        public CpcaStructDateTime StartDate
        {
            get { return this[START_DATE] as CpcaStructDateTime; }
            set { this[START_DATE] = value; }
        }

        public TimeSpan Time
        {
            // Exposes the CpcaTime member as a TimeSpan through its Span, unlike ReceiveTime and
            // StartDate, which are full date-time structures.
            get { return (this[TIME] as CpcaTime).Span; }
            set { (this[TIME] as CpcaTime).Span = value; }
        }

        public ushort ConfirmPage
        {
            get { return (this[CONFIRM_PAGE] as CpcaUnsignedShort).Value; }
            set { (this[CONFIRM_PAGE] as CpcaUnsignedShort).Value = value; }
        }

        public ushort TotalPage
        {
            // Page counts are two-byte unsigned values, so each is capped at 65535.
            get { return (this[TOTAL_PAGE] as CpcaUnsignedShort).Value; }
            set { (this[TOTAL_PAGE] as CpcaUnsignedShort).Value = value; }
        }

        public ushort ErrCode
        {
            get { return (this[ERR_CODE] as CpcaUnsignedShort).Value; }
            set { (this[ERR_CODE] as CpcaUnsignedShort).Value = value; }
        }

        public ushort DialErrCode
        {
            get { return (this[DIAL_ERR_CODE] as CpcaUnsignedShort).Value; }
            set { (this[DIAL_ERR_CODE] as CpcaUnsignedShort).Value = value; }
        }

        public ushort ErrDetailCode
        {
            get { return (this[ERR_DETAIL_CODE] as CpcaUnsignedShort).Value; }
            set { (this[ERR_DETAIL_CODE] as CpcaUnsignedShort).Value = value; }
        }

        public byte[] Extended
        {
            // Read-only: the raw bytes of the CpcaField8 member, returned as that object's Value.
            get { return (this[EXTENDED] as CpcaField8).Value; }
        }

        /// <summary>
        /// Hands the base class the name array; Objects below supplies the matching objects in the
        /// same order.
        /// </summary>
        protected override IList<string> Names
        {
            get { return m_names; }
        }

        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }

        #endregion 公開プロパティ
    }
}
