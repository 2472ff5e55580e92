using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// メッセージを出す処理結果 (<see cref="CDtMessageInformation.MessageTrigger"/>)。
    /// <see cref="CDtResultData.GetdMessageInformationList"/> は結果に当たるビットで選ぶので、組み合わせられる。
    /// </summary>
    [Flags]
    public enum DtMessageTrigger
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 成功時
        /// </summary>
        Success = 1,

        /// <summary>
        /// 失敗時
        /// </summary>
        Failure = 2,

        /// <summary>
        /// キャンセル時
        /// </summary>
        Cancel = 4,

        /// <summary>
        /// すべての処理結果
        /// </summary>
        All = Success | Failure | Cancel,
    }
}
