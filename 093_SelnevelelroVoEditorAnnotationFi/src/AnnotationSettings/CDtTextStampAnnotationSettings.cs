/// <summary>
/// CDtTextStampAnnotationSettings.cs
/// </summary>
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Xml;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;

namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
    /// <summary>
    ///  テキストスタンプ注釈settingクラス
    /// </summary>
    [System.CLSCompliant(false)]
    public sealed class CDtTextStampAnnotationSettings : CDtStampAnnotationSettings
    {
        #region 変数

        /// <summary>
        /// スタンプID
        /// </summary>
        private string _stampID;

        /// <summary>
        /// 選択中のスタンプの種類
        /// </summary>
        private StampBoxTypes _stampBoxType;

        /// <summary>
        /// 四角のスタンプの上下の余白
        /// </summary>
        private double _paddingTopBottom;

        /// <summary>
        /// 四角のスタンプの左右の余白
        /// </summary>
        private double _paddingLeftRight;

        /// <summary>
        /// 四角のスタンプのサイズ
        /// </summary>
        private Size _boxSize;

        /// <summary>
        /// 丸角四角のスタンプの角丸率
        /// </summary>
        private double _roundRatio;

        /// <summary>
        /// スタンプの種類
        /// </summary>
        private DtStampStyles _stampType;

        #endregion

        #region プロパティ

        /// <summary>
        /// スタンプID
        /// </summary>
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
        /// 選択中のスタンプの種類
        /// </summary>
        public StampBoxTypes StampBoxType
        {
            get
            {
                return _stampBoxType;
            }

            set
            {
                _stampBoxType = value;
            }
        }

        /// <summary>
        /// 画面再配置の有無
        /// </summary>
        public bool IsPlacement { get; set; }

        /// <summary>
        /// 四角のスタンプの上下の余白
        /// </summary>
        public double PaddingTopBottom
        {
            get
            {
                return _paddingTopBottom;
            }

            set
            {
                _paddingTopBottom = value;
            }
        }

        /// <summary>
        /// 四角のスタンプの左右の余白
        /// </summary>
        public double PaddingLeftRight
        {
            get
            {
                return _paddingLeftRight;
            }

            set
            {
                _paddingLeftRight = value;
            }
        }

        /// <summary>
        /// 四角のスタンプのサイズ
        /// </summary>
        public Size BoxSize
        {
            get
            {
                return _boxSize;
            }

            set
            {
                _boxSize = value;
            }
        }

        /// <summary>
        /// 丸角四角のスタンプの角丸率
        /// </summary>
        public double RoundRatio
        {
            get
            {
                return _roundRatio;
            }

            set
            {
                _roundRatio = value;
            }
        }

        /// <summary>
        /// スタンプの種類
        /// </summary>
        public DtStampStyles StampType
        {
            get
            {
                return _stampType;
            }

            set
            {
                _stampType = value;
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtTextStampAnnotationSettings()
        {
             // Only this constructor loads the initial round ratio from application resources; it
             // needs a running application whose resources define that key, since FindResource
             // throws when the key is not found.
             _roundRatio = (double)Application.Current.FindResource("TextStampBeginData_RoundRatio");
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_type">注釈タイプ</param>
        public CDtTextStampAnnotationSettings(AnnotationTypes i_type)
            : base(i_type)
        {
        }

        /// <summary>
        /// 現在のインスタンスの複製
        /// </summary>
        /// <returns>現在のインスタンスの複製を返す</returns>
        public CDtTextStampAnnotationSettings Clone()
        {
            // The typed constructor does not read application resources, so RoundRatio starts at
            // zero and is set from the source further down.
            CDtTextStampAnnotationSettings stampClone = new CDtTextStampAnnotationSettings(this.AnnotationType);

            // A full stamp-level copy of this instance is made first and its values are moved onto
            // the new text stamp, because base.Clone returns a plain CDtStampAnnotationSettings
            // that cannot itself be the result.
            CDtStampAnnotationSettings baseAnnotationSetting = base.Clone();
            stampClone.ColorOpacity = baseAnnotationSetting.ColorOpacity;
            stampClone.ColorTransparent = baseAnnotationSetting.ColorTransparent;
            if (baseAnnotationSetting.ShapeSettings != null)
            {
                stampClone.ShapeSettings = baseAnnotationSetting.ShapeSettings.Clone();
            }

            // The blocks are copied again from this instance and stored through
            // SetBlockSettingList; the list made by base.Clone is not used.
            stampClone.SetBlockSettingList(this.CloneBlockSettingList());
            stampClone.DateData = baseAnnotationSetting.DateData.Clone();
            stampClone.CanPreview = baseAnnotationSetting.CanPreview;
            // The popup text settings are cloned a second time from the intermediate copy, so the
            // result does not share them with it.
            stampClone.PopupTextProperty = baseAnnotationSetting.PopupTextProperty.Clone();
            stampClone.PopupTextLineHeight = baseAnnotationSetting.PopupTextLineHeight;
            stampClone.PopupTextAlignment = baseAnnotationSetting.PopupTextAlignment;
            stampClone.StampID = this.StampID;
            stampClone.StampBoxType = this.StampBoxType;
            stampClone.Author = this.Author;
            stampClone.IsPlacement = this.IsPlacement;
            stampClone.PaddingTopBottom = this.PaddingTopBottom;
            stampClone.PaddingLeftRight = this.PaddingLeftRight;
            // Size is a struct, so this assignment copies the width and height.
            stampClone.BoxSize = this.BoxSize;
            stampClone.RoundRatio = this.RoundRatio;
            stampClone.StampType = this.StampType;

            return stampClone;
        }

        /// <summary>
        /// 文字列化する。。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} StampID: {1} StampBoxType: {2} IsPlacement: {3} PaddingTopBottom: {4} PaddingLeftRight: {5} BoxSize: {6} RoundRatio: {7} StampType: {8}", 
                base.ToString(), this.StampID, this.StampBoxType, this.IsPlacement, this.PaddingTopBottom, this.PaddingLeftRight, this.BoxSize, this.RoundRatio, this.StampType);
        }

        /// <summary>
        /// 注釈情報をXML形式の文字列に変換する
        /// </summary>
        /// <returns>変換した文字列。変換に失敗した場合はnull。</returns>
        public override string ToXml()
        {
            // The result is the stamp XML from the base class, then a newline and eight sibling
            // elements: box type, ID, both paddings, box width, box height, round ratio and stamp
            // type.
            string xml = string.Empty;
            try
            {
                xml += base.ToXml() + "\n";
                StringBuilder builder1 = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                // Auto conformance allows the eight elements to be written as a fragment without a
                // shared root.
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.Encoding = Encoding.UTF8;
                settings.Indent = true;
                using (XmlWriter xw = XmlWriter.Create(builder1, settings))
                {
                        CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.StampBoxType.ToString(), this.StampBoxType.ToString());
                        // StampID.ToString() requires a non-null StampID; a null ID throws here,
                        // and the exception goes to the catch block.
                        CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.StampID.ToString(), this.StampID.ToString());
                        // Numbers use the invariant culture, so 2.5 is written as "2.5" whatever
                        // the user's locale.
                        CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.PaddingTopBottom.ToString(), this.PaddingTopBottom.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.PaddingLeftRight.ToString(), this.PaddingLeftRight.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        // BoxSize is stored as two separate elements, one for width and one for
                        // height.
                        CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.BoxWidth.ToString(), this.BoxSize.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.BoxHeight.ToString(), this.BoxSize.Height.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.RoundRatio.ToString(), this.RoundRatio.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.StampType.ToString(), this.StampType.ToString());
                }

                xml += builder1.ToString();
            }
            catch (Exception e)
            {
                // The failure is logged and then rethrown with its original stack trace.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return xml;
        }
       
        /// <summary>
        /// 注釈設定データから指定のプロパティを取得する
        /// </summary>
        /// <param name="i_property">取得対象となるプロパティ属性</param>
        /// <returns>注釈設定データから取得した値</returns>
        public override object GetPropertyValue(AnnotationPropertyType i_property)
        {
            object result = null;

            // Every property, font ones included, is passed to the stamp base class, which reads
            // font values from the block list.
            switch (i_property)
            {
                case AnnotationPropertyType.FontName:
                case AnnotationPropertyType.FontSize:
                case AnnotationPropertyType.Strikethrough:
                case AnnotationPropertyType.FontColor:
                case AnnotationPropertyType.Bold:
                case AnnotationPropertyType.Underline:
                case AnnotationPropertyType.Italic:
                default:
                    result = base.GetPropertyValue(i_property);
                    break;
            }

            return result;
        }
        #endregion
    }
}
