using System;
using System.IO;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.HotFolder.Unit
{
    /// <summary>
    /// Action metadata class.
    /// </summary>
    [CLSCompliant(true)]
    public class CDtExecuteMetaData
    {
        /// <summary>
        /// Action meta-data
        /// </summary>
        [CLSCompliant(false)]
        public CDtMetaDataInfo MetaDataInfo { get; set; }
        /// <summary>
        /// Action metadata file path
        /// </summary>
        public string MetaDataFilePath { get; set; }
        /// <summary>
        /// Version
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// The unique ID assigned to the content next table of metadata
        /// </summary>
        public Guid DocumentID { get; set; }
        /// <summary>
        /// Document path saved in  your metadata
        /// </summary>
        public string DocumentRelativePath { get; set; }
        /// <summary>
        /// ConvetrType 
        /// </summary>
        [CLSCompliant(false)]
        public DtConvertType ConvertType { get; set; }
        /// <summary>
        /// TransferType 
        /// </summary>
        [CLSCompliant(false)]
        public DtTransferType TransferType { get; set; }
        /// <summary>
        /// The target type of the data transfer destination
        /// </summary>
        public DtTargetTypes TargetType { get; set; }
        /// <summary>
        ///  Destination types of converted data
        /// </summary>
        public DtDestinationTypes DestinationType { get; set; }
        /// <summary>
        /// The path of the destination folder
        /// </summary>
        public string DestinationFolderPath { get; set; }
        /// <summary>
        /// The path of  target data transfer
        /// </summary>
        public string SourceFilePath { get; set; }
        /// <summary>
        /// The path of the data transfer destination 
        /// </summary>
        public string DestinationFilePath { get; set; }

        /// <summary>
        /// The file stream of target data transfer
        /// </summary>
        public FileStream SourceFileStream { get; set; }

        /// <summary>
        /// The file stream of the data transfer destination 
        /// </summary>
        public FileStream DestinationFileStream { get; set; }
    }
}
