/*
 * Holds three independent flags saying whether the folder path must be validated, the library
 * folder created, and sample data copied.
 */
using Selnevel.elroVo.DMS.SampleLibrary;

namespace Selnevel.elroVo.DMS.SampleLibrary
{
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
