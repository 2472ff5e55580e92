// Stand-in for the Therefore client API (Therefore.API): the interop assembly's own types are not embedded copies.
// The interfaces and enums linked in from parts 019 and 059 carry [TypeIdentifier], the mark the compiler puts on a
// type it copies out of an interop assembly into the assembly that uses it; a type so marked in a referenced
// assembly cannot be used by the core (CS1748). Inside namespace Therefore.API this attribute is found before
// System.Runtime.InteropServices.TypeIdentifierAttribute, so the linked files build here unchanged as the interop
// assembly's own types. It carries no meaning.

namespace Therefore.API
{
    /// <summary>
    /// Takes the place of the embedded-type mark on the linked types; it carries nothing.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Interface | System.AttributeTargets.Enum | System.AttributeTargets.Struct | System.AttributeTargets.Delegate)]
    internal sealed class TypeIdentifierAttribute : System.Attribute
    {
        /// <summary>The mark without scope and identifier.</summary>
        public TypeIdentifierAttribute()
        {
        }

        /// <summary>The mark with the type library's scope and the type's identifier.</summary>
        public TypeIdentifierAttribute(string scope, string identifier)
        {
        }
    }
}
