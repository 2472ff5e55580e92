/*
 * Builds and caches the WPF item templates for a thumbnail list view, one set of three sizes
 * (small, middle, large) for each thumbnail data type. GetDataTemplates is the only public entry
 * point. It keeps a per-instance dictionary keyed by data type, and it drops that dictionary
 * whenever the requested page-count flag differs from the one the cache was built with. On a cache
 * miss it first copies the list view's line count into the static ThumbnailDisplayLine, because
 * every builder reads that value through ThumbnailDisplayAddMargin and the numbers are fixed into
 * the templates at build time. Each size builder stacks a thumbnail image, overlay badge panels, a
 * type icon, an editable name label and an optional page-count label inside one grid, and the
 * private helpers supply those pieces. The helpers set ZIndex values so the overlays draw above
 * the thumbnail even though they are added to the grid first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// サムネイル形式を格納するクラス
    /// </summary>
    public sealed class CDtThumbnailDataTemplateBase
    {
        #region 定数

        /// <summary>
        /// テンプレート表示時の行の高さのデフォルト値
        /// </summary>
        private const double HEIGHTROWS = 18;

        #endregion

        #region メンバー変数

        /// <summary>
        /// テンプレート情報のディクショナリ
        /// </summary>
        private Dictionary<DtThumbnailDataType, Collection<DataTemplate>> m_dataTemplateDictionary;

        /// <summary>
        /// サムネイル１行での最大表示行サイズ
        /// </summary>
        private static int s_thumbnailDisplayLine = 2;

        #endregion

        #region プロパティ

        /// <summary>
        /// サムネイル表示行数の取得/設定
        /// </summary>
        public static int ThumbnailDisplayLine
        {
            // Returns the stored line count only when it is 2, 3, 4 or 5, and returns 2 for any
            // other value. Callers that read the property therefore always see a value from 2 to
            // 5, even if the setter was given 0, a negative number or 10.
            get
            {
                if (s_thumbnailDisplayLine == 2 ||
                    s_thumbnailDisplayLine == 3 ||
                    s_thumbnailDisplayLine == 4 ||
                    s_thumbnailDisplayLine == 5)
                {
                    return s_thumbnailDisplayLine;
                }
                // Fallback for any out-of-range stored value. For example, a stored 7 or 1 reads
                // back as 2, so the layout is computed as if two name lines were shown.
                return 2;
            }

            // Stores the value without checking it, so the backing field can hold anything; only
            // the getter limits the range. The field is static, so setting it here changes the
            // value that every instance uses for its next template build.
            set
            {
                s_thumbnailDisplayLine = value;
            }
        }

        /// <summary>
        /// サムネイル表示行数分の追加高さを取得
        /// </summary>
        public static double ThumbnailDisplayAddMargin
        {
            get
            {
                // Extra height that is added to every vertical size in the templates. It is one
                // 18-unit text row per name line: the default of 2 lines gives 36, and 5 lines
                // give 90. Because it reads the clamped getter, an invalid stored value still
                // yields 36.
                return ((HEIGHTROWS) * ThumbnailDisplayLine);
            }
        }

        #endregion

        #region メンバー変数

        /// <summary>
        /// ページ数表示
        /// </summary>
        private bool m_isShowPage = true;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtThumbnailDataTemplateBase()
        {
        }

        /// <summary>
        /// コンテンツからDataTemplateを作成
        /// </summary>
        /// <param name="i_thumbnailDataType">ドキュメントタイプ</param>
        /// <param name="i_browserType">ブラウザの種類を持つEnum</param>
        /// <param name="i_listView">サムネイルを表示するListView</param>
        /// <param name="i_isShowPage">ページ数表示するか</param>
        /// <returns>作成したDataTemplate</returns>        
        public Collection<DataTemplate> GetDataTemplates(DtThumbnailDataType i_thumbnailDataType, DtBrowserType i_browserType, CDtCommonListView i_listView, bool i_isShowPage)
        {
            // The cache is valid only for one page-count setting, since the page label is built
            // into each template or left out. When the flag flips, the stored flag is updated and
            // the whole cache is discarded, so every data type is rebuilt with the new setting on
            // its next request.
            if (m_isShowPage != i_isShowPage)
            {
                m_isShowPage = i_isShowPage;
                // The dictionary may still be null here on the first call, which is why it is
                // checked before it is cleared.
                if (null != m_dataTemplateDictionary)
                {
                    m_dataTemplateDictionary.Clear();
                    m_dataTemplateDictionary = null;
                }
            }

            // Creates the dictionary after a reset or on first use. Replacing an empty dictionary
            // with a new empty one is harmless, so the Count check only saves an allocation.
            if (null == m_dataTemplateDictionary || 0 == m_dataTemplateDictionary.Count)
            {
                m_dataTemplateDictionary = new Dictionary<DtThumbnailDataType, Collection<DataTemplate>>();
            }

            Collection<DataTemplate> templateList = null;

            // The cache key is only the data type. The browser type and list view passed on later
            // calls are ignored for a type that is already cached, so the first call for each type
            // decides its templates. That includes the line count, because later changes to
            // ThumbnailDisplayLine do not clear the cache.
            if (!m_dataTemplateDictionary.TryGetValue(i_thumbnailDataType, out templateList))
            {
                // With no list view, the current static line count is kept as it is. The builders
                // below still pass the list view on and look up resources on it, so a usable list
                // view is needed for the build itself to succeed.
                if (null != i_listView)
                {
                    // サムネイル行数は選択されたファイルパネルの情報を反映させる
                    ThumbnailDisplayLine = i_listView.ThumbnailDisplayLine;
                }

                // 定義した、3つのサイズ（小・中・大）のTemplateを取得
                templateList = new Collection<DataTemplate>();
                // The line count must already be set at this point, because each builder fixes
                // margins and heights from ThumbnailDisplayAddMargin at build time. The order of
                // these three adds fixes the indexes callers see: 0 is small, 1 is middle and 2 is
                // large.
                templateList.Add(getSmallThumbnailDataTemplate(i_thumbnailDataType, i_browserType, i_listView, i_isShowPage));
                templateList.Add(getMiddleThumbnailDataTemplate(i_thumbnailDataType, i_browserType, i_listView, i_isShowPage));
                templateList.Add(getLargeThumbnailDataTemplate(i_thumbnailDataType, i_browserType, i_listView, i_isShowPage));

                // TryGetValue has just reported the key as absent, so Add cannot throw for a
                // duplicate key here.
                m_dataTemplateDictionary.Add(i_thumbnailDataType, templateList);
            }

            // Returns the collection stored in the cache itself, not a copy. Repeated calls for
            // the same type and page flag return the same instance.
            return templateList;
        }

        /// <summary>
        /// Smallサイズの表示テンプレートを取得
        /// </summary>
        /// <param name="i_thumbnailDataType">ドキュメントタイプ</param>
        /// <param name="i_browserType">ブラウザの種類を持つEnum</param>
        /// <param name="i_listView">サムネイルを表示するListView</param>
        /// <param name="i_isShowPage">ページ数表示するか</param>
        /// <returns>Smallサイズの表示テンプレート(DataTemplate)を返す</returns>
        private static DataTemplate getSmallThumbnailDataTemplate(DtThumbnailDataType i_thumbnailDataType, DtBrowserType i_browserType, ListView i_listView, bool i_isShowPage)
        {
            // ドキュメントが代行受信の場合、メモのプロパティバインディングのデータを取得するアイテムを作成
            FrameworkElementFactory memoStackPanelRootFactory = null;
            // Both memo factories stay null for Fax and for any other type that none of the
            // branches below handle. In those cases no memo panel is added to the grid.
            FrameworkElementFactory memoMemoGridFactory = null;

            // Image system
            FrameworkElementFactory imageFactory = new FrameworkElementFactory(typeof(Image));
            imageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(0d)); // Size Fixed
            // Binds the source and the Width and Height to the item's small image, so the image is
            // drawn at the bitmap's own size and centred within the fixed 48 by 48 surface grid.
            // It is not stretched to fill that grid.
            imageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject("SmallThumbnailImageSource"));
            imageFactory.SetBinding(FrameworkElement.WidthProperty, CDtBindingUtility.CreateBindingObject("SmallThumbnailImageSource.Width"));
            imageFactory.SetBinding(FrameworkElement.HeightProperty, CDtBindingUtility.CreateBindingObject("SmallThumbnailImageSource.Height"));
            imageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            imageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

            // Surface label system
            FrameworkElementFactory surfaceGridFactory = new FrameworkElementFactory(typeof(Grid));
            // With the default 2 lines (add margin 36), the surface takes 13 + 48 + 31 + 36 = 128
            // units vertically. Horizontally it takes 20 + 48 + 20 = 88, which matches the 88-unit
            // name edit box.
            surfaceGridFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(20, 13, 20, 31 + ThumbnailDisplayAddMargin));
            surfaceGridFactory.SetValue(FrameworkElement.WidthProperty, 48d);
            surfaceGridFactory.SetValue(FrameworkElement.HeightProperty, 48d);
            surfaceGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            surfaceGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            surfaceGridFactory.AppendChild(imageFactory);
            
            // FileName label system
            FrameworkElementFactory nameLabelFactory = createNameLabelFactory(i_listView, DtThumbnailDataType.Fax.Equals(i_thumbnailDataType), 88d, 4 + ThumbnailDisplayAddMargin, new Thickness(0, 73, 0, 21));

            // Page Count system
            FrameworkElementFactory labelRootFactory = null;

            // The page-count label is prepared only when page display is on and the type is not
            // Fax. labelRootFactory is appended further down under the same two conditions, so it
            // is never appended while it is still null.
            if (i_isShowPage)
            {
                // Fax以外
                if (false == DtThumbnailDataType.Fax.Equals(i_thumbnailDataType))
                {
                    // 86 is the 90-unit border width minus the label's 2-unit left and right
                    // margins.
                    FrameworkElementFactory textBlockFactory = createPageTextBlockFactory(i_thumbnailDataType, i_listView, 86);
                    labelRootFactory = new FrameworkElementFactory(typeof(Label));
                    // The label starts below the name rows. At 2 lines its top is 74 + 36 = 110,
                    // and 110 + 18 (row height) + 2 (bottom margin) = 130, which is exactly the
                    // border height 94 + 36.
                    labelRootFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(2, 74 + ThumbnailDisplayAddMargin, 2, 2));
                    labelRootFactory.SetValue(Control.PaddingProperty, new Thickness(0, 0, 0, 0));
                    labelRootFactory.AppendChild(textBlockFactory);
                }
            }
            
            // FileStatusLabel system
            FrameworkElementFactory fileStatusGridFactory = new FrameworkElementFactory(typeof(Grid));
            // Every child of this grid shares its single cell, so the children overlap. Their
            // placement comes only from each child's margin and alignment, and ZIndex decides
            // which one draws on top.
            fileStatusGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            fileStatusGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            
            // The overlay badges depend on the data type. Fax gets resend and send-status badges.
            // Local and CsOs documents get the full status column, a right-hand status column and
            // a large overlay image. Delivery gets only the memo column. Any other type gets no
            // badges.
            if (DtThumbnailDataType.Fax.Equals(i_thumbnailDataType))
            {
                // Both Fax badges sit in the left 24-unit column, since 1 + 24 + 63 = 88. The
                // resend badge is at the top, and the send-status badge starts 39 units down.
                fileStatusGridFactory.AppendChild(createResendStackPanelFactory(new Thickness(1, 1, 63, 57)));
                fileStatusGridFactory.AppendChild(createSendStatusStackPanelFactory(new Thickness(1, 39, 63, 1)));
            }
            else if (DtThumbnailDataType.LocalDocument.Equals(i_thumbnailDataType) || DtThumbnailDataType.CsOsDocument.Equals(i_thumbnailDataType))
            {
                // メモ詳細
                memoMemoGridFactory = createMemoStackPanelFactory(i_browserType, i_listView);

                // Five status slots are created in addition to the memo slot. Each is a 24 by 24
                // panel that will be stacked vertically in the left status column.
                FrameworkElementFactory checkoutStackPanelFactory = createCheckoutStackPanelFactory();
                FrameworkElementFactory annotationStackPanelFactory = createAnnotationStackPanelFactory();
                FrameworkElementFactory monitoringStackPanelFactory = createMonitoringStackPanelFactory();
                FrameworkElementFactory autoExecutionFolderStackPanelFactory = createAutoExecutionFolderStackPanelFactory();
                FrameworkElementFactory seitonStackPanelFactory = createSeitonMonitoringStackPanelFactory();

                // フォルダ
                memoStackPanelRootFactory = createStatusStackPanelFactory(new Thickness(1, 1, 63, 57));
                // Append order is display order, top to bottom: memo, check-out, annotation,
                // monitoring, auto-execution folder, then the second monitoring slot. The column
                // is 72 units high, which holds three 24-unit slots.
                memoStackPanelRootFactory.AppendChild(memoMemoGridFactory);
                memoStackPanelRootFactory.AppendChild(checkoutStackPanelFactory);
                memoStackPanelRootFactory.AppendChild(annotationStackPanelFactory);
                memoStackPanelRootFactory.AppendChild(monitoringStackPanelFactory);
                memoStackPanelRootFactory.AppendChild(autoExecutionFolderStackPanelFactory);
                memoStackPanelRootFactory.AppendChild(seitonStackPanelFactory);
                fileStatusGridFactory.AppendChild(memoStackPanelRootFactory);

                // The file-level auto-execution status goes in its own column on the right edge,
                // since its margin 63 + 24 + 1 = 88 reaches the far side of the 88-unit content
                // width.
                FrameworkElementFactory autoExecutionFileStatusStackPanelFactory = createAutoExecutionFileStatusStackPanelFactory();

                // ファイル
                FrameworkElementFactory autoExecutionFileStatusStackPanelRootFactory = createStatusStackPanelFactory(new Thickness(63, 1, 1, 57));
                // This wrapper column gets the same 24 by 72 size and ZIndex 10 as the left
                // column, so the status icon draws above the thumbnail.
                autoExecutionFileStatusStackPanelRootFactory.AppendChild(autoExecutionFileStatusStackPanelFactory);
                fileStatusGridFactory.AppendChild(autoExecutionFileStatusStackPanelRootFactory);

                // A 32 by 32 overlay image bound to the small variant. Its bottom margin includes
                // the line-count add margin, so its position follows the name rows. ZIndex 11
                // places it above every other overlay.
                FrameworkElementFactory seitonImageFactory = createSeitonImageFactory("SeitonSmallThumbnailIconImageSource", new Thickness(37, 30, 17, 31 + ThumbnailDisplayAddMargin), 32d, 32d);
                fileStatusGridFactory.AppendChild(seitonImageFactory);
            }
            else if (DtThumbnailDataType.Delivery.Equals(i_thumbnailDataType))
            {
                // Delivery items get only the memo button in the left column. There are no
                // check-out, annotation, monitoring or auto-execution slots.
                memoMemoGridFactory = createMemoStackPanelFactory(i_browserType, i_listView);

                memoStackPanelRootFactory = createStatusStackPanelFactory(new Thickness(1, 1, 63, 57));
                memoStackPanelRootFactory.AppendChild(memoMemoGridFactory);

                fileStatusGridFactory.AppendChild(memoStackPanelRootFactory);
            }

            // The surface is appended after the badge columns. Without the ZIndex of 10 or more on
            // those columns it would draw over them, because later grid children draw on top at
            // equal ZIndex.
            fileStatusGridFactory.AppendChild(surfaceGridFactory);

            // アイコン
            if (false == DtThumbnailDataType.Fax.Equals(i_thumbnailDataType))
            {
                // The 16-unit type icon is pushed to the right edge: 68 + 16 + 6 = 90, the full
                // border width. Its bottom margin grows with the line count so it stays above the
                // name rows.
                FrameworkElementFactory iconGridFactory = createIconGridFactory(16, new Thickness(68, 46, 6, 32 + ThumbnailDisplayAddMargin), "SmallThumbnailIconImageSource");
                fileStatusGridFactory.AppendChild(iconGridFactory);
            }

            // The name label is added for every type, including Fax. It is positioned by the
            // margin passed to createNameLabelFactory above.
            fileStatusGridFactory.AppendChild(nameLabelFactory);

            if (i_isShowPage)
            {
                // Fax以外
                if (false == DtThumbnailDataType.Fax.Equals(i_thumbnailDataType))
                {
                    // Reached only under the same two conditions that created labelRootFactory
                    // above, so the label is non-null here.
                    fileStatusGridFactory.AppendChild(labelRootFactory);
                }
            }

            // Contained Border system
            FrameworkElementFactory borderFactory = new FrameworkElementFactory(typeof(Border));
            borderFactory.SetValue(Border.PaddingProperty, new Thickness(0));
            // Fixed width of the small tile. The other widths in this template are derived from it
            // (88 for the content, 86 for the page text).
            borderFactory.SetValue(FrameworkElement.WidthProperty, 90d); // Size is fixed
            // The height grows with the line count, for example 94 + 36 = 130 at 2 lines and 94 +
            // 90 = 184 at 5 lines.
            borderFactory.SetValue(FrameworkElement.HeightProperty, 94 + ThumbnailDisplayAddMargin); // Size is fixed
            borderFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left); // Left side alignment
            borderFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            borderFactory.AppendChild(fileStatusGridFactory);

            // Ensemble stack panel system
            FrameworkElementFactory stackPanelFactory = new FrameworkElementFactory(typeof(StackPanel));
            // Each template build creates one ToolTip object and sets it through the factory. Its
            // text is bound through the item's data context, so each item shows its own name.
            stackPanelFactory.SetValue(FrameworkElement.ToolTipProperty, createToolTip());
            // A Transparent background, unlike a null one, makes the whole panel area respond to
            // mouse hit testing. Clicks and hovers in the gaps between child elements therefore
            // still reach the item.
            stackPanelFactory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
            stackPanelFactory.AppendChild(borderFactory);

            // Ensemble data template system
            return new DataTemplate { VisualTree = stackPanelFactory };
        }

        /// <summary>
        /// Middleサイズの表示テンプレートを取得
        /// </summary>
        /// <param name="i_thumbnailDataType">ドキュメントタイプ</param>
        /// <param name="i_browserType">ブラウザの種類を持つEnum</param>
        /// <param name="i_listView">サムネイルを表示するListView</param>
        /// <param name="i_isShowPage">ページ数表示するか</param>
        /// <returns>Middleサイズの表示テンプレート(DataTemplate)を返す</returns>
        private static DataTemplate getMiddleThumbnailDataTemplate(DtThumbnailDataType i_thumbnailDataType, DtBrowserType i_browserType, ListView i_listView, bool i_isShowPage)
        {
            // ドキュメントが代行受信の場合、メモのプロパティバインディングのデータを取得するアイテムを作成
            FrameworkElementFactory memoStackPanelRootFactory = null;
            FrameworkElementFactory memoMemoGridFactory = null;

            // Image system
            FrameworkElementFactory imageFactory = new FrameworkElementFactory(typeof(Image));
            imageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(0d)); // Size Fixed
            imageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject("MiddleThumbnailImageSource"));
            imageFactory.SetBinding(FrameworkElement.WidthProperty, CDtBindingUtility.CreateBindingObject("MiddleThumbnailImageSource.Width"));
            imageFactory.SetBinding(FrameworkElement.HeightProperty, CDtBindingUtility.CreateBindingObject("MiddleThumbnailImageSource.Height"));
            imageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            imageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

            // Surface label system
            FrameworkElementFactory surfaceGridFactory = new FrameworkElementFactory(typeof(Grid));
            // Middle layout: 21 + 96 + 21 = 138 units wide, matching the 138-unit edit box, and 11
            // + 96 + 29 = 136 units tall plus the add margin, matching the border height of 136 +
            // add.
            surfaceGridFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(21, 11, 21, 29 + ThumbnailDisplayAddMargin));
            surfaceGridFactory.SetValue(FrameworkElement.WidthProperty, 96d);
            surfaceGridFactory.SetValue(FrameworkElement.HeightProperty, 96d);
            surfaceGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            surfaceGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            surfaceGridFactory.AppendChild(imageFactory);

            // FileName label system
            FrameworkElementFactory nameLabelFactory = createNameLabelFactory(i_listView, DtThumbnailDataType.Fax.Equals(i_thumbnailDataType), 138, 4 + ThumbnailDisplayAddMargin, new Thickness(0, 114, 0, 22));

            // Page Count system
            FrameworkElementFactory labelRootFactory = null;

            // Same rule as the small template: the page label exists only when pages are shown and
            // the type is not Fax.
            if (i_isShowPage)
            {
                // Fax以外
                if (false == DtThumbnailDataType.Fax.Equals(i_thumbnailDataType))
                {
                    // ページ数
                    FrameworkElementFactory textBlockFactory = createPageTextBlockFactory(i_thumbnailDataType, i_listView, 134);
                    // The label's left and right margins of 3 leave 140 - 6 = 134 units, the width
                    // given to the page text block.
                    labelRootFactory = new FrameworkElementFactory(typeof(Label));
                    // At 2 lines the top is 115 + 36 = 151, and 151 + 18 + 3 = 172 = 136 + 36, so
                    // the label ends exactly at the bottom of the border.
                    labelRootFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(3, 115 + ThumbnailDisplayAddMargin, 3, 3));
                    labelRootFactory.SetValue(Control.PaddingProperty, new Thickness(0, 0, 0, 0));
                    labelRootFactory.AppendChild(textBlockFactory);
                }
            }

            // FileStatusLabel system
            FrameworkElementFactory fileStatusGridFactory = new FrameworkElementFactory(typeof(Grid));
            fileStatusGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            fileStatusGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);

            if (DtThumbnailDataType.Fax.Equals(i_thumbnailDataType))
            {
                // The Fax badges use the left 24-unit column of the 138-unit content (2 + 24 +
                // 112). The send-status badge starts 85 units down.
                fileStatusGridFactory.AppendChild(createResendStackPanelFactory(new Thickness(2, 2, 112, 98)));
                fileStatusGridFactory.AppendChild(createSendStatusStackPanelFactory(new Thickness(2, 85, 112, 2)));
            }
            else if (DtThumbnailDataType.LocalDocument.Equals(i_thumbnailDataType) || DtThumbnailDataType.CsOsDocument.Equals(i_thumbnailDataType))
            {
                // メモ詳細
                memoMemoGridFactory = createMemoStackPanelFactory(i_browserType, i_listView);

                FrameworkElementFactory checkoutStackPanelFactory = createCheckoutStackPanelFactory();
                FrameworkElementFactory annotationStackPanelFactory = createAnnotationStackPanelFactory();
                FrameworkElementFactory monitoringStackPanelFactory = createMonitoringStackPanelFactory();
                FrameworkElementFactory autoExecutionFolderStackPanelFactory = createAutoExecutionFolderStackPanelFactory();
                FrameworkElementFactory seitonStackPanelFactory = createSeitonMonitoringStackPanelFactory();

                // Left status column for middle tiles, with the same 24 by 72 size as in the small
                // template and an offset of 2 from the top-left corner.
                memoStackPanelRootFactory = createStatusStackPanelFactory(new Thickness(2, 2, 112, 98));
                memoStackPanelRootFactory.AppendChild(memoMemoGridFactory);
                memoStackPanelRootFactory.AppendChild(checkoutStackPanelFactory);
                memoStackPanelRootFactory.AppendChild(annotationStackPanelFactory);
                memoStackPanelRootFactory.AppendChild(monitoringStackPanelFactory);
                memoStackPanelRootFactory.AppendChild(autoExecutionFolderStackPanelFactory);
                memoStackPanelRootFactory.AppendChild(seitonStackPanelFactory);
                fileStatusGridFactory.AppendChild(memoStackPanelRootFactory);
                
                FrameworkElementFactory autoExecutionFileStatusStackPanelFactory = createAutoExecutionFileStatusStackPanelFactory();

                // Mirror of the left column: 112 + 24 + 2 = 138 puts the auto-execution status
                // against the right edge.
                FrameworkElementFactory autoExecutionFileStatusStackPanelRootFactory = createStatusStackPanelFactory(new Thickness(112, 2, 2, 98));
                autoExecutionFileStatusStackPanelRootFactory.AppendChild(autoExecutionFileStatusStackPanelFactory);
                fileStatusGridFactory.AppendChild(autoExecutionFileStatusStackPanelRootFactory);

                // A 48 by 48 overlay image bound to the medium variant, drawn above the other
                // overlays at ZIndex 11.
                FrameworkElementFactory seitonImageFactory = createSeitonImageFactory("SeitonMediumThumbnailIconImageSource", new Thickness(70, 48, 16, 29 + ThumbnailDisplayAddMargin), 48d, 48d);
                fileStatusGridFactory.AppendChild(seitonImageFactory);
            }
            else if (DtThumbnailDataType.Delivery.Equals(i_thumbnailDataType))
            {
                memoMemoGridFactory = createMemoStackPanelFactory(i_browserType, i_listView);

                memoStackPanelRootFactory = createStatusStackPanelFactory(new Thickness(2, 2, 112, 98));
                memoStackPanelRootFactory.AppendChild(memoMemoGridFactory);

                fileStatusGridFactory.AppendChild(memoStackPanelRootFactory);
            }

            fileStatusGridFactory.AppendChild(surfaceGridFactory);

            // アイコン
            if (false == DtThumbnailDataType.Fax.Equals(i_thumbnailDataType))
            {
                // The 32-unit type icon ends at the right edge: 103 + 32 + 5 = 140, the border
                // width.
                FrameworkElementFactory iconGridFactory = createIconGridFactory(32, new Thickness(103, 76, 5, 28 + ThumbnailDisplayAddMargin), "MiddleThumbnailIconImageSource");
                fileStatusGridFactory.AppendChild(iconGridFactory);
            }

            fileStatusGridFactory.AppendChild(nameLabelFactory);

            if (i_isShowPage)
            {
                // Fax以外
                if (false == DtThumbnailDataType.Fax.Equals(i_thumbnailDataType))
                {
                    fileStatusGridFactory.AppendChild(labelRootFactory);
                }
            }

            // Contained Border system
            FrameworkElementFactory borderFactory = new FrameworkElementFactory(typeof(Border));
            borderFactory.SetValue(Border.PaddingProperty, new Thickness(0));
            // Fixed middle tile width. The content width is 138 and the page text width is 134,
            // both derived from it.
            borderFactory.SetValue(FrameworkElement.WidthProperty, 140d); // Size is fixed
            // For example, 136 + 54 = 190 at 3 lines.
            borderFactory.SetValue(FrameworkElement.HeightProperty, 136 + ThumbnailDisplayAddMargin); // Size is fixed
            borderFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left); // Left side alignment
            borderFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            borderFactory.AppendChild(fileStatusGridFactory);

            // Ensemble stack panel system
            FrameworkElementFactory stackPanelFactory = new FrameworkElementFactory(typeof(StackPanel));
            stackPanelFactory.SetValue(FrameworkElement.ToolTipProperty, createToolTip());
            stackPanelFactory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
            stackPanelFactory.AppendChild(borderFactory);

            // Ensemble data template system
            return new DataTemplate { VisualTree = stackPanelFactory };
        }

        /// <summary>
        /// Largeサイズの表示テンプレートを取得
        /// </summary>
        /// <param name="i_thumbnailDataType">ドキュメントタイプ</param>
        /// <param name="i_browserType">ブラウザの種類を持つEnum</param>
        /// <param name="i_listView">サムネイルを表示するListView</param>
        /// <param name="i_isShowPage">ページ数表示するか</param>
        /// <returns>Largeサイズの表示テンプレート(DataTemplate)を返す</returns>
        private static DataTemplate getLargeThumbnailDataTemplate(DtThumbnailDataType i_thumbnailDataType, DtBrowserType i_browserType, ListView i_listView, bool i_isShowPage)
        {
            // ドキュメントが代行受信の場合、メモのプロパティバインディングのデータを取得するアイテムを作成
            FrameworkElementFactory memoStackPanelRootFactory = null;
            FrameworkElementFactory memoMemoGridFactory = null;

            // Image system
            FrameworkElementFactory imageFactory = new FrameworkElementFactory(typeof(Image));
            imageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(0d)); // Size Fixed
            imageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject("LargeThumbnailImageSource"));
            imageFactory.SetBinding(FrameworkElement.WidthProperty, CDtBindingUtility.CreateBindingObject("LargeThumbnailImageSource.Width"));
            imageFactory.SetBinding(FrameworkElement.HeightProperty, CDtBindingUtility.CreateBindingObject("LargeThumbnailImageSource.Height"));
            imageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            imageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

            // Surface label system
            FrameworkElementFactory surfaceGridFactory = new FrameworkElementFactory(typeof(Grid));
            // Large layout: 21 + 256 + 21 = 298 units wide, the edit box width, and 9 + 256 + 29 =
            // 294 units tall plus the add margin, inside a border of 296 plus the add margin.
            surfaceGridFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(21, 9, 21, 29 + ThumbnailDisplayAddMargin));
            surfaceGridFactory.SetValue(FrameworkElement.WidthProperty, 256d);
            surfaceGridFactory.SetValue(FrameworkElement.HeightProperty, 256d);
            surfaceGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            surfaceGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            surfaceGridFactory.AppendChild(imageFactory);

            // FileName label system
            FrameworkElementFactory nameLabelFactory = createNameLabelFactory(i_listView, DtThumbnailDataType.Fax.Equals(i_thumbnailDataType), 298, 4 + ThumbnailDisplayAddMargin, new Thickness(0, 274, 0, 22));

            // Page Count system
            FrameworkElementFactory labelRootFactory = null;

            if (i_isShowPage)
            {
                // Fax以外
                if (false == DtThumbnailDataType.Fax.Equals(i_thumbnailDataType))
                {
                    // ページ数
                    FrameworkElementFactory textBlockFactory = createPageTextBlockFactory(i_thumbnailDataType, i_listView, 294);
                    labelRootFactory = new FrameworkElementFactory(typeof(Label));
                    // At 2 lines the top is 275 + 36 = 311, and 311 + 18 + 3 = 332 = 296 + 36, the
                    // full border height.
                    labelRootFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(3, 275 + ThumbnailDisplayAddMargin, 3, 3));
                    labelRootFactory.SetValue(Control.PaddingProperty, new Thickness(0, 0, 0, 0));
                    labelRootFactory.AppendChild(textBlockFactory);
                }
            }
            
            // FileStatusLabel system
            FrameworkElementFactory fileStatusGridFactory = new FrameworkElementFactory(typeof(Grid));
            fileStatusGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            fileStatusGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);

            if (DtThumbnailDataType.Fax.Equals(i_thumbnailDataType))
            {
                // The Fax badges sit in the left column of the 298-unit content (2 + 24 + 272).
                // The send-status badge starts 243 units down.
                fileStatusGridFactory.AppendChild(createResendStackPanelFactory(new Thickness(2, 2, 272, 258)));
                fileStatusGridFactory.AppendChild(createSendStatusStackPanelFactory(new Thickness(2, 243, 272, 2)));
            }
            else if (DtThumbnailDataType.LocalDocument.Equals(i_thumbnailDataType) || DtThumbnailDataType.CsOsDocument.Equals(i_thumbnailDataType))
            {
                // メモ詳細
                memoMemoGridFactory = createMemoStackPanelFactory(i_browserType, i_listView);

                FrameworkElementFactory checkoutStackPanelFactory = createCheckoutStackPanelFactory();
                FrameworkElementFactory annotationStackPanelFactory = createAnnotationStackPanelFactory();
                FrameworkElementFactory monitoringStackPanelFactory = createMonitoringStackPanelFactory();
                FrameworkElementFactory autoExecutionFolderStackPanelFactory = createAutoExecutionFolderStackPanelFactory();
                FrameworkElementFactory seitonStackPanelFactory = createSeitonMonitoringStackPanelFactory();

                memoStackPanelRootFactory = createStatusStackPanelFactory(new Thickness(2, 2, 272, 258));
                memoStackPanelRootFactory.AppendChild(memoMemoGridFactory);
                memoStackPanelRootFactory.AppendChild(checkoutStackPanelFactory);
                memoStackPanelRootFactory.AppendChild(annotationStackPanelFactory);
                memoStackPanelRootFactory.AppendChild(monitoringStackPanelFactory);
                memoStackPanelRootFactory.AppendChild(autoExecutionFolderStackPanelFactory);
                memoStackPanelRootFactory.AppendChild(seitonStackPanelFactory);
                fileStatusGridFactory.AppendChild(memoStackPanelRootFactory);
                
                FrameworkElementFactory autoExecutionFileStatusStackPanelFactory = createAutoExecutionFileStatusStackPanelFactory();

                FrameworkElementFactory autoExecutionFileStatusStackPanelRootFactory = createStatusStackPanelFactory(new Thickness(272, 2, 2, 258));
                autoExecutionFileStatusStackPanelRootFactory.AppendChild(autoExecutionFileStatusStackPanelFactory);
                fileStatusGridFactory.AppendChild(autoExecutionFileStatusStackPanelRootFactory);

                // An 80 by 80 overlay image bound to the large variant, drawn above the other
                // overlays at ZIndex 11.
                FrameworkElementFactory seitonImageFactory = createSeitonImageFactory("SeitonLargeThumbnailIconImageSource", new Thickness(152, 114, 68, 29 + ThumbnailDisplayAddMargin), 80d, 80d);
                fileStatusGridFactory.AppendChild(seitonImageFactory);
            }
            else if (DtThumbnailDataType.Delivery.Equals(i_thumbnailDataType))
            {
                memoMemoGridFactory = createMemoStackPanelFactory(i_browserType, i_listView);

                memoStackPanelRootFactory = createStatusStackPanelFactory(new Thickness(2, 2, 272, 258));
                memoStackPanelRootFactory.AppendChild(memoMemoGridFactory);

                fileStatusGridFactory.AppendChild(memoStackPanelRootFactory);
            }

            fileStatusGridFactory.AppendChild(surfaceGridFactory);

            // アイコン
            if (false == DtThumbnailDataType.Fax.Equals(i_thumbnailDataType))
            {
                // The 48-unit type icon ends at the right edge: 245 + 48 + 7 = 300, the border
                // width.
                FrameworkElementFactory iconGridFactory = createIconGridFactory(48, new Thickness(245, 216, 7, 32 + ThumbnailDisplayAddMargin), "LargeThumbnailIconImageSource");
                fileStatusGridFactory.AppendChild(iconGridFactory);
            }

            fileStatusGridFactory.AppendChild(nameLabelFactory);

            if (i_isShowPage)
            {
                // Fax以外
                if (false == DtThumbnailDataType.Fax.Equals(i_thumbnailDataType))
                {
                    fileStatusGridFactory.AppendChild(labelRootFactory);
                }
            }

            // Contained Border system
            FrameworkElementFactory borderFactory = new FrameworkElementFactory(typeof(Border));
            borderFactory.SetValue(Border.PaddingProperty, new Thickness(0));
            borderFactory.SetValue(FrameworkElement.WidthProperty, 300d); // Size is fixed
            // For example, 296 + 72 = 368 at 4 lines.
            borderFactory.SetValue(FrameworkElement.HeightProperty, 296 + ThumbnailDisplayAddMargin); // Size is fixed
            borderFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left); // Left side alignment
            borderFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            borderFactory.AppendChild(fileStatusGridFactory);

            // Ensemble stack panel system
            FrameworkElementFactory stackPanelFactory = new FrameworkElementFactory(typeof(StackPanel));
            stackPanelFactory.SetValue(FrameworkElement.ToolTipProperty, createToolTip());
            stackPanelFactory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
            stackPanelFactory.AppendChild(borderFactory);

            // Ensemble data template system
            return new DataTemplate { VisualTree = stackPanelFactory };
        }

        /// <summary>
        /// ToolTip情報を生成する。
        /// </summary>
        /// <returns>ToolTipオブジェクト</returns>
        private static ToolTip createToolTip()
        {
            // Unlike the element factories, this builds a real ToolTip and TextBlock instance,
            // which is stored as the ToolTip property value in the template.
            ToolTip toolTip = new ToolTip();
            TextBlock content = new TextBlock();
            // Long file names wrap at 500 units instead of producing a single very wide tooltip.
            content.MaxWidth = 500;
            content.TextWrapping = TextWrapping.Wrap;
            // The text uses the tooltip-specific binding helper rather than CreateBindingObject,
            // bound to the item's tooltip file name.
            content.SetBinding(TextBlock.TextProperty, CDtBindingUtility.CreateToolTipBindingObject("ToolTipFileLeafName"));
            toolTip.Content = content;
            // Visibility is bound to the same file name property through a separate helper, so the
            // helper's rule decides whether the tooltip appears at all.
            toolTip.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateToolTipVisibilityBindingObject("ToolTipFileLeafName"));

            return toolTip;
        }

        /// <summary>
        /// メモボタン表示部分のデータテンプレート生成処理
        /// </summary>
        /// <param name="i_browserType">ブラウザの種類</param>
        /// <param name="i_listView">リストビューのコントロール</param>
        /// <returns>メモ表示部分のデータテンプレート</returns>
        private static FrameworkElementFactory createMemoStackPanelFactory(DtBrowserType i_browserType, ListView i_listView)
        {
            FrameworkElementFactory paperIconImageFactory = null;
            FrameworkElementFactory buttonFactory = null;

            // メモアイコン(書類)
            paperIconImageFactory = new FrameworkElementFactory(typeof(Image));
            // Gives the memo icon a name inside the template's name scope, so code or bindings can
            // find it by that name in each generated item.
            paperIconImageFactory.SetValue(FrameworkElement.NameProperty, "m_memoIconImage");
            paperIconImageFactory.SetValue(FrameworkElement.WidthProperty, 16d);
            paperIconImageFactory.SetValue(FrameworkElement.HeightProperty, 16d);
            paperIconImageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(4));
            paperIconImageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            paperIconImageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            paperIconImageFactory.SetValue(Image.StretchProperty, Stretch.None);
            // Both the icon source and its visibility come from the item, so the icon image can
            // change per item without rebuilding the template.
            paperIconImageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject("MemoIconSource"));
            paperIconImageFactory.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("MemoIconVisibility"));

            // 各ウィンドウでのサムネールに対応したメモ情報編集用ダイアログの呼び出しスタイルを設定
            buttonFactory = CDtBindingUtility.GetMemoButtonFactory(i_listView, i_browserType);
            // The icon becomes the content of the button returned by the binding utility. That
            // button is chosen from the list view and browser type, and because this method runs
            // only on a cache miss, the first list view and browser type for each data type decide
            // it.
            buttonFactory.AppendChild(paperIconImageFactory);

            // 上記の配置方針で配列した各コントロールを表示する。
            FrameworkElementFactory iconGridFactory = new FrameworkElementFactory(typeof(StackPanel));
            // The 24 by 24 slot matches the 16-unit icon plus its 4-unit margin on each side (16 +
            // 4 + 4 = 24), the standard slot size in the status columns.
            iconGridFactory.SetValue(FrameworkElement.WidthProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HeightProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            iconGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            iconGridFactory.SetValue(StackPanel.OrientationProperty, Orientation.Vertical);
            // The slot's visibility follows the same property as the icon, so the whole button
            // slot shows or hides together with the icon.
            iconGridFactory.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("MemoIconVisibility"));
            iconGridFactory.AppendChild(buttonFactory);

            return iconGridFactory;
        }

        /// <summary>
        /// チェックアウト書類表示部分のデータテンプレート生成処理
        /// </summary>
        /// <returns>チェックアウト表示部分のデータテンプレート</returns>
        private static FrameworkElementFactory createCheckoutStackPanelFactory()
        {
            FrameworkElementFactory checkOutIconImageFactory = null;

            // チェックアウト書類
            checkOutIconImageFactory = new FrameworkElementFactory(typeof(Image));
            checkOutIconImageFactory.SetValue(FrameworkElement.WidthProperty, 16d);
            checkOutIconImageFactory.SetValue(FrameworkElement.HeightProperty, 16d);
            checkOutIconImageFactory.SetValue(Image.StretchProperty, Stretch.None);
            checkOutIconImageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 4, 4, 4));
            checkOutIconImageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            checkOutIconImageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            checkOutIconImageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject("CheckOutIconSource"));
            // The check-out icon and its 24 by 24 slot are both bound to CheckOutIconVisibility,
            // so the slot in the status column follows the item's check-out state.
            checkOutIconImageFactory.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("CheckOutIconVisibility"));

            // 上記の配置方針で配列した各コントロールを表示する。
            FrameworkElementFactory iconGridFactory = new FrameworkElementFactory(typeof(StackPanel));
            iconGridFactory.SetValue(FrameworkElement.WidthProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HeightProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            iconGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            iconGridFactory.SetValue(StackPanel.OrientationProperty, Orientation.Vertical);
            // Vertical alignment here is Center, while the memo and monitoring slots use Top and
            // the annotation slot uses Bottom. The difference only matters when the slot has more
            // space than its 24-unit height.
            iconGridFactory.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("CheckOutIconVisibility"));
            iconGridFactory.AppendChild(checkOutIconImageFactory);

            return iconGridFactory;
        }

        /// <summary>
        /// 注釈ファイル有無表示部分のデータテンプレート生成処理
        /// </summary>
        /// <returns>注釈ファイル有無表示部分のデータテンプレート</returns>
        private static FrameworkElementFactory createAnnotationStackPanelFactory()
        {
            FrameworkElementFactory annotationIconImageFactory = null;

            // 注釈ファイル
            annotationIconImageFactory = new FrameworkElementFactory(typeof(Image));
            annotationIconImageFactory.SetValue(FrameworkElement.WidthProperty, 16d);
            annotationIconImageFactory.SetValue(FrameworkElement.HeightProperty, 16d);
            annotationIconImageFactory.SetValue(Image.StretchProperty, Stretch.None);
            annotationIconImageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 4, 4, 4));
            annotationIconImageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            annotationIconImageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            annotationIconImageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject("AnnotationIconSource"));
            // Same pattern as the check-out slot: source and visibility come from the item's
            // annotation properties.
            annotationIconImageFactory.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("AnnotationIconVisibility"));

            // 上記の配置方針で配列した各コントロールを表示する。
            FrameworkElementFactory iconGridFactory = new FrameworkElementFactory(typeof(StackPanel));
            iconGridFactory.SetValue(FrameworkElement.WidthProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HeightProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            iconGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Bottom);
            iconGridFactory.SetValue(StackPanel.OrientationProperty, Orientation.Vertical);
            // The slot follows AnnotationIconVisibility, so the column shows or hides it per item.
            iconGridFactory.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("AnnotationIconVisibility"));
            iconGridFactory.AppendChild(annotationIconImageFactory);

            return iconGridFactory;
        }

        /// <summary>
        /// 監視アイコン表示部分のデータテンプレート生成処理
        /// </summary>
        /// <returns>監視アイコン表示部分のデータテンプレート</returns>
        private static FrameworkElementFactory createMonitoringStackPanelFactory()
        {
            FrameworkElementFactory monitoringIconImageFactory = null;

            // 監視アイコン
            monitoringIconImageFactory = new FrameworkElementFactory(typeof(Image));
            monitoringIconImageFactory.SetValue(FrameworkElement.WidthProperty, 16d);
            monitoringIconImageFactory.SetValue(FrameworkElement.HeightProperty, 16d);
            monitoringIconImageFactory.SetValue(Image.StretchProperty, Stretch.None);
            monitoringIconImageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 4, 4, 4));
            monitoringIconImageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            monitoringIconImageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            monitoringIconImageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject("MonitoringThumbnailIconImageSource"));
            // The image source uses MonitoringThumbnailIconImageSource, and its visibility uses a
            // separately named MonitoringIconVisibility property.
            monitoringIconImageFactory.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("MonitoringIconVisibility"));

            // 上記の配置方針で配列した各コントロールを表示する。
            FrameworkElementFactory iconGridFactory = new FrameworkElementFactory(typeof(StackPanel));
            iconGridFactory.SetValue(FrameworkElement.WidthProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HeightProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            iconGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            iconGridFactory.SetValue(StackPanel.OrientationProperty, Orientation.Vertical);
            // The slot's visibility is bound to the same property as the image, so the two show or
            // hide together.
            iconGridFactory.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("MonitoringIconVisibility"));
            iconGridFactory.AppendChild(monitoringIconImageFactory);

            return iconGridFactory;
        }

        /// <summary>
        /// 自動実行フォルダーアイコン表示部分のデータテンプレート生成処理
        /// </summary>
        /// <returns>自動実行フォルダーアイコン表示部分のデータテンプレート</returns>
        private static FrameworkElementFactory createAutoExecutionFolderStackPanelFactory()
        {
            FrameworkElementFactory autoExecutionFolderIconImageFactory = null;

            // 自動実行フォルダーアイコン
            autoExecutionFolderIconImageFactory = new FrameworkElementFactory(typeof(Image));
            autoExecutionFolderIconImageFactory.SetValue(FrameworkElement.WidthProperty, 16d);
            autoExecutionFolderIconImageFactory.SetValue(FrameworkElement.HeightProperty, 16d);
            autoExecutionFolderIconImageFactory.SetValue(Image.StretchProperty, Stretch.None);
            autoExecutionFolderIconImageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 4, 4, 4));
            autoExecutionFolderIconImageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            autoExecutionFolderIconImageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            // Only the source is bound. There is no visibility binding on either the image or its
            // slot, so this slot always keeps its place in the status column whatever the item
            // provides.
            autoExecutionFolderIconImageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject("AutoExecutionFolderThumbnailIconImageSource"));

            // 上記の配置方針で配列した各コントロールを表示する。
            FrameworkElementFactory iconGridFactory = new FrameworkElementFactory(typeof(StackPanel));
            iconGridFactory.SetValue(FrameworkElement.WidthProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HeightProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            iconGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            iconGridFactory.SetValue(StackPanel.OrientationProperty, Orientation.Vertical);
            // The image becomes the only child of the 24 by 24 slot, which is appended into the
            // left status column by the size builders.
            iconGridFactory.AppendChild(autoExecutionFolderIconImageFactory);

            return iconGridFactory;
        }

        /// <summary>
        /// 自動実行書類ステータス表示部分のデータテンプレート生成処理
        /// </summary>
        /// <returns>自動実行書類ステータス表示部分のデータテンプレート</returns>
        private static FrameworkElementFactory createAutoExecutionFileStatusStackPanelFactory()
        {
            FrameworkElementFactory autoExecutionStatusIconImageFactory = null;

            // 自動実行書類ステータスアイコン
            autoExecutionStatusIconImageFactory = new FrameworkElementFactory(typeof(Image));
            autoExecutionStatusIconImageFactory.SetValue(FrameworkElement.WidthProperty, 16d);
            autoExecutionStatusIconImageFactory.SetValue(FrameworkElement.HeightProperty, 16d);
            autoExecutionStatusIconImageFactory.SetValue(Image.StretchProperty, Stretch.None);
            autoExecutionStatusIconImageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 4, 4, 4));
            // Right-aligned, because this slot is placed in the right-hand status column of the
            // tile.
            autoExecutionStatusIconImageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            autoExecutionStatusIconImageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            autoExecutionStatusIconImageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject("AutoExecutionStatusIconImageSource"));
            // Visibility follows AutoExecutionStatusIconVisibility, the same property that the
            // outer slot binds further down.
            autoExecutionStatusIconImageFactory.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("AutoExecutionStatusIconVisibility"));

            // A real TextBlock instance used as tooltip content. It wraps within 500 units and is
            // cut off with an ellipsis if the text would grow past 500 units high.
            TextBlock aucoExecuteTextBlock = new TextBlock();
            aucoExecuteTextBlock.MaxWidth = 500;
            aucoExecuteTextBlock.MaxHeight = 500;
            aucoExecuteTextBlock.TextWrapping = TextWrapping.Wrap;
            aucoExecuteTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
            aucoExecuteTextBlock.SetBinding(TextBlock.TextProperty, CDtBindingUtility.CreateBindingObject("AutoExecutionStatusToolTipText"));

            // 自動実行書類ステータスアイコンのToolTip
            ToolTip aucoExecuteToolTip = new ToolTip();
            // The tooltip's own visibility is bound separately from the icon's, so the item can
            // show the icon without a tooltip.
            aucoExecuteToolTip.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("AutoExecutionStatusToolTipVisibility"));
            aucoExecuteToolTip.Content = aucoExecuteTextBlock;
            // The ToolTip is attached to the icon image, not to the whole tile, so hovering the
            // status icon shows this status text instead of the file-name tooltip set on the
            // tile's stack panel.
            autoExecutionStatusIconImageFactory.SetValue(FrameworkElement.ToolTipProperty, aucoExecuteToolTip);

            // 上記の配置方針で配列した各コントロールを表示する。
            FrameworkElementFactory iconGridFactory = new FrameworkElementFactory(typeof(StackPanel));
            iconGridFactory.SetValue(FrameworkElement.WidthProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HeightProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            iconGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            iconGridFactory.SetValue(StackPanel.OrientationProperty, Orientation.Vertical);
            // The slot's visibility follows the same property as the icon.
            iconGridFactory.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("AutoExecutionStatusIconVisibility"));
            iconGridFactory.AppendChild(autoExecutionStatusIconImageFactory);

            return iconGridFactory;
        }

        /// <summary>
        /// 整文監視アイコン表示部分のデータテンプレート生成処理
        /// </summary>
        /// <returns>整文アイコン表示部分のデータテンプレート</returns>
        private static FrameworkElementFactory createSeitonMonitoringStackPanelFactory()
        {
            FrameworkElementFactory monitoringIconImageFactory = null;

            // 監視アイコン
            monitoringIconImageFactory = new FrameworkElementFactory(typeof(Image));
            monitoringIconImageFactory.SetValue(FrameworkElement.WidthProperty, 16d);
            monitoringIconImageFactory.SetValue(FrameworkElement.HeightProperty, 16d);
            monitoringIconImageFactory.SetValue(Image.StretchProperty, Stretch.None);
            monitoringIconImageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 4, 4, 4));
            monitoringIconImageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            monitoringIconImageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            // Bound to a separate seiton monitoring source. Like the auto-execution folder slot,
            // it has no visibility binding and always keeps its 24-unit place.
            monitoringIconImageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject("SeitonMonitoringThumbnailIconImageSource"));

            // 上記の配置方針で配列した各コントロールを表示する。
            FrameworkElementFactory iconGridFactory = new FrameworkElementFactory(typeof(StackPanel));
            iconGridFactory.SetValue(FrameworkElement.WidthProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HeightProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            iconGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            iconGridFactory.SetValue(StackPanel.OrientationProperty, Orientation.Vertical);
            // This panel is the last child appended to the left status column, so it is the
            // bottom-most slot in that stack.
            iconGridFactory.AppendChild(monitoringIconImageFactory);

            return iconGridFactory;
        }

        /// <summary>
        /// 文整アイコン画像のデータテンプレート生成処理。
        /// </summary>
        /// <param name="i_bindName">バインドに使用するプロパティ名</param>        
        /// <param name="i_imageMargin">マージン</param>
        /// <param name="i_imageWidth">画像の幅</param>
        /// <param name="i_imageHeight">画像の高さ</param>
        /// <returns>文整アイコン画像表示部分のデータテンプレート</returns>
        private static FrameworkElementFactory createSeitonImageFactory(string i_bindName, Thickness i_imageMargin, double i_imageWidth, double i_imageHeight)
        {
            FrameworkElementFactory iconImageFactory = new FrameworkElementFactory(typeof(Image));

            // Width and height come from the caller, and Stretch.None keeps the image at its
            // natural pixel size inside that box, centred.
            iconImageFactory.SetValue(FrameworkElement.WidthProperty, i_imageWidth);
            iconImageFactory.SetValue(FrameworkElement.HeightProperty, i_imageHeight);
            iconImageFactory.SetValue(Image.StretchProperty, Stretch.None);
            iconImageFactory.SetValue(FrameworkElement.MarginProperty, i_imageMargin);
            iconImageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            iconImageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            // ZIndex 11 is one above the 10 used by the status columns and type icon, so this
            // image draws over every other overlay in the tile grid.
            iconImageFactory.SetValue(Panel.ZIndexProperty, 11);
            // The bound property name is passed in, so each tile size binds its own image variant.
            iconImageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject(i_bindName));

            return iconImageFactory;
        }

        /// <summary>
        /// 再送信書類表示部分のデータテンプレート生成処理
        /// </summary>
        /// <param name="i_margin">バッチ部分のマージン</param>
        /// <returns>バッチ部分のデータテンプレート</returns>
        private static FrameworkElementFactory createResendStackPanelFactory(Thickness i_margin)
        {
            FrameworkElementFactory resendIconImageFactory = null;

            // 再送信ステータスアイコン
            resendIconImageFactory = new FrameworkElementFactory(typeof(Image));
            resendIconImageFactory.SetValue(FrameworkElement.WidthProperty, 16d);
            resendIconImageFactory.SetValue(FrameworkElement.HeightProperty, 16d);
            resendIconImageFactory.SetValue(Image.StretchProperty, Stretch.None);
            resendIconImageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 4, 4, 4));
            resendIconImageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            resendIconImageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            // The resend badge image always occupies its slot. Only its source is bound, and there
            // is no visibility binding.
            resendIconImageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject("ResendIconSource"));

            // 上記の配置方針で配列した各コントロールを表示する。
            FrameworkElementFactory iconGridFactory = new FrameworkElementFactory(typeof(StackPanel));
            iconGridFactory.SetValue(FrameworkElement.WidthProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HeightProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            iconGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            iconGridFactory.SetValue(StackPanel.OrientationProperty, Orientation.Vertical);
            iconGridFactory.AppendChild(resendIconImageFactory);
            // The caller's margin positions this badge within the tile grid.
            iconGridFactory.SetValue(FrameworkElement.MarginProperty, i_margin);
            // ZIndex 10 keeps the badge above the thumbnail surface, which is appended later with
            // the default ZIndex.
            iconGridFactory.SetValue(Panel.ZIndexProperty, 10);

            return iconGridFactory;
        }

        /// <summary>
        /// 送信状態表示部分のデータテンプレート生成処理
        /// </summary>
        /// <param name="i_margin">バッチ部分のマージン</param>
        /// <returns>バッチ部分のデータテンプレート</returns>
        private static FrameworkElementFactory createSendStatusStackPanelFactory(Thickness i_margin)
        {
            FrameworkElementFactory sendStatusIconImageFactory = null;

            // 送信ステータスアイコン
            sendStatusIconImageFactory = new FrameworkElementFactory(typeof(Image));
            sendStatusIconImageFactory.SetValue(FrameworkElement.WidthProperty, 16d);
            sendStatusIconImageFactory.SetValue(FrameworkElement.HeightProperty, 16d);
            sendStatusIconImageFactory.SetValue(Image.StretchProperty, Stretch.None);
            sendStatusIconImageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 4, 4, 4));
            sendStatusIconImageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            // The send-status icon is bound to the general IconImageSource. In the Fax templates
            // it takes the place of the type icon, which is only built for non-Fax tiles.
            sendStatusIconImageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Bottom);
            sendStatusIconImageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject("IconImageSource"));

            // 上記の配置方針で配列した各コントロールを表示する。
            FrameworkElementFactory iconGridFactory = new FrameworkElementFactory(typeof(StackPanel));
            iconGridFactory.SetValue(FrameworkElement.WidthProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HeightProperty, 24d);
            iconGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            iconGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            iconGridFactory.SetValue(StackPanel.OrientationProperty, Orientation.Vertical);
            iconGridFactory.AppendChild(sendStatusIconImageFactory);
            // As with the resend badge, the margin is supplied by the caller, and ZIndex 10 draws
            // the badge above the thumbnail.
            iconGridFactory.SetValue(FrameworkElement.MarginProperty, i_margin);
            iconGridFactory.SetValue(Panel.ZIndexProperty, 10);

            return iconGridFactory;
        }

        /// <summary>
        /// ステータスアイコン表示部分のStackPanelを生成する
        /// </summary>
        /// <param name="i_margin">バッチ部分のマージン</param>
        /// <returns>ステータスアイコン表示部分のStackPanel</returns>
        private static FrameworkElementFactory createStatusStackPanelFactory(Thickness i_margin)
        {
            // StackPanelの設定
            FrameworkElementFactory stackPanelFactory = new FrameworkElementFactory(typeof(StackPanel));
            // Only the caller's margin differs between the left and right columns and between tile
            // sizes. Size, alignment and ZIndex are the same for every column this method builds.
            stackPanelFactory.SetValue(FrameworkElement.MarginProperty, i_margin);
            stackPanelFactory.SetValue(FrameworkElement.WidthProperty, 24d);
            // 72 units is three 24-unit slots.
            stackPanelFactory.SetValue(FrameworkElement.HeightProperty, 72d);
            stackPanelFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            stackPanelFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            // Children stack top to bottom in the order the size builders append them.
            stackPanelFactory.SetValue(StackPanel.OrientationProperty, Orientation.Vertical);
            // ZIndex 10 puts the whole column above the thumbnail surface, which is appended to
            // the same grid later.
            stackPanelFactory.SetValue(Panel.ZIndexProperty, 10);

            return stackPanelFactory;
        }

        /// <summary>
        /// ページ数表示領域の生成処理。
        /// </summary>
        /// <param name="i_thumbnailDataType">ドキュメントタイプ</param>
        /// <param name="i_listView">ListView</param>
        /// <param name="i_width">横幅</param>
        /// <returns>ページ数表示領域の生成処理</returns>
        private static FrameworkElementFactory createPageTextBlockFactory(DtThumbnailDataType i_thumbnailDataType, ListView i_listView, double i_width)
        {
            FrameworkElementFactory textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));

            // Only these three types bind Text to TotalPages. Any other type that reaches this
            // method gets a text block with no text, but the block still takes its 18-unit row.
            if (DtThumbnailDataType.LocalDocument.Equals(i_thumbnailDataType)
                || DtThumbnailDataType.Delivery.Equals(i_thumbnailDataType)
                || DtThumbnailDataType.CsOsDocument.Equals(i_thumbnailDataType))
            {
                textBlockFactory.SetBinding(TextBlock.TextProperty, CDtBindingUtility.CreateBindingObject("TotalPages"));
            }

            // The width comes from the caller (86, 134 or 294), which is the tile width minus the
            // page label's side margins.
            textBlockFactory.SetValue(FrameworkElement.WidthProperty, i_width);
            // The height is one text row, the same 18 units that ThumbnailDisplayAddMargin adds
            // per name line.
            textBlockFactory.SetValue(FrameworkElement.HeightProperty, HEIGHTROWS);
            textBlockFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            textBlockFactory.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);
            textBlockFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            textBlockFactory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
            // Font weight is set from the item's TextFontWeight binding object, so pages and names
            // share the weight the item chooses.
            textBlockFactory.SetValue(TextBlock.FontWeightProperty, CDtBindingUtility.CreateBindingObject("TextFontWeight"));

            // ブラシリソースの取得
            // CommonResource.xaml にリソースを定義しているのでMainWindowからリソースを検索する。
            // Dictionary to load the Common styles
            // NewDoc　ページ数レベル黒文字
            Brush foreGroundPageNum = i_listView.TryFindResource("ForegroundBrush_NewDocPageNum") as Brush;

            // TryFindResource returns null when the brush is not found, and in that case the
            // foreground is left at its inherited default rather than failing the build.
            if (null != foreGroundPageNum)
            {
                textBlockFactory.SetValue(TextBlock.ForegroundProperty, foreGroundPageNum);
            }

            // The page count uses a fixed 11-unit font size, independent of the list view's font.
            textBlockFactory.SetValue(TextBlock.FontSizeProperty, 11d);

            return textBlockFactory;
        }

        /// <summary>
        /// ドメインアイコンのデータテンプレート
        /// </summary>
        /// <param name="i_widthHeight">横幅、縦幅</param>
        /// <param name="i_margin">バッチ部分のマージン</param>
        /// <param name="i_source">データテンプレートが指定すパス</param>
        /// <returns>バッチ部分のデータテンプレート</returns>
        private static FrameworkElementFactory createIconGridFactory(double i_widthHeight, Thickness i_margin, string i_source)
        {
            FrameworkElementFactory iconImageFactory = new FrameworkElementFactory(typeof(Image));
            FrameworkElementFactory iconGridFactory = new FrameworkElementFactory(typeof(Grid));

            // The source property name is passed in, so each tile size binds its own icon size
            // variant.
            iconImageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject(i_source));
            iconImageFactory.SetValue(FrameworkElement.WidthProperty, i_widthHeight);
            iconImageFactory.SetValue(FrameworkElement.HeightProperty, i_widthHeight);
            // The image hugs the bottom-right corner of its square grid. Because the grid has the
            // same size, this only matters if the image's actual size differs from the grid.
            iconImageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            iconImageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Bottom);

            // The caller's margin places the square icon inside the tile. For example, small tiles
            // use (68, 46, 6, 32 + add) with a 16-unit icon, so it ends at the 90-unit right edge.
            iconGridFactory.SetValue(FrameworkElement.MarginProperty, i_margin);
            iconGridFactory.SetValue(FrameworkElement.WidthProperty, i_widthHeight);
            iconGridFactory.SetValue(FrameworkElement.HeightProperty, i_widthHeight);
            iconGridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            iconGridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            // ZIndex 10 draws the icon over the thumbnail surface, which sits in the same grid
            // cell.
            iconGridFactory.SetValue(Panel.ZIndexProperty, 10);
            iconGridFactory.AppendChild(iconImageFactory);

            return iconGridFactory;
        }

        /// <summary>
        /// 名前表示領域の生成処理
        /// </summary>
        /// <param name="i_listView">ListView</param>
        /// <param name="i_isFaxLibrary">Faxライブラリか</param>
        /// <param name="i_editBoxWidth">編集ボックスの幅</param>
        /// <param name="i_editBoxHeight">編集ボックスの高さ</param>
        /// <param name="i_nameLabelThickness">ネームラベルのマージン</param>
        /// <returns>名前表示領域の生成処理</returns>
        private static FrameworkElementFactory createNameLabelFactory(ListView i_listView, bool i_isFaxLibrary, double i_editBoxWidth, double i_editBoxHeight, Thickness i_nameLabelThickness)
        {
            // The file name is shown in a CDtEditBox rather than a plain text block, so the name
            // can be edited in place through the bindings below.
            FrameworkElementFactory editBoxFactory = new FrameworkElementFactory(typeof(CDtEditBox));
            // The factory name is needed because dataContextBinding further down refers to this
            // element by ElementName.
            editBoxFactory.Name = "editBox";
            // The displayed text comes from DisplayFileLeafName. The box is centred, wraps, and
            // trims with an ellipsis within the width and height given by the caller.
            editBoxFactory.SetBinding(CDtEditBox.TextProperty, CDtBindingUtility.CreateBindingObject("DisplayFileLeafName"));
            editBoxFactory.SetValue(FrameworkElement.WidthProperty, i_editBoxWidth);
            // The caller passes 4 plus the add margin, so the box is 18 units per name line plus
            // 4. For example, 2 lines give 40 and 5 lines give 94.
            editBoxFactory.SetValue(FrameworkElement.HeightProperty, i_editBoxHeight);
            editBoxFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            editBoxFactory.SetValue(CDtEditBox.TextBlockAlignmentProperty, TextAlignment.Center);
            editBoxFactory.SetValue(CDtEditBox.TextBlockTrimmingProperty, TextTrimming.CharacterEllipsis);
            editBoxFactory.SetValue(CDtEditBox.TextBlockWrappingProperty, TextWrapping.Wrap);
            editBoxFactory.SetValue(CDtEditBox.TextBoxPaddingProperty, new Thickness(-3, 1, -3, 1));
            editBoxFactory.SetValue(CDtEditBox.PopupPlacementRectangleProperty, new Rect(0, -2, 0, 0));

            // TwoWay lets the item switch the box into edit mode and also lets the box report back
            // when editing starts or ends.
            Binding isInEditModeBinding = CDtBindingUtility.CreateBindingObject("IsEditMode");
            isInEditModeBinding.Mode = BindingMode.TwoWay;
            editBoxFactory.SetBinding(CDtEditBox.IsInEditModeProperty, isInEditModeBinding);

            // OneWayToSource only pushes values to the item. The text typed in the box flows into
            // EditName, but changes to EditName never overwrite what is shown in the box.
            Binding editTextBinding = CDtBindingUtility.CreateBindingObject("EditName");
            editTextBinding.Mode = BindingMode.OneWayToSource;
            editBoxFactory.SetBinding(CDtEditBox.EditTextProperty, editTextBinding);

            // Also OneWayToSource: the box reports the name it had before editing into OldName.
            Binding oldTextBinding = CDtBindingUtility.CreateBindingObject("OldName");
            oldTextBinding.Mode = BindingMode.OneWayToSource;
            editBoxFactory.SetBinding(CDtEditBox.OldTextProperty, oldTextBinding);

            // Binds the box's own DataContext, found through the name "editBox", into EditContext,
            // so the box holds a reference to its item.
            Binding dataContextBinding = CDtBindingUtility.CreateBindingObject("DataContext");
            dataContextBinding.ElementName = editBoxFactory.Name;
            editBoxFactory.SetBinding(CDtEditBox.EditContextProperty, dataContextBinding);

            // The rename commands come from the DataContext of the nearest CDtCommonListView
            // ancestor (AncestorLevel 1), not from the item. If there is no such ancestor, these
            // bindings have no source.
            Binding renameStartCommandBinding = CDtBindingUtility.CreateBindingObject("DataContext.RenameStartCommand");
            renameStartCommandBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(CDtCommonListView), 1);
            editBoxFactory.SetBinding(CDtEditBoxBehavior.RenameStartCommandProperty, renameStartCommandBinding);

            // The second command uses the same ancestor lookup as the start command, both attached
            // through the CDtEditBoxBehavior properties.
            Binding renameCommandBinding = CDtBindingUtility.CreateBindingObject("DataContext.RenameCommand");
            renameCommandBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(CDtCommonListView), 1);
            editBoxFactory.SetBinding(CDtEditBoxBehavior.RenameCommandProperty, renameCommandBinding);

            // Fax names keep the edit box's default font weight. All other types take
            // TextFontWeight from the item.
            if (false == i_isFaxLibrary)
            {
                editBoxFactory.SetValue(CDtEditBox.TextFontWeightProperty, CDtBindingUtility.CreateBindingObject("TextFontWeight"));
            }

            // Border system
            FrameworkElementFactory labelFactory = new FrameworkElementFactory(typeof(Label));
            // Picks the label style by the clamped line count, from 2 to 5, read at build time.
            // FindResource throws if the style key cannot be found from the list view, so the
            // resource must be reachable from it.
            if (2 == ThumbnailDisplayLine)
            {
                labelFactory.SetValue(FrameworkElement.StyleProperty, (Style)i_listView.FindResource("LabelStyle_filePaneIcon"));
            }
            else if (3 == ThumbnailDisplayLine)
            {
                labelFactory.SetValue(FrameworkElement.StyleProperty, (Style)i_listView.FindResource("LabelStyle_filePaneIcon_3"));
            }
            else if (4 == ThumbnailDisplayLine)
            {
                labelFactory.SetValue(FrameworkElement.StyleProperty, (Style)i_listView.FindResource("LabelStyle_filePaneIcon_4"));
            }
            else if (5 == ThumbnailDisplayLine)
            {
                labelFactory.SetValue(FrameworkElement.StyleProperty, (Style)i_listView.FindResource("LabelStyle_filePaneIcon_5"));
            }
            else
            {
                labelFactory.SetValue(FrameworkElement.StyleProperty, (Style)i_listView.FindResource("LabelStyle_filePaneIcon"));
            }
            // The caller's margin positions the name label inside the tile grid, for example a
            // 73-unit top margin in the small template, below the 48-unit surface.
            labelFactory.SetValue(FrameworkElement.MarginProperty, i_nameLabelThickness);
            labelFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            // The edit box is the label's only child, so the chosen label style frames the
            // editable name.
            labelFactory.AppendChild(editBoxFactory);

            return labelFactory;
        }
    }
}
