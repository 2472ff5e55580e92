/*
 * Delegate taking a page index and a collection of field ID strings, returning nothing.
 */
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Editor.Variable
{
    public delegate void UpdateFIDListMethodDelegate(int pageIndex, Collection<string> fieldIDs);
}
