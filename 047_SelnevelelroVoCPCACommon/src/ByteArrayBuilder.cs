/*
 * Collects byte arrays in one growing MemoryStream so callers can append pieces in order and then
 * take a single contiguous copy. CpcaPacket.Encode uses it to join header bytes and data bytes.
 */
using System;
using System.IO;

namespace Selnevel.elroVo.CPCA.Common
{
    public class ByteArrayBuilder : IDisposable
    {
        MemoryStream m_stream = null;

        public ByteArrayBuilder()
        {
            m_stream = new MemoryStream();
        }

        ~ByteArrayBuilder()
        {
            Dispose(false);
        }

        /// <summary>
        /// Writes every byte of i_data after everything added before.
        /// </summary>
        public void Add(byte[] i_data)
        {
            m_stream.Write(i_data, 0, i_data.Length);
        }

        public byte[] ToArray()
        {
            return m_stream.ToArray();
        }

        public long Length
        {
            get
            {
                return m_stream.Length;
            }
        }



        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases the stream. The finalizer passes false, so nothing
        /// happens there.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (true == disposing && null != m_stream)
            {
                m_stream.Dispose();
                m_stream = null;
            }
        }
    }
}
