/*
 * Mirrors the List8 typed attributes on top of CpcaAbsAttList16, so each list here is backed by a
 * CpcaList16 instead of a CpcaList8. For each of the six element types, Add wraps a plain value in
 * a new Cpca element and appends it. The indexer casts the element at an index back to its Cpca
 * type and reads or writes its Value in place.
 */
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    public abstract class CpcaAbsAttUnsignedByteList16 : CpcaAbsAttList16
    {
        public CpcaAbsAttUnsignedByteList16()
            : base(typeof(CpcaUnsignedByte))
        {}

        /// <summary>
        /// Appends a new CpcaUnsignedByte on every call, and equal values are never merged.
        /// </summary>
        public void Add(byte i_item)
        {
            base.Add(new CpcaUnsignedByte(i_item));
        }

        /// <summary>
        /// Hides the base indexer that returns CpcaObject. Both getter and setter cast the stored
        /// element, so the index must be in range and the element must be a CpcaUnsignedByte.
        /// </summary>
        public byte this[int i_index]
        {
            get { return ((CpcaUnsignedByte) base[i_index]).Value; }
            set { ((CpcaUnsignedByte) base[i_index]).Value = value; }
        }
    }



    public abstract class CpcaAbsAttByteList16 : CpcaAbsAttList16
    {
        public CpcaAbsAttByteList16()
            : base(typeof(CpcaByte))
        {}

        public void Add(sbyte i_item)
        {
            base.Add(new CpcaByte(i_item));
        }

        /// <summary>
        /// Setting writes into the existing CpcaByte instead of replacing it, so anything else
        /// holding that element sees the new value.
        /// </summary>
        public sbyte this[int i_index]
        {
            get { return ((CpcaByte) base[i_index]).Value; }
            set { ((CpcaByte) base[i_index]).Value = value; }
        }
    }



    public abstract class CpcaAbsAttUnsignedShortList16 : CpcaAbsAttList16
    {
        public CpcaAbsAttUnsignedShortList16()
            : base(typeof(CpcaUnsignedShort))
        {}

        public void Add(ushort i_item)
        {
            base.Add(new CpcaUnsignedShort(i_item));
        }

        public ushort this[int i_index]
        {
            get { return ((CpcaUnsignedShort) base[i_index]).Value; }
            set { ((CpcaUnsignedShort) base[i_index]).Value = value; }
        }
    }



    public abstract class CpcaAbsAttShortList16 : CpcaAbsAttList16
    {
        public CpcaAbsAttShortList16()
            : base(typeof(CpcaShort))
        {}

        public void Add(short i_item)
        {
            base.Add(new CpcaShort(i_item));
        }

        public short this[int i_index]
        {
            get { return ((CpcaShort) base[i_index]).Value; }
            set { ((CpcaShort) base[i_index]).Value = value; }
        }
    }



    public abstract class CpcaAbsAttUnsignedLongList16 : CpcaAbsAttList16
    {
        public CpcaAbsAttUnsignedLongList16()
            : base(typeof(CpcaUnsignedLong))
        {}

        /// <summary>
        /// Long here means 32 bits: values go in as uint and come back through
        /// CpcaUnsignedLong.Value.
        /// </summary>
        public void Add(uint i_item)
        {
            base.Add(new CpcaUnsignedLong(i_item));
        }

        public uint this[int i_index]
        {
            get { return ((CpcaUnsignedLong) base[i_index]).Value; }
            set { ((CpcaUnsignedLong) base[i_index]).Value = value; }
        }
    }



    public abstract class CpcaAbsAttLongList16 : CpcaAbsAttList16
    {
        public CpcaAbsAttLongList16()
            : base(typeof(CpcaLong))
        {}

        /// <summary>
        /// Takes a signed 32-bit int. For example, Add(-1) appends one CpcaLong whose Value reads
        /// back as -1.
        /// </summary>
        public void Add(int i_item)
        {
            base.Add(new CpcaLong(i_item));
        }

        public int this[int i_index]
        {
            get { return ((CpcaLong) base[i_index]).Value; }
            set { ((CpcaLong) base[i_index]).Value = value; }
        }
    }
}
