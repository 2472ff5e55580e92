/*
 * Holds one header/footer entry for the print-settings binding list. For each of three positions
 * (left, center, right) it keeps a text, a drawing type, an image file path, an image ID, a
 * scaling type and a scale. It also keeps the item kind, a user ID, a setting type and a separator
 * flag. Equals first runs the inherited comparison chain, then the item kind, then three grouped
 * helpers for drawing types, texts and images, then the remaining fields, stopping at the first
 * mismatch. GetHashCode XORs the inherited hash with every field added here, and ToString writes
 * every field out as text.
 */
using System;
using System.Text;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>
    /// Header/Footerアイテムのデータを持つクラスを表します。
    /// </summary>
    public class CDtHeaderFooterItemData : CDtPrintSettingsBasicItemData, Selnevel.elroVo.Editor.Integrate.Editor.Controls.Common.IBindingSeparatorComboBoxData
    {
        /// <summary>
        /// Header/Footerアイテムの種類を取得または設定します。
        /// </summary>
        public DtHeaderFooterSelectItem ItemKind { get; set; }
        /// <summary>
        /// 左側に表示するテキストを取得または設定します。
        /// </summary>
        public string LeftText { get; set; }
        /// <summary>
        /// 中央に表示するテキストを取得または設定します。
        /// </summary>
        public string CenterText { get; set; }
        /// <summary>
        /// 右側に表示するテキストを取得または設定します。
        /// </summary>
        public string RightText { get; set; }
        /// <summary>
        /// 左側の描画方法を取得または設定します。
        /// </summary>
        public CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType LeftHeaderFooterDrawingType { get; set; }
        /// <summary>
        /// 中央の描画方法を取得または設定します。
        /// </summary>
        public CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType CenterHeaderFooterDrawingType { get; set; }
        /// <summary>
        /// 右側の描画方法を取得または設定します。
        /// </summary>
        public CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType RightHeaderFooterDrawingType { get; set; }
        /// <summary>
        /// 左側に表示する画像のファイルパスを取得または設定します。
        /// </summary>
        public string LeftImageFilePath { get; set; }
        /// <summary>
        /// 中央に表示する画像のファイルパスを取得または設定します。
        /// </summary>
        public string CenterImageFilePath { get; set; }
        /// <summary>
        /// 右側に表示する画像のファイルパスを取得または設定します。
        /// </summary>
        public string RightImageFilePath { get; set; }
        /// <summary>
        /// 左側に表示する画像のDBIDを取得または設定します。
        /// </summary>
        public Guid LeftImageID { get; set; }
        /// <summary>
        /// 中央に表示する画像のDBIDを取得または設定します。
        /// </summary>
        public Guid CenterImageID { get; set; }
        /// <summary>
        /// 右側に表示する画像のDBIDを取得または設定します。
        /// </summary>
        public Guid RightImageID { get; set; }
        /// <summary>
        /// 左側の画像の拡大・縮小方法を取得または設定します。
        /// </summary>
        public CDtHeaderFooterPosition.DtHeaderFooterImageScalingType LeftImageScalingType { get; set; }
        /// <summary>
        /// 中央の画像の拡大・縮小方法を取得または設定します。
        /// </summary>
        public CDtHeaderFooterPosition.DtHeaderFooterImageScalingType CenterImageScalingType { get; set; }
        /// <summary>
        /// 右側の画像の拡大・縮小方法を取得または設定します。
        /// </summary>
        public CDtHeaderFooterPosition.DtHeaderFooterImageScalingType RightImageScalingType { get; set; }
        /// <summary>
        /// 左側の画像の拡大率を取得または設定します。
        /// </summary>
        public int LeftImageScale { get; set; }
        /// <summary>
        /// 中央の画像の拡大率を取得または設定します。
        /// </summary>
        public int CenterImageScale { get; set; }
        /// <summary>
        /// 右側の画像の拡大率を取得または設定します。
        /// </summary>
        public int RightImageScale { get; set; }
        /// <summary>
        /// ユーザIDを取得または設定します。
        /// </summary>
        public string UserID { get; set; }
        /// <summary>
        /// 設定値の種類を取得または設定します。
        /// </summary>
        public DtHeaderFooterSettingType HeaderFooterSettingType { get; set; }
        /// <summary>
        /// 区切り文字かどうかを取得または設定します。
        /// </summary>
        public bool IsSeparator { get; set; }

        /// <summary>
        /// Header/Footerアイテムのデータを持つクラスのインスタンスを生成します。
        /// </summary>
        public CDtHeaderFooterItemData()
            : base()
        {
            // Every string starts as String.Empty and every Guid as Guid.Empty, so a fresh item
            // holds no null strings. GetHashCode and ToString read each of these strings directly.
            // ItemKind and HeaderFooterSettingType are not assigned here and keep their enum
            // default.
            this.LeftText = String.Empty;
            this.CenterText = String.Empty;
            this.RightText = String.Empty;
            this.UserID = String.Empty;
            // Drawing types and scaling types start at None and scales at 0 for all three
            // positions, so freshly constructed items start from identical values in every field
            // this class compares.
            this.LeftHeaderFooterDrawingType = CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.None;
            this.CenterHeaderFooterDrawingType = CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.None;
            this.RightHeaderFooterDrawingType = CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.None;
            this.LeftImageFilePath = String.Empty;
            this.CenterImageFilePath = String.Empty;
            this.RightImageFilePath = String.Empty;
            this.LeftImageID = Guid.Empty;
            this.CenterImageID = Guid.Empty;
            this.RightImageID = Guid.Empty;
            this.LeftImageScalingType = CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.None;
            this.CenterImageScalingType = CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.None;
            this.RightImageScalingType = CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.None;
            this.LeftImageScale = 0;
            this.CenterImageScale = 0;
            this.RightImageScale = 0;
            this.IsSeparator = false;
        }

        /// <summary>
        /// 現在のインスタンスが指定したオブジェクトと等しいかどうかを判断します。
        /// </summary>
        /// <param name="obj">現在のインスタンスと比較するオブジェクト。</param>
        /// <returns>指定したオブジェクトが現在のインスタンスと等しい場合は true。それ以外の場合は false。</returns>
        public override bool Equals(object obj)
        {
            // ret starts true, and each later check runs only while it is still true, so the first
            // mismatch decides the result and the remaining comparisons are skipped.
            bool ret = true;
            // The runtime types must match exactly, so an instance of a class derived from this
            // one never equals a plain CDtHeaderFooterItemData, even with the same field values.
            if ((obj == null) || (GetType() != obj.GetType()))
            {
                ret = false;
            }
            else
            {
                CDtHeaderFooterItemData castedValue = obj as CDtHeaderFooterItemData;

                if ((ret == true) && (castedValue == null)) { ret = false; }
                // base.Equals runs the inherited chain first. That chain compares Name,
                // IconSource, Selected, ID and ItemKey, then IsNameFromDevice. ShortName, LongName
                // and the two sized icons from the ribbon data are compared nowhere in the chain.
                if ((ret == true) && (base.Equals(obj) == false)) { ret = false; }
                if ((ret == true) && (castedValue.ItemKind != this.ItemKind)) { ret = false; }
                // The three groups are checked in this order: drawing types, texts, then images.
                // Each helper is public, so callers can also compare a single group on its own.
                if ((ret == true) && (this.EqualsDrawingTypeInformation(castedValue) == false)) { ret = false; }
                if ((ret == true) && (this.EqualsTextInformation(castedValue) == false)) { ret = false; }
                // Example: two items that are identical except for CenterImageScale (100 versus
                // 50) pass every earlier check. EqualsImageInformation then reaches
                // equalsImageScaleInformation, which returns false at the center scale. Equals
                // therefore returns false, and the user ID, setting type and separator flag are
                // never examined.
                if ((ret == true) && (this.EqualsImageInformation(castedValue) == false)) { ret = false; }
                if ((ret == true) && (castedValue.UserID != this.UserID)) { ret = false; }
                if ((ret == true) && (castedValue.HeaderFooterSettingType != this.HeaderFooterSettingType)) { ret = false; }
                if ((ret == true) && (castedValue.IsSeparator != this.IsSeparator)) { ret = false; }
            }
            return ret;
        }

        /// <summary>
        /// 描画情報に関するプロパティが指定したオブジェクトと等しいかどうかを判断します。
        /// </summary>
        /// <param name="i_item">描画情報に関するプロパティを比較するオブジェクト。</param>
        /// <returns>指定したオブジェクトの描画情報に関するプロパティが等しい場合は true。それ以外の場合は false。</returns>
        public bool EqualsDrawingTypeInformation(CDtHeaderFooterItemData i_item)
        {
            bool ret = true;
            // A null argument yields false rather than an exception. Otherwise the left, center
            // and right drawing types must all match.
            if (i_item == null)
            {
                ret = false;
            }
            else
            {
                if ((ret == true) && (i_item.LeftHeaderFooterDrawingType != this.LeftHeaderFooterDrawingType)) { ret = false; }
                if ((ret == true) && (i_item.CenterHeaderFooterDrawingType != this.CenterHeaderFooterDrawingType)) { ret = false; }
                if ((ret == true) && (i_item.RightHeaderFooterDrawingType != this.RightHeaderFooterDrawingType)) { ret = false; }
            }
            return ret;
        }

        /// <summary>
        /// テキストに関するプロパティが指定したオブジェクトと等しいかどうかを判断します。
        /// </summary>
        /// <param name="i_item">テキストに関するプロパティを比較するオブジェクト。</param>
        /// <returns>指定したオブジェクトのテキストに関するプロパティが等しい場合は true。それ以外の場合は false。</returns>
        public bool EqualsTextInformation(CDtHeaderFooterItemData i_item)
        {
            bool ret = true;
            // A null argument yields false. String inequality is ordinal and case-sensitive, so
            // "Page" and "page" differ, and a null text matches only another null text.
            if (i_item == null)
            {
                ret = false;
            }
            else
            {
                if ((ret == true) && (i_item.LeftText != this.LeftText)) { ret = false; }
                if ((ret == true) && (i_item.CenterText != this.CenterText)) { ret = false; }
                if ((ret == true) && (i_item.RightText != this.RightText)) { ret = false; }
            }
            return ret;
        }

        /// <summary>
        /// イメージに関するプロパティが指定したオブジェクトと等しいかどうかを判断します。
        /// </summary>
        /// <param name="i_item">イメージに関するプロパティを比較するオブジェクト。</param>
        /// <returns>指定したオブジェクトのイメージに関するプロパティが等しい場合は true。それ以外の場合は false。</returns>
        public bool EqualsImageInformation(CDtHeaderFooterItemData i_item)
        {
            bool ret = true;
            // A null argument yields false. Otherwise paths are checked first, then image IDs,
            // then scaling data.
            if (i_item == null)
            {
                ret = false;
            }
            else
            {
                if ((ret == true) && (i_item.LeftImageFilePath != this.LeftImageFilePath)) { ret = false; }
                if ((ret == true) && (i_item.CenterImageFilePath != this.CenterImageFilePath)) { ret = false; }
                if ((ret == true) && (i_item.RightImageFilePath != this.RightImageFilePath)) { ret = false; }
                // The static object.Equals boxes both Guids and compares their values, so two
                // separately created Guids holding the same value match.
                if ((ret == true) && (Equals(i_item.LeftImageID, this.LeftImageID) != true)) { ret = false; }
                if ((ret == true) && (Equals(i_item.CenterImageID, this.CenterImageID) != true)) { ret = false; }
                if ((ret == true) && (Equals(i_item.RightImageID, this.RightImageID) != true)) { ret = false; }
                // equalsImageScaleInformation does no null check of its own. It is reached only
                // from here, after i_item has already been checked for null.
                if ((ret == true) && (this.equalsImageScaleInformation(i_item) != true)) { ret = false; }
            }
            return ret;
        }

        /// <summary>
        /// 現在のインスタンスのハッシュ コードを返します。
        /// </summary>
        /// <returns>現在のインスタンスのハッシュ コードとして機能する 32 ビット符号付き整数を返します。</returns>
        public override int GetHashCode()
        {
            // XORs the inherited hash, which already mixes in type, ItemKey, Name, Selected, ID
            // and IsNameFromDevice, with the hash of each field this class adds. Every string
            // field is dereferenced here, so each must be non-null when this runs.
            return base.GetHashCode() ^
                this.ItemKind.GetHashCode() ^
                this.LeftText.GetHashCode() ^
                this.CenterText.GetHashCode() ^
                this.RightText.GetHashCode() ^
                this.UserID.GetHashCode() ^
                this.IsSeparator.GetHashCode() ^
                this.HeaderFooterSettingType.GetHashCode() ^
                this.LeftHeaderFooterDrawingType.GetHashCode() ^
                this.CenterHeaderFooterDrawingType.GetHashCode() ^
                this.RightHeaderFooterDrawingType.GetHashCode() ^
                this.LeftImageFilePath.GetHashCode() ^
                this.CenterImageFilePath.GetHashCode() ^
                this.RightImageFilePath.GetHashCode() ^
                this.LeftImageID.GetHashCode() ^
                this.CenterImageID.GetHashCode() ^
                this.RightImageID.GetHashCode() ^
                this.LeftImageScale.GetHashCode() ^
                this.CenterImageScale.GetHashCode() ^
                this.RightImageScale.GetHashCode() ^
                this.LeftImageScalingType.GetHashCode() ^
                this.CenterImageScalingType.GetHashCode() ^
                this.RightImageScalingType.GetHashCode();
        }

        /// <summary>
        /// 現在のインスタンスを表すテキストを取得します。
        /// </summary>
        /// <returns>現在のインスタンスを表すテキストを返します。</returns>
        public override string ToString()
        {
            StringBuilder stbIndex = new StringBuilder();
            // CurrentCulture is passed to every AppendFormat, so formatted values such as the
            // scales can differ between machines with different regional settings.
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;

            // Entries are appended with no separator between them. A fresh item with empty texts
            // therefore begins with the kind followed directly by
            // "LeftText:CenterText:RightText:".
            stbIndex.AppendFormat(ci, "ItemKind:{0}", this.ItemKind);
            stbIndex.AppendFormat(ci, "LeftText:{0}", this.LeftText);
            stbIndex.AppendFormat(ci, "CenterText:{0}", this.CenterText);
            stbIndex.AppendFormat(ci, "RightText:{0}", this.RightText);
            // From here on the label is passed as the {0} argument rather than written into the
            // format string. The output keeps the same "Label:value" shape.
            stbIndex.AppendFormat(ci, "{0}:{1}", "LeftHeaderFooterDrawingType", this.LeftHeaderFooterDrawingType);
            stbIndex.AppendFormat(ci, "{0}:{1}", "CenterHeaderFooterDrawingType", this.CenterHeaderFooterDrawingType);
            stbIndex.AppendFormat(ci, "{0}:{1}", "RightHeaderFooterDrawingType", this.RightHeaderFooterDrawingType);
            stbIndex.AppendFormat(ci, "{0}:{1}", "LeftImageFilePath", this.LeftImageFilePath);
            stbIndex.AppendFormat(ci, "{0}:{1}", "CenterImageFilePath", this.CenterImageFilePath);
            stbIndex.AppendFormat(ci, "{0}:{1}", "RightImageFilePath", this.RightImageFilePath);
            stbIndex.AppendFormat(ci, "{0}:{1}", "LeftImageID", this.LeftImageID);
            stbIndex.AppendFormat(ci, "{0}:{1}", "CenterImageID", this.CenterImageID);
            stbIndex.AppendFormat(ci, "{0}:{1}", "RightImageID", this.RightImageID);
            stbIndex.AppendFormat(ci, "{0}:{1}", "LeftImageScale", this.LeftImageScale);
            stbIndex.AppendFormat(ci, "{0}:{1}", "CenterImageScale", this.CenterImageScale);
            stbIndex.AppendFormat(ci, "{0}:{1}", "RightImageScale", this.RightImageScale);
            stbIndex.AppendFormat(ci, "{0}:{1}", "LeftImageScalingType", this.LeftImageScalingType);
            stbIndex.AppendFormat(ci, "{0}:{1}", "CenterImageScalingType", this.CenterImageScalingType);
            stbIndex.AppendFormat(ci, "{0}:{1}", "RightImageScalingType", this.RightImageScalingType);            
            // UserID, IsSeparator and the setting type come last, after all the image fields.
            stbIndex.AppendFormat(ci, "UserID:{0}", this.UserID);
            stbIndex.AppendFormat(ci, "IsSeparator:{0}", this.IsSeparator);
            stbIndex.AppendFormat(ci, "HeaderFooterSettingType:{0}", this.HeaderFooterSettingType);

            return stbIndex.ToString();
        }

        /// <summary>
        /// 拡大率・拡大方法に関するプロパティが指定したオブジェクトと等しいかどうかを判断します。
        /// </summary>
        /// <param name="i_item">拡大率・拡大方法に関するプロパティを比較するオブジェクト。</param>
        /// <returns>指定したオブジェクトの拡大率・拡大方法に関するプロパティが等しい場合は true。それ以外の場合は false。</returns>
        private bool equalsImageScaleInformation(CDtHeaderFooterItemData i_item)
        {
            // Scaling types are checked before scale values. As in the other helpers, the first
            // mismatch turns every later comparison into a no-op.
            bool ret = true;
            if (ret == true && i_item.LeftImageScalingType != this.LeftImageScalingType) { ret = false; }
            if (ret == true && i_item.CenterImageScalingType != this.CenterImageScalingType) { ret = false; }
            if (ret == true && i_item.RightImageScalingType != this.RightImageScalingType) { ret = false; }
            // Scales are compared as plain ints, so the constructor default of 0 matches only
            // another 0.
            if (ret == true && i_item.LeftImageScale != this.LeftImageScale) { ret = false; }
            if (ret == true && i_item.CenterImageScale != this.CenterImageScale) { ret = false; }
            if (ret == true && i_item.RightImageScale != this.RightImageScale) { ret = false; }
            return ret;
        }
    }
}
