/*
 * Carries the starting values for a CDtLayoutedPage: both page constructors copy all of its
 * members, while the page's color priority always starts at Document. The constructor fills in
 * defaults between entry and exit logging. A page built from these defaults has no size and no
 * cells, so IsLayoutablePage is false; it is printable and an odd position. It also has no page
 * color mode, so it falls back to DocumentColorMode Color, and ChapterIndex stays -1 until its
 * first ImposePage.
 */
using System;
using System.Drawing;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// ページ面付けクラスプロパティ
    /// ページ面付けで使用するプロパティを持つクラス
    /// </summary>
    internal class CDtLayoutedPageProperties
    {
        /// <summary>
        /// クラスの初期化
        /// </summary>
        public CDtLayoutedPageProperties()
        {
            try
            {

                CDtDefines.LOGGER.LogFunctionStart("CDtLayoutedPageProperties.CDtLayoutedPageProperties", null);

                //------------------------------------
                //  初期化
                //------------------------------------
                this.Width = 0;                         // 用紙の幅[μm]
                this.Height = 0;                        // 用紙の高さ[μm]
                this.DivisionX = 0;                     // 用紙の横方向分割数
                this.DivisionY = 0;                     // 用紙の縦方向分割数
                // LayoutOrder is set to the enum's zero value; getLayoutOriginPoint accepts only
                // the orders it lists, so this value matters once pages are imposed.
                this.LayoutOrder = 0;                   // レイアウト順

                // Both flags start true, so a page built from these defaults reports IsPrintable
                // as true.
                this.IsPrintTarget = true;              // プリント対象フラグ
                this.IsMakablePdf = true;               // PDF作成可能フラグ
                this.LayoutArea = Rectangle.Empty;      // レイアウトエリア
                this.DecorationArea = Rectangle.Empty;  // 装飾エリア
                this.ClipArea = Rectangle.Empty;        // クリッピングエリア(装飾込)
                this.IsInserter = false;                // インサータ面フラグ
                this.IsOddPosition = true;              // 奇数面フラグ

                // -1 marks that no chapter is known yet; ImposePage replaces it with the tree
                // position's chapter when the first layout is placed.
                this.ChapterIndex = -1;                 // 章番号
                // ColorMode is not assigned and stays null, so a page built from these defaults
                // reports DocumentColorMode as its ColorMode.
                this.DocumentColorMode = DtColorMode.Color;   // ドキュメントの出力色モード
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtLayoutedPageProperties.CDtLayoutedPageProperties");
            }
        }

        /// <summary>
        /// クラスタグ
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtLayoutedPageProperties";

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列化した文字列</returns>
        public override string ToString()
        {
            // The nullable ColorMode is boxed to null when unset, and String.Format prints that as
            // an empty field.
            return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                 "Base: {0} Width: {1} Height: {2} IsInserter: {3} DivisionX: {4} DivisionY: {5} LayoutOrder: {6} LayoutArea: {7} DecorationArea: {8} " +
                 "ClipArea: {9} IsMakablePdf: {10} IsPrintTarget: {11} IsOddPosition: {12} ColorMode: {13} ChapterIndex: {14}  DocumentColorMode: {15} ",
                 base.ToString(), Width, Height, IsInserter, DivisionX, DivisionY, LayoutOrder, LayoutArea, DecorationArea,
                 ClipArea, IsMakablePdf, IsPrintTarget, IsOddPosition, ColorMode, ChapterIndex, DocumentColorMode);
        }

        /// <summary>
        /// 幅
        /// </summary>
        public int Width
        {
            get;
            set;
        }

        /// <summary>
        /// 高さ
        /// </summary>
        public int Height
        {
            get;
            set;
        }

        /// <summary>
        /// インサータ面があるかないか
        /// </summary>
        public bool IsInserter
        {
            get;
            set;
        }

        /// <summary>
        /// 横方向分割数
        /// </summary>
        public int DivisionX
        {
            get;
            set;
        }

        /// <summary>
        /// 縦方向分割数
        /// </summary>
        public int DivisionY
        {
            get;
            set;
        }

        /// <summary>
        /// ページ割付順
        /// </summary>
        public DtPageLayoutOrder LayoutOrder
        {
            get;
            set;
        }

        /// <summary>
        /// レイアウト可能なエリア
        /// </summary>
        public Rectangle LayoutArea
        {
            get;
            set;
        }

        /// <summary>
        /// 装飾エリア
        /// </summary>
        public Rectangle DecorationArea
        {
            get;
            set;
        }

        /// <summary>
        /// クリッピングエリア(装飾エリアを含む)
        /// </summary>
        public Rectangle ClipArea
        {
            get;
            set;
        }

        /// <summary>
        /// PDFを作れるか否か
        /// </summary>
        public bool IsMakablePdf
        {
            get;
            set;
        }

        /// <summary>
        /// Printするか
        /// </summary>
        /// <remarks>対象印刷の際にプリントをプリントするか。</remarks>
        public bool IsPrintTarget
        {
            get;
            set;
        }

        /// <summary>
        /// 奇数面であるか、偶数面であるか。
        /// </summary>
        internal bool IsOddPosition
        {
            get;
            set;
        }

        /// <summary>
        /// 出力色モード
        /// </summary>
        public DtColorMode? ColorMode
        {
            get;
            set;
        }

        /// <summary>
        /// 何章目か
        /// </summary>
        internal int ChapterIndex
        {
            get;
            set;
        }

        /// <summary>
        /// ドキュメント色モード
        /// </summary>
        internal DtColorMode DocumentColorMode
        {
            get;
            set;
        }
    }
}   // end namespace
