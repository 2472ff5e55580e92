/*
 * Carries a printer-dialog request or a DevMode copy between two processes over
 * CDtInterProcessLink. WriteData turns an instance into a SerializationInfo through GetObjectData,
 * encodes it with WriteInfo into a memory stream, and hands the bytes to the link, which prefixes
 * their length. ReadData waits for that length on the other end, reads the body, rebuilds a
 * SerializationInfo with ReadInfo and passes it to the deserialization constructor. A DevMode
 * handle cannot cross a process boundary, so its global memory is copied out to a byte array when
 * writing and into a newly allocated block when reading. WriteInfo and ReadInfo must keep the same
 * field order and widths.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;


namespace Selnevel.elroVo.Binder.PrinterProperty
{
    using Convert = System.Convert;
    /// <summary>
    /// <c>CDtInterProcessLink</c>上にやり取りされるデータ.
    /// </summary>
    [Serializable]
    internal class CDtInterProcessData : ISerializable, IDisposable
    {
        #region private定数メンバー

        /// <summary> クラス名 </summary>
        private const string LOG_CLASS_NAME = "CDtInterProcessData";

        #endregion

        #region プロパティ

        /// <summary> データ種別 </summary>
        internal DtInterProcessDataTypes DataType { get; private set; }

        /// <summary> プリンタ名 </summary>
        internal string DeviceName { get; private set; }

        /// <summary> 指定プリンタの拡張デバイスモード </summary>
        internal CDtDevModeHandle DevMode { get; private set; }

        /// <summary>
        /// 用紙サイズを取得設定する.
        /// 
        /// <para>指定用紙サイズに基づいた用紙サイズの制限を行うか否かは
        /// <c>IsNecessaryLimit</c>属性に依存する.</para>
        /// </summary>
        internal DT_PAPERSIZE? PaperSize { get; set; }

        /// <summary>
        /// 指定プリンタに対して出力する部数を取得設定する.
        /// </summary>
        internal Int16 Copies { get; set; }

        /// <summary>
        /// 動的変更が不可能な拡張プリンタデバイスモードの
        /// 属性情報を"ダイアログ表示開始時"に変更することを
        /// <c>Driver</c>に要求するか否か.
        /// </summary>
        internal bool IsNecessaryLimit { get; set; }

        /// <summary>
        /// 親ウィンドウのハンドル.
        /// </summary>
        internal IntPtr ParentWindowHandle { get; set; }

        #endregion

        #region private変数メンバー

        /// <summary> 破棄済み </summary>
        private bool m_disposed = false;

        #endregion

        #region パブリックメンバー関数

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します.
        /// </summary>
        public CDtInterProcessData()
        {
            // PaperSize is an empty size here, not null, so it is written with its presence flag set.
            this.DataType   = DtInterProcessDataTypes.None;

            this.PaperSize  = default(DT_PAPERSIZE);
        }

        /// <summary>
        /// ダイアログを表示する場合のコンストラクタです.
        /// </summary>
        /// <param name="i_parentWindowHandle">親ウィンドウのハンドル</param>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <param name="i_copies">用紙枚数</param>
        /// <param name="i_isNecessaryLimit">動的変更が不可能な拡張プリンタデバイスモードの
        /// 属性情報を変更することを<c>Driver</c>に要求するか否か
        /// </param>
        public CDtInterProcessData(IntPtr i_parentWindowHandle, DT_PAPERSIZE? i_paperSize,
                                   Int16 i_copies, bool i_isNecessaryLimit)
        {
            // Dialog request: DeviceName is empty rather than null, so WriteInfo sends its
            // presence flag plus a zero-length string, and the null DevMode goes out as length -1.
            this.DataType            = DtInterProcessDataTypes.DialogShow;
            this.DeviceName          = string.Empty;
            this.PaperSize           = i_paperSize;
            this.Copies              = i_copies;
            this.IsNecessaryLimit    = i_isNecessaryLimit;
            this.ParentWindowHandle  = i_parentWindowHandle;
            this.DevMode             = null;         // 指定不可能
        }

        /// <summary>
        /// <c>Driver</c>が<c>CDtDevice.CopyDevMode()</c>を呼び出す場合の
        /// コンストラクタです.
        /// </summary>
        /// <param name="i_device">コピー対象のプリンタインスタンス</param>
        public CDtInterProcessData(CDtDevice i_device)
        {
            // Copy request: the name, copy count and DevMode come from i_device, which must not be
            // null; the dialog-only fields are fixed to neutral values.
            this.DataType            = DtInterProcessDataTypes.DevModeCopy;
            this.DeviceName          = i_device.Name;
            this.Copies              = i_device.GetCopies();
            this.PaperSize           = default(DT_PAPERSIZE);        // 指定不可能
            this.IsNecessaryLimit    = false;                        // 指定不可能
            this.ParentWindowHandle  = IntPtr.Zero;                  // 指定不可能
            // The DevMode handle obtained here is released by this instance's Dispose.
            this.DevMode             = CDtDevice.CopyDevMode(i_device.DevMode);
        }

        /// <summary>
        /// デシリアライズを行う処理をもつコンストラクタです.
        /// このクラスのインスタンスを<c>DeSerialization</c>したときに呼ばれる.
        /// </summary>
        /// <param name="info">データを取得するのに使う<c>SerializationInfo</c></param>
        /// <param name="context">デシリアライズするストリームの元または送信先を説明する<c>StreamingContext</c></param>
        protected CDtInterProcessData(SerializationInfo info, StreamingContext context)
        {
            if (info ==  null) {
                throw new ArgumentNullException("info");
            }
            
            // Each field is restored by its own action, so one missing or mismatched entry does
            // not stop the others; a failing action leaves its property at its default (null,
            // zero, false or IntPtr.Zero). A PaperSize stored as null casts to a null
            // DT_PAPERSIZE?.
            Action[] aryldrAction = new Action[] {
                (() => { this.DataType = (DtInterProcessDataTypes)info.GetValue("DataType", typeof(DtInterProcessDataTypes)); }),
                (() => { this.DeviceName = (string)info.GetValue("DeviceName", typeof(string)); }),
                (() => { this.PaperSize = (DT_PAPERSIZE?)info.GetValue("PaperSize", typeof(DT_PAPERSIZE)); }),
                (() => { this.Copies = (Int16)info.GetValue("Copies", typeof(Int16)); }),
                (() => { this.IsNecessaryLimit = (bool)info.GetValue("IsNecessaryLimit", typeof(bool)); }),
                (() => { this.ParentWindowHandle = new IntPtr((Int64)info.GetValue("ParentWindowHandle", typeof(Int64))); }),
                (() => {
                    // A null array or an empty one, which ReadInfo produces for lengths -1 and 0,
                    // leaves DevMode null.
                    byte[] devMode = (byte[])info.GetValue("DevMode", typeof(byte[]));
                    if ((devMode != null) && (devMode.Length > 0)) {
                        this.DevMode = new CDtDevModeHandle();
                        // GMEM_MOVEABLE | GMEM_ZEROINIT
                        this.DevMode.HDevMode = NativeMethods.GlobalAlloc( 0x0042u, (UIntPtr)(ulong)devMode.Length );
                        // A zero handle means the allocation failed; the exception is swallowed by
                        // the loop below, so DevMode is then an object without a memory block
                        // rather than null.
                        if (this.DevMode.HDevMode == IntPtr.Zero)
                        {
                            throw new OutOfMemoryException( "DevMode領域の確保に失敗しました" );
                        }
                        // The array is copied byte for byte into the address GetDevMode returns
                        // for the new block, which was allocated with the array's length.
                        IntPtr hDevMode = this.DevMode.GetDevMode();
                        Marshal.Copy(
                            devMode,
                            0,
                            hDevMode,
                            devMode.Length );
                    }
                })
            };
            // The actions run in wire order; any exception, including the OutOfMemoryException
            // above, is caught and discarded.
            foreach (var condLoader in aryldrAction) {
                try { condLoader(); } catch { }
            }
        }

        /// <summary>
        /// シリアライズを行う処理です.
        /// カスタムシリアル化の手段として用いられている.
        /// </summary>
        /// <param name="info">シリアル化するデータを保有する<c>SerializationInfo</c></param>
        /// <param name="context">シリアル化の送信先を示す<c>StreamingContext</c></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) {
                throw new ArgumentNullException("info");
            }
            
            // These keys and value types are the ones WriteInfo looks up; renaming a key here
            // without changing WriteInfo and ReadInfo makes the lookup there throw.
            info.AddValue("DataType", this.DataType);
            info.AddValue("DeviceName", this.DeviceName);
            info.AddValue("PaperSize", this.PaperSize);
            info.AddValue("Copies", this.Copies);
            info.AddValue("IsNecessaryLimit", this.IsNecessaryLimit);
            // The handle goes out as Int64 so it has a fixed eight-byte width on the wire whatever
            // the pointer size of either process.
            info.AddValue("ParentWindowHandle", this.ParentWindowHandle.ToInt64());
            byte[] devMode = null;
            //DevModeはハンドルのためバイト配列に置き換え
            if (this.DevMode != null)
            {
                IntPtr hDevMode = this.DevMode.GetDevMode();
                // GlobalSize gives the size of the block, which becomes the array length; zero
                // means the size could not be read, and the call fails rather than sending an
                // empty DevMode.
                UIntPtr devModeSize = NativeMethods.GlobalSize( this.DevMode.HDevMode );
                if (devModeSize == UIntPtr.Zero)
                {
                    throw new OutOfMemoryException( "DevMode領域の確保に失敗しました" );
                }

                devMode = new byte[(int)(uint)devModeSize];
                // The whole block is copied, e.g. a 1,200-byte block becomes a 1,200-byte array
                // that WriteInfo sends as length 1200 followed by the bytes.
                Marshal.Copy(hDevMode, devMode, 0, (int)(uint)devModeSize); 
            }
            // A null array marks the absence of a DevMode; WriteInfo turns it into length -1.
            info.AddValue("DevMode", devMode);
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
            // 1回目以降のオブジェクト破棄は行わない
            if (!this.m_disposed)
            {
                // マネージドオブジェクトがdisposeタイミングでは、リソースの解放を行う
                if (i_dispose)
                {
                    // Only the DevMode memory is released; m_disposed is set only on the disposing
                    // path, so a call with false does nothing.
                    if (this.DevMode != null) this.DevMode.Dispose();

                    this.m_disposed = true;
                }
            }
        }

        /// <summary>
        /// 文字列を返します.
        /// </summary>
        /// <returns>文字列</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1304:CultureInfoを受け入れるオーバーロードを持つ文字列を、オーバーロードを使用するように変更", Justification = "OSで設定されている地域情報を反映するため")]
        public override string ToString()
        {
            // Formats every property on one line for the log calls in ReadData and WriteData; a
            // null PaperSize prints as an empty value.
            return new StringBuilder().AppendFormat(CultureInfo.InvariantCulture, "DataType: {0}", this.DataType)
                                      .AppendFormat(CultureInfo.InvariantCulture, ", DeviceName: {0}", this.DeviceName)
                                      .AppendFormat(CultureInfo.InvariantCulture, ", PaperSize: {0}", this.PaperSize)
                                      .AppendFormat(CultureInfo.InvariantCulture, ", Copies: {0}", this.Copies)
                                      .AppendFormat(CultureInfo.InvariantCulture, ", IsNecessaryLimit: {0}", this.IsNecessaryLimit)
                                      .AppendFormat(CultureInfo.InvariantCulture, ", ParentWindowHandle: {0}", this.ParentWindowHandle)
                                      .AppendFormat(CultureInfo.InvariantCulture, ", DevMode: {0}", this.DevMode)
                                      .ToString();
        }

        #endregion

        #region staticメンバー関数

        /// <summary>
        /// 指定されたプロセス間リンクから, プロセスインスタンス生成に必要な
        /// データを受信し, パラメータオブジェクトを構築します.
        /// </summary>
        /// <param name="i_link">プロセス間リンク</param>
        /// <returns>パラメータオブジェクト</returns>
        internal static CDtInterProcessData ReadData(CDtInterProcessLink i_link)
        {
            // Stays null when no body is announced, which is what callers receive in that case.
            CDtInterProcessData retObj = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtInterProcessData.ReadData",
                    "Argument1 = {0}",
                    i_link );

                // Blocks until the four-byte length header arrives and returns it; throws
                // OperationCanceledException if the link is disposed meanwhile.
                int iBytesToRead = i_link.WaitForDataReceive( );

                // A zero or negative length means there is nothing to decode, so null is returned.
                if (0 < iBytesToRead)
                {
                    using (Stream stStream = i_link.Read(iBytesToRead))
                    using (BinaryReader reader = new BinaryReader(stStream, Encoding.UTF8, true))
                    {
                        // ReadInfo must consume exactly the fields WriteInfo wrote; the
                        // constructor then rebuilds the properties from them, including a fresh
                        // DevMode block.
                        retObj = new CDtInterProcessData(ReadInfo(reader), new StreamingContext(StreamingContextStates.CrossProcess));
                    }
                }
            }
            finally
            {
                // Logs the result even when an exception escapes, in which case retObj is still
                // null.
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtInterProcessData.ReadData",
                    "Return = {0}",
                    retObj );
            }
            return retObj;
        }

        /// <summary>
        /// 指定されたプロセス間リンクに, プロセスインスタンス生成に必要な
        /// データを送信します.
        /// </summary>
        /// <param name="i_data">送信するデータ</param>
        /// <param name="i_link">プロセス間リンク</param>
        /// <returns>送信したデータのバイト数</returns>
        internal static int WriteData(CDtInterProcessData i_data, CDtInterProcessLink i_link)
        {
            int writtenBytes = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtInterProcessData.WriteData",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_data, i_link );

                using (MemoryStream msData = new MemoryStream())
                {
                    // GetObjectData fills a standalone SerializationInfo; no formatter is
                    // involved, and the bytes come only from WriteInfo.
                    SerializationInfo info = new SerializationInfo(typeof(CDtInterProcessData), new FormatterConverter());
                    i_data.GetObjectData(info, new StreamingContext(StreamingContextStates.CrossProcess));
                    // leaveOpen is true so disposing the writer flushes it without closing msData,
                    // which the link still has to read.
                    using (BinaryWriter writer = new BinaryWriter(msData, Encoding.UTF8, true))
                    {
                        WriteInfo(writer, info);
                    }
                    // The link prefixes the body with its length; the returned count is the body
                    // length only, e.g. 39 for the example in WriteInfo while 43 bytes cross the
                    // pipe.
                    writtenBytes = i_link.Write(msData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtInterProcessData.WriteData",
                    "Return = {0}",
                    writtenBytes );
            }
            return writtenBytes;
        }

        /// <summary>
        /// シリアル化情報をバイト列として書き出します.
        /// </summary>
        /// <param name="i_writer">書き込み先</param>
        /// <param name="i_info">シリアル化情報</param>
        private static void WriteInfo(BinaryWriter i_writer, SerializationInfo i_info)
        {
            // Wire layout, which ReadInfo reads back in the same order: DataType as Int64;
            // DeviceName as a flag plus a length-prefixed UTF-8 string; PaperSize as a flag plus
            // its ID, width and height as Int32 and its name as a flag plus a string; Copies as
            // Int16; IsNecessaryLimit as bool; ParentWindowHandle as Int64; DevMode as an Int32
            // length (-1 for null) plus its bytes. Example: a dialog request with an unnamed paper
            // size and no DevMode takes 8+1+1+1+12+1+2+1+8+4 = 39 bytes.
            i_writer.Write(Convert.ToInt64(i_info.GetValue("DataType", typeof(DtInterProcessDataTypes)), CultureInfo.InvariantCulture));

            // A null DeviceName is sent as a false flag with no string following.
            string deviceName = i_info.GetString("DeviceName");
            i_writer.Write(deviceName != null);
            if (deviceName != null)
            {
                i_writer.Write(deviceName);
            }

            // GetValue returns null when PaperSize was null, so a null size is sent as a single
            // false byte.
            object paperSize = i_info.GetValue("PaperSize", typeof(DT_PAPERSIZE));
            i_writer.Write(paperSize != null);
            if (paperSize != null)
            {
                DT_PAPERSIZE size = (DT_PAPERSIZE)paperSize;
                i_writer.Write(size.PaperSizeID);
                i_writer.Write(size.Width);
                i_writer.Write(size.Height);
                i_writer.Write(size.Name != null);
                if (size.Name != null)
                {
                    i_writer.Write(size.Name);
                }
            }

            i_writer.Write(i_info.GetInt16("Copies"));
            i_writer.Write(i_info.GetBoolean("IsNecessaryLimit"));
            i_writer.Write(i_info.GetInt64("ParentWindowHandle"));

            byte[] devMode = (byte[])i_info.GetValue("DevMode", typeof(byte[]));
            i_writer.Write((devMode != null) ? devMode.Length : -1);
            if (devMode != null)
            {
                i_writer.Write(devMode);
            }
        }

        /// <summary>
        /// バイト列からシリアル化情報を読み込みます.
        /// </summary>
        /// <param name="i_reader">読み込み元</param>
        /// <returns>シリアル化情報</returns>
        private static SerializationInfo ReadInfo(BinaryReader i_reader)
        {
            SerializationInfo info = new SerializationInfo(typeof(CDtInterProcessData), new FormatterConverter());

            // Enum.ToObject accepts any Int64, so a value with no named member still becomes a
            // DtInterProcessDataTypes without error.
            info.AddValue("DataType", Enum.ToObject(typeof(DtInterProcessDataTypes), i_reader.ReadInt64()));
            // Each flag decides whether a value follows; a false flag restores null so the
            // constructor sees the same null that was written.
            info.AddValue("DeviceName", i_reader.ReadBoolean() ? i_reader.ReadString() : null);
            info.AddValue("PaperSize", i_reader.ReadBoolean() ? (object)readPaperSize(i_reader) : null);
            info.AddValue("Copies", i_reader.ReadInt16());
            info.AddValue("IsNecessaryLimit", i_reader.ReadBoolean());
            info.AddValue("ParentWindowHandle", i_reader.ReadInt64());

            // A length of -1 gives null; 0 gives an empty array, which the constructor also treats
            // as no DevMode. ReadBytes returns fewer bytes if the stream ends early.
            int devModeLength = i_reader.ReadInt32();
            info.AddValue("DevMode", (devModeLength >= 0) ? i_reader.ReadBytes(devModeLength) : null);

            return info;
        }

        /// <summary>
        /// バイト列から用紙サイズを読み込みます.
        /// </summary>
        /// <param name="i_reader">読み込み元</param>
        /// <returns>用紙サイズ</returns>
        private static DT_PAPERSIZE readPaperSize(BinaryReader i_reader)
        {
            // Reads the fields in the order WriteInfo writes them: ID, width, height, then the
            // optional name.
            int paperSizeID = i_reader.ReadInt32();
            int width = i_reader.ReadInt32();
            int height = i_reader.ReadInt32();
            string name = i_reader.ReadBoolean() ? i_reader.ReadString() : null;
            return new DT_PAPERSIZE(paperSizeID, width, height, name);
        }

        #endregion
    }
}
