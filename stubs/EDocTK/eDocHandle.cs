// Stand-in for the native EDoc toolkit (EDocTK.dll): the handle of an opened EDoc and the calls CDtEDocFile
// makes on it (open, close, take out one part, take out the variable data files). The real .iwd format is the
// toolkit's own and cannot be read here. This stand-in reads a ZIP container whose entries are the parts:
// "document.pdf", "editinfo", "annotation.idx", "annotation.dat" and the files under "variable/control/",
// "variable/database/" and "variable/image/". Any other file is refused as unsupported.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;

/// <summary>
/// Handle of the toolkit: one EDoc file, opened or not. Calls return 0 on success, 1 when the EDoc has no
/// such part, and a negative toolkit error code otherwise.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct eDocHandle
{
    #region codes

    /// <summary>Success.</summary>
    public const int EDOC_SUCCESS = 0;
    /// <summary>The EDoc has no such part.</summary>
    public const int EDOC_NO_DATA = 1;
    /// <summary>Failure with no more precise code (an argument, state or I/O failure).</summary>
    public const int EDOC_ERROR_FAILURE = -1;
    /// <summary>The file is not an EDoc the toolkit can read.</summary>
    public const int EDOC_ERROR_UNSUPPORTED = -3;
    /// <summary>The EDoc file does not exist.</summary>
    public const int EDOC_ERROR_FILE_NOT_FOUND = -10;
    /// <summary>The disk is full.</summary>
    public const int EDOC_ERROR_DISK_FULL = -38;

    /// <summary>Part: the document PDF.</summary>
    public const int EDOC_PART_DOCUMENT = 0;
    /// <summary>Part: the edit information file.</summary>
    public const int EDOC_PART_EDIT_INFORMATION = 1;
    /// <summary>Part: the annotation index file.</summary>
    public const int EDOC_PART_ANNOTATION_INDEX = 2;
    /// <summary>Part: the annotation data file.</summary>
    public const int EDOC_PART_ANNOTATION_DATA = 3;

    /// <summary>Variable data files: control files.</summary>
    public const int EDOC_VARIABLE_CONTROL = 0;
    /// <summary>Variable data files: database files.</summary>
    public const int EDOC_VARIABLE_DATABASE = 1;
    /// <summary>Variable data files: image files.</summary>
    public const int EDOC_VARIABLE_IMAGE = 2;

    private static readonly string[] PART_ENTRIES = { "document.pdf", "editinfo", "annotation.idx", "annotation.dat" };
    private static readonly string[] VARIABLE_FOLDERS = { "variable/control/", "variable/database/", "variable/image/" };

    private const int ERROR_HANDLE_DISK_FULL = unchecked((int)0x80070027);
    private const int ERROR_DISK_FULL = unchecked((int)0x80070070);

    #endregion

    /// <summary>GCHandle of the opened container; zero while no EDoc is open.</summary>
    private IntPtr m_archive;

    #region exports

    /// <summary>Makes a handle with no EDoc open.</summary>
    internal static IntPtr CreateEDocHandle()
    {
        IntPtr handle = Marshal.AllocHGlobal(sizeof(eDocHandle));
        ((eDocHandle*)handle)->m_archive = IntPtr.Zero;
        return handle;
    }

    /// <summary>Closes the open EDoc, if any, and frees the handle.</summary>
    internal static int DeleteEDocHandle(IntPtr i_handle)
    {
        if (i_handle == IntPtr.Zero)
        {
            return EDOC_ERROR_FAILURE;
        }
        Close((eDocHandle*)i_handle);
        Marshal.FreeHGlobal(i_handle);
        return EDOC_SUCCESS;
    }

    #endregion

    #region calls

    /// <summary>Opens an EDoc file; an EDoc already open is closed first.</summary>
    public static int Open(eDocHandle* i_this, char* i_filePath)
    {
        if (i_this == null || i_filePath == null)
        {
            return EDOC_ERROR_FAILURE;
        }
        Close(i_this);
        string filePath = new string(i_filePath);
        if (!File.Exists(filePath))
        {
            return EDOC_ERROR_FILE_NOT_FOUND;
        }
        ZipArchive archive = null;
        try
        {
            archive = ZipFile.OpenRead(filePath);
            if (archive.GetEntry(PART_ENTRIES[EDOC_PART_EDIT_INFORMATION]) == null ||
                archive.GetEntry(PART_ENTRIES[EDOC_PART_DOCUMENT]) == null)
            {
                archive.Dispose();
                return EDOC_ERROR_UNSUPPORTED;
            }
        }
        catch (InvalidDataException)
        {
            return EDOC_ERROR_UNSUPPORTED;
        }
        catch (IOException)
        {
            return EDOC_ERROR_FAILURE;
        }
        catch (UnauthorizedAccessException)
        {
            return EDOC_ERROR_FAILURE;
        }
        i_this->m_archive = GCHandle.ToIntPtr(GCHandle.Alloc(archive));
        return EDOC_SUCCESS;
    }

    /// <summary>Closes the open EDoc; nothing happens when none is open.</summary>
    public static int Close(eDocHandle* i_this)
    {
        if (i_this == null)
        {
            return EDOC_ERROR_FAILURE;
        }
        if (i_this->m_archive != IntPtr.Zero)
        {
            GCHandle handle = GCHandle.FromIntPtr(i_this->m_archive);
            ((ZipArchive)handle.Target).Dispose();
            handle.Free();
            i_this->m_archive = IntPtr.Zero;
        }
        return EDOC_SUCCESS;
    }

    /// <summary>Writes one part of the open EDoc to a file (replacing it); EDOC_NO_DATA when the EDoc has none.</summary>
    public static int ExtractPart(eDocHandle* i_this, int i_part, char* i_outputPath)
    {
        ZipArchive archive = archiveOf(i_this);
        if (archive == null || i_outputPath == null || i_part < 0 || PART_ENTRIES.Length <= i_part)
        {
            return EDOC_ERROR_FAILURE;
        }
        ZipArchiveEntry entry = archive.GetEntry(PART_ENTRIES[i_part]);
        if (entry == null)
        {
            return EDOC_NO_DATA;
        }
        return extract(entry, new string(i_outputPath));
    }

    /// <summary>
    /// Writes the variable data files of one kind into a folder and gives their file names (none when the
    /// EDoc has no such files).
    /// </summary>
    public static int ExtractVariableFiles(eDocHandle* i_this, int i_kind, char* i_outputFolder, out string[] o_fileNames)
    {
        o_fileNames = new string[0];
        ZipArchive archive = archiveOf(i_this);
        if (archive == null || i_outputFolder == null || i_kind < 0 || VARIABLE_FOLDERS.Length <= i_kind)
        {
            return EDOC_ERROR_FAILURE;
        }
        string outputFolder = new string(i_outputFolder);
        List<string> fileNames = new List<string>();
        foreach (ZipArchiveEntry entry in archive.Entries)
        {
            if (entry.FullName.StartsWith(VARIABLE_FOLDERS[i_kind], StringComparison.Ordinal) && entry.Name.Length > 0)
            {
                int result = extract(entry, Path.Combine(outputFolder, entry.Name));
                if (result != EDOC_SUCCESS)
                {
                    return result;
                }
                fileNames.Add(entry.Name);
            }
        }
        o_fileNames = fileNames.ToArray();
        return EDOC_SUCCESS;
    }

    #endregion

    #region private

    private static ZipArchive archiveOf(eDocHandle* i_this)
    {
        if (i_this == null || i_this->m_archive == IntPtr.Zero)
        {
            return null;
        }
        return (ZipArchive)GCHandle.FromIntPtr(i_this->m_archive).Target;
    }

    private static int extract(ZipArchiveEntry i_entry, string i_outputPath)
    {
        try
        {
            i_entry.ExtractToFile(i_outputPath, true);
            return EDOC_SUCCESS;
        }
        catch (IOException exception)
        {
            if (exception.HResult == ERROR_DISK_FULL || exception.HResult == ERROR_HANDLE_DISK_FULL)
            {
                return EDOC_ERROR_DISK_FULL;
            }
            return EDOC_ERROR_FAILURE;
        }
        catch (UnauthorizedAccessException)
        {
            return EDOC_ERROR_FAILURE;
        }
        catch (ArgumentException)
        {
            return EDOC_ERROR_FAILURE;
        }
        catch (NotSupportedException)
        {
            return EDOC_ERROR_FAILURE;
        }
    }

    #endregion
}
