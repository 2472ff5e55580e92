/*
 * Selects how CDtAbstractIwz opens an iwz file: read, delete-then-create, or create.
 */
namespace Selnevel.elroVo.DMS.SMB.IwzToolkit
{
    public enum DtIwzFileOpenMode
    {
        Read,
        Write,
        Create,
    }
}
