using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// フォルダを使用できない理由を持つ、アクセス権判定の例外です。
    /// </summary>
    [Serializable]
    public class CDtAccessRightsException : CIwException
    {
        /// <summary>
        /// <see cref="CDtAccessRightsException"/> を新しく作成し、メッセージと理由を設定します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_cause">フォルダを使用できない理由</param>
        public CDtAccessRightsException(string i_message, DtAccessRights i_cause)
            : base(i_message)
        {
            this.Cause = i_cause;
        }

        /// <summary>
        /// フォルダを使用できない理由を取得します。
        /// </summary>
        public DtAccessRights Cause { get; private set; }
    }
}
