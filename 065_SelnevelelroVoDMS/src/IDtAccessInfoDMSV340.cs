using System.Windows;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// 拡張アクセス権管理IF
    /// DMS単体用 v3.4
    /// </summary>
    public interface IDtAccessInfoDMSV340 : IDtAccessInfoDMSV330
    {
        #region メソッド
        /// <summary>
        /// 詳細設定画面を表示する
        /// </summary>
        /// <param name="i_detailData">表示内容</param>
        /// <param name="i_owner">親となるウィンドウ</param>
        /// <returns>表示内容（OK押下した際に画面に入力された内容を反映しています）</returns>
        CDtDetailData ShowDetailConfigDialog(CDtDetailData i_detailData, Window i_owner);
        #endregion
    }
}
