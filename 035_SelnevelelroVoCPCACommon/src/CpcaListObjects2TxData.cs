/*
 * Lays out the request body of the list-objects operation as eight named numeric fields for
 * CpcaStructure. Each typed property casts the object stored under its name. CpcaListObjects2
 * reaches this structure only while its direction is request. GetUdpResponses rewrites
 * ContinuationMode, ContinuationID and StartIndex here before and between rounds.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaListObjects2TxData : CpcaStructure
    {
        public const String CONTINUATION_ID = "ContinuationID";
        public const String SEPARATION_SIZE = "SeparationSize";
        public const String CONTINUATION_MODE = "ContinuationMode";
        public const String CLASS_ID = "ClassId";
        public const String STATE_FILTER = "StateFilter";
        public const String HANDLE_FILTER = "HandleFilter";
        public const String PASSWORD = "Password";
        public const String START_INDEX = "StartIndex";

        public UInt16 ContinuationID
        {
            get { return ((CpcaUnsignedShort)this[CONTINUATION_ID]).Value; }
            set { ((CpcaUnsignedShort)this[CONTINUATION_ID]).Value = value; }
        }
        public UInt16 SeparationSize
        {
            get { return ((CpcaUnsignedShort)this[SEPARATION_SIZE]).Value; }
            set { ((CpcaUnsignedShort)this[SEPARATION_SIZE]).Value = value; }
        }
        public Byte ContinuationMode
        {
            get { return ((CpcaUnsignedByte)this[CONTINUATION_MODE]).Value; }
            set { ((CpcaUnsignedByte)this[CONTINUATION_MODE]).Value = value; }
        }
        public UInt16 ClassId
        {
            get { return ((CpcaUnsignedShort)this[CLASS_ID]).Value; }
            set { ((CpcaUnsignedShort)this[CLASS_ID]).Value = value; }
        }
        public Byte StateFilter
        {
            get { return ((CpcaUnsignedByte)this[STATE_FILTER]).Value; }
            set { ((CpcaUnsignedByte)this[STATE_FILTER]).Value = value; }
        }
        public UInt32 HandleFilter
        {
            get { return ((CpcaUnsignedLong)this[HANDLE_FILTER]).Value; }
            set { ((CpcaUnsignedLong)this[HANDLE_FILTER]).Value = value; }
        }
        /// <summary>
        /// Exposed on CpcaListObjects2 as FileBoxPassword.
        /// </summary>
        public UInt32 Password
        {
            get { return ((CpcaUnsignedLong)this[PASSWORD]).Value; }
            set { ((CpcaUnsignedLong)this[PASSWORD]).Value = value; }
        }
        public UInt16 StartIndex
        {
            get { return ((CpcaUnsignedShort)this[START_INDEX]).Value; }
            set { ((CpcaUnsignedShort)this[START_INDEX]).Value = value; }
        }

        #region CpcaStructure members

        protected override IList<String> Names
        {
            get { return m_names; }
        }
        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }

        #endregion /// end of CpcaStructure members

        /// <summary>
        /// Position of each name matches its object in m_objects. HANDLE_FILTER and PASSWORD are
        /// the two CpcaUnsignedLong fields.
        /// </summary>
        private static readonly String[] m_names =
        {
            CONTINUATION_ID,
            SEPARATION_SIZE,
            CONTINUATION_MODE,
            CLASS_ID,
            STATE_FILTER,
            HANDLE_FILTER,
            PASSWORD,
            START_INDEX
        };
        /// <summary>
        /// Created per instance, so two requests never share field values, while m_names is static
        /// and shared.
        /// </summary>
        private CpcaObject[] m_objects =
        {
            new CpcaUnsignedShort(),
            new CpcaUnsignedShort(),
            new CpcaUnsignedByte(),
            new CpcaUnsignedShort(),
            new CpcaUnsignedByte(),
            new CpcaUnsignedLong(),
            new CpcaUnsignedLong(),
            new CpcaUnsignedShort()
        };
    } /// end of class
} /// end of Selnevel.elroVo.CPCA.Common
