/*
 * Plain data holder for the author name dialog: one author name, null until set, plus a debug
 * string that includes it.
 */
using System.Globalization;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ViewAuthorNameDialog
{
    /// <summary>
    /// 作成者名表示ダイアログのデータ
    /// </summary>
    public class CDtViewAuthorNameDialogData
    {
        /// <summary>
        /// 作成者名
        /// </summary>
        private string m_authorName;

        /// <summary>
        /// 作成者名
        /// </summary>
        public string AuthorName
        {
            get { return this.m_authorName; }
            set { this.m_authorName = value; }
        }

        /// <summary>
        /// イニシャライズ
        /// </summary>
        public CDtViewAuthorNameDialogData()
        {
            // Null, not empty, until a caller sets it.
            this.m_authorName = null;
        }

        /// <summary>
        /// 文字列を取得する（デバッグ用）
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // A null name prints as an empty field.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, AuthorName: {1}", base.ToString(), this.AuthorName);
        }
    }
}
