using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.CPCA.Common.Attribute;

namespace Selnevel.elroVo.JobManager.Trace
{
    internal abstract class CDtCpcaAttributeConverter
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

        /// <summary>
        /// The log property value read from Attrs.
        /// </summary>
        public abstract object Value();

        /// <summary>
        /// The attribute of the given id in Attrs. A missing attribute throws
        /// ArgumentNullException, which the log builder takes as "no value for this property".
        /// </summary>
        protected T Attr<T>(ushort i_attributeId) where T : CpcaAttribute
        {
            CpcaAttribute attribute = null;
            if (null == Attrs || !Attrs.TryGetValue(i_attributeId, out attribute) || null == attribute)
            {
                throw new ArgumentNullException("i_attributeId", i_attributeId.ToString(CultureInfo.InvariantCulture));
            }
            return (T)attribute;
        }

    }
}
