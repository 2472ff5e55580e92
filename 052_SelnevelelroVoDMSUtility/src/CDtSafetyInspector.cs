namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// The checks a library registration dialog still has to make before it creates a library:
    /// three independent step flags, each false until set.
    /// </summary>
    public class CDtSafetyInspector
    {
        /// <summary>
        /// フォルダパスのバリデートが必要か
        /// </summary>
        public bool IHaveToDoValidFolderPath { get; set; }

        /// <summary>
        /// ライブラリ作成が必要か
        /// </summary>
        public bool IHaveToDoCreateFolder { get; set; }

        /// <summary>
        /// サンプルデータのコピーが必要か
        /// </summary>
        public bool IHaveToDoCopySampleDatas { get; set; }
    }
}
