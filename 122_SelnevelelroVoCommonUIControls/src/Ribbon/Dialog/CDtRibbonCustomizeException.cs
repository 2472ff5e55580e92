/*
 * An exception that keeps the path of the ribbon settings file whose handling failed. The message,
 * inner exception, module ID and return code go to the CIwException base, so a catcher can report
 * both the failing module and the file.
 */
using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog
{
    /// <summary>
    /// リボンカスタマイズ情報（XMLファイル）の読み込み・保存・マージに失敗したことを表す例外クラス
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtRibbonCustomizeException : CIwException
    {
        /// <summary>
        /// 失敗したファイルとモジュール情報を指定するコンストラクタ
        /// </summary>
        /// <param name="message">エラーとなった原因の説明</param>
        /// <param name="innerException">現在の例外の原因となった例外クラス</param>
        /// <param name="i_filePath">失敗したリボン設定ファイルのパス</param>
        /// <param name="i_moduleId">エラーが発生したモジュールID</param>
        /// <param name="i_returnCode">モジュールの戻り値</param>
        public CDtRibbonCustomizeException(string message, Exception innerException, string i_filePath, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
            // The path is stored as given. A null path is kept as it is, and the FilePath summary
            // reads null as unknown.
            this.FilePath = i_filePath;
        }

        /// <summary>
        /// 失敗したリボン設定ファイルのパス（不明な場合は null）
        /// </summary>
        public string FilePath { get; private set; }
    }
}
