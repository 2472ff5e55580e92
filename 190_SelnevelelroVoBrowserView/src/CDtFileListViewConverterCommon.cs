/*
 * Builds the WPF presentation of a file list view's GridView columns in code: header styles with
 * sort commands, per-column cell templates, the header-template multi-binding and the header row
 * height. SetHeaderStyleEachColumn combines getHeaderTemplate and getStyle, then attaches a
 * command chosen from the column ID. SetCellTemplate picks one of four template builders from the
 * column's ColumnType. The builders assemble FrameworkElementFactory trees from shared helpers
 * whose images are fixed at 16x16, and each ends by wrapping the tree in a new DataTemplate. No
 * state is kept between calls; every call creates new styles, templates and bindings.
 */
using Selnevel.elroVo.Browser.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtFileListViewコンバータ共通クラス
    /// </summary>
    public static class CDtFileListViewConverterCommon
    {
        #region Style 設定

        /// <summary>
        /// GridViewColumnのヘッダースタイルを設定する。
        /// </summary>
        /// <param name="io_gridViewColumn">GridViewColumnヘッダスタイル設定対象オブジェクト</param>
        /// <param name="io_columnInfo">カラム情報</param>
        /// <param name="i_listView">リストビューオブジェクト</param>
        public static void SetHeaderStyleEachColumn(GridViewColumn io_gridViewColumn, CDtColumnInfo io_columnInfo, FrameworkElement i_listView)
        {
            // Each null argument is replaced by whatever ValidateArgument returns for it; the
            // method then dereferences all three, so callers must pass real objects.
            if (io_gridViewColumn == null)
            {
                io_gridViewColumn = CDtBrowserUtility.ValidateArgument<GridViewColumn>(io_gridViewColumn, "io_gridViewColumn");
            }

            if (io_columnInfo == null)
            {
                io_columnInfo = CDtBrowserUtility.ValidateArgument<CDtColumnInfo>(io_columnInfo, "io_columnInfo");
            }

            if (i_listView == null)
            {
                i_listView = CDtBrowserUtility.ValidateArgument<FrameworkElement>(i_listView, "i_listView");
            }

            // Width is copied from the column info on every call, so reapplying the style also
            // overwrites any width the column currently has.
            io_gridViewColumn.Width = io_columnInfo.Width;

            // For icon-only headers this is null, so the column gets no header template.
            io_gridViewColumn.HeaderTemplate = getHeaderTemplate(io_columnInfo);

            // A new Style is built on each call and all setters are added before it is assigned,
            // so columns never share a style instance.
            Style style = getStyle(i_listView, io_columnInfo);
            // Columns without IsSetCommand get only the look from getStyle, with no command and no
            // command parameter on their header.
            if (!io_columnInfo.IsSetCommand)
            {
                io_gridViewColumn.HeaderContainerStyle = style;
                return;
            }

            // The file-name, size and extension columns each map to their own sort command; IDs
            // are compared ordinally and case-sensitively, so an ID with different casing falls
            // through to the final branch.
            if (io_columnInfo.ID.Equals("Selnevel.elroVo.FileLeafName", StringComparison.Ordinal))
            {
                // Commands are looked up by the enum member's name, the form the command binding list
                // (CommandBindingList.xml) registers their handlers under.
                style.Setters.Add(new Setter(Button.CommandProperty, CDtMenuItemCommandsManager.GetMenuItemCommand(DtCommandId.SortByFileName.ToString())));
            }
            else if (io_columnInfo.ID.Equals("Selnevel.elroVo.Modified", StringComparison.Ordinal))
            {
                // The modified-date column has two commands: when its header equals the localized
                // resource string prefixed with a space (ignoring case) the date-time sort is
                // used, otherwise the shared column command. FindResource, unlike TryFindResource
                // in getStyle, throws if the key is missing.
                if ((" " + i_listView.FindResource("GL_PTY_0001_0010")).Equals(io_columnInfo.Header, StringComparison.OrdinalIgnoreCase))
                {
                    style.Setters.Add(new Setter(Button.CommandProperty, CDtMenuItemCommandsManager.GetMenuItemCommand(DtCommandId.SortByUpdateDateTime.ToString())));
                }
                else
                {
                    style.Setters.Add(new Setter(Button.CommandProperty, CDtMenuItemCommandsManager.GetMenuItemCommand(DtCommandId.id103021.ToString())));
                }
            }
            else if (io_columnInfo.ID.Equals("Selnevel.elroVo.FileSize", StringComparison.Ordinal))
            {
                style.Setters.Add(new Setter(Button.CommandProperty, CDtMenuItemCommandsManager.GetMenuItemCommand(DtCommandId.SortByFileSize.ToString())));
            }
            else if (io_columnInfo.ID.Equals("Selnevel.elroVo.FileExtension", StringComparison.Ordinal))
            {
                style.Setters.Add(new Setter(Button.CommandProperty, CDtMenuItemCommandsManager.GetMenuItemCommand(DtCommandId.SortByFileType.ToString())));
            }
            else
            {
                // Any other column ID uses the shared column command, which identifies the column
                // from the parameter added below.
                style.Setters.Add(new Setter(Button.CommandProperty, CDtMenuItemCommandsManager.GetMenuItemCommand(DtCommandId.id103021.ToString())));
            }

            // The column ID is the command parameter. The shared column sort command (id103021)
            // relies on it to know which column to sort.
            style.Setters.Add(new Setter(Button.CommandParameterProperty, io_columnInfo.ID));

            io_gridViewColumn.HeaderContainerStyle = style;
        }

        #endregion Style 設定

        #region GridViewColumn セル後追設定

        /// <summary>
        /// CellTemplateのIcon設定
        /// </summary>
        /// <param name="io_gridViewColumn">セル設定対象オブジェクト</param>
        /// <param name="io_columnInfo">カラム情報</param>
        /// <param name="i_browserType">ブラウザの種類</param>
        /// <param name="i_listView">リスト表示</param>
        public static void SetCellTemplate(GridViewColumn io_gridViewColumn, CDtColumnInfo io_columnInfo, DtBrowserType i_browserType, FrameworkElement i_listView)
        {
            // Same argument handling as in SetHeaderStyleEachColumn; i_browserType is an enum and
            // needs no check.
            if (io_gridViewColumn == null)
            {
                io_gridViewColumn = CDtBrowserUtility.ValidateArgument<GridViewColumn>(io_gridViewColumn, "io_gridViewColumn");
            }

            if (io_columnInfo == null)
            {
                io_columnInfo = CDtBrowserUtility.ValidateArgument<CDtColumnInfo>(io_columnInfo, "io_columnInfo");
            }

            if (i_listView == null)
            {
                i_listView = CDtBrowserUtility.ValidateArgument<FrameworkElement>(i_listView, "i_listView");
            }

            // The old template is dropped first, so if a builder throws the column is left with no
            // cell template rather than a stale one.
            io_gridViewColumn.CellTemplate = null;

            // Dispatch on ColumnType: the three icon styles have their own builders and anything
            // else gets a plain text cell. Only the icon-only builder needs the browser type and
            // list view.
            if (io_columnInfo.ColumnType == DtColumnStyle.IconOnly)
            {
                setIconCellTemplate(io_gridViewColumn, io_columnInfo, i_browserType, i_listView);
                return;
            }
            else if (DtColumnStyle.IconAndEditBox == io_columnInfo.ColumnType)
            {
                setIconAndEditCellTemplate(io_gridViewColumn, io_columnInfo);
                return;
            }
            else if (DtColumnStyle.IconAndText == io_columnInfo.ColumnType)
            {
                setIconAndTextCellTemplate(io_gridViewColumn, io_columnInfo);
                return;
            }

            setTextCellTemplate(io_gridViewColumn, io_columnInfo);
        }

        /// <summary>
        /// アイコンのみのセルテンプレートを設定する。
        /// </summary>
        /// <param name="io_gridViewColumn">セル設定対象オブジェクト</param>
        /// <param name="io_columnInfo">カラム情報</param>
        /// <param name="i_browserType">ブラウザの種類</param>
        /// <param name="i_listView">リストビュー</param>
        private static void setIconCellTemplate(GridViewColumn io_gridViewColumn, CDtColumnInfo io_columnInfo, DtBrowserType i_browserType, FrameworkElement i_listView)
        {
            // The plain icon column reuses the shared IconImageSource factory, docked left with
            // Image's default stretch. Any other path, including a null or empty one, gets a 16x16
            // image bound to that path that is unstretched, vertically centred and left aligned.
            FrameworkElementFactory imageFactory = null;
            if (!string.IsNullOrEmpty(io_columnInfo.BindingPath) &&
                io_columnInfo.BindingPath.Equals("IconImageSource"))
            {
                imageFactory = createImageFactory(false);
            }
            else
            {
                imageFactory = createBaseImageElementFactory(io_columnInfo.BindingPath);
                imageFactory.SetValue(Image.StretchProperty, Stretch.None);
                imageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
                imageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            }

            // The image is always wrapped in a StackPanel, whose setup depends on which status the
            // column shows.
            FrameworkElementFactory stackPanelFactory = new FrameworkElementFactory(typeof(StackPanel));

            // Memo column: the icon sits inside the memo button supplied for this list view and
            // browser type, in a fixed 24x24 top-left panel. The image and the panel both bind
            // their visibility to MemoIconVisibility, so when it hides, the button's panel and its
            // icon both disappear.
            if (!string.IsNullOrEmpty(io_columnInfo.BindingPath) &&
                io_columnInfo.BindingPath.Equals("MemoIconSource"))
            {
                imageFactory.SetValue(FrameworkElement.NameProperty, "m_memoIconImage");
                imageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(2, 2, 2, 2));
                imageFactory.SetBinding(UIElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("MemoIconVisibility"));

                FrameworkElementFactory buttonFactory = CDtBindingUtility.GetMemoButtonFactory(i_listView, i_browserType);
                buttonFactory.AppendChild(imageFactory);

                stackPanelFactory.SetValue(FrameworkElement.WidthProperty, 24.0);
                stackPanelFactory.SetValue(FrameworkElement.HeightProperty, 24.0);
                stackPanelFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
                stackPanelFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
                stackPanelFactory.SetValue(StackPanel.OrientationProperty, Orientation.Vertical);
                stackPanelFactory.SetValue(UIElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("MemoIconVisibility"));
                stackPanelFactory.AppendChild(buttonFactory);
            }
            else if (!string.IsNullOrEmpty(io_columnInfo.BindingPath) &&
                io_columnInfo.BindingPath.Equals("UnreadStatusImageSource"))
            {
                imageFactory.SetBinding(UIElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("UnreadStatusVisibility"));
                // A transparent background, unlike a null one, makes the whole panel hit-testable,
                // so the empty area around the icon still receives mouse input; the other non-memo
                // branches set it for the same reason.
                stackPanelFactory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
                stackPanelFactory.AppendChild(imageFactory);
            }
            else if (!string.IsNullOrEmpty(io_columnInfo.BindingPath) &&
                io_columnInfo.BindingPath.Equals("AutoExecutionStatusIconImageSource"))
            {
                // The auto-execution icon also gets a tooltip whose text and visibility both come
                // from the row item, wrapped and trimmed within 500x500 so long status text stays
                // bounded.
                imageFactory.SetBinding(UIElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("AutoExecutionStatusIconVisibility"));
                stackPanelFactory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);

                //ツールチップ
                TextBlock toolTipTextBlock = new TextBlock()
                {
                    MaxWidth = 500,
                    MaxHeight = 500,
                    TextWrapping = TextWrapping.Wrap,
                    TextTrimming = TextTrimming.CharacterEllipsis,
                };
                toolTipTextBlock.SetBinding(TextBlock.TextProperty, CDtBindingUtility.CreateBindingObject("AutoExecutionStatusToolTipText"));
                ToolTip toolTip = new ToolTip();
                toolTip.SetBinding(UIElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("AutoExecutionStatusToolTipVisibility"));
                toolTip.Content = toolTipTextBlock;
                imageFactory.SetValue(FrameworkElement.ToolTipProperty, toolTip);

                stackPanelFactory.AppendChild(imageFactory);
            }
            else
            {
                stackPanelFactory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
                stackPanelFactory.AppendChild(imageFactory);
            }
            // The finished panel becomes the visual tree of a new DataTemplate, which WPF
            // instantiates for each row's cell.
            var cellTemplate = new DataTemplate();
            cellTemplate.VisualTree = stackPanelFactory;
            io_gridViewColumn.CellTemplate = cellTemplate;
        }

        /// <summary>
        /// アイコンとEditBox共有のセルテンプレートを設定する。
        /// </summary>
        /// <param name="io_gridViewColumn">セル設定対象オブジェクト</param>
        /// <param name="io_columnInfo">カラム情報</param>
        private static void setIconAndEditCellTemplate(GridViewColumn io_gridViewColumn, CDtColumnInfo io_columnInfo)
        {
            //アイコン
            FrameworkElementFactory imageFactory = createImageFactory(1, false);
            // A Grid stacks its children in one cell, so the overlays sit on top of the file icon;
            // ZIndex 1, 2 and 3 put the main icon at the bottom, the monitoring icon above it and
            // the SeitonIconImageSource icon on top.
            FrameworkElementFactory iconHolder = new FrameworkElementFactory(typeof(Grid));
            //フォルダの場合、自動実行監視フォルダ情報の接頭辞)
            if (io_columnInfo.IsMonitor)
            {
                FrameworkElementFactory monitorFolderImageFactory = createMonitoringImageFactory("AutoExecutionMonitoringFolderIconImageSource", 2);
                FrameworkElementFactory monitorFolderSeitonImageFactory = createMonitoringImageFactory("SeitonIconImageSource", 3);
                iconHolder.AppendChild(imageFactory);
                iconHolder.AppendChild(monitorFolderImageFactory);
                iconHolder.AppendChild(monitorFolderSeitonImageFactory);
            }
            else
            {
                iconHolder.AppendChild(imageFactory);
            }

            //テキスト編集
            var editBoxFactory = new FrameworkElementFactory(typeof(CDtEditBox));
            // The name lets contextBinding below refer to this same edit box by ElementName, so
            // EditContext receives the edit box's own DataContext, the row item.
            editBoxFactory.Name = "editBox";        //編集コントロールに名前
            editBoxFactory.SetBinding(CDtEditBox.TextProperty, CDtBindingUtility.CreateBindingObject(io_columnInfo.BindingPath));
            editBoxFactory.SetValue(CDtEditBox.TextBlockAlignmentProperty, TextAlignment.Left);
            editBoxFactory.SetValue(CDtEditBox.TextBlockTrimmingProperty, TextTrimming.CharacterEllipsis);
            editBoxFactory.SetValue(CDtEditBox.TextBlockWrappingProperty, TextWrapping.NoWrap);
            editBoxFactory.SetValue(CDtEditBox.TextBoxPaddingProperty, new Thickness(1.0));
            editBoxFactory.SetValue(CDtEditBox.PopupPlacementRectangleProperty, new System.Windows.Rect(-5.0, -3.0, 0.0, 0.0));
            // IsEditMode is two-way so both the item and the edit box can change it; EditName and
            // OldName below are one-way-to-source, pushing the typed name and the previous name to
            // the item without reading them back.
            var isInEditModeBinding = CDtBindingUtility.CreateBindingObject("IsEditMode");
            isInEditModeBinding.Mode = BindingMode.TwoWay;
            editBoxFactory.SetBinding(CDtEditBox.IsInEditModeProperty, isInEditModeBinding);
            var editNameBinding = CDtBindingUtility.CreateBindingObject("EditName");
            editNameBinding.Mode = BindingMode.OneWayToSource;
            editBoxFactory.SetBinding(CDtEditBox.EditTextProperty, editNameBinding);
            var oldNameBinding = CDtBindingUtility.CreateBindingObject("OldName");
            oldNameBinding.Mode = BindingMode.OneWayToSource;
            editBoxFactory.SetBinding(CDtEditBox.OldTextProperty, oldNameBinding);
            var contextBinding = CDtBindingUtility.CreateBindingObject("DataContext");
            contextBinding.ElementName = editBoxFactory.Name;
            editBoxFactory.SetBinding(CDtEditBox.EditContextProperty, contextBinding);
            // Both rename commands come from the DataContext of the nearest CDtCommonListView
            // ancestor, not from the row item, so a cell hosted outside such a list view gets no
            // commands.
            var renameStartBinding = CDtBindingUtility.CreateBindingObject("DataContext.RenameStartCommand");
            renameStartBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(CDtCommonListView), 1);
            editBoxFactory.SetBinding(CDtEditBoxBehavior.RenameStartCommandProperty, renameStartBinding);
            var renameFinishedBinding = CDtBindingUtility.CreateBindingObject("DataContext.RenameCommand");
            renameFinishedBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(CDtCommonListView), 1);
            editBoxFactory.SetBinding(CDtEditBoxBehavior.RenameCommandProperty, renameFinishedBinding);

            editBoxFactory.SetValue(CDtEditBox.TextFontWeightProperty, CDtBindingUtility.CreateBindingObject("TextFontWeight"));
            editBoxFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 0, 5, 0));
            // Docked right but added last, so with DockPanel's default LastChildFill it takes all
            // width left beside the icon.
            editBoxFactory.SetValue(DockPanel.DockProperty, Dock.Right);

            //重ね
            FrameworkElementFactory dockPanelFactory = new FrameworkElementFactory(typeof(DockPanel));
            dockPanelFactory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
            // The icon holder has no Dock set, so it takes DockPanel's default Left and stays
            // before the edit box.
            dockPanelFactory.AppendChild(iconHolder);
            dockPanelFactory.AppendChild(editBoxFactory);
            dockPanelFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);

            var cellTemplate = new DataTemplate();
            cellTemplate.VisualTree = dockPanelFactory;
            io_gridViewColumn.CellTemplate = cellTemplate;
        }

        /// <summary>
        /// アイコンとテキストのセルテンプレートを設定する。
        /// </summary>
        /// <param name="io_gridViewColumn">セル設定対象オブジェクト</param>
        /// <param name="io_columnInfo">カラム情報</param>
        private static void setIconAndTextCellTemplate(GridViewColumn io_gridViewColumn, CDtColumnInfo io_columnInfo)
        {
            //FAX ファイル名列の場合のみアイコンを重ねる
            FrameworkElementFactory dockPanelFactory = new FrameworkElementFactory(typeof(DockPanel));

            // Only the file-name and fax-status columns put the icon in a Grid with an optional
            // monitoring overlay; unlike the edit-box cell, there are at most two layers and no
            // Seiton icon. string.Equals here is ordinal and case-sensitive.
            if (io_columnInfo.ID.Equals("Selnevel.elroVo.FileLeafName") ||
                io_columnInfo.ID.Equals("Selnevel.elroVo.FaxStatus"))
            {
                FrameworkElementFactory imageFactory = createImageFactory(1, true);
                FrameworkElementFactory iconHolder = new FrameworkElementFactory(typeof(Grid));
                //フォルダの場合、自動実行監視フォルダ情報の接頭辞
                if (io_columnInfo.IsMonitor)
                {
                    FrameworkElementFactory monitorFolderImageFactory = createMonitoringImageFactory("AutoExecutionMonitoringFolderIconImageSource", 2);
                    iconHolder.AppendChild(imageFactory);
                    iconHolder.AppendChild(monitorFolderImageFactory);
                }
                else
                {
                    iconHolder.AppendChild(imageFactory);
                }

                FrameworkElementFactory textFactory = createTextFactory(io_columnInfo.BindingPath);
                dockPanelFactory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
                dockPanelFactory.AppendChild(iconHolder);
                dockPanelFactory.AppendChild(textFactory);
                dockPanelFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            }
            //ファイルリスト表示の場合は重ねでなく並列
            else
            {
                // Other columns place an unstretched icon and the text side by side, the icon
                // docked left and the text filling the rest.
                FrameworkElementFactory imageFactory = createImageFactory(true);
                FrameworkElementFactory textFactory = createTextFactory(io_columnInfo.BindingPath);
                dockPanelFactory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
                dockPanelFactory.AppendChild(imageFactory);
                dockPanelFactory.AppendChild(textFactory);
                dockPanelFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            }

            var cellTemplate = new DataTemplate();
            cellTemplate.VisualTree = dockPanelFactory;

            io_gridViewColumn.CellTemplate = cellTemplate;
        }

        /// <summary>
        /// テキストのセルテンプレートを設定する。
        /// </summary>
        /// <param name="io_gridViewColumn">セル設定対象オブジェクト</param>
        /// <param name="io_columnInfo">カラム情報</param>
        private static void setTextCellTemplate(GridViewColumn io_gridViewColumn, CDtColumnInfo io_columnInfo)
        {
            FrameworkElementFactory txtBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            // Base columns go through a MultiBinding so CDtBasicPropertyConverter receives the
            // property value together with the item's ViewItemType.
            if (!io_columnInfo.IsExtend)//基本ファイル項目情報または基本フォルダ情報
            {
                MultiBinding multibinding = new MultiBinding();
                multibinding.Bindings.Add(CDtBindingUtility.CreateBindingObject(io_columnInfo.BindingPath));
                multibinding.Bindings.Add(CDtBindingUtility.CreateBindingObject(@"ViewItemType"));
                multibinding.Converter = new CDtBasicPropertyConverter();
                txtBlockFactory.SetBinding(TextBlock.TextProperty, multibinding);
            }
            else
            {
                // Extended columns look their value up in the item's PropertiesDataDictionary by
                // column ID; an ID such as Selnevel.elroVo.FileSize yields the path
                // PropertiesDataDictionary[Selnevel.elroVo.FileSize].
                Binding pathBinding = CDtBindingUtility.CreateBindingObject(@"PropertiesDataDictionary[" + io_columnInfo.ID + "]");

                pathBinding.Converter = new CDtExtensionPropertyConverter();

                //Binding path
                txtBlockFactory.SetBinding(TextBlock.TextProperty, pathBinding);
            }

            // The text is trimmed with an ellipsis, weighted by the item's TextFontWeight and
            // aligned as the column info specifies.
            txtBlockFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            txtBlockFactory.SetValue(TextBlock.FontWeightProperty, CDtBindingUtility.CreateBindingObject("TextFontWeight"));
            txtBlockFactory.SetValue(TextBlock.TextAlignmentProperty, io_columnInfo.TextAlignment);

            var cellTemplate = new DataTemplate();
            cellTemplate.VisualTree = txtBlockFactory;

            io_gridViewColumn.CellTemplate = cellTemplate;
        }

        #endregion GridViewColumn セル後追設定

        #region Convertor生成
        /// <summary>
        /// GridViewColumnのファイル列で使用するConverterを生成する
        /// </summary>
        /// <param name="i_listView">リストビューオブジェクト</param>
        /// <param name="i_columnInfo">カラム情報</param>
        /// <returns>GridViewColumnのファイル列で使用するBinding</returns>
        public static MultiBinding CreateHeaderTemplateBinding(CDtCommonListView i_listView, CDtColumnInfo i_columnInfo)
        {
            // All three bindings use the column info object as Source instead of the data context,
            // so the header template is recomputed whenever its sort direction, current-sort flag
            // or header style changes, as far as the column info raises change notifications.
            Binding bindingForSort = new Binding("IsAscSort");
            bindingForSort.Source = i_columnInfo;

            Binding bindingForOrder = new Binding("IsCurrentSort");
            bindingForOrder.Source = i_columnInfo;

            Binding bindingForType = new Binding("HeaderStyle");
            bindingForType.Source = i_columnInfo;

            // The list view travels as ConverterParameter, so the converter can reach it when
            // building the header template.
            MultiBinding multiBinding = new MultiBinding()
            {
                ConverterParameter = i_listView,
                //コントロールを区別しているのは
                //当コンバータの特性上
                //ControlはIsAscSortと同期している
                //結果2回目以降
                //IsAscSortは値が変わらないと
                //Converterを走ることがなく
                //TypeがIconOnlyは2回Converterを通し
                //同じ桁数の桁数区切りのカラムがあると
                //目的と違うアイコンが表示される。
                Bindings = { bindingForSort, bindingForOrder, bindingForType },
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new CDtColumnHeaderTemplateConverter()
            };

            return multiBinding;
        }

        #endregion Convertor生成

        #region FrameworkElementFactory 生成

        /// <summary>
        /// ファイル情報を持つ（Elementでないと関連付けを認識しない）FrameworkElementFactoryオブジェクトを生成する。
        /// </summary>
        /// <param name="i_isSetStrechProperty">Image要素に特性をstrechプロパティを設定するかどうかを表す</param>
        /// <returns>ファイル情報を持つ（Elementでないと関連付けを認識しない）FrameworkElementFactoryオブジェクト</returns>
        private static FrameworkElementFactory createImageFactory(bool i_isSetStrechProperty)
        {
            // Every icon built here binds IconImageSource and docks left; passing false leaves
            // Image's default stretch, which scales the picture to fit the 16x16 box.
            FrameworkElementFactory imageFactory = createBaseImageElementFactory("IconImageSource");
            imageFactory.SetValue(DockPanel.DockProperty, Dock.Left);

            if (i_isSetStrechProperty)
            {
                imageFactory.SetValue(Image.StretchProperty, Stretch.None);
            }

            return imageFactory;
        }

        /// <summary>
        /// ファイル情報を持つ（Elementでないと関連付けを認識しない）FrameworkElementFactoryオブジェクトを生成する。
        /// </summary>
        /// <param name="i_zIndex">Z-Index 指定値</param>
        /// <param name="i_isSetStrechProperty">Image要素に特性をstrechプロパティを設定するかどうかを表す</param>
        /// <returns>ファイル情報を持つ（Elementでないと関連付けを認識しない）FrameworkElementFactoryオブジェクト</returns>
        private static FrameworkElementFactory createImageFactory(int i_zIndex, bool i_isSetStrechProperty)
        {
            FrameworkElementFactory returnParam = createImageFactory(i_isSetStrechProperty);

            // ZIndex only matters when the image shares a Panel with siblings, as in the icon
            // Grids above.
            returnParam.SetValue(Panel.ZIndexProperty, i_zIndex);

            return returnParam;
        }

        /// <summary>
        /// 監視フォルダ情報を持つ（Elementでないと関連付けを認識しない）FrameworkElementFactoryオブジェクトを生成する。
        /// </summary>
        /// <param name="i_bindingPath">画像の参照先のプロパティ</param>
        /// <param name="i_zIndex">Z-Index</param>
        /// <returns>監視フォルダ画像要素が持つアイコン情報</returns>
        private static FrameworkElementFactory createMonitoringImageFactory(string i_bindingPath, int i_zIndex)
        {
            // Monitoring overlays are always unstretched and docked left like the main icon,
            // differing only in binding path and ZIndex.
            FrameworkElementFactory imageFactory = createBaseImageElementFactory(i_bindingPath);
            imageFactory.SetValue(Image.StretchProperty, Stretch.None);
            imageFactory.SetValue(DockPanel.DockProperty, Dock.Left);
            imageFactory.SetValue(Panel.ZIndexProperty, i_zIndex);

            return imageFactory;
        }

        /// <summary>
        /// テキスト情報を持つ（Elementでないと関連付けを認識しない）FrameworkElementFactoryオブジェクトを生成する。
        /// </summary>
        /// <param name="i_bindingPath">関連付け先プロパティ</param>
        /// <returns>テキスト情報を持つFrameworkElementFactoryオブジェクト</returns>
        private static FrameworkElementFactory createTextFactory(string i_bindingPath)
        {
            // Meant as the last child of a DockPanel, so despite Dock.Right it fills the width
            // left after the icon; margins are 5 horizontally and 3 vertically.
            FrameworkElementFactory txtBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            txtBlockFactory.SetBinding(TextBlock.TextProperty, CDtBindingUtility.CreateBindingObject(i_bindingPath));
            txtBlockFactory.SetValue(DockPanel.DockProperty, Dock.Right);
            txtBlockFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            txtBlockFactory.SetValue(TextBlock.FontWeightProperty, CDtBindingUtility.CreateBindingObject("TextFontWeight"));
            txtBlockFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(5.0, 3.0, 5.0, 3.0));

            return txtBlockFactory;
        }

        /// <summary>
        /// アイコン情報を持つ（Elementでないと関連付けを認識しない）FrameworkElementFactoryオブジェクトを生成する。
        /// </summary>
        /// <param name="i_bindingPath">アイコン情報</param>
        /// <returns>アイコン情報を持つ（Elementでないと関連付けを認識しない）FrameworkElementFactoryオブジェクト</returns>
        private static FrameworkElementFactory createBaseImageElementFactory(string i_bindingPath)
        {
            // Every image factory starts here: a fixed 16x16 Image whose Source binds to the given
            // path on the row item.
            FrameworkElementFactory imageFactory = new FrameworkElementFactory(typeof(Image));
            imageFactory.SetValue(FrameworkElement.WidthProperty, 16.0);
            imageFactory.SetValue(FrameworkElement.HeightProperty, 16.0);
            imageFactory.SetBinding(Image.SourceProperty, CDtBindingUtility.CreateBindingObject(i_bindingPath));
            return imageFactory;
        }
        #endregion FrameworkElementFactory 生成

        #region ヘッダー

        /// <summary>
        /// ヘッダーテンプレートを作成する
        /// </summary>
        /// <param name="io_columnInfo">カラム情報</param>
        /// <returns>ヘッダーテンプレート</returns>
        private static DataTemplate getHeaderTemplate(CDtColumnInfo io_columnInfo)
        {
            DataTemplate dataTemplate = null;
            // Text headers get a left-aligned, ellipsis-trimmed TextBlock; icon-only headers get
            // null.
            if (!DtHeaderStyle.ICON_ONLY.Equals(io_columnInfo.HeaderStyle))
            {
                FrameworkElementFactory textFactory = new FrameworkElementFactory(typeof(TextBlock));
                textFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
                textFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
                textFactory.SetBinding(TextBlock.TextProperty, CDtBindingUtility.CreateBindingObject(null));
                dataTemplate = new DataTemplate();
                dataTemplate.VisualTree = textFactory;
            }

            return dataTemplate;
        }

        /// <summary>
        /// ヘッダースタイルを作成する
        /// </summary>
        /// <param name="i_listView">リストビューオブジェクト</param>
        /// <param name="io_columnInfo">カラム情報</param>
        /// <returns>ヘッダースタイル</returns>
        private static Style getStyle(FrameworkElement i_listView, CDtColumnInfo io_columnInfo)
        {
            // The style targets GridViewColumnHeader; when i_listView is null it is only logged
            // and the style is returned with no setters.
            Style style = new Style(typeof(GridViewColumnHeader));

            //リソースの取得
            if (i_listView == null)
            {
                CDtDefines.Logger.LogError("i_listView is null");
                return style;
            }

            //タイプからリソース参照を出し分ける
            ControlTemplate template = null;
            if (DtHeaderStyle.ICON_ONLY.Equals(io_columnInfo.HeaderStyle))
            {
                template = i_listView.TryFindResource("GridViewColumnIconHeaderControlTemplate_All") as ControlTemplate;
            }
            else
            {
                template = i_listView.TryFindResource("GridViewColumnHeaderControlTemplate_All") as ControlTemplate;
            }

            if (template != null)
            {
                style.Setters.Add(new Setter(Control.TemplateProperty, template));
            }

            Brush bgBrush = i_listView.TryFindResource("RbnWin_RibbonToolbarBG") as Brush;
            if (bgBrush != null)
            {
                style.Setters.Add(new Setter(Control.BackgroundProperty, bgBrush));
            }

            Brush borderBrush = i_listView.TryFindResource("Pane_BorderBrush") as Brush;
            if (borderBrush != null)
            {
                style.Setters.Add(new Setter(Control.BorderBrushProperty, borderBrush));
            }

            Brush foregroundBrush = i_listView.TryFindResource("ForegroundBrush") as Brush;
            if (foregroundBrush != null)
            {
                style.Setters.Add(new Setter(Control.ForegroundProperty, foregroundBrush));
            }

            // These always apply: zero border thickness, 4 padding on every side and a 30 header
            // height.
            style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(4, 4, 4, 4)));
            style.Setters.Add(new Setter(FrameworkElement.HeightProperty, 30.0));

            return style;
        }

        #endregion ヘッダー

        /// <summary>
        /// GridViewHeaderRowPresenterにHeightを指定する
        /// </summary>
        /// <param name="i_dependencyObject">親ビジュアルコンポーネント</param>
        /// <param name="i_height">ヘッダー高さ</param>
        public static void SetGridViewHeaderRowPresenterHeight(DependencyObject i_dependencyObject, double i_height)
        {
            // Depth-first search of the visual tree: each child is checked and, if it is not a
            // GridViewHeaderRowPresenter, searched recursively before its next sibling. The return
            // leaves only the current level, so remaining siblings of ancestors are still searched
            // and any further presenter there is set too.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(i_dependencyObject); i++)
            {
                DependencyObject dependencyObject = VisualTreeHelper.GetChild(i_dependencyObject, i);
                GridViewHeaderRowPresenter headerRowPresenter = dependencyObject as GridViewHeaderRowPresenter;
                if (headerRowPresenter != null)
                {
                    // Example: height 30 sets MinHeight 30 and then Height NaN (auto), so the row
                    // is at least 30 but can grow; height 0 leaves MinHeight and Height both 0.
                    headerRowPresenter.MinHeight = i_height;
                    headerRowPresenter.Height = i_height;

                    //0のときは非表示にしたいのでfixedにする
                    if (!i_height.Equals(0))
                    {
                        headerRowPresenter.Height = double.NaN;
                    }

                    return;
                }

                //columnHeaderが枝に分岐(値の子）ので、処理対象を発見するまで回す
                SetGridViewHeaderRowPresenterHeight(dependencyObject, i_height);
            }
        }
    }
}
