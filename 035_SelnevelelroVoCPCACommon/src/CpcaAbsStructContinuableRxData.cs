using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Structure that has continuation ID.
    /// </summary>
    public abstract class CpcaAbsStructContinuableRxData : CpcaStructure
    {
        /// <summary>
        /// Continuation ID.
        /// </summary>
        public const String CONTINUATION_ID = "ContinuationId";

        /// <summary>
        /// List changed.
        /// </summary>
        public const String LIST_CHANGED = "ListChanged";

        /// <summary>
        /// The total number of items included in the list.
        /// </summary>
        public const String TOTAL_COUNT = "TotalCount";

        /// <summary>
        /// The position index of a starting point in the list.
        /// </summary>
        public const String START_INDEX = "StartIndex";

        /// <summary>
        /// Continuation Id
        /// </summary>
        public UInt16 ContinuationId
        {
            // Subclasses must hold an unsigned short under ContinuationId, TotalCount and
            // StartIndex, and an unsigned byte under ListChanged. Any other item type under these
            // names makes these casts throw InvalidCastException.
            get { return ((CpcaUnsignedShort)this[CONTINUATION_ID]).Value; }
            set { ((CpcaUnsignedShort)this[CONTINUATION_ID]).Value = value; }
        }

        /// <summary>
        /// List changed flag.
        /// </summary>
        public Byte ListChanged
        {
            get { return ((CpcaUnsignedByte)this[LIST_CHANGED]).Value; }
            set { ((CpcaUnsignedByte)this[LIST_CHANGED]).Value = value; }
        }

        /// <summary>
        /// The total number of items included in the list.
        /// </summary>
        public UInt16 TotalCount
        {
            get { return ((CpcaUnsignedShort)this[TOTAL_COUNT]).Value; }
            set { ((CpcaUnsignedShort)this[TOTAL_COUNT]).Value = value; }
        }

        /// <summary>
        /// The position index of a starting point in the list.
        /// </summary>
        public UInt16 StartIndex
        {
            // StartIndex and TotalCount are 16-bit, so positions and counts run from 0 to 65535.
            get { return ((CpcaUnsignedShort)this[START_INDEX]).Value; }
            set { ((CpcaUnsignedShort)this[START_INDEX]).Value = value; }
        }
    }
}
