using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// プロトコルハンドラ
    /// DMS単体用 v3.2
    /// </summary>
    public interface IDtProtocolHandlerDMSV320 : IDtProtocolHandlerDMSV310
    {
        #region メソッド

        #region キャビネット管理

        /// <summary>
        /// キャビネット間機能利用可否チェック
        /// </summary>
        /// <param name="i_protocolHandler">対象プロトコルハンドル</param>
        /// <param name="i_option">拡張特有のオプション</param>
        /// <returns></returns>
        bool CanUseExtensionFunction(IDtProtocolHandler i_protocolHandler, object i_option);

        #endregion キャビネット管理

        #region その他

        #region 拡張オペレーション系

        /// <summary>
        /// 拡張情報利用移動
        /// </summary>
        /// <param name="i_sourceItem">転送元アイテム</param>
        /// <param name="i_destItem">転送先アイテム</param>
        /// <param name="i_force">強制フラグ</param>
        /// <param name="i_option">拡張特有のオプション</param>
        void ExtensionMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option);

        /// <summary>
        /// 拡張情報利用コピー
        /// </summary>
        /// <param name="i_sourceItem">転送元アイテム</param>
        /// <param name="i_destItem">転送先アイテム</param>
        /// <param name="i_force">強制フラグ</param>
        /// <param name="i_option">拡張特有のオプション</param>
        void ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option);

        #endregion 拡張オペレーション系

        #endregion その他

        #endregion メソッド
    }
}
