/*
 * Carries three flags saying which thumbnail sizes to fetch (large, medium and small) and renders
 * them as key=value pairs.
 */
using System;
using System.Linq;
using System.Text;


namespace Selnevel.elroVo.Common.Data
{
    /// <summary>
    /// サムネイルの取得要求を行うクラスです。
    /// </summary>
    [Serializable]
    public class CDtThumbnailsRequest
    {
        public Boolean Thumbnails_L { get; set; }
        public Boolean Thumbnails_M { get; set; }
        public Boolean Thumbnails_S { get; set; }

        /// <summary>
        /// Nothing is requested by default.
        /// </summary>
        public CDtThumbnailsRequest()
        {
            this.Thumbnails_L = false;
            this.Thumbnails_M = false;
            this.Thumbnails_S = false;
        }

        public CDtThumbnailsRequest(Boolean i_Large, Boolean i_Medium, Boolean i_Small)
        {
            this.Thumbnails_L = i_Large;
            this.Thumbnails_M = i_Medium;
            this.Thumbnails_S = i_Small;
        }

        /// <summary>
        /// 文字列を返します。
        /// </summary>
        /// <returns>自インスタンスを文字列にしたもの</returns>
        public override String ToString()
        {
            // Example: flags true, false, false give
            // "Thumbnails_L=True;Thumbnails_M=False;Thumbnails_S=False;", with a trailing
            // semicolon.
            return new StringBuilder()
                .Append("Thumbnails_L=").Append(this.Thumbnails_L).Append(";")
                .Append("Thumbnails_M=").Append(this.Thumbnails_M).Append(";")
                .Append("Thumbnails_S=").Append(this.Thumbnails_S).Append(";").ToString();
        }
    }
}
