/*
 * Base settings for making Office-format files from PDF. It adds large-paper reduction size, color
 * mode, resolution, OCR languages and orientation and skew correction flags to the general file
 * settings. Subclasses create it through the protected constructor, which starts every value at a
 * neutral default. The OCRLanguage reference can only be replaced through SetOCRLanguage. That
 * method refuses a null or empty list and keeps its own copy of the one it is given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDFからオフィス文書形式のファイル生成を行う際の設定クラス
    /// </summary>
    /// 
    public abstract class CDtMakeOfficeFileSettings : CDtMakeFileSettings
    {
        #region プロパティ

        ///<summary>大判用紙を縮小する際に使用する用紙サイズを取得 or 設定します</summary>
        public Size ReduceLargePaperSize { get; set; }

        ///<summary>読取色モードを取得 or 設定します</summary>
        public DtImageColorMode ColorMode { get; set; }

        ///<summary>読取解像度を取得 or 設定します</summary>
        public double Resolution { get; set; }

        ///<summary>OCR言語を取得します</summary>
        public IList<DtOCRLanguage> OCRLanguage { get; private set; }

        ///<summary>回転補正の有無を取得 or 設定します</summary>
        public bool OrientaionCorrection { get; set; }

        ///<summary>傾き補正の有無を取得 or 設定します</summary>
        public bool SkewCorrection { get; set; }

        #endregion // プロパティ

        #region コンストラクタ

        /// <summary>
        /// オフィス文書形式ファイル生成設定クラスのインスタンスを初期化します
        /// </summary>
        protected CDtMakeOfficeFileSettings()
        {
            // Size.Empty has width and height 0.
            ReduceLargePaperSize = Size.Empty;
            ColorMode = DtImageColorMode.Color;
            // Every comparison with NaN is false, even NaN == NaN, so code reading this default
            // has to test it with double.IsNaN.
            Resolution = double.NaN;
            // Starts as an empty list, not null, so readers can enumerate it before SetOCRLanguage
            // is ever called.
            OCRLanguage = new List<DtOCRLanguage>();
            OrientaionCorrection = false;
            SkewCorrection = false;
        }
        #endregion // コンストラクタ

        #region パブリックメソッド

        /// <summary>
        /// OCR言語を設定します
        /// </summary>
        /// <param name="i_ocrLanguage">OCR言語</param>
        public void SetOCRLanguage(IList<DtOCRLanguage> i_ocrLanguage)
        {
            // Null and a zero-length list are both refused. The message is logged before the
            // throw, so it reaches the log even if a caller catches the exception.
            if (i_ocrLanguage == null || 0 == i_ocrLanguage.Count)
            {
                ArgumentException e = new ArgumentException("OCR言語の指定が不正です。", "i_ocrLanguage");
                CDtDefines.LOGGER.LogError(e.Message);
                throw e;
            }
            // Copies the elements into a new list, so later changes to the caller's list do not
            // reach these settings.
            OCRLanguage = new List<DtOCRLanguage>(i_ocrLanguage);
        }
        #endregion // パブリックメソッド
        #region オーバーライドメソッド
        /// <summary>
        /// 固有の書式設定を実行します
        /// </summary>
        /// <returns>固有の書式設定</returns>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                                               "Base", base.ToString(),
                                               "ReduceLargePaperSize", ReduceLargePaperSize,
                                               "ColorMode", ColorMode,
                                               "Resolution", Resolution,
                                               "OCRLanguage", OCRLanguage,
                                               "OrientaionCorrection", OrientaionCorrection,
                                               "SkewCorrection", SkewCorrection
                                               );
        }
        #endregion // オーバーライドメソッド
    }
}
