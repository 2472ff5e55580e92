/*
 * Static helpers for the toolbar customization dialog, working on WPF windows, list boxes and
 * their visual trees. They remove the caption buttons through the Win32 window style, search the
 * visual tree downward for a child of a given type (optionally with a matching property value) or
 * upward for an ancestor of a type, and move keyboard focus to a list box selection. For drag and
 * drop they turn a pointer Y position, an item height and the vertical scrollbar's value into an
 * insert index, and reject duplicate IDs. Several helpers only act when a list's ItemsSource is a
 * Collection<CDtListBoxData>.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Windows.Interop;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    static class CDtToolBarDialogUtility
    {
        /// <summary>
        /// Index -16 makes GetWindowLong and SetWindowLong read and write the window's style bits.
        /// </summary>
        private const int GWL_STYLE = -16;

        /// <summary>
        /// 最小化ボタンを非活性にする
        /// </summary>
        /// <param name="i_dialogWindow">ダイアログのWindowオブジェクト</param>
        public static void DisableMinimizeButton( Window i_dialogWindow )
        {
            if ( i_dialogWindow != null )
            {
                // Both the minimize and the maximize bits are cleared, so both caption buttons are
                // removed.
                const long WS_MINIMIZEBOX = 0x20000L;
                const long WS_MAXIMIZEBOX = 0x10000L;

                // The handle is zero until the native window exists, so the style change only has
                // an effect once the window has been shown or its source initialized.
                IntPtr handle = new WindowInteropHelper( i_dialogWindow ).Handle;
                
                Int64 windowStyle = NativeMethods.GetWindowLong( handle, GWL_STYLE );

                // The style is read as 64-bit and masked, and unchecked stops the cast back to
                // Int32 from throwing when the high bit is set.
                Int32 result = NativeMethods.SetWindowLong( handle, GWL_STYLE, unchecked( (Int32)(windowStyle & ~WS_MINIMIZEBOX & ~WS_MAXIMIZEBOX) ) );

                // SetWindowLong returns the previous style, so 0 can mean failure; it is only
                // logged and the dialog carries on.
                if ( result == 0 )
                {
                    CDtDefines.Logger.LogComment( 1u, "The return value of SetWindowLong is 0." );
                }
            }
        }

        /// <summary>
        /// TreeViewの型変換を共通化したメソッド
        /// </summary>
        /// <param name="i_dependObject">子を調査する親オブジェクト</param>
        /// <param name="type">探索する型</param>
        public static DependencyObject FindDependencyObjectWithIn( DependencyObject i_dependObject, Type type )
        {
            // A null property means the first child of the type matches, whatever its values.
            return FindDependencyObjectWithIn( i_dependObject, type, null, null );
        }

        /// <summary>
        /// TreeViewの型変換を共通化したメソッド
        /// 型、および、DependencyPropertyに設定されている値が一致すれば結果を返す
        /// </summary>
        /// <param name="i_dependObject">子を調査する親オブジェクト</param>
        /// <param name="type">探索する型</param>
        /// <param name="property">型と一緒に指定するDependencyProperty</param>
        /// <param name="value">型と一緒に指定するDependencyProperty</param>
        public static DependencyObject FindDependencyObjectWithIn( DependencyObject i_dependObject, Type type, DependencyProperty property, object value )
        {
            DependencyObject result = null;

            int count = VisualTreeHelper.GetChildrenCount( i_dependObject );
            for ( int i = 0; i < count; i++ )
            {
                DependencyObject dObject = VisualTreeHelper.GetChild( i_dependObject, i );

                // IsInstanceOfType also accepts subclasses of the requested type.
                if ( type.IsInstanceOfType( dObject ) )
                {
                    if ( property != null )
                    {
                        // Equals compares boxed values, so a boxed Orientation.Vertical matches
                        // the scrollbar's orientation by value.
                        if ( dObject.GetValue( property ).Equals( value ) )
                        {
                            return dObject;
                        }
                    }
                    else
                    {
                        return dObject;
                    }
                }

                // The search is depth-first: a child's whole subtree is searched before its later
                // siblings. With children A (containing match X) and B (itself a match), X is
                // returned.
                int childrenCount = VisualTreeHelper.GetChildrenCount( dObject );
                if ( childrenCount != 0 )
                {
                    result = FindDependencyObjectWithIn( dObject, type, property, value );

                    // A subtree with no match returns null, which fails IsInstanceOfType, so the
                    // loop moves on to the next sibling.
                    if ( type.IsInstanceOfType( result ) )
                    {
                        return result;
                    }
                }
            }

            // Reaching here means no match was found, and result is null.
            return result;
        }

        /// <summary>
        /// 選択されたListBoxアイテムにフォーカスを設定する
        /// </summary>
        /// <param name="i_listBox">ListBoxオブジェクト</param>
        public static void SetSelectedListBoxItemFocus( ListBox i_listBox )
        {
            if ( i_listBox == null )
            {
                return;
            }

            // Forcing layout first gives the generator a chance to create containers, so
            // ContainerFromItem can return a ListBoxItem.
            i_listBox.UpdateLayout();
            if ( i_listBox.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated )
            {
                return;
            }

            ListBoxItem listBoxItem = null;

            if( i_listBox.SelectedItem != null )
            {
                // ContainerFromItem gives null when the selected item has no generated container
                // (for example, virtualized off screen), and the code then falls back to the first
                // item.
                listBoxItem = i_listBox.ItemContainerGenerator.ContainerFromItem( i_listBox.SelectedItem ) as ListBoxItem;
                if ( listBoxItem != null )
                {
                    listBoxItem.Focus();
                    return;
                }
            }

            if ( i_listBox.Items.Count > 0 )
            {
                Collection<CDtListBoxData> itemsList = i_listBox.ItemsSource as Collection<CDtListBoxData>;

                if ( itemsList != null )
                {
                    // The first item is scrolled into view so that it can have a container to
                    // focus.
                    i_listBox.ScrollIntoView( itemsList[0] );

                    listBoxItem = i_listBox.ItemContainerGenerator.ContainerFromItem( itemsList[0] ) as ListBoxItem;

                    if ( listBoxItem != null )
                    {
                        listBoxItem.Focus();
                        // The first item only becomes selected if its container was found and
                        // focused.
                        i_listBox.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// 入れ替える挿入インデックスの取得
        /// </summary>
        /// <description>
        /// オートスクロール中、ドロップ位置により挿入インデックスが間違っていた場合の修正を行います
        /// </description>
        /// <param name="i_currentPoint">ドロップ座標</param>
        /// <param name="i_itemsControl">すべてのアイテムを保持しているItemsControlクラス</param>
        /// <param name="i_listBox">すべてのアイテムを保持しているListBoxクラス</param>
        /// <param name="i_itemHeight">アイテムの高さ</param>
        public static int GetInsertIndex( Point i_currentPoint, ItemsControl i_itemsControl, ListBox i_listBox, double i_itemHeight )
        {
            // The vertical scrollbar's Value is used as the number of rows scrolled past; without
            // that scrollbar the method returns -1.
            ScrollBar scroll = FindDependencyObjectWithIn( i_listBox, typeof( ScrollBar ), ScrollBar.OrientationProperty, Orientation.Vertical ) as ScrollBar;

            if ( scroll == null )
            {
                return -1;
            }

            // The upper bound comes from i_itemsControl, not from i_listBox.
            int maxIndexCount = i_itemsControl.Items.Count;

            // Math.Round rounds halves to even. Y 50 with height 24 gives 2.08, which rounds to 2;
            // with scroll value 3 the result is 5. Y 36 gives 1.5, which rounds to 2, and Y 60
            // gives 2.5, which also rounds to 2.
            int insertNumber = Convert.ToInt32( Math.Round( i_currentPoint.Y / i_itemHeight ) ) + Convert.ToInt32( scroll.Value );

            if ( insertNumber < 0 )
            {
                return 0;
            }
            else if ( insertNumber >= maxIndexCount )
            {
                // A result equal to the item count means the item is inserted after the last one.
                return maxIndexCount;
            }

            return insertNumber;
        }

        /// <summary>
        /// リストボックスアイテムを取得
        /// </summary>
        /// <param name="i_parent">親アイテム</param>
        /// <param name="i_type">取得型</param>
        public static object GetViewItem( DependencyObject i_parent, Type i_type )
        {
            // 親がnot nullならば
            // 親の型が、listboxitemを継承していれば抜ける
            // 親の型が、listboxitemを継承していなければ、親の親を取ってきて以下同じ処理を繰り返す
            while ( i_parent != null )
            {
                // The start object itself counts, so an element already of the type is returned as
                // is.
                if ( i_type.IsInstanceOfType( i_parent ) )
                {
                    break;
                }

                try
                {
                    // GetParent throws InvalidOperationException for objects that are not visuals,
                    // such as text elements; the search then ends with null.
                    i_parent = VisualTreeHelper.GetParent( i_parent );
                }
                catch ( InvalidOperationException )
                {
                    i_parent = null;
                    break;
                }
            }

            // Null when no ancestor of the type exists.
            return i_parent;
        }

        /// <summary>
        /// ドラッグ中のオブジェクトがドロップ時に追加可能かチェック
        /// </summary>
        /// <param name="i_checkData">ドラッグ中のデータ</param>
        public static bool CheckAddToolBarItem( CDtListBoxData i_checkData, ListBox i_customizeItemListBox, ListBox i_allItemListBox )
        {
            // When either list's items are not a Collection<CDtListBoxData>, the check is skipped
            // and the item is allowed.
            Collection<CDtListBoxData> customizeCollection = i_customizeItemListBox.ItemsSource as Collection<CDtListBoxData>;

            // The first entry of the all-item list is treated as the separator, whose Id may
            // appear any number of times on the toolbar.
            CDtListBoxData separetorData = i_allItemListBox.Items[0] as CDtListBoxData;

            if ( customizeCollection != null )
            {
                if ( separetorData != null )
                {
                    // 既に同じIDがツールバーに登録されているかチェック
                    if ( i_checkData != null && !String.Equals( i_checkData.Id, separetorData.Id ) )
                    {
                        foreach ( CDtListBoxData listBoxData in customizeCollection )
                        {
                            if ( String.Equals( listBoxData.Id, i_checkData.Id ) )
                            {
                                // An item whose Id is already on the toolbar cannot be dropped
                                // again.
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 現在のボタン一覧を更新する
        /// </summary>
        public static void UpdataCurrentButtonList( Collection<CDtListBoxData> i_updataButtonList, Collection<String> i_currentButtonList )
        {
            // The target is cleared first, so it ends up holding exactly the IDs of the source
            // list, in list order.
            i_currentButtonList.Clear();

            foreach ( CDtListBoxData data in i_updataButtonList )
            {
                i_currentButtonList.Add( data.Id );
            }
        }

        /// <summary>
        /// イベント発火
        /// </summary>
        /// <param name="i_toolBarDialog">Windowオブジェクト</param>
        /// <param name="i_oldValue">変更前コントロールの値</param>
        /// <param name="i_newValue">変更後コントロールの値</param>
        /// <param name="i_source">イベントソースのオブジェクト</param>
        /// <param name="i_dynamicControl">ダイナミックコントロールの制御</param>
        public static void RaiseEvent( EventHandler<CDtDialogEventArgs> i_eventHandler, Window i_toolBarDialog, object i_oldValue, object i_newValue,  object i_source = null, object i_dynamicControl = null )
        {
            // With no subscribers the handler is null and nothing is raised.
            if( i_eventHandler != null )
            {
                CDtDialogEventArgs eventArg = new CDtDialogEventArgs();
                eventArg.OldValue = i_oldValue;
                eventArg.NewValue = i_newValue;
                eventArg.Source = i_source;
                eventArg.DynamicControl = i_dynamicControl;

                // The sender is the dialog window; i_source travels only in the event args.
                i_eventHandler( i_toolBarDialog, eventArg );
            }
        }

        /// <summary>
        /// セパレータ識別用データを作成する
        /// </summary>
        /// <returns>セパレータ用データ</returns>
        public static CDtListBoxData CreateSeparetorData()
        {
            // Separators are recognised by this fixed Id. Name is null when the resource is
            // missing or is not a string.
            return new CDtListBoxData() { Name = Application.Current.TryFindResource( "GL_TLB_0002_0011" ) as string, Id = "SEPARATOR_ID" };
        }

        /// <summary>
        /// リストボックスの要素の高さを取得する
        /// </summary>
        /// <param name="i_allItemListBox"></param>
        /// <returns></returns>
        public static double GetItemHeight( ListBox i_allItemListBox )
        {
            // 0を返した場合、呼び出し側でExceptionが発生する可能性があるため、例外が発生した場合のデフォルト値は24としておく

            double itemHeight = 0;

            try
            {
                Collection<CDtListBoxData> allItemCollection = i_allItemListBox.ItemsSource as Collection<CDtListBoxData>;

                // The height is the first container's ActualHeight plus its top and bottom
                // margins, so 20 with margins of 1 and 1 gives 22. A null source, an empty list or
                // an ungenerated container throws, and the fallback below is used.
                ListBoxItem item = i_allItemListBox.ItemContainerGenerator.ContainerFromItem( allItemCollection[0] ) as ListBoxItem;
                itemHeight = item.ActualHeight + item.Margin.Top + item.Margin.Bottom;
            }
            catch ( Exception e )
            {
                CDtDefines.Logger.LogErrorException( e );
                itemHeight = 24;
            }

            return itemHeight;
        }
    }
}
