/*
 * Pairs one print attribute ID with its value and gives the pair value equality, so two instances
 * count as equal when both the ID and the value match. The two-argument constructor stores the
 * value after passing it through CDtPrintSettingsUtility.CopyValue, while values assigned to the
 * properties later are stored as given. Equals and GetHashCode agree with each other as long as
 * the stored value's own Equals and GetHashCode agree, because the hash mixes exactly the two
 * members that Equals compares.
 */
using System;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;

namespace Selnevel.elroVo.Binder.Conflict
{
    /// <summary>
    /// 属性情報(属性+値)クラス
    /// </summary>
    class CDtAttributeData
    {
        #region プロパティ

        /// <summary>
        /// 印刷属性ID
        /// </summary>
        public DtAttribute AttributeID { get; set; }

        /// <summary>
        /// 属性値
        /// </summary>
        public object Value { get; set; }

        #endregion

        #region public Function

        /// <summary>
        /// 初期化
        /// </summary>
        public CDtAttributeData()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_attributeID">属性ID</param>
        /// <param name="i_value">属性値</param>
        public CDtAttributeData(DtAttribute i_attributeID, object i_value)
        {
            this.AttributeID = i_attributeID;
            // Only constructor input passes through CopyValue; assigning Value afterwards goes
            // straight to the auto-property.
            this.Value = CDtPrintSettingsUtility.CopyValue(i_value);
        }

        #endregion

        #region public override Function

        /// <summary>
        /// このインスタンスと指定したオブジェクトが等しいかどうかを示す値を返します。
        /// </summary>
        /// <param name="obj">このインスタンスと比較するOBJECT</param>
        /// <returns>
        /// このインスタンスが<paramref name="obj"/>と等しく、かつ<paramref name="obj"/>が
        /// このインスタンスと同じ型の場合は<c>true</c>、それ以外の場合は<c>false</c>。
        /// </returns>
        public override bool Equals(Object obj)
        {
            bool returnValue = false;
            try
            {
                if (obj == null)
                {
                    returnValue = false;
                }
                else
                {
                    // The as cast yields null for any other type, which makes the result false.
                    // Instances of derived types pass the cast and are compared on these two
                    // members only.
                    CDtAttributeData target = obj as CDtAttributeData;
                    returnValue = (target != null);
                    if (returnValue)
                    {
                        // 属性ID
                        returnValue = (target.AttributeID == this.AttributeID);
                    }
                    if (returnValue)
                    {
                        // 値
                        returnValue = object.Equals(target.Value, this.Value);
                    }
                }
            }
            finally
            {
            }
            return returnValue;
        }

        /// <summary>
        /// このインスタンスのハッシュ コードを返します。
        /// </summary>
        /// <returns>このインスタンスのハッシュ コード。</returns>
        public override int GetHashCode()
        {
            int returnValue = 0;
            try
            {
                // 属性ID
                returnValue = this.AttributeID.GetHashCode();
                // A null value adds nothing, so the hash is then just the ID hash. For example, an
                // ID hash of 5 with a value hash of 3 gives 5 XOR 3 = 6.
                if (this.Value != null)
                {
                    // 値
                    returnValue ^= this.Value.GetHashCode();
                }
            }
            finally
            {
            }
            return returnValue;
        }

        /// <summary>
        /// このインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns>このインスタンスを表す文字列。</returns>
        public override string ToString()
        {
            // The text starts with a leading comma separator before the base text, matching the
            // format of the other fields.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", AttributeID: {0}", this.AttributeID);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Value: {0}", this.Value);
            return sb.ToString();
        }
        #endregion
    }
}
