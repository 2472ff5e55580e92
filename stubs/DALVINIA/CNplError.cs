// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the engine's error codes (the numbers the wrappers
// read as IwErrorCode) and the mapping of a failure inside the stand-in to such a code.
using System;
using System.IO;

namespace DALVINIA
{
    /// <summary>A failure with an engine error code, raised inside the stand-in.</summary>
    internal sealed class CNplException : Exception
    {
        internal CNplException(ushort i_code)
            : this(i_code, 0, null)
        {
        }

        internal CNplException(ushort i_code, uint i_detail, Exception i_inner)
            : base("engine error " + i_code, i_inner)
        {
            Code = i_code;
            Detail = i_detail;
        }

        internal ushort Code { get; private set; }

        internal uint Detail { get; private set; }
    }

    /// <summary>Engine error codes.</summary>
    internal static class CNplError
    {
        internal const ushort SUCCESS = 0;
        internal const ushort MEMORY_ALLOCATION_FAILED = 1;
        internal const ushort NO_ACCESS = 6;
        internal const ushort ENCRYPTED_FILE = 10;
        internal const ushort NO_FILE_OR_DIRECTORY = 11;
        internal const ushort OPENING_FILE = 12;
        internal const ushort NO_PAGE_PDF = 15;
        internal const ushort NO_EXTERNAL_FILE = 16;
        internal const ushort UNSUPPORTED_IMAGE = 17;
        internal const ushort NO_SOURCE_DATA = 18;
        internal const ushort ALREADY_DATA_EXIST = 19;
        internal const ushort PASSWORD_NEEDED = 160;
        internal const ushort PASSWORD_WRONG = 161;
        internal const ushort PDF_ENCRYPTION_FAILED = 163;
        internal const ushort ENCRYPTION_EXIST = 164;
        internal const ushort INVALID_ENCRYPTION_LEVEL = 166;
        internal const ushort INVALID_PERMISSION_FLAG = 167;
        internal const ushort INVALID_ENCRYPTION_CONTENTS_FLAG = 168;
        internal const ushort CANNOT_SET_SAME_PASSWORD = 169;
        internal const ushort NO_AUTHORITY = 170;
        internal const ushort INVALID_OWNER_PASSWORD = 171;
        internal const ushort BLANK_SIGNATURE = 180;
        internal const ushort CERTCONTEXT_CREATION_FAILED = 181;
        internal const ushort NO_EDIT_OBJECT_EXIST = 193;
        internal const ushort NO_EDIT_OBJECT_FOR_PASTE = 195;
        internal const ushort EDIT_OBJECT_INVALID_TYPE = 199;
        internal const ushort NO_EDIT_HISTORY = 201;
        internal const ushort UNSUPPORTED_COMMAND = 202;
        internal const ushort NO_COPY_INFO = 203;
        internal const ushort NOT_SUPPORT_UNDO_REDO = 205;
        internal const ushort NO_VALUE = 234;
        internal const ushort UNSUPPORTED_API = 235;
        internal const ushort UNSUPPORTED_OPERATION = 236;
        internal const ushort NO_IMAGE_RESOURCE = 237;
        internal const ushort ILLEGAL_PDF_FILE = 241;
        internal const ushort DOC_ALREADY_OPENED = 242;
        internal const ushort DOCUMENT_NOT_OPENED = 243;
        internal const ushort INVALID_ARGUMENT = 244;
        internal const ushort UNSUPPORTED_FILTER = 246;
        internal const ushort NEED_TO_REACQUIRE = 248;
        internal const ushort ILLEGAL_ACCESS = 249;
        internal const ushort FILE_ACCESS = 251;
        internal const ushort GENERAL = 255;

        /// <summary>Raises an engine error.</summary>
        internal static CNplException Fail(ushort i_code)
        {
            return new CNplException(i_code);
        }

        /// <summary>The error code (and detail) for a failure caught at an engine entry point.</summary>
        internal static ushort From(Exception i_exception, out uint o_detail)
        {
            CNplException engineException = i_exception as CNplException;
            if (engineException != null)
            {
                o_detail = engineException.Detail;
                return engineException.Code;
            }
            o_detail = unchecked((uint)i_exception.HResult);
            if (i_exception is OutOfMemoryException)
            {
                return MEMORY_ALLOCATION_FAILED;
            }
            if (i_exception is FileNotFoundException || i_exception is DirectoryNotFoundException)
            {
                return NO_FILE_OR_DIRECTORY;
            }
            if (i_exception is UnauthorizedAccessException)
            {
                return NO_ACCESS;
            }
            if (i_exception is IOException)
            {
                return FILE_ACCESS;
            }
            if (i_exception is ArgumentException)
            {
                return INVALID_ARGUMENT;
            }
            return GENERAL;
        }
    }
}
