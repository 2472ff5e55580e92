using System;
using System.Collections.Generic;

using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Attribute;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Attributes of structure which belongs in "152 Noctify message:Report component 
    /// state changing [v3].
    /// </summary>
    public class CpcaStructEventReportComponentStateChanged3 : CpcaStructure
    {
        /// <summary>
        /// Key name for identifier of Class.
        /// </summary>
        public const string CLASS = "Class";

        /// <summary>
        /// Key name for identifier of Component.
        /// </summary>
        public const string COMPONENT = "Component";

        /// <summary>
        /// Key name for identifier of State.
        /// </summary>
        public const string STATE = "State";

        /// <summary>
        /// Key name for identifier of Reason.
        /// </summary>
        public const string REASON = "Reason";

        /// <summary>
        /// Key name for identifier of Number of Error.
        /// </summary>
        public const string STATUS_CODE_LIST = "StatusCodeList";

        /// <summary>
        /// Maximum Important Error Code.
        /// </summary>
        public const string HINT_PRIORITY_CODE = "HintPriorityCode";

        /// <summary>
        /// Key name for identifier of Offline State.
        /// </summary>
        public const string ONLINE_STATE = "OnlineState";

        /// <summary>
        /// Key name for identifier of Extended.
        /// </summary>
        public const string EXTENDED = "Extended";

        /// <summary>
        /// The field layout, in order, is Class, Component, State, Reason, status codes,
        /// HintPriorityCode, OnlineState and Extended. The items are per instance because they hold
        /// this event's values.
        /// </summary>
        CpcaObject[] m_objects = new CpcaObject[] 
        {
            new CpcaUnsignedShort()
            , new CpcaUnsignedLong()
            , new CpcaUnsignedByte()
            , new CpcaUnsignedByte()
            , new CpcaList8( typeof(CpcaUnsignedLong) )
            , new CpcaUnsignedLong()
            , new CpcaUnsignedByte()
            , new CpcaStructAttributeInformationList16()
        };

        /// <summary>
        /// This array is parallel to m_objects: the name at each position labels the object at the
        /// same position. Reordering one without the other makes the typed casts below throw
        /// InvalidCastException.
        /// </summary>
        private static readonly string[] m_names = new String[]
        { 
            CpcaStructEventReportComponentStateChanged3.CLASS
            , CpcaStructEventReportComponentStateChanged3.COMPONENT
            , CpcaStructEventReportComponentStateChanged3.STATE
            , CpcaStructEventReportComponentStateChanged3.REASON
            , CpcaStructEventReportComponentStateChanged3.STATUS_CODE_LIST
            , CpcaStructEventReportComponentStateChanged3.HINT_PRIORITY_CODE
            , CpcaStructEventReportComponentStateChanged3.ONLINE_STATE
            , CpcaStructEventReportComponentStateChanged3.EXTENDED
        };

        /// <summary>
        /// Returns the value associated with the attribute ID.
        /// </summary>
        /// <param name="i_map"></param>
        public IDictionary<ushort, CpcaAttribute> ToDictionary(IDictionary<ushort, Type> i_map)
        {
            // Null is passed for the target dictionary, and the result holds only attributes from
            // the Extended list.
            return this.Extended.ToDictionary(i_map, null);
        }

        /// <summary>
        /// Add Attribute.
        /// </summary>
        /// <param name="i_attribute"></param>
        public void Add(CpcaAttribute i_attribute)
        {
            // New attributes go to Extended, while the fixed fields have their own setters.
            this.Extended.Add(i_attribute);
        }

        #region Public Property

        /// <summary>
        /// Class ID
        /// </summary> 
        public UInt16 Class
        {
            // Class is 16-bit while Component is 32-bit, and these casts require the item types in
            // m_objects to match.
            get { return ((CpcaUnsignedShort)this[CpcaStructEventReportComponentStateChanged3.CLASS])
                        .Value; }
            set { ((CpcaUnsignedShort)this[CpcaStructEventReportComponentStateChanged3.CLASS])
                        .Value = value; }
        }

        /// <summary>
        /// Component ID
        /// </summary>
        public UInt32 Component
        {
            get
            {
                return ((CpcaUnsignedLong)this[CpcaStructEventReportComponentStateChanged3.COMPONENT])
                        .Value;
            }
            set
            {
                ((CpcaUnsignedLong)this[CpcaStructEventReportComponentStateChanged3.COMPONENT])
                        .Value = value;
            }
        }

        /// <summary>
        /// Component State
        /// </summary>
        public Byte State
        {
            get
            {
                return ((CpcaUnsignedByte)this[CpcaStructEventReportComponentStateChanged3.STATE])
                        .Value;
            }
            set
            {
                ((CpcaUnsignedByte)this[CpcaStructEventReportComponentStateChanged3.STATE])
                        .Value = value;
            }
        }

        /// <summary>
        /// State change factor.
        /// </summary>
        public Byte Reason
        {
            get
            {
                return ((CpcaUnsignedByte)this[CpcaStructEventReportComponentStateChanged3.REASON])
                        .Value;
            }
            set
            {
                ((CpcaUnsignedByte)this[CpcaStructEventReportComponentStateChanged3.REASON])
                        .Value = value;
            }
        }

        /// <summary>
        /// Error status code list.
        /// </summary>
        public List<uint> StatusCodeList
        {
            get
            {
                // ConvertAll builds a new List<uint>, so changes to the result are not written
                // back, and there is no setter. Each element must be a CpcaUnsignedLong, or the
                // cast throws InvalidCastException. An empty list gives an empty result.
                return ((CpcaList8)this[CpcaStructEventReportComponentStateChanged3.STATUS_CODE_LIST])
                    .Value.ConvertAll<uint>(x => ((CpcaUnsignedLong)x).Value);
            }
        }

        /// <summary>
        /// This rebuilds the whole list just to count it, so loops should read StatusCodeList once
        /// and use its Count.
        /// </summary>
        public int StatusCodeListCount
        {
            get { return StatusCodeList.Count; }
        }

        /// <summary>
        /// Maximum important error code.
        /// </summary>
        public UInt32 HintPriorityCode
        {
            get
            {
                return ((CpcaUnsignedLong)this[CpcaStructEventReportComponentStateChanged3.HINT_PRIORITY_CODE])
                        .Value;
            }
            set
            {
                ((CpcaUnsignedLong)this[CpcaStructEventReportComponentStateChanged3.HINT_PRIORITY_CODE])
                        .Value = value;
            }
        }

        /// <summary>
        /// Offline state.
        /// </summary>
        public Byte OnlineState
        {
            get
            {
                return ((CpcaUnsignedByte)this[CpcaStructEventReportComponentStateChanged3.ONLINE_STATE])
                        .Value;
            }
            set
            {
                ((CpcaUnsignedByte)this[CpcaStructEventReportComponentStateChanged3.ONLINE_STATE])
                        .Value = value;
            }
        }

        /// <summary>
        /// Attribute list for extension.
        /// </summary>
        public CpcaStructAttributeInformationList16 Extended
        {
            get
            {
                // This returns the stored list itself, not a copy, so Add and anything added
                // through it change this event.
                return (CpcaStructAttributeInformationList16)
                    this[CpcaStructEventReportComponentStateChanged3.EXTENDED];
            }
        }
        
        /// <summary>
        /// Structure item names list.
        /// </summary>
        protected override IList<String> Names
        {
            get
            {
                return CpcaStructEventReportComponentStateChanged3.m_names;
            }
        }

        /// <summary>
        /// Structure item objects list.
        /// </summary>
        protected override IList<CpcaObject> Objects
        {
            get
            {
                return this.m_objects;
            }
        }
        #endregion
    }
}
