/*
 * Adapts a managed Stream to the COM IStream interface while remaining a Stream itself; both views
 * forward to the wrapped stream and share its position. The COM methods report results by writing
 * through raw pointers, each of which may be null. Locking and cloning fail with
 * STG_E_INVALIDFUNCTION. Disposing the wrapper disposes the wrapped stream, so the wrapper owns
 * it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// .NET のストリームを COM の IStream として渡すラッパー。<see cref="CDtPreviewHost"/> がストリームで初期化する
    /// プレビューハンドラ (<see cref="IInitializeWithStream"/>) にファイルを渡すのに使う。読み取り専用で開いたファイルを包む。
    /// </summary>
    [ComVisible(true)]
    internal sealed class StreamWrapper : Stream, IStream
    {
        #region フィールド

        /// <summary>
        /// 包んでいるストリーム
        /// </summary>
        private readonly Stream m_stream;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_stream">包むストリーム</param>
        public StreamWrapper(Stream i_stream)
        {
            // Rejecting null here lets every forwarding member use m_stream without checks.
            if (i_stream == null)
            {
                throw new ArgumentNullException("i_stream");
            }
            m_stream = i_stream;
        }

        #endregion

        #region Stream

        /// <inheritdoc/>
        public override bool CanRead { get { return m_stream.CanRead; } }

        /// <inheritdoc/>
        public override bool CanSeek { get { return m_stream.CanSeek; } }

        /// <inheritdoc/>
        public override bool CanWrite { get { return m_stream.CanWrite; } }

        /// <inheritdoc/>
        public override long Length { get { return m_stream.Length; } }

        /// <inheritdoc/>
        public override long Position
        {
            get { return m_stream.Position; }
            set { m_stream.Position = value; }
        }

        /// <inheritdoc/>
        public override void Flush()
        {
            m_stream.Flush();
        }

        /// <inheritdoc/>
        public override int Read(byte[] buffer, int offset, int count)
        {
            return m_stream.Read(buffer, offset, count);
        }

        /// <inheritdoc/>
        public override long Seek(long offset, SeekOrigin origin)
        {
            return m_stream.Seek(offset, origin);
        }

        /// <inheritdoc/>
        public override void SetLength(long value)
        {
            m_stream.SetLength(value);
        }

        /// <inheritdoc/>
        public override void Write(byte[] buffer, int offset, int count)
        {
            m_stream.Write(buffer, offset, count);
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The wrapped stream is disposed along with the wrapper, so it must not be used
                // afterwards.
                m_stream.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region IStream

        /// <summary>
        /// 読み取る (IStream::Read)。読み取ったバイト数を pcbRead に書く。
        /// </summary>
        void IStream.Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            // Reads always fill pv from index 0; a short read, including 0 at end of stream, is
            // reported through pcbRead, not as an error.
            int read = m_stream.Read(pv, 0, cb);
            // COM callers may pass a null pointer when they do not want the count.
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, read);
            }
        }

        /// <summary>
        /// 書き込む (IStream::Write)。
        /// </summary>
        void IStream.Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            m_stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
            {
                // The full cb is reported as written because Stream.Write either writes every byte
                // or throws.
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        /// <summary>
        /// 位置を移動する (IStream::Seek)。dwOrigin は STREAM_SEEK_SET/CUR/END (SeekOrigin と同じ値)。
        /// </summary>
        void IStream.Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long position = m_stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                // The resulting absolute position is written as a 64-bit value.
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        /// <summary>
        /// 大きさを変える (IStream::SetSize)。
        /// </summary>
        void IStream.SetSize(long libNewSize)
        {
            m_stream.SetLength(libNewSize);
        }

        /// <summary>
        /// 別のストリームへ写す (IStream::CopyTo)。
        /// </summary>
        void IStream.CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            // Data is copied in fixed-size chunks, so a large cb never needs a buffer of cb bytes.
            byte[] buffer = new byte[81920];
            long total = 0;
            while (total < cb)
            {
                // Each read asks for at most the remaining count; for example, cb 100000 reads
                // 81920 and then 18080.
                int read = m_stream.Read(buffer, 0, (int)Math.Min(buffer.Length, cb - total));
                // End of stream stops the copy early, and the reported counts are the bytes
                // actually copied.
                if (read <= 0)
                {
                    break;
                }
                // A full chunk passes the shared buffer; a partial chunk is passed as a new array
                // of exactly read bytes.
                pstm.Write(read == buffer.Length ? buffer : copyOf(buffer, read), read, IntPtr.Zero);
                total += read;
            }
            if (pcbRead != IntPtr.Zero)
            {
                // The read and written counts are the same total because every chunk read is also
                // written.
                Marshal.WriteInt64(pcbRead, total);
            }
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbWritten, total);
            }
        }

        /// <summary>
        /// 確定する (IStream::Commit)。
        /// </summary>
        void IStream.Commit(int grfCommitFlags)
        {
            // Commit is only a flush, since there is no transaction to commit.
            m_stream.Flush();
        }

        /// <summary>
        /// 取り消す (IStream::Revert)。トランザクションを持たないので何もしない (STGM_DIRECT の動作)。
        /// </summary>
        void IStream.Revert()
        {
        }

        /// <summary>
        /// 範囲をロックする (IStream::LockRegion)。対応しない。
        /// </summary>
        void IStream.LockRegion(long libOffset, long cb, int dwLockType)
        {
            // ThrowExceptionForHR throws a COMException, which interop returns to the COM caller
            // as that HRESULT.
            Marshal.ThrowExceptionForHR(STG_E_INVALIDFUNCTION);
        }

        /// <summary>
        /// 範囲のロックを解く (IStream::UnlockRegion)。対応しない。
        /// </summary>
        void IStream.UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            Marshal.ThrowExceptionForHR(STG_E_INVALIDFUNCTION);
        }

        /// <summary>
        /// 情報を取得する (IStream::Stat)。
        /// </summary>
        void IStream.Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            // Only the type and size are filled in; the name, times and other fields keep their
            // defaults, and grfStatFlag is not used.
            pstatstg = new STATSTG();
            pstatstg.type = STGTY_STREAM;
            pstatstg.cbSize = m_stream.Length;
            pstatstg.grfMode = 0;
        }

        /// <summary>
        /// 複製する (IStream::Clone)。対応しない。
        /// </summary>
        void IStream.Clone(out IStream ppstm)
        {
            // ppstm is assigned first because an out parameter must be set before the method
            // throws.
            ppstm = null;
            Marshal.ThrowExceptionForHR(STG_E_INVALIDFUNCTION);
        }

        #endregion

        #region 定数・補助

        /// <summary>
        /// 対応しない操作 (STG_E_INVALIDFUNCTION)
        /// </summary>
        private const int STG_E_INVALIDFUNCTION = unchecked((int)0x80030001);

        /// <summary>
        /// ストリーム (STGTY_STREAM)
        /// </summary>
        private const int STGTY_STREAM = 2;

        /// <summary>
        /// 配列の先頭を写す
        /// </summary>
        private static byte[] copyOf(byte[] i_buffer, int i_count)
        {
            // Copies the first i_count bytes into a new array of exactly that length.
            byte[] result = new byte[i_count];
            Buffer.BlockCopy(i_buffer, 0, result, 0, i_count);
            return result;
        }

        #endregion
    }
}
