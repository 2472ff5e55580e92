using System;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A base class for attributes with year/month/day/hour/minute/second
    /// </summary>
    public abstract class CpcaAbsAttDateTime : CpcaAttribute
    {
        /// <summary>
        /// Returns the data structure. 
        /// </summary>
        public override CpcaObject Data {
            get { return m_data; }
        }

        /// <summary>
        /// Date and time value. 
        /// </summary>
        public DateTime DateTime {
            get { return m_data.DateTime; }
            set { m_data.DateTime = value; }
        }

        /// <summary>
        /// Time difference value. 
        /// </summary>
        public TimeSpan Span {
            // DateTime and Span are two views of the one structure. Check IsRealDateTime or
            // IsRelativeDateTime to learn which one holds the meaningful value.
            get { return m_data.Span; }
            set { m_data.Span = value; }
        }

        /// <summary>
        /// Is it a date and time value? 
        /// </summary>
        public bool IsRealDateTime {
            get { return m_data.IsRealDateTime; }
        }
        
        /// <summary>
        /// Is it a time difference value? 
        /// </summary>
        public bool IsRelativeDateTime {
            get { return m_data.IsRelativeDateTime; }
        }
        
        /// <summary>
        /// Data returns this instance, so decoding fills the same object that the properties read.
        /// </summary>
        CpcaStructDateTime m_data = new CpcaStructDateTime();
    }
}
