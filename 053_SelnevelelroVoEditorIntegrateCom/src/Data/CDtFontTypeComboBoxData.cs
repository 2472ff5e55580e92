namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Data
{
    /// <summary>
    /// フォント種類コンボボックスの項目（設定するフォント名と表示するフォント名）
    /// </summary>
    public class CDtFontTypeComboBoxData
    {
        #region プロパティ

        /// <summary>
        /// 選択されたときに設定されるフォント名（縦書きフォントの"@"を含む）を取得または設定する
        /// </summary>
        public string SelectedFontName { get; set; }

        /// <summary>
        /// コンボボックスに表示するフォント名を取得または設定する
        /// </summary>
        public string DisplayFontName { get; set; }

        #endregion
    }
}
