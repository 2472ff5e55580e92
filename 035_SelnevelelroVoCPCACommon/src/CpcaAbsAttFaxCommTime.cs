using System;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A base class for attributes with Real Data Fax Communication Time
    /// </summary>
    public abstract class CpcaAbsAttFaxCommTime : CpcaAttribute
    {
        /// <summary>
        /// Unknown time setting method. 
        /// </summary>
        public void SetTimeUnknown() {
            // Writes the unknown marker into the time field. IsUnknownTime stays true until Time
            // is assigned again.
            m_data.SetTimeUnknown();
        }

        /// <summary>
        /// Returns the data structure. 
        /// </summary>
        public override CpcaObject Data {
            get { return m_data; }
        }

        /// <summary>
        /// Transmitting/Receiving start date and time. 
        /// </summary>
        public CpcaStructDateTime StartDateTime {
            get { return m_data.StartDateTime; }
            // Replaces the nested date structure object rather than copying values into the
            // existing one.
            set { m_data.StartDateTime = value; }
        }

        /// <summary>
        /// Communication time. 
        /// </summary>
        public TimeSpan Time {
            // Assigning a span overwrites the unknown marker in the same field.
            get { return m_data.Time; }
            set { m_data.Time = value; }
        }

        /// <summary>
        /// Is the communication time unknown? 
        /// </summary>
        public bool IsUnknownTime {
            get { return m_data.IsUnknownTime; }
        }

        /// <summary>
        /// Pattern classification at the time of reception. 
        /// </summary>
        public byte Format {
            get { return m_data.Format; }
            set { m_data.Format = value; }
        }

        CpcaStructFaxCommTime m_data = new CpcaStructFaxCommTime();
    }
}
