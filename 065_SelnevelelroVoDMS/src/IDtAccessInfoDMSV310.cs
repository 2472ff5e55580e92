using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// 拡張アクセス権管理IF
    /// DMS単体用 v3.1
    /// </summary>
    public interface IDtAccessInfoDMSV310 : IDtAccessInfoDMS
    {
        #region メソッド

        #region パス構文生成・解析

        /// <summary>
        /// ホスト連携用データ取得メソッド
        /// </summary>
        /// <param name="i_path">解析を行うプロトコルアイテムパス</param>
        /// <param name="i_timeout">ホスト接続解析処理実行タイムアウト（秒）</param>
        /// <returns>ホスト連携用データ</returns>
        CDtHostData GetHostData(string i_path, int i_timeout);

        #endregion パス構文生成・解析

        #endregion
    }

}
