/*
 * Event attribute 54, a fax transmission result report, wraps one CpcaStructEventReportFaxResult
 * and forwards each property to it. Data returns that same structure, so the typed properties here
 * and the generic structure view stay in step. The class adds no checks or conversions of its own;
 * value ranges and failure cases come from the structure's member objects.
 */
using System;
using Selnevel.elroVo.CPCA.Common.Data;


namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 属性番号 54 : ファックス送信結果のレポート
    /// 構成データ番号 00006 (<see cref="CpcaStructEventReportFaxResult"/>)
    /// </summary>
    public class CpcaEvent00054_ReportFaxResult : Attribute.CpcaAttribute
    {
        /// <summary>
        /// Created with the instance and handed out by Data; every property below reads or writes
        /// this one object.
        /// </summary>
        private CpcaStructEventReportFaxResult m_data = new CpcaStructEventReportFaxResult();

        public const ushort ID = 54;

        #region 公開プロパティ
        public override ushort AttributeId
        {
            get { return ID; }
        }

        public override CpcaObject Data
        {
            get { return m_data; }
        }

        public ushort Class
        {
            get { return m_data.Class; }
            set { m_data.Class = value; }
        }

        public uint Job
        {
            get { return m_data.Job; }
            set { m_data.Job = value; }
        }

        public uint JobIdentifier
        {
            get { return m_data.JobIdentifier; }
            set { m_data.JobIdentifier = value; }
        }

        public byte Line
        {
            get { return m_data.Line; }
            set { m_data.Line = value; }
        }

        public byte CommType
        {
            get { return m_data.CommType; }
            set { m_data.CommType = value; }
        }

        public byte Protocol
        {
            get { return m_data.Protocol; }
            set { m_data.Protocol = value; }
        }

        public byte Redial
        {
            get { return m_data.Redial; }
            set { m_data.Redial = value; }
        }

        public ushort SpeedDial
        {
            get { return m_data.SpeedDial; }
            set { m_data.SpeedDial = value; }
        }

        public string DestinationNo
        {
            get { return m_data.DestinationNo; }
            set { m_data.DestinationNo = value; }
        }

        public string DestinationName
        {
            get { return m_data.DestinationName; }
            set { m_data.DestinationName = value; }
        }

        /// <summary>
        /// Get returns the nested CpcaStructDateTime itself, so callers can change it in place; set
        /// hands a new one to the structure's ReceiveTime setter. StartDate works the same way.
        /// </summary>
        public CpcaStructDateTime ReceiveTime
        {
            get { return m_data.ReceiveTime; }
            set { m_data.ReceiveTime = value; }
        }

        public CpcaStructDateTime StartDate
        {
            get { return m_data.StartDate; }
            set { m_data.StartDate = value; }
        }

        /// <summary>
        /// A duration rather than a point in time: it maps to the structure's CpcaTime member
        /// through its Span, unlike ReceiveTime and StartDate, which are full date-time structures.
        /// </summary>
        public TimeSpan Time
        {
            get { return m_data.Time; }
            set { m_data.Time = value; }
        }

        public ushort ConfirmPage
        {
            get { return m_data.ConfirmPage; }
            set { m_data.ConfirmPage = value; }
        }

        public ushort TotalPage
        {
            get { return m_data.TotalPage; }
            set { m_data.TotalPage = value; }
        }

        /// <summary>
        /// The three error codes are separate two-byte values, so each ranges from 0 to 65535 and
        /// they are set independently.
        /// </summary>
        public ushort ErrCode
        {
            get { return m_data.ErrCode; }
            set { m_data.ErrCode = value; }
        }

        public ushort DialErrCode
        {
            get { return m_data.DialErrCode; }
            set { m_data.DialErrCode = value; }
        }

        public ushort ErrDetailCode
        {
            get { return m_data.ErrDetailCode; }
            set { m_data.ErrDetailCode = value; }
        }

        /// <summary>
        /// Read-only here; the raw extension bytes come from the structure's CpcaField8 member.
        /// </summary>
        public byte[] Extended
        {
            get { return m_data.Extended; }
        }

        #endregion 公開プロパティ
    }
}
