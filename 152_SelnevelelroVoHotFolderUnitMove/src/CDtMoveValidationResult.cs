/*
 * Carries the outcome of the move path check back to Execute: an OK or NG Result plus the source
 * and destination paths of the metadata and document files, which are filled only on success.
 */
using System;

namespace Selnevel.elroVo.HotFolder.Unit.Move
{
    /// <summary>
    /// 移動先パス検証結果
    /// </summary>
    public class CDtMoveValidationResult
    {
        /// <summary>
        /// 検証結果
        /// </summary>
        public CDtResult Result
        {
            get;
            set;
        }

        
        /// <summary>
        /// 移動元のメタデータパス
        /// </summary>
        public String MetaDataSourcePath
        {
            get;
            set;
        }

        
        /// <summary>
        /// 移動先のメタデータパス
        /// </summary>
        public String MetaDataDestinationPath
        {
            // Also the base from which the document's relative directory is found and removed on
            // rollback.
            get;
            set;
        }

        
        /// <summary>
        /// 移動元の文書パス
        /// </summary>
        public String DocSourcePath
        {
            get;
            set;
        }


        /// <summary>
        /// 移動先の文書パス
        /// </summary>
        public String DocDestinationPath
        {
            get;
            set;
        }
    }
}
