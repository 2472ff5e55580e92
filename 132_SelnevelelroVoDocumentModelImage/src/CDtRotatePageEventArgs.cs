/*
 * Carries the indices of rotated pages for the image model's rotated-page event. The list is
 * stored as given, not copied. If null was passed, the getter creates a new empty list on first
 * read, so RotatePageIndexs never returns null.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.ImageModel
{
    /// <summary>
    /// 回転済みページ変更(CDtImageModel.RotatedPageEventのイベント引数として扱う)
    /// </summary>
    public class CDtRotatePageEventArgs : EventArgs
    {
        /// <summary>回転済みページインデックスリスト</summary>
        private IList<int> _rotatePageIndexs;

        #region コンストラクタ

        /// <summary>
        /// Being private, this constructor forces callers through the list-taking constructor.
        /// </summary>
        private CDtRotatePageEventArgs()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_rotatePageIndexs">回転済みページのインデックスリスト</param>
        public CDtRotatePageEventArgs(IList<int> i_rotatePageIndexs) : this()
        {
            // This keeps the caller's list instance, so changes made to it afterwards are visible
            // to handlers.
            this._rotatePageIndexs = i_rotatePageIndexs;
        }
        #endregion

        /// <summary>回転済みページインデックスリスト</summary>
        public IList<int> RotatePageIndexs
        {
            get
            {
                if (this._rotatePageIndexs == null)
                {
                    this._rotatePageIndexs = new List<int>();
                }

                return _rotatePageIndexs;
            }
        }
    }
}
