/*
 * Joins a parent and a child process through two anonymous pipes, one per direction. The
 * parameterless constructor creates both server ends and encodes their client handles into LinkID;
 * the child passes that string to the other constructor, which opens the matching client ends
 * crosswise. Each message is a four-byte length written by Write followed by the body; the
 * receiver calls WaitForDataReceive for the length and then Read for exactly that many bytes.
 * Every blocking step polls a cancellation token every 100 ms, and an event that is cleared while
 * an operation runs lets Dispose wait for that operation to stop before closing the pipes.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Selnevel.elroVo.Binder.PrinterProperty
{
    /// <summary>
    /// プロセス間の通信を行うリンククラス.
    /// </summary>

    internal class CDtInterProcessLink : IDisposable
    {
        #region private定数メンバー

        /// <summary> クラス名 </summary>
        private const string LOG_CLASS_NAME = "CDtInterProcessLink";

        /// <summary> リンクIDの書式 </summary>
        private const string ID_FORMAT = "io:{0}:{1}";

        #endregion

        #region プロパティ

        /// <summary> リンクID </summary>
        public string LinkID { get; private set; }

        #endregion

        #region private定数メンバー

        /// <summary> インスタンスロック </summary>
        private static readonly object s_lockInstance = new object();

        #endregion

        #region private変数メンバー

        /// <summary> 破棄済み </summary>
        private bool m_disposed                            = false;

        /// <summary> キャンセル用トークン </summary>
        private CancellationTokenSource m_cancelToken      = null;

        /// <summary> キャンセル待ち用イベント </summary>
        private AutoResetEvent m_canceledEvent             = null;

        /// <summary> 送信用パイプストリーム </summary>
        private PipeStream m_outboundStream                = null;

        /// <summary> 受信用パイプストリーム </summary>
        private PipeStream m_inboundStream                 = null;

        #endregion

        #region パブリックメンバー関数

        /// <summary>
        /// コンストラクタです.
        /// </summary>
        public CDtInterProcessLink()
        {
            // "親→子"方向のパイプを作成
            var outboundStream = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable);
            outboundStream.ReadMode = PipeTransmissionMode.Byte;

            // "子→親"方向のパイプを作成
            var inboundStream = new AnonymousPipeServerStream(PipeDirection.In, HandleInheritability.Inheritable);
            inboundStream.ReadMode = PipeTransmissionMode.Byte;
            
            // リンクIDを作成
            LinkID = string.Format(CultureInfo.InvariantCulture,
                                   ID_FORMAT, outboundStream.GetClientHandleAsString(), inboundStream.GetClientHandleAsString());
            // This instance owns both server streams and closes them in Dispose.
            this.m_outboundStream = outboundStream;
            this.m_inboundStream  = inboundStream;

            this.m_cancelToken    = new CancellationTokenSource();
            // The event starts signaled so a Dispose before any read or write does not block; each
            // operation clears it while running and sets it again in its finally.
            this.m_canceledEvent  = new AutoResetEvent(true);
        }

        /// <summary>
        /// コンストラクタです.
        /// </summary>
        /// <param name="i_linkID">リンクID</param>
        public CDtInterProcessLink(string i_linkID)
        {
            LinkID = i_linkID;

            // リンクIDの解析
            var pattern = string.Format(CultureInfo.InvariantCulture,
                                        ID_FORMAT, "(\\d+)", "(\\d+)");
            // The pattern is io:(\d+):(\d+) without anchors, so the first matching part of the
            // string is used; e.g. io:1234:5678 yields 1234 and 5678. Groups.Count counts the
            // whole match plus the two captures.
            var m       = System.Text.RegularExpressions.Regex.Match(i_linkID, pattern, RegexOptions.Singleline);
            if ((m == null) || !m.Success || (m.Groups.Count != 3))
            {
                // An ID without two numeric handles is rejected before any pipe is opened.
                throw new ArgumentException("Invalid Link ID.", "i_linkID");
            }
            
            // 受信用パイプストリームの作成
            this.m_inboundStream = new AnonymousPipeClientStream(PipeDirection.In, m.Groups[1].Value);
            // The first handle belongs to the parent's outbound server, so it becomes this side's
            // inbound client; the second crosses the other way to the parent's inbound server.
            this.m_inboundStream.ReadMode = PipeTransmissionMode.Byte;

            // 送信用パイプストリームの作成
            this.m_outboundStream = new AnonymousPipeClientStream(PipeDirection.Out, m.Groups[2].Value);
            this.m_outboundStream.ReadMode = PipeTransmissionMode.Byte;

            this.m_cancelToken    = new CancellationTokenSource();
            this.m_canceledEvent  = new AutoResetEvent(true);
        }

        /// <summary>
        /// IDisposableの実装です.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースの破棄を行います.<para/>
        /// リソース破棄後はアクセス可能メンバーに制限がかかります(詳細はヘルプを参照).
        /// </summary>
        /// <param name="i_dispose">マネージドオブジェクトを解放する場合はtrue : それ以外はfalse</param>
        protected virtual void Dispose(bool i_dispose)
        {
            // The lock object is static, so Dispose calls on all links in the process run one at a
            // time.
            lock(s_lockInstance)
            {
                // 1回目以降のオブジェクト破棄は行わない
                if (!this.m_disposed)
                {
                    // マネージドオブジェクトがdisposeタイミングでは、リソースの解放を行う
                    if (i_dispose)
                    {
                        if (this.m_cancelToken != null)
                        {
                            // If cancellation was already requested, no wait happens.
                            if (!this.m_cancelToken.IsCancellationRequested)
                            {
                                this.m_cancelToken.Cancel();
                                // Cancel makes a polling loop throw within about 100 ms; WaitOne
                                // then blocks until that operation's finally sets the event, or
                                // returns at once if none is running, so the pipes are not closed
                                // under an active read or write.
                                this.m_canceledEvent.WaitOne();
                            }

                            this.m_cancelToken.Dispose();
                            this.m_cancelToken = null;
                        }

                        if (this.m_canceledEvent != null)
                        {
                            this.m_canceledEvent.Dispose();
                        }

                        if (this.m_outboundStream != null)
                        {
                            this.m_outboundStream.Close();
                            this.m_outboundStream = null;
                        }

                        if (this.m_inboundStream != null)
                        {
                            this.m_inboundStream.Close();
                            this.m_inboundStream = null;
                        }

                        // m_disposed is set only on the disposing path; a call with false releases
                        // nothing.
                        this.m_disposed = true;
                    }
                }
            }
        }

        /// <summary>
        /// 文字列を返します.
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Only LinkID is shown, which is enough to tell links apart in the log lines.
            return new StringBuilder().AppendFormat(CultureInfo.InvariantCulture, "LinkID: {0}", LinkID)
                                      .ToString();
        }

        #endregion

        #region internalメンバー関数

        /// <summary>
        /// 受信データがあるまで待機し, 受信データのサイズを返します.
        /// </summary>
        /// <returns>受信データのサイズ</returns>
        internal int WaitForDataReceive()
        {
            var result = 0;
            
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtInterProcessLink.WaitForDataReceive", null);

                // Clearing the event marks an operation as running, so a concurrent Dispose waits
                // until the finally below sets it again.
                this.m_canceledEvent.Reset();

                // Fails when the link is disposed, leaving the stream null, or when the peer end
                // is not connected.
                if ((this.m_inboundStream == null) || !this.m_inboundStream.CanRead || !this.m_inboundStream.IsConnected)
                {
                    CDtDefines.Logger.LogError("読み込みストリーム({0})の状態が不正です.", this.m_inboundStream);
                    throw new InvalidOperationException();
                }
                
                // The header is the four bytes BitConverter.GetBytes produced in Write; both ends
                // run on one machine and share its byte order. Example: a 39-byte body arrives
                // after the header for 39, and this method returns 39.
                var byteCountBuffer = new byte[sizeof(Int32)];

                // 読み込みストリームからデータの読み込みを開始
                this.readPolled(byteCountBuffer);

                result = BitConverter.ToInt32(byteCountBuffer, 0);
            }
            catch (OperationCanceledException)
            {
                CDtDefines.Logger.LogError("処理途中でリンクが破棄(Dispose)されました.");
                throw;
            }
            finally
            {
                this.m_canceledEvent.Set();
                CDtDefines.Logger.LogFunctionEnd("CDtInterProcessLink.WaitForDataReceive", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Reads once into the whole buffer. The read is polled every 100 ms, so a Dispose on
        /// another thread is noticed within about that time while no data arrives.
        /// (Note) EndReadが呼ばれるまでawaitはされない.
        /// </summary>
        /// <param name="io_buffer">読み込み先のバッファ</param>
        /// <returns>読み込んだバイト数</returns>
        private int readPolled(byte[] io_buffer)
        {
            // BeginRead starts a single read into io_buffer; the loop below only waits for it to
            // complete.
            var asyncResult = this.m_inboundStream.BeginRead(io_buffer, 0, io_buffer.Length, null, null);
            // Each 100 ms timeout checks the token, so a cancel throws OperationCanceledException
            // while the read is still pending.
            while (!asyncResult.AsyncWaitHandle.WaitOne(100))
            {
                // ある一定間隔毎にキャンセルが要求されていないかを判定
                this.m_cancelToken.Token.ThrowIfCancellationRequested();
            }

            // EndRead returns the number of bytes actually read, which may be less than the buffer
            // length; zero means the writing end has closed.
            return this.m_inboundStream.EndRead(asyncResult);
        }

        /// <summary>
        /// パイプストリームからデータの読み込みを行います.
        /// 読み終わったデータはMemoryStreamに展開されます.
        /// 
        /// <para>処理が長引く場合は, リンクキャンセルの要求を一定間隔毎にチェックし,
        /// キャンセルが要求されていた場合は, OperationCacenledExceptionをスローします.</para>
        /// </summary>
        /// <param name="i_readByteCount">パイプストリームから読み込むバイト数</param>
        /// <returns>パイプストリームから読み込んだバイト列</returns>
        internal MemoryStream Read(int i_readByteCount)
        {
            // The capacity is preset to the expected size; for a count of zero or less the loop is
            // skipped and an empty stream is returned.
            var msBuffer = new MemoryStream(i_readByteCount);
            
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtInterProcessLink.Read", "Argument1 = {0}", i_readByteCount);

                this.m_canceledEvent.Reset();

                if ((this.m_inboundStream == null) || !this.m_inboundStream.CanRead || !this.m_inboundStream.IsConnected)
                {
                    CDtDefines.Logger.LogError("読み込みストリーム({0})の状態が不正です.", this.m_inboundStream);
                    throw new InvalidOperationException();
                }

                if (0 < i_readByteCount)
                {
                    // 指定されたバイト数をすべて読み出すまで, 一定量のバイトを読み出し続ける
                    do
                    {
                        // Each read asks only for the bytes still missing from this body and is
                        // polled every 100 ms, so cancellation is seen while no data arrives.
                        var byteBuffer = new byte[Math.Min(256, i_readByteCount - (int)msBuffer.Position)];
                        var byteCount  = this.readPolled(byteBuffer);
                        // Zero bytes means the peer closed its end before the announced length
                        // arrived, so the partial body is abandoned.
                        if (byteCount == 0)
                        {
                            throw new EndOfStreamException();
                        }

                        // ある一定量を読み出す毎にキャンセルが要求されていないかを判定
                        this.m_cancelToken.Token.ThrowIfCancellationRequested();

                        // Bytes accumulate in order; a 600-byte body fills in reads of at most
                        // 256, 256 and 88 bytes, ending with Position at 600.
                        msBuffer.Write(byteBuffer, 0, byteCount);
                    } while (msBuffer.Position < i_readByteCount);

                    // 書き出し開始位置に戻す
                    msBuffer.Seek(0, SeekOrigin.Begin);
                }
            }
            catch (OperationCanceledException)
            {
                CDtDefines.Logger.LogError("処理途中でリンクが破棄(Dispose)されました.");
                throw;
            }
            finally
            {
                this.m_canceledEvent.Set();
                CDtDefines.Logger.LogFunctionEnd("CDtInterProcessLink.Read", "Return = {0}", msBuffer);
            }

            return msBuffer;
        }
        
        /// <summary>
        /// パイプストリームにデータの書き込みを行います.
        /// パイプストリーム上に展開されるデータには, MemoryStream.Length属性の値が 
        /// ヘッダデータとして付加されます.
        /// 
        /// <para>処理が長引く場合は, リンクキャンセルの要求を一定間隔毎にチェックし,
        /// キャンセルが要求されていた場合は, OperationCacenledExceptionをスローします.</para>
        /// </summary>
        /// <param name="i_writeData">書き込むデータ</param>
        /// <returns>書き出したパイプストリームの総バイト数</returns>
        internal int Write(MemoryStream i_writeData)
        {
            var totalByteCount = 0;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtInterProcessLink.Write", "Argument1 = {0}", i_writeData);

                this.m_canceledEvent.Reset();

                if ((this.m_outboundStream == null) || !this.m_outboundStream.CanWrite || !this.m_outboundStream.IsConnected)
                {
                    CDtDefines.Logger.LogError("書き込みストリーム({0})の状態が不正です.", this.m_outboundStream);
                    throw new InvalidOperationException();
                }

                // checked makes a body over Int32.MaxValue bytes throw OverflowException instead
                // of writing a wrong header.
                totalByteCount = checked((int)i_writeData.Length);

                // データ長のヘッダを書き込む
                var byteBuffer = BitConverter.GetBytes(totalByteCount);
                // The header is written synchronously before the body; the receiver's
                // WaitForDataReceive reads these four bytes first.
                this.m_outboundStream.Write(byteBuffer, 0, byteBuffer.Length);

                // 書き込みストリームへのデータ書き込みを開始
                // (Note) EndWriteが呼ばれるまでawaitはされない.
                var asyncResult = this.m_outboundStream.BeginWrite(i_writeData.ToArray(), 0, totalByteCount, null, null);
                // The body write is polled like a read so Dispose can stop it while the peer is
                // not reading; ToArray copies the whole stream regardless of its Position.
                while (!asyncResult.AsyncWaitHandle.WaitOne(100))
                {
                    // ある一定間隔毎にキャンセルが要求されていないかを判定
                    this.m_cancelToken.Token.ThrowIfCancellationRequested();
                }

                this.m_outboundStream.EndWrite(asyncResult);
            }
            catch (OperationCanceledException)
            {
                CDtDefines.Logger.LogError("処理途中でリンクが破棄(Dispose)されました.");
                throw;
            }
            finally
            {
                this.m_canceledEvent.Set();
                CDtDefines.Logger.LogFunctionEnd("CDtInterProcessLink.Write", "Return = {0}", totalByteCount);
            }

            // Returns the body length only; the four header bytes are not counted.
            return totalByteCount;
        }

        #endregion
    }
}
