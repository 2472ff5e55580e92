// Stand-in for Excel's primary interop assembly (Microsoft.Office.Interop.Excel): the parts of its object model
// that the core calls (125 CDtPrintManagerExcel, 156 CDtExcelApplicationMonitor), written from those calls only. The core starts Excel with
// "new Application()": Excel is not installed here, so that fails as COM does for a class that no program
// registered. The rest are interfaces: a running Excel is the only thing that implements them. Excel's optional
// arguments are passed as objects; those the core only fills with Missing are named by their position.

using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The Excel program.
    /// </summary>
    public class Application
    {
        /// <summary>COM's "class not registered" (REGDB_E_CLASSNOTREG).</summary>
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        /// <summary>
        /// Starts Excel. Excel is not installed here, so this always fails with COM's "class not registered",
        /// and no instance is ever made: the members below only give the shape that the core calls.
        /// </summary>
        public Application()
        {
            throw new COMException("Excel is not installed: its COM class is not registered.", REGDB_E_CLASSNOTREG);
        }

        /// <summary>The program's version, "major.minor".</summary>
        public string Version { get; }

        /// <summary>Whether the program's window shows.</summary>
        public bool Visible { get; set; }

        /// <summary>The workbooks open in the program.</summary>
        public Workbooks Workbooks { get; }

        /// <summary>The printer the program prints to.</summary>
        public string ActivePrinter { get; set; }

        /// <summary>Ends the program.</summary>
        public void Quit()
        {
            // No instance exists (see the constructor), so there is no program to end.
        }

        /// <summary>Raised when a workbook is about to close; setting Cancel keeps it open.</summary>
        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose
        {
            // No instance exists (see the constructor), so no handler is ever added and nothing raises it.
            add { }
            remove { }
        }
    }

    /// <summary>
    /// Handler of the program's WorkbookBeforeClose event.
    /// </summary>
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);

    /// <summary>
    /// The workbooks open in the program.
    /// </summary>
    public interface Workbooks
    {
        /// <summary>Opens a workbook file.</summary>
        Workbook Open(string Filename, object Option2, object ReadOnly, object Option4, object Option5,
            object Option6, object Option7, object Option8, object Option9, object Option10, object Option11,
            object Option12, object Option13, object Option14, object Option15);

        /// <summary>Closes every open workbook.</summary>
        void Close();
    }

    /// <summary>
    /// An open workbook.
    /// </summary>
    public interface Workbook
    {
        /// <summary>Its sheets: worksheets and chart sheets.</summary>
        Sheets Sheets { get; }

        /// <summary>Whether it has no unsaved changes.</summary>
        bool Saved { get; set; }

        /// <summary>The path and name of its file.</summary>
        string FullName { get; }
    }

    /// <summary>
    /// A workbook's sheets.
    /// </summary>
    public interface Sheets
    {
        /// <summary>How many there are.</summary>
        int Count { get; }

        /// <summary>The sheet at a 1-based position: a _Worksheet or a _Chart.</summary>
        object this[object Index] { get; }
    }

    /// <summary>
    /// A worksheet.
    /// </summary>
    public interface _Worksheet
    {
        /// <summary>Whether it shows.</summary>
        XlSheetVisibility Visible { get; }

        /// <summary>The range from the first to the last cell in use.</summary>
        Range UsedRange { get; }

        /// <summary>The drawing objects on it.</summary>
        Shapes Shapes { get; }

        /// <summary>Prints it.</summary>
        void PrintOut(object From, object To, object Copies, object Preview, object ActivePrinter,
            object PrintToFile, object Option7, object Option8);
    }

    /// <summary>
    /// A chart sheet.
    /// </summary>
    public interface _Chart
    {
        /// <summary>Whether it shows.</summary>
        XlSheetVisibility Visible { get; }

        /// <summary>Prints it.</summary>
        void PrintOut(object From, object To, object Copies, object Preview, object ActivePrinter,
            object PrintToFile, object Option7, object Option8);
    }

    /// <summary>
    /// A range of cells.
    /// </summary>
    public interface Range
    {
        /// <summary>How many cells it holds.</summary>
        int Count { get; }

        /// <summary>Its value: one cell's value, null for an empty cell.</summary>
        object Value2 { get; }
    }

    /// <summary>
    /// The drawing objects on a sheet.
    /// </summary>
    public interface Shapes
    {
        /// <summary>How many there are.</summary>
        int Count { get; }
    }

    /// <summary>
    /// Whether a sheet shows.
    /// </summary>
    public enum XlSheetVisibility
    {
        /// <summary>It shows.</summary>
        xlSheetVisible,
    }
}
