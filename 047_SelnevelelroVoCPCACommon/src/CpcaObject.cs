/*
 * Base type for every CPCA wire element: Encode yields bytes, and Decode reads from a buffer
 * offset and returns how many bytes it consumed, which callers add to their running offset. The
 * base forms encode nothing and, after checking the arguments, consume ByteLength, which is zero
 * here.
 */
using System;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaObject
    {
        public virtual byte[] Encode()
        {
            return new byte[0x00];
        }

        public virtual int Decode(byte[] i_buffer)
        {
            return Decode(i_buffer, 0);
        }

        public virtual int Decode(byte[] i_buffer, int i_start)
        {
            ValidateDecodeParameters(i_buffer, i_start);

            return ByteLength;
        }

        public virtual int ByteLength
        {
            get
            {
                return 0x00;
            }
        }

        protected void ValidateDecodeParameters(byte[] i_buffer, int i_start)
        {
            if (null == i_buffer)
            {
                throw new ArgumentNullException();
            }
            // The start index must point inside the buffer, so a start equal to the buffer length
            // throws even for an element of zero length.
            if (i_start < 0 || i_buffer.Length <= i_start)
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
