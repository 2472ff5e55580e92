namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// 文書の暗号化の設定可否（PDFエンジンの判定結果を文書モデル向けにしたもの）。
    /// </summary>
    public enum DtCanEncryptState
    {
        /// <summary>未判定</summary>
        None = 0,
        /// <summary>ユーザー情報（暗号化）がなく、暗号化を新たに設定できる</summary>
        NO_USER_INFO,
        /// <summary>暗号化されていないと判定した（リーダー拡張により暗号化できない）</summary>
        JUDGE_NOT_ENCRYPTED,
        /// <summary>暗号化されていると判定した（認証済み文書のため暗号化できない）</summary>
        JUDGE_ENCRYPTED,
        /// <summary>判定できない</summary>
        CANNOT_JUDGE,
        /// <summary>既存の暗号化を変更できる</summary>
        CAN_ENCRYPT,
        /// <summary>権限がなく暗号化できない</summary>
        CANNOT_ENCRYPT,
        /// <summary>現在の暗号化レベルが対応していない</summary>
        NOT_COMPATIBLE,
    }
}
