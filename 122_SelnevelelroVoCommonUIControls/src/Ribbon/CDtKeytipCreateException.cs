using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// リボンのキーチップの作成に失敗したことを表す例外クラス
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtKeytipCreateException : CIwException
    {
        /// <summary>
        /// モジュール情報とエラー構造コードを指定するコンストラクタ
        /// </summary>
        /// <param name="message">エラーとなった原因の説明</param>
        /// <param name="innerException">現在の例外の原因となった例外クラス</param>
        /// <param name="i_moduleId">エラーが発生したモジュールID</param>
        /// <param name="i_structureCode">エラー構造コード（モジュールの戻り値）</param>
        public CDtKeytipCreateException(string message, Exception innerException, string i_moduleId, StructureCode i_structureCode)
            : base(message, innerException, i_moduleId, (int)i_structureCode)
        {
        }
    }
}
