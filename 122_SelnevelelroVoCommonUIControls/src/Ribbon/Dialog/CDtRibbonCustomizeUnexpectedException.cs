/*
 * Exception for unexpected failures during ribbon customization. It carries a module ID and a
 * return code, both passed to the CIwException base, plus a separate lower error number that the
 * base constructor does not take.
 */
using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog
{
    /// <summary>
    /// リボンのカスタマイズ中に想定外のエラーが発生したことを表す例外クラス
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtRibbonCustomizeUnexpectedException : CIwException
    {
        /// <summary>
        /// モジュール情報とエラー番号を指定するコンストラクタ
        /// </summary>
        /// <param name="message">エラーとなった原因の説明</param>
        /// <param name="innerException">現在の例外の原因となった例外クラス</param>
        /// <param name="i_moduleId">エラーが発生したモジュールID</param>
        /// <param name="i_returnCode">モジュールの戻り値（発生したクラスのID）</param>
        /// <param name="i_lowerData">下２桁のエラー番号</param>
        public CDtRibbonCustomizeUnexpectedException(string message, Exception innerException, string i_moduleId, int i_returnCode, int i_lowerData)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
            // Stored here because the base constructor has no parameter for it; catchers read it
            // back through LowerData.
            this.LowerData = i_lowerData;
        }

        /// <summary>
        /// 下２桁のエラー番号
        /// </summary>
        public int LowerData { get; private set; }
    }
}
