/*
 * Top-level data holder for one VFDF set: query, file name or DSN, two version numbers, default
 * format, record preview and a list of per-field properties.
 */
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert
{
    internal class CDtVFDFData
    {
        internal string Query = "";
        internal string FileNameOrDSN = "";

        internal int IsDataEmbeded = 0;

        internal double CurrentVersion;
        internal double SupportedVersion;
        internal CDtFormat DefaultFormat;
        internal CDtRecordPreview RecordPreview;
        internal Collection<CDtVFDFFieldProperty> FieldProperties = new Collection<CDtVFDFFieldProperty>();
    }
}
