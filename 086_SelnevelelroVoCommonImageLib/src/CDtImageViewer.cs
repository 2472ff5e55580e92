namespace Selnevel.elroVo.Common.ImageLib
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Render a Frame
    /// </summary>
    public class CDtImageViewer : IDtViewer
    {
        /// <summary>
        /// This is null until InitializeOperation has been called.
        /// </summary>
        public String Path
        {
            get
            {
                return m_path;
            }
        }

        private String m_path = null;

        /// <summary>
        /// Ctor
        /// </summary>
        public CDtImageViewer()
        {
        }

        /// <summary>
        /// Gets the first Frame of an image file
        /// </summary>
        /// <param name="i_sourceFilePath">The path to the image file.</param>
        /// <returns>Frame as a BitmapSource.</returns>
        public static BitmapSource GetFrame(string i_sourceFilePath)
        {
            CDtImageViewer viewer = new CDtImageViewer();
            try
            {
                // Both checks run before any file is opened, so bad input fails without touching
                // the disk.
                if (string.IsNullOrEmpty(i_sourceFilePath))
                {
                    throw new ArgumentException("i_sourceFilePath is NullOrEmpty", i_sourceFilePath);
                }

                if (!File.Exists(i_sourceFilePath))
                {
                    throw new FileNotFoundException("i_sourceFilePath", i_sourceFilePath);
                }

                viewer.InitializeOperation(i_sourceFilePath);
                // Pages are counted from 1, so this returns the first page.
                return viewer.GetFrame(1, 0);
            }
            finally
            {
                // This runs even when a check above throws.
                viewer.FinalizeOperation();
            }
        }

        /// <summary>
        /// Initialize the viewer with an image document
        /// </summary>
        ///
        /// <param name="i_path">the path of document to be passed.</param>
        /// <returns>none</returns>
        public void InitializeOperation(String i_path)
        {
            m_path = i_path;
        }

        /// <summary>
        /// Finally stage of the viewer
        /// </summary>
        /// <returns>none</returns>
        public void FinalizeOperation()
        {
        }

        /// <summary>
        /// Get the total page number of the loaded image
        /// </summary>
        /// <returns>the page number.</returns>
        public int GetFilePageNum()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                Stream imageStream = null;
                BitmapDecoder bitmapDecoder = null;

                // InitializeOperation must be called first. Until then m_path is null and opening
                // the file throws.
                getBitmapDecoder(m_path, ref imageStream, ref bitmapDecoder);

                int count = 0;
                // If there is no decoder, the result is 0 pages.
                if (bitmapDecoder != null)
                {
                    count = bitmapDecoder.Frames.Count;
                }

                if (imageStream != null)
                {
                    imageStream.Close();
                }
                return count;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Get the All Page Size for Multiple thumbnail view
        /// </summary>
        /// <param name="i_value">The zoom percentage as int.</param>
        /// <returns>the scaled size of every page.</returns>
        public IList<Size> GetAllPageSize(int i_value)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                List<Size> result = new List<Size>();
                // The zoom is a percentage. For example, 150 gives 1.5, so an 800 x 600 page is
                // reported as 1200 x 900.
                double zoomSize = (double)i_value / 100d;
                Stream imageStream = null;
                BitmapDecoder bitmapDecoder = null;

                getBitmapDecoder(m_path, ref imageStream, ref bitmapDecoder);

                int count = 0;
                if (bitmapDecoder != null)
                {
                    count = bitmapDecoder.Frames.Count;
                    for (int index = 0; index < count; index++)
                    {
                        // Each page keeps its own size, because pages in one document can differ.
                        result.Add(new Size(bitmapDecoder.Frames[index].Width * zoomSize, bitmapDecoder.Frames[index].Height * zoomSize));
                    }
                }

                if (imageStream != null)
                {
                    imageStream.Close();
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Gets the Frame of a specific page
        /// </summary>
        /// <param name="i_pageNum">The needed page of this file.</param>
        /// <param name="i_value">The image zoom percentage as int.</param>
        /// <returns>Frame as a BitmapSource.</returns>
        public BitmapSource GetFrame(int i_pageNum, int i_value)
        {
            Stream imageStream = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Every other out-of-range value, including 0, gets through this check and fails
                // later at the Frames index.
                if (i_pageNum == int.MinValue)
                {
                    throw new ArgumentOutOfRangeException("i_pageNum", "i_pageNum must be less or equal 0");
                }

                BitmapDecoder bitmapDecoder = null;
                getBitmapDecoder(m_path, ref imageStream, ref bitmapDecoder);
                BitmapSource result = getFrame(bitmapDecoder, i_pageNum);

                if (imageStream != null)
                {
                    imageStream.Close();
                }
                return result;
            }
            finally
            {
                // The stream is closed again here so it is released even if decoding throws.
                // Closing an already closed stream has no further effect.
                if (imageStream != null)
                {
                    imageStream.Close();
                    imageStream.Dispose();
                }
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Gets the Frame from an image stream.
        /// </summary>
        /// <param name="i_imageStream">The image file stream</param>
        /// <param name="i_pageNum">The needed page of this file.</param>
        /// <returns>Frame as a BitmapSource.</returns>
        public static BitmapSource GetFrame(Stream i_imageStream, int i_pageNum)
        {
            // The default is an OnLoad copy, so the caller may close the stream once this returns.
            return GetFrame(i_imageStream, i_pageNum, true);
        }

        /// <summary>
        /// Gets the Frame from an image stream.
        /// </summary>
        /// <param name="i_imageStream">The image file stream</param>
        /// <param name="i_pageNum">The needed page of this file.</param>
        /// <param name="cacheBmp">If true, caches BitMap</param>
        /// <returns>Frame as a BitmapSource.</returns>
        internal static BitmapSource GetFrame(Stream i_imageStream, int i_pageNum, bool cacheBmp)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                if (i_pageNum == int.MinValue)
                {
                    throw new ArgumentOutOfRangeException("i_pageNum", "i_pageNum must be less or equal 0");
                }
                // The caller keeps ownership of i_imageStream, and this method never closes it.
                return getFrame(getBitmapDecoder(i_imageStream), i_pageNum, cacheBmp);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Get Bitmap Decoder from file path.
        /// </summary>
        /// <param name="i_path">The path to the image.</param>
        /// <param name="i_imageStream">The resulting image stream. Has to be disposed if not used.</param>
        /// <param name="i_bitmapDecoder">The resulting bitmap decoder </param>
        private static void getBitmapDecoder(string i_path, ref Stream i_imageStream, ref BitmapDecoder i_bitmapDecoder)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                // Sharing read, write and delete means this reader never stops other processes
                // from writing, renaming or deleting the document while it is open.
                i_imageStream = new FileStream(i_path, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete);
                i_bitmapDecoder = getBitmapDecoder(i_imageStream);
            }
            catch (Exception)
            {
                // When the decoder cannot be built, the half-opened stream is closed before
                // rethrowing, so callers only have to close streams from a successful call.
                if (i_imageStream != null)
                {
                    i_imageStream.Close();
                    i_imageStream.Dispose();
                }
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Get Bitmap Decoder from a stream.
        /// </summary>
        /// <param name="i_imageStream">The image stream.</param>
        /// <returns>The bitmap decoder</returns>
        private static BitmapDecoder getBitmapDecoder(Stream i_imageStream)
        {
            // With BitmapCacheOption.None, frames decode on demand, so the stream must stay open
            // until a frame has been read or copied. This is why callers close it only after
            // getFrame has returned.
            return BitmapDecoder.Create(i_imageStream, BitmapCreateOptions.None, BitmapCacheOption.None);
        }

        /// <summary>
        /// Get Bitmap Single Frame
        /// </summary>
        /// <param name="bitmapDecoder">The bitmap decoder.</param>
        /// <param name="i_pageNum">The page</param>
        /// <returns>The decoded bitmap</returns>
        private static BitmapSource getFrame(BitmapDecoder bitmapDecoder, int i_pageNum)
        {
            return getFrame(bitmapDecoder, i_pageNum, true);
        }

        /// <summary>
        /// Get Bitmap Single Frame
        /// </summary>
        /// <param name="bitmapDecoder">The bitmap decoder.</param>
        /// <param name="i_pageNum">The page</param>
        /// <param name="cache">If true, caches BitMap</param>
        /// <returns>The decoded bitmap</returns>
        private static BitmapSource getFrame(BitmapDecoder bitmapDecoder, int i_pageNum, bool cache)
        {
            BitmapSource result = null;
            if (bitmapDecoder != null)
            {
                if (cache)
                {
                    // Page numbers start at 1, so page 1 reads frame 0; 0, negative numbers or
                    // numbers past the page count fail here in the Frames indexer. OnLoad decodes
                    // all pixels into the CachedBitmap now, so the file stream can be closed as
                    // soon as this returns.
                    result = BitmapFrame.Create(new CachedBitmap(bitmapDecoder.Frames[i_pageNum - 1], BitmapCreateOptions.None, BitmapCacheOption.OnLoad));
                }
                else
                {
                    // With no OnLoad copy here, the caller's stream stays owned by the caller and
                    // is never closed by this class.
                    result = BitmapFrame.Create(bitmapDecoder.Frames[i_pageNum - 1], null, null, null);
                }

                // Frozen so the bitmap cannot change and can be handed to a different thread than
                // the one that decoded it.
                result.Freeze();
            }
            return result;
        }
    }
}
