/*
 * Holds the user-adjustable export options: whether PDF export includes annotations, the last
 * cabinet path and Windows folder used, and whether to warn when the result is not PDF/A. The
 * parameterless constructor supplies defaults, and a copy constructor makes an independent
 * instance. All four values are plain auto-properties with no validation.
 */
using System;
using System.Globalization;
using System.Text;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    /// <summary>
    /// 出力時の設定情報
    /// </summary>
    public class CDtExportOption
    {
        #region public プロパティ

        /// <summary>
        /// PDFエクスポートに注釈出力情報を含めるかどうか
        /// </summary>
        public bool IsOutputAnnotation
        {
            get;
            set;
        }

        /// <summary>
        /// 最終にエキスポートしたキャビネットパス
        /// </summary>
        public string LastExportedCabinetPath
        {
            get;
            set;
        }

        /// <summary>
        /// Windowsフォルダ指定時に最後に指定したフォルダスの情報
        /// </summary>
        public string WindowsFolderSaveFilePath
        { 
          get;
          set;
        }
        /// <summary>
        /// 変換結果がPDF/Aではないことを警告するダイアログを表示するか
        /// </summary>
        public bool IsConfirmExportPdfA
        {
            get;
            set;
        }

        #endregion プロパティ

        #region constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtExportOption()
        {
            // By default, annotations are included and the PDF/A warning is shown. Both paths
            // start as empty strings rather than null.
            this.IsOutputAnnotation = true;
            this.LastExportedCabinetPath = string.Empty;
            this.IsConfirmExportPdfA = true;
            this.WindowsFolderSaveFilePath = string.Empty;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_option">エクスポート時設定情報クラス</param>
        public CDtExportOption(CDtExportOption i_option)
        {
            // A null source is logged before the exception is thrown, so the failure appears in
            // the log even if a caller swallows it.
            if (i_option == null)
            {
                var e = new ArgumentNullException("i_option");
                CDtDefines.Logger.LogErrorException(e);
                throw e;
            }

            // All four values are copied. The strings are shared references, which has no effect
            // on the copy's independence because strings are immutable.
            this.IsOutputAnnotation = i_option.IsOutputAnnotation;
            this.LastExportedCabinetPath = i_option.LastExportedCabinetPath;
            this.IsConfirmExportPdfA = i_option.IsConfirmExportPdfA;
            this.WindowsFolderSaveFilePath = i_option.WindowsFolderSaveFilePath;
        }

        #endregion constructor

        #region for Debug method

        /// <summary>
        /// 文字列に変換して返します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Bools are formatted with CurrentCulture, and base.ToString gives the full type name.
            // For example, the output begins "Base:
            // Selnevel.elroVo.Editor.Integrate.DocumentOutput.CDtExportOption, IsOutputAnnotation:
            // True".
            sb.AppendFormat(
                CultureInfo.CurrentCulture,
                "Base: {0}", base.ToString());
            sb.AppendFormat(
                CultureInfo.CurrentCulture,
                ", {0}: {1}", "IsOutputAnnotation", this.IsOutputAnnotation);
            sb.AppendFormat(
                CultureInfo.CurrentCulture,
                ", {0}: {1}", "LastExportedCabinetPath", this.LastExportedCabinetPath);
            sb.AppendFormat(
                CultureInfo.CurrentCulture,
                ", {0}: {1}", "IsConfirmExportPdfA", this.IsConfirmExportPdfA);

            return sb.ToString();
        }

        #endregion for Debug method
    }
}
