/*
 * Drives an Excel instance through COM to open one workbook read-only and print single sheets from
 * it. The constructor starts Excel and checks its version. Open loads the file and fills
 * m_Workbooks, m_Workbook and m_Sheets, and WorkSheetCount, CanPrintSheet and PrintOut read those
 * fields, so Open must succeed first or they throw CDtDocumentNullException. CloseFile closes and
 * releases the workbook objects, while Dispose closes whatever is still open, releases every COM
 * reference and quits Excel through releaseComObjects. Most members log their start and end
 * through CDtDefines.Logger and wrap unexpected errors in this library's exception types.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using Office = Microsoft.Office.Interop.Excel;

namespace Selnevel.elroVo.Common.OfficeInterop {
    public partial class CDtPrintManagerExcel : IDisposable {

        /// <summary>
        /// The Excel instance started by the constructor; releaseComObjects quits it and sets this
        /// field to null.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application m_ExcelApp;

        /// <summary>
        /// Set by Open from m_ExcelApp.Workbooks; Close on this collection closes every workbook
        /// open in this Excel instance, not only m_Workbook.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Workbooks m_Workbooks;

        /// <summary>
        /// The workbook Open loads read-only. It is null before Open and after CloseFile or
        /// Dispose, and that null is what the other members test for.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Workbook m_Workbook;

        /// <summary>
        /// Sheets of m_Workbook, worksheets and chart sheets together, indexed from 1 by Excel;
        /// assigned only inside Open's retry loop.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Sheets m_Sheets;

        /// <summary>
        /// Makes Dispose(bool) run its cleanup once; later calls skip it.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// Last count WorkSheetCount read, returned unchanged when reading the count fails with a
        /// COMException.
        /// </summary>
        private int m_WorkSheetCount = 0;

        //******************************************************************************************
        // Constructor
        //******************************************************************************************

        public CDtPrintManagerExcel()
        {
            // Stays false unless Excel started and passed the version check; the finally block
            // uses it to quit and release Excel after a failed construction.
            bool success = false;

            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
                
                // A FileNotFoundException here gets one more attempt; if that attempt throws it
                // too, the outer handler turns it into CDtPIANotFoundException.
                try {
                    m_ExcelApp = new Office.Application();
                }
                catch(FileNotFoundException) {
                    m_ExcelApp = new Office.Application();
                }

                if(m_ExcelApp != null) {
                    // Version needs at least major.minor: "15.0" gives Major 15 and passes, while
                    // "10.0" gives 10, below SUPPORT_OFFICE_VERSION (11), and is rejected. A
                    // string Version cannot parse falls to the general handler and becomes
                    // CDtStartupException.
                    System.Version temp_version = new System.Version(m_ExcelApp.Version);
                    if(temp_version.Major < CDtDefines.SUPPORT_OFFICE_VERSION) {
                        throw new CDtNotSupportOfficeVersionException();
                    }
                    success = true;
                }
                return;
            }
            catch(CDtNotSupportOfficeVersionException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch(FileNotFoundException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtPIANotFoundException("PIA NotFound", ex);
            }
            catch(Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtStartupException("Excel Application can't startup.", ex);
            }
            finally {
                // Runs on every failure path, including the unsupported-version throw where Excel
                // has already started; on success the instance keeps Excel for later calls.
                if(success == false && m_ExcelApp != null) {
                    releaseComObjects();
                }
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
            }
        }


        //******************************************************************************************
        // Public Method
        //******************************************************************************************
        [CLSCompliant(false)]
        public int WorkSheetCount {
            get {
                // Requires Open to have succeeded. A COMException is only logged, so the getter
                // then returns the previous m_WorkSheetCount (0 if no read has succeeded) rather
                // than failing, and other exception types propagate as they are. The count
                // includes chart sheets, so valid indexes for CanPrintSheet and PrintOut are 0 to
                // this value minus one.
                try {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);

                    if(m_Workbook == null) {
                        throw new CDtDocumentNullException("m_Workbook is null");
                    }
                    if(m_Sheets == null) {
                        throw new CDtDocumentNullException("m_Sheets is null");
                    }
                    m_WorkSheetCount = m_Sheets.Count;
                }
                catch(CDtDocumentNullException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                catch(System.Runtime.InteropServices.COMException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                finally {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "m_WorkSheetCount={0}", m_WorkSheetCount);
                }
                return m_WorkSheetCount;
            }
        }
        public void Open(string i_filePath, bool i_isHideApplication)
        {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "i_filePath={0}, i_isHideApplication={1}", i_filePath, i_isHideApplication);

                // Both the empty-path check and the existence check run before Excel is touched.
                if(String.IsNullOrEmpty(i_filePath)) {
                    throw new CDtArgumentException("Argument Null or Empty : i_filePath");
                }
                if(!File.Exists(i_filePath)) {
                    throw new CDtFileNotFoundException("File not found");
                }

                m_Workbooks = m_ExcelApp.Workbooks;

                // The third argument is ReadOnly set to true; every other optional argument is
                // left to Excel's default.
                m_Workbook = m_Workbooks.Open(i_filePath, Type.Missing, true, Type.Missing, Type.Missing, Type.Missing,
                                             Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                             Type.Missing, Type.Missing, Type.Missing);

                // Showing or hiding Excel, fetching Sheets and marking the workbook saved are
                // retried together, up to RETRY_LOOP_MAX (10) attempts with a RETRY_SLEEP_TIME
                // (1000 ms) pause after each failure, so a lasting failure costs about ten
                // seconds. Once the flag is set, the remaining iterations do nothing.
                bool m_set_flag = false;
                for(int loop_count = 0; loop_count < CDtDefines.RETRY_LOOP_MAX; loop_count++) {
                    if(!m_set_flag) {
                        try {
                            // Trace: hide true with Excel visible sets Visible to false, and hide
                            // false with Excel hidden sets it to true; when Visible already equals
                            // the negation of hide, nothing is written.
                            if(m_ExcelApp.Visible == i_isHideApplication) {
                                m_ExcelApp.Visible = !i_isHideApplication;
                            }
                            
                            m_Sheets = m_Workbook.Sheets;
                            // Marking the workbook saved keeps Excel from treating it as changed,
                            // so a later close does not prompt to save.
                            m_Workbook.Saved = true;
                            
                            m_set_flag = true;
                        }
                        catch(Exception ex) {
                            CDtDefines.Logger.LogErrorException(ex);
                            CDtDefines.Logger.LogError("Workbook.SetSaved Error Exception loop");
                            System.Threading.Thread.Sleep(CDtDefines.RETRY_SLEEP_TIME);
                        }
                    }
                }
                if(!m_set_flag) {
                    // This CDtOpenException is not among the types rethrown below, so the general
                    // handler wraps it in a second CDtOpenException with this one as its inner
                    // exception.
                    throw new CDtOpenException("Workbook.SetSaved error.");
                }
                
                return;
            }
            catch(CDtArgumentException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch(CDtStartupException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch(CDtFileNotFoundException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch(Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtOpenException("Excel Application can't Open.", ex);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
            }
        }
    
        /// <summary>
        /// Reports whether the sheet at a zero-based index would print. A worksheet must be visible
        /// and not empty according to isExcelSheetEmpty, while a chart sheet only has to be
        /// visible. Hidden or very hidden sheets, and items of any other sheet type, give false.
        /// </summary>
        public bool CanPrintSheet(int i_workSheetNumber)
        {
            bool result = false;

            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "i_workSheetNumber={0}", i_workSheetNumber);

                if(m_Workbook == null) {
                    throw new CDtDocumentNullException("Workbook is Null");
                }
                if(m_Sheets != null) {
                    // Valid indexes run from 0 to Count-1: with three sheets, 2 passes, while 3 or
                    // -1 throws CDtArgumentException.
                    if((m_Sheets.Count <= i_workSheetNumber)
                       || (i_workSheetNumber < 0)) {
                        throw new CDtArgumentException("i_workSheetNumber is None Number");
                    }
                }
                else {
                    throw new CDtDocumentNullException("Sheets is Null");
                }
                // Excel's Sheets collection counts from 1, so index 2 becomes m_Sheets[3], the
                // third sheet.
                i_workSheetNumber ++;
                Office._Worksheet target_sheet = m_Sheets[i_workSheetNumber] as Office._Worksheet;
                Office._Chart target_chart = null;
                if(target_sheet != null) {
                    if((target_sheet.Visible == Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible)
                       && (! isExcelSheetEmpty(ref target_sheet))
                       ) {
                        result = true;
                    }
                }
                else {
                    // The same item is fetched again and tested as a chart sheet because it is not
                    // a worksheet.
                    target_chart = m_Sheets[i_workSheetNumber] as Office._Chart;
                    if(target_chart != null) {
                        if(target_chart.Visible == Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible) {
                            result = true;
                        }
                    }
                }
            }
            catch(CDtArgumentException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch(CDtDocumentNullException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch(Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                // Failures other than the two rethrown types above are wrapped with the original
                // kept as the inner exception.
                throw new CDtCanPrintSheetException("CanPrintSheeet Method error.", ex);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "result={0}", result);
            }
            return result;
        }

        /// <summary>
        /// Prints one copy of the sheet at a zero-based index, validated and shifted to Excel's
        /// 1-based index as in CanPrintSheet. A null printer name is rejected, but an empty one
        /// prints on Excel's current printer. An item that is neither a worksheet nor a chart sheet
        /// is skipped without error.
        /// </summary>
        public void PrintOut(string i_printerName, int i_workSheetNumber)
        {
            string m_sheetName = "";

            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "i_printerName={0}, i_workSheetNumber={1}", i_printerName, i_workSheetNumber);

                if(m_Workbook == null) {
                    throw new CDtDocumentNullException("Workbook is Null");
                }
                if(i_printerName == null) {
                    throw new CDtArgumentException("i_printerName is Null or Empty");
                }

                if(m_Sheets != null) {
                    if((m_Sheets.Count <= i_workSheetNumber)
                       || (i_workSheetNumber < 0)) {
                        throw new CDtArgumentException("i_workSheetNumber is None Number");
                    }
                }
                else {
                    throw new CDtDocumentNullException("Sheets is Null");
                }

                //ワークシート出力処理
                i_workSheetNumber ++;

                Office._Worksheet target_sheet = m_Sheets[i_workSheetNumber] as Office._Worksheet;
                Office._Chart target_chart = null;
                if(target_sheet == null) {
                    target_chart = m_Sheets[i_workSheetNumber] as Office._Chart;
                }

                // The printer active before printing is kept so it can be put back afterwards.
                string beforePrinterName = m_ExcelApp.ActivePrinter;

                if(!String.IsNullOrEmpty(i_printerName)) {
                    //指定ワークシートをすべて印刷
                    if(target_sheet != null) {
                        // Arguments: From and To left open so all pages print, Copies 1, Preview
                        // false, then the printer name, then PrintToFile false.
                        target_sheet.PrintOut(Type.Missing, Type.Missing, 1, false, i_printerName, false, Type.Missing, Type.Missing);
                    }
                    else if(target_chart != null) {
                        target_chart.PrintOut(Type.Missing, Type.Missing, 1, false, i_printerName, false, Type.Missing, Type.Missing);
                    }
                }
                else {
                    //既定のプリンタで印刷
                    if(target_sheet != null) {
                        target_sheet.PrintOut(Type.Missing, Type.Missing, 1, false, Type.Missing, false, Type.Missing, Type.Missing);
                    }
                    else if(target_chart != null) {
                        target_chart.PrintOut(Type.Missing, Type.Missing, 1, false, Type.Missing, false, Type.Missing, Type.Missing);
                    }
                }

                // If printing left Excel on a different printer (compared case-insensitively), the
                // earlier one is set back so later calls with an empty name still use it. An empty
                // earlier name is never restored.
                if(!String.IsNullOrEmpty(beforePrinterName) && String.Compare(beforePrinterName, m_ExcelApp.ActivePrinter, StringComparison.OrdinalIgnoreCase) != 0) {
                    m_ExcelApp.ActivePrinter = beforePrinterName;
                }
                return;
            }
            catch(ArgumentOutOfRangeException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                // An out-of-range index raised underneath is reported as a bad sheet number.
                throw new CDtArgumentException("i_workSheetNumber is OverFlow", ex);
            }
            catch(CDtArgumentException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch(CDtDocumentNullException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch(CDtNoPrinterException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch(Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtPrintException("Print Error", ex);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "sheetName={0}", m_sheetName);
            }
        }
            
        /// <summary>
        /// Excel Objectの開放を行います
        /// </summary>
        public void CloseFile()
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);

            try {
                // Needs an open workbook, so calling this twice without another Open throws
                // CDtDocumentNullException.
                if(m_Workbook == null) {
                    throw new CDtDocumentNullException();
                }
                if(m_Workbook.Saved == false) {
                    // Marking it saved first lets the close below run without a save prompt.
                    m_Workbook.Saved = true;
                }
                // Closes every workbook in this Excel instance, then releases the two wrappers.
                // Each field is nulled in a finally block even if its release throws, so Dispose
                // will not close or release them again. m_Sheets and Excel itself are left for
                // Dispose.
                m_Workbooks.Close();
                
                if(m_Workbook != null) {
                    try {
                        try {
                            Marshal.ReleaseComObject(m_Workbook);
                        }
                        catch(Exception ex) {
                            CDtDefines.Logger.LogErrorException(ex);
                        }
                    }
                    finally {
                        m_Workbook = null;
                    }
                }
                if(m_Workbooks != null) {
                    try {
                        try {
                            Marshal.ReleaseComObject(m_Workbooks);
                        }
                        catch(Exception ex) {
                            CDtDefines.Logger.LogErrorException(ex);
                        }
                    }
                    finally {
                        m_Workbooks = null;
                    }
                }
                return;
            }
            catch(CDtDocumentNullException ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch(Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                // The original error is only logged; the new exception carries no message or inner
                // exception.
                throw new CDtCloseException();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
            }
        }


        #region "IDisposable関連 *****************************************************************"
        /// <summary>
        /// オブジェクトが保持しているデータを解放します
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            //要注意！！
            //Dispose()が呼び出されたら、Finalize()は呼び出さないようにする
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// オブジェクトが保持しているデータを解放します
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Never throws: any error is logged and swallowed, and the m_disposed guard makes
            // repeated calls do nothing.
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);

            try {
                if(!m_disposed) {
                    if(disposing) {
                        // A workbook still open because CloseFile was not called is closed here
                        // first; a failed close is only logged, so the release below still runs.
                        if(m_Workbook != null) {
                            try {
                                m_Workbooks.Close();
                            }
                            catch(Exception ex) {
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                        }

                        releaseComObjects();
                    }
                    // With disposing false, only this flag is set and no COM object is touched.
                    m_disposed = true;
                }
                return;
            }
            catch(Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Releases COM references from child to parent: Sheets, the workbook, Workbooks, and
        /// finally Excel. Each field is nulled in a finally block even if its release fails, so a
        /// second call finds nothing left to do. The constructor also calls this on failure, when
        /// only m_ExcelApp is set.
        /// </summary>
        private void releaseComObjects()
        {
            if(m_Sheets != null) {
                try {
                    Marshal.ReleaseComObject(m_Sheets);
                }
                catch(Exception ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                finally {
                    m_Sheets = null;
                }
            }
            if(m_Workbook != null) {
                try {
                    Marshal.ReleaseComObject(m_Workbook);
                }
                catch(Exception ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                finally {
                    m_Workbook = null;
                }
            }
            if(m_Workbooks != null) {
                try {
                    Marshal.ReleaseComObject(m_Workbooks);
                }
                catch(Exception ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                finally {
                    m_Workbooks = null;
                }
            }

            // Collecting and waiting for finalizers lets wrappers that were never released
            // explicitly, such as the sheet objects fetched in CanPrintSheet and PrintOut, let go
            // of Excel before it is asked to quit.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            if(m_ExcelApp != null) {
                try {
                    // Quit is called while the reference is still held, before the release below.
                    m_ExcelApp.Quit();
                }
                catch(Exception ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                try {
                    Marshal.ReleaseComObject(m_ExcelApp);
                }
                catch(Exception ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                finally {
                    m_ExcelApp = null;
                }
            }

            // A second collection flushes wrappers freed by the release of the application.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
        #endregion
    }
        

}
