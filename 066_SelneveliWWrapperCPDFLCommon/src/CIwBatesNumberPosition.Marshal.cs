/*
 * Copies Bates number position data between the managed CIwBatesNumberPosition and a 48-byte
 * unmanaged block holding three count-and-pointer pairs, one each for the left, center and right
 * option arrays. Each pair is an int count with a pointer 8 bytes later, at offsets 0/8, 16/24 and
 * 32/40; each pointer leads to a packed array of 24-byte IW_BATES_NUMBER_OPTION entries.
 * ToUnmanaged allocates those arrays and lets each CIwBatesNumberOption fill its own entry.
 * ReleaseUnmanaged must later be called on the same block to free them, while FromUnmanaged only
 * reads the block and builds new managed collections.
 */
namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwBatesNumberPosition and the unmanaged IW_BATES_NUMBER_POSITION (48 bytes: leftOptions at 0, centerOptions at 0, rightOptions at 0).
    /// </summary>
    public partial class CIwBatesNumberPosition
    {
        /// <summary>
        /// Copies the unmanaged IW_BATES_NUMBER_POSITION into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_BATES_NUMBER_POSITION* i_unmanaged)
        {
            try
            {
                // Entry index of an array lies at the array start plus index * 24. For example,
                // entry 2 of the left array is 48 bytes past the pointer stored at offset 8.
                byte* p = (byte*)i_unmanaged;
                // Each collection is replaced rather than appended to, so earlier contents are
                // dropped. A count of zero or less leaves the collection empty and the pointer is
                // never read.
                this._leftOptions = new Collection<CIwBatesNumberOption>();
                for (int index = 0; index < *(int*)(p + 0); index++)
                {
                    this._leftOptions.Add(new CIwBatesNumberOption((IW_BATES_NUMBER_OPTION*)((byte*)(*(IntPtr*)(p + 8)) + index * 24)));
                }
                this._centerOptions = new Collection<CIwBatesNumberOption>();
                for (int index = 0; index < *(int*)(p + 16); index++)
                {
                    this._centerOptions.Add(new CIwBatesNumberOption((IW_BATES_NUMBER_OPTION*)((byte*)(*(IntPtr*)(p + 24)) + index * 24)));
                }
                this._rightOptions = new Collection<CIwBatesNumberOption>();
                for (int index = 0; index < *(int*)(p + 32); index++)
                {
                    this._rightOptions.Add(new CIwBatesNumberOption((IW_BATES_NUMBER_OPTION*)((byte*)(*(IntPtr*)(p + 40)) + index * 24)));
                }
            }
            catch (Exception e)
            {
                // Any exception from the reads or from an option's constructor is wrapped in
                // CIwMarshalException.
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_BATES_NUMBER_POSITION. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_BATES_NUMBER_POSITION* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                // The block is zeroed first. A side with a null or empty collection then ends up
                // with count 0 and a null pointer, which ReleaseUnmanaged skips.
                for (int index = 0; index < 48; index++)
                {
                    p[index] = 0;
                }
                if (this._leftOptions != null && this._leftOptions.Count > 0)
                {
                    // The array block is sized at 24 bytes per option; for example, 3 left options
                    // take a 72-byte block. Each option writes its own entry at index * 24.
                    IntPtr leftOptionsBlock = Marshal.AllocHGlobal(this._leftOptions.Count * 24);
                    for (int index = 0; index < this._leftOptions.Count; index++)
                    {
                        this._leftOptions[index].ToUnmanaged((IW_BATES_NUMBER_OPTION*)((byte*)leftOptionsBlock + index * 24));
                    }
                    *(int*)(p + 0) = this._leftOptions.Count;
                    *(IntPtr*)(p + 8) = leftOptionsBlock;
                }
                if (this._centerOptions != null && this._centerOptions.Count > 0)
                {
                    IntPtr centerOptionsBlock = Marshal.AllocHGlobal(this._centerOptions.Count * 24);
                    for (int index = 0; index < this._centerOptions.Count; index++)
                    {
                        this._centerOptions[index].ToUnmanaged((IW_BATES_NUMBER_OPTION*)((byte*)centerOptionsBlock + index * 24));
                    }
                    *(int*)(p + 16) = this._centerOptions.Count;
                    *(IntPtr*)(p + 24) = centerOptionsBlock;
                }
                if (this._rightOptions != null && this._rightOptions.Count > 0)
                {
                    IntPtr rightOptionsBlock = Marshal.AllocHGlobal(this._rightOptions.Count * 24);
                    for (int index = 0; index < this._rightOptions.Count; index++)
                    {
                        this._rightOptions[index].ToUnmanaged((IW_BATES_NUMBER_OPTION*)((byte*)rightOptionsBlock + index * 24));
                    }
                    *(int*)(p + 32) = this._rightOptions.Count;
                    *(IntPtr*)(p + 40) = rightOptionsBlock;
                }
            }
            catch (Exception e)
            {
                // Failures from allocation or from an option's own conversion are wrapped in
                // CIwMarshalException.
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_BATES_NUMBER_POSITION.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_BATES_NUMBER_POSITION* io_unmanaged)
        {
            try
            {
                byte* p = (byte*)io_unmanaged;
                // A side is freed only when its pointer is non-null. Each entry's own allocations
                // are released first through CIwBatesNumberOption.ReleaseUnmanaged, and then the
                // array block itself.
                if (*(IntPtr*)(p + 8) != IntPtr.Zero)
                {
                    for (int index = 0; index < *(int*)(p + 0); index++)
                    {
                        CIwBatesNumberOption.ReleaseUnmanaged((IW_BATES_NUMBER_OPTION*)((byte*)(*(IntPtr*)(p + 8)) + index * 24));
                    }
                    // Frees the array block, then clears its pointer and count, so a second
                    // ReleaseUnmanaged on the same block finds nothing left to free.
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 8));
                    *(IntPtr*)(p + 8) = IntPtr.Zero;
                    *(int*)(p + 0) = 0;
                }
                // The center side follows the same steps at offsets 16 and 24.
                if (*(IntPtr*)(p + 24) != IntPtr.Zero)
                {
                    for (int index = 0; index < *(int*)(p + 16); index++)
                    {
                        CIwBatesNumberOption.ReleaseUnmanaged((IW_BATES_NUMBER_OPTION*)((byte*)(*(IntPtr*)(p + 24)) + index * 24));
                    }
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 24));
                    *(IntPtr*)(p + 24) = IntPtr.Zero;
                    *(int*)(p + 16) = 0;
                }
                // The right side follows the same steps at offsets 32 and 40.
                if (*(IntPtr*)(p + 40) != IntPtr.Zero)
                {
                    for (int index = 0; index < *(int*)(p + 32); index++)
                    {
                        CIwBatesNumberOption.ReleaseUnmanaged((IW_BATES_NUMBER_OPTION*)((byte*)(*(IntPtr*)(p + 40)) + index * 24));
                    }
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 40));
                    *(IntPtr*)(p + 40) = IntPtr.Zero;
                    *(int*)(p + 32) = 0;
                }
            }
            catch (Exception e)
            {
                // Any exception raised while releasing is wrapped in CIwMarshalException.
                throw new CIwMarshalException(e);
            }
        }
    }
}
