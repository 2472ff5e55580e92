/// <summary>
/// CDtStampAnnotationSettings.cs
/// </summary>
using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;

namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
    /// <summary>
    ///  スタンプ注釈settingクラス
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtStampAnnotationSettings : CDtAbstractUsePopupAnnotationSettings
    {
        #region 変数

        /// <summary>
        /// 日付データ
        /// </summary>
        private CDtDateSettingsData _dateData;

        /// <summary>
        /// ブロック設定リスト
        /// </summary>
        private IList<CDtStampBlockSetting> _blockSettingList;

        #endregion

        #region プロパティ

        /// <summary>
        /// 日付データ取得プロパティ
        /// </summary>
        public CDtDateSettingsData DateData
        {
            get
            {
                return _dateData;
            }

            // Both constructors start with a fresh CDtDateSettingsData, and ToXml, ToString and
            // Clone read through this value, so they need it to be non-null.
            set
            {
                _dateData = value;
            }
        }

        /// <summary>
        /// ブロック設定リスト
        /// </summary>
        public IList<CDtStampBlockSetting> BlockSettingList
        {
            get
            {
                // The list is created on first read, so callers and the loops in ToXml,
                // GetPropertyValue and CloneBlockSettingList never get null, even when no list was
                // ever set.
                if (_blockSettingList == null)
                {
                    _blockSettingList = new List<CDtStampBlockSetting>();
                }

                return _blockSettingList;
            }
        }

        /// <summary>
        /// プレビューの有無
        /// </summary>
        public bool CanPreview { get; set; }

        #endregion

        #region メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtStampAnnotationSettings()
        {
            // Every instance built here starts with its own date settings object, so DateData is
            // not shared between instances.
            _dateData = new CDtDateSettingsData();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_type">注釈タイプ</param>
        public CDtStampAnnotationSettings(AnnotationTypes i_type)
            : base(i_type)
        {
            _dateData = new CDtDateSettingsData();
        }

        /// <summary>
        /// 現在のインスタンスの複製
        /// </summary>
        /// <returns>現在のインスタンスの複製を返す</returns>
        public CDtStampAnnotationSettings Clone()
        {
            // The copy is built through the typed constructor, so it gets its own default
            // DateData, which is replaced below.
            CDtStampAnnotationSettings stampClone = new CDtStampAnnotationSettings(this.AnnotationType);

            stampClone.ColorOpacity = this.ColorOpacity;
            stampClone.ColorTransparent = this.ColorTransparent;
            // When ShapeSettings is null, the clone keeps whatever value its constructor left.
            if (this.ShapeSettings != null)
            {
                stampClone.ShapeSettings = this.ShapeSettings.Clone();
            }

            // The private field is written directly with a per-item copy of the blocks, so edits
            // to the clone's blocks do not reach this instance.
            stampClone._blockSettingList = this.CloneBlockSettingList();
            stampClone.DateData = this.DateData.Clone();
            stampClone.CanPreview = this.CanPreview;
            stampClone.PopupTextProperty = this.ClonePopup();
            stampClone.PopupTextLineHeight = this.PopupTextLineHeight;
            stampClone.PopupTextAlignment = this.PopupTextAlignment;
            stampClone.UseLogonName = this.UseLogonName;
            stampClone.Author = this.Author;

            return stampClone;
        }

        /// <summary>
        /// 文字列化する。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} DateData: {1} CanPreview:{2}", base.ToString(), this.DateData.ToString(), this.CanPreview);
        }

        /// <summary>
        /// 注釈情報をXML形式の文字列に変換する
        /// </summary>
        /// <returns>変換した文字列。変換に失敗した場合はnull。</returns>
        public override string ToXml()
        {
            // The result is the base class XML, then a newline, then a fragment holding a
            // DateSettingsData element followed by a BlockDataList element.
            string xml = string.Empty;
            try
            {
                xml += base.ToXml() + "\n";
                System.Text.StringBuilder date_builder = new System.Text.StringBuilder();
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                // Auto conformance lets the writer produce a fragment with two top-level elements
                // and no single root.
                settings.ConformanceLevel = System.Xml.ConformanceLevel.Auto;
                settings.Encoding = System.Text.Encoding.UTF8;
                settings.Indent = true;

                using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(date_builder, settings))
                {
                    // DateData
                    xw.WriteStartElement(FavoriteAnnotationSettingTags.DateSettingsData.ToString());

                    // Culture
                    string culture = string.Empty;

                    // Each date field is written even when unset, as an empty CDATA value, so
                    // DateSettingsData always carries the same set of children.
                    if (!string.IsNullOrEmpty(this.DateData.Culture))
                    {
                        culture = this.DateData.Culture;
                    }

                    CDtFileControlCommon.WriteXmlCData(xw, FavoriteAnnotationSettingTags.Culture.ToString(), culture);

                    // CalendarName
                    string calendarName = string.Empty;

                    // The calendar name is taken only when a Calendar object is present; otherwise
                    // an empty value is written.
                    if (this.DateData.Calendar != null)
                    {
                        calendarName = this.DateData.CalendarName;
                    }

                    CDtFileControlCommon.WriteXmlCData(xw, FavoriteAnnotationSettingTags.CalendarName.ToString(), calendarName);

                    // CalendarType
                    string calendarType = string.Empty;

                    if (this.DateData.CalendarType != null)
                    {
                        calendarType = this.DateData.CalendarType;
                    }

                    CDtFileControlCommon.WriteXmlCData(xw, FavoriteAnnotationSettingTags.CalendarType.ToString(), calendarType);

                    // DateFormat
                    string dataFormat = string.Empty;

                    if (!string.IsNullOrEmpty(this.DateData.DateFormat))
                    {
                        dataFormat = this.DateData.DateFormat;
                    }

                    CDtFileControlCommon.WriteXmlCData(xw, FavoriteAnnotationSettingTags.DateFormat.ToString(), dataFormat);

                    // Date_AM
                    string dateAM = string.Empty;

                    if (!string.IsNullOrEmpty(this.DateData.AMDesignator))
                    {
                        dateAM = this.DateData.AMDesignator;
                    }

                    CDtFileControlCommon.WriteXmlCData(xw, FavoriteAnnotationSettingTags.AMDesignator.ToString(), dateAM);

                    // Date_PM
                    string datePM = string.Empty;

                    if (!string.IsNullOrEmpty(this.DateData.PMDesignator))
                    {
                        datePM = this.DateData.PMDesignator;
                    }

                    CDtFileControlCommon.WriteXmlCData(xw, FavoriteAnnotationSettingTags.PMDesignator.ToString(), datePM);

                    // Date
                    string date = string.Empty;

                    if (this.DateData.Date != null)
                    {
                        // The invariant culture keeps the stored text independent of the user's
                        // regional settings.
                        date = this.DateData.Date.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }

                    CDtFileControlCommon.WriteXmlCData(xw, FavoriteAnnotationSettingTags.Date.ToString(), date);

                    // Time
                    string time = string.Empty;

                    if (this.DateData.Time != null)
                    {
                        time = this.DateData.Time.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }

                    CDtFileControlCommon.WriteXmlCData(xw, FavoriteAnnotationSettingTags.Time.ToString(), time);

                    // IsFiexedTime
                    string isFixedTime = string.Empty;

                    if (this.DateData.IsFixedTime != null)
                    {
                        isFixedTime = this.DateData.IsFixedTime.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // IsFixedTime is written as plain text ("True", "False", or empty when unset)
                    // rather than as CDATA like the fields above.
                    CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.IsFixedTime.ToString(), isFixedTime);
                    // Closes DateSettingsData before the block list starts, so the two elements
                    // are siblings.
                    xw.WriteEndElement();

                    // BlockDataList
                    xw.WriteStartElement(FavoriteAnnotationSettingTags.BlockDataList.ToString());

                    // One BlockData element is written per block, in list order; an empty list
                    // yields an empty BlockDataList element.
                    foreach (var blockSetting in this.BlockSettingList)
                    {
                        // BlockData
                        xw.WriteStartElement(FavoriteAnnotationSettingTags.BlockData.ToString());

                        // TextProperty
                        if (blockSetting.TextProperty != null)
                        {
                            CDtFileControlCommon.WriteTextPropertyToXmlString(xw, blockSetting.TextProperty);
                        }
                        else
                        {
                            // A block without text properties still gets an empty TextProperty
                            // element, so that element is present in every BlockData.
                            xw.WriteStartElement(FavoriteAnnotationSettingTags.TextProperty.ToString());
                            xw.WriteEndElement();
                        }

                        // TextAlign
                        CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.TextStampAlignment.ToString(), blockSetting.TextAlignment.ToString());

                        // BlockType
                        CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.BlockType.ToString(), blockSetting.BlockType.ToString());

                        // Text
                        CDtFileControlCommon.WriteXmlCData(xw, FavoriteAnnotationSettingTags.Text.ToString(), blockSetting.Text.ToString());

                        // LineSpacing
                        CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.LineSpacing.ToString(), blockSetting.LineSpacing.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        // Closes BlockData after its children, which are always written in the
                        // fixed order TextProperty, TextStampAlignment, BlockType, Text,
                        // LineSpacing.
                        xw.WriteEndElement();
                    }

                    xw.WriteEndElement();
                }

                // The writer is disposed at the end of the using block, which flushes everything
                // into the builder before it is read here.
                xml += date_builder.ToString();
            }
            catch (Exception e)
            {
                // Any failure is logged and then rethrown with its stack trace intact, so callers
                // get the exception instead of a partial string.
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

            // Stamp color comes from the line color of ShapeSettings, font properties come from
            // the blocks, and every other property is answered by the base class.
            switch (i_property)
            {
                case AnnotationPropertyType.StampColor:
                    result = this.ShapeSettings.LineColor;
                    break;

                case AnnotationPropertyType.FontName:
                case AnnotationPropertyType.FontSize:
                case AnnotationPropertyType.Strikethrough:
                case AnnotationPropertyType.FontColor:
                case AnnotationPropertyType.Bold:
                case AnnotationPropertyType.Underline:
                case AnnotationPropertyType.Italic:
                    // With exactly one block, that block's text properties answer regardless of
                    // IsUse. Otherwise the last block whose IsUse is true and whose TextProperty
                    // is set wins. For example, with three blocks marked used, unused and used,
                    // the third block's value is returned. With no blocks, or none in use, the
                    // result stays null.
                    if (BlockSettingList.Count == 1)
                    {
                        CDtTextPropertySettings textProperty = this.BlockSettingList[0].TextProperty;
                        result = textProperty != null ? textProperty.GetPropertyValue(i_property) : null;
                    }
                    else
                    {
                        foreach (CDtStampBlockSetting setting in this.BlockSettingList)
                        {
                            // Comparing with true treats a null IsUse as not in use.
                            if (setting.IsUse == true && setting.TextProperty != null)
                            {
                                result = setting.TextProperty.GetPropertyValue(i_property);
                            }
                        }
                    }

                    break;

                // These labels fall through to default and are answered by the base class.
                case AnnotationPropertyType.TextAlignment:
                case AnnotationPropertyType.LineStyle:
                case AnnotationPropertyType.FillColor:
                case AnnotationPropertyType.LineWidth:
                case AnnotationPropertyType.Transparent:
                case AnnotationPropertyType.LineColor:
                case AnnotationPropertyType.LineEndType:
                default:
                    result = base.GetPropertyValue(i_property);
                    break;
            }

            return result;
        }

        /// <summary>
        /// リストに上書き
        /// </summary>
        /// <param name="i_destList">上書き対象リスト</param>
        public void SetBlockSettingList(IList<CDtStampBlockSetting> i_destList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_destList);

                // The start entry is logged before the null check, and the finally block logs the
                // end even when the exception is thrown.
                if (i_destList == null)
                {
                    throw new ArgumentNullException("i_destList");
                }

                // The caller's list is stored by reference, not copied, so later changes to that
                // list show up in these settings.
                this._blockSettingList = i_destList;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リストのCloneを作る
        /// </summary>
        /// <returns>複製したリスト</returns>
        public IList<CDtStampBlockSetting> CloneBlockSettingList()
        {
            // The result is always a new list object; an empty source gives an empty list.
            IList<CDtStampBlockSetting> result = new List<CDtStampBlockSetting>();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                foreach (CDtStampBlockSetting item in this.BlockSettingList)
                {
                    // Each block is copied through CDtStampBlockSetting.Clone, which also copies
                    // its text properties.
                    result.Add(item.Clone());
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }
        #endregion
    }
}
