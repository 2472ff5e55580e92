/*
 * Extends the v4.1 access-info interface with one read-write flag that enables the recycle-bin
 * warning messages.
 */
namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// 拡張アクセス権管理IF
    /// DMS単体用 v4.2
    /// </summary>
    public interface IDtAccessInfoDMSV420 : IDtAccessInfoDMSV410
    {
        #region プロパティ


        /// <summary>
        /// リポジトリ初期接続画面、リポジトリ設定画面でのグローバルゴミ箱アクセス権限および削除時間なしのワーニングメッセージの有効化フラグを取得・設定する
        /// </summary>
        bool IsRecyclerAccessRightAndDeleteTimeWarningMessages
        {
            get; set;
        }

        #endregion
    }
}
