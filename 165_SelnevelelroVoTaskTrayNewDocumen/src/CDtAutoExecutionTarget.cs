/*
 * Holds one auto-execution setting: a cabinet path, a folder path that excludes the cabinet, the
 * kind of auto-execution, a suspended flag, and optional print and PDF-conversion settings. Every
 * constructor chains through the parameterless one, so the property initializers always run first
 * and give empty paths, a suspended state and, as the enum's first member, None. The two
 * five-argument constructors first set the four shared values through the four-value constructor
 * and then attach one settings object, leaving the other null. A target built from a common
 * setting copies the same four values, or keeps the defaults when that setting is null.
 */
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// 自動実行設定リストの項目クラス。
    /// </summary>
    public class CDtAutoExecutionTarget
    {
        /// <summary>
        /// キャビネットパス
        /// </summary>
        public string CabinetPath { get; set; } = string.Empty;

        /// <summary>
        /// フォルダパス(キャビネットを含まない)
        /// </summary>
        public string FolderPath { get; set; } = string.Empty;

        /// <summary>
        /// 自動実行種別
        /// </summary>
        public DtAutoExecutionType AutoExecutionType { get; set; }

        /// <summary>
        /// IsSuspended
        /// フォルダ監視自動実行一時停止状態
        /// </summary>
        public bool IsSuspended { get; set; } = true;
        /// <summary>
        /// 印刷設定
        /// </summary>
        public CDtAutoExecutionPrintSettings PrintSettings { get; set; }
        /// <summary>
        /// PDF変換設定
        /// </summary>
        public CDtAutoExecutionConvertPdfSettings ConvertPdfSettings { get; set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtAutoExecutionTarget()
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_cabinetPath">キャビネットパス。</param>
        /// <param name="i_folderPath">フォルダパス。</param>
        /// <param name="i_autoExecutionType">自動実行種別。</param>
        /// <param name="i_isSuspended">フォルダ監視自動実行一時停止状態。</param>
        public CDtAutoExecutionTarget( string i_cabinetPath, string i_folderPath, DtAutoExecutionType i_autoExecutionType, bool i_isSuspended )
            : this()
        {
            // A null path passed here replaces the empty-string default, and
            // CDtAutoExecutionTargetList calls Equals on FolderPath for every entry it scans, so a
            // target stored there needs a non-null FolderPath.
            this.CabinetPath = i_cabinetPath;
            this.FolderPath = i_folderPath;
            this.AutoExecutionType = i_autoExecutionType;
            this.IsSuspended = i_isSuspended;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_commonSetting">自動実行共通設定。</param>
        public CDtAutoExecutionTarget( CDtAutoExecutionCommonSetting i_commonSetting )
            : this()
        {
            // With a null common setting the target keeps its defaults: empty cabinet and folder
            // paths, None as its type, and a suspended state, so it is built but stays inactive.
            if( i_commonSetting != null )
            {
                this.CabinetPath = i_commonSetting.CabinetPath;
                this.FolderPath = i_commonSetting.FolderPath;
                this.AutoExecutionType = i_commonSetting.AutoExecutionType;
                this.IsSuspended = i_commonSetting.IsSuspended;
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_cabinetPath">キャビネットパス。</param>
        /// <param name="i_folderPath">フォルダパス。</param>
        /// <param name="i_autoExecutionTargetType">自動実行対象の種別。</param>
        /// <param name="i_isSuspended">フォルダ監視自動実行一時停止状態。</param>
        /// <param name="i_printSettings">印刷設定情報。</param>
        public CDtAutoExecutionTarget(
            string i_cabinetPath,
            string i_folderPath,
            DtAutoExecutionType i_autoExecutionTargetType,
            bool i_isSuspended,
            CDtAutoExecutionPrintSettings i_printSettings )
            : this( i_cabinetPath, i_folderPath, i_autoExecutionTargetType, i_isSuspended )
        {
            // ConvertPdfSettings is left null here, so a folder lookup through
            // GetConvertPdfSettings on the list yields null for a target built this way.
            this.PrintSettings = i_printSettings;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_cabinetPath">キャビネットパス。</param>
        /// <param name="i_folderPath">フォルダパス。</param>
        /// <param name="i_autoExecutionTargetType">自動実行対象の種別。</param>
        /// <param name="i_isSuspended">フォルダ監視自動実行一時停止状態。</param>
        /// <param name="i_convertPdfSettings">PDF変換設定情報。</param>
        public CDtAutoExecutionTarget(
            string i_cabinetPath,
            string i_folderPath,
            DtAutoExecutionType i_autoExecutionTargetType,
            bool i_isSuspended,
            CDtAutoExecutionConvertPdfSettings i_convertPdfSettings )
            : this( i_cabinetPath, i_folderPath, i_autoExecutionTargetType, i_isSuspended )
        {
            // PrintSettings is left null here, so GetPrintSettings on the list yields null for a
            // target built this way.
            this.ConvertPdfSettings = i_convertPdfSettings;
        }

        /// <summary>
        /// Builds a log-friendly text of name and value pairs, with the base object's text first
        /// and then every property, including both settings objects whether or not they are set.
        /// </summary>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "CabinetPath", this.CabinetPath, "FolderPath", this.FolderPath,
                "AutoExecutionType", this.AutoExecutionType,
                "IsSuspended", this.IsSuspended,
                "PrintSettings", this.PrintSettings,
                "ConvertPdfSettings", this.ConvertPdfSettings );
        }
    }
}
