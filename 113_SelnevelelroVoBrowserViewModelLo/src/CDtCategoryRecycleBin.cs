using System;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// キャビネットのごみ箱を管理するデータクラスを表します。
    /// </summary>
    public class CDtCategoryRecycleBin : CDtRecycleBin
    {
        /// <summary>
        /// フィルタリング条件を取得または設定します。
        /// </summary>
        public CDtCategoryRecycleBinFilterCondition FilterCondition
        {
            // Neither constructor sets this, so it is null until assigned.
            get;
            set;
        }

        #region IDtViewItemInfo メンバ

        /// <summary>
        /// ビューアイテムの種類を取得します。
        /// </summary>
        public override DtFileType ViewItemType
        {
            get
            {
                // Constant for every category bin. ViewItemInfoType below gives the
                // category-specific CategoryRecycleBin for detail information.
                return DtFileType.Recyclebin;
            }
        }

        /// <summary>
        /// ビューアイテム詳細情報の種類を取得します。
        /// </summary>
        public override DtViewItemInfoType ViewItemInfoType
        {
            get
            {
                return DtViewItemInfoType.CategoryRecycleBin;
            }
        }

        #endregion

        /// <summary>
        /// オブジェクトの初期化を行います。
        /// </summary>
        public CDtCategoryRecycleBin()
        {
        }

        /// <summary>
        /// オブジェクトの初期化を行います。
        /// </summary>
        [CLSCompliant(false)]
        public CDtCategoryRecycleBin(string i_cabinetAddress, CDtThumbnailsRequest i_thumbnailsRequest, string i_logOnUserName)
            : base(i_cabinetAddress, i_thumbnailsRequest, i_logOnUserName)
        {
        }
    }
}
