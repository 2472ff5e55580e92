/*
 * Copies print job settings between the managed CIwPrintingInfo and a 160-byte unmanaged
 * IW_PRINTING_INFO laid out at fixed byte offsets. FromUnmanaged reads strings, handles, counted
 * arrays and optional nested blocks into managed fields. ToUnmanaged zeroes the block and
 * allocates HGlobal memory for every string, array and nested structure it writes.
 * ReleaseUnmanaged must be called on each structure ToUnmanaged filled, once the structure is no
 * longer used, to free those allocations and reset the pointers to zero. Each failure in the three
 * methods surfaces as a CIwMarshalException wrapping the original exception.
 */
namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwPrintingInfo and the unmanaged IW_PRINTING_INFO (160 bytes: printDocumentName at 0, deviceName at 8, driverName at 16, portName at 24, targetDC at 32, devMode at 40, pageRange at 0, controlFlags at 52, colorSettings at 64, cancelEvent at 72, printAreaDefault at 96, printAreaPage at 0, ImageResolution at 108, beginPageClientData at 120, endPageClientData at 128, CommonOption at 136, PSOption at 144).
    /// </summary>
    public partial class CIwPrintingInfo
    {
        /// <summary>
        /// Copies the unmanaged IW_PRINTING_INFO into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_PRINTING_INFO* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                // The four name pointers at offsets 0 to 24 are read as null-terminated UTF-16
                // text; a zero pointer gives a null string.
                this._printDocumentName = Marshal.PtrToStringUni(*(IntPtr*)(p + 0));
                this._deviceName = Marshal.PtrToStringUni(*(IntPtr*)(p + 8));
                this._driverName = Marshal.PtrToStringUni(*(IntPtr*)(p + 16));
                this._portName = Marshal.PtrToStringUni(*(IntPtr*)(p + 24));
                // The device context and device mode handles are copied as raw pointers; no memory
                // behind them is read or owned here.
                this._targetDC = *(IntPtr*)(p + 32);
                this._devMode = *(IntPtr*)(p + 40);
                // A fresh collection is built on each call, so an earlier list is replaced rather
                // than appended to; with a count of zero it stays empty and the array pointer at
                // 56 is never read.
                this._pageRange = new Collection<CIwPageRange>();
                for (int index = 0; index < *(int*)(p + 48); index++)
                {
                    // Element i lies at the array base plus i times 12, the IW_PAGE_RANGE size;
                    // for a count of 3 the entries start at bytes 0, 12 and 24.
                    this._pageRange.Add(new CIwPageRange((IW_PAGE_RANGE*)((byte*)(*(IntPtr*)(p + 56)) + index * 12)));
                }
                // The page range count fills offset 48 and the flags take the next four bytes at
                // 52, ahead of the array pointer at 56.
                this._controlFlags = (IwControlFlags)(*(uint*)(p + 52));
                // Optional nested structures are held by pointer; a zero pointer maps to a null
                // property instead of an object.
                this._colorSettings = (*(IntPtr*)(p + 64) == IntPtr.Zero) ? null : new CIwColorConversionSettings((IW_COLOR_CONVERSION_SETTINGS*)(*(IntPtr*)(p + 64)));
                this._cancelEvent = Marshal.PtrToStringUni(*(IntPtr*)(p + 72));
                this._printAreaDefault = (*(IntPtr*)(p + 96) == IntPtr.Zero) ? null : new CIwPrintAreaInfo((IW_PRINT_AREA_INFO*)(*(IntPtr*)(p + 96)));
                this._printAreaPage = new Collection<CIwPrintAreaInfo>();
                for (int index = 0; index < *(int*)(p + 104); index++)
                {
                    // Per-page print areas are read the same way, with the count at 104, the array
                    // pointer at 112 and a 52-byte stride matching IW_PRINT_AREA_INFO.
                    this._printAreaPage.Add(new CIwPrintAreaInfo((IW_PRINT_AREA_INFO*)((byte*)(*(IntPtr*)(p + 112)) + index * 52)));
                }
                // The image resolution sits at 108, between the per-page count at 104 and the
                // array pointer at 112.
                this._ImageResolution = (int)(*(int*)(p + 108));
                this._beginPageClientData = *(IntPtr*)(p + 120);
                this._endPageClientData = *(IntPtr*)(p + 128);
                // The common and PostScript options are likewise optional and are rebuilt through
                // their constructors that take the unmanaged pointer.
                this._CommonOption = (*(IntPtr*)(p + 136) == IntPtr.Zero) ? null : new CIwCommonPrintOption((IW_COMMON_PRINT_OPTION*)(*(IntPtr*)(p + 136)));
                this._PSOption = (*(IntPtr*)(p + 144) == IntPtr.Zero) ? null : new CIwPostScriptOption((IW_POST_SCRIPT_OPTION*)(*(IntPtr*)(p + 144)));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_PRINTING_INFO. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_PRINTING_INFO* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                // Zeroing all 160 bytes first leaves every pointer that is not set at IntPtr.Zero
                // and every count at 0, which ReleaseUnmanaged relies on to skip absent parts.
                for (int index = 0; index < 160; index++)
                {
                    p[index] = 0;
                }
                *(IntPtr*)(p + 0) = (this._printDocumentName == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._printDocumentName);
                *(IntPtr*)(p + 8) = (this._deviceName == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._deviceName);
                *(IntPtr*)(p + 16) = (this._driverName == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._driverName);
                *(IntPtr*)(p + 24) = (this._portName == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._portName);
                *(IntPtr*)(p + 32) = this._targetDC;
                *(IntPtr*)(p + 40) = this._devMode;
                // A null or empty list leaves the count at 0 and the pointer zero instead of
                // allocating a zero-length block.
                if (this._pageRange != null && this._pageRange.Count > 0)
                {
                    // One contiguous block holds all ranges; two ranges take 24 bytes, written at
                    // offsets 0 and 12.
                    IntPtr pageRangeBlock = Marshal.AllocHGlobal(this._pageRange.Count * 12);
                    for (int index = 0; index < this._pageRange.Count; index++)
                    {
                        this._pageRange[index].ToUnmanaged((IW_PAGE_RANGE*)((byte*)pageRangeBlock + index * 12));
                    }
                    *(int*)(p + 48) = this._pageRange.Count;
                    *(IntPtr*)(p + 56) = pageRangeBlock;
                }
                *(uint*)(p + 52) = (uint)this._controlFlags;
                if (this._colorSettings != null)
                {
                    // A 32-byte block is allocated for the nested color settings, which write
                    // themselves into it before its pointer is stored.
                    IntPtr colorSettingsBlock = Marshal.AllocHGlobal(32);
                    this._colorSettings.ToUnmanaged((IW_COLOR_CONVERSION_SETTINGS*)colorSettingsBlock);
                    *(IntPtr*)(p + 64) = colorSettingsBlock;
                }
                *(IntPtr*)(p + 72) = (this._cancelEvent == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._cancelEvent);
                if (this._printAreaDefault != null)
                {
                    // The default print area gets its own 52-byte block, the size
                    // CIwPrintAreaInfo.ToUnmanaged zeroes and fills.
                    IntPtr printAreaDefaultBlock = Marshal.AllocHGlobal(52);
                    this._printAreaDefault.ToUnmanaged((IW_PRINT_AREA_INFO*)printAreaDefaultBlock);
                    *(IntPtr*)(p + 96) = printAreaDefaultBlock;
                }
                if (this._printAreaPage != null && this._printAreaPage.Count > 0)
                {
                    // Three per-page areas take 156 bytes, with element i written at i times 52.
                    IntPtr printAreaPageBlock = Marshal.AllocHGlobal(this._printAreaPage.Count * 52);
                    for (int index = 0; index < this._printAreaPage.Count; index++)
                    {
                        this._printAreaPage[index].ToUnmanaged((IW_PRINT_AREA_INFO*)((byte*)printAreaPageBlock + index * 52));
                    }
                    *(int*)(p + 104) = this._printAreaPage.Count;
                    *(IntPtr*)(p + 112) = printAreaPageBlock;
                }
                *(int*)(p + 108) = (int)this._ImageResolution;
                *(IntPtr*)(p + 120) = this._beginPageClientData;
                *(IntPtr*)(p + 128) = this._endPageClientData;
                // The common print option gets a 32-byte block, filled by its own ToUnmanaged
                // before the pointer is stored.
                if (this._CommonOption != null)
                {
                    IntPtr CommonOptionBlock = Marshal.AllocHGlobal(32);
                    this._CommonOption.ToUnmanaged((IW_COMMON_PRINT_OPTION*)CommonOptionBlock);
                    *(IntPtr*)(p + 136) = CommonOptionBlock;
                }
                if (this._PSOption != null)
                {
                    // The PostScript block is 56 bytes; its own ToUnmanaged allocates the output
                    // path and proof profile strings inside it, which is why ReleaseUnmanaged
                    // calls the nested release before freeing the block.
                    IntPtr PSOptionBlock = Marshal.AllocHGlobal(56);
                    this._PSOption.ToUnmanaged((IW_POST_SCRIPT_OPTION*)PSOptionBlock);
                    *(IntPtr*)(p + 144) = PSOptionBlock;
                }
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_PRINTING_INFO.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_PRINTING_INFO* io_unmanaged)
        {
            try
            {
                // Only memory ToUnmanaged allocated is freed; the handles at 32 and 40 and the
                // client data at 120 and 128 were copied from the caller and are left as they are.
                byte* p = (byte*)io_unmanaged;
                // FreeHGlobal does nothing for IntPtr.Zero, so string slots left empty by a null
                // value are freed without a check; each pointer is zeroed afterwards so a second
                // call frees nothing twice.
                Marshal.FreeHGlobal(*(IntPtr*)(p + 0));
                *(IntPtr*)(p + 0) = IntPtr.Zero;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 8));
                *(IntPtr*)(p + 8) = IntPtr.Zero;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 16));
                *(IntPtr*)(p + 16) = IntPtr.Zero;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 24));
                *(IntPtr*)(p + 24) = IntPtr.Zero;
                // The count is reset together with its array pointer so the structure never
                // describes entries in freed memory.
                if (*(IntPtr*)(p + 56) != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 56));
                    *(IntPtr*)(p + 56) = IntPtr.Zero;
                    *(int*)(p + 48) = 0;
                }
                if (*(IntPtr*)(p + 64) != IntPtr.Zero)
                {
                    // The nested release runs before the block is freed because it reads the inner
                    // pointers from that block.
                    CIwColorConversionSettings.ReleaseUnmanaged((IW_COLOR_CONVERSION_SETTINGS*)(*(IntPtr*)(p + 64)));
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 64));
                    *(IntPtr*)(p + 64) = IntPtr.Zero;
                }
                Marshal.FreeHGlobal(*(IntPtr*)(p + 72));
                *(IntPtr*)(p + 72) = IntPtr.Zero;
                // Print area blocks need no nested release: CIwPrintAreaInfo.ToUnmanaged writes
                // only integers and an inline page range, allocating nothing.
                if (*(IntPtr*)(p + 96) != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 96));
                    *(IntPtr*)(p + 96) = IntPtr.Zero;
                }
                if (*(IntPtr*)(p + 112) != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 112));
                    *(IntPtr*)(p + 112) = IntPtr.Zero;
                    *(int*)(p + 104) = 0;
                }
                if (*(IntPtr*)(p + 136) != IntPtr.Zero)
                {
                    CIwCommonPrintOption.ReleaseUnmanaged((IW_COMMON_PRINT_OPTION*)(*(IntPtr*)(p + 136)));
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 136));
                    *(IntPtr*)(p + 136) = IntPtr.Zero;
                }
                if (*(IntPtr*)(p + 144) != IntPtr.Zero)
                {
                    CIwPostScriptOption.ReleaseUnmanaged((IW_POST_SCRIPT_OPTION*)(*(IntPtr*)(p + 144)));
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 144));
                    *(IntPtr*)(p + 144) = IntPtr.Zero;
                }
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
