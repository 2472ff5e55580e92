using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Microsoft.Win32;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using System.Drawing;

namespace Selnevel.elroVo.DMS.Utility
{
    /// This class is called from javascript
    public static class CDtIconManager
    {
        #region Private fields

        private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
        /// <summary>
        /// These are Win32 error codes. isDiskFullCause matches them against the low 16 bits of an
        /// exception's HRESULT.
        /// </summary>
        private const long ERROR_DISK_FULL = 112L;
        private const long ERROR_HANDLE_DISK_FULL = 39L;
        /// <summary>
        /// This log level marks exceptions that are deliberately swallowed.
        /// </summary>
        private const uint LOGLEVEL_IGNORED_EXCEPTION = 2u;

        #endregion

        /// <summary>
        /// Create image from the specified file and returns it.
        /// This method shows a dialog box to select a file to read.
        /// </summary>
        /// <param name="i_resolutionX">BitmapImage to be resized. Width = width.</param>
        /// <param name="i_resolutionY">BitmapImage to be resized. Height = height.</param>
        /// <param name="i_caption">dialog caption</param>
        /// <param name="i_filter">dialog filter string(separation:',' | '|' | ';')</param>
        /// <param name="i_initialDirectory">dialog initial directory</param>
        /// <returns>An image loaded from the specified file or null if the file is not selected.</returns>
        public static CDtBitmapImage CreateScaledImage(int i_resolutionX, int i_resolutionY, string i_caption, string i_filter, string i_initialDirectory)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "i_resolutionX=[{0}]"
                + "i_resolutionY=[{1}]"
                + "i_caption=[{2}]"
                + "i_filter=[{3}]", i_resolutionX, i_resolutionY, i_caption, i_filter);
            // The result is returned only when the user confirms the dialog. A cancelled dialog
            // gives null.
            CDtBitmapImage init = new CDtBitmapImage();
            init.initialDirectory = i_initialDirectory;

            try
            {
                // The Microsoft.Win32 dialog returns bool? from ShowDialog, so only true counts as
                // OK, and null and false are both treated as a cancel. CheckFileExists is off, so
                // a typed name of a missing file reaches createImage and ends as
                // CDtItemNotFoundException.
                OpenFileDialog dialog = new OpenFileDialog();
                // The title
                dialog.Title = i_caption;
                // Filter
                dialog.Filter = getFilterString(i_filter);
                // Do not change the directory to the previous location
                dialog.RestoreDirectory = false;
                //Initial folder
                if (string.IsNullOrEmpty(i_initialDirectory))
                {
                    //My image is set to the initial value.
                    dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                }
                else
                {
                    //The optional argument is set as is.
                    dialog.InitialDirectory = i_initialDirectory;
                }
                //Allow only single selection
                dialog.Multiselect = false;
                // File existence check
                dialog.CheckFileExists = false;
                //Dialog operation
                //The user selected the OK button.
                if (dialog.ShowDialog() == true)
                {
                    //Save path
                    string filePath = dialog.FileName;
                    // The chosen folder is handed back so that the caller can pass it in as
                    // i_initialDirectory next time.
                    init.initialDirectory = Path.GetDirectoryName(filePath);
                    //Change the width and height of the BitmapImage to be read in the interactive plugin and create it, then return it.
                    init.bitmapImage = createImage(filePath, i_resolutionX, i_resolutionY);
                    return init;
                }
                //When the user did not choose the OK button.
                return null;
            }
            catch (FileNotFoundException ex)
            {
                // The order of these catches matters. FileNotFoundException and
                // PathTooLongException derive from IOException, and ArgumentOutOfRangeException
                // derives from ArgumentException. The compiler rejects a base catch placed before
                // a derived one.
                s_logger.LogErrorException(ex);
                throw CDtItemNotFoundException.NewInstance("not supported file.", ex);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                s_logger.LogErrorException(ex);
                throw CDtDMSException.NewInstance("not supported file.", ex);
            }
            catch (NotSupportedException ex)
            {
                s_logger.LogErrorException(ex);
                throw CDtInvalidOperationException.NewInstance("not supported file.", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                s_logger.LogErrorException(ex);
                throw CDtDMSException.NewInstance("not supported file.", ex);
            }
            catch (PathTooLongException ex)
            {
                s_logger.LogErrorException(ex);
                throw CDtPathTooLongException.NewInstance("not supported file.", ex);
            }
            catch (ArgumentException ex)
            {
                s_logger.LogErrorException(ex);
                throw CDtArgumentException.NewInstance("not supported file.", ex);
            }
            catch (IOException ex)
            {
                s_logger.LogErrorException(ex);
                throw CDtInvalidOperationException.NewInstance("not supported file.", ex);
            }
            finally
            {
                // This runs on OK, cancel and failure alike.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Save the specified image and return the path.
        /// </summary>
        /// <param name="i_image">Image to be saved</param>
        /// <returns>The path that saved the specified image</returns>
        public static string SaveScaledImage(BitmapImage i_image)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "");
            string resultPath = null;
            FileStream fileStream = null;

            try
            {
                //Creation of saving destination directory
                string savedPath = CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Current)
                    + Path.DirectorySeparatorChar
                    + "Cabinets"
                    + Path.DirectorySeparatorChar
                    + "icon";
                // This is the same folder that RemoveUserIcon deletes when it is given a null
                // path.
                if (!Directory.Exists(savedPath))
                {
                    Directory.CreateDirectory(savedPath);
                }
                //The file name is generated from a new GUID, so that icons created at the same time do not collide.
                resultPath = savedPath + Path.DirectorySeparatorChar + Guid.NewGuid().ToString() + ".png";
                // Convert ImageSource to Bitmap
                using (Bitmap convertedImage = convertImageSourceToBitmap(i_image))
                {
                    // Save image by an assigned format
                    fileStream = File.Create(resultPath);
                    if (fileStream != null)
                    {
                        // A null i_image yields a null Bitmap, so this throws
                        // NullReferenceException, which is reported as CDtArgumentException.
                        convertedImage.Save(fileStream, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    else
                    {
                        s_logger.LogError("File.Create method coudn't get filestream.");
                        throw CDtDMSException.NewInstance("File.Create method coudn't get filestream.");
                    }
                }
                return resultPath;
            }
            catch (NullReferenceException ex)
            {
                s_logger.LogErrorException(ex);
                throw CDtArgumentException.NewInstance(ex.Message, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                s_logger.LogErrorException(ex);
                throw CDtUnauthorizedAccessException.NewInstance(ex.Message, ex);
            }
            catch (IOException ex)
            {
                // A full disk is reported as CDtDiskFullException without an error log. Other I/O
                // failures are logged.
                if (isDiskFullCause(ex))
                {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                else
                {
                    s_logger.LogErrorException(ex);
                    throw CDtDMSException.NewInstance(ex.Message, ex);
                }
            }
            catch (ExternalException ex)
            {
                // GDI+ failures from Bitmap.Save surface as ExternalException.
                s_logger.LogErrorException(ex);
                throw CDtDMSException.NewInstance(ex.Message, ex);
            }
            finally
            {
                // The using block covers only the bitmap, so the file stream is closed here. This
                // runs before the caller receives resultPath.
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "-Return=[{0}]", resultPath);
            }
        }
        /// <summary>
        /// Delete the specified icon.
        /// </summary>
        /// <param name="i_iconPath">Icon path to be deleted</param>
        /// <returns>If it is successfully deleted true, if it fails false.</returns>
        public static bool RemoveUserIcon(string i_iconPath)
        {
            bool isDelete = false;
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "i_iconPath=[{0}]", i_iconPath);
            try
            {
                // A non-null path deletes one file. File.Delete does not throw for a file that is
                // already gone, so that case also gives true. A null path removes the whole icon
                // folder.
                if (i_iconPath != null)
                {
                    // Delete the specified icon.
                    File.Delete(i_iconPath);
                    isDelete = true;
                }
                else
                {
                    // Delete the icon folder of the customized cabinet.
                    isDelete = CIwDirectory.DeleteLocalAppData
                        (CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Current)
                        + Path.DirectorySeparatorChar
                        + "Cabinets"
                        + Path.DirectorySeparatorChar
                        + "icon");
                }
                return isDelete;
            }
            catch (ArgumentException ex)	// Signifies that the exception might be ignored.
            {
                // Every exception is logged at the ignored level and turned into false, so this
                // method does not throw on a failed delete.
                s_logger.LogComment(LOGLEVEL_IGNORED_EXCEPTION
                    , "Ignore Exception : method={0} : ex={1} : message={2}"
                    , MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
            }
            catch (IOException ex)			// Signifies that the exception might be ignored.
            {
                s_logger.LogComment(LOGLEVEL_IGNORED_EXCEPTION
                    , "Ignore Exception : method={0} : ex={1} : message={2}"
                    , MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
            }
            catch (NotSupportedException ex) // Signifies that the exception might be ignored.
            {
                s_logger.LogComment(LOGLEVEL_IGNORED_EXCEPTION
                    , "Ignore Exception : method={0} : ex={1} : message={2}"
                    , MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
            }
            catch (UnauthorizedAccessException ex) // Signifies that the exception might be ignored.
            {
                s_logger.LogComment(LOGLEVEL_IGNORED_EXCEPTION
                    , "Ignore Exception : method={0} : ex={1} : message={2}"
                    , MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
            }
            catch (System.Exception ex)			// Signifies that the exception might be ignored.
            {
                s_logger.LogComment(LOGLEVEL_IGNORED_EXCEPTION
                    , "Ignore Exception : method={0} : ex={1} : message={2}"
                    , MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "-Return=[{0}]", isDelete);
            }
            // This is reached only after a caught exception, so isDelete is false here.
            return isDelete;
        }
        /// <summary>
        /// Create and return image from the specified path
        /// </summary>
        /// <param name="i_iconPath">Path of image to be created</param>
        /// <param name="i_width">Width of image to be created</param>
        /// <param name="i_heigh">Height of image to be created</param>
        /// <returns>Created Bitmap image</returns>
        public static BitmapImage LoadIcon(string i_iconPath, int i_width, int i_heigh)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "i_iconPath=[{0}]", i_iconPath);
            BitmapImage resultImage = null;

            try
            {
                // A width or height of zero or less leaves that side unconstrained.
                resultImage = createImage(i_iconPath, i_width, i_heigh);
            }
            catch (ArgumentException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (FileFormatException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (UriFormatException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (FileNotFoundException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (NotSupportedException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (PathTooLongException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (IOException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                // Any failure is replaced by the error icon, so a returned value is never null.
                // Exceptions not listed above still propagate after this runs.
                if (resultImage == null)
                {
                    resultImage = readErrorIcon();
                }
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "-Return=[{0}]", resultImage);
            }
            return resultImage;
        }
        /// <summary>
        /// get filter string.
        /// </summary>
        /// <param name="filterHeader">filter string.</param>
        /// <returns>set filter header.</returns>
        private static string getFilterString(string filterHeader)
        {
            // A filter that already has the "description|pattern" form is used as it is.
            if (filterHeader.Contains("|"))
            {
                return filterHeader;
            }
            else
            {
                // .NET. Styles in the description("All image(*.BMP;*.JPG)")
                if (filterHeader.Contains("("))
                {
                    // The pattern is taken from the description's parentheses. "All
                    // image(*.BMP,*.JPG)" becomes "All image(*.BMP,*.JPG)|*.BMP;*.JPG".
                    int firstIndex = filterHeader.IndexOf('(') + 1;
                    int lastIndex = filterHeader.IndexOf(')');
                    try
                    {
                        // A missing ")", or one placed before "(", gives a negative length. That
                        // throws, is logged, and the method falls through to the bare form below.
                        string filterText = filterHeader.Substring(firstIndex, (lastIndex - firstIndex));
                        // If there is a comma, replace it with a semicolon.
                        if (filterText.Contains(","))
                        {
                            filterText = filterText.Replace(',', ';');
                        }
                        return filterHeader + "|" + filterText;
                    }
                    catch (ArgumentOutOfRangeException ex)
                    {
                        s_logger.LogComment(LOGLEVEL_IGNORED_EXCEPTION
                            , "Ignore Exception : method={0} : ex={1} : message={2}"
                            , MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
                    }
                }
            }
            // Without parentheses the pattern is empty: "Images" becomes "Images|".
            return filterHeader + "|";
        }
        /// <summary>
        /// Create a bitmapImage from the path.
        /// </summary>
        /// <param name="filePath">Image file path</param>
        /// <param name="width">BitmapImage to be resized. Width = width</param>
        /// <param name="height">BitmapImage to be resized. Height = height</param>
        /// <returns>Create bitmap image</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times.", MessageId = "stream", Justification = "If memoryStream must be disposed when errors occur, call m_rawMemoryStream.Dispose() even when errors occur. However, in case of normal termination, it is necessary to call Dispose only once. When there is an exception, initialize memoryStream to null and process it.")]
        private static BitmapImage createImage(string filePath, int width, int height)
        {
            byte[] bytes = null;
            BitmapImage image = null;

            FileStream stream = null;
            try
            {
                // Get the binary data of the file.
                stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                long streamBinaryLength = stream.Length;
                using (BinaryReader streamBinaryReader = new BinaryReader(stream))
                {
                    // The reader now owns the stream and closes it on dispose. Clearing the
                    // variable keeps the finally block from closing it again. The finally block
                    // only acts if a failure happens before the reader takes the stream.
                    stream = null;
                    // The whole file is read into memory before decoding, so the file is not held
                    // open while the image is in use.
                    bytes = streamBinaryReader.ReadBytes((int)streamBinaryLength);
                }
                image = new BitmapImage();
                image.BeginInit();
                // Image resizing
                if (width > 0)
                {
                    // With only one side set, WPF keeps the aspect ratio. With both set, the image
                    // is scaled to exactly that size.
                    image.DecodePixelWidth = width;
                }
                if (height > 0)
                {
                    image.DecodePixelHeight = height;
                }
                // The MemoryStream is left open, because with the default cache option the decoder
                // may still read from StreamSource after EndInit.
                image.StreamSource = new MemoryStream(bytes);
                image.CreateOptions = BitmapCreateOptions.None;
                image.CacheOption = BitmapCacheOption.Default;
                image.EndInit();
            }
            finally
            {
                // The read file is closed and the lock is released.
                if (stream != null)
                {
                    stream.Close();
                }
            }
            return image;
        }
        /// <summary>
        /// Convert bitmapsource into Bitmap
        /// </summary>
        /// <param name="bs">Conversion target bitmaps</param>
        /// <returns>Converted Bitmap</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times.", MessageId = "memStream", Justification = "If memoryStream must be disposed when errors occur, call m_rawMemoryStream.Dispose() even when errors occur. However, in case of normal termination, it is necessary to call Dispose only once. When there is an exception, initialize memoryStream to null and process it.")]
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        private static System.Drawing.Bitmap convertImageSourceToBitmap(BitmapSource bs)
        {
            // A null source gives a null Bitmap.
            if (bs == null)
            {
                return null;
            }

            // The WPF image is turned into a GDI+ Bitmap by encoding it as PNG in memory and
            // decoding it again.
            PngBitmapEncoder pbe = new PngBitmapEncoder();
            pbe.Frames.Add(BitmapFrame.Create(bs));

            System.Drawing.Bitmap btp;

            //System.Drawing.Bitmap
            using (MemoryStream memStream = new MemoryStream())
            {
                pbe.Save(memStream);
                memStream.Seek(0, SeekOrigin.Begin);
                using (System.Drawing.Bitmap streamBitmap = new System.Drawing.Bitmap(memStream))
                {
                    btp = new System.Drawing.Bitmap(streamBitmap);
                }
            }

            return btp;
        }
        /// <summary>
        /// Load error icon.
        /// </summary>
        /// <returns>error icon</returns>
        private static BitmapImage readErrorIcon()
        {
            try
            {
                // On failure this still returns a new, empty BitmapImage, so the caller always
                // gets a non-null value.
                return new BitmapImage(
                    new Uri(CIwAppEnvironment.GetCommonAppDataPath("Browser", LocaleType.Current)
                    + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_library_undefined.png"));
            }
            catch (UriFormatException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (FileNotFoundException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (NotSupportedException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (PathTooLongException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (IOException ex)
            {
                s_logger.LogErrorException(ex);
            }

            return new BitmapImage();
        }
        /// <summary>
        /// It determines whether the disc is full by using the cause exception definition of the exception.
        /// </summary>
        /// <param name="ex">Input Exception Information.</param>
        /// <retunrs>
        /// true : disc full.
        /// false : other.
        /// </retunrs>
        private static bool isDiskFullCause(System.Exception ex)
        {
            int hr = Marshal.GetHRForException(ex);
            // Win32 errors wrapped as HRESULTs keep the code in the low word. For example,
            // 0x80070070 masks to 0x70, which is 112 (ERROR_DISK_FULL).
            if ((hr & 0xffff) == ERROR_DISK_FULL || (hr & 0xffff) == ERROR_HANDLE_DISK_FULL)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Container when callung the method via JavaScript
    /// </summary>
    public class CDtBitmapImage
    {
        /// <summary>
        /// The lower-case names are what JavaScript callers read, so renaming them affects those
        /// callers.
        /// </summary>
        public string initialDirectory { get; set; }

        public BitmapImage bitmapImage { get; set; }

        public void CDtBitMapImage()
        {
            this.initialDirectory = null;
            this.bitmapImage = null;
        }
    }
}
