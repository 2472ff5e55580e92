/*
 * Exposes a component-state-change event report as a CPCA attribute with ID 0x0098 (decimal 152).
 * Every field lives in one CpcaStructEventReportComponentStateChanged3 instance, and each property
 * reads or writes that structure directly. Data hands the same instance to whatever encodes or
 * decodes the attribute, so decoded values show up in the properties with no copying step.
 * ToDictionary and Add act only on the structure's Extended attribute list.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;


namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaEvent00152_ReportComponentStateChanged3 : CpcaAttribute
    {
        /// <summary>
        /// Attribute ID.
        /// </summary>
        public const ushort ID = 0x0098;

        /// <summary>
        /// Returns the value associated with the attribute ID.
        /// </summary>
        /// <param name="i_map"></param>
        public IDictionary<ushort, CpcaAttribute> ToDictionary(IDictionary<ushort, Type> i_map)
        {
            // Delegates to the structure, which calls Extended.ToDictionary with a null second
            // argument, so only the attributes in the extension list are decoded, never the fixed
            // fields.
            return this.m_data.ToDictionary(i_map);
        }

        /// <summary>
        /// Add Attribute.
        /// </summary>
        /// <param name="i_attribute"></param>
        public void Add(CpcaAttribute i_attribute)
        {
            // Appends to the Extended list of m_data; the fixed fields are set through the
            // properties instead.
            this.m_data.Add(i_attribute);
        }

        #region Public property

        /// <summary>
        /// Attribute ID.
        /// </summary>
        public override ushort AttributeId
        {
            get
            {
                return CpcaEvent00152_ReportComponentStateChanged3.ID;
            }
        }

        /// <summary>
        /// Attribute.
        /// </summary>
        public override CpcaObject Data
        {
            get
            {
                // Returns the live structure, not a copy, so encoding it reflects every property
                // change made before the call.
                return this.m_data;
            }
        }

        /// <summary>
        /// Created once per attribute object and never replaced, so Data and every property refer
        /// to the same structure.
        /// </summary>
        private CpcaStructEventReportComponentStateChanged3 m_data
            = new CpcaStructEventReportComponentStateChanged3();

        /// <summary>
        /// Class ID.
        /// </summary>
        public UInt16 Class
        {
            get
            {
                return this.m_data.Class;
            }
            set
            {
                this.m_data.Class = value;
            }
        }

        /// <summary>
        /// Component.
        /// </summary>
        public UInt32 Component
        {
            get
            {
                return this.m_data.Component;
            }
            set
            {
                this.m_data.Component = value;
            }
        }

        /// <summary>
        /// Component Status.
        /// </summary>
        public byte State
        {
            get
            {
                return this.m_data.State;
            }
            set
            {
                this.m_data.State = value;
            }
        }

        /// <summary>
        /// Reason.
        /// </summary>
        public byte Reason
        {
            get
            {
                return this.m_data.Reason;
            }
            set
            {
                this.m_data.Reason = value;
            }
        }

        /// <summary>
        /// Error status code list.
        /// </summary>
        public List<uint> StatusCodeList
        {
            get
            {
                // The structure rebuilds this list on each read with ConvertAll over its
                // CpcaUnsignedLong items, so adding to or editing the returned list leaves the
                // encoded data unchanged.
                return this.m_data.StatusCodeList;
            }
        }

        /// <summary>
        /// Number of errors.
        /// </summary>
        public int StatusCodeListCount
        {
            get
            {
                // Counting also converts the whole list, so each read makes one pass over the
                // status codes.
                return this.m_data.StatusCodeListCount;
            }
        }

        /// <summary>
        /// Maximum important error code.
        /// </summary>
        public UInt32 HintPriorityCode
        {
            get
            {
                return this.m_data.HintPriorityCode;
            }
            set
            {
                this.m_data.HintPriorityCode = value;
            }
        }

        /// <summary>
        /// Offline state.
        /// </summary>
        public byte OnlineState
        {
            get
            {
                return this.m_data.OnlineState;
            }
            set
            {
                this.m_data.OnlineState = value;
            }
        }

        /// <summary>
        /// Attribute list for extension.
        /// </summary>
        public CpcaStructAttributeInformationList16 Extended
        {
            get
            {
                // No setter: the extension list object stays fixed, and attributes go into it
                // through Add.
                return this.m_data.Extended;
            }
        }

        #endregion
        

    }
}
