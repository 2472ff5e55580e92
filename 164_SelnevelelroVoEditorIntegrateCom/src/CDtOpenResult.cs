namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// PDFダイアログ表示結果結果属性クラス
    /// </summary>
    public class CDtOpenResult
    {
        #region プロパティ

        /// <summary>
        /// PDF確定有無
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// コメントリーダー情報の削除
        /// </summary>
        /// <remarks>trueの場合、コメントリーダー情報の削除をする</remarks>
        public bool RemovedReaderExtension { get; set; }

        /// <summary>
        /// PDF/A-1補助情報の削除
        /// </summary>
        /// <remarks>trueの場合、PDF/A-1補助情報の削除をする</remarks>
        public bool RemovedPDFAInfo { get; set; }

        /// <summary>
        /// PDFバージョン変換
        /// </summary>
        /// <remarks>trueの場合、PDFバージョンの変更を行う事を示す</remarks>
        public bool VersionConverted { get; set; }

        /// <summary>
        /// 2.5アノテーション有無
        /// </summary>
        /// <remarks>trueの場合、2.5アノテーションが存在していることを示す</remarks>
        public bool HasOldAnnotation { get; set; }

        /// <summary>
        /// パスワード
        /// </summary>
        /// <remarks>trueの場合、パスワードが設定されていることを示す</remarks>
        public bool HasPassword { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <creation date="2014/09/03" />
        public CDtOpenResult()
        {
            // A new result reports success with the removal, conversion, old-annotation and
            // password flags all cleared. Success starts true, so a caller must set it false
            // explicitly to report failure, and should set only the other flags that apply to the
            // opened PDF.
            Success = true;
            RemovedReaderExtension = false;
            RemovedPDFAInfo = false;
            VersionConverted = false;
            HasOldAnnotation = false;
            HasPassword = false;
        }

        #endregion
    }
}
