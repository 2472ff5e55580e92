/*
 * Holds one extension property value together with its .NET type and its property-type category;
 * the value can be replaced after creation, but the type and category stay fixed.
 */
using System;

namespace Selnevel.elroVo.Common.Data {
    public class CDtItemExtensionProperty {

        public Type Format { get; private set; }

        public DtExtensionPropertyType PropertyType { get; private set; }

        public object Value { get; set; }

        public CDtItemExtensionProperty(Type i_format, DtExtensionPropertyType i_propertyType, object i_value) {
            Format = i_format;
            PropertyType = i_propertyType;
            Value = i_value;
        }

        public override string ToString() {
            // Returns null, not an empty string, when no value is set.
            if (Value != null) {
                return Value.ToString();
            }
            return null;
        }

    }
}
