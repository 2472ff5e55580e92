/*
 * Encodes and decodes raw byte values for a binary wire format. CpcaAny holds a fixed number of
 * bytes, and CpcaField writes a big-endian byte count ahead of its bytes, with CpcaField8 and
 * CpcaField16 choosing a one- or two-byte count. Encode builds a new array of ByteLength bytes.
 * Decode reads from a buffer at a start offset and returns how many bytes it consumed, so a caller
 * can advance its offset by that amount and decode the next value. A CpcaAny must hold an array of
 * the right length before decoding, because its length is taken from that array.
 */
using System;
using System.IO;

namespace Selnevel.elroVo.CPCA.Common.Data
{
    /// <summary>
    /// Raw bytes of a length fixed by the instance: decoding reads exactly Length bytes.
    /// </summary>
    public class CpcaAny : CpcaObject
    {
        /// <summary>
        /// This is also the decode target. Decode fills this array in place, so its length fixes
        /// how many bytes are read, and an array passed to the constructor or to Value is the one
        /// that gets overwritten.
        /// </summary>
        private byte[] m_value;

        public CpcaAny()
            : this(new byte[0])
        {
        }

        public CpcaAny(byte[] i_value)
        {
            if (null == i_value)
            {
                throw new ArgumentNullException();
            }
            m_value = i_value;
        }

        public byte[] Value
        {
            get { return m_value; }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException();
                }
                m_value = value;
            }
        }

        public int Length
        {
            get { return m_value.Length; }
        }

        public byte this[int i_index]
        {
            get { return m_value[i_index]; }
            set { m_value[i_index] = value; }
        }

        public override int ByteLength
        {
            get { return m_value.Length; }
        }

        public override byte[] Encode()
        {
            // Returns a copy, so changing the result leaves the stored bytes alone. Value and the
            // indexer, by contrast, give direct access to the stored array.
            return (byte[])m_value.Clone();
        }

        /// <summary>
        /// An empty value consumes nothing, even at the end of the buffer.
        /// </summary>
        public override int Decode(byte[] i_buffer, int i_start)
        {
            if (0 == m_value.Length)
            {
                return 0;
            }
            ValidateDecodeParameters(i_buffer, i_start);
            if (i_buffer.Length < i_start + m_value.Length)
            {
                throw new InvalidDataException();
            }
            Array.Copy(i_buffer, i_start, m_value, 0, m_value.Length);
            return m_value.Length;
        }
    }

    /// <summary>
    /// Raw bytes preceded by their count; the width of the count is set by the derived class.
    /// </summary>
    public abstract class CpcaField : CpcaObject
    {
        /// <summary>
        /// Starts empty, so a new field encodes as just a zero count.
        /// </summary>
        private byte[] m_value = new byte[0];

        /// <summary>
        /// Width of the count in bytes.
        /// </summary>
        protected abstract int CountLength { get; }

        public byte[] Value
        {
            get { return m_value; }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException();
                }
                // Checked here because Encode writes the length into CountLength bytes and would
                // drop the high bits of a longer array; MaxLength is 255 for one count byte and
                // 65535 for two.
                if (MaxLength < value.Length)
                {
                    throw new ArgumentOutOfRangeException();
                }
                m_value = value;
            }
        }

        public override int ByteLength
        {
            get { return CountLength + m_value.Length; }
        }

        public override byte[] Encode()
        {
            byte[] retVal = new byte[ByteLength];
            for (int i = 0; i < CountLength; i++)
            {
                // Writes the length most significant byte first. For example, a 300-byte value
                // with a two-byte count gives 0x01 then 0x2C, and Decode shifts them back to 1 *
                // 256 + 44 = 300.
                retVal[i] = (byte)(m_value.Length >> (8 * (CountLength - 1 - i)));
            }
            m_value.CopyTo(retVal, CountLength);
            return retVal;
        }

        public override int Decode(byte[] i_buffer, int i_start)
        {
            ValidateDecodeParameters(i_buffer, i_start);
            if (i_buffer.Length < i_start + CountLength)
            {
                throw new InvalidDataException();
            }
            int count = 0;
            for (int i = 0; i < CountLength; i++)
            {
                count = (count << 8) | i_buffer[i_start + i];
            }
            // The declared count is checked against what is left in the buffer before anything is
            // copied, so a truncated buffer throws and leaves the previous Value untouched.
            if (i_buffer.Length < i_start + CountLength + count)
            {
                throw new InvalidDataException();
            }
            byte[] value = new byte[count];
            Array.Copy(i_buffer, i_start + CountLength, value, 0, count);
            // Assigned to the field directly, bypassing the Value setter. With a one- or two-byte
            // count, the count just read can never exceed MaxLength.
            m_value = value;
            return CountLength + count;
        }

        private int MaxLength
        {
            get { return (1 << (8 * CountLength)) - 1; }
        }
    }

    /// <summary>
    /// Raw bytes with a one-byte count (at most 255 bytes).
    /// </summary>
    public class CpcaField8 : CpcaField
    {
        protected override int CountLength
        {
            get { return 1; }
        }
    }

    /// <summary>
    /// Raw bytes with a two-byte count (at most 65535 bytes).
    /// </summary>
    public class CpcaField16 : CpcaField
    {
        protected override int CountLength
        {
            get { return 2; }
        }
    }
}
