namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 「インポート」コマンド引数
    /// </summary>
    public class ImportCommandArgs
    {
        /// <summary>
        /// インポートするファイルパス
        /// </summary>
        public string ImportFilePath { get; set; }
        /// <summary>
        /// インポートするファイル名
        /// </summary>
        public string ImportFileName { get; set; }
    }
}
