/*
 * Data holders for a record preview: a table name, two order key names, and a list of filter
 * entries, each holding field, descriptor, value and separator strings.
 */
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert
{
    internal class CDtRecordPreview
    {
        internal string TableName = "";
        internal CDtOrderKeys OrderKeys;
        internal CDtDBFilter DBFilter;
    }
    internal class CDtOrderKeys
    {
        internal string OrderKey1 = "";
        internal string OrderKey2 = "";
    }
    internal class CDtDBFilter
    {
        /// <summary>
        /// Starts as an empty collection, so entries can be added without a null check.
        /// </summary>
        internal Collection<CDtFilterFunc> FilterFuncs = new Collection<CDtFilterFunc>();
    }
    internal class CDtFilterFunc
    {
        internal string DBField = "";
        internal string Descriptor = "";
        internal string Value = "";
        internal string Separator = "";
    }
}
