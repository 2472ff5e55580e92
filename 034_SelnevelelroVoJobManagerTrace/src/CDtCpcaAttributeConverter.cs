using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Attribute;

namespace Selnevel.elroVo.JobManager.Trace
{
    internal class CDtCpcaAttributeConverter
    {
        public IDictionary<ushort, CpcaAttribute> Attrs { get; private set; }

        public void SetAttribute(CpcaAttribute in_attribute)
        {
            // Replaces earlier attributes; only this one remains.
            Attrs = new Dictionary<ushort, CpcaAttribute>();
            Attrs.Add(in_attribute.AttributeId, in_attribute);
        }

        public void SetAttributes(IDictionary<ushort, CpcaAttribute> in_dictionary)
        {
            // Stores the caller's dictionary itself, so caller changes show here.
            Attrs = in_dictionary;
        }

    }
}
