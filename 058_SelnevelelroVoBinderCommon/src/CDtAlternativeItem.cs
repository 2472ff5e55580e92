using System;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// コンボボックスのアイテム
    /// </summary>
    public class CDtAlternativeItem
    {
        /// <summary>
        /// IDの取得・設定を行います。
        /// </summary>
        public object ID { get; set; }

        /// <summary>
        /// Nameの取得・設定を行います。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtAlternativeItem()
        {
            this.ID = null;
            this.Name = null;
        }

        /// <summary>
        /// 文字列表現を取得します。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            string l_returnValue = string.Empty;
            try
            {
                StringBuilder l_strBuilder = new StringBuilder();
                // The text always starts with the ", " separator. For ID 3 and Name "A" the result
                // is ", Base: Selnevel.elroVo.Binder.Common.CDtAlternativeItem, ID: 3, Name: A". A
                // null ID or Name formats as empty.
                l_strBuilder.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString() );
                l_strBuilder.AppendFormat(CultureInfo.CurrentCulture, ", ID: {0}", ID );
                l_strBuilder.AppendFormat(CultureInfo.CurrentCulture, ", Name: {0}", Name );
                l_returnValue = l_strBuilder.ToString();
            }
            catch (Exception)
            {
                l_returnValue = string.Empty;
                throw;
            }

            return l_returnValue;
        }
    }
}
