/*
 * Exposes a job-state-change event report as a CPCA attribute with ID 0x009A (decimal 154). Every
 * field is stored in one CpcaStructEvenReportJobStateChanged3 instance, and the properties are
 * thin pass-throughs to that structure. Data returns the same instance, so decoding fills the
 * values the properties read, and encoding picks up whatever was set. ToDictionary and Add are
 * also passed straight to the structure.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;


namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Compared with the component-state report, Job and CompClass identify the job and its
    /// component, and ClientJobId is a whole structure that can be replaced through its setter.
    /// </summary>
    public class CpcaEvent00154_ReportJobStateChanged3 : CpcaAttribute
    {
        /// <summary>
        /// Attribute ID.
        /// </summary>
        public const ushort ID = 0x009A;

        /// <summary>
        /// Returns the value associated with the attribute ID.
        /// </summary>
        /// <param name="i_map"></param>
        /// <returns>A dictionary storing Attribute ID and Attribute</returns>
        public IDictionary<ushort, CpcaAttribute> ToDictionary(IDictionary<ushort, Type> i_map)
        {
            // The decoding itself happens in the structure; the map supplies the class to build
            // for each attribute ID.
            return this.m_data.ToDictionary(i_map);
        }

        /// <summary>
        /// Add Attribute.
        /// </summary>
        /// <param name="i_attribute"></param>
        public void Add(CpcaAttribute i_attribute)
        {
            this.m_data.Add(i_attribute);
        }

        /// <summary>
        /// Attribute ID.
        /// </summary>
        public override ushort AttributeId
        {
            get
            {
                return CpcaEvent00154_ReportJobStateChanged3.ID;
            }
        }

        /// <summary>
        /// Attribute.
        /// </summary>
        public override CpcaObject Data
        {
            get
            {
                // Returns the live structure rather than a copy, so any value set through the
                // properties becomes part of the next encoding.
                return this.m_data;
            }
        }

        /// <summary>
        /// Built with the attribute object and never reassigned, which keeps Data and all
        /// properties pointing at one structure.
        /// </summary>
        private CpcaStructEvenReportJobStateChanged3 m_data
            = new CpcaStructEvenReportJobStateChanged3();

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
        /// Job. 
        /// </summary>         
        public UInt32 Job
        {
            get
            {
                return this.m_data.Job;
            }
            set
            {
                this.m_data.Job = value;
            }
        }


        /// <summary> 
        /// Component class.		
        /// </summary>		 
        public UInt16 CompClass
        {
            get
            {
                return this.m_data.CompClass;
            }
            set
            {
                this.m_data.CompClass = value;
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
        /// Job status.						
        /// </summary>						
        public Byte State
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
        /// State transition factor.	 
        /// </summary>	 
        public Byte Reason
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
                // Getter only: this wrapper returns whatever list the structure gives and cannot
                // replace it.
                return this.m_data.StatusCodeList;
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
        /// User job ID.			 
        /// </summary>			 
        public CpcaStructClientJobId ClientJobId
        {
            get
            {
                return this.m_data.ClientJobId;
            }
            set
            {
                // Unlike StatusCodeList and Extended, ClientJobId can be replaced as a whole
                // through this setter.
                this.m_data.ClientJobId = value;
            }
        }

        /// <summary> 
        /// Attribute list for extension.
        /// </summary>
        public CpcaStructAttributeInformationList16 Extended
        {
            get
            {
                // No setter: attributes are added through Add, which passes them on to the
                // structure.
                return this.m_data.Extended;
            }
        }
    }
}
