/*
 * Extends the common item-property class with two extra values, a lookup flag and a property type,
 * and carries them through construction, equality and cloning without the Value. CloneExceptValue
 * builds a new instance through the private copy constructor. It then calls CloneToExceptValue,
 * which lets the base copy its shared fields first and afterwards copies the two extra values when
 * the destination is of this type. Both Equals overloads require the base comparison plus both
 * extra values to match. GetHashCode reuses the base hash.
 */
using System;
namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// DMS那のプロパティ項目クラスを、切り替え元であるiWDT.DMSのプロパティ項目クラスにマッピングした項目クラス
    /// 但し、切替情報がそのままになっているため、不要なメンバ変数はある。
    /// </summary>
    public class CDtItemPropertyNewDM : Selnevel.elroVo.Common.Data.CDtItemProperty
    {
        /// <summary>
        /// 存在チェックマークフラグ
        /// </summary>
        public bool IsLookUp
        {
            set;
            get;
        }
        /// <summary>
        /// プロパティタイプ
        /// </summary>
        public DtPropertyType PropertyType
        {
            set;
            get;
        }

        /// <summary>
        /// 引数なしのコンストラクタ
        /// </summary>
        public CDtItemPropertyNewDM()
            : base()
        {
        }


        /// <summary>
        /// 引数付のコンストラクタ
        /// </summary>
        /// <param name="i_item">属性名</param>
        /// <param name="i_format">プロパティ属性の型</param>
        /// <param name="i_value">プロパティ属性の値</param>
        /// <param name="i_canonicalName">推定名</param>
        /// <param name="i_displayName">表示名</param>
        /// <param name="i_isRequired">入力必須フラグ</param>
        /// <param name="i_isVisible">表示フラグ</param>
        /// <param name="i_itemProprtyTypeELROVO">属性の種類</param>
        /// <param name="i_isSearchable">検索対象になり得るかどうか</param>
        /// <param name="i_isUserEditable">ユーザ編集可能な項目かどうか</param>
        /// <param name="i_isSystemEditable">システム編集可能な項目かどうか</param>
        /// <param name="i_isLookUp">存在チェックマークフラグ（※InformationStore切替情報）</param>
        /// <param name="i_propertyType">プロパティタイプ</param>
        public CDtItemPropertyNewDM(string i_item, Type i_format, object i_value, string i_canonicalName, string i_displayName,
            bool i_isRequired, bool i_isVisible, Selnevel.elroVo.Common.Data.DtItemProprtyType i_itemProprtyTypeELROVO, bool i_isSearchable, bool i_isUserEditable,
            bool i_isSystemEditable, bool i_isLookUp, DtPropertyType i_propertyType)
            : base(i_item, i_format, i_value, i_canonicalName, i_displayName, i_isRequired, i_isVisible, i_itemProprtyTypeELROVO, i_isSearchable, i_isUserEditable,
            i_isSystemEditable)
        {

            // The base constructor has already stored the eleven shared values, so only the two
            // values this subclass adds are set here.
            IsLookUp = i_isLookUp;
            PropertyType = i_propertyType;
        }

        /// <summary>
        /// DMS那のプロパティ項目クラスを、切り替え元であるiWDT.DMSのプロパティ項目クラスにマッピングしたものの
        /// クローン作成用のコンストラクタ
        /// </summary>
        /// <param name="original"></param>
        private CDtItemPropertyNewDM(Selnevel.elroVo.Common.Data.CDtItemProperty original)
            : base(original)
        {
        }



        /// <summary>
        /// インスタンスを比較する
        /// </summary>
        /// <param name="obj">比較対象とするインスタンス</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // A null argument or an object of another type gives null here and is rejected without
            // throwing.
            CDtItemPropertyNewDM tmpItemPropertyDM = obj as CDtItemPropertyNewDM;

            //キャストの結果nullならば…（asで objがnullの場合または objの型がCDtItemPropertyDMに適合しない場合を含む）
            // 1）objはnull
            // 2）objの型がCDtItemPropertyDM以外
            // 3）型はCDtItemPropertyDMで値もnull
            if (tmpItemPropertyDM == null)
            {
                return false;
            }
            // Both the base comparison and the two subclass values must match. A plain base-class
            // object never equals this instance through this override, because the cast above
            // fails for it.
            return (base.Equals(obj) && (this.IsLookUp == tmpItemPropertyDM.IsLookUp) &&
                (this.PropertyType == tmpItemPropertyDM.PropertyType));
        }

        /// <summary>
        /// 指定されたインスタンスと、
        /// 現在のインスタンスが同じメンバ変数を持っているか比較する
        /// </summary>
        /// <param name="i_property">比較対象とするインスタンス</param>
        /// <returns>比較結果</returns>
        public bool Equals(CDtItemPropertyNewDM i_property)
        {
            // 指定オブジェクトがnull参照の場合は、falseを返す
            if (i_property == null)
            {
                return false;
            }

            //上記以外は、各項目を比較する
            return (base.Equals(i_property) && (this.IsLookUp == i_property.IsLookUp) &&
                (this.PropertyType == i_property.PropertyType));

        }

        /// <summary>
        /// このインスタンスのハッシュ関数を取得する
        /// </summary>
        /// <returns>このインスタンスのハッシュ値</returns>
        public override int GetHashCode()
        {
            // Equality here also requires base.Equals to pass, so reusing the base hash keeps
            // equal instances on the same hash. Instances that differ only in IsLookUp or
            // PropertyType simply share a hash.
            return base.GetHashCode();
        }

        /// <summary>
        /// 文字列表現を返す。(DEBUGが主な目的）
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Gives the runtime type name and the canonical name, e.g. canonical name X prints as
            // "Selnevel.elroVo.DMS.NewDM.CDtItemPropertyNewDM:X".
            return this.GetType().ToString() + ":" + base.CanonicalName;
        }

        /// <summary>
        /// 自分自身の情報のうち、Valueプロパティ以外のプロパティが同一である、
        /// 新たなオブジェクトを生成する
        /// </summary>
        /// <returns>新たに生成した自分自身</returns>
        public override Selnevel.elroVo.Common.Data.CDtItemProperty CloneExceptValue()
        {
            // The private constructor only hands the original to the base copy constructor. The
            // two subclass values are written afterwards by CloneToExceptValue.
            Selnevel.elroVo.Common.Data.CDtItemProperty res = new CDtItemPropertyNewDM(this);
            return this.CloneToExceptValue(res);
        }

        /// <summary>
        /// 自分自身の情報のうち、Valueプロパティ以外のプロパティを渡したオブジェクトに
        /// コピーする。
        /// </summary>
        /// <param name="io_destinationObject">このオブジェクトに自分自身をコピーする</param>
        /// <returns>渡したオブジェクト</returns>
        public override Selnevel.elroVo.Common.Data.CDtItemProperty CloneToExceptValue(Selnevel.elroVo.Common.Data.CDtItemProperty io_destinationObject)
        {
            // The base copies its shared non-Value fields first, and its return value replaces the
            // argument. The subclass values are then written onto whatever object the base
            // returns.
            io_destinationObject = base.CloneToExceptValue(io_destinationObject);

            CDtItemPropertyNewDM result = io_destinationObject as CDtItemPropertyNewDM;
            // A destination that is a plain base-class object gets only the base fields.
            if (result != null)
            {
                result.IsLookUp = IsLookUp;
                result.PropertyType = PropertyType;
            }

            // The value returned is the as-cast, so a destination not of this type comes back as
            // null even though the base fields were copied into it.
            return result;
        }
    }

}
