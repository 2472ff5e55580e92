using System;
using System.Runtime.InteropServices;
using Office = Microsoft.Office.Interop.Excel;

namespace Selnevel.elroVo.Common.OfficeInterop {
    public partial class CDtPrintManagerExcel {

        /// <summary>
        /// ワークシート空判定: true when the worksheet has nothing that Excel would print, that is no drawing
        /// object (picture, embedded chart) and no value in its used range. Excel reports an unused sheet's
        /// used range as the single cell A1.
        /// </summary>
        /// <param name="i_sheet">判定するワークシート</param>
        /// <returns>空: true, 印刷内容あり: false</returns>
        private bool isExcelSheetEmpty(ref Office._Worksheet i_sheet)
        {
            Office.Shapes l_shapes = null;
            Office.Range l_usedRange = null;
            try {
                l_shapes = i_sheet.Shapes;
                if(l_shapes.Count > 0) {
                    return false;
                }
                l_usedRange = i_sheet.UsedRange;
                return (l_usedRange.Count == 1) && (l_usedRange.Value2 == null);
            }
            finally {
                // Released here so that no reference keeps the Excel process alive, as releaseComObjects does.
                if(l_usedRange != null) {
                    try {
                        Marshal.ReleaseComObject(l_usedRange);
                    }
                    catch(Exception ex) {
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                }
                if(l_shapes != null) {
                    try {
                        Marshal.ReleaseComObject(l_shapes);
                    }
                    catch(Exception ex) {
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                }
            }
        }
    }
}
