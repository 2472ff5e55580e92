/*
 * Holds an out-of-area header/footer offset as a millimetre string and an inch string, plus an
 * optional target chapter stored as text. The two-argument constructor leaves TargetChapter null.
 * The three-argument constructor turns the zero-based chapter index into a one-based string. All
 * values have private setters.
 */
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 
    /// 領域外ヘッダフッタ情報
    /// 
    /// 設定部から取得したmmとインチのオフセット情報を保持する
    /// </summary>
    public class CDtOutOfAreaHeaderFooterInfo
    {
        #region プロパティ

        /// <summary>
        /// 対象の章番号
        /// </summary>
        public string TargetChapter { get; private set; }

        /// <summary>
        /// オフセット情報（mm）
        /// </summary>
        public string OffsetMm { get; private set; }

        /// <summary>
        /// オフセット情報（インチ）
        /// </summary>
        public string OffsetInch { get; private set; }

        #endregion

        #region 実装
        /// <summary>
        /// デフォルトのコンストラクタ（非公開）
        /// </summary>
        private CDtOutOfAreaHeaderFooterInfo()
        {
            // Every property starts as null; this constructor is private, so it cannot be used
            // outside the class.
            TargetChapter = null;
            OffsetMm = null;
            OffsetInch = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_offsetMm">設定部でのmm単位でのオフセット値</param>
        /// <param name="i_offsetInch">設定部でのInch単位でのオフセット値</param>
        public CDtOutOfAreaHeaderFooterInfo(
            string i_offsetMm,
            string i_offsetInch)
        {
            // A null TargetChapter marks offsets that are not tied to a chapter.
            TargetChapter = null;
            OffsetMm = i_offsetMm;
            OffsetInch = i_offsetInch;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_chapterIndex">章番号</param>
        /// <param name="i_offsetMm">設定部でのmm単位でのオフセット値</param>
        /// <param name="i_offsetInch">設定部でのInch単位でのオフセット値</param>
        public CDtOutOfAreaHeaderFooterInfo(
            int i_chapterIndex,
            string i_offsetMm,
            string i_offsetInch)
        {
            // The stored chapter is one-based, so index 0 becomes "1" and 4 becomes "5". checked
            // makes int.MaxValue throw OverflowException instead of wrapping round to a negative
            // number.
            TargetChapter = checked(i_chapterIndex + 1).ToString(System.Globalization.CultureInfo.CurrentCulture);
            OffsetMm = i_offsetMm;
            OffsetInch = i_offsetInch;
        }

        /// <summary>
        /// メンバ情報文字列取得
        /// </summary>
        /// <returns>情報</returns>
        public override string ToString()
        {
            StringBuilder strBuild = new StringBuilder();

            // Object.ToString writes the type name, so each line starts with the class's full
            // name.
            strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", TargetChapter: {0}", TargetChapter);
            strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", OffsetMm: {0}", OffsetMm);
            strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", OffsetInch: {0}", OffsetInch);

            return strBuild.ToString();
        }

        #endregion
    }
}
