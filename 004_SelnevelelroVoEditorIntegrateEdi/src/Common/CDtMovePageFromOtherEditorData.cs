/*
 * Message payload for a cross-editor page transfer: the original drag data, the shared temp
 * folder, the copy flag and the view type that must match the answering view. MoveFromOtherPage
 * builds it, and MoveToOtherPage reads it in both the prepare and complete steps.
 */
using System;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    public class CDtMovePageFromOtherEditorData
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dataObject"></param>
        /// <param name="i_tempfolderPath"></param>
        /// <param name="i_isCopy"></param>
        public CDtMovePageFromOtherEditorData(
            IDataObject i_dataObject, 
            string i_tempfolderPath, 
            bool i_isCopy, 
            Type i_senderViewType)
        {
            DataObject = i_dataObject;
            TempfolderPath = i_tempfolderPath;
            IsCopy = i_isCopy;
            SenderViewType = i_senderViewType;
        }

        /// <summary>
        /// Holds the page payload that MoveToOtherPage reads the source indexes from.
        /// </summary>
        public IDataObject DataObject
        {
            get;
            set;
        }

        /// <summary>
        /// When false, the sending editor deletes its pages after the complete message.
        /// </summary>
        public bool IsCopy
        {
            get;
            set;
        }

        public string TempfolderPath
        {
            get;
            set;
        }

        public Type SenderViewType
        {
            get;
            set;
        }
    }
}
