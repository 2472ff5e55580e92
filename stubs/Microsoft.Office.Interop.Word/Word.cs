// Stand-in for Word's primary interop assembly (Microsoft.Office.Interop.Word): the parts of its object model
// that the core calls (125 CDtPrintManagerWord; 156's own _Application names Documents; 156 CDtWordApplicationMonitor), written from those
// calls only. They are interfaces: a running Word is the only thing that implements them. Where Word is not
// installed, the core's start of it fails before any of them is reached. Word's optional arguments are passed
// by reference as objects; those the core only fills with Missing are named by their position.

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// The Word program.
    /// </summary>
    public interface Application
    {
        /// <summary>The program's version, "major.minor".</summary>
        string Version { get; }

        /// <summary>The documents open in the program.</summary>
        Documents Documents { get; }

        /// <summary>Whether the program's window shows.</summary>
        bool Visible { get; set; }

        /// <summary>The program's options.</summary>
        Options Options { get; }

        /// <summary>The name of the printer that the program prints on.</summary>
        string ActivePrinter { get; set; }

        /// <summary>Ends the program; SaveChanges false saves nothing.</summary>
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);

        /// <summary>Raised when a document is about to close; setting Cancel keeps it open.</summary>
        event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
    }

    /// <summary>
    /// Handler of the program's DocumentBeforeClose event.
    /// </summary>
    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);

    /// <summary>
    /// The documents open in the program.
    /// </summary>
    public interface Documents
    {
        /// <summary>Opens a document file.</summary>
        Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object Option4,
            ref object Option5, ref object Option6, ref object Option7, ref object Option8, ref object Option9,
            ref object Option10, ref object Option11, ref object Option12, ref object Option13, ref object Option14,
            ref object Option15, ref object Option16);

        /// <summary>Closes every open document; SaveChanges false saves nothing.</summary>
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    /// <summary>
    /// An open document.
    /// </summary>
    public interface Document
    {
        /// <summary>The window that shows it.</summary>
        Window ActiveWindow { get; }

        /// <summary>The path and name of its file.</summary>
        string FullName { get; }

        /// <summary>Whether it has no unsaved changes.</summary>
        bool Saved { get; set; }

        /// <summary>Prints it; Background false returns once printing is done.</summary>
        void PrintOut(ref object Background, ref object Append, ref object Option3, ref object Option4,
            ref object Option5, ref object Option6, ref object Option7, ref object Option8, ref object Option9,
            ref object Option10, ref object PrintToFile, ref object Option12, ref object Option13,
            ref object Option14, ref object Option15, ref object Option16, ref object Option17,
            ref object Option18);
    }

    /// <summary>
    /// A document's window.
    /// </summary>
    public interface Window
    {
        /// <summary>How the window shows the document.</summary>
        View View { get; }
    }

    /// <summary>
    /// How a window shows its document.
    /// </summary>
    public interface View
    {
        /// <summary>Whether the full-screen reading layout is on.</summary>
        bool ReadingLayout { get; set; }
    }

    /// <summary>
    /// The program's options.
    /// </summary>
    public interface Options
    {
        /// <summary>Whether printing goes on in the background.</summary>
        bool PrintBackground { get; set; }
    }
}
