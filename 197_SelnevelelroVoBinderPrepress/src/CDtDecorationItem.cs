/*
 * Defines the base decoration element, which holds a position, a size and an integer Transparent
 * value, and provides a type-based clone and a bounding-box helper. Subclasses override Kind and
 * Clone. Each derived Clone first calls this Clone, which creates an instance of the runtime type
 * and copies the base fields, and then copies its own fields onto it. GetDecorationItemOuterArea
 * walks a list of items and grows one rectangle until it encloses all of them, and returns null
 * for an empty list.
 */
namespace Selnevel.elroVo.Binder.Prepress {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// 座面／表４・背（カバー）面用装飾構成要素の基底クラス。
    /// </summary>
    public class CDtDecorationItem {
        private const string CLASS_NAME = "CDtDecorationItem";

       #region プロパティ

        /// <summary>
        /// Base instances report None. Each subclass overrides this with its own kind, and ToString
        /// prints whichever value applies.
        /// </summary>
        public virtual DtDecorationItemKind Kind {
            get { return  DtDecorationItemKind.None; }
        }

        /// <summary>
        /// The setter is internal, so only this assembly can move an item. AlignmentTextItems moves
        /// items by assigning a whole new Point here.
        /// </summary>
        public System.Drawing.Point ItemPoint {get; internal set;} 

        public System.Drawing.Size ItemSize {get; internal set;} 

        public int Transparent {get; internal set;}

       #endregion

       #region 公開メソッド
        public CDtDecorationItem() {
            ItemPoint = new Point(0, 0);
            ItemSize = new Size(0, 0);
            Transparent = 0;
        }

        public override string ToString() {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} Kind: {1} ItemPoint: {2} ItemSize: {3} Transparent: {4}", base.ToString(), this.Kind.ToString(), ItemPoint.ToString(), ItemSize.ToString(), Transparent);
        }
        /// <summary>
        /// このオブジェクトインスタンスの複製を作成します
        /// </summary>
        public virtual CDtDecorationItem Clone() {
            const string rm = CLASS_NAME + ".Clone";
            CDtDecorationItem clone = null;

            try {
                CDtDefines.LOGGER.LogFunctionStart(rm);

                // Creating the runtime type rather than CDtDecorationItem lets a subclass Clone
                // cast the result back with as. That type needs a public parameterless
                // constructor, so its constructor defaults are in place before the fields below
                // are copied.
                clone = (CDtDecorationItem)Activator.CreateInstance(this.GetType());

                clone.ItemPoint = new Point(this.ItemPoint.X, this.ItemPoint.Y);
                clone.ItemSize = new Size(this.ItemSize.Width, this.ItemSize.Height);
                clone.Transparent = this.Transparent;

            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                // This also runs on failure, so the end log then shows a null or partly filled
                // clone.
                CDtDefines.LOGGER.LogFunctionEnd(rm, "Return = {0}", clone);
            }

            return clone;
        }


        /// <summary>
        /// 装飾構成要素領域を全て包含する外接四角形領域。
        /// 各領域の右辺・上辺は厳密な領域外の座標、左辺・下辺は領域に含まれる座標とする。
        /// </summary>
        /// <param name="i_decorationItems">検索対象装飾構成要素リスト。存在しない場合は空リスト</param>
        /// <returns>外接四角形</returns>
        /// <exception cref="ArgumentNullException">i_decorationItemsがNULL</exception>
        public static CDtPdfRectangle GetDecorationItemOuterArea(IList<CDtDecorationItem> i_decorationItems) {
            CDtPdfRectangle o_retRectangle = null;

            const string rm = CLASS_NAME + ".GetDecorationItemOuterArea";

            try {
                CDtDefines.LOGGER.LogFunctionStart(rm, "Argument1 = {0}", i_decorationItems);

            #region Exception, Assertション
                if (i_decorationItems == null) {
                    ArgumentNullException ex = new ArgumentNullException("i_decorationItems", "nullが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
            #endregion
                
                // An empty list leaves the result null, so callers must handle a null rectangle.
                foreach (CDtDecorationItem item in i_decorationItems) {
                    if (o_retRectangle == null) {
                        o_retRectangle = new CDtPdfRectangle(item.ItemPoint.X, item.ItemPoint.Y, item.ItemSize.Width, item.ItemSize.Height);
                    } else {
                        o_retRectangle.Left = Math.Min(o_retRectangle.Left, item.ItemPoint.X);
                        o_retRectangle.Bottom = Math.Min(o_retRectangle.Bottom, item.ItemPoint.Y);
                        // Right and top come from position plus size and are exclusive edges.
                        // Checked arithmetic makes an overflow throw OverflowException, which is
                        // logged and rethrown. For example, an item at X 20 with Width 4 offers 24
                        // as the right edge.
                        o_retRectangle.Right = Math.Max(o_retRectangle.Right, checked(item.ItemPoint.X + item.ItemSize.Width));
                        o_retRectangle.Top = Math.Max(o_retRectangle.Top, checked(item.ItemPoint.Y + item.ItemSize.Height));
                    }
                }
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(rm, "Return = {0}", o_retRectangle);
            }

            return o_retRectangle;
        }
       #endregion
    }
}
