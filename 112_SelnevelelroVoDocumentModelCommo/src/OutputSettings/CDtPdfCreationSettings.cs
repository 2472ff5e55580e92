using System;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDF生成に関する設定クラス
    /// </summary>
    public class CDtPdfCreationSettings
    {
        /// <summary>
        /// パスワード設定を取得 or 設定します
        /// </summary>
        public CDtPdfPasswordSettings PasswordSettings { get; set; }

        /// <summary>
        /// PDF圧縮設定を取得 or 設定します
        /// </summary>
        public CDtPdfCompressionSettings CompressionSettings { get; set; }

        /// <summary>
        /// リニアライズドPDFを生成する場合はtrue
        /// </summary>
        public bool IsLinearized { get; set; }

        /// <summary>
        /// フォント情報を埋め込まず生成を行ったかを取得 or 設定します
        /// </summary>
        public bool IsUnembeddedFont { get; set; }

        /// <summary>
        /// 文書タイトルを取得 or 設定します
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 作者を取得 or 設定します
        /// </summary>
        public string Author { get; set; }

        /// <summary>
        /// 作成アプリケーションを取得 or 設定します
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// PDFのAバージョンを取得 or 設定します
        /// </summary>
        public DtPdfAVersion PdfAVersion { get; set; }

        /// <summary>
        /// PDFの作成に関する設定クラスのインスタンスを初期化します
        /// </summary>
        public CDtPdfCreationSettings()
        {
            try
            {
                // GetType() gives the runtime type, so a subclass logs under its own name;
                // GetCurrentMethod().Name is ".ctor", giving "CDtPdfCreationSettings..ctor" for
                // this class.
                CDtDefines.LOGGER.LogFunctionStart(
                    ( GetType().Name + "." + MethodBase.GetCurrentMethod().Name ), null);

                PasswordSettings = null;
                CompressionSettings = null;
                // With both false, ConvertSaveFlags adds no bits to the flags it is given.
                IsLinearized = false;
                IsUnembeddedFont = false;
                Title = null;
                Author = null;
                Creator = null;
                // None maps to IW_DALVINIA_PDF_A_NEGATIVE in convertToCPDFLPdfAVersion.
                PdfAVersion = DtPdfAVersion.None;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    (GetType().Name + "." + MethodBase.GetCurrentMethod().Name), null);
            }

        }

        /// <summary>
        /// 固有の書式設定を実行します
        /// </summary>
        /// <returns>固有の書式設定</returns>
        public override string ToString()
        {
            // Author is always printed as XXXX, so its value never appears in this text; Title and
            // Creator are printed as set.
            return ((FormattableString)
                $"PasswordSettings: {PasswordSettings} CompressionSettings: {CompressionSettings} IsLinearized: {IsLinearized} IsUnembeddedFont: {IsUnembeddedFont} Title: {Title} Author: XXXX Creator: {Creator} PdfAVersion: {PdfAVersion}"
            ).ToString(CultureInfo.CurrentCulture);
        }
        
    }
}
