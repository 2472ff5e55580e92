/*
 * Moves annotation data between the application and the system clipboard in three forms: the
 * application's own annotation format, text and images. ContainsHandleableData compares the
 * clipboard with a fixed priority list of formats and records the first acceptable match in
 * m_handlingFormatList. GetHandlingFormat and GetHandlingData only read that record, so they
 * depend on an earlier scan on the same instance. SetHandleableData clears the clipboard and
 * writes one form; images are published as a Bitmap and a DIB, plus PNG when a System.Drawing
 * bitmap is given. Every entry point takes the same static lock, and those that touch the
 * clipboard retry when it raises ExternalException, while the nested CDtBitmapStreamConvertor adds
 * or strips the 14-byte BMP file header to convert between DIB streams and WPF bitmaps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DP = System.Drawing.Imaging;
using D = System.Drawing;


namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// クリップボード操作クラス
    /// </summary>
    internal sealed class CDtClipboardData
    {
        #region コンストラクタ

        /// <summary>
        /// Only allocates the per-instance match list, which stays empty until
        /// ContainsHandleableData fills it; before that GetHandlingFormat returns None and
        /// GetHandlingData returns null.
        /// </summary>
        internal CDtClipboardData()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                m_handlingFormatList = new List<DT_CLIPBOARD_FORMAT>();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        #endregion コンストラクタ
        #region クリップボード操作

        /// <summary>
        /// クリップボードに取り扱い可能なデータが収納されているか否か
        /// </summary>
        internal bool ContainsHandleableData()
        {
            // Null means no filter: the first format in m_clipHandlingFormats that the clipboard
            // holds is accepted and recorded, whichever application format it maps to.
            return this.ContainsHandleableData(null);
        }

        /// <summary>
        /// クリップボードに対象書式のデータが収納されているか否か
        /// </summary>
        /// <param name="i_dataFormat">取得対象書式</param>
        internal bool ContainsHandleableData(DtHandlingDataFormats? i_dataFormat)
        {
            bool bRet = false;
            // bRetryPolicy becomes true only after the first ExternalException, so the scan runs
            // at most twice; a second failure is logged and ends the loop.
            bool bRetryPolicy = false;

            // スレッド排他
            lock (s_lockObject)
            {
                do
                {
                    try
                    {
                        CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                        DtHandlingDataFormats dataFormat = DtHandlingDataFormats.None;
                        if (i_dataFormat.HasValue)
                        {
                            dataFormat = i_dataFormat.Value;
                        }

                        // GetFormats(false) lists only formats stored natively, not ones the
                        // clipboard could convert to, so the name checks below match only data
                        // placed under that exact name.
                        string[] clipFormats = System.Windows.Clipboard.GetDataObject().GetFormats(false);

                        // The list is cleared on every scan, so an earlier result is dropped even
                        // when nothing matches now; afterwards it holds at most one entry, because
                        // the loop stops at the first accepted format.
                        m_handlingFormatList.Clear();
                        // Entries are tried in declaration order, which acts as priority:
                        // annotation data, PNG, DIB, any image, Unicode text, plain text. For
                        // example, with both "PNG" and UnicodeText present and no filter, PNG is
                        // recorded as ImageAnnotationFormat.
                        foreach (DT_CLIPBOARD_FORMAT clipHandlingFormat in m_clipHandlingFormats)
                        {
                            // An entry with an empty name is the catch-all image entry, answered
                            // by ContainsImage instead of a name lookup; each entry in the list
                            // falls into one of these two branches, so bRet is recomputed for
                            // every entry.
                            if (!string.IsNullOrEmpty(clipHandlingFormat.DataFormat))
                            {
                                // データ書式が空でない場合は書式をチェック
                                bRet = clipFormats.Contains(clipHandlingFormat.DataFormat);
                            }
                            else if (DtHandlingDataFormats.ImageAnnotationFormat.Equals(clipHandlingFormat.HandlingDataFormat))
                            {
                                // ビットマップの場合はビットマップかチェック
                                bRet = System.Windows.Clipboard.ContainsImage();
                            }

                            // With a filter, a present format that maps to another application
                            // format is rejected and the scan goes on; asking for
                            // TextAnnotationFormat while "PNG" is present skips PNG and continues
                            // to UnicodeText and Text.
                            if (bRet)
                            {
                                // 既存の形式の場合
                                if (!DtHandlingDataFormats.None.Equals(dataFormat) && !dataFormat.Equals(clipHandlingFormat.HandlingDataFormat))
                                {
                                    // 対象形式チェックで除外型なら
                                    bRet = false;
                                }
                                else
                                {
                                    // 対処形式に追加
                                    m_handlingFormatList.Add(clipHandlingFormat);
                                    // The first accepted entry ends the scan, so lower-priority
                                    // formats that are also present are never recorded.
                                    break;
                                }
                            }
                        }
                        // A completed scan leaves the do-while here, including when it was the
                        // retry after a failure.
                        break;
                    }
                    catch (ExternalException excep)
                    {
                        if (bRetryPolicy)
                        {
                            CDtDefines.LOGGER.LogErrorException(excep);
                            break;
                        }
                        else
                        {
                            // 取得失敗は再試行
                            bRetryPolicy = true;
                            // In a do-while, continue jumps to the condition, which is now true,
                            // so the scan repeats at once without any delay.
                            continue;
                        }
                    }
                    finally
                    {
                        // The finally runs on every attempt, so a retried scan logs two start and
                        // end pairs.
                        CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", bRet);
                    }
                } while (bRetryPolicy);
            }

            // True only when an entry was recorded in m_handlingFormatList during this call; a
            // scan that failed twice reports false.
            return bRet;
        }

        /// <summary>
        /// 格納データ操作を取得する
        /// </summary>
        internal DtHandlingDataFormats GetHandlingFormat()
        {
            // Reads only the result of the last ContainsHandleableData on this instance and never
            // looks at the clipboard, so changes made since that scan are not noticed.
            DtHandlingDataFormats dataFormat = DtHandlingDataFormats.None;

            // スレッド排他
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                    if (0 < m_handlingFormatList.Count)
                    {
                        dataFormat = m_handlingFormatList[0].HandlingDataFormat;
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", dataFormat);
                }
            }
            return dataFormat;
        }

        /// <summary>
        /// 格納データ内容を取得する
        /// </summary>
        /// <param name="i_handlingFormat">操作データ形式</param>
        internal object GetHandlingData(DtHandlingDataFormats i_handlingFormat)
        {
            object clipData = null;
            bool retryPolicy = false;
            // Up to 11 attempts: the 11th ExternalException raises retryCount to 11, above
            // MAX_RETRY_COUNT, so the waits add up to at most 10 × RETRY_DELAY, one second.
            int retryCount = 0;

            // スレッド排他
            lock (s_lockObject)
            {
                do
                {
                    try
                    {
                        CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                        // With an empty match list, or None requested, the clipboard is not read
                        // and null is returned.
                        if (0 < m_handlingFormatList.Count)
                        {
                            DtHandlingDataFormats none = DtHandlingDataFormats.None;
                            if (!none.Equals(i_handlingFormat))
                            {
                                GC.Collect();

                                // First throws InvalidOperationException when the recorded entry
                                // maps to a different format; that is not an ExternalException, so
                                // it leaves the method without retry. The argument must therefore
                                // equal the value GetHandlingFormat returns.
                                DT_CLIPBOARD_FORMAT clipHandlingFormat = m_handlingFormatList.First(a => a.HandlingDataFormat.Equals(i_handlingFormat));
                                // The switch works on the recorded entry, so its DataFormat tells
                                // which clipboard name to read.
                                switch (clipHandlingFormat.HandlingDataFormat)
                                {
                                    case DtHandlingDataFormats.CopiedAnnotationDataFormat:
                                        // 編集付加情報
                                        clipData = System.Windows.Clipboard.GetData(clipHandlingFormat.DataFormat);
                                        break;
                                    case DtHandlingDataFormats.TextAnnotationFormat:
                                        // テキスト付加情報
                                        string cliptext = string.Empty;
                                        // When the recorded name is plain Text, the bytes are
                                        // decoded through getEncodedText with the code page of the
                                        // clipboard's Locale entry; an empty result, and a
                                        // recorded UnicodeText entry, fall back to
                                        // Clipboard.GetText.
                                        if (DataFormats.Text.Equals(clipHandlingFormat.DataFormat))
                                        {
                                            System.Windows.IDataObject clipDataObject = System.Windows.Clipboard.GetDataObject();
                                            cliptext = this.getEncodedText(clipDataObject);
                                        }
                                        if (string.IsNullOrEmpty(cliptext))
                                        {
                                            cliptext = System.Windows.Clipboard.GetText();
                                        }
                                        // Tabs become spaces and NUL characters are removed; a
                                        // null text stays null.
                                        clipData = normalizeTextData(cliptext);
                                        break;
                                    case DtHandlingDataFormats.ImageAnnotationFormat:
                                        // イメージ付加情報
                                        if (DataFormats.Dib.Equals(clipHandlingFormat.DataFormat))
                                        {
                                            // A DIB has no file header; ToBitmap prepends one so a
                                            // WPF decoder can read it. If GetData returns anything
                                            // but a MemoryStream, clipData stays null and the
                                            // generic image path below runs instead.
                                            GC.WaitForPendingFinalizers();

                                            using (System.IO.MemoryStream dibStream = System.Windows.Clipboard.GetData(clipHandlingFormat.DataFormat) as System.IO.MemoryStream)
                                            {
                                                if (dibStream != null)
                                                {
                                                    clipData = CDtClipboardData.CDtBitmapStreamConvertor.ToBitmap(dibStream);
                                                }
                                            }
                                        }
                                        else if (CLIP_DATA_FORMAT_PNG.Equals(clipHandlingFormat.DataFormat))
                                        {
                                            // PNG形式のイメージ
                                            using (System.IO.MemoryStream pngStream = (System.Windows.Clipboard.GetData(clipHandlingFormat.DataFormat) as System.IO.MemoryStream))
                                            {
                                                if (pngStream != null)
                                                {
                                                    // BitmapCacheOption.OnLoad decodes all pixels now,
                                                    // so the frame stays usable after the using block
                                                    // disposes pngStream.
                                                    PngBitmapDecoder clipDecoder = new PngBitmapDecoder(pngStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                                                    // Non-indexed frames are returned directly; indexed
                                                    // ones go through GetBmpSourceForImageFile, and any
                                                    // exception there is logged and leaves clipData
                                                    // null, which sends control to the fallback below.
                                                    if (!CDtImageConvert.IsIndexedPixelFormat(clipDecoder.Frames[0]))
                                                    {
                                                        // インデクスドフォーマットではない場合
                                                        clipData = clipDecoder.Frames[0];
                                                    }
                                                    else
                                                    {
                                                        // インデックスドフォーマットの場合
                                                        try
                                                        {
                                                            clipData = CDtImageConvert.GetBmpSourceForImageFile(pngStream, 0);
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            // フォーマット変換に失敗したら、そのままで
                                                            CDtDefines.LOGGER.LogErrorException(ex);
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Fallback for the catch-all image entry and for any DIB
                                        // or PNG attempt that produced nothing: Clipboard.GetImage
                                        // is re-encoded as BMP in memory and passed to
                                        // MemoryStream2BitmapImage.
                                        if (null == clipData)
                                        {
                                            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                                            {
                                                BitmapFrame clipBitmap = BitmapFrame.Create(System.Windows.Clipboard.GetImage());
                                                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                                                encoder.Frames.Add(clipBitmap);
                                                encoder.Save(stream);
                                                // The encoder leaves the position at the end, so it
                                                // is rewound before the stream is read back.
                                                stream.Seek(0, System.IO.SeekOrigin.Begin);
                                                clipData = CDtImageConvert.MemoryStream2BitmapImage(stream, 100);
                                            }
                                        }
                                        GC.Collect();
                                        break;
                                }
                            }
                        }

                        // Reached after success and also after paths that found no data, and in
                        // both cases the loop ends.
                        retryPolicy = false;
                    }
                    catch (ExternalException excep)
                    {
                        // Each ExternalException counts one retry; other exception types are not
                        // caught and leave without retry.
                        retryCount++;
                        if (MAX_RETRY_COUNT < retryCount)
                        {
                            CDtDefines.LOGGER.LogErrorException(excep);
                            // After the last failed attempt the result is null, even if part of
                            // the work had completed.
                            clipData = null;
                            retryPolicy = false;
                        }
                        else
                        {
                            // 取得失敗は再試行
                            Thread.Sleep(RETRY_DELAY);
                            retryPolicy = true;
                        }
                    }
                    finally
                    {
                        // The finally logs once per attempt, with the value clipData holds at that
                        // moment.
                        CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", clipData);
                    }
                } while (retryPolicy);
            }
            return clipData;
        }

        /// <summary>
        /// クリップボードにデータを格納する
        /// </summary>
        /// <param name="i_format">クリップボードデータの種類</param>
        /// <param name="i_data">格納するデータ</param>
        internal bool SetHandleableData(DtHandlingDataFormats i_format, object i_data)
        {
            // Stays false unless one of the writes below completes.
            bool bRet = false;

            // スレッド排他
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", i_format, i_data);

                    // An argument error is only recorded inside the loop; it is thrown after the
                    // loop and after the disposal of a System.Drawing bitmap below.
                    ArgumentException argExcep = null;
                    bool bRetryPolicy = false;
                    int retryCount = 0;
                    do
                    {
                        try
                        {
                            // クリップボードをクリアする
                            System.Windows.Clipboard.Clear();

                            switch (i_format)
                            {
                                case DtHandlingDataFormats.CopiedAnnotationDataFormat:
                                    // 編集付加情報
                                    if (null == i_data)
                                    {
                                        argExcep = new ArgumentNullException("i_data");
                                    }
                                    else
                                    {
                                        // Stored under the custom format name, the entry
                                        // ContainsHandleableData checks first, so it wins over any
                                        // other format on the clipboard.
                                        System.Windows.Clipboard.SetData(CLIP_DATA_FORMAT, i_data);
                                        bRet = true;
                                    }
                                    break;
                                case DtHandlingDataFormats.TextAnnotationFormat:
                                    // テキスト付加情報
                                    if (null == i_data)
                                    {
                                        argExcep = new ArgumentNullException("i_data");
                                    }
                                    else
                                    {
                                        // Text is written only as UnicodeText, so a later scan
                                        // records the UnicodeText entry and GetHandlingData reads
                                        // it back through Clipboard.GetText.
                                        System.Windows.Clipboard.SetData(DataFormats.UnicodeText, i_data);
                                        bRet = true;
                                    }
                                    break;
                                case DtHandlingDataFormats.ImageAnnotationFormat:
                                    // イメージ付加情報
                                    BitmapSource imageData = i_data as BitmapSource;
                                    D.Bitmap bitmapData = null;
                                    if (null == imageData)
                                    {
                                        // 編集中イメージ
                                        bitmapData = i_data as D.Bitmap;
                                    }
                                    if (null == imageData && null == bitmapData)
                                    {
                                        argExcep = new ArgumentNullException("i_data");
                                    }
                                    else
                                    {
                                        GC.Collect();

                                        // The PNG copy keeps the original alpha channel, while the
                                        // Bitmap and DIB copies built below are opaque.
                                        using (System.IO.MemoryStream mem = new System.IO.MemoryStream())
                                        {
                                            IDataObject cbdata = new System.Windows.DataObject();

                                            if (null != bitmapData)
                                            {
                                                // Saved from the untouched bitmap, before its pixels
                                                // are copied and altered, so transparent areas stay
                                                // transparent in the PNG format.
                                                bitmapData.Save(mem, DP.ImageFormat.Png);
                                                cbdata.SetData(CLIP_DATA_FORMAT_PNG, mem);

                                                // LockBits with Format32bppArgb converts any source
                                                // format to 4 bytes per pixel, stored in memory as
                                                // B, G, R, A, with no row padding; a 100 × 50 image
                                                // gives stride 400 and 20000 bytes.
                                                D.Imaging.BitmapData bmpData = bitmapData.LockBits(new System.Drawing.Rectangle(0, 0, bitmapData.Width, bitmapData.Height),
                                                            D.Imaging.ImageLockMode.ReadOnly, D.Imaging.PixelFormat.Format32bppArgb);
                                                byte[] temp = new byte[bmpData.Height * bmpData.Stride];
                                                System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, temp, 0, temp.Length);
                                                bitmapData.UnlockBits(bmpData);
                                                int w = bitmapData.Width;
                                                int h = bitmapData.Height;
                                                double dpiX = bitmapData.HorizontalResolution;
                                                double dpiY = bitmapData.VerticalResolution;
                                                // Width, height and resolution are copied out first
                                                // because the local reference is dropped here; the
                                                // caller's Bitmap itself is disposed after the retry
                                                // loop.
                                                bitmapData = null;
                                                GC.Collect();

                                                // Note: 透過ピクセルは白で埋めておく
                                                for (long index = 0; index < temp.Length; index += 4)
                                                {
                                                    // Only fully transparent pixels change: bytes 10,
                                                    // 20, 30, 0 become 255, 255, 255, 255, while a
                                                    // half-transparent 10, 20, 30, 128 is kept and its
                                                    // alpha is ignored by the Bgr32 bitmap below.
                                                    if (0 == temp[index + 3])
                                                    {
                                                        temp[index + 0] = 255;
                                                        temp[index + 1] = 255;
                                                        temp[index + 2] = 255;
                                                        temp[index + 3] = 255;
                                                    }
                                                }

                                                // Bgr32 uses the same 4-byte layout, so temp and the
                                                // locked stride fit unchanged, and the fourth byte
                                                // is ignored, which makes the image opaque; Freeze
                                                // makes it unmodifiable.
                                                WriteableBitmap tempWB = new WriteableBitmap(w, h, dpiX, dpiY, PixelFormats.Bgr32, null);
                                                tempWB.WritePixels(new Int32Rect(0, 0, w, h), temp, bmpData.Stride, 0);
                                                tempWB.Freeze();
                                                temp = null;
                                                GC.Collect();

                                                imageData = tempWB;
                                            }

                                            // ToDibStream strips the BMP file header; a null
                                            // result, from data shorter than that header, only
                                            // leaves out the DIB format while Bitmap is still set.
                                            using (System.IO.MemoryStream dibStream = CDtBitmapStreamConvertor.ToDibStream(imageData))
                                            {
                                                cbdata.SetData(DataFormats.Bitmap, imageData);
                                                if (null != dibStream)
                                                {
                                                    cbdata.SetData(DataFormats.Dib, dibStream);
                                                }
                                                // Passing true asks the system to keep the data on
                                                // the clipboard after this application exits.
                                                System.Windows.Clipboard.SetDataObject(cbdata, true);
                                                bRet = true;
                                            }
                                        }
                                        GC.Collect();
                                    }
                                    break;
                            }
                            // Leaves the retry loop after a successful write and after an argument
                            // error alike.
                            break;
                        }
                        catch (COMException exCOM)
                        {
                            // COMException derives from ExternalException and is caught first; it
                            // gets one retry after Sleep(0). Since retryCount is shared with the
                            // branch below, a COMException after any earlier retry ends the loop.
                            if (0 < retryCount)
                            {
                                CDtDefines.LOGGER.LogErrorException(exCOM);
                                bRet = false;
                                bRetryPolicy = false;
                            }
                            else
                            {
                                // 再試行
                                retryCount++;
                                Thread.Sleep(0);
                                bRetryPolicy = true;
                            }
                        }
                        catch (ExternalException ex)
                        {
                            // Other ExternalExceptions are retried up to MAX_RETRY_COUNT times,
                            // RETRY_DELAY apart, the same limits as GetHandlingData.
                            retryCount++;
                            if (MAX_RETRY_COUNT < retryCount)
                            {
                                CDtDefines.LOGGER.LogErrorException(ex);
                                bRet = false;
                                bRetryPolicy = false;
                            }
                            else
                            {
                                // 再試行
                                Thread.Sleep(RETRY_DELAY);
                                bRetryPolicy = true;
                            }
                        }
                    } while (bRetryPolicy);

                    // A System.Drawing bitmap passed for an image is disposed whatever the
                    // outcome, so the caller must not use it after this call.
                    D.Bitmap sourceBitmap = i_data as D.Bitmap;
                    if (DtHandlingDataFormats.ImageAnnotationFormat.Equals(i_format) && null != sourceBitmap)
                    {
                        sourceBitmap.Dispose();
                    }

                    if (null != argExcep)
                    {
                        // ログ出力して送出
                        CDtDefines.LOGGER.LogError("{0}", argExcep.Message);
                        // Thrown inside the try, so the finally still logs the end with bRet
                        // false.
                        throw argExcep;
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", bRet);
                }
            }

            return bRet;
        }

        #endregion クリップボード操作
        #region アプリケーションで保存しているクリップボードのフォーマット

        /// <summary>
        /// 保存した対処フォーマット情報構造体
        /// </summary>
        internal struct DT_CLIPBOARD_FORMAT
        {
            /// <summary>
            /// Pairs a clipboard format name with the application format it stands for; both are
            /// set only by the constructor, and an empty name marks the entry matched through
            /// Clipboard.ContainsImage.
            /// </summary>
            private string _dataFormat;
            private DtHandlingDataFormats _handlingDataFormat;

            /// <summary>
            /// クリップボードデータの状態
            /// </summary>
            internal string DataFormat
            {
                get { return this._dataFormat; }
            }
            /// <summary>
            /// アプリケーションで取り扱うデータ状態
            /// </summary>
            internal DtHandlingDataFormats HandlingDataFormat
            {
                get { return this._handlingDataFormat; }
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_dataFormat">クリップボードデータの状態</param>
            /// <param name="i_handlingDataFormat">アプリケーションで取り扱うデータ状態</param>
            internal DT_CLIPBOARD_FORMAT(string i_dataFormat, DtHandlingDataFormats i_handlingDataFormat)
            {
                this._dataFormat = i_dataFormat;
                this._handlingDataFormat = i_handlingDataFormat;
            }

            public override string ToString()
            {
                return string.Format(CultureInfo.CurrentCulture, "DataFormat: {0} HandlingDataFormat: {1}", this.DataFormat, this.HandlingDataFormat);
            }

            /// <summary>
            /// 空構造体
            /// </summary>
            internal static readonly DT_CLIPBOARD_FORMAT Empty = new DT_CLIPBOARD_FORMAT(string.Empty, DtHandlingDataFormats.None);

        }   // struct
        #endregion アプリケーションで保存しているクリップボードのフォーマット
        #region Private method

        /// <summary>
        /// テキストデータをロケール付の情報から読み出す
        /// </summary>
        /// <param name="i_clipDataObject">クリップボードデータ</param>
        /// <returns>文字コード情報</returns>
        private Encoding getEncodingOnLocale(System.Windows.IDataObject i_clipDataObject)
        {
            // ASCII is only the starting value; the result is the encoding of the current
            // culture's ANSI code page unless the clipboard's Locale entry names another culture.
            Encoding encoding = Encoding.ASCII;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_clipDataObject);

                int codePage = CultureInfo.CurrentCulture.TextInfo.ANSICodePage;

                // The Locale entry holds an LCID as a 4-byte little-endian integer, assembled byte
                // by byte; bytes 1, 2, 0, 0 give 1 + (2 << 8) = 513.
                if (i_clipDataObject.GetDataPresent(DataFormats.Locale, false))
                {
                    using (MemoryStream stream = i_clipDataObject.GetData(DataFormats.Locale, false) as System.IO.MemoryStream)
                    {
                        if (null != stream)
                        {
                            int locale = 0;
                            byte[] data = new byte[4];
                            stream.Read(data, 0, data.Length);
                            for (int i = 0; i < 4; i++)
                            {
                                int temp = System.Convert.ToInt32(data[i]);
                                locale += temp << (i * 8);
                            }
                            // The culture built from that LCID supplies the ANSI code page used to
                            // decode the plain-text bytes.
                            codePage = new CultureInfo(locale).TextInfo.ANSICodePage;
                        }
                    }
                }

                encoding = Encoding.GetEncoding(codePage);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", encoding);
            }
            return encoding;
        }

        /// <summary>
        /// テキストを変換して取り出す
        /// </summary>
        /// <param name="i_clipDataObject">クリップボードデータ</param>
        /// <returns>デコード文字列</returns>
        private string getEncodedText(System.Windows.IDataObject i_clipDataObject)
        {
            string strText = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_clipDataObject);

                // Formats are tried in this order, and the loop stops at the first one that yields
                // non-empty text.
                string[] formats = new string[] { DataFormats.Text, DataFormats.OemText, "OemText" };
                foreach (string format in formats)
                {
                    if (i_clipDataObject.GetDataPresent(format, false))
                    {
                        object data = i_clipDataObject.GetData(format, false);
                        using (MemoryStream stream = data as System.IO.MemoryStream)
                        {
                            if (null != stream)
                            {
                                // A stream reply holds raw bytes in the sender's code page and is
                                // decoded whole with the encoding from the Locale entry; any other
                                // reply is taken as a string, and a non-string gives null, so the
                                // loop moves on.
                                byte[] temp = new byte[stream.Length];
                                stream.Read(temp, 0, temp.Length);
                                Encoding encodingOnLocale = this.getEncodingOnLocale(i_clipDataObject);
                                if (null != encodingOnLocale)
                                {
                                    // 正しいエンコードを取得できたときはそれでデコードする
                                    strText = encodingOnLocale.GetString(temp);
                                }
                            }
                            else
                            {
                                // ストリームでない場合は通常形式
                                strText = data as string;
                            }
                        }
                    }

                    // いずれかのフォーマットで取得できたら終了
                    if (!string.IsNullOrEmpty(strText))
                    {
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", strText);
            }

            return strText;
        }

        /// <summary>
        /// テキストデータのサニタイズ
        /// </summary>
        /// <param name="i_clipData">テキスト情報</param>
        /// <returns>サニタイズした情報</returns>
        private string normalizeTextData(object i_clipData)
        {
            string dataText = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_clipData);

                // Non-string input yields null; for example "a\tb\0" becomes "a b".
                string text = i_clipData as string;
                if (null != text)
                {
                    dataText = text;
                    // タブは空白に置換し、NULL 文字は除去する
                    dataText = dataText.Replace("\t", " ");
                    dataText = dataText.Replace("\0", "");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", dataText);
            }

            return dataText;
        }

        #endregion Private method
        #region スレッド排他

        /// <summary>
        /// スレッド排他用オブジェクト
        /// </summary>
        private static object s_lockObject = new object();

        #endregion スレッド排他
        #region メンバ定数

        /// <summary>
        /// Custom format name under which copied annotation data is written and looked up.
        /// </summary>
        private const string CLIP_DATA_FORMAT = "Selnevel-elroVo-Annotation-V400";
        /// <summary>
        /// Format name under which PNG image bytes are written and looked up.
        /// </summary>
        private const string CLIP_DATA_FORMAT_PNG = "PNG";

        /// <summary>
        /// Number of retries after the first attempt, with RETRY_DELAY milliseconds between them.
        /// </summary>
        private const int MAX_RETRY_COUNT = 10;
        private const int RETRY_DELAY = 100; // ミリ秒

        #endregion メンバ定数
        #region メンバ変数

        /// <summary>
        /// List order is the lookup priority used by ContainsHandleableData; three entries map to
        /// ImageAnnotationFormat and two to TextAnnotationFormat.
        /// </summary>
        readonly IList<DT_CLIPBOARD_FORMAT> m_clipHandlingFormats =
            new List<DT_CLIPBOARD_FORMAT>()
            {
                new DT_CLIPBOARD_FORMAT(CLIP_DATA_FORMAT, DtHandlingDataFormats.CopiedAnnotationDataFormat),    // 編集付加情報
                new DT_CLIPBOARD_FORMAT(CLIP_DATA_FORMAT_PNG, DtHandlingDataFormats.ImageAnnotationFormat),     // ビットマップイメージ情報
                new DT_CLIPBOARD_FORMAT(DataFormats.Dib, DtHandlingDataFormats.ImageAnnotationFormat),          // ビットマップイメージ情報
                new DT_CLIPBOARD_FORMAT(string.Empty, DtHandlingDataFormats.ImageAnnotationFormat),        // ビットマップイメージ情報
                new DT_CLIPBOARD_FORMAT(DataFormats.UnicodeText, DtHandlingDataFormats.TextAnnotationFormat),   // テキスト付加情報
                new DT_CLIPBOARD_FORMAT(DataFormats.Text, DtHandlingDataFormats.TextAnnotationFormat),          // テキスト付加情報
            };

        /// <summary>
        /// 操作対象データ形式
        /// </summary>
        private IList<DT_CLIPBOARD_FORMAT> m_handlingFormatList;
        #endregion メンバ変数

        #region プライベートの独自構造体

        /// <summary>
        /// DIB ストリームとビットマップの相互変換
        /// </summary>
        private static class CDtBitmapStreamConvertor
        {
            /// <summary>
            /// Written into bfType of the header that ToBitmap builds.
            /// </summary>
            private const short BITMAP_FILE_SIGNATURE = 0x4d42;

            /// <summary>
            /// Pack = 2 removes the padding default alignment would add after the 2-byte bfType, so
            /// Marshal.SizeOf gives 14, the size of a BMP file header, instead of 16.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 2)]
            private struct BITMAPFILEHEADER
            {    /* bmfh */
                public Int16 bfType;
                public Int32 bfSize;
                public Int16 bfReserved1;
                public Int16 bfReserved2;
                public Int32 bfOffBits;
            };

            /// <summary>
            /// All fields fall on natural alignment, so the default layout gives 40 bytes; ToBitmap
            /// compares biSize against this size.
            /// </summary>
            private struct BITMAPINFOHEADER
            {   /* bmih */
                public Int32 biSize;
                public Int32 biWidth;
                public Int32 biHeight;
                public Int16 biPlanes;
                public Int16 biBitCount;
                public Int32 biCompression;
                public Int32 biSizeImage;
                public Int32 biXPelsPerMeter;
                public Int32 biYPelsPerMeter;
                public Int32 biClrUsed;
                public Int32 biClrImportant;
            }

            #region 変換処理

            internal static BitmapSource ToBitmap(MemoryStream i_dibStream)
            {
                BitmapSource retBitmap = null;
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_dibStream);

                    if (null == i_dibStream)
                    {
                        ArgumentNullException argExcep = new ArgumentNullException("i_dibStream");
                        CDtDefines.LOGGER.LogError("{0}", argExcep.Message);
                        throw argExcep;
                    }

                    // Reads from the stream's current position up to its length; the header is
                    // taken from the first 40 bytes, and shorter data yields a zeroed header from
                    // convertToStruct.
                    byte[] dibBytes = new byte[i_dibStream.Length];
                    i_dibStream.Read(dibBytes, 0, dibBytes.Length);

                    BITMAPINFOHEADER dibInfo = convertToStruct<BITMAPINFOHEADER>(dibBytes);

                    int fileHeaderSize = Marshal.SizeOf(typeof(BITMAPFILEHEADER));
                    // カラーテーブルおよび BI_BITFIELDS のマスク分のサイズ
                    int colorTableSize = 0;
                    // Colour table size is biClrUsed entries of 4 bytes when set, else 2^bitcount
                    // entries for 1 to 8 bpp; an 8 bpp DIB with biClrUsed 0 gives 256 × 4 = 1024
                    // bytes, so bfOffBits is 14 + 40 + 1024 = 1078.
                    if (0 < dibInfo.biClrUsed)
                    {
                        colorTableSize = dibInfo.biClrUsed * 4;
                    }
                    else if (0 < dibInfo.biBitCount && dibInfo.biBitCount <= 8)
                    {
                        colorTableSize = (1 << dibInfo.biBitCount) * 4;
                    }
                    // With BI_BITFIELDS (compression 3) and a 40-byte header, three 4-byte colour
                    // masks follow the header and must also lie before the pixels; longer header
                    // versions hold the masks inside biSize.
                    if (3 == dibInfo.biCompression && Marshal.SizeOf(typeof(BITMAPINFOHEADER)) == dibInfo.biSize)
                    {
                        colorTableSize += 12;
                    }
                    // The file header is built from the DIB's own header. Example: biSize 40 and
                    // biSizeImage 30000 with no colour table give bfSize 14+40+30000 = 30054 and
                    // bfOffBits 54.
                    byte[] fileHeaderBytes = convertToByteArray(new BITMAPFILEHEADER()
                    {
                        bfType = BITMAP_FILE_SIGNATURE,
                        bfSize = fileHeaderSize + dibInfo.biSize + colorTableSize + dibInfo.biSizeImage,
                        bfReserved1 = 0,
                        bfReserved2 = 0,
                        bfOffBits = fileHeaderSize + dibInfo.biSize + colorTableSize
                    });

                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                    {
                        // The 14-byte header is written first and the DIB bytes follow unchanged,
                        // giving a complete BMP file that is rewound before decoding.
                        stream.Write(fileHeaderBytes, 0, fileHeaderSize);
                        stream.Write(dibBytes, 0, dibBytes.Length);

                        stream.Seek(0, System.IO.SeekOrigin.Begin);
                        // OnLoad decodes everything now, so the bitmap stays valid after the using
                        // block disposes the stream.
                        retBitmap = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", retBitmap);
                }
                return retBitmap;
            }

            internal static MemoryStream ToDibStream(BitmapSource i_source)
            {
                MemoryStream others = null;
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_source);

                    if (null == i_source)
                    {
                        ArgumentNullException argExcep = new ArgumentNullException("i_source");
                        CDtDefines.LOGGER.LogError("{0}", argExcep.Message);
                        throw argExcep;
                    }

                    // A BitmapImage that has a StreamSource reuses that stream, taken to hold a
                    // BMP file, without re-encoding; any other source is encoded as BMP first.
                    // Either way the 14 header bytes are cut off to give a DIB.
                    BitmapImage clipImage = i_source as BitmapImage;
                    if (null != clipImage && null != clipImage.StreamSource)
                    {
                        // ストリームはファイルヘッダ込みなのでヘッダを除去する
                        others = removeFileHeader(clipImage.StreamSource);
                    }
                    else
                    {
                        BitmapEncoder encoder = new BmpBitmapEncoder();      // BMPエンコーダを使用
                        encoder.Frames.Add(BitmapFrame.Create(i_source));
                        using (System.IO.MemoryStream tempImage = new System.IO.MemoryStream())
                        {
                            encoder.Save(tempImage);
                            // removeFileHeader copies the bytes into a new stream, so disposing
                            // tempImage does not affect the result; the caller owns the returned
                            // stream, which is null when the data is shorter than 14 bytes.
                            others = removeFileHeader(tempImage);
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", others);
                }
                return others;
            }
            #endregion 変換処理
            #region Private method

            private static T convertToStruct<T>(byte[] i_bytes) where T : struct
            {
                T structObj = new T();
                IntPtr intPtr = IntPtr.Zero;
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_bytes);

                    if (null == i_bytes)
                    {
                        ArgumentNullException argExcep = new ArgumentNullException("i_bytes");
                        CDtDefines.LOGGER.LogError("{0}", argExcep.Message);
                        throw argExcep;
                    }

                    // When the array is shorter than the marshalled size of T, nothing is copied
                    // and default(T) is returned; otherwise the first size bytes are marshalled
                    // through a temporary unmanaged buffer that is freed in finally.
                    int size = Marshal.SizeOf(typeof(T));
                    if (size <= i_bytes.Length)
                    {
                        intPtr = Marshal.AllocHGlobal(size);
                        Marshal.Copy(i_bytes, 0, intPtr, size);
                        object obj = Marshal.PtrToStructure(intPtr, typeof(T));
                        if (null != obj)
                        {
                            structObj = (T)obj;
                        }
                    }

                }
                finally
                {
                    if (intPtr != System.IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(intPtr);
                    }
                    CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", structObj);
                }

                return structObj;
            }

            private static byte[] convertToByteArray<T>(T i_struct) where T : struct
            {
                byte[] bytes = null;
                IntPtr intPtr = IntPtr.Zero;
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_struct);

                    // The struct is marshalled into a temporary unmanaged buffer and copied back
                    // as exactly Marshal.SizeOf(T) bytes, 14 for BITMAPFILEHEADER.
                    int size = Marshal.SizeOf(typeof(T));

                    intPtr = Marshal.AllocHGlobal(size);
                    Marshal.StructureToPtr(i_struct, intPtr, true);
                    bytes = new byte[size];
                    Marshal.Copy(intPtr, bytes, 0, size);
                }
                finally
                {
                    if (intPtr != System.IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(intPtr);
                    }
                    CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", bytes);
                }
                return bytes;
            }

            private static MemoryStream removeFileHeader(Stream i_sourceStream)
            {
                System.IO.MemoryStream stream = null;
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_sourceStream);

                    // The size of the file header, 14 bytes; a source shorter than that yields
                    // null.
                    int other =  Marshal.SizeOf(new BITMAPFILEHEADER());
                    if (other <= i_sourceStream.Length)
                    {
                        // The position is saved and restored, so the caller's stream is left where
                        // it was; a 30054-byte BMP file gives a 30040-byte DIB stream.
                        long tempPosition = i_sourceStream.Position;

                        // ファイルヘッダ分ずらして読み出し、位置を戻す
                        i_sourceStream.Seek(other, System.IO.SeekOrigin.Begin);
                        byte[] bytes = new byte[i_sourceStream.Length - other];
                        i_sourceStream.Read(bytes, 0, bytes.Length);
                        i_sourceStream.Seek(tempPosition, System.IO.SeekOrigin.Begin);

                        stream = new System.IO.MemoryStream(bytes);
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", stream);
                }
                return stream;
            }

            #endregion Private method
        } // CDtBitmapStreamConvertor

        #endregion プライベートの独自構造体
    }   // CDtClipboardData class
}   // namespace
