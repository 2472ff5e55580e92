namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Called by a structure right after its member i_name has been decoded. i_object is the
    /// structure itself, so a handler can read the member just decoded and replace the members
    /// that follow (for example, pick the attribute type from an attribute id).
    /// </summary>
    public delegate void MemberDecodedHandler(CpcaObject i_object, string i_name);
}
