// Stand-in for PowerPoint's primary interop assembly (Microsoft.Office.Interop.PowerPoint): the parts of its
// object model that the core calls (125 CDtPrintManagerPPT), written from those calls only. They are
// interfaces: a running PowerPoint is the only thing that implements them. Where PowerPoint is not installed,
// the core's start of it fails before any of them is reached.

using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// The PowerPoint program.
    /// </summary>
    public interface Application
    {
        /// <summary>The program's version, "major.minor".</summary>
        string Version { get; }

        /// <summary>The presentations open in the program.</summary>
        Presentations Presentations { get; }

        /// <summary>Whether the program's window shows.</summary>
        MsoTriState Visible { get; set; }
    }

    /// <summary>
    /// The presentations open in the program.
    /// </summary>
    public interface Presentations
    {
        /// <summary>How many are open.</summary>
        int Count { get; }

        /// <summary>The open presentation at a 1-based position.</summary>
        Presentation this[int Index] { get; }

        /// <summary>Opens a presentation file.</summary>
        Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow);
    }

    /// <summary>
    /// An open presentation.
    /// </summary>
    public interface Presentation
    {
        /// <summary>The file's full path.</summary>
        string FullName { get; }

        /// <summary>Whether it has no unsaved changes.</summary>
        MsoTriState Saved { get; set; }

        /// <summary>Its print settings.</summary>
        PrintOptions PrintOptions { get; }

        /// <summary>Prints the slides From to To (-1: to the end).</summary>
        void PrintOut(int From, int To, string PrintToFile, int Copies, MsoTriState Collate);

        /// <summary>Closes it.</summary>
        void Close();
    }

    /// <summary>
    /// A presentation's print settings.
    /// </summary>
    public interface PrintOptions
    {
        /// <summary>The printer it prints to.</summary>
        string ActivePrinter { get; set; }

        /// <summary>Whether printing goes on in the background.</summary>
        MsoTriState PrintInBackground { get; set; }
    }
}
