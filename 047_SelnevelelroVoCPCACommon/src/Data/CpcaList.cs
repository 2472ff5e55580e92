using System;
using System.Collections.Generic;
using System.IO;

namespace Selnevel.elroVo.CPCA.Common.Data
{
    /// <summary>
    /// A sequence of elements of one type (given as a Type with a public parameterless
    /// constructor), put on the wire one after another.
    /// </summary>
    public abstract class CpcaList : CpcaObject
    {
        private readonly Type m_type;
        private readonly List<CpcaObject> m_items = new List<CpcaObject>();

        protected CpcaList(Type i_type)
        {
            if (null == i_type)
            {
                throw new ArgumentNullException();
            }
            if (!typeof(CpcaObject).IsAssignableFrom(i_type))
            {
                throw new ArgumentException();
            }
            m_type = i_type;
        }

        /// <summary>
        /// True when the list is the data of a list operation (GetListElement, SetListElement):
        /// the piece then carries no element count, and decoding reads elements up to the end of
        /// the buffer.
        /// </summary>
        public bool IsForListOpe { get; set; }

        public int Count
        {
            get { return m_items.Count; }
        }

        public CpcaObject this[int i_index]
        {
            get { return m_items[i_index]; }
            set
            {
                VerifyType(value);
                m_items[i_index] = value;
            }
        }

        /// <summary>
        /// The elements, in wire order (the list itself, not a copy).
        /// </summary>
        public List<CpcaObject> Value
        {
            get { return m_items; }
        }

        public override int ByteLength
        {
            get { return Encode().Length; }
        }

        protected IList<CpcaObject> Items
        {
            get { return m_items; }
        }

        protected Type ElementType
        {
            get { return m_type; }
        }

        protected void VerifyType(CpcaObject i_item)
        {
            if (null == i_item)
            {
                throw new ArgumentNullException();
            }
            if (!m_type.IsInstanceOfType(i_item))
            {
                throw new ArgumentException();
            }
        }

        protected CpcaObject CreateElement()
        {
            return (CpcaObject)Activator.CreateInstance(m_type);
        }

        protected byte[] EncodeItems()
        {
            using (ByteArrayBuilder builder = new ByteArrayBuilder())
            {
                foreach (CpcaObject item in m_items)
                {
                    builder.Add(item.Encode());
                }
                return builder.ToArray();
            }
        }
    }

    /// <summary>
    /// A list that grows by Add and is preceded on the wire by its element count; the width of
    /// the count is set by the derived class.
    /// </summary>
    public abstract class CpcaValiableLengthList : CpcaList
    {
        protected CpcaValiableLengthList(Type i_type)
            : base(i_type)
        {
        }

        /// <summary>
        /// Width of the element count in bytes.
        /// </summary>
        protected abstract int CountLength { get; }

        public void Add(CpcaObject i_item)
        {
            VerifyType(i_item);
            if ((1 << (8 * CountLength)) - 1 <= Count)
            {
                throw new InvalidOperationException();
            }
            Items.Add(i_item);
        }

        public override byte[] Encode()
        {
            byte[] items = EncodeItems();
            if (IsForListOpe)
            {
                return items;
            }
            byte[] retVal = new byte[CountLength + items.Length];
            for (int i = 0; i < CountLength; i++)
            {
                retVal[i] = (byte)(Count >> (8 * (CountLength - 1 - i)));
            }
            items.CopyTo(retVal, CountLength);
            return retVal;
        }

        /// <summary>
        /// Replaces the elements with the decoded ones and returns the bytes consumed.
        /// </summary>
        public override int Decode(byte[] i_buffer, int i_start)
        {
            if (null == i_buffer)
            {
                throw new ArgumentNullException();
            }
            Items.Clear();
            int offset = i_start;
            if (IsForListOpe)
            {
                while (offset < i_buffer.Length)
                {
                    offset += decodeItem(i_buffer, offset);
                }
                return offset - i_start;
            }

            ValidateDecodeParameters(i_buffer, i_start);
            if (i_buffer.Length < i_start + CountLength)
            {
                throw new InvalidDataException();
            }
            int count = 0;
            for (int i = 0; i < CountLength; i++)
            {
                count = (count << 8) | i_buffer[offset++];
            }
            for (int i = 0; i < count; i++)
            {
                offset += decodeItem(i_buffer, offset);
            }
            return offset - i_start;
        }

        private int decodeItem(byte[] i_buffer, int i_start)
        {
            CpcaObject item = CreateElement();
            int length = item.Decode(i_buffer, i_start);
            Items.Add(item);
            return length;
        }
    }

    /// <summary>
    /// A list with a one-byte element count (at most 255 elements).
    /// </summary>
    public class CpcaList8 : CpcaValiableLengthList
    {
        public CpcaList8(Type i_type)
            : base(i_type)
        {
        }

        protected override int CountLength
        {
            get { return 1; }
        }
    }

    /// <summary>
    /// A list with a two-byte element count (at most 65535 elements).
    /// </summary>
    public class CpcaList16 : CpcaValiableLengthList
    {
        public CpcaList16(Type i_type)
            : base(i_type)
        {
        }

        protected override int CountLength
        {
            get { return 2; }
        }
    }

    /// <summary>
    /// A list of exactly Count elements, created at construction and sent without a count.
    /// </summary>
    public class CpcaFixedLengthList : CpcaList
    {
        public CpcaFixedLengthList(Type i_type, int i_length)
            : base(i_type)
        {
            if (i_length < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            for (int i = 0; i < i_length; i++)
            {
                Items.Add(CreateElement());
            }
        }

        public override byte[] Encode()
        {
            return EncodeItems();
        }

        public override int Decode(byte[] i_buffer, int i_start)
        {
            int offset = i_start;
            foreach (CpcaObject item in Items)
            {
                offset += item.Decode(i_buffer, offset);
            }
            return offset - i_start;
        }
    }
}
