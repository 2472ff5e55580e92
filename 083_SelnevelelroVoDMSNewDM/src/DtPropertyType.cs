namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// How a NewDM property is referred to in a query and read from a list item.
    /// </summary>
    public enum DtPropertyType
    {
        /// <summary>
        /// A list field referred to by a CAML FieldRef element (its value is read with the "ows_" prefix).
        /// </summary>
        FieldRef,

        /// <summary>
        /// A property referred to by a CAML PropertyRef element.
        /// </summary>
        PropertyRef,
    }
}
