/*
 * Holds the data of one preview undo or redo step: edit type, target pages, rotation, insert
 * position and side, item data, page sizes and zoom.
 */
using System.Windows;
using System.Collections.Generic;
using Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    public class CDtUndoRedoData
    {
        public DtEditType EditType { get; set; }
        public IList<int> TargetPages { get; private set; }
        public DtRotateAngle RotateAngle { get; set; }
        public int InsertPage { get; set; }
        public bool IsBefore { get; set; }
        public IList<CDtPreviewItemData> PreviewItemDataList { get; private set; }
        public IList<Size> SizeList { get; private set; }
        public int Zoom { get; set; }

        /// <summary>
        /// These three Set methods are the only way to assign the list properties from outside, and
        /// they store the caller's list by reference, not a copy.
        /// </summary>
        public void SetTargetPages(IList<int> i_targetPages)
        {
            TargetPages = i_targetPages;
        }

        public void SetPreviewItemDataList(IList<CDtPreviewItemData> i_previewItemDataList)
        {
            PreviewItemDataList = i_previewItemDataList;
        }

        public void SetSizeList(IList<Size> i_sizeList)
        {
            SizeList = i_sizeList;
        }
    }
}
