// Stand-in for Microsoft Office's shared interop assembly (office, namespace Microsoft.Office.Core): the
// three-state flag that PowerPoint's properties take. Written from the core's calls only.

namespace Microsoft.Office.Core
{
    /// <summary>
    /// A flag as Office's object model passes it: COM's true (-1), false (0), or C's true (1).
    /// </summary>
    public enum MsoTriState
    {
        /// <summary>True as COM gives it (VARIANT_TRUE).</summary>
        msoTrue = -1,
        /// <summary>False.</summary>
        msoFalse = 0,
        /// <summary>True as C gives it.</summary>
        msoCTrue = 1,
    }
}
