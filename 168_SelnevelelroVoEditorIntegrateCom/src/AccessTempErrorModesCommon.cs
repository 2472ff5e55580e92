namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// 一時フォルダにアクセスできない場合のエラー種別 (CDtEAnalysis.CanNotAccessTemporary の結果)
    /// </summary>
    public enum AccessTempErrorModesCommon
    {
        /// <summary>エラーなし</summary>
        None = 0,

        /// <summary>0001:JudgeSuspiciousIP4IPV6</summary>
        JudgeSuspiciousIP4IPV6 = 1,

        /// <summary>0002:DeleteCheckInOutFolder</summary>
        DeleteCheckInOutFolder = 2,

        /// <summary>0003:CreateCheckInOutFolder</summary>
        CreateCheckInOutFolder = 3,

        /// <summary>0004:DeleteCanNotDeleteWork</summary>
        DeleteCanNotDeleteWork = 4,

        /// <summary>0005:CreateCanNotAccessRoot</summary>
        CreateCanNotAccessRoot = 5,

        /// <summary>0006:CreateAlreadyUsing</summary>
        CreateAlreadyUsing = 6,

        /// <summary>0007:CreateCanNotDeleteRoot</summary>
        CreateCanNotDeleteRoot = 7,

        /// <summary>書き込み時のセキュリティエラー</summary>
        WriteSecurity,

        /// <summary>書き込み時のアクセス拒否</summary>
        WriteUnauthorizedAccess,

        /// <summary>書き込み時の入出力エラー</summary>
        WriteIO,

        /// <summary>読み込み時のセキュリティエラー</summary>
        ReadSecurity,

        /// <summary>読み込み時のアクセス拒否</summary>
        ReadUnauthorizedAccess,

        /// <summary>読み込み時の入出力エラー</summary>
        ReadIO,

        /// <summary>不明なアクセスエラー</summary>
        UnknownAccessError,
    }
}
