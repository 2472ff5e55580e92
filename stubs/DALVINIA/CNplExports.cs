// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the functions of the export table (see Module1).
using System;
using System.IO;

namespace DALVINIA
{
    /// <summary>The engine's exported functions.</summary>
    internal static class CNplExports
    {
        private static readonly object s_lock = new object();
        private static int s_initCount;

        /// <summary>True between DalviniaPDFLInit and the matching DalviniaPDFLTerm.</summary>
        internal static bool IsInitialized
        {
            get { lock (s_lock) { return s_initCount > 0; } }
        }

        internal static ushort DalviniaPDFLInit(out uint o_detailedErrorCode)
        {
            lock (s_lock)
            {
                s_initCount++;
            }
            o_detailedErrorCode = 0;
            return CNplError.SUCCESS;
        }

        internal static ushort DalviniaPDFLTerm(out uint o_detailedErrorCode)
        {
            o_detailedErrorCode = 0;
            lock (s_lock)
            {
                if (s_initCount == 0)
                {
                    return CNplError.ILLEGAL_ACCESS;
                }
                s_initCount--;
            }
            return CNplError.SUCCESS;
        }

        internal static ushort CreateDocument(out IntPtr o_document, out uint o_detailedErrorCode)
        {
            o_document = IntPtr.Zero;
            o_detailedErrorCode = 0;
            try
            {
                CNplDocument document = new CNplDocument();
                o_document = document.Pointer;
                return CNplError.SUCCESS;
            }
            catch (Exception e)
            {
                return CNplError.From(e, out o_detailedErrorCode);
            }
        }

        internal static ushort DeleteDocument(IntPtr i_document, out uint o_detailedErrorCode)
        {
            o_detailedErrorCode = 0;
            try
            {
                CNplDocument document = CNplObject.FromPointer<CNplDocument>(i_document);
                if (document == null)
                {
                    return CNplError.INVALID_ARGUMENT;
                }
                document.Release();
                return CNplError.SUCCESS;
            }
            catch (Exception e)
            {
                return CNplError.From(e, out o_detailedErrorCode);
            }
        }

        internal static ushort CheckSupportImage(string i_filePath, out int o_supported, out uint o_detailedErrorCode)
        {
            o_supported = 0;
            o_detailedErrorCode = 0;
            try
            {
                if (string.IsNullOrEmpty(i_filePath))
                {
                    return CNplError.INVALID_ARGUMENT;
                }
                if (!File.Exists(i_filePath))
                {
                    return CNplError.NO_FILE_OR_DIRECTORY;
                }
                o_supported = CNplImage.IsSupported(i_filePath) ? 1 : 0;
                return CNplError.SUCCESS;
            }
            catch (Exception e)
            {
                return CNplError.From(e, out o_detailedErrorCode);
            }
        }
    }
}
