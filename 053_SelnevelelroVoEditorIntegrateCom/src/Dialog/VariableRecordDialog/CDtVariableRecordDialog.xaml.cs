/*
 * Shows the rows of a caller-supplied DataTable in a grid list with a check box per row, and
 * returns the indexes of the rows the user leaves checked. The caller sets VariableData,
 * SetVariableDataList and optionally the last sort header and direction, then shows the window. On
 * Loaded, the table's columns are renamed to GUID binding paths, a checked column and a 1-based
 * record-number column are appended, preselected rows are marked, and the previous sort is
 * reapplied. Row clicks, the header check-all box and the Space key (through the nested command)
 * keep m_checkedCount, the count label, the OK button and the check-all box in step. m_updateFlg
 * stops the check-all handlers from acting while code itself sets that box, and the minimize,
 * maximize and resize properties are written into the Win32 window style.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.VariableRecordDialog
{
    /// <summary>
    /// 可変印刷データ選択ダイアログのインターフェースクラス
    /// </summary>
    public partial class CDtVariableRecordDialog : Window
    {
        #region 列挙型
        private enum DtSortPattern
        {
            None = 0,
            Int32,
            String,
            DateTime,
        }
        #endregion

        #region 定数
        /// <summary>ログ出力用のクラス名</summary>
        private const String LOG_CLASS_NAME = "CDtVariableRecordDialog";
        /// <summary> CheckAll </summary>
        private const string CHECK_ALL = "CheckAll";
        /// <summary> RecordChecked </summary>
        private const string RECORD_CHECKED = "RecordChecked";
        /// <summary> RecordNo Header </summary>
        private const string RECORD_NO_BINDING_NAME = "CDtVariableRecordDialog_RecordNoBindingName";
        /// <summary> 見出しテンプレート上げ </summary>
        private const string HEADER_TEMPLATE_ARROWUP = "HeaderTemplateArrowUp";
        /// <summary> 見出しテンプレート下げ </summary>
        private const string HEADER_TEMPLATE_ARROWDOWN = "HeaderTemplateArrowDown";
        /// <summary> 見出しテンプレート デフォルト </summary>
        private const string HEADER_TEMPLATE_DEFAULT = "HeaderTemplateDefault";
        #endregion

        #region 変数
        /// <summary>Win32のInteropヘルパ</summary>
        private WindowInteropHelper m_windowInteropHelper;        
        /// <summary>ウィンドウの更新フラグ</summary>
        private bool m_updateFlg = true;
        /// <summary>列名格納用の辞書</summary>
        private Dictionary<string, string> m_columnDictionary = new Dictionary<string, string>();
        /// <summary>スペースキー操作時のコマンド</summary>
        static private ICommand s_spaceCommand = null;
        /// <summary>キーバインドインスタンスを保持しておく</summary>
        static private KeyBinding s_keyBinding = null;
        /// <summary>一番最後に選択されたヘッダ</summary>
        private GridViewColumnHeader m_lastHeaderClicked;
        /// <summary>一番最後に選択されたヘッダの昇順/降順</summary>
        private ListSortDirection m_lastDirection;
        /// <summary>チェック状態になっている項目数</summary>
        private int m_checkedCount;
        /// <summary>３カラム（レコードの前の列）の列名</summary>
        private String m_variableRecordNoColumnName;
        #endregion

        #region プロパティ
 
        /// <summary>ウィンドウ更新フラグ</summary>
        public bool UpdateFlg
        {
            // Public so the Space-key command can clear it before setting the check-all box, which
            // makes recordAllCheckedEventHandler and recordAllUnCheckedEventHandler skip their
            // mass update; the command sets it back to true afterwards.
            get { return m_updateFlg; }
            private set { m_updateFlg = value; }
        }

        /// <summary>チェック状態になっている項目数を取得または設定する</summary>
        public int CheckedCount
        {
            // The Space-key command changes the count through this property, while the dialog's
            // own handlers write m_checkedCount directly; both paths share the same field.
            get { return m_checkedCount; }
            private set { m_checkedCount = value; }
        }

        /// <summary>
        /// 可変印刷データリストを取得する
        /// </summary>
        public IList<int> VariableDataList { get; private set; }

        /// <summary>
        /// 可変印刷データリストをセットする
        /// </summary>
        /// <param name="i_variableDataList">可変印刷データリスト</param>
        public void SetVariableDataList(IList<int> i_variableDataList)
        {
            // Each entry is a position in VariableData.Rows that Loaded marks as checked. An index
            // outside the row range throws inside Loaded and ends in the error message box. After
            // OK, the property holds a new list built from the checked rows.
            VariableDataList = i_variableDataList;
        }
        /// <summary>
        /// 可変印刷データをセットする
        /// </summary>
        public DataTable VariableData { get; set; }
        /// <summary>
        /// 一番最後に選択されたヘッダを取得または設定する
        /// </summary>
        public GridViewColumnHeader LastHeaderClicked { get; set; }
        /// <summary>
        /// 一番最後に選択されたヘッダの昇順/降順を取得または設定する
        /// </summary>
        public ListSortDirection LastDirection { get; set; }

        /// <summary>
        /// IsShowMinimizeBoxプロパティ
        /// </summary>
        public static readonly DependencyProperty IsShowMinimizeBoxProperty =
            DependencyProperty.Register("IsShowMinimizeBox",
                                        typeof(Boolean),
                                        typeof(CDtVariableRecordDialog),
                                        new UIPropertyMetadata(true, onIsShowMinimizeBoxChanged));

        /// <summary>
        /// IsShowMaximizeBoxプロパティ
        /// </summary>
        public static readonly DependencyProperty IsShowMaximizeBoxProperty =
            DependencyProperty.Register("IsShowMaximizeBox",
                                        typeof(Boolean),
                                        typeof(CDtVariableRecordDialog),
                                        new UIPropertyMetadata(true, onIsShowMaximizeBoxChanged));

        /// <summary>
        /// IsResizableプロパティ
        /// </summary>
        public static readonly DependencyProperty IsResizableProperty =
            DependencyProperty.Register("IsResizable",
                                        typeof(Boolean),
                                        typeof(CDtVariableRecordDialog),
                                        new UIPropertyMetadata(true, onIsResizableChanged));

        /// <summary>
        /// 最小化ボタンの表示有無<br/>
        /// -----------------------------------------------------<br/>
        /// [説明]<br/>
        /// 最小化ボタンを表示する場合は「 true 」、<br/>
        /// 非表示にする場合は「 false 」を設定します。<br/>
        /// -----------------------------------------------------
        /// </summary>
        public bool IsShowMinimizeBox
        {
            // Setting any of the three window-chrome properties runs setResizeStyle through its
            // change callback. Before the window handle exists that call does nothing, and
            // OnSourceInitialized applies the values once the handle is created.
            get { return (bool)GetValue(IsShowMinimizeBoxProperty); }
            set { SetValue(IsShowMinimizeBoxProperty, value); }
        }

        /// <summary>
        /// 最大化ボタンの表示有無<br/>
        /// -----------------------------------------------------<br/>
        /// [説明]<br/>
        /// 最大化ボタンを表示する場合は「 true 」、<br/>
        /// 非表示にする場合は「 false 」を設定します。<br/>
        /// -----------------------------------------------------
        /// </summary>
        public bool IsShowMaximizeBox
        {
            get { return (bool)GetValue(IsShowMaximizeBoxProperty); }
            set { SetValue(IsShowMaximizeBoxProperty, value); }
        }

        /// <summary>
        /// サイズ変更可能かどうか<br/>
        /// -----------------------------------------------------<br/>
        /// [説明]<br/>
        /// サイズ変更可能状態にする場合は「 true 」、<br/>
        /// サイズ変更不可にする場合は「 false 」を設定します。<br/>
        /// -----------------------------------------------------
        /// </summary>
        public bool IsResizable
        {
            get { return (bool)GetValue(IsResizableProperty); }
            set { SetValue(IsResizableProperty, value); }
        }

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        static CDtVariableRecordDialog()
        {
            // Overriding ResizeMode metadata for this type keeps CanResize as the default and
            // routes every ResizeMode change to onResizeModeChanged, which turns it into the three
            // Boolean chrome properties.
            try
            {
                // log出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtVariableRecordDialog");                

                ResizeModeProperty.OverrideMetadata(
                    typeof(CDtVariableRecordDialog),
                    new FrameworkPropertyMetadata(ResizeMode.CanResize, onResizeModeChanged));
            }
            catch (System.Exception ex)
            {
                // The exception is logged and rethrown; a failure in a static constructor surfaces
                // as a TypeInitializationException at the first use of the type.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtVariableRecordDialog");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtVariableRecordDialog()
        {            
            // Loads the markup elements this class uses, such as the list view, its grid view, the
            // count label and the OK button. The data columns themselves are not created until
            // Loaded.
            InitializeComponent();
        }

        #endregion

        #region イベントハンドラ

        /// <summary>		
		/// Windowハンドルが作成された直後に発生<br/>		
		/// -----------------------------------------------------<br/>		
		/// [説明]<br/>
        /// ウィンドウスタイル（最小化・最大化・サイズ変更）の確定		
		/// -----------------------------------------------------		
		/// </summary>		
		/// <param name="e">イベント引数</param>		
		protected override void OnSourceInitialized(EventArgs e)
        {
            // Runs once the Win32 handle exists, the earliest point at which the window style can
            // be read or written. The interop helper created here is what lets setResizeStyle act,
            // so property changes made before this point are applied now. When all three
            // properties are true, the handle's existing style is left as it is.
            try
            {
                // log出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".OnSourceInitialized", "Argument1 = {0}", e);
                
                // Calling the base first raises SourceInitialized for any other subscribers before
                // the style is changed.
                base.OnSourceInitialized(e);

                // インスタンス生成
                m_windowInteropHelper = new WindowInteropHelper(this);

                // ウィンドウスタイルを設定
                if (!IsShowMinimizeBox || !IsShowMaximizeBox || !IsResizable)
                {
                    // スタイルを設定
                    setResizeStyle();
                }
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".OnSourceInitialized");
            }

        }         		

        #endregion		
        #region staticメソッド
        /// <summary>
        /// 指定したビジュアルオブジェクトの子要素を検索する
        /// </summary>
        /// <typeparam name="T">ビジュアルオブジェクト</typeparam>
        /// <param name="i_obj">ビジュアルオブジェクト</param>
        /// <returns>子要素</returns>
        public static T FindVisualChild<T>(DependencyObject i_obj) where T : DependencyObject
        {
            // 戻り値
            T ret = default(T);

            // Searches depth first in pre-order: each child is tested, then its whole subtree is
            // searched before the next sibling is tried. The first match of type T is returned, so
            // under a list view this may be a header check box or a row check box, which is why
            // callers also compare Name. The child count is read again on every pass of the loop.
            try
            {
                // log出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".FindVisualChild", "Argument1 = {0}", i_obj);
                
                // ビジュアルオブジェクトから子オブジェクト数抽出
                for (int loop = 0; loop < VisualTreeHelper.GetChildrenCount(i_obj); loop++)
                {
                    // ビジュアルオブジェクトの子要素を取得
                    DependencyObject child = VisualTreeHelper.GetChild(i_obj, loop);

                    // 子要素が指定した型の場合
                    if (child != null && child is T)
                    {
                        // 子要素を返却
                        ret = (T)child;
                        // A direct child of the right type wins before its descendants or any
                        // later sibling are searched.
                        break;
                    }
                    // 再帰呼び出し
                    T childOfChild = FindVisualChild<T>(child);

                    // 子要素が存在した場合
                    if (childOfChild != null)
                    {
                        // A match found deeper in this child's subtree is returned without looking
                        // at the remaining siblings.
                        ret = childOfChild;
                        break;
                    }
                }
                // Returns default(T), which is null for these reference types, when no descendant
                // matches.
                return ret;
            }
            catch (System.Exception ex)
            {
                // Errors are logged and rethrown to the caller, which has its own handling.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".FindVisualChild", "Return = {0}", ret);
            }
        }
        #endregion

        #region プライベートメソッド		
		/// <summary>		
		/// 最小化ボタンの表示有無変更時のハンドラ<br/>		
		/// -----------------------------------------------------<br/>		
		/// [説明]<br/>		
		/// ウィンドウのスタイルを再設定する。		
		/// -----------------------------------------------------		
		/// </summary>		
		/// <param name="i_sender">イベント発生元</param>		
		/// <param name="io_e">イベント引数</param>		
		private static void onIsShowMinimizeBoxChanged(				
				DependencyObject i_sender, 				
				DependencyPropertyChangedEventArgs io_e)		
		{			
			// The as-cast and null check skip the restyle when the sender is not this dialog type.
			try			
			{				
				// log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".onIsShowMinimizeBoxChanged", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

				CDtVariableRecordDialog wnd = i_sender as CDtVariableRecordDialog;
				if (wnd != null)
				{					
					// スタイルを再設定							
					wnd.setResizeStyle();				
				}			
			}		
			finally		
			{			
				// log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".onIsShowMinimizeBoxChanged");
			}		
		}

		/// <summary>		
		/// 最大化ボタンの表示有無変更時のハンドラ<br/>		
		/// -----------------------------------------------------<br/>		
		/// [説明]<br/>		
		/// ウィンドウのスタイルを再設定する。		
		/// -----------------------------------------------------		
		/// </summary>		
		/// <param name="i_sender">イベント発生元</param>		
		/// <param name="io_e">イベント引数</param>		
		private static void onIsShowMaximizeBoxChanged(				
				DependencyObject i_sender, 				
				DependencyPropertyChangedEventArgs io_e)		
		{			
			// Same restyle path as for the minimize box; setResizeStyle reads all three
			// properties, so only the final combination matters.
			try			
			{				
				// log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".onIsShowMaximizeBoxChanged", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

				CDtVariableRecordDialog wnd = i_sender as CDtVariableRecordDialog;
				if (wnd != null)
				{					
					// スタイルを再設定							
					wnd.setResizeStyle();				
				}			
			}		
			finally		
			{			
				// log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".onIsShowMaximizeBoxChanged");
			}		
		}

		/// <summary>		
		/// サイズ変更時のハンドラ<br/>		
		/// -----------------------------------------------------<br/>		
		/// [説明]<br/>		
		/// ウィンドウのスタイルを再設定する。		
		/// -----------------------------------------------------		
		/// </summary>		
		/// <param name="i_sender">イベント発生元</param>		
		/// <param name="io_e">イベント引数</param>		
		private static void onIsResizableChanged(				
				DependencyObject i_sender, 				
				DependencyPropertyChangedEventArgs io_e)		
		{			
			// Changing IsResizable toggles the sizing border through setResizeStyle. The mapping
			// runs one way only: these Boolean properties never update ResizeMode.
			try			
			{				
				// log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".onIsResizableChanged", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

				CDtVariableRecordDialog wnd = i_sender as CDtVariableRecordDialog;
				if (wnd != null)
				{					
					// スタイルを再設定							
					wnd.setResizeStyle();				
				}			
			}		
			finally		
			{			
				// log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".onIsResizableChanged");
			}		
		}

		/// <summary>		
		/// ResizeMode変更時のハンドラ<br/>		
		/// -----------------------------------------------------<br/>		
		/// [説明]<br/>		
		/// 各プロパティ（IsShowMinimizeBox/IsShowMaximizeBox/		
		/// IsResizable）の値を応じて変更する。		
		/// -----------------------------------------------------		
		/// </summary>		
		/// <param name="i_sender">イベント発生元</param>		
		/// <param name="io_e">イベント引数</param>		
		private static void onResizeModeChanged(				
				DependencyObject i_sender, 				
				DependencyPropertyChangedEventArgs io_e)		
		{			
			// Translates a ResizeMode value into the three Boolean properties. Each assignment
			// that actually changes a value fires its own callback, so setResizeStyle can run up
			// to three times here, and the last run sees the final combination.
			try			
			{				
				// log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".onResizeModeChanged", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

				CDtVariableRecordDialog wnd = i_sender as CDtVariableRecordDialog;
				if (wnd != null)
				{					
					// NewValue is unboxed as ResizeMode, the type of the property whose metadata
					// is overridden in the static constructor.
					switch ((ResizeMode)io_e.NewValue)					
					{					
					// サイズ変更不可						
					case ResizeMode.NoResize:							
						// NoResize hides both title-bar buttons and removes the sizing border.
						wnd.IsShowMaximizeBox = false;							
						wnd.IsShowMinimizeBox = false;							
						wnd.IsResizable = false;							
						break;											
					// サイズ変更不可／最小化可						
					case ResizeMode.CanMinimize:							
						// CanMinimize keeps only the minimize button; maximize and resizing are
						// turned off.
						wnd.IsShowMaximizeBox = false;							
						wnd.IsShowMinimizeBox = true;							
						wnd.IsResizable = false;							
						break;											
					// サイズ変更可						
					case ResizeMode.CanResize:						
					// サイズ変更可／サイズ変更マーカー表示						
					case ResizeMode.CanResizeWithGrip:							
						// CanResize and CanResizeWithGrip both map to all three true; the grip is
						// not told apart here.
						wnd.IsShowMaximizeBox = true;							
						wnd.IsShowMinimizeBox = true;							
						wnd.IsResizable = true;							
						break;					
					}				
				}			
			}		
			finally		
			{			
				// log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".onResizeModeChanged");
			}		
		}

        /// <summary>
        /// ウィンドウスタイルの設定<br/>
        /// -----------------------------------------------------<br/>
        /// [説明]<br/>
        /// Win32APIを用いて、各プロパティの値をウィンドウスタイルに
        /// 反映させる。
        /// -----------------------------------------------------
        /// </summary>
        private void setResizeStyle()
        {
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setResizeStyle");

                // Without the interop helper there is no handle yet, so the call is skipped.
                // Otherwise the current style is read, the three bits are changed, and the result
                // is written back, so all other style bits stay as they were.
                if (m_windowInteropHelper != null)
                {
                    // stylet取得
                    int style = getWindowStyle();
                    // サイズ変更可
                    if (IsResizable)
                    {
                        // OR sets the sizing-border bit whether or not it was already present.
                        style |= CDtWin32Api.WS_SIZEBOX;
                        // サイズ変更不可
                    }
                    else
                    {
                        // AND with the complement clears only this bit. For example, a style
                        // holding the sizing, minimize and maximize bits keeps the last two when
                        // IsResizable is false.
                        style &= ~CDtWin32Api.WS_SIZEBOX;
                    }
                    // 最小化ボタンを表示
                    if (IsShowMinimizeBox)
                    {
                        // The minimize bit is set or cleared the same way, independently of the
                        // other two.
                        style |= CDtWin32Api.WS_MINIMIZEBOX;
                        // 最小化ボタン非表示
                    }
                    else
                    {
                        style &= ~CDtWin32Api.WS_MINIMIZEBOX;
                    }
                    // 最大化ボタンを表示
                    if (IsShowMaximizeBox)
                    {
                        // The maximize bit follows IsShowMaximizeBox in the same way.
                        style |= CDtWin32Api.WS_MAXIMIZEBOX;
                        // 最大化ボタン非表示
                    }
                    else
                    {
                        style &= ~CDtWin32Api.WS_MAXIMIZEBOX;
                    }
                    // ウィンドウスタイル設定
                    setWindowStyle(style);
                }
            }
            catch (System.Exception ex)
            {
                // The exception is logged and rethrown, so the change callback or
                // OnSourceInitialized sees the failure.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setResizeStyle");
            }
        }

        /// <summary>
        /// ウィンドウスタイルの取得<br/>
        /// -----------------------------------------------------<br/>
        /// [説明]<br/>
        /// Win32APIを用いて、ウィンドウスタイルを取得する。
        /// -----------------------------------------------------
        /// </summary>
        /// <returns>ウィンドウスタイル</returns>
        private int getWindowStyle()
        {
            // 戻り値
            int ret = 0;
            // Callers reach this only through setResizeStyle after its helper null check, so
            // Handle refers to an existing window.
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getWindowStyle");

                // ウィンドウスタイル取得
                if (IntPtr.Size == 4)
                {
                    // A 4-byte IntPtr means a 32-bit process, which uses the 32-bit entry point
                    // and returns the style as an int directly.
                    ret = CDtWin32Api.GetWindowLong32(m_windowInteropHelper.Handle,
                                                      CDtWin32Api.GWL_STYLE);
                }
                else
                {
                    // In a 64-bit process the pointer-sized result is narrowed to int; the window
                    // style itself is a 32-bit value.
                    ret = (int)(CDtWin32Api.GetWindowLong64(m_windowInteropHelper.Handle,
                                                            CDtWin32Api.GWL_STYLE));
                }
                return ret;
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getWindowStyle", "Return = {0}", ret);
            }
        }
        /// <summary>
        /// ウィンドウスタイルの設定<br/>
        /// -----------------------------------------------------<br/>
        /// [説明]<br/>
        /// Win32APIを用いて、ウィンドウスタイルを設定する。
        /// -----------------------------------------------------
        /// </summary>
        /// <param name="i_style">ウィンドウスタイル</param>
        private void setWindowStyle(int i_style)
        {
            // Mirrors getWindowStyle: the process bitness picks which Win32 entry point writes
            // GWL_STYLE.
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setWindowStyle", "Argument1 = {0}", i_style);
                
                // ウィンドウスタイル設定
                if (IntPtr.Size == 4)
                {
                    CDtWin32Api.SetWindowLong32(m_windowInteropHelper.Handle,
                                                CDtWin32Api.GWL_STYLE,
                                                i_style);
                }
                else
                {
                    // The int style is widened back to pointer size for the 64-bit entry point.
                    CDtWin32Api.SetWindowLong64(m_windowInteropHelper.Handle,
                                                CDtWin32Api.GWL_STYLE,
                                                (IntPtr)i_style);
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setWindowStyle");
            }
        }

        /// <summary>
        /// 見出し作成<br/>
        /// 見出し作成処理
        /// </summary>
        private void createListViewHeader()
        {
            // Must run after m_variableRecordNoColumnName is set and before Loaded appends the
            // checked and record-number columns, so those two columns get no header of their own
            // and keep their names. It adds the record-number column first and then one column per
            // data column, and it fills m_columnDictionary from header text to binding path for
            // listViewSort.
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createListViewHeader");
                
                GridViewColumn myGrigview = null;
                GridViewColumnHeader vgch = null;
                
                myGrigview = new GridViewColumn();                
                // Only the Text of this Windows Forms header is used, to carry the header string;
                // the using block disposes it afterwards.
                using (System.Windows.Forms.ColumnHeader lvheader = new System.Windows.Forms.ColumnHeader())
                {
                    vgch = new GridViewColumnHeader();
                    // Every header gets the same click handler, which sorts by that column and
                    // toggles the direction.
                    vgch.Click += new System.Windows.RoutedEventHandler(columnHeaderClickEventHandler);
                    lvheader.Text = m_variableRecordNoColumnName;
                    myGrigview.Header = lvheader.Text;
                    // Binds to the int column that Loaded appends after the headers are built;
                    // binding paths are resolved when data arrives, so the column does not need to
                    // exist yet.
                    myGrigview.DisplayMemberBinding = new Binding(RECORD_NO_BINDING_NAME);
                    // The record-number key maps to itself because the click handler passes that
                    // constant, not the visible header text, for this column.
                    m_columnDictionary.Add(RECORD_NO_BINDING_NAME, RECORD_NO_BINDING_NAME);
                    vgch.Content = lvheader.Text;
                    // The header control replaces the plain string, so the click handler can read
                    // the visible text from its Content and look up the dictionary.
                    myGrigview.Header = vgch;
                    mygrid.Columns.Add(myGrigview);
                }
                // VariableData must be set before Loaded; a null table throws here and ends in
                // Loaded's error box.
                for (int i = 0; i < VariableData.Columns.Count; i++)
                {
                    myGrigview = new GridViewColumn();
                    using (System.Windows.Forms.ColumnHeader lvheader = new System.Windows.Forms.ColumnHeader())
                    {
                        vgch = new GridViewColumnHeader();
                        vgch.Click += new System.Windows.RoutedEventHandler(columnHeaderClickEventHandler);
                        lvheader.Text = VariableData.Columns[i].ToString();
                        string thisGuid = string.Empty;
                        // Generates GUID strings until one does not collide with an existing
                        // column name; a collision is practically impossible, so this normally
                        // runs once. The resulting binding path holds only hex digits and hyphens,
                        // so header text with dots or brackets never reaches the binding path
                        // parser.
                        do
                        {
                            thisGuid = System.Guid.NewGuid().ToString();
                        }
                        while (VariableData.Columns.Contains(thisGuid));
                        myGrigview.Header = lvheader.Text;
                        myGrigview.DisplayMemberBinding = new Binding(thisGuid);
                        vgch.Content = lvheader.Text;
                        myGrigview.Header = vgch;
                        mygrid.Columns.Add(myGrigview);
                        // Sets the grid-wide header template to the default one; each pass assigns
                        // the same resource.
                        mygrid.ColumnHeaderTemplate = this.Resources[HEADER_TEMPLATE_DEFAULT] as DataTemplate;
                        // Renames the column in the caller's own table, so after the dialog
                        // VariableData's original columns carry the GUID names.
                        VariableData.Columns[i].ColumnName = thisGuid;
                        // Maps the visible text to the new binding path, for example "Name" to the
                        // GUID just assigned. Dictionary.Add throws if the same key is already
                        // present.
                        m_columnDictionary.Add(lvheader.Text, thisGuid);
                    }
                }
                
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createListViewHeader");
            }
        }

        /// <summary>
        /// 詳細作成<br/>
        /// 詳細に可変印刷データ情報を反映させる
        /// </summary>
        private void setListViewDetail()
        {
            // Makes the prepared table the list's data context. UpdateLayout forces layout now, so
            // the header check box and the row containers exist for the visual-tree lookups and
            // the focus steps that follow in Loaded.
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setListViewDetail");
                
                VariableRecordListView.DataContext = VariableData;
                VariableRecordListView.UpdateLayout();
                VariableRecordListView.Items.Refresh();               
                
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setListViewDetail");
            }
        }             
        
        /// <summary>
        /// ヘッダソートを行う
        /// </summary>
        /// <param name="i_sortKey">キー値</param>
        /// <param name="i_direction">方向</param>
        private void listViewSort(string i_sortKey, ListSortDirection i_direction)
        {
            // i_sortKey is either header text or the record-number constant; the dictionary turns
            // it into the bound column name. An unknown key throws KeyNotFoundException, which is
            // shown in the error box and not rethrown.
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".listViewSort", "Argument1 = {0} : Argument2 = {1}", i_sortKey, i_direction);
                
                string targetColumn = m_columnDictionary[i_sortKey];

                // Sorts the default view of the item source, not the table itself, so row
                // positions in VariableData.Rows, and therefore the indexes collected on OK, do
                // not change.
                ICollectionView dataView = CollectionViewSource.GetDefaultView(VariableRecordListView.ItemsSource);

                // Clearing first keeps one sort at a time instead of piling up descriptions from
                // earlier clicks.
                dataView.SortDescriptions.Clear();
                SortDescription sortDescription = new SortDescription(targetColumn, i_direction);
                dataView.SortDescriptions.Add(sortDescription);
                // The record number is added as a tie-breaker in the same direction. For example,
                // when sorting by "Name" descending, two rows with equal names appear as record 5
                // before record 2. The tie-breaker is skipped when the record number is already
                // the main key.
                if (!targetColumn.Equals(RECORD_NO_BINDING_NAME))
                {
                    SortDescription recordNoSortDescription = new SortDescription(RECORD_NO_BINDING_NAME, i_direction);
                    dataView.SortDescriptions.Add(recordNoSortDescription);
                }
                dataView.Refresh();
            }
            catch (System.Exception ex)
            {
                // Sort failures are logged and reported in a message box, and the dialog stays
                // open.
                CDtDefines.Logger.LogErrorException(ex);
                string acceptanceNo = CDtCommonMessageBox.FormatErrorCode("ICU", 83);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0028", acceptanceNo);
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".listViewSort");
            }
        }

        /// <summary>
        /// リストビュー上でのキー操作イベントをハンドリングするコマンドを初期化する
        /// </summary>
        private void initializeCommand()
        {
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeCommand");

                // Execute reads this array by position: list view at 0, count label at 1, dialog
                // at 2; changing the order breaks the command.
                object[] commandParameter = new object[] { VariableRecordListView, CountLabel, this };

                // The command is kept in a static field and built only once per process. Its owner
                // window is used only for error boxes, while the dialog it changes comes from the
                // command parameter on each call.
                if (s_spaceCommand == null)
                {
                    s_spaceCommand = new CDtVariableRecordSpaceKeyCommand(this);
                }
                
                // A new Space binding is created for each call and added to this dialog's list, so
                // Space triggers the command while the list has keyboard focus.
                s_keyBinding = new KeyBinding(s_spaceCommand, new KeyGesture(Key.Space));
                s_keyBinding.CommandParameter = commandParameter;

                this.VariableRecordListView.InputBindings.Add(s_keyBinding);
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeCommand");
            }
        }
        #endregion

        #region イベントハンドラ

        /// <summary>
        /// 列ヘッダを操作した時のイベントハンドラ<br/>
        /// -----------------------------------------------------<br/>
        /// [説明]<br/>
        /// ヘッダ項目に対応したソートを行い表示する。
        /// -----------------------------------------------------
        /// </summary>
        /// <param name="i_sender">イベント発生側コントロール</param>
        /// <param name="io_eventArgs">RoutedEventArgs</param>
        private void columnHeaderClickEventHandler(object i_sender, RoutedEventArgs io_eventArgs)
        {
            // The direction toggles per header: a header that was not the last one clicked sorts
            // ascending, and the same header flips the direction. Clicking A, then A, then B gives
            // ascending, descending, ascending. When no earlier sort was passed in, Loaded seeds
            // the last header with the header at grid index 1, so the first click there sorts
            // descending.
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".columnHeaderClickEventHandler", "Argument1 = {0} : Argument2 = {1}",
                        i_sender, io_eventArgs);

                GridViewColumnHeader e = (i_sender as GridViewColumnHeader);
                if (e != null)
                {
                    ListSortDirection sortDirection;
                    if (e != m_lastHeaderClicked)
                    {
                        sortDirection = ListSortDirection.Ascending;
                    }
                    else
                    {
                        if (m_lastDirection == ListSortDirection.Ascending)
                        {
                            sortDirection = ListSortDirection.Descending;
                        }
                        else
                        {
                            sortDirection = ListSortDirection.Ascending;
                        }
                    }

                    // The visible header text is the dictionary key, except for the record-number
                    // column, whose key is the binding constant.
                    string targetColumn = e.Content.ToString();
                    if (targetColumn.Equals(m_variableRecordNoColumnName))
                        targetColumn = RECORD_NO_BINDING_NAME;

                    this.listViewSort(targetColumn, sortDirection);

                    // The previous column loses its sort template; setSortArrow then gives it the
                    // default template, so that column ends with the default look.
                    if (m_lastHeaderClicked != null && m_lastHeaderClicked != e)
                    {
                        m_lastHeaderClicked.Column.HeaderTemplate = null;
                    }
                    
                    // The direction must be stored before setSortArrow, which reads
                    // m_lastDirection to choose the arrow.
                    m_lastDirection = sortDirection;
                    GridViewColumn targetColumnObj = e.Column;
                    setSortArrow(targetColumnObj);
                    // Updated only after setSortArrow, because setSortArrow uses the previous
                    // header to find the column to reset.
                    m_lastHeaderClicked = e;
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string acceptanceNo = CDtCommonMessageBox.FormatErrorCode("ICU", 83);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0028", acceptanceNo);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".columnHeaderClickEventHandler");
            }
        }

        /// <summary>
        /// ヘッダのソート方向を描画する
        /// </summary>
        /// <param name="i_targetColumn">ターゲットとしている列</param>
        private void setSortArrow(GridViewColumn i_targetColumn)
        {
            // Descending gets the up-arrow template and ascending the down-arrow template, by
            // resource key. Any other previously sorted column is put back to the default
            // template.
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setSortArrow", "Argument1 = {0}", i_targetColumn);

                if (m_lastDirection == ListSortDirection.Descending)
                {
                    i_targetColumn.HeaderTemplate = this.Resources[HEADER_TEMPLATE_ARROWUP] as DataTemplate;
                }
                else
                {
                    i_targetColumn.HeaderTemplate = this.Resources[HEADER_TEMPLATE_ARROWDOWN] as DataTemplate;
                }

                // In Loaded this compares the same column, because m_lastHeaderClicked was already
                // matched to it, so nothing is reset there.
                if (m_lastHeaderClicked != null && m_lastHeaderClicked.Column != i_targetColumn)
                {
                    m_lastHeaderClicked.Column.HeaderTemplate = this.Resources[HEADER_TEMPLATE_DEFAULT] as DataTemplate;                    
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setSortArrow");
            }
        }
        
        /// <summary>
        /// ロードイベント<br/>
        /// -----------------------------------------------------<br/>
        /// [説明]<br/>
        /// ロードイベント
        /// -----------------------------------------------------
        /// </summary>
        /// <param name="i_sender">イベント発生側コントロール</param>
        /// <param name="io_eventArgs">RoutedEventArgs</param>
        private void loadedEventHandler(object i_sender, System.Windows.RoutedEventArgs io_eventArgs)
        {
            // The order matters here: the record-number header text is read first because
            // createListViewHeader uses it, the headers are built before the two extra columns
            // exist, the count is taken after binding, and the Space binding is added before focus
            // is set.
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".loadedEventHandler", "Argument1 = {0} : Argument2 = {1}",
                    i_sender, io_eventArgs);
                // The header text of the record-number column is looked up by resource key; the
                // sort code compares header Content against it.
                m_variableRecordNoColumnName = Application.Current.FindResource("GL_ITE_1010_0003") as string;
                createListViewHeader();

                // 選択用カラムを追加
                VariableData.Columns.Add(RECORD_CHECKED, typeof(bool));
                // The checked column is added second to last and the record number last. The
                // Space-key command finds the checked column at ItemArray.Length - 2, so this
                // order must be kept.
                VariableData.Columns.Add(RECORD_NO_BINDING_NAME, typeof(int));

                // 選択状態を取得
                for (int index = 0; index < VariableData.Rows.Count; index++)
                {
                    // Every row starts unchecked and gets its 0-based position as its record
                    // number.
                    VariableData.Rows[index][RECORD_CHECKED] = false;
                    VariableData.Rows[index][RECORD_NO_BINDING_NAME] = index;
                }
                // 選択しているレコードを取得
                foreach (int variableDataList in VariableDataList)
                {
                    // Marks only the rows listed by the caller; duplicates simply set the same row
                    // twice.
                    VariableData.Rows[variableDataList][RECORD_CHECKED] = true;
                }
                // 「レコード」の値に 1 つ加えます
                if (0 < VariableData.Rows.Count)
                {
                    // A second pass turns the numbers to 1-based. With 3 rows, the values 0, 1, 2
                    // become 1, 2, 3.
                    for (int index = 0; index < VariableData.Rows.Count; index++)
                    {
                        VariableData.Rows[index][RECORD_NO_BINDING_NAME] = (Convert.ToInt32(VariableData.Rows[index][RECORD_NO_BINDING_NAME], CultureInfo.InvariantCulture) + 1);
                    }
                }
                setListViewDetail();
                // Counts the checked rows from the data and sets the label, m_checkedCount and the
                // check-all box to match.
                updateSelectedRecordItemsCount();
                string sortColumn = string.Empty;
                if (this.LastHeaderClicked != null)
                {
                    // A header from an earlier dialog still carries its text, and the dictionary
                    // is keyed by header text, so the earlier sort can be reapplied to the new
                    // columns.
                    sortColumn = this.LastHeaderClicked.Content.ToString();
                    if (sortColumn.Equals(m_variableRecordNoColumnName))
                        sortColumn = RECORD_NO_BINDING_NAME;
                    this.listViewSort(sortColumn, this.LastDirection);
                }
                else
                {
                    // With no earlier sort, the header of the grid's column at index 1 becomes the
                    // last-clicked header, with the default direction of Ascending.
                    this.LastHeaderClicked = mygrid.Columns[1].Header as GridViewColumnHeader;
                }

                m_lastHeaderClicked = this.LastHeaderClicked;
                m_lastDirection = this.LastDirection;

                initializeCommand();

                // 前回のソート矢印を復元
                if (m_lastHeaderClicked != null)
                {
                    GridViewColumn column = null;
                    foreach (GridViewColumn col in mygrid.Columns)
                    {
                        GridViewColumnHeader header = col.Header as GridViewColumnHeader;
                        // Compares the two Content objects by reference, since both are typed
                        // object. On a match, this dialog's own header instance replaces the one
                        // passed in, so later clicks compare against headers that belong to this
                        // grid.
                        if (header != null && m_lastHeaderClicked.Content == header.Content)
                        {
                            m_lastHeaderClicked = header;
                            column = col;
                            break;
                        }
                    }
                    if (column != null)
                    {
                        this.setSortArrow(column);
                        this.VariableRecordListView.UpdateLayout();
                    }
                }
                // The first row is selected and focused, so the Space key acts on it at once. The
                // container can be null if it was not generated, and then no item gets focus. An
                // empty list gets focus itself.
                if (0 < this.VariableRecordListView.Items.Count)
                {
                    this.VariableRecordListView.SelectedIndex = 0;
                    ListViewItem itemOne = this.VariableRecordListView.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                    if (itemOne != null)
                    {
                        itemOne.Focus();
                    }
                }
                else
                {
                    this.VariableRecordListView.Focus();
                }
            }
            catch (System.Exception ex)
            {
                // Any failure while loading is logged and shown in the error box, and the dialog
                // stays open.
                CDtDefines.Logger.LogErrorException(ex);
                string acceptanceNo = CDtCommonMessageBox.FormatErrorCode("ICU", 83);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0028", acceptanceNo);
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".loadedEventHandler");
            }
        }

        /// <summary>
        /// 確定イベント<br/>
        /// -----------------------------------------------------<br/>
        /// [説明]<br/>
        /// 確定イベント
        /// -----------------------------------------------------
        /// </summary>
        /// <param name="i_sender">イベント発生側コントロール</param>
        /// <param name="io_eventArgs">RoutedEventArgs</param>
        private void oKButtonClickEventHandler(object i_sender, System.Windows.RoutedEventArgs io_eventArgs)
        {
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".oKButtonClickEventHandler", "Argument1 = {0} : Argument2 = {1}",
                    i_sender, io_eventArgs);

                // The table is read back from the data context, which setListViewDetail set to
                // VariableData.
                this.VariableData = this.VariableRecordListView.DataContext as DataTable;

                VariableDataList = new List<int>();
                // Indexes follow table order, not the sorted view. If rows 0 and 2 are checked,
                // the result is [0, 2] whatever the sort.
                for (int index = 0; index < VariableData.Rows.Count; index++)
                {
                    if (Convert.ToBoolean(VariableData.Rows[index][RECORD_CHECKED], CultureInfo.InvariantCulture))
                    {
                        VariableDataList.Add(index);
                    }
                }
                // The sort header and direction are handed back so the caller can pass them to the
                // next dialog, where Loaded restores them.
                this.LastHeaderClicked = m_lastHeaderClicked;
                this.LastDirection = m_lastDirection;
                // Setting DialogResult to true closes a window opened with ShowDialog and returns
                // true to the caller.
                this.DialogResult = true;
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string acceptanceNo = CDtCommonMessageBox.FormatErrorCode("ICU", 83);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0028", acceptanceNo);
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".oKButtonClickEventHandler", "Result1 = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// 全てチェックするボタンクリックイベント<br/>
        /// -----------------------------------------------------<br/>
        /// [説明]<br/>
        /// 全てチェックされた状態を保つ
        /// -----------------------------------------------------
        /// </summary>
        /// <param name="i_sender">イベント発生側コントロール</param>
        /// <param name="io_eventArgs">RoutedEventArgs</param>
        private void recordAllCheckedEventHandler(object i_sender, System.Windows.RoutedEventArgs io_eventArgs)
        {
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".recordAllCheckedEventHandler", "Argument1 = {0} : Argument2 = {1}",
                    i_sender, io_eventArgs);

                // Skipped while m_updateFlg is false, that is, when code and not the user checked
                // the header box. This keeps a row click from checking every row.
                if (m_updateFlg)
                {
                    int allPrintItemcount = VariableData.Rows.Count;
                    // Every row counts as checked; with 4 rows the label is formatted with 4 and
                    // 4.
                    m_checkedCount = allPrintItemcount;

                    // 「選択数」の変更
                    CountLabel.Content = string.Format(CultureInfo.CurrentCulture, Application.Current.FindResource("GL_ITE_1010_0005").ToString(), m_checkedCount, allPrintItemcount);

                    // チェックしてある可変印刷カラムのものを含めて連動して全てチェック
                    for (int index = 0; index < VariableData.Rows.Count; index++)
                    {
                        VariableData.Rows[index][RECORD_CHECKED] = true;
                    }
                    // At least one row is now checked, unless the table is empty, so OK is
                    // enabled.
                    OKButton.IsEnabled = true;
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string acceptanceNo = CDtCommonMessageBox.FormatErrorCode("ICU", 83);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0028", acceptanceNo);
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".recordAllCheckedEventHandler", "Result1 = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// 全てチェックを解除するボタンクリックイベント<br/>
        /// -----------------------------------------------------<br/>
        /// [説明]<br/>
        /// 全てチェックが解除された状態を保つ
        /// -----------------------------------------------------
        /// </summary>
        /// <param name="i_sender">イベント発生側コントロール</param>
        /// <param name="io_eventArgs">RoutedEventArgs</param>
        private void recordAllUnCheckedEventHandler(object i_sender, System.Windows.RoutedEventArgs io_eventArgs)
        {
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".recordAllUnCheckedEventHandler", "Argument1 = {0} : Argument2 = {1}",
                    i_sender, io_eventArgs);

                // The same flag guard applies. Unchecking the header box clears every row, sets
                // the count to 0 and disables OK.
                if (m_updateFlg)
                {
                    int allPrintItemcount = VariableData.Rows.Count;
                    m_checkedCount = 0;

                    // 「選択数」の変更
                    CountLabel.Content = string.Format(CultureInfo.CurrentCulture, Application.Current.FindResource("GL_ITE_1010_0005").ToString(), m_checkedCount, allPrintItemcount);

                    // チェックしてある可変印刷カラムのものを含めて連動して全てチェックを外す
                    for (int index = 0; index < VariableData.Rows.Count; index++)
                    {
                        VariableData.Rows[index][RECORD_CHECKED] = false;
                    }
                    OKButton.IsEnabled = false;
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string acceptanceNo = CDtCommonMessageBox.FormatErrorCode("ICU", 83);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0028", acceptanceNo);
            }
            finally
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".recordAllUnCheckedEventHandler", "Result1 = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// チェックされた項目をクリックされたとき<br/>
        /// -----------------------------------------------------<br/>
        /// [説明]<br/>
        /// 対象のリストパネル等の状態を変える
        /// -----------------------------------------------------
        /// </summary>
        /// <param name="i_sender">イベント発生側コントロール</param>
        /// <param name="io_eventArgs">RoutedEventArgs</param>
        private void recordCheckedClickEventHandler(object i_sender, System.Windows.RoutedEventArgs io_eventArgs)
        {
            // m_updateFlg stays false for the whole handler and is restored in finally, so setting
            // the check-all box here does not trigger the mass check or uncheck. The box's
            // IsChecked already holds the state after the click.
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".recordCheckedClickEventHandler", "Argument1 = {0} : Argument2 = {1}",
                    i_sender, io_eventArgs);

                // チェックボタンは連動しない約束
                m_updateFlg = false;
                var checkBox = i_sender as CheckBox;
                // The table is read again from the data context so the row total in the label
                // matches what is bound.
                this.VariableData = this.VariableRecordListView.DataContext as DataTable;

                // 対象のリストパネルなどの状態を変える
                if (checkBox != null && checkBox.IsChecked == true)
                {
                    // チェック状態になっている項目数の増加
                    m_checkedCount++;
                    OKButton.IsEnabled = true;
                    // The first checked row turns the check-all box on; the box shows that at
                    // least one row is checked, not that all are. For example, going from 0 to 1
                    // checks it, while 1 to 2 leaves it alone.
                    if (m_checkedCount == 1)
                    {
                        CheckBox checkAll = FindVisualChild<CheckBox>(VariableRecordListView);
                        if (checkAll != null && checkAll.Name == CHECK_ALL)
                        {
                            checkAll.IsChecked = true;
                        }
                    }
                }
                else if (checkBox != null && checkBox.IsChecked == false)
                {
                    // チェック状態になっている項目数の減少
                    m_checkedCount--;
                    // Reaching zero disables OK and clears the check-all box; a value of -1 is
                    // reset to 0.
                    if (m_checkedCount == 0 || m_checkedCount == -1)
                    {
                        OKButton.IsEnabled = false;
                        m_checkedCount = 0;
                        CheckBox checkAll = FindVisualChild<CheckBox>(VariableRecordListView);
                        if (checkAll != null && checkAll.Name == CHECK_ALL)
                        {
                            checkAll.IsChecked = false;
                        }
                    }
                }
                
                // The label is formatted with the checked count and the row total.
                CountLabel.Content = string.Format(CultureInfo.CurrentCulture, Application.Current.FindResource("GL_ITE_1010_0005").ToString(), m_checkedCount, VariableData.Rows.Count);
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string acceptanceNo = CDtCommonMessageBox.FormatErrorCode("ICU", 83);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0028", acceptanceNo);
            }
            finally
            {
                m_updateFlg = true;
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".recordCheckedClickEventHandler", "Result1 = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// 保存しておいた可変印刷レコード情報を初期値にセットする
        /// </summary>
        private void updateSelectedRecordItemsCount()
        {
            // Recounts checked rows from the RECORD_CHECKED values rather than trusting the
            // counter. With 5 rows and rows 1 and 3 preselected, the label shows 2 of 5 and the
            // check-all box is checked.
            try
            {
                // log出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateSelectedRecordItemsCount");

                // リスト項目数を選択数ラベルに反映させる
                int allPrintItemcount = VariableData.Rows.Count;
                int checkedCount = 0;

                CheckBox selectCheckAll;
                for (int index = 0; index < VariableData.Rows.Count; index++ )
                {
                    if (Convert.ToBoolean(VariableData.Rows[index][RECORD_CHECKED], CultureInfo.InvariantCulture))
                    {
                        checkedCount += 1;
                    }
                }

                // 全てチェックボタンの文章内の数を書き換える
                CountLabel.Content = string.Format(CultureInfo.CurrentCulture, Application.Current.FindResource("GL_ITE_1010_0005").ToString(), checkedCount, allPrintItemcount);
                this.m_checkedCount = checkedCount;

                // The flag is cleared so that setting the check-all box below does not check or
                // uncheck every row; finally sets it back to true.
                m_updateFlg = false;
                // 全てチェックボタンの状態を変更
                selectCheckAll = FindVisualChild<CheckBox>(VariableRecordListView);
                if(selectCheckAll != null && selectCheckAll.Name == CHECK_ALL)
                {
                    // The check-all box is checked when any row is checked, matching the rule in
                    // the row-click handler.
                    selectCheckAll.IsChecked = 0 < m_checkedCount;
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Rethrown to Loaded, which shows the error box.
                throw;
            }
            finally
            {
                m_updateFlg = true;
                // log出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateSelectedRecordItemsCount");
            }
        }
        #endregion
        /// <summary>
        /// CDtVariableRecordSpaceKeyCommand
        /// </summary>
        internal class CDtVariableRecordSpaceKeyCommand : ICommand
        {
            /// <summary>ログ出力用のクラス名</summary>
            private const String LOG_CLASS_NAME = "CDtVariableRecordSpaceKeyCommand";

            #region プライベートフィールド

            /// <summary>オーナーウィンドウ</summary>
            private Window m_owner;

            #endregion

            #region コンストラクタ

            /// <summary>
            /// 引数なしコンストラクタ
            /// </summary>
            private CDtVariableRecordSpaceKeyCommand()
            { }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_owner">オーナーウインドウ</param>
            public CDtVariableRecordSpaceKeyCommand(Window i_owner)
            {
                // The owner window is used only as the parent of error message boxes.
                m_owner = i_owner;
            }

            #endregion

            #region ICommandのプロパティとメソッド

            /// <summary>
            /// コマンドが実行できるときはtrue、できないときはfalseを返す
            /// </summary>
            /// <param name="parameter">コマンド引数</param>
            /// <returns>常にtrue</returns>
            public bool CanExecute(object parameter)
            {
                // このメソッドにtrueを返すと、Executeを呼び出し可能であることを示す
                return true;
            }

            /// <summary>
            /// CanExecuteが変更された場合発生する
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// UIに変更を通知する
            /// </summary>
            public void CallCanExecuteChanged()
            {
                // With no subscriber, an InvalidOperationException is built, logged and thrown,
                // then caught below, logged again and shown in the error box; it does not escape.
                try
                {
                    // log出力
                    CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CallCanExecuteChanged");

                    if (CanExecuteChanged == null)
                    {
                        InvalidOperationException exception = new InvalidOperationException(
                            "CanExecuteChangedがnullである");
                        CDtDefines.Logger.LogErrorException(exception);
                        throw exception;
                    }

                    // CanExecuteChangedを発生する
                    CanExecuteChanged(this, EventArgs.Empty);
                }
                catch (System.Exception ex)
                {
                    // エラーログ出力
                    CDtDefines.Logger.LogErrorException(ex);
                    string acceptanceNo = CDtCommonMessageBox.FormatErrorCode("ICU", 83);
                    CDtCommonMessageBox.ShowMessageBox(m_owner, "MG_ITE_0028", acceptanceNo);
                }
                finally
                {
                    // log出力
                    CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CallCanExecuteChanged");
                }
            }

            /// <summary>
            /// コマンドが実行されたときに動作するメソッド
            /// </summary>
            /// <param name="parameter">コマンド引数</param>
            public void Execute(object parameter)
            {
                try
                {
                    // log出力
                    CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Execute", "Argument1 = {0}", parameter);
                    
                    // A null parameter makes the command do nothing. The array comes from
                    // initializeCommand in the order list view, label, dialog.
                    if (parameter != null)
                    {
                        object[] parameterList = parameter as object[];
                        ListView spaceKeyInputListview = parameterList[0] as ListView;
                        Label countLabel = parameterList[1] as Label;
                        // A hard cast: a wrong third element throws InvalidCastException, which is
                        // caught and shown in the error box.
                        CDtVariableRecordDialog wnd = (CDtVariableRecordDialog)parameterList[2];
                        bool findChecked = false;

                        // Acts only when a row is selected; Space with no selection changes
                        // nothing.
                        if (spaceKeyInputListview != null && spaceKeyInputListview.SelectedItem != null)
                        {
                            // Takes the first CheckBox found under the list view as the check-all
                            // box.
                            CheckBox checkAllBox = CDtVariableRecordDialog.FindVisualChild<CheckBox>(spaceKeyInputListview);
                            DataRowView row = spaceKeyInputListview.SelectedItem as DataRowView;
                            // The checked column is second to last because Loaded appends it just
                            // before the record number. With 3 original columns the item array has
                            // 5 entries and the index is 3.
                            int checkedColumnIndex = Convert.ToInt32(row.Row.ItemArray.Length - 2);
                            bool isRowChecked = Convert.ToBoolean(row.Row[checkedColumnIndex], CultureInfo.InvariantCulture);
                            // Toggles the selected row's checked value and moves the counter up or
                            // down to match.
                            if (isRowChecked)
                            {
                                row.Row[checkedColumnIndex] = false;
                                wnd.CheckedCount--;
                            }
                            else
                            {
                                row.Row[checkedColumnIndex] = true;
                                wnd.CheckedCount++;
                            }
                            // Scans the items in view order for any checked row, stopping at the
                            // first one found. The flag is cleared before setting the box, so the
                            // check-all handlers do nothing.
                            for (int index = 0; index < spaceKeyInputListview.Items.Count; index++)
                            {
                                DataRowView deled = spaceKeyInputListview.Items[index] as DataRowView;
                                if (Convert.ToBoolean(deled.Row[checkedColumnIndex], CultureInfo.InvariantCulture))
                                {
                                    wnd.UpdateFlg = false;
                                    checkAllBox.IsChecked = true;
                                    findChecked = true;
                                    break;
                                }
                                else
                                {
                                    findChecked = false;
                                }
                            }
                            // The check-all box is set again from the scan: checked when any row
                            // is checked, unchecked when none is.
                            if (findChecked)
                            {
                                wnd.UpdateFlg = false;
                                checkAllBox.IsChecked = true;
                            }
                            else
                            {
                                wnd.UpdateFlg = false;
                                checkAllBox.IsChecked = false;
                            }
                            spaceKeyInputListview.UpdateLayout();
                            // The flag is restored only after layout, so any handlers raised by
                            // the box change during layout still see it as false.
                            wnd.UpdateFlg = true;
                            // OK is enabled only while the counter is positive.
                            if (0 < wnd.CheckedCount)
                            {
                                wnd.OKButton.IsEnabled = true;
                            }
                            else
                            {
                                wnd.OKButton.IsEnabled = false;
                            }
                            // 「選択数」の変更  
                            countLabel.Content = string.Format(CultureInfo.CurrentCulture, Application.Current.FindResource("GL_ITE_1010_0005").ToString(), wnd.CheckedCount, spaceKeyInputListview.Items.Count);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // エラーログ出力
                    CDtDefines.Logger.LogErrorException(ex);
                    string acceptanceNo = CDtCommonMessageBox.FormatErrorCode("ICU", 83);
                    CDtCommonMessageBox.ShowMessageBox(m_owner, "MG_ITE_0028", acceptanceNo);
                }
                finally
                {
                    // log出力
                    CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Execute");
                }
            }

            #endregion ICommandのプロパティとメソッド
        }
    }
}
