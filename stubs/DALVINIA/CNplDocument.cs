// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the engine document, over a PDFsharp document.
using System;

namespace DALVINIA
{
    /// <summary>An engine document.</summary>
    internal sealed class CNplDocument : CNplObject
    {
    }
}
