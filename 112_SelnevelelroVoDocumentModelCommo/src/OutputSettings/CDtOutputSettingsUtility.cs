/*
 * Converts output settings into the types the PDF wrapper layer takes, and models the result of a
 * PDF/A check. ConvertCompressionSettings rebuilds the color, gray and mono compression settings
 * as wrapper compression states. ConvertSaveFlags adds linearization and font-unembedding bits to
 * a base set of save flags. convertToCPDFLPdfAVersion maps the PDF/A version enum member by
 * member. CDtPdfAErrorInfo wraps a list of CDtPdfAError entries, each an error code with the pages
 * it was found on, and renders the codes as short hexadecimal labels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// 出力設定ユーティリティクラス
    /// </summary>
    public static class CDtOutputSettingsUtility
    {
        #region 定数・定義
        private const string LOG_CLASS_NAME = "CDtOutputSettingsUtility";        
        #endregion


        /// <summary>
        /// 画像圧縮設定を変換します
        /// </summary>
        /// <param name="i_sourceCompressionSettings">変換元のPDF圧縮設定</param>
        /// <returns>画像圧縮設定</returns>
        public static CIwImageCompressionSettings ConvertCompressionSettings(CDtPdfCompressionSettings i_sourceCompressionSettings)
        {
            // Declared outside the try so the finally block can log it.
            CIwImageCompressionSettings ret = null;
            try
            {
                // Start and end entries are logged as a pair, and the finally block writes the end
                // entry whether the method returns or throws.
                CDtDefines.LOGGER.LogFunctionStart("CDtOutputSettingsUtility.ConvertCompressionSettings", "Argument1 = {0}", i_sourceCompressionSettings);

                if (i_sourceCompressionSettings == null)
                {
                    throw new ArgumentNullException("i_sourceCompressionSettings");
                }

                ret = new CIwImageCompressionSettings();
                // The result takes only the color mode flag and the three per-mode settings from
                // the source.
                ret.ColorModeFlag = i_sourceCompressionSettings.ColorModeFlag;

                // Each mode follows the same pattern. A missing source setting leaves that state
                // null on the result; otherwise a new state is filled field by field. The three
                // resolutions are doubles on the source and go through
                // CIwTypeConverter.DoubleToFixed, then a cast to IW_DALVINIA_FIXED. Filter type,
                // quality and sampling flag are copied unchanged.
                CIwImageCompressionStateColor l_colorState = null;
                if (i_sourceCompressionSettings.ColorCompressionSetting != null)
                {
                    l_colorState = new CIwImageCompressionStateColor();
                    l_colorState.ResolutionX = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_sourceCompressionSettings.ColorCompressionSetting.ResolutionX);
                    l_colorState.ResolutionY = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_sourceCompressionSettings.ColorCompressionSetting.ResolutionY);
                    l_colorState.MinResolution = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_sourceCompressionSettings.ColorCompressionSetting.MinResolution);
                    l_colorState.FilterType = i_sourceCompressionSettings.ColorCompressionSetting.FilterType;
                    l_colorState.ImageQuality = i_sourceCompressionSettings.ColorCompressionSetting.ImageQuality;
                    l_colorState.ImageSamplingStateFlag = i_sourceCompressionSettings.ColorCompressionSetting.ImageSamplingStateFlag;
                }
                ret.ImageCompressionStateColor = l_colorState;

                // Same conversion as the color block, applied to the gray setting.
                CIwImageCompressionStateGray l_grayState = null;
                if (i_sourceCompressionSettings.GrayCompressionSetting != null)
                {
                    l_grayState = new CIwImageCompressionStateGray();
                    l_grayState.ResolutionX = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_sourceCompressionSettings.GrayCompressionSetting.ResolutionX);
                    l_grayState.ResolutionY = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_sourceCompressionSettings.GrayCompressionSetting.ResolutionY);
                    l_grayState.MinResolution = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_sourceCompressionSettings.GrayCompressionSetting.MinResolution);
                    l_grayState.FilterType = i_sourceCompressionSettings.GrayCompressionSetting.FilterType;
                    l_grayState.ImageQuality = i_sourceCompressionSettings.GrayCompressionSetting.ImageQuality;
                    l_grayState.ImageSamplingStateFlag = i_sourceCompressionSettings.GrayCompressionSetting.ImageSamplingStateFlag;
                }
                ret.ImageCompressionStateGray = l_grayState;

                // Same conversion for mono. For example, a source with only MonoCompressionSetting
                // yields a result whose color and gray states are null.
                CIwImageCompressionStateMono l_monoState = null;
                if (i_sourceCompressionSettings.MonoCompressionSetting != null)
                {
                    l_monoState = new CIwImageCompressionStateMono();
                    l_monoState.ResolutionX = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_sourceCompressionSettings.MonoCompressionSetting.ResolutionX);
                    l_monoState.ResolutionY = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_sourceCompressionSettings.MonoCompressionSetting.ResolutionY);
                    l_monoState.MinResolution = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_sourceCompressionSettings.MonoCompressionSetting.MinResolution);
                    l_monoState.FilterType = i_sourceCompressionSettings.MonoCompressionSetting.FilterType;
                    l_monoState.ImageQuality = i_sourceCompressionSettings.MonoCompressionSetting.ImageQuality;
                    l_monoState.ImageSamplingStateFlag = i_sourceCompressionSettings.MonoCompressionSetting.ImageSamplingStateFlag;
                }
                ret.ImageCompressionStateMono = l_monoState;

            }
            finally
            {
                // Runs on every exit. After the null-argument throw it logs Return = null.
                CDtDefines.LOGGER.LogFunctionEnd("CDtOutputSettingsUtility.ConvertCompressionSettings", "Return = {0}", ret);
            }
            return ret;
        }


        /// <summary>
        /// PDFの保存属性を変換します
        /// </summary>
        /// <param name="i_saveFlags">基本保存属性</param>
        /// <param name="i_pdfSettings">PDF生成に関する設定</param>
        /// <returns>PDFの保存属性</returns>
        public static IwSaveFlags ConvertSaveFlags(IwSaveFlags i_saveFlags,CDtPdfCreationSettings i_pdfSettings)
        {
            // Starts from the caller's flags and only adds bits, so anything already set in
            // i_saveFlags stays set. A null i_pdfSettings returns the flags unchanged.
            IwSaveFlags ret = i_saveFlags;
            if(i_pdfSettings != null)
            {
                if(i_pdfSettings.IsLinearized )
                {
                    // Example: IsLinearized true and IsUnembeddedFont false give i_saveFlags |
                    // SaveLiniearized.
                    ret |= IwSaveFlags.SaveLiniearized;
                }

                // Unembed対応
                if (i_pdfSettings.IsUnembeddedFont)
                {
                    // OR-ing a bit that is already present leaves the value the same, so both
                    // checks are harmless on flags that already carry these bits.
                    ret |= IwSaveFlags.SaveFontUnembed;
                }
            }
            return ret;
        }

        /// <summary>
        /// PDF/AバージョンをラップモジュールのPdfAVersionに変換します
        /// </summary>
        /// <param name="i_dtPdfAVersion">変換対象のPdfAVersion</param>
        /// <returns>変換されたPdfAVersion</returns>
        static public IwPdfAVersion convertToCPDFLPdfAVersion(DtPdfAVersion i_dtPdfAVersion)
        {
            IwPdfAVersion l_version = IwPdfAVersion.Negative;

            // Each named DtPdfAVersion maps to the IwPdfAVersion of the same part and level, and
            // None maps to Negative.
            switch (i_dtPdfAVersion)
            { 
                case DtPdfAVersion.None:
                    l_version = IwPdfAVersion.Negative;
                    break;
                case DtPdfAVersion.PdfA1a:
                    l_version = IwPdfAVersion.PDFA1a;
                    break;
                case DtPdfAVersion.PdfA1b:
                    l_version = IwPdfAVersion.PDFA1b;
                    break;
                case DtPdfAVersion.PdfA2a:
                    l_version = IwPdfAVersion.PDFA2a;
                    break;
                case DtPdfAVersion.PdfA2b:
                    l_version = IwPdfAVersion.PDFA2b;
                    break;
                case DtPdfAVersion.PdfA2u:
                    l_version = IwPdfAVersion.PDFA2u;
                    break;
                case DtPdfAVersion.PdfA3a:
                    l_version = IwPdfAVersion.PDFA3a;
                    break;
                case DtPdfAVersion.PdfA3b:
                    l_version = IwPdfAVersion.PDFA3b;
                    break;
                case DtPdfAVersion.PdfA3u:
                    l_version = IwPdfAVersion.PDFA3u;
                    break;
                default:
                    // Reached only for a value that is not a named member, such as an integer cast
                    // to DtPdfAVersion. unchecked lets the constant -1 convert even if the enum's
                    // underlying type cannot hold it.
                    l_version = unchecked((IwPdfAVersion)(-1));
                    break;
            }
            return l_version;
        }
    }

    /// <summary>
    /// PDF/A検査エラー情報クラス
    /// </summary>
    public class CDtPdfAErrorInfo
    {
        /// <summary>
        /// エラー情報リストを取得します
        /// </summary>
        public IReadOnlyList<CDtPdfAError> ErrorInfo { get; private set; }

        /// <summary>
        /// PDF/A検査エラー情報クラスのインスタンスを初期化します
        /// </summary>
        private CDtPdfAErrorInfo()
        {
            // Only this private constructor leaves ErrorInfo null; ErrorCodesToString handles that
            // case.
            ErrorInfo = null;
        }

        /// <summary>
        /// PDF/A検査エラー情報クラスのインスタンスを初期化します
        /// </summary>
        /// <param name="i_errorInfo">エラー情報</param>
        public CDtPdfAErrorInfo(IReadOnlyList<CDtPdfAError> i_errorInfo)
        {
            // Keeps the caller's list reference as given. No copy is made, and null is accepted.
            ErrorInfo = i_errorInfo;
        }

        /// <summary>
        /// エラーコードリストを文字列形式にします
        /// </summary>
        /// <returns>エラーコードリストの文字列形式</returns>
        public string ErrorCodesToString()
        {
            // A null ErrorInfo and an empty list both give an empty string.
            string ret = string.Empty;

            if ( this.ErrorInfo != null )
            {
                // l_index is the position on the current line, starting at 1. Codes 2 to 4 on a
                // line are preceded by ", ". At the fifth code the line is closed with "," and a
                // newline, and the count restarts, so each full line holds four codes. Example
                // with six codes: "A, B, C, D," then a newline, then "E, F".
                int l_index = 1;
                foreach ( CDtPdfAError l_error in this.ErrorInfo )
                {
                    if ( l_index == 5 )
                    {
                        ret += string.Format( CultureInfo.CurrentCulture, "{0}", "," );
                        ret += Environment.NewLine;        
                        l_index = 1;
                    }
                    else if ( l_index >= 2 )
                    {
                        ret += string.Format( CultureInfo.CurrentCulture, "{0}", ", " );
                    }

                    // No separator follows the last code.
                    ret += errorCodeToString( l_error.ErrorCode );
                    l_index++;
                }    
            }
            
            return ret;
        }

        /// <summary>
        /// 固有の書式設定を実行します
        /// </summary>
        /// <returns>固有の書式設定</returns>
        public override string ToString()
        {
            // Formats with the current culture. A null ErrorInfo prints as nothing after its
            // label.
            return ((FormattableString)
                $"Base:{base.ToString()}, ErrorInfo: {ErrorInfo}"
                ).ToString(CultureInfo.CurrentCulture); 
        }

        /// <summary>
        /// エラーコードを文字にします
        /// </summary>
        /// <param name="i_errorCode">エラーコード</param>
        /// <returns>エラーコードの文字列表現</returns>
        static private string errorCodeToString(int i_errorCode)
        {
            // Builds "PAE" followed by the top byte of the code as two hex digits and the low 16
            // bits as four; bits 16 to 23 are dropped. Example: 0x12345678 gives "PAE125678".
            string ret = "PAE";
            // The mask after the shift keeps a negative code to one byte. For -1 this gives FF
            // here and FFFF below, so "PAEFFFFFF".
            int l_upWord = (i_errorCode >> 24) & 0xFF;        
            ret += string.Format( CultureInfo.CurrentCulture, "{0:X2}", l_upWord );
            int l_downWord = i_errorCode & 0xFFFF;
            ret += string.Format( CultureInfo.CurrentCulture, "{0:X4}", l_downWord );
            return ret;
        }
    }

    /// <summary>
    /// PDF/A検査エラークラス
    /// </summary>
    public class CDtPdfAError
    {
        /// <summary>
        /// エラーコードを取得します
        /// </summary>
        public int ErrorCode { get; private set; }

        /// <summary>
        /// エラー検出ページ番号リストを取得します
        /// </summary>
        public IReadOnlyList<int> ErrorPages { get; private set; }

        /// <summary>
        /// PDF/A検査エラークラスのインスタンスを初期化します
        /// </summary>
        private CDtPdfAError()
        {            
        }

        /// <summary>
        /// PDF/A検査エラークラスのインスタンスを初期化します
        /// </summary>
        /// <param name="i_errorCode">エラーコード</param>
        /// <param name="i_errorPages">エラー検出ページ番号リスト</param>
        public CDtPdfAError(int i_errorCode, IReadOnlyList<int> i_errorPages)
        {
            // Both values are stored as given; the page list is not copied.
            ErrorCode = i_errorCode;
            ErrorPages = i_errorPages;
        }

        /// <summary>
        /// 固有の書式設定を実行します
        /// </summary>
        /// <returns>固有の書式設定</returns>
        public override string ToString()
        {
            // Formats with the current culture. ErrorPages prints through its own ToString, or as
            // nothing when null.
            return ((FormattableString)
                $"Base:{base.ToString()}, ErrorCode: {ErrorCode}, ErrorPages: {ErrorPages}"
                ).ToString(CultureInfo.CurrentCulture);
        }
    }
    
}
