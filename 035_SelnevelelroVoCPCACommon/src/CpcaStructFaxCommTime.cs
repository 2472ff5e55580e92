using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A structure that has Real Data Fax Communication Time
    /// </summary>
    public class CpcaStructFaxCommTime : CpcaStructure
    {
        /// <summary>
        /// These names are the keys the indexer uses. Each one must also appear in m_names at the
        /// position of its field.
        /// </summary>
        public const string START_DATE = "StartDate";
        public const string TIME = "Time";
        public const string FORMAT = "Format";
        
        /// <summary>Unknown communication time set value</summary>
        public const uint TIME_UNKNOWN = 0xFFFFFFFF;
        
        /// <summary>
        /// Unknown time setting method. 
        /// </summary>
        public void SetTimeUnknown() {
            ((CpcaUnsignedLong)this[CpcaStructFaxCommTime.TIME]).Value = CpcaStructFaxCommTime.TIME_UNKNOWN;
        }

        /// <summary>
        /// Transmitting/Receiving start date. 
        /// </summary>
        public CpcaStructDateTime StartDateTime {
            get { return (CpcaStructDateTime)this[CpcaStructFaxCommTime.START_DATE]; }
            set { this[CpcaStructFaxCommTime.START_DATE] = value; }
        }

        /// <summary>
        /// Communication time. 
        /// </summary>
        public TimeSpan Time {
            // The time field is a CpcaTime. Span and the raw unsigned value read by IsUnknownTime
            // share that one field.
            get { return ((CpcaTime)this[CpcaStructFaxCommTime.TIME]).Span; }
            set { ((CpcaTime)this[CpcaStructFaxCommTime.TIME]).Span = value; }
        }

        /// <summary>
        /// Is the communication time unknown? 
        /// </summary>
        public bool IsUnknownTime {
            // The cast requires CpcaTime to be a CpcaUnsignedLong. The all-ones raw value
            // 0xFFFFFFFF means unknown, whatever Span would report.
            get { return ((CpcaUnsignedLong)this[CpcaStructFaxCommTime.TIME]).Value == CpcaStructFaxCommTime.TIME_UNKNOWN; }
        }

        /// <summary>
        /// Pattern classification at the time of reception. 
        /// </summary>
        public byte Format {
            get { return ((CpcaUnsignedByte)this[CpcaStructFaxCommTime.FORMAT]).Value; }
            set { ((CpcaUnsignedByte)this[CpcaStructFaxCommTime.FORMAT]).Value = value; }
        }
        
        /// <summary>
        /// The entries pair by index with m_names. Reordering one array without the other makes the
        /// accessors cast the wrong field.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[] {
            new CpcaStructDateTime(),
            new CpcaTime(),
            new CpcaUnsignedByte(),
        };
        /// <summary>
        /// Field list. 
        /// </summary>
        protected override IList<CpcaObject> Objects {
            get { return m_objects; }
        }
        
        static readonly string[] m_names = {
            START_DATE,
            TIME,
            FORMAT,
        };
        /// <summary>
        /// Field name list. 
        /// </summary>
        protected override IList<string> Names {
            get { return m_names; }
        }
    }
}
