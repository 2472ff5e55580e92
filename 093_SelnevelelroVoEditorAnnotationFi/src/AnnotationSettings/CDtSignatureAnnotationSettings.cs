/*
 * Settings for signature annotations, holding seal data, the seal image path, a flag and a base
 * size. The class derives directly from the shared base class, so it has no popup settings and no
 * GetPropertyValue or ToXml of its own. Clone copies the inherited values and then sets this
 * class's fields directly, bypassing the properties.
 */
namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.FileControl.Common;

    /// <summary>
    /// 注釈個別設定情報(Signature-注釈)
    /// </summary>
    [System.CLSCompliant(false)]
    public sealed class CDtSignatureAnnotationSettings : CDtAbstractAnnotationSettings
    {
        private CDtESealData _esealData;
        private string _esealDataImagePath;
        private bool _isWarrant;
        /// <summary>
        /// Size is a struct, so Clone copies this value and does not share it.
        /// </summary>
        private Size _baseSizeForFixed;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSignatureAnnotationSettings()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_type">対象の注釈種別</param>
        public CDtSignatureAnnotationSettings(AnnotationTypes i_type)
            : base(i_type)
        {
        }

        /// <summary>
        /// ESealData を取得または設定します。
        /// </summary>
        /// <value>ESealData</value>
        public CDtESealData ESealData
        {
            get
            {
                return _esealData;
            }

            set
            {
                _esealData = value;
            }
        }

        /// <summary>
        /// ESealDataImagePath を取得または設定します。
        /// </summary>
        /// <value>ESealDataImagePath</value>
        public string ESealDataImagePath
        {
            get
            {
                return _esealDataImagePath;
            }

            set
            {
                _esealDataImagePath = value;
            }
        }

        /// <summary>
        /// WARRANT使用フラグ
        /// </summary>
        public bool IsWarrant
        {
            get
            {
                return _isWarrant;
            }

            set
            {
                _isWarrant = value;
            }
        }

        /// <summary>
        /// 固定サイズ用の基準になるESealのサイズ
        /// </summary>
        public Size BaseSizeForFixed
        {
            get
            {
                return _baseSizeForFixed;
            }

            set
            {
                _baseSizeForFixed = value;
            }
        }

        /// <summary>
        /// 内容を複製したインスタンスを返します。
        /// </summary>
        /// <returns>クラスのインスタンス</returns>
        public CDtSignatureAnnotationSettings Clone()
        {
            // The default stroke values come from the type constructor and are not copied. Opacity
            // is copied through ColorTransparent, so it ends as the rounded value.
            CDtSignatureAnnotationSettings result = new CDtSignatureAnnotationSettings(this.AnnotationType); 

            result.ColorOpacity = this.ColorOpacity;
            result.ColorTransparent = this.ColorTransparent;
            if (this.ShapeSettings != null)
            {
                result.ShapeSettings = this.ShapeSettings.Clone();
            }

            // On every branch the image path is copied, and the seal data is cloned only when it
            // is not null; when it is null, the copy's seal data stays null.
            if (this._esealData != null || string.IsNullOrEmpty(this._esealDataImagePath) == true)
            {
                if (this._esealData != null)
                {
                    // The cast with "as" gives null if Clone returns an object that is not a
                    // CDtESealData.
                    result._esealData = this._esealData.Clone() as CDtESealData;
                }

                result._esealDataImagePath = this._esealDataImagePath;
            }
            else
            {
                result._esealDataImagePath = this._esealDataImagePath;
            }

            // Assigned to the fields directly rather than through the properties, which has the
            // same effect here because the setters only store the value.
            result._baseSizeForFixed = this._baseSizeForFixed;
            result._isWarrant = this._isWarrant;

            result.UseLogonName = this.UseLogonName;
            result.Author = this.Author;

            return result;
        }

        /// <summary>
        /// 文字列を出力する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            string result = string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} ESealData: {1} ESealDataImagePath: {2} IsWarrant: {3} BaseSizeForFixed: {4}",
                base.ToString(),
                ESealData,
                ESealDataImagePath,
                IsWarrant,
                BaseSizeForFixed);

            return result;
        }
    }
}
