/*
 * Base class for items placed in print settings. It adds the IsNameFromDevice flag with change
 * notification, and extends the inherited equality, hash and text form to include it. It also
 * declares DtBookTypeConst, whose values 1 and 2 identify the business-card and postcard entries
 * of a book-type combo box. CDtHeaderFooterItemData builds on this class through base.Equals and
 * base.GetHashCode.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>
    /// プリントに配置するアイテムデータの基本クラスを表します。
    /// </summary>
    public class CDtPrintSettingsBasicItemData : CDtPrintRibbonItemData
    {
        #region 定数

        /// @name プロパティ名
        /// @{

        /// <summary>
        /// IsNameFromDeviceプロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly String PROPERTY_NAME_IS_NAME_FROM_DEIVCE = "IsNameFromDevice";

        /// @}

        #endregion

        #region 列挙

        /// <summary>
        /// 本の種類コンボボックスの項目ID。名刺・はがきの項目は説明付きのテンプレートで表示します
        /// （CDtBookTypeComboboxDataTemplateSelector）。
        /// </summary>
        public enum DtBookTypeConst
        {
            /// <summary>名刺</summary>
            BUSINESS_CARDS = 1,

            /// <summary>はがき</summary>
            POSTCARDS = 2,
        }

        #endregion

        #region construction method

        /// <summary>
        /// The constructor leaves this at its default, so the flag starts false.
        /// </summary>
        private Boolean _isNameFromDevice;

        /// <summary>
        /// CDtPrintSettingsBasicItemDataクラスのデフォルトコンストラクタ
        /// </summary>
        public CDtPrintSettingsBasicItemData()
        {

        }

        #endregion
        #region

        /// <summary>
        /// 本オブジェクトと指定されたオブジェクトが等しいかを判定する
        /// </summary>
        /// <param name="obj">比較するオブジェクト</param>
        /// <returns>
        /// 【成功条件】
        /// - 指定されたオブジェクトとの型が等しい
        /// - 本オブジェクトのプロパティと指定されたオブジェクトのプロパティが等しい
        /// 
        /// 【失敗条件】
        /// - 指定されたオブジェクトがnull
        /// - 指定されたオブジェクトと本オブジェクトのランタイム型が等しくない
        /// - 本オブジェクトのプロパティと指定されたオブジェクトのプロパティが等しくない
        /// </returns>
        public override bool Equals(object obj)
        {
            bool ret = true;
            // Same exact-type check as in CDtItemData. Both checks run, because base.Equals below
            // reaches that class as well.
            if ((obj == null) || (this.GetType() != obj.GetType()))
            {
                ret = false;
            }
            else
            {
                CDtPrintSettingsBasicItemData castedValue = obj as CDtPrintSettingsBasicItemData;

                if ((ret == true) && (castedValue == null)) { ret = false; }
                // base.Equals resolves to CDtItemData.Equals because the ribbon class in between
                // does not override it. Name, IconSource, Selected, ID and ItemKey are therefore
                // compared before the flag.
                if ((ret == true) && (base.Equals(obj) == false)) { ret = false; }
                if ((ret == true) && (castedValue.IsNameFromDevice != this.IsNameFromDevice)) { ret = false; }
            }
            return ret;
        }

        /// <summary>
        /// 本オブジェクトのハッシュコードを返す
        /// </summary>
        /// <returns>本オブジェクトのハッシュコード</returns>
        public override int GetHashCode()
        {
            // Boolean.GetHashCode is 1 for true and 0 for false, so the flag flips only the lowest
            // bit of the inherited hash. For example, an inherited hash of 6 becomes 7 when the
            // flag is true.
            return base.GetHashCode() ^ this.IsNameFromDevice.GetHashCode();
        }

        /// <summary>
        /// 内容をあらわす文字列を返す。
        /// </summary>
        /// <returns>内容をあらわす文字列。</returns>
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.AppendFormat(CultureInfo.CurrentCulture, "base:{0}, ", base.ToString());
            // With the flag set, this appends "IsNameFromDevice:True, " after the inherited text.
            buf.AppendFormat(CultureInfo.CurrentCulture, "{0}:{1}, ", PROPERTY_NAME_IS_NAME_FROM_DEIVCE, this.IsNameFromDevice);

            return buf.ToString();
        }

        #endregion

        #region property

        /// <summary>
        /// ネームのソースが名前渡しか否かを取得・設定する。
        /// </summary>
        public Boolean IsNameFromDevice
        {
            get
            {
                return this._isNameFromDevice;
            }
            set
            {
                // Only a real change stores the value and raises PropertyChanged.
                if (this._isNameFromDevice != value)
                {
                    this._isNameFromDevice = value;
                    OnPropertyChanged(PROPERTY_NAME_IS_NAME_FROM_DEIVCE);
                }
            }
        }

        #endregion
    }
}
