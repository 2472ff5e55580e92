using System;
using System.Data;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// 可変文書設定アクセスインターフェイスクラスを表現する。
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IDtVariableSettings
    {
        /// <summary>
        /// 可変インターフェース取得
        /// </summary>
        /// <returns>可変インターフェース取得結果</returns>
        IDtVariableInterfaceGetter GetVariableInterfaceGetter();

        /// <summary>
        /// バリアブル帳票であるかを判定する。
        /// </summary>
        /// <param name="i_filePath">フルパス</param>
        /// <returns>バリアブル帳票であるか</returns>
        bool HasVariableDBFeild(string i_filePath);

        /// <summary>
        /// 可変データテーブルを取得する
        /// </summary>
        /// <returns>可変データテーブル</returns>
        DataTable GetVariableDataTable();
    }
}
