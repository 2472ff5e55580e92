using System;
using System.IO;
using System.Text;

namespace Selnevel.elroVo.CPCA.Common.Data
{
    /// <summary>
    /// A character string put on the wire as bytes of Encoder (ASCII unless set otherwise). The
    /// derived classes decide how the byte count is carried.
    /// </summary>
    public abstract class CpcaStringBase : CpcaObject
    {
        private string m_value = string.Empty;
        private Encoding m_encoder = Encoding.ASCII;

        public string Value
        {
            get { return m_value; }
            set { m_value = (null == value) ? string.Empty : value; }
        }

        /// <summary>
        /// Encoding of the bytes. Set it before decoding so the bytes are read in it.
        /// </summary>
        public Encoding Encoder
        {
            get { return m_encoder; }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException();
                }
                m_encoder = value;
            }
        }

        public override int ByteLength
        {
            get { return Encode().Length; }
        }
    }

    /// <summary>
    /// A string preceded by its byte count; the width of the count is set by the derived class.
    /// </summary>
    public abstract class CpcaCountedString : CpcaStringBase
    {
        private readonly CpcaField m_field;

        protected CpcaCountedString(CpcaField i_field)
        {
            m_field = i_field;
        }

        public override byte[] Encode()
        {
            m_field.Value = Encoder.GetBytes(Value);
            return m_field.Encode();
        }

        public override int Decode(byte[] i_buffer, int i_start)
        {
            int length = m_field.Decode(i_buffer, i_start);
            Value = Encoder.GetString(m_field.Value);
            return length;
        }
    }

    /// <summary>
    /// A string with a one-byte count (at most 255 bytes).
    /// </summary>
    public class CpcaString8 : CpcaCountedString
    {
        public CpcaString8()
            : base(new CpcaField8())
        {
        }
    }

    /// <summary>
    /// A string with a two-byte count (at most 65535 bytes).
    /// </summary>
    public class CpcaString16 : CpcaCountedString
    {
        public CpcaString16()
            : base(new CpcaField16())
        {
        }
    }

    /// <summary>
    /// A string in exactly Length bytes: shorter text is padded with zero bytes, longer text is
    /// refused, and decoded text ends at the first NUL character.
    /// </summary>
    public class CpcaFixedLengthString : CpcaStringBase
    {
        private readonly int m_length;

        public CpcaFixedLengthString(int i_length)
        {
            if (i_length < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            m_length = i_length;
        }

        public int Length
        {
            get { return m_length; }
        }

        public override int ByteLength
        {
            get { return m_length; }
        }

        public override byte[] Encode()
        {
            byte[] text = Encoder.GetBytes(Value);
            if (m_length < text.Length)
            {
                throw new InvalidOperationException();
            }
            byte[] retVal = new byte[m_length];
            text.CopyTo(retVal, 0);
            return retVal;
        }

        public override int Decode(byte[] i_buffer, int i_start)
        {
            if (0 == m_length)
            {
                return 0;
            }
            ValidateDecodeParameters(i_buffer, i_start);
            if (i_buffer.Length < i_start + m_length)
            {
                throw new InvalidDataException();
            }
            string text = Encoder.GetString(i_buffer, i_start, m_length);
            int end = text.IndexOf('\0');
            Value = (end < 0) ? text : text.Substring(0, end);
            return m_length;
        }
    }
}
