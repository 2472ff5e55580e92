/*
 * Event data naming which object changed: its type, its ID and the ID of the object the change
 * came from. All three are fixed by the constructor and read-only outside the class, and ToString
 * renders them as one line of text.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    using System;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// オブジェクトデータ更新EventArgsクラス
    /// </summary>
    internal class CDtObjectDataModifiedEventArgs : EventArgs
    {
        #region クラス固有の定数定義
        /// <summary>
        /// ログ出力用のクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtObjectDataModifiedEventArgs";

        #endregion

        #region プロパティ

        /// <summary>
        /// オブジェクトのタイプを取得または設定します。
        /// </summary>
        internal DtAddButtonType TargetType { get; private set; }

        /// <summary>
        /// オブジェクトIDを取得または設定します。
        /// </summary>
        internal string TargetID { get; private set; }

        /// <summary>
        /// 変更されたオブジェクトIDを取得または設定します。
        /// </summary>
        /// <remarks>
        /// 接続線で始点と終点その他からの変更を区別するためのプロパティ
        /// </remarks>
        internal string ModifiedID { get; private set; }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_targetType">オブジェクトのタイプ</param>
        /// <param name="i_targetID">オブジェクトID</param>
        /// <param name="i_modifiedID">変更されたオブジェクトのID</param>
        public CDtObjectDataModifiedEventArgs(DtAddButtonType i_targetType, string i_targetID, string i_modifiedID)
        {
            // Values are stored as given, with no null or empty checks, so listeners must allow
            // null IDs.
            this.TargetType = i_targetType;
            this.TargetID = i_targetID;
            this.ModifiedID = i_modifiedID;
        }

        /// <summary>
        /// 現在のオブジェクトを表す文字列を返します。
        /// </summary>
        /// <returns>現在のオブジェクトを表す文字列</returns>
        public override string ToString()
        {
            // Builds one comma-separated line that starts with the base ToString text, which for
            // EventArgs is the full type name.
            StringBuilder generatedStringBuilder = new StringBuilder();
            generatedStringBuilder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            generatedStringBuilder.AppendFormat(CultureInfo.CurrentCulture, ", TargetType: {0}", this.TargetType);
            generatedStringBuilder.AppendFormat(CultureInfo.CurrentCulture, ", TargetID: {0}", this.TargetID);
            // A null ID formats as empty text; for example, TargetID a and ModifiedID null give ",
            // TargetID: a, ModifiedID: " at the end.
            generatedStringBuilder.AppendFormat(CultureInfo.CurrentCulture, ", ModifiedID: {0}", this.ModifiedID);
            return generatedStringBuilder.ToString();
        }
    }
}
