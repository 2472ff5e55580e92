/*
 * Caches PNG-to-TIFF conversions inside one working directory, so each source image is converted
 * once and converted again only when its PNG changes or its TIFF disappears.
 * GetConvertTiffFilePath looks up an existing CDtConvertedTiffImageData by exact path and
 * refreshes it when NeedUpdate says so, or else creates and records a new one. Dispose deletes
 * every recorded TIFF, removes the directory if it is left empty, and marks the manager disposed;
 * the finalizer calls Dispose when that has not happened. Static helpers check whether a file has
 * the right extension and decodes as PNG or GIF, and whether a System.Drawing image uses a 1, 4 or
 * 8 bit indexed pixel format.
 */
using System;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.IO;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Common.ImageLib;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
    /// <summary>
    /// tiffファイルに変換したデータを管理するクラス
    /// </summary>
    public class CDtImageConvertManager
    {
        /// <summary>
        /// tiff画像ファイルデータ
        /// </summary>
        private Collection<CDtConvertedTiffImageData> m_TiffImageDatas;

        private bool m_Disposed;

        /// <summary>
        /// イメージのディレクトリ
        /// </summary>
        private String m_Directory = "";


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_Directory"></param>
        public CDtImageConvertManager(String i_Directory)
        {
            m_TiffImageDatas = new Collection<CDtConvertedTiffImageData>();
            m_Directory = i_Directory;
            // The directory is created up front so conversions can write into it; an existing
            // directory is reused as it is.
            if (!Directory.Exists(m_Directory))
            {
                Directory.CreateDirectory(m_Directory);
            }

        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtImageConvertManager()
        {
            // Dispose runs here only if it was not called explicitly. IO and access errors are
            // swallowed because an exception escaping a finalizer would terminate the process.
            if (!m_Disposed)
            {
                try
                {
                    Dispose();
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        /// <summary>
        /// 一時ファイルを削除します。
        /// </summary>
        public void Dispose()
        {
            // Only the TIFF files recorded in the list are deleted; source PNGs and any other
            // files in the directory are left alone.
            foreach (CDtConvertedTiffImageData tiffData in m_TiffImageDatas)
            {
                if (File.Exists(tiffData.TiffFilePath))
                {
                    File.Delete(tiffData.TiffFilePath);
                }
            }
            // 空フォルダが残るのが嫌だったのでFolder削除
            if (Directory.Exists(m_Directory) && Directory.GetFileSystemEntries(m_Directory).Length == 0)
            {
                Directory.Delete(m_Directory);
            }

            // The list is cleared and the flag set only after the deletes. If a delete throws, the
            // manager stays marked as not disposed, and the finalizer tries again.
            m_TiffImageDatas = null;

            m_Disposed = true;
        }

        /// <summary>
        /// 変換したTiffファイルのFilePathを返します。
        /// <br>変換未の場合は変換し、FilePathを返します。</br>
        /// </summary>
        /// <param name="pngFilePath"></param>
        /// <returns></returns>
        public String GetConvertTiffFilePath(string pngFilePath)
        {
            // A missing PNG is rejected before the cache is consulted, so an entry for a deleted
            // file is never returned.
            if (!File.Exists(pngFilePath))
            {
                throw new FileNotFoundException("fileNotFound", pngFilePath);
            }

            CDtConvertedTiffImageData tiffImageData = getTiffImageData(pngFilePath);

            if (tiffImageData != null)
            {
                // An existing entry keeps its object but may get a new TIFF path from UpdateTiff,
                // so callers must use the returned path rather than one kept from an earlier call.
                if (tiffImageData.NeedUpdate())
                {
                    tiffImageData.UpdateTiff();
                }
            }
            else
            {
                // On the first request for this path, the PNG is converted into the manager's
                // directory and the entry is kept for later calls and for Dispose.
                tiffImageData = CDtConvertedTiffImageData.CreateTiffImageData(pngFilePath, this.m_Directory);
                this.m_TiffImageDatas.Add(tiffImageData);

            }
            return tiffImageData.TiffFilePath;
        }

        /// <summary>
        /// ファイルパスから画像変換ファイルの可否判定を行います。
        /// </summary>
        /// <param name="imageFilePath">ファイルパス</param>
        public static Boolean IsSupprtedFile(String imageFilePath)
        {
            Boolean isSupportedFile = false;

            // The PNG test runs first. A file is supported when either test succeeds, so a .gif
            // file first fails the PNG extension test and is then accepted by the GIF test.
            if (IsPngFile(imageFilePath))
            {
                isSupportedFile = true;
            }
            else if (IsGifFile(imageFilePath))
            {
                isSupportedFile = true;
            }

            return isSupportedFile;
        }

        /// <summary>
        /// Pngファイル名から、Pngファイルであるか調べて返します
        /// </summary>
        /// <param name="imageFilePath"></param>
        /// <returns></returns>
        public static Boolean IsPngFile(String imageFilePath)
        {
            Boolean isPngFile = false;

            try
            {
                string extention = System.IO.Path.GetExtension(imageFilePath);
                // Only the exact extensions .png and .PNG pass; a mixed-case name such as
                // photo.Png is treated as not PNG without opening the file.
                if (String.Equals(extention, ".png") || String.Equals(extention, ".PNG"))
                {
                    // pngSignで判定してる
                    // あまりに大きいデータだとLoadはしたくないので、decoderでCreateする
                    using (var fileStream = new FileStream(imageFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        fileStream.Seek(0, SeekOrigin.Begin);
                        // If constructing the decoder throws, for example on content that is not
                        // PNG, the catch returns false, and the using block has already closed the
                        // file.
                        var decoder = new System.Windows.Media.Imaging.PngBitmapDecoder(
                            fileStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
                        // これがbitmapを作ってるので特に
                        // サイズ情報を取得するなどしない。
                        // 例外が発生しなければpngファイルとして認める
                        string a = decoder.ToString();

                        isPngFile = true;
                    }
                   
                }
            }
            catch (Exception)
            {
                CDtDefines.Logger.LogWarning("Not PDF File");
                isPngFile = false;
            }

            return isPngFile;
        }

        /// <summary>
        /// Gifファイル名から画像変換ファイルであるか判定を行います
        /// </summary>
        /// <param name="imageFilePath"></param>
        /// <returns></returns>
        public static Boolean IsGifFile(String imageFilePath)
        {
            Boolean isGifFile = false;

            try
            {
                string extention = System.IO.Path.GetExtension(imageFilePath);
                // The same exact-case rule applies as for PNG: only .gif or .GIF pass.
                if (String.Equals(extention, ".gif") || String.Equals(extention, ".GIF"))
                {
                    
                    using (var fileStream = new FileStream(imageFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        var decoder = new GifBitmapDecoder(
                            fileStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
                        // これがbitmapを作ってるので特に
                        // サイズ情報を取得するなどしない。
                        // 例外が発生しなければgifファイルとして認める
                        String a = decoder.ToString();
                        isGifFile = true;
                    }

                   
                }
            }
            catch (Exception)
            {
                // As for PNG, any failure to open or decode the file returns false after logging a
                // warning.
                CDtDefines.Logger.LogWarning("Not GIF File");

                isGifFile = false;
            }

            return isGifFile;
        }

        /// <summary>
        /// Index色付フォーマットであるかどうかを返します。
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static Boolean IsIndexedPixelFormat(System.Drawing.Image bmp)
        {
            Boolean indexedPixelFormat = false;



            if (bmp == null)
            {
                throw new ArgumentException("bmp null");
            }

            // Only the three indexed formats listed below return true; every other pixel format
            // falls through and returns false.
            switch (bmp.PixelFormat)
            {
                case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                    indexedPixelFormat = true;
                    break;

                case System.Drawing.Imaging.PixelFormat.Format4bppIndexed:
                    indexedPixelFormat = true;
                    break;

                case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                    indexedPixelFormat = true;
                    break;

               
            }

            return indexedPixelFormat;
        }

        /// <summary>
        /// tiffImageDatasの中から、参照されてPathを見つけ返します。なければnullを返します。
        /// </summary>
        /// <param name="pngFilePath"></param>
        /// <returns>見つからなければnull</returns>
        private CDtConvertedTiffImageData getTiffImageData(String pngFilePath)
        {
            CDtConvertedTiffImageData convertedTiffImageData = null;

            // This is a linear search with case-sensitive ordinal string comparison. Two spellings
            // of the same path that differ only in letter case therefore get separate cache
            // entries and separate TIFF files.
            foreach (CDtConvertedTiffImageData convertData in m_TiffImageDatas)
            {
                if (convertData.PngFilePath.Equals(pngFilePath))
                {
                    convertedTiffImageData = convertData;
                    break;
                }
            }
      
            return convertedTiffImageData;
        }

    }
}
