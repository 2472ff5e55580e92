/*
 * Lays out the reply body of the list-objects operation as nine named fields for CpcaStructure.
 * Eight fixed numeric fields come first, followed by a raw byte block of handles whose length is
 * not known until the header is decoded. CpcaListObjects2 sizes that block through SetDataSize and
 * reads it back as 32-bit handles through ToObjectHandleList. Every other property casts the
 * object stored under its name to the matching numeric type.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaListObjects2RxData : CpcaStructure
    {
        public const String CONTINUATION_ID = "ContinuationID";
        public const String LIST_CHANGED_FLAG = "ListChangedFlag";
        public const String CLASS_ID = "ClassId";
        public const String STATE_FILTER = "StateFilter";
        public const String HANDLE_FILTER = "HandleFilter";
        public const String LIST_TOTAL_COUNT = "ListTotalCount";
        public const String LIST_START_INDEX = "ListStartIndex";
        public const String OBJECT_HANDLE_COUNT = "ObjectHandleCount";
        public const String OBJECT_HANDLE_LIST = "ObjectHandleList";

        /// <summary>
        /// Puts a zero-filled block of i_size bytes in the ninth slot, OBJECT_HANDLE_LIST, which
        /// holds null until this runs. Index 8 must stay in step with that name's position in
        /// m_names.
        /// </summary>
        internal void SetDataSize(UInt16 i_size)
        {
            m_objects[8] = new CpcaAny(new Byte[(int)i_size]);
        }
        /// <summary>
        /// Walks the block in 4-byte steps and decodes each step with CpcaUnsignedLong. The count
        /// comes from the block length, and ObjectHandleCount is not read. Example: a 12-byte block
        /// gives handles from offsets 0, 4 and 8, and an empty block adds nothing. A length that is
        /// not a multiple of 4 makes Array.Copy throw on the last partial step.
        /// </summary>
        public List<UInt32> ToObjectHandleList(List<UInt32> listObjectHandle)
        {
            if (null == listObjectHandle)
            {
                listObjectHandle = new List<UInt32>();
            }
            for (int index = 0; index < ObjectHandleList.Length;)
            {
                Byte[] listEntry = new Byte[4];
                CpcaUnsignedLong entry = new CpcaUnsignedLong();
                Array.Copy(ObjectHandleList, index,
                    listEntry, 0, listEntry.Length);
                index = index + listEntry.Length;

                entry.Decode(listEntry, 0);
                listObjectHandle.Add(entry.Value);
            }
            return listObjectHandle;
        }

        public UInt16 ContinuationID
        {
            get { return ((CpcaUnsignedShort)this[CONTINUATION_ID]).Value; }
            set { ((CpcaUnsignedShort)this[CONTINUATION_ID]).Value = value; }
        }
        public Byte ListChangedFlag
        {
            get { return ((CpcaUnsignedByte)this[LIST_CHANGED_FLAG]).Value; }
            set { ((CpcaUnsignedByte)this[LIST_CHANGED_FLAG]).Value = value; }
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
        public UInt16 ListTotalCount
        {
            get { return ((CpcaUnsignedShort)this[LIST_TOTAL_COUNT]).Value; }
            set { ((CpcaUnsignedShort)this[LIST_TOTAL_COUNT]).Value = value; }
        }
        public UInt16 ListStartIndex
        {
            get { return ((CpcaUnsignedShort)this[LIST_START_INDEX]).Value; }
            set { ((CpcaUnsignedShort)this[LIST_START_INDEX]).Value = value; }
        }
        public UInt16 ObjectHandleCount
        {
            get { return ((CpcaUnsignedShort)this[OBJECT_HANDLE_COUNT]).Value; }
            set { ((CpcaUnsignedShort)this[OBJECT_HANDLE_COUNT]).Value = value; }
        }
        /// <summary>
        /// Has no setter; only SetDataSize replaces the block.
        /// </summary>
        public Byte[] ObjectHandleList
        {
            get { return ((CpcaAny)this[OBJECT_HANDLE_LIST]).Value; }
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

        #endregion /// end of CpcaStructure mebers

        /// <summary>
        /// Each name's position matches the object at the same position in m_objects, and the
        /// indexer's lookups and SetDataSize's index rely on that pairing.
        /// </summary>
        private static readonly String[] m_names =
        {
            CONTINUATION_ID,
            LIST_CHANGED_FLAG,
            CLASS_ID,
            STATE_FILTER,
            HANDLE_FILTER,
            LIST_TOTAL_COUNT,
            LIST_START_INDEX,
            OBJECT_HANDLE_COUNT,
            OBJECT_HANDLE_LIST
        };
        /// <summary>
        /// An instance field, so each structure gets its own value objects while all of them share
        /// the static names.
        /// </summary>
        private CpcaObject[] m_objects =
        {
            new CpcaUnsignedShort(),
            new CpcaUnsignedByte(),
            new CpcaUnsignedShort(),
            new CpcaUnsignedByte(),
            new CpcaUnsignedLong(),
            new CpcaUnsignedShort(),
            new CpcaUnsignedShort(),
            new CpcaUnsignedShort(),
            null // when decoding packet, count value is unknown.
        };
    } /// end of class
} /// end of Selnevel.elroVo.CPCA.Common
