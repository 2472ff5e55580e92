/*
 * Settings for image annotations, adding the image, its source file path, a stamp ID, a preview
 * size and a placement flag to the popup settings. ToXml adds the file name and stamp ID to the
 * inherited fragment. Clone builds a new instance of the same annotation type and copies the
 * fields one by one, with separate copies of the shape settings, the popup settings and the image.
 */
namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Windows;
    using System.Windows.Media;
    using System.Xml;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.FileControl.CDtDefines;

    /// <summary>
    /// 注釈個別設定情報(Image-注釈)
    /// </summary>
    [System.CLSCompliant(false)]
    public sealed class CDtImageAnnotationSettings : CDtAbstractUsePopupAnnotationSettings
    {
        private ImageSource _imageSource;
        private string _sourceFile;
        /// <summary>
        /// Starts as an empty string rather than null, so ToXml can call ToString on it for
        /// instances that never set it.
        /// </summary>
        private string _stampID = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtImageAnnotationSettings()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_type">対象の注釈種別</param>
        public CDtImageAnnotationSettings(AnnotationTypes i_type)
            : base(i_type)
        {
        }

        /// <summary>
        /// ImageSource を取得または設定します。
        /// </summary>
        /// <value>ImageSource</value>
        public ImageSource ImageSource
        {
            get
            {
                return _imageSource;
            }

            set
            {
                _imageSource = value;
            }
        }

        /// <summary>
        /// SourceFile を取得または設定します。
        /// </summary>
        /// <value>SourceFile</value>
        public string SourceFile
        {
            get
            {
                return _sourceFile;
            }

            set
            {
                _sourceFile = value;
            }
        }

        /// <summary>
        /// StampID を取得または設定します。
        /// </summary>
        /// <value>StampID</value>
        public string StampID
        {
            get
            {
                return _stampID;
            }

            set
            {
                _stampID = value;
            }
        }

        /// <summary>
        /// プレビューサイズを取得または設定します。
        /// </summary>
        /// <value>PreviewSize</value>
        public Size PreviewSize
        {
            get;
            set;
        }

        /// <summary>
        /// Placement中かどうか
        /// </summary>
        public bool IsPlacement
        {
            get;
            set;
        }

        /// <summary>
        /// 文字列を出力する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            string result = string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} ImageSource: {1} SourceFile: {2} StampID: {3} PreviewSize: {4} IsPlacement: {5}",
                base.ToString(),
                ImageSource,
                SourceFile,
                StampID,
                PreviewSize,
                IsPlacement);

            return result;
        }

        /// <summary>
        /// XML形式の文字列へ変換する
        /// </summary>
        /// <returns>XML形式の文字列へ変換された文字列を含む CDtImageAnnotationSettings クラスのインスタンス</returns>
        public override string ToXml()
        {
            string strXml = string.Empty;
            try
            {
                // The inherited fragment, which includes the base type, opacity and shape
                // settings, comes first and is followed by a newline; the image elements are then
                // appended from a second writer.
                strXml += base.ToXml() + "\n";

                StringBuilder strXmlBuilder = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.Encoding = Encoding.UTF8;
                settings.Indent = true;

                using (XmlWriter writer = XmlWriter.Create(strXmlBuilder, settings))
                {
                    // Only the last path segment is stored: for example, a SourceFile of
                    // "C:\\img\\a.png" is written as "a.png". A null SourceFile gives a null file
                    // name.
                    string fileName = Path.GetFileName(SourceFile);
                    CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.FileName.ToString(), fileName);
                    CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.StampID.ToString(), this.StampID.ToString());
                }

                // The builder is read after the using block, so the disposed writer has already
                // flushed its output.
                strXml += strXmlBuilder.ToString();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return strXml;
        }
        
        /// <summary>
        /// 内容を複製したインスタンスを返します。
        /// </summary>
        /// <returns>クラスのインスタンス</returns>
        public CDtImageAnnotationSettings Clone()
        {
            // The constructor that takes a type sets the default stroke values to 0, 0 and a
            // transparent brush; those values are not copied from this instance.
            CDtImageAnnotationSettings result = new CDtImageAnnotationSettings(this.AnnotationType);

            result.ColorOpacity = this.ColorOpacity;
            // Setting the percentage after the opacity overwrites that opacity with the rounded
            // value. For example, an opacity of 0.555 becomes a percentage of 44, and the copy
            // ends with an opacity of 0.56.
            result.ColorTransparent = this.ColorTransparent;
            result.SourceFile = this.SourceFile; 
            result.StampID = this.StampID; 
            if (this.ShapeSettings != null)
            {
                result.ShapeSettings = this.ShapeSettings.Clone();
            }

            if (this.ImageSource != null)
            {
                // A non-null image is copied with CloneCurrentValue rather than shared; a null
                // image stays null.
                result.ImageSource = this.ImageSource.CloneCurrentValue();
            }
            else
            {
                result.ImageSource = null;
            }

            // The popup settings are copied through the helper in the base class, and the
            // alignment and line height are copied directly.
            result.PopupTextProperty = this.ClonePopup();
            result.PopupTextLineHeight = this.PopupTextLineHeight;
            result.PopupTextAlignment = this.PopupTextAlignment;

            result.PreviewSize = this.PreviewSize;
            result.IsPlacement = this.IsPlacement;

            result.UseLogonName = this.UseLogonName;
            result.Author = this.Author;

            return result;
        }
    }
}
