/*
 * Represents a position made of a chapter index and a page index, built on CDtCompositionPlace.
 * Its constructors set both indices, using the inherited INVALID_INDEX for any index that is not
 * given, and Clone returns a new instance carrying the same pair.
 */
using System;
using System.Globalization;
using System.Reflection;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// DSPBook上の現在位置を表すデータ型
    /// </summary>
    [Serializable]
    public class CDtTreePosition : CDtCompositionPlace
    {
        #region 定数
        private const string STRING_CLASSNAME = "CDtTreePosition";
        #endregion

        #region コンストラクタ
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtTreePosition()
            : base()
        {
            try
            {
                // Both indices start as INVALID_INDEX, so a default position points at no chapter
                // and no page.
                this.ChapterIndex = INVALID_INDEX;
                this.PageIndex = INVALID_INDEX;
            }
            finally
            {
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_chapterIndex">章はんぷインデックス</param>
        public CDtTreePosition(int i_chapterIndex)
            : base(i_chapterIndex)
        {
            try
            {
                // The chapter index is assigned again after the base constructor received it, and
                // the page index is set to INVALID_INDEX, so this names a chapter without a page.
                this.ChapterIndex = i_chapterIndex;
                this.PageIndex = INVALID_INDEX;
            }
            finally
            {
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary> 
        /// <param name="i_chapterIndex">章はんぷインデックス</param>
        /// <param name="i_pageIndex">ページはんぷインデックス</param>
        public CDtTreePosition(int i_chapterIndex, int i_pageIndex)
            : base(i_chapterIndex,i_pageIndex)
        {
            try
            {
                // Both indices are assigned again here, after the base constructor has received
                // them.
                this.ChapterIndex = i_chapterIndex;
                this.PageIndex = i_pageIndex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary> 
        /// <param name="i_position">CDtCompositionPlaceインスタンス</param>
        public CDtTreePosition(CDtCompositionPlace i_position)
        {
          try
          {
            // A null source is rejected; otherwise the two indices are copied from any
            // CDtCompositionPlace, turning it into a CDtTreePosition.
            if (null == i_position)
            {
              throw new ArgumentNullException("i_position");
            }

            this.ChapterIndex = i_position.ChapterIndex;
            this.PageIndex = i_position.PageIndex;
          }
          finally
          {
          }
        }
        #endregion

        #region Object Member

        /// <summary>
        /// デバッグ用に値をテキスト出力します。
        /// </summary>
        /// <returns>値のテキスト表現。</returns>
        public override string ToString()
        {
            // IsInvalid comes from the base type and is printed next to the two indices.
            return String.Format(
                CultureInfo.CurrentCulture,
                "ChapterIndex: {0}, PageIndex: {1}, IsInvalid: {2}",
                this.ChapterIndex,
                this.PageIndex,
                this.IsInvalid);
        }
        #endregion

        #region CDtCompositionPlace メンバ
        /// <summary>
        /// 値のクローンを返します。
        /// </summary>
        /// <returns>値のクローン。</returns>
        public override CDtCompositionPlace Clone()
        {
            CDtTreePosition treePosition = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);

                // The copy goes through the two-index constructor, so the clone is always a
                // CDtTreePosition with the same indices, even though the declared return type is
                // CDtCompositionPlace.
                treePosition = new CDtTreePosition(this.ChapterIndex, this.PageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", treePosition);
            }

            return treePosition;
        }
        #endregion
    }
}
