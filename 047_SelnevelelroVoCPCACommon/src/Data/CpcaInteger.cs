/*
 * Maps fixed-width signed and unsigned integers to and from big-endian bytes. The base class does
 * all the byte work on a 32-bit unsigned Bits value. Each subclass only supplies its width and
 * converts its own field to and from Bits, using unchecked casts so that negative numbers travel
 * as their two's-complement bit pattern. Decode returns the width it consumed, letting a caller
 * step through a buffer one value at a time.
 */
using System;
using System.IO;

namespace Selnevel.elroVo.CPCA.Common.Data
{
    /// <summary>
    /// An integer of Size bytes, put on the wire most significant byte first.
    /// </summary>
    public abstract class CpcaInteger : CpcaObject
    {
        /// <summary>
        /// Width on the wire in bytes (1, 2 or 4).
        /// </summary>
        protected abstract int Size { get; }

        /// <summary>
        /// The value's bits, zero-extended to 32 bits.
        /// </summary>
        protected abstract uint Bits { get; set; }

        public override int ByteLength
        {
            get { return Size; }
        }

        public override byte[] Encode()
        {
            byte[] retVal = new byte[Size];
            // Fills from the last byte back, taking the low eight bits each time: Size 2 with Bits
            // 0x1234 gives 0x12, 0x34. Bits above the width are never written.
            uint bits = Bits;
            for (int i = Size - 1; 0 <= i; i--)
            {
                retVal[i] = (byte)bits;
                bits >>= 8;
            }
            return retVal;
        }

        public override int Decode(byte[] i_buffer, int i_start)
        {
            ValidateDecodeParameters(i_buffer, i_start);
            // Decode needs Size bytes from i_start onward. A shorter buffer throws, and Bits is
            // not changed.
            if (i_buffer.Length < i_start + Size)
            {
                throw new InvalidDataException();
            }
            uint bits = 0;
            for (int i = 0; i < Size; i++)
            {
                // Each step shifts the earlier bytes up, so the first byte read ends up most
                // significant, matching Encode.
                bits = (bits << 8) | i_buffer[i_start + i];
            }
            // Bits holds only the Size bytes just read, with the higher bits zero; the subclass
            // setter casts them back to its own type.
            Bits = bits;
            return Size;
        }
    }

    /// <summary>
    /// One unsigned byte. As a flag, any nonzero value is true.
    /// </summary>
    public class CpcaUnsignedByte : CpcaInteger
    {
        private byte m_value;

        public CpcaUnsignedByte()
        {
        }

        public CpcaUnsignedByte(byte i_value)
        {
            m_value = i_value;
        }

        public byte Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Nonzero reads as true; true is written as 1 and false as 0.
        /// </summary>
        public bool IsTrue
        {
            get { return 0 != m_value; }
            set { m_value = (byte)(value ? 1 : 0); }
        }

        protected override int Size
        {
            get { return 1; }
        }

        protected override uint Bits
        {
            get { return unchecked((byte)m_value); }
            // Keeps only the low byte of what Decode built, which for Size 1 is the whole value.
            set { m_value = unchecked((byte)value); }
        }
    }

    /// <summary>
    /// One signed byte.
    /// </summary>
    public class CpcaByte : CpcaInteger
    {
        private sbyte m_value;

        public CpcaByte()
        {
        }

        public CpcaByte(sbyte i_value)
        {
            m_value = i_value;
        }

        public sbyte Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        protected override int Size
        {
            get { return 1; }
        }

        protected override uint Bits
        {
            // A negative value becomes its bit pattern: -1 gives 0xFF, which is the single byte
            // written.
            get { return unchecked((byte)m_value); }
            // The cast back reads 0xFF as -1, so a signed value survives Encode followed by
            // Decode.
            set { m_value = unchecked((sbyte)value); }
        }
    }

    /// <summary>
    /// Two bytes, unsigned.
    /// </summary>
    public class CpcaUnsignedShort : CpcaInteger
    {
        private ushort m_value;

        public CpcaUnsignedShort()
        {
        }

        public CpcaUnsignedShort(ushort i_value)
        {
            m_value = i_value;
        }

        public ushort Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        protected override int Size
        {
            get { return 2; }
        }

        protected override uint Bits
        {
            get { return unchecked((ushort)m_value); }
            set { m_value = unchecked((ushort)value); }
        }
    }

    /// <summary>
    /// Two bytes, signed.
    /// </summary>
    public class CpcaShort : CpcaInteger
    {
        private short m_value;

        public CpcaShort()
        {
        }

        public CpcaShort(short i_value)
        {
            m_value = i_value;
        }

        public short Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        protected override int Size
        {
            get { return 2; }
        }

        protected override uint Bits
        {
            // Goes through ushort rather than straight to uint, so -2 becomes 0xFFFE instead of
            // 0xFFFFFFFE, keeping Bits zero-extended as the base class expects.
            get { return unchecked((ushort)m_value); }
            // 0xFFFE read back from the wire casts to -2.
            set { m_value = unchecked((short)value); }
        }
    }

    /// <summary>
    /// Four bytes, unsigned.
    /// </summary>
    public class CpcaUnsignedLong : CpcaInteger
    {
        private uint m_value;

        public CpcaUnsignedLong()
        {
        }

        public CpcaUnsignedLong(uint i_value)
        {
            m_value = i_value;
        }

        public uint Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        protected override int Size
        {
            get { return 4; }
        }

        protected override uint Bits
        {
            get { return unchecked((uint)m_value); }
            set { m_value = unchecked((uint)value); }
        }
    }

    /// <summary>
    /// Four bytes, signed.
    /// </summary>
    public class CpcaLong : CpcaInteger
    {
        private int m_value;

        public CpcaLong()
        {
        }

        public CpcaLong(int i_value)
        {
            m_value = i_value;
        }

        public int Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        protected override int Size
        {
            get { return 4; }
        }

        protected override uint Bits
        {
            // A negative value passes as all 32 bits: -1 gives 0xFFFFFFFF, encoded as four 0xFF
            // bytes.
            get { return unchecked((uint)m_value); }
            set { m_value = unchecked((int)value); }
        }
    }
}
