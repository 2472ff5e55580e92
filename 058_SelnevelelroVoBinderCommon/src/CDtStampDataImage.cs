/*
 * Holds an image stamp: the path of its picture file, an optional in-memory TIFF copy of the
 * picture, its pixel size and DPI, and how it is scaled and zoomed. ImageData and LoadImage load
 * the picture on demand by decoding the file and re-encoding it as TIFF in a MemoryStream.
 * ReleaseImage drops that stream and any corrected TIFF file, and Dispose does the same once and
 * then makes most members throw ObjectDisposedException. SerializeXml and DeserializeXml
 * round-trip the settings either with the bytes embedded or with a path relative to
 * StampFileDirectory, while SaveImage and CorrectImageForTiffFormat write files named after Id and
 * repoint the stamp at them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 画像スタンプデータを表すクラスです
    /// </summary>
    [Serializable]
    public class CDtStampDataImage : CDtStampData ,IDisposable
    {
        /// <summary>
        /// Major and minor parts of the image stamp XML version; the constructor turns them into
        /// XmlVersion, and LatestMajorVersion and LatestMinorVersion return the same constants.
        /// </summary>
        private const int    IMAGE_MAJOR_VERSION          = 1;
        private const int    IMAGE_MINOR_VERSION          = 0;
        /// <summary>
        /// Element names shared by SerializeXml and DeserializeXml; renaming one means XML written
        /// under the old name is no longer read back.
        /// </summary>
        private const string XML_ELEMENT_NAME_IMAGE_FILE  = "ImageFile";
        private const string XML_ELEMENT_NAME_ORIGINAL_NAME  = "OriginalName";
        private const string XML_ELEMENT_NAME_IMAGE_SCALING  = "ImageScaling";
        private const string XML_ELEMENT_NAME_IMAGE_ZOOM  = "Zoom";
        /// <summary>
        /// Holds the picture bytes when embedding is used; when DeserializeXml finds this element
        /// it does not look at ImageFile at all.
        /// </summary>
        private const string XML_ELEMENT_NAME_IMAGE_DATA  = "StampImage";

        /// <summary>
        /// Disposeメソッドが呼ばれたかどうか
        /// </summary>
        private bool m_disposed;

        #region フィールド

        /// <summary>
        /// スタンプに使用する画像
        /// </summary>
        private string _stampImagePath;

        /// <summary>
        /// スタンプに使用する画像データ
        /// </summary>
        private MemoryStream _ImageData;

        /// <summary>
        /// スタンプ画像として指定したファイル名。
        /// 比較、シリアライズに利用するため、_stampImagePathから
        /// ファイル名を算出するのではなく、登録時に保持する
        /// </summary>
        private string m_stampOriginalName;

        /// <summary>
        /// Imageタイプのスタンプの貼り付け方法
        /// </summary>
        private DtStampImageScaling _imageScaling;

        /// <summary>
        /// TIFFに変換修正後の画像データパス
        /// </summary>
        private string m_correctedImagePath;

        #endregion

        #region プロパティ

        /// <summary>
        /// スタンプの種類を取得する
        /// </summary>
        public override DtStampDataType StampType
        {
            // Always Image for this class, regardless of any field value.
            get { return DtStampDataType.Image; }
        }

        /// <summary>
        /// イメージファイルの場所を取得する。
        /// </summary>
        public string ImageFile
        {
            get
            {
                return _stampImagePath;
            }
            set
            {
                // Setting the path also derives the original name from it, e.g. C:\img\logo.png
                // gives logo.png, and calls updateID; code that writes _stampImagePath directly
                // skips both steps.
                _stampImagePath = value;
                m_stampOriginalName = Path.GetFileName(_stampImagePath);
                updateID();
            }
        }

        /// <summary>
        /// 画像の貼り付け方法
        /// </summary>
        public DtStampImageScaling ImageScaling
        {
            get { return _imageScaling; }
            set
            {
                // Going through this setter calls updateID; Copy and DeserializeXml write
                // _imageScaling directly and do not.
                _imageScaling = value;
                updateID();
            }
        }

		/// <summary>
		/// 拡大率
		/// </summary>
        private int _zoomImage;

        /// <summary>
        /// 拡大率
        /// </summary>
        public int Zoom
        {
            get
            {
                return _zoomImage;
            }
            set
            {
                // The constructor starts this at 0, and no range is checked when it is set.
                _zoomImage = value;
                updateID();
            }
        }

        /// <summary>
        /// イメージデータ
        /// </summary>
        public System.IO.Stream ImageData
        {
			get
			{
				// The first read decodes ImageFile into a TIFF stream; if the file does not exist
				// LoadImage leaves the field null, so this getter can return null.
				if (_ImageData == null)
				{
					LoadImage();
				}
				// The returned stream is the instance's own object; ReleaseImage, Copy and Dispose
				// close it.
				return _ImageData;
			}
        }

        /// <summary>
        /// 画像の横ピクセル数
        /// データ取得までは0になる
        /// </summary>
        public int ImageWidth
        {
            // Set by LoadImage and DeserializeXml, copied by Copy and reset to 0 by ReleaseImage.
            get;
            internal set;
        }

        /// <summary>
        /// 画像の縦ピクセル数
        /// データ取得までは0になる
        /// </summary>
        public int ImageHeight
        {
            get;
            internal set;
        }

        /// <summary>
        /// 画像の水平解像度
        /// データ取得までは0になる
        /// </summary>
        public double ImageHorizontalResolution
        {
            // The DPI comes from BitmapSource.DpiX in LoadImage and from
            // Bitmap.HorizontalResolution in DeserializeXml.
            get;
            internal set;
        }

        /// <summary>
        /// 画像の垂直解像度
        /// データ取得までは0になる
        /// </summary>
        public double ImageVerticalResolution
        {
            get;
            internal set;
        }

        /// <summary>
        /// イメージが格納されているフォルダのパス
        /// </summary>
        public string ImageFileDirecoty
        {
            // The target folder for SaveImage; it is copied by Copy and compared in equalsStamp
            // but never written to XML.
            get;
            internal set;
        }

        /// <summary>
        /// 画像データをBase64でXMLに埋め込むかどうか
        /// </summary>
        public bool Base64
        {
            // Chooses the serialized form: true embeds the bytes under StampImage, false writes a
            // path under ImageFile. Within this class only the constructor and Copy assign it.
            get;
            internal set;
        }

        #endregion

        #region  コンストラクタ

        /// <summary>
        /// Creating an instance never touches the file system; it only sets defaults, so the stamp
        /// has no image until ImageFile is set.
        /// </summary>
        public CDtStampDataImage()
        {
            try
            {
                // Like every public method here, the body is wrapped so that entry and exit are
                // logged and any exception is logged and rethrown unchanged.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                m_disposed = false;

                // Version(1, 0).ToString() yields 1.0, which becomes XmlVersion.
                Version version = new Version(IMAGE_MAJOR_VERSION, IMAGE_MINOR_VERSION);
                XmlVersion      = version.ToString();

                _stampImagePath = "";
                _ImageData      = null;
                ImageWidth      = 0;
                ImageHeight     = 0;
                ImageHorizontalResolution = 0;
                ImageVerticalResolution = 0;

                m_stampOriginalName = "";
                _imageScaling       = DtStampImageScaling.None;
                _zoomImage          = 0;
                ImageFileDirecoty = "";
                Base64 = false;

                // null means no corrected TIFF file exists; ReleaseImage and Dispose delete a file
                // only when this is set.
                m_correctedImagePath = null;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion

        /// <summary>
        /// 文字列の取得
        /// </summary>
        public override string ToString()
        {
            // Builds one text line for logs from the base text and every image field; _ImageData
            // shows only as the stream's type name, or as empty text when it is null.
            string msg = string.Empty;

            //スタンプの情報を記録
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(CultureInfo.CurrentCulture, "( ");
                sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                sb.AppendFormat(CultureInfo.CurrentCulture, ", StampType: {0}", this.StampType);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", ImageFile: {0}", this.ImageFile);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", ImageScaling: {0}", this.ImageScaling);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", Zoom: {0}", this.Zoom);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", _ImageData: {0}", _ImageData);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", ImageFileDirecoty: {0}", this.ImageFileDirecoty);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", Base64: {0}", this.Base64);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", ImageWidth: {0}", this.ImageWidth);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", ImageHeight: {0}", this.ImageHeight);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", ImageHorizontalResolution: {0}", this.ImageHorizontalResolution);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", ImageVerticalResolution: {0}", this.ImageVerticalResolution);
                sb.AppendFormat(CultureInfo.CurrentCulture, " )");
                msg = sb.ToString();
            }
            catch(Exception)
            {
                // The catch only resets msg before rethrowing, so the caller still receives the
                // exception.
                msg = string.Empty;
                throw;
            }
            return msg;
        }

        /// <summary>
        /// インスタンスの後始末を行う。
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name, null);

                // Dispose(true) releases the stream and the corrected file; SuppressFinalize
                // follows so the runtime skips finalization once that cleanup has run.
                Dispose(true);
                GC.SuppressFinalize(this);

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
        }
        /// <summary>
        /// XMLにシリアライズを行う。
        /// </summary>
        public override string SerializeXml()
        {
            StringBuilder sb = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                //例外が発生している場合、処理を終了する
                CheckExceptionDisposed();

                // The base class text comes first, then the image elements in a fixed order: data
                // or path, OriginalName, ImageScaling, Zoom.
                sb = new StringBuilder();

                sb.Append(base.SerializeXml());
                if (Base64)
                {
                    // LoadImage does nothing if a stream is already held, so this embeds either
                    // bytes restored from XML earlier or the file re-encoded as TIFF. ToArray
                    // copies the whole buffer whatever the stream position.
                    LoadImage();
                    var data = _ImageData.ToArray();
                    sb.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_IMAGE_DATA, data));
                }
                else
                {
                    // Without a StampFileDirectory the stored path is written as it is; otherwise
                    // it is made relative, e.g. C:\data\stamps\img\a.png against C:\data\stamps
                    // becomes img\a.png.
                    string relativePath = string.IsNullOrEmpty(StampFileDirectory)
                        ? this._stampImagePath
                        : convertAbsolutePathToRelativePath(this._stampImagePath, StampFileDirectory);
                    sb.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_IMAGE_FILE, relativePath));
                }

                sb.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_ORIGINAL_NAME,  this.m_stampOriginalName));
                sb.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_IMAGE_SCALING,  this.ImageScaling));
                sb.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_IMAGE_ZOOM, this.Zoom));
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
            return sb.ToString();
        }

        /// <summary>
        /// XMLの逆シリアライズを行う。
        /// </summary>
        /// <param name="i_element">XMLElement</param>
        public override void DeserializeXml(XmlNode i_element)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                //例外が発生している場合、処理を終了する
                CheckExceptionDisposed();

                // Base fields are restored before the image fields are read.
                base.DeserializeXml(i_element);

                // A null result is treated as the element being absent. Embedded bytes take
                // priority, and in that case _stampImagePath keeps whatever value it already had.
                object imageData = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_IMAGE_DATA);
                if (imageData != null)
                {
                    var data = (byte[])imageData;
                    // The bytes become the in-memory image and are decoded once with
                    // System.Drawing only to read the size and DPI.
                    _ImageData = new MemoryStream(data);

                    using (var bitmap = new System.Drawing.Bitmap(_ImageData))
                    {
                        this.ImageWidth = bitmap.Width;
                        this.ImageHeight = bitmap.Height;
                        this.ImageHorizontalResolution = bitmap.HorizontalResolution;
                        this.ImageVerticalResolution = bitmap.VerticalResolution;
                    }
                }
                else
                {
                    // Without embedded data a path is required, and its absence throws
                    // InvalidDataException after logging.
                    object image = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_IMAGE_FILE);
                    if (image == null)
                    {
                        InvalidDataException exception = new InvalidDataException("イメージデータが存在しないXMLから復元しようとしました");
                        CDtDefines.LOGGER.LogError("{0}", exception.Message);
                        throw exception;
                    }
                    else
                    {
                        string relativePath = (string)image;
                        // This reverses the conversion in SerializeXml: img\a.png under
                        // C:\data\stamps becomes C:\data\stamps\img\a.png.
                        if (string.IsNullOrEmpty(StampFileDirectory))
                        {
                            this._stampImagePath = relativePath;
                        }
                        else
                        {
                            this._stampImagePath = convertRelativePathToAbsolutePath(StampFileDirectory, relativePath);
                        }
                    }
                }

                // OriginalName, ImageScaling and Zoom are all mandatory, and each missing one
                // throws. Values go straight into the fields, so updateID is not called and the
                // original name is not recomputed from the path.
                object originalName = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_ORIGINAL_NAME);
                if (originalName == null)
                {
                    InvalidDataException exception = new InvalidDataException("元イメージ名称が存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                else
                {
                   this.m_stampOriginalName = (string)originalName;
                }

                object imageScaling = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_IMAGE_SCALING);
                if (imageScaling == null)
                {
                    InvalidDataException exception = new InvalidDataException("イメージの拡縮モードが存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                else
                {
                    // The casts expect the serializer to return a DtStampImageScaling and an int;
                    // any other type raises InvalidCastException, which is logged and rethrown.
                    this._imageScaling = (DtStampImageScaling)imageScaling;
                }

                object zoomImage = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_IMAGE_ZOOM);
                if (zoomImage == null)
                {
                    InvalidDataException exception = new InvalidDataException("イメージの拡縮率が存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                else
                {
                    this._zoomImage = (int)zoomImage;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 共通部分のコピー
        /// </summary>
        /// <param name="i_copyStampData"></param>
        public override void Copy(CDtStampData i_copyStampData)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                //例外が発生している場合、処理を終了する
                CheckExceptionDisposed();

                // Because of the 'as' cast, both null and a stamp of another kind end up here and
                // raise ArgumentNullException.
                CDtStampDataImage copyStampData = i_copyStampData as CDtStampDataImage;
                if (copyStampData == null)
                {
                    System.ArgumentNullException ex = new System.ArgumentNullException("i_copyStampData", "画像スタンプデータ以外のインスタンスが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // The current stream is closed before it is replaced; if the source holds no
                // stream, this instance ends up with none.
                if (_ImageData != null)
                {
                    //すでに何かのイメージデータを持っていた場合は、開放しておく
                    _ImageData.Close();
                    _ImageData = null;
                }

                base.Copy(i_copyStampData);

                // Fields are assigned directly, which bypasses the property setters and therefore
                // updateID. m_correctedImagePath is not copied, so only the instance that created
                // a corrected TIFF ever deletes it.
                this._stampImagePath = copyStampData.ImageFile;
                this.m_stampOriginalName = copyStampData.m_stampOriginalName;
                this._imageScaling   = copyStampData.ImageScaling;
                this._zoomImage      = copyStampData.Zoom;
                this.ImageFileDirecoty = copyStampData.ImageFileDirecoty;
                this.Base64 = copyStampData.Base64;

                // The source bytes go into a new MemoryStream, so the two instances never share a
                // stream and closing one leaves the other intact; WriteTo copies the full buffer
                // regardless of the source position.
                if (copyStampData._ImageData != null)
                {
                    _ImageData = new MemoryStream();
                    copyStampData._ImageData.WriteTo(_ImageData);
                }
                this.ImageWidth                 = copyStampData.ImageWidth;
                this.ImageHeight                = copyStampData.ImageHeight;
                this.ImageHorizontalResolution  = copyStampData.ImageHorizontalResolution;
                this.ImageVerticalResolution    = copyStampData.ImageVerticalResolution;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 同値を確認する。
        /// </summary>
        /// <param name="obj">比較する対象</param>
        public override bool Equals(object obj)
        {
            bool rc = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                //例外が発生している場合、処理を終了する
                CheckExceptionDisposed();

                // Any non-image object, including null, yields false without reaching equalsStamp;
                // otherwise the full comparison also includes the disposed flag.
                CDtStampDataImage compData = obj as CDtStampDataImage;
                rc = (compData != null);

                if (rc)
                {
                    rc = equalsStamp(obj, false);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
            return rc;
        }

        /// <summary>
        /// 設定データが同値であるかを判定する。
        /// </summary>
        /// <param name="i_stampData">比較する対象</param>
        public override bool EqualsSettingsData(object i_stampData)
        {
            bool rc = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] {i_stampData});

                // Unlike Equals, this does not check for disposal or test the type first;
                // equalsStamp returns false for non-image input and skips the disposed flag.
                rc = equalsStamp(i_stampData, true);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] {rc});
            }

            return rc;
        }

        /// <summary>
        /// ハッシュ値の返却。
        /// 基底クラスのハッシュを返します。
        /// </summary>
        public override int GetHashCode()
        {
            // No image field is mixed into the hash; it comes entirely from the base
            // implementation.
            return base.GetHashCode();
        }

        /// <summary>
        /// スタンプ用のイメージファイルをロードして、データを保持しておく。
        /// </summary>
        public void LoadImage()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                //例外が発生している場合、処理を終了する
                CheckExceptionDisposed();

                // Loading happens only when no stream is held, so repeated calls do no work and
                // bytes restored from XML are never replaced from the file.
                if (_ImageData == null)
                {
                    // A missing file or an empty path is not an error here; _ImageData simply
                    // stays null and the dimensions are left unchanged.
                    if (File.Exists(this.ImageFile))
                    {
                        //イメージの読み込みは、カスタムデコーダを利用
                        System.Windows.Media.Imaging.BitmapSource bitmapSource = CDtImageConvert.ImageFile2BitmapSourceByBmpDecoder(this.ImageFile);

                        //TIFF形式でメモリに保存
                        System.Windows.Media.Imaging.BitmapEncoder encoder = new System.Windows.Media.Imaging.TiffBitmapEncoder();
                        // Whatever the source format, a single frame is written as TIFF, so a
                        // stream loaded from a file always holds TIFF bytes.
                        encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapSource));
                        _ImageData = new MemoryStream();
                        encoder.Save(_ImageData);
                        // Rewinding after Save lets readers of ImageData start at the first byte.
                        _ImageData.Seek(0, SeekOrigin.Begin);

                        // Size is in pixels and resolution in DPI as reported by the decoded
                        // source, e.g. a 300x200 image at 96 DPI gives 300, 200, 96 and 96.
                        this.ImageWidth = bitmapSource.PixelWidth;
                        this.ImageHeight = bitmapSource.PixelHeight;
                        this.ImageHorizontalResolution = bitmapSource.DpiX;
                        this.ImageVerticalResolution = bitmapSource.DpiY;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// スタンプ用のイメージ　データを解放する。
        /// </summary>
        public void ReleaseImage()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                //例外が発生している場合、処理を終了する
                CheckExceptionDisposed();

                // Each step is skipped when there is nothing to release, so a second call has no
                // further effect.
                if (_ImageData != null)
                {
                    _ImageData.Close();
                    _ImageData = null;
                }

                //修正TIFFファイルがあった場合は、削除しておく
                if (!string.IsNullOrEmpty(m_correctedImagePath))
                {
                    // The file is deleted only if it still exists, and the path is cleared either
                    // way so that later calls do not try again.
                    if (File.Exists(m_correctedImagePath))
                    {
                        File.Delete(m_correctedImagePath);
                    }
                    m_correctedImagePath = null;
                }

                //スカラーデータを初期化
                this.ImageWidth = 0;
                // Zero marks the dimensions as not yet known; the next ImageData read reloads from
                // ImageFile and sets them again.
                this.ImageHeight = 0;
                this.ImageHorizontalResolution = 0;
                this.ImageVerticalResolution = 0;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }

        }

        /// <summary>
        /// TIFFに対応してない形式の場合、異常になるため、
        /// TIFFファイルに修正して、その成否を返却する
        /// </summary>
        public bool CorrectImageForTiffFormat(string i_storeFolderPath)
        {
            bool rc = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] {i_storeFolderPath});

                //例外が発生している場合、処理を終了する
                CheckExceptionDisposed();

                // The target name comes from Id, e.g. folder C:\work with Id S01 gives
                // C:\work\S01.tiff.
                string saveFile = Path.Combine(i_storeFolderPath, Id) + ".tiff";

                // Reading ImageData loads the picture first if needed, so the conversion source is
                // the current in-memory TIFF stream.
                rc = CDtImageConvert.MemoryStream2TiffFile(saveFile, ImageData);
                if (rc)
                {
                    // On success the in-memory data is released and the stamp points at the new
                    // file; the ImageFile setter also sets the original name to the .tiff file
                    // name and calls updateID. On failure nothing changes and false is returned.
                    ReleaseImage();
                    m_correctedImagePath = saveFile;
                    ImageFile            = saveFile;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] {rc});
            }

            return rc;
        }

        /// <summary>
        /// stampフォルダにイメージを保存する。
        /// </summary>
        public void SaveImage()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                //例外が発生している場合、処理を終了する
                CheckExceptionDisposed();

                string imagePath = this._stampImagePath;
                // The saved name is Id plus the extension of the original name, e.g. folder
                // C:\stamp, Id S01 and original name logo.png give C:\stamp\S01.png.
                string savePath  = Path.Combine(this.ImageFileDirecoty, this.Id) + Path.GetExtension(this.m_stampOriginalName);

                // With no source path the in-memory data must exist; it is written in full, and
                // FileMode.Create replaces any file of that name.
                if (string.IsNullOrEmpty(imagePath))
                {
                    if (this._ImageData == null)
                    {
                        InvalidOperationException ex = new InvalidOperationException("画像スタンプに使用するイメージデータが存在しません");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }
                    using (FileStream fileStream = new FileStream(savePath, FileMode.Create))
                    {
                        this._ImageData.WriteTo(fileStream);
                    }
                }
                else if (imagePath != savePath)
                {
                    //パスが同じ場合は、新規ファイルの保存が済んでいると判断し、コピーはしない

                    File.Copy(imagePath, savePath);
                }
                // File.Copy runs without overwrite, so a different file already at savePath makes
                // it throw IOException before this line is reached. The stored path then moves to
                // savePath without updateID, and m_stampOriginalName keeps the name the user
                // chose.
                this._stampImagePath = savePath;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// xmlから作成した直後のイメージファイルのパスを解決する
        /// </summary>
        /// <param name="i_rootPath">データを保持しているフォルダのパス</param>
        public void InitializeImageFilePath(string i_rootPath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name, null);

                //例外が発生している場合、処理を終了する
                CheckExceptionDisposed();

                // Only relative paths are resolved, so calling this again after resolution changes
                // nothing and rooted paths are kept as they are.
                if (!Path.IsPathRooted(_stampImagePath))
                {
                    _stampImagePath = convertRelativePathToAbsolutePath(i_rootPath, _stampImagePath);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 最新の機能版を返却する
        /// </summary>
        protected override int LatestMajorVersion
        {
            // The base class reads these overrides; they return the same constants the constructor
            // used for XmlVersion.
            get
            {
                return IMAGE_MAJOR_VERSION;
            }
        }

        /// <summary>
        /// 最新の修正版を返却する
        /// </summary>
        protected override int LatestMinorVersion
        {
            get
            {
                return IMAGE_MINOR_VERSION;
            }
        }

        /// <summary>
        /// インスタンスの後始末を行う。
        /// </summary>
        /// <param name="i_disposing">i_disposingがtrueならば、マネージドとアンマネージド両方のリソースが解放される。
        /// falseならばアンマネージドリソースだけが解放される。 </param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] {i_disposing});

                // The m_disposed guard makes a second Dispose do nothing. When i_disposing is
                // false, nothing is released and the flag stays false.
                if (!m_disposed)
                {
                    if (i_disposing)
                    {
                        if (_ImageData != null)
                        {
                            _ImageData.Close();
                            _ImageData = null;
                        }

                        //作成した修正ファイルは削除する
                        if (!string.IsNullOrEmpty(m_correctedImagePath))
                        {
                            if (File.Exists(m_correctedImagePath))
                            {
                                File.Delete(m_correctedImagePath);
                            }

                            m_correctedImagePath = null;
                        }
                        
                        // From here on CheckExceptionDisposed throws in every method that calls
                        // it.
                        m_disposed = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
        }
        /// <summary>
        /// 例外の確認
        /// </summary>
        protected void CheckExceptionDisposed()
        {
            // Called at the start of most public methods. The exception's object name is the type
            // name followed by CheckExceptionDisposed, because GetCurrentMethod reports this
            // method and not its caller.
            if (m_disposed)
            {
                ObjectDisposedException e = new ObjectDisposedException(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                throw e;
            }
        }
    
        /// <summary>
        /// 絶対パスを相対パスに変換する。
        /// </summary>
        /// <param name="i_absolutePath"></param>
        /// <param name="i_basePath"></param>
        /// <returns></returns>
        protected static string convertAbsolutePathToRelativePath(string i_absolutePath, string i_basePath)
        {
            string rc = "";

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, null);
                // Combining with a dummy name and taking its directory normalizes the base, so
                // C:\data\stamps and C:\data\stamps\ both become C:\data\stamps. The separator
                // added next makes Uri treat it as a folder; without it, paths would be resolved
                // against its parent.
                var dummyPath    = Path.Combine(i_basePath, ("dummy"));
                var basePath     = Path.GetDirectoryName(dummyPath);
                var baseUri      = new System.Uri(basePath + Path.DirectorySeparatorChar);
                var convertedUri = new System.Uri(i_absolutePath);
                var uri          = baseUri.MakeRelativeUri(convertedUri);
                // MakeRelativeUri produces forward slashes, which are turned back into backslashes
                // for the stored path.
                rc               = uri.ToString().Replace("/", @"\");
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
            return rc;
        }

        /// <summary>
        /// 相対パスを絶対パスに変換する
        /// </summary>
        /// <param name="i_basePath"></param>
        /// <param name="i_relativePath"></param>
        /// <returns></returns>
        protected static string convertRelativePathToAbsolutePath(string i_basePath, string i_relativePath)
        {
            string rc = "";

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, null);
                var dummyPath    = Path.Combine(i_basePath, ("dummy"));
                var basePath     = Path.GetDirectoryName(dummyPath);
                var baseUri      = new System.Uri(basePath + Path.DirectorySeparatorChar);
                // Uri resolution applies the relative part to the folder and collapses . and ..
                // segments, e.g. ..\b.png against C:\data\stamps gives C:\data\b.png; LocalPath
                // turns the result back into a file-system path.
                var convertedUri = new System.Uri(baseUri, i_relativePath);
                rc               = convertedUri.LocalPath;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
            return rc;
        }

        /// <summary>
        /// スタンプで使用する項目で同値判定を行う。
        /// </summary>
        /// <param name="i_stampData">比較するスタンプ</param>
        /// <param name="i_isSettingsDataOnly">設定値のみ比較する場合はtrue</param>
        /// <returns>スタンプが同値ならばtrue</returns>
        protected override bool equalsStamp(object i_stampData, bool i_isSettingsDataOnly)
        {
            bool rc = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,"Argument1 = {0} : Argument2 = {1}",new object[] {i_stampData, i_isSettingsDataOnly});

                // compData stays null for non-image input; every later step is guarded by rc,
                // which is already false in that case, so no member of compData is read.
                CDtStampDataImage compData = i_stampData as CDtStampDataImage;

                rc = (compData != null);
                if (rc)
                {
                    rc = base.equalsStamp(i_stampData, i_isSettingsDataOnly);
                }
                // The disposed flag is compared only for full equality; a settings-only comparison
                // ignores it.
                if (!i_isSettingsDataOnly)
                {
                    if (rc)
                    {
                        rc = m_disposed.Equals(compData.m_disposed);
                    }
                }
                if (rc)
                {
                    // The paths are compared ordinally and case-sensitively, and null matches only
                    // null.
                    if (_stampImagePath == null)
                    {
                        rc = (compData._stampImagePath == null);
                    }
                    else
                    {
                        rc = _stampImagePath.Equals(compData._stampImagePath);
                    }
                }
                if (rc)
                {
                    // For the stream only its presence is checked, and only when this side has
                    // none; the stream contents are not compared.
                    if (_ImageData == null)
                    {
                        rc = (compData._ImageData == null);
                    }
                }
                // Dimensions are compared exactly, so a stamp whose image has been loaded differs
                // from an otherwise identical one that has not, whose values are still 0.
                if (rc)
                {
                    rc = this.ImageWidth.Equals(compData.ImageWidth);
                }
                if (rc)
                {
                    rc = this.ImageHeight.Equals(compData.ImageHeight);
                }
                if (rc)
                {
                    rc = this.ImageHorizontalResolution.Equals(compData.ImageHorizontalResolution);
                }
                if (rc)
                {
                    rc = this.ImageVerticalResolution.Equals(compData.ImageVerticalResolution);
                }
                if (rc)
                {
                    if (m_stampOriginalName == null)
                    {
                        rc = (compData.m_stampOriginalName == null);
                    }
                    else
                    {
                        rc = m_stampOriginalName.Equals(compData.m_stampOriginalName);
                    }
                }

                if (rc)
                {
                    rc = _imageScaling.Equals(compData._imageScaling);
                }

                if (rc)
                {
                    rc = _zoomImage.Equals(compData._zoomImage);
                }
                // ImageFileDirecoty is the last field checked; Base64 and m_correctedImagePath
                // take no part in the comparison.
                if (rc)
                {
                    if (ImageFileDirecoty == null)
                    {
                        rc = (compData.ImageFileDirecoty == null);
                    }
                    else
                    {
                        rc = ImageFileDirecoty.Equals(compData.ImageFileDirecoty);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] {rc});
            }
            return rc;
        }
    }

    /// <summary>
    /// Stamp data of image version upper exception
    /// </summary>
    [Serializable]
    [System.CLSCompliantAttribute(false)]
    public class CDtStampDataUpperVersionException : Selnevel.iW.Common.Exception.CIwException
    {
        /// <summary>
        /// construct method
        /// </summary>
        public CDtStampDataUpperVersionException()
            :base("", "BCM")
        {
        }
        /// <summary>
        ///  construct method
        /// </summary>
        /// <param name="i_message">text message</param>
        public CDtStampDataUpperVersionException(string i_message)
            :base(i_message, "BCM")
        {
        }
        /// <summary>
        /// construct method
        /// </summary>
        /// <param name="i_messgae">text message</param>
        /// <param name="i_innerException">Inner Exception</param>
        public CDtStampDataUpperVersionException(string i_messgae, Exception i_innerException)
            : base(i_messgae, 
                   i_innerException, 
                   "BCM")
        {
        }
        /// <summary>
        /// Convert to string method
        /// </summary>
        /// <returns>display message</returns>
        public override string ToString()
        {
            // Returns the base exception text prefixed with "Base : ", formatted with the current
            // culture.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
    }
}
