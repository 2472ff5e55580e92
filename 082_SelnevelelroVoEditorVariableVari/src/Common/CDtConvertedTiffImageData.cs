/*
 * Tracks one PNG-to-TIFF conversion: the source PNG path, the generated TIFF path and the PNG's
 * last write time captured when the TIFF was made. CreateTiffImageData converts into a new,
 * uniquely named file and wraps it. NeedUpdate compares the PNG's current timestamp and the TIFF's
 * presence against that record, and UpdateTiff regenerates the TIFF and refreshes the record. A
 * caller checks NeedUpdate and calls UpdateTiff when it returns true.
 */
using System;
using System.IO;

using Selnevel.elroVo.Common.ImageLib;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
    /// <summary>
    /// 変換したtiffデータを管理するクラス
    /// </summary>
    internal class CDtConvertedTiffImageData
    {
        private String m_PngFilePath;

        private String m_TiffFilePath;

        private DateTime m_LastWriteTime;

        public String PngFilePath
        {
            get { return m_PngFilePath; }
        }

        public String TiffFilePath
        {
            get { return m_TiffFilePath; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_PngFilePath">変換しているPngファイルのパス</param>
        /// <param name="i_TiffFilePath">変換したTiffファイルを作ったときのTiffファイルのパス</param>
        private CDtConvertedTiffImageData(String i_PngFilePath, String i_TiffFilePath)
        {
            m_PngFilePath = i_PngFilePath;
            m_TiffFilePath = i_TiffFilePath;
            // The timestamp is read after the conversion has finished, and NeedUpdate compares
            // against this value.
            m_LastWriteTime = File.GetLastWriteTime(m_PngFilePath);
        }

        /// <summary>
        /// TiffFileが最新で単いなどの状態に陥っているならTrue,
        /// TiffFileが最新でプリントが実行できるpngファイルのものか調べるときに使用する
        /// </summary>
        /// <returns></returns>
        public Boolean NeedUpdate()
        {
            Boolean needUpdate = false;
            
            if (!File.Exists(m_PngFilePath))
            {
                // A missing source PNG is thrown as an error rather than treated as a reason to
                // update, since there is nothing to convert from.
                throw new FileNotFoundException("File Not Found", m_PngFilePath);
            }

            if (!File.Exists(m_TiffFilePath))
            {
                needUpdate = true;
            }

            // Any difference counts, so a PNG replaced by an older file also triggers an update.
            if (!File.GetLastWriteTime(m_PngFilePath).Equals(m_LastWriteTime))
            {
                needUpdate = true;
            }

            return needUpdate;
        }

        /// <summary>
        /// Tiffファイルを作りなおします。
        /// </summary>
        public void UpdateTiff()
        {
            // The new TIFF is written beside the current one under a new name before the old file
            // is deleted. If the conversion throws, nothing has been removed and the existing TIFF
            // stays in place.
            CDtConvertedTiffImageData convertedTiffImageData = CreateTiffImageData(this.PngFilePath,
                Path.GetDirectoryName(this.TiffFilePath));

            if (File.Exists(this.TiffFilePath))
            {
                File.Delete(this.TiffFilePath);
            }

            this.m_TiffFilePath = convertedTiffImageData.TiffFilePath;

            this.m_LastWriteTime = File.GetLastWriteTime(this.m_PngFilePath);
        }

        /// <summary>
        /// 変換用Tiffファイルを作成する
        /// </summary>
        /// <param name="imageFilePath"></param>
        /// <param name="i_Directory"></param>
        /// <returns></returns>
        public static CDtConvertedTiffImageData CreateTiffImageData(String imageFilePath, String i_Directory)
        {
            String tiffFilePath = getFilePath(imageFilePath, i_Directory);

            // Converting a png the usual way sometimes leaves the file handle open,
            // so BmpBitmapDecoder is used to convert directly.
            CDtImageConvert.ImageFile2ImageFileByBmpDecoder(imageFilePath, tiffFilePath,
                    System.Drawing.Imaging.ImageFormat.Tiff);

            return new CDtConvertedTiffImageData(imageFilePath, tiffFilePath);
        }

        /// <summary>
        /// TiffファイルのFilePath作成メソッド
        /// </summary>
        /// <param name="pngFilePath"></param>
        /// <param name="i_tempFolder"></param>
        /// <returns></returns>
        private static String getFilePath(String pngFilePath, String i_tempFolder)
        {
            // A fresh GUID on each call gives every conversion, including each regeneration, a
            // distinct file name ending in .tiff inside the given folder.
            return Path.Combine(i_tempFolder , Guid.NewGuid().ToString()) + ".tiff";
        }
    }
}
