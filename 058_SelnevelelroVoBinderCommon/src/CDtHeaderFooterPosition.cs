/*
 * Holds one header or footer entry (text or image, with position, font, coordinates, numbering
 * settings and image scaling) and turns it into an XML fragment and back through CDtXmlSerializer.
 * Image bytes are kept lazily in a MemoryStream: LoadImage fills it from the file at ImageFilePath
 * as TIFF, and the Image getter triggers that on first read. When serializing, Base64 decides
 * whether the bytes themselves are embedded or only a path relative to ImageFileSaveDirectoryPath,
 * and ConvertHeaderFooterAreaImageFileRelativeToAbsolutely turns such a path back into an absolute
 * one after loading. SaveImage places the image in a folder under a GUID file name and then drops
 * the in-memory copy. After Dispose, LoadImage, ReleaseImage and SaveImage throw
 * ObjectDisposedException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Media.Imaging;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.DocumentModel.Common;
using System.Xml;
using System.Drawing;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Common
{
	/// <summary>
	/// ヘッダーフッターオブジェクトクラス
	/// </summary>
	[Serializable]
	public class CDtHeaderFooterPosition : IDtXmlSerializable, IDisposable
	{
		#region Constants

		/// <summary>
		/// Written first into every fragment; DeserializeXml reads the remaining elements only when
		/// the stored major number is not above this one, so "1.0" or "1.9" data loads while "2.0"
		/// data leaves every field at its current value.
		/// </summary>
		static private readonly string VERSION = "1.1";
		static private readonly string LOG_CLASS_NAME = typeof(CDtHeaderFooterPosition).Name;

		static private readonly string XML_ELEMENTNAME_VERSION = "Version";
		static private readonly string XML_ELEMENTNAME_POSITION = "Position";
		static private readonly string XML_ELEMENTNAME_TEXT = "Text";
		static private readonly string XML_ELEMENTNAME_FONTSETTINGS = "FontSettings";
		static private readonly string XML_ELEMENTNAME_COORDINATES = "Coordinates";
		static private readonly string XML_ELEMENTNAME_NUMBERSETTINGS = "NumberSettings";
		static private readonly string XML_ELEMENTNAME_IMAGE_DATA = "Image";
		static private readonly string XML_ELEMENTNAME_IMAGE_FILE_PATH = "ImageFilePath";
		static private readonly string XML_ELEMENTNAME_ORIGINAL_FILE_NAME = "OriginalFileName";
		static private readonly string XML_ELEMENTNAME_IMAGE_SCALING_TYPE = "ImageScalingType";
		static private readonly string XML_ELEMENTNAME_DRAWING_DATA_TYPE = "DrawingDataType";
		static private readonly string XML_ELEMENTNAME_SCALE = "Scale";
		static private readonly string XML_ELEMENTNAME_IMAGE_ID = "ImageID";

		#endregion

		#region Fields

		/// <summary>
		/// Backing store for Coordinates, created in the constructor; DeserializeXml may replace
		/// the whole instance, which is why the property copies X and Y instead of handing this
		/// object out.
		/// </summary>
		private CDtPoint _coordinates = null;

		#endregion

		#region Properties

		/// <summary> 位置列挙型 </summary>
		public enum DtPosition
		{
			None = 0,
			Left = 1,
			Center = 2,
			Right = 3
		}

		/// <summary> 表示位置列挙型 </summary>
		public DtPosition Position { get; set; }

		/// <summary> テキスト </summary>
		public string Text { get; set; }

		/// <summary> フォント </summary>
		public CDtFontSettings FontSettings { get; set; }

		/// <summary> 表示座標 </summary>
		public Point Coordinates
		{
			// Builds a new Point on each read, so changing the returned value leaves this object
			// unchanged; assign Coordinates to move the entry.
			get
			{
				return new Point(_coordinates.X, _coordinates.Y);
			}
			set
			{
				_coordinates.X = value.X;
				_coordinates.Y = value.Y;
			}
		}

		/// <summary> 番号設定 </summary>
		public CDtHeaderFooterNumberSettings NumberSettings { get; set; }

		/// <summary>
		/// When true, SerializeXml embeds the image bytes; when false it writes only the image
		/// path.
		/// </summary>
		public bool Base64 { get; set; }
		/// <summary>
		/// Loads on first read and can still return null when ImageFilePath names no existing file.
		/// The stream returned is the one this object owns, so ReleaseImage or Dispose closes it
		/// under any caller still holding it.
		/// </summary>
		public System.IO.Stream Image
		{
			get
			{
				if (m_image == null)
				{
					LoadImage();
				}
				return m_image;
			}
		}
		/// <summary>
		/// The setter also derives m_originalFileName from the file-name part, e.g.
		/// "C:\img\logo.bmp" gives "logo.bmp"; a null or empty path is copied through unchanged.
		/// </summary>
		public string ImageFilePath
		{
			get
			{
				return m_imageFilePath;
			}
			set
			{
				m_imageFilePath = value;
				if (!string.IsNullOrEmpty(value))
				{
					m_originalFileName = Path.GetFileName(m_imageFilePath);
				}
				else
				{
					m_originalFileName = value;
				}
			}
		}

		public enum DtHeaderFooterImageScalingType
		{
			None = 0,
			OriginalSize = 1,
			Free = 2
		}
		public DtHeaderFooterImageScalingType ImageScalingType { get; set; }

		public enum DtHeaderFooterDrawingDataType
		{
			None = 0,
			Text = 1,
			Image = 2
		}
		public DtHeaderFooterDrawingDataType DrawingDataType { get; set; }
		public int Scale { get; set; }

		/// <summary>
		/// The size and resolution values are set only when image bytes are decoded (LoadImage,
		/// embedded data in DeserializeXml, Clone); otherwise they stay 0.
		/// </summary>
		public int ImageWidth { get; internal set; }
		public int ImageHeight { get; internal set; }
		public double ImageHorizontalResolution { get; internal set; }
		public double ImageVerticalResolution { get; internal set; }
		public Guid ImageID { get; set; }
		/// <summary>
		/// Base folder for relative image paths: SerializeXml relativizes against it when Base64 is
		/// false, and ConvertHeaderFooterAreaImageFileRelativeToAbsolutely sets it.
		/// </summary>
		public string ImageFileSaveDirectoryPath { get; set; }
		#endregion

		#region Private Fields
		private bool m_disposed = false;
		/// <summary>
		/// Null means no image is held in memory; this object closes the stream in ReleaseImage.
		/// </summary>
		private MemoryStream m_image = null;
		private string m_imageFilePath = string.Empty;
		/// <summary>
		/// File-name part of the image; SaveImage looks for a file of this name in the save folder
		/// before writing a new copy, and it is serialized as its own element.
		/// </summary>
		private string m_originalFileName = string.Empty;
		#endregion

		///----------------------------------------------------------------------
		///
		/// <summary>
		/// コンストラクタ
		/// </summary>
		///
		///----------------------------------------------------------------------
		public CDtHeaderFooterPosition()
		{
			// フィールドの初期化
			this.Text = string.Empty;
			// The sub-objects are created here so that Equals, Clone and Coordinates can use them
			// on a fresh instance.
			this.FontSettings = new CDtFontSettings();
			this.NumberSettings = new CDtHeaderFooterNumberSettings();
			this._coordinates = new CDtPoint();
			this.m_disposed = false;
			this.m_image = null;
			this.m_imageFilePath = string.Empty;
			this.m_originalFileName = string.Empty;
			this.Base64 = false;
			this.ImageScalingType = DtHeaderFooterImageScalingType.None;
			// A new entry draws text by default, not None.
			this.DrawingDataType = DtHeaderFooterDrawingDataType.Text;
			this.Scale = 0;
			this.ImageID = Guid.Empty;
		}

		///----------------------------------------------------------------------
		///
		/// <summary>
		/// クラスシリアライズ
		/// </summary>
		/// <returns>シリアライズ結果</returns>
		/// 
		///----------------------------------------------------------------------
		public string SerializeXml()
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Version is written first; DeserializeXml reads nothing else unless this element
				// is present.
				builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_VERSION, VERSION));

				builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_POSITION, this.Position));
				builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_TEXT, this.Text));
				builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_FONTSETTINGS, this.FontSettings));
				builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_COORDINATES, this._coordinates));
				builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_NUMBERSETTINGS, this.NumberSettings));
				builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_IMAGE_ID, this.ImageID));

				// LoadImage pulls the bytes from the file if they are not yet in memory; when no
				// file exists and nothing is loaded, no Image element is written at all.
				if (this.Base64)
				{
					LoadImage();
					if (m_image != null)
					{
						// ToArray copies the whole buffer whatever the stream's current position.
						byte[] image = m_image.ToArray();
						builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_IMAGE_DATA, image));
					}
				}
				else
				{
					// In path mode the ImageFilePath element is always written, as an empty string
					// when no path is set.
					string imagePath = string.Empty;
					if (!string.IsNullOrEmpty(this.ImageFilePath))
					{
						// Example: "D:\doc\img\a.bmp" with save directory "D:\doc" is written as
						// "img\a.bmp".
						imagePath = convertAbsolutePathToRelativePath(this.ImageFilePath, this.ImageFileSaveDirectoryPath);
					}
					builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_IMAGE_FILE_PATH, imagePath));
				}

				// The original file name is written in both modes, so it survives even when the
				// stored path is a GUID name.
				builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ORIGINAL_FILE_NAME, this.m_originalFileName));
				builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_IMAGE_SCALING_TYPE, this.ImageScalingType));
				builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_DRAWING_DATA_TYPE, this.DrawingDataType));
				builder.Append(CDtXmlSerializer.ToXml(XML_ELEMENTNAME_SCALE, this.Scale));
			}
			finally
			{
			}

			return builder.ToString();
		}
		///----------------------------------------------------------------------
		///
		/// <summary>
		/// クラスデシリアライズ
		/// </summary>
		/// <param name="i_element">デシリアライズオブジェクト</param>
		///
		///----------------------------------------------------------------------
		public void DeserializeXml(XmlNode i_element)
		{
			try
			{
				object obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_VERSION);
				if (obj != null)
				{
					// A malformed version string makes the Version constructor throw, and the
					// exception leaves this method, because the finally block does not catch it.
					Version ver = new Version((string)obj);
					Version defVer = new Version(VERSION);
					// Only the major number is compared, so minor differences are accepted.
					if (ver.Major <= defVer.Major)
					{
						obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_POSITION);
						if (obj != null)
						{
							Position = (DtPosition)obj;
						}

						obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_TEXT);
						if (obj != null)
						{
							Text = obj as string;
						}

						obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_FONTSETTINGS);
						if (obj != null)
						{
							FontSettings = (obj as CDtFontSettings);
						}

						obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_COORDINATES);
						if (obj != null)
						{
							// The stored coordinates may come back as a CDtPoint, which replaces
							// _coordinates outright, or as a Point, which is copied into the
							// existing instance; any other type makes the cast throw.
							CDtPoint pos = obj as CDtPoint;
							if (pos == null)
							{
								Coordinates = (Point)obj;
							}
							else
							{
								_coordinates = pos;
							}
						}

						obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_NUMBERSETTINGS);
						if (obj != null)
						{
							NumberSettings = obj as CDtHeaderFooterNumberSettings;
						}

						obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_IMAGE_ID);
						if (obj != null)
						{
							ImageID = (Guid)obj;
						}
						// Embedded bytes become the in-memory image, and System.Drawing decodes
						// them once to fill size and DPI; the Bitmap is disposed but the stream
						// stays open as m_image.
						obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_IMAGE_DATA);
						if (obj != null)
						{
							byte[] byteImage = (byte[])obj;
							m_image = new System.IO.MemoryStream(byteImage);
							using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(m_image))
							{
								ImageWidth = image.Width;
								ImageHeight = image.Height;
								ImageHorizontalResolution = image.HorizontalResolution;
								ImageVerticalResolution = image.VerticalResolution;
							}
						}

						// The path is read after the image data, and its setter overwrites
						// m_originalFileName, so the OriginalFileName element read next must
						// follow it to take effect. The path may still be relative here.
						obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_IMAGE_FILE_PATH);
						if (obj != null)
						{
							ImageFilePath = obj as string;
						}

						obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ORIGINAL_FILE_NAME);
						if (obj != null)
						{
							m_originalFileName = obj as string;
						}

						obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_IMAGE_SCALING_TYPE);
						if (obj != null)
						{
							ImageScalingType = (DtHeaderFooterImageScalingType)obj;
						}

						obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_DRAWING_DATA_TYPE);
						if (obj != null)
						{
							DrawingDataType = (DtHeaderFooterDrawingDataType)obj;
						}
						obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_SCALE);
						if (obj != null)
						{
							Scale = (int)obj;
						}
					}
				}
			}
			finally
			{
			}
		}

		///----------------------------------------------------------------------
		///
		/// <summary>
		/// 文字列変換
		/// </summary>
		/// <returns>文字列変換の結果</returns>
		/// 
		///----------------------------------------------------------------------
		public override string ToString()
		{
			// Includes m_image directly, so only the stream's object text appears, not its
			// contents.
			string ret = string.Empty;
			try
			{
				StringBuilder builder = new StringBuilder();
				builder.AppendFormat(CultureInfo.CurrentCulture, "( ");
				builder.AppendFormat(CultureInfo.CurrentCulture, "Position: {0}", this.Position);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", Text: {0}", this.Text);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", FontSettings: {0}", this.FontSettings);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", Coordinates: {0}", this.Coordinates);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", NumberSettings: {0}", this.NumberSettings);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", Base64: {0}", this.Base64);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", m_image: {0}", this.m_image);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", ImageFilePath: {0}", this.ImageFilePath);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", ImageScalingType: {0}", this.ImageScalingType);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", DrawingDataType: {0}", this.DrawingDataType);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", Scale: {0}", this.Scale);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", ImageWidth: {0}", this.ImageWidth);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", ImageHeight: {0}", this.ImageHeight);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", ImageHorizontalResolution: {0}", this.ImageHorizontalResolution);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", ImageVerticalResolution: {0}", this.ImageVerticalResolution);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", ImageID: {0}", this.ImageID);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", ImageFileSaveDirectoryPath: {0}", this.ImageFileSaveDirectoryPath);
				builder.AppendFormat(CultureInfo.CurrentCulture, " )");
				ret = builder.ToString();
			}
			catch (Exception)
			{
				ret = string.Empty;
				throw;
			}
			return ret;
		}

		/// <summary>
		/// Compares members in order and stops at the first mismatch. Image contents are not
		/// compared: the image check only requires both objects to hold a stream or both to lack
		/// one. Base64, m_originalFileName, ImageFileSaveDirectoryPath and the size fields are not
		/// compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool ret = false;
			try
			{
				CDtHeaderFooterPosition a_obj = obj as CDtHeaderFooterPosition;

				ret = (a_obj != null);
				if (ret)
				{
					ret = this.Position.Equals(a_obj.Position);
				}
				if (ret)
				{
					ret = this.Text.Equals(a_obj.Text);
				}
				if (ret)
				{
					ret = this.FontSettings.Equals(a_obj.FontSettings);
				}
				if (ret)
				{
					ret = this.Coordinates.Equals(a_obj.Coordinates);
				}
				if (ret)
				{
					ret = this.NumberSettings.Equals(a_obj.NumberSettings);
				}
				if (ret)
				{
					ret = this.ImageID.Equals(a_obj.ImageID);
				}
				if (ret)
				{
					bool bRet = false;
					if (this.m_image == null && a_obj.m_image == null)
					{
						bRet = true;
					}
					else if (this.m_image != null && a_obj.m_image != null)
					{
						bRet = true;
					}
					ret = bRet;
				}
				if (ret)
				{
					ret = this.ImageFilePath.Equals(a_obj.ImageFilePath);
				}
				if (ret)
				{
					ret = this.ImageScalingType.Equals(a_obj.ImageScalingType);
				}
				if (ret)
				{
					ret = this.DrawingDataType.Equals(a_obj.DrawingDataType);
				}
				if (ret)
				{
					ret = this.Scale.Equals(a_obj.Scale);
				}
			}
			finally
			{
			}
			return ret;
		}

		/// <summary>
		/// Combines member hashes with XOR and skips null references; entry and the result are
		/// logged.
		/// </summary>
		public override int GetHashCode()
		{
			int ret = 0;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null, new Object[] { });
				ret = ret ^ this.Position.GetHashCode();
				if (this.Text != null)
				{
					ret = ret ^ this.Text.GetHashCode();
				}
				if (this.FontSettings != null)
				{
					ret = ret ^ this.FontSettings.GetHashCode();
				}
				ret = ret ^ this.Coordinates.GetHashCode();
				if (this.NumberSettings != null)
				{
					ret = ret ^ this.NumberSettings.GetHashCode();
				}
				ret = ret ^ this.ImageID.GetHashCode();
				if (this.m_image != null)
				{
					ret = ret ^ this.m_image.GetHashCode();
				}
				if (this.ImageFilePath != null)
				{
					ret = ret ^ this.ImageFilePath.GetHashCode();
				}
				ret = ret ^ this.ImageScalingType.GetHashCode();
				ret = ret ^ this.DrawingDataType.GetHashCode();
				ret = ret ^ this.Scale.GetHashCode();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name
					, "Return = {0}"
					, new Object[] { ret });
			}
			return ret;
		}

		/// <summary>
		/// Deep-copies the font and number settings through their own Clone and copies the image
		/// bytes into a new stream that the clone owns.
		/// </summary>
		public CDtHeaderFooterPosition Clone()
		{
			CDtHeaderFooterPosition ret = null;
			ret = new CDtHeaderFooterPosition();
			ret.Position = this.Position;
			ret.Text = this.Text;
			ret.FontSettings = this.FontSettings.Clone();
			ret.Coordinates = this.Coordinates;
			ret.NumberSettings = this.NumberSettings.Clone();
			ret.ImageID = this.ImageID;
			ret.Base64 = this.Base64;
			if (this.m_image != null)
			{
				ret.m_image = new MemoryStream();
				// WriteTo copies the whole buffer, and the copy is rewound before decoding so the
				// Bitmap reads from the first byte.
				this.m_image.WriteTo(ret.m_image);
				ret.m_image.Seek(0, SeekOrigin.Begin);
				using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(ret.m_image))
				{
					ret.ImageWidth = image.Width;
					ret.ImageHeight = image.Height;
					ret.ImageHorizontalResolution = image.HorizontalResolution;
					ret.ImageVerticalResolution = image.VerticalResolution;
				}
			}
			// Setting ImageFilePath recomputes m_originalFileName from the path, so the next line
			// copies the source value over it to keep the two objects alike.
			ret.ImageFilePath = this.ImageFilePath;
			ret.m_originalFileName = this.m_originalFileName;
			ret.ImageScalingType = this.ImageScalingType;
			ret.DrawingDataType = this.DrawingDataType;
			ret.Scale = this.Scale;
			ret.ImageFileSaveDirectoryPath = this.ImageFileSaveDirectoryPath;
			return ret;
		}
		/// <summary>
		/// Disposes the image and suppresses finalization; errors are logged and rethrown.
		/// </summary>
		public void Dispose()
		{
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Dispose");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(methodName, null, new Object[] { });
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
				CDtDefines.LOGGER.LogFunctionEnd(methodName, null, new Object[] { });
			}
		}

		/// <summary>
		/// Headerフッター領域の画像の読込
		/// </summary>
		public void LoadImage()
		{
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("LoadImage");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(methodName, null, new Object[] { });
				// Does nothing when an image is already held or when the file is missing;
				// File.Exists returns false for a null or empty path, so no exception is thrown
				// then.
				CheckExceptionDisposed();
				if (m_image == null)
				{
					if (File.Exists(ImageFilePath))
					{
						// Whatever the source format, the bytes are re-encoded as a single-frame
						// TIFF; size and DPI come from the decoded bitmap, and the stream is
						// rewound so readers start at byte 0.
						BitmapSource bitmapSource = CDtImageConvert.ImageFile2BitmapSourceByBmpDecoder(ImageFilePath);
						BitmapEncoder encoder = new TiffBitmapEncoder();
						encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
						m_image = new MemoryStream();
						encoder.Save(m_image);
						m_image.Seek(0, SeekOrigin.Begin);
						ImageWidth = bitmapSource.PixelWidth;
						ImageHeight = bitmapSource.PixelHeight;
						ImageHorizontalResolution = bitmapSource.DpiX;
						ImageVerticalResolution = bitmapSource.DpiY;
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
				CDtDefines.LOGGER.LogFunctionEnd(methodName, null, new Object[] { });
			}
		}

		/// <summary>
		/// Headerフッター領域の画像の解放
		/// </summary>
		public void ReleaseImage()
		{
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ReleaseImage");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(methodName, null, new Object[] { });
				// After release, the next read of Image loads the file again from ImageFilePath.
				CheckExceptionDisposed();

				if (m_image != null)
				{
					m_image.Close();
					m_image = null;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(methodName, null, new Object[] { });
			}
		}

		/// <summary>
		/// Places the image in i_saveFolderPath: when no path and no image exist, ImageID is
		/// cleared; when a file with the original name already exists there, ImageFilePath is
		/// pointed at it and nothing is written; otherwise the image is stored as
		/// "&lt;guid&gt;&lt;ext&gt;", taking the extension from the original name, e.g. "logo.png"
		/// becomes a GUID name ending in ".png".
		/// </summary>
		public void SaveImage(string i_saveFolderPath, bool i_useNewGuid)
		{
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("SaveImage");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}"
					, new Object[] { i_saveFolderPath, i_useNewGuid });
				CheckExceptionDisposed();
				if (string.IsNullOrEmpty(this.ImageFilePath) && m_image == null)
				{
					ImageID = Guid.Empty;
				}
				else
				{
					string liveImagePath = Path.Combine(i_saveFolderPath, m_originalFileName);
					if (!File.Exists(liveImagePath))
					{
						// 同ファイルが生きているパスに族内場合、
						// 生存ファイル内の画像を使用するため、新規コピーは行わない。

						Guid id = Guid.Empty;
						// i_useNewGuid chooses between a fresh GUID and the current ImageID for
						// the file name; either way ImageID ends up naming the file.
						if (i_useNewGuid)
						{
							id = Guid.NewGuid();
						}
						else
						{
							id = ImageID;
						}

						string fileName = id.ToString() + Path.GetExtension(liveImagePath);
						string path = Path.Combine(i_saveFolderPath, fileName);
						this.ImageID = id;
						// In-memory bytes are written in preference to copying the file;
						// FileMode.Create overwrites an existing target, while File.Copy without
						// overwrite throws if the target exists.
						if (m_image != null)
						{
							using (var fileStream = new FileStream(path, FileMode.Create))
							{
								m_image.WriteTo(fileStream);
							}
						}
						else if (File.Exists(this.ImageFilePath))
						{
							File.Copy(this.ImageFilePath, path);
						}
						// Through the setter this also sets m_originalFileName to the GUID file
						// name.
						this.ImageFilePath = path;
					}
					else
					{
						this.ImageFilePath = liveImagePath;
					}
					// Once the image is on disk the in-memory stream is released; LoadImage can
					// read it back later.
					if (File.Exists(ImageFilePath))
					{
						ReleaseImage();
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
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null, new Object[] { });
			}
		}

		/// <summary>
		/// 相対パスを絶対パスに変換する
		/// </summary>
		/// <param name="i_basePath">ファイルルート</param>
		public void ConvertHeaderFooterAreaImageFileRelativeToAbsolutely(string i_basePath)
		{
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ConvertHeaderFooterAreaImageFileRelativeToAbsolutely");
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0}", new Object[] { i_basePath });
				// Stores the base folder so a later SerializeXml relativizes against the same
				// folder.
				this.ImageFileSaveDirectoryPath = i_basePath;
				// Combining with a placeholder name and taking the directory normalizes a trailing
				// separator, e.g. "D:\doc\" and "D:\doc" both give "D:\doc"; the separator is
				// appended again so Uri treats the base as a folder.
				string basePath = Path.GetDirectoryName(Path.Combine(i_basePath, "dummy"));
				Uri baseUri = new Uri(basePath + Path.DirectorySeparatorChar.ToString());
				// A relative path such as "img\a.bmp" resolves to "D:\doc\img\a.bmp"; an absolute
				// path is returned as it is, and LocalPath gives it back in file-system form.
				Uri fileUri = new Uri(baseUri, this.ImageFilePath);
				this.ImageFilePath = fileUri.LocalPath;
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, null, new Object[] { });
			}
		}

		protected virtual void Dispose(bool i_disposing)
		{
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Dispose");
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0}", new Object[] { i_disposing });
				// Releases the image and sets m_disposed only when called with i_disposing true;
				// later calls do nothing.
				if (!m_disposed)
				{
					if (i_disposing)
					{
						ReleaseImage();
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
				CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, null, new Object[] { });
			}
		}
		/// <summary>
		/// Throws ObjectDisposedException named after this method once Dispose has run, logging its
		/// message first.
		/// </summary>
		private void CheckExceptionDisposed()
		{
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CheckExceptionDisposed");
			if (m_disposed)
			{
				ObjectDisposedException objDisposedException = new ObjectDisposedException(methodName);
				CDtDefines.LOGGER.LogError("{0}", new Object[] { objDisposedException.Message });
				throw objDisposedException;
			}
		}

		/// <summary>
		/// 絶対パスを相対パスに変換する
		/// </summary>
		/// <param name="i_absolutePath">変換元絶対パス</param>
		/// <param name="i_basePath">ファイルルートパス</param>
		/// <returns>相対パス</returns>
		private static string convertAbsolutePathToRelativePath(string i_absolutePath, string i_basePath)
		{
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("convertAbsolutePathToRelativePath");
			string ret = string.Empty;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", new Object[] { i_absolutePath, i_basePath });
				// The base is normalized as in
				// ConvertHeaderFooterAreaImageFileRelativeToAbsolutely so both conversions use the
				// same folder form.
				string basePath = Path.GetDirectoryName(Path.Combine(i_basePath, "dummy"));
				Uri baseUri = new Uri(basePath + Path.DirectorySeparatorChar.ToString());
				// A GetFullPath failure is logged and swallowed, leaving the path as given; if
				// that string is not absolute, the Uri constructor below throws and the outer
				// handler logs and rethrows.
				try
				{
					i_absolutePath = Path.GetFullPath(i_absolutePath);
				}
				catch (Exception ex)
				{
					CDtDefines.LOGGER.LogErrorException(ex);
				}
				Uri fileUri = new Uri(i_absolutePath);
				Uri relativeUri = baseUri.MakeRelativeUri(fileUri);
				// MakeRelativeUri yields a forward-slash form, which is turned into backslashes to
				// match Windows paths.
				ret = relativeUri.ToString().Replace("/", "\\");
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", new Object[] { ret });
			}
			return ret;
		}
	}
}
