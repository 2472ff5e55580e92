namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// DMSプロトコルハンドラーv4.1.0インターフェイス
    /// </summary>
    public interface IDtProtocolHandlerDMSV410 : IDtProtocolHandlerDMS
    {
        //--------------------------------------------------------------------------------
        // 移動
        //--------------------------------------------------------------------------------

        /// <summary>
        /// 外部移動を内部移動で代用できるか判定する
        /// </summary>
        /// <param name="i_sourceProtoclolHandlerType">移動元プロトコルハンドラ種別</param>
        /// <param name="i_destProtoclolHandlerType">移動先プロトコルハンドラ種別</param>
        /// <param name="i_destProtocolHandler">移動先プロトコルハンドラ</param>
        /// <returns>true=できる</returns>
        bool CanReplaceOuterMoveWithInnerMove( string i_sourceProtoclolHandlerType, string i_destProtoclolHandlerType, IDtProtocolHandler i_destProtocolHandler );
    }
}
