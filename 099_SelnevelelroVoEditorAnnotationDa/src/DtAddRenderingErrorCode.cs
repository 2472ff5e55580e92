/*
 * Two rendering error codes that separate out-of-memory from other failures.
 */
namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    public enum DtAddRenderingErrorCode
    {
        GeneralError,
        OutOfMemoryError,
    }
}
