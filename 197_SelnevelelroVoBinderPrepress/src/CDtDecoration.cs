/*
 * Holds one decoration: its kind, drawing and clipping rectangles given as point and size, a
 * rotation angle, an id and an ordered list of decoration items. Callers outside the assembly can
 * only read these values, because the setters are internal. Items are appended through
 * AddDecorationItem, which rejects null, and are read through a read-only view. Clone builds a new
 * decoration and fills its list with each item's own Clone, so the copy gets its own list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// 装飾情報を保持するクラス。
    /// </summary>
    public class CDtDecoration
    {
        private const string LOG_CLASS_NAME = "CDtDecoration";

        /// <summary>
        /// Created empty by the constructor and then only appended to. Clone still tolerates a null
        /// list and carries null over to the copy.
        /// </summary>
        private List<CDtDecorationItem> _decorationItems;

        /// <summary>
        /// 装飾種別を取得
        /// </summary>
        public DtDecorationKind Kind { get; internal set; }

        /// <summary>
        /// 装飾アイテムコレクションを取得
        /// </summary>
        public ReadOnlyCollection<CDtDecorationItem> DecorationItems
        {
            // Returns a read-only wrapper over the live list, so items added later are visible
            // through wrappers obtained earlier. Callers cannot add or remove items through it.
            get { return this._decorationItems.AsReadOnly(); }
        }


        /// <summary>
        /// 描画位置を取得
        /// </summary>
        public Point DrawingPoint { get; internal set; }


        /// <summary>
        /// 描画サイズを取得
        /// </summary>
        public Size DrawingSize { get; internal set; }


        /// <summary>
        /// クリップ位置を取得
        /// </summary>
        public Point ClippingPoint { get; internal set; }


        /// <summary>
        /// クリップサイズを取得
        /// </summary>
        public Size ClippingSize { get; internal set; }


        /// <summary>
        /// 回転文字描画角を取得
        /// </summary>
        public double Angle { get; internal set; }


        /// <summary>
        /// IDを取得
        /// </summary>
        public string Id { get; internal set; }


        /// <summary>
        /// 装飾情報を初期化する。
        /// </summary>
        public CDtDecoration()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtDecoration");
                // Defaults: no kind, zero-sized rectangles at the origin, no rotation, and an
                // empty id rather than null.
                this.Kind = DtDecorationKind.None;
                this.DrawingPoint = new Point(0, 0);
                this.DrawingSize = new Size(0, 0);
                this.ClippingPoint = new Point(0, 0);
                this.ClippingSize = new Size(0, 0);
                this.Angle = 0.0;
                this.Id = "";
                this._decorationItems = new List<CDtDecorationItem>();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtDecoration");
            }
        }

        /// <summary>
        /// クラス内容を文字列に変換する。
        /// </summary>
        /// <returns>クラス内容の文字列表現。</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} Kind: {1} DrawingPoint: {2} DrawingSize: {3} ClippingPoint: {4} ClippingSize: {5} Angle: {6} Id: {7}", base.ToString(), this.Kind.ToString(), this.DrawingPoint.ToString(), this.DrawingSize.ToString(), this.ClippingPoint.ToString(), this.ClippingSize.ToString(), this.Angle, this.Id);
        }

        /// <summary>
        /// 現在の複製を作成します。
        /// </summary>
        /// <returns>このインスタンスの複製。</returns>
        public CDtDecoration Clone()
        {
            CDtDecoration decorCopy = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Clone");


                // Starts from the constructor's defaults, and each field is then overwritten from
                // this instance. This also writes the constructor's start and end entries to the
                // log.
                decorCopy = new CDtDecoration();

                decorCopy.Kind = this.Kind;
                decorCopy.DrawingPoint = new Point(this.DrawingPoint.X, this.DrawingPoint.Y);
                decorCopy.DrawingSize = new Size(this.DrawingSize.Width, this.DrawingSize.Height);
                decorCopy.ClippingPoint = new Point(this.ClippingPoint.X, this.ClippingPoint.Y);
                decorCopy.ClippingSize = new Size(this.ClippingSize.Width, this.ClippingSize.Height);
                decorCopy.Angle = this.Angle;
                decorCopy.Id = this.Id;

                //非参照変数で保持させる。これでこのことは管理されなくなる。
                if (this._decorationItems == null)
                {
                    decorCopy._decorationItems = null;
                }
                else
                {
                    decorCopy._decorationItems = new List<CDtDecorationItem>();

                    // Each item is replaced by the result of its own Clone. The copy never shares
                    // the list object, and it shares item state only as far as
                    // CDtDecorationItem.Clone does. If an item's Clone throws, the exception is
                    // logged and rethrown and no copy is returned.
                    foreach (CDtDecorationItem item in this._decorationItems)
                    {
                        CDtDecorationItem itemCopy = item.Clone();
                        decorCopy._decorationItems.Add(itemCopy);
                    }
                }



            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Logs the copy on success, or null if cloning failed before the new instance was
                // created.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Clone", "Return = {0}", decorCopy);
            }

            return decorCopy;
        }


        /// <summary>
        /// 装飾アイテムを追加します。
        /// </summary>
        /// <param name="i_decorationItem">追加対象の装飾アイテムインスタンス。</param>
        public void AddDecorationItem(CDtDecorationItem i_decorationItem)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".AddDecorationItem", "Argument1 = {0}", i_decorationItem);

                // A null item is rejected with ArgumentNullException, which is logged here and
                // again by the catch block below before it is rethrown.
                if (i_decorationItem == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_decorationItem", "無効な装飾アイテムが追加対象として指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // Appended in call order with no duplicate check, so the same instance can be
                // added more than once.
                this._decorationItems.Add(i_decorationItem);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".AddDecorationItem");
            }
        }
    }
}
