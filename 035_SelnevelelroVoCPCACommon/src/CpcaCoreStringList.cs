/*
 * Provides typed list attributes over CpcaList8 for six numeric element types. Each class passes
 * its Cpca element type to CpcaAbsAttList8 and wraps plain values in a new element on Add. Its
 * indexer casts the stored element back and reads or writes that element's Value. The Long lists
 * carry 32-bit int and uint values.
 */
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    public abstract class CpcaAbsAttUnsignedByteList8 : CpcaAbsAttList8
    {
        public CpcaAbsAttUnsignedByteList8()
            : base(typeof(CpcaUnsignedByte))
        {}

        /// <summary>
        /// Sits beside the inherited Add(CpcaObject). Each call appends a fresh element, so adding
        /// the same value twice gives two entries.
        /// </summary>
        public void Add(byte i_item)
        {
            base.Add(new CpcaUnsignedByte(i_item));
        }

        /// <summary>
        /// Hides the inherited CpcaObject indexer. The setter changes the Value of the element
        /// already at that index instead of storing a new one, so the index must already exist.
        /// </summary>
        public byte this[int i_index]
        {
            get { return ((CpcaUnsignedByte) base[i_index]).Value; }
            set { ((CpcaUnsignedByte) base[i_index]).Value = value; }
        }
    }



    public abstract class CpcaAbsAttByteList8 : CpcaAbsAttList8
    {
        public CpcaAbsAttByteList8()
            : base(typeof(CpcaByte))
        {}

        public void Add(sbyte i_item)
        {
            base.Add(new CpcaByte(i_item));
        }

        public sbyte this[int i_index]
        {
            get { return ((CpcaByte) base[i_index]).Value; }
            set { ((CpcaByte) base[i_index]).Value = value; }
        }
    }



    public abstract class CpcaAbsAttUnsignedShortList8 : CpcaAbsAttList8
    {
        public CpcaAbsAttUnsignedShortList8()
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



    public abstract class CpcaAbsAttShortList8 : CpcaAbsAttList8
    {
        public CpcaAbsAttShortList8()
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



    public abstract class CpcaAbsAttUnsignedLongList8 : CpcaAbsAttList8
    {
        public CpcaAbsAttUnsignedLongList8()
            : base(typeof(CpcaUnsignedLong))
        {}

        /// <summary>
        /// For example, Add(4000000000) appends one CpcaUnsignedLong holding that 32-bit unsigned
        /// number.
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



    public abstract class CpcaAbsAttLongList8 : CpcaAbsAttList8
    {
        public CpcaAbsAttLongList8()
            : base(typeof(CpcaLong))
        {}

        public void Add(int i_item)
        {
            base.Add(new CpcaLong(i_item));
        }

        /// <summary>
        /// If an element of another type was placed through the inherited CpcaObject indexer, the
        /// cast here throws InvalidCastException.
        /// </summary>
        public int this[int i_index]
        {
            get { return ((CpcaLong) base[i_index]).Value; }
            set { ((CpcaLong) base[i_index]).Value = value; }
        }
    }
}
