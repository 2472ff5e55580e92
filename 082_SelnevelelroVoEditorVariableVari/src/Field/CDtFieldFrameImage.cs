using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Media;

using Selnevel.elroVo.Editor.Variable.Common.Exception;
using System.Windows.Controls;
using System.Windows;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	using Image = System.Windows.Controls.Image;
	/// <summary>
	/// フィールド枠用 Image クラス.
	/// Canvas に子要素として DrawingVisual を乗せると、ときどき以下の例外が発生するため、
	/// Image を Canvas の子要素とし、Image の子要素に DrawingVisual を乗せることを目的で
	/// 作成したクラス。
	/// 
	/// Stacktrace:
	/// mscorlib.dll!System.Threading.ReaderWriterLockSlim.IsRWEntryEmpty(System.Threading.ReaderWriterLockSlim.LockEntry rwc) + 0xd バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/mscorlib.dll
	/// mscorlib.dll!System.Threading.ReaderWriterLockSlim.IsReadLockHeld.get() + 0x26 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/mscorlib.dll
	/// mscorlib.dll!System.Threading.ReaderWriterLockSlim.IsReadLockHeld.get() + 0x8c バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/mscorlib.dll
	/// PresentationCore.dll!MS.Internal.Invariant.IsPropertyFrozen(MS.Internal.Freezable.DpObject obj) + 0x8 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/PresentationCore.dll
	/// PresentationCore.dll!MS.Internal.Invariant.ExpressionRegistry.EnsureHandler(System.Windows.DependencyObject d, System.Windows.DependencyProperty dp, bool throwException) + 0x20 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/PresentationCore.dll
	/// PresentationCore.dll!System.Windows.EffectiveValueEntry.CheckThreadAffinityForExpression() + 0x4c バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/PresentationCore.dll
	/// PresentationCore.dll!System.Windows.DependencyObject.UpdateFromExpression(MS.Internal.Data.PropertyPathWorker worker, System.Windows.BindingExpression expr, System.Windows.DependencyProperty dp, System.Windows.PropertyMetadata metadata) + 0x6f バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/PresentationCore.dll
	/// PresentationCore.dll!System.Windows.DependencyObject.UpdateFromExpression(MS.Internal.Data.PropertyPathWorker worker, System.Windows.BindingExpression expr, System.Windows.DependencyProperty dp) + 0xb6 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/PresentationCore.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateDataValue() + 0xfa バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateSourceValueState(int listenerCount, System.Collections.ArrayList transferCollisions, System.Collections.Generic.List<MS.Internal.Data.PropertyPathWorker.PathNVT> invalidValues) + 0x295 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateSourceValue(object vSource, bool isASubPropertyChange) + 0x285 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateSourceValue(object vSource, bool isASubPropertyChange) + 0x168 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// PresentationCore.dll!System.Windows.Data.BindingExpression.UpdateSource() + 0x1d0 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/PresentationCore.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateDataValue() + 0x54 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateSourceValueState(int listenerCount, System.Collections.ArrayList transferCollisions, System.Collections.Generic.List<MS.Internal.Data.PropertyPathWorker.PathNVT> invalidValues) + 0x29a バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateSourceValue(object vSource, bool isASubPropertyChange) + 0x4ca バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateSourceValue(object vSource, bool isASubPropertyChange) + 0x168 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateSourceValue(object vSource, bool isASubPropertyChange) + 0x168 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateSourceValue(object vSource, bool isASubPropertyChange) + 0x168 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateSourceValue(object vSource, bool isASubPropertyChange) + 0x168 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateSourceValue(object vSource, bool isASubPropertyChange) + 0x168 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.UpdateSourceValue(object vSource, bool isASubPropertyChange) + 0x168 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.PropertyPathWorker.OnSourcePropertyChanged(MS.Internal.Data.DataBindEngine engine, MS.Internal.Data.PropertyPathWorker ppw, System.Windows.DependencyObject d, System.Windows.DependencyProperty property, bool isAPropertyChange) + 0x48 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.DataBindEngine.Task_SourcePropertyChanged() + 0x253 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.Data.DataBindEngine.DoTask() + 0x8e バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!System.Windows.Threading.DispatcherOperation.InvokeImpl() + 0x87 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Internal.CulturePreservingExecutionContext.CallbackWrapper(object obj) + 0x16 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// mscorlib.dll!System.Threading.ExecutionContext.runTryCode(object userData) + 0x38 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/mscorlib.dll
	/// [外部コード]	
	/// mscorlib.dll!System.Threading.ExecutionContext.Run(System.Threading.ExecutionContext executionContext, System.Threading.ContextCallback callback, object state, bool preserveSyncCtx) + 0x1b0 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/mscorlib.dll
	/// WindowsBase.dll!System.Windows.Threading.DispatcherOperation.Invoke() + 0x2c バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!System.Windows.Threading.Dispatcher.ProcessQueue() + 0x300 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!System.Windows.Threading.Dispatcher.WndProcHook(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, bool ref handled) + 0x2d4 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Win32.HwndWrapper.WndProc(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled) + 0xef バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!MS.Win32.HwndSubclass.DispatcherCallbackOperation(object o) + 0xdf バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// mscorlib.dll!System.Reflection.MethodBase.Invoke(object obj, object[] parameters) + 0x2d バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/mscorlib.dll
	/// WindowsBase.dll!System.Windows.Threading.ExceptionWrapper.InternalRealCall(System.Delegate callback, object args, int numArgs) + 0x11 バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// WindowsBase.dll!System.Windows.Threading.ExceptionWrapper.TryCatchWhen(object source, System.Delegate callback, object args, int numArgs, System.Delegate catchHandler) + 0x6f バイト	場所	file:///C:/Windows/Microsoft.NET/Framework/v4.0.30319/WPF/WindowsBase.dll
	/// </summary>
	internal sealed class CDtFieldFrameImage : Image
	{
		#region 定数
		/// <summary>
		/// ピクセルごとの表現領域の密度に対する DPI
		/// </summary>
		private const double FIELD_FRAME_DPI = 96;
		#endregion

		#region フィールド
		/// <summary>
		/// 描画対象のビジュアル
		/// </summary>
		private DrawingVisual m_drawingVisualChild;

		/// <summary>
		/// ピクセル形式
		/// </summary>
		private PixelFormat FIELD_FRAME_PIXELFORMAT = PixelFormats.Bgra32;

		/// <summary>
		/// 色パレット
		/// </summary>
		private BitmapPalette FIELD_FRAME_PALETTE = BitmapPalettes.BlackAndWhite;
		#endregion

		#region プロパティ
		/// <summary>
		/// Image の子要素となる DrawingVisual のプロパティ設定
		/// </summary>
		public DrawingVisual DrawingVisualChild
		{
			set
			{
				// Reassigning the same instance does nothing, so a visual is never attached twice.
				if (m_drawingVisualChild != value)
				{
					// 既存の子要素を削除
					RemoveVisualChild(m_drawingVisualChild);

					// 新しい子要素を設定
					m_drawingVisualChild = value;
					// The old child is detached before the new one is attached. AddVisualChild
					// links the visual into this element's tree so it is rendered as part of the
					// Image.
					AddVisualChild(m_drawingVisualChild);
				}
			}
		}

		/// <summary>
		/// 子要素の数
		/// </summary>
		protected override int VisualChildrenCount
		{
			get
			{
				// This must agree with GetVisualChild. WPF finds children only through these two
				// overrides, so a child not counted here is not drawn.
				return m_drawingVisualChild == null ? 0 : 1;
			}
		}
		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="child">描画対象のビジュアル</param>
		public CDtFieldFrameImage(DrawingVisual child)
		{
			try
			{
				#region LOG_START
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", child);
				#endregion

				#region CHECK_ARGUMENT
				if (null == child)
				{
					throw new CDtArgumentException("child null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
				}
				#endregion

				#region INIT
				// The bitmap stays blank and only gives the Image a size equal to the drawing's
				// bounds. Sizes are truncated, so bounds of 120.8 by 40.3 give a 120 by 40 bitmap.
				// At 96 DPI one pixel equals one device-independent unit, so the Image's size
				// matches the drawing's coordinates.
				WriteableBitmap bitmap = new WriteableBitmap(Math.Max(1, (int)child.ContentBounds.Width)
					, Math.Max(1, (int)child.ContentBounds.Height), FIELD_FRAME_DPI, FIELD_FRAME_DPI
					, FIELD_FRAME_PIXELFORMAT, FIELD_FRAME_PALETTE);
				this.Source = bitmap;
				// The child is drawn over the blank source in the element's own coordinates and is
				// not scaled by Stretch.
				this.DrawingVisualChild = child;
				// 引き延ばして表示しない設定
				this.Stretch = System.Windows.Media.Stretch.None;
				#endregion
			}
			finally
			{
				#region LOG_END
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				#endregion
			}
		}
		#endregion

		#region メソッド
		/// <summary>
		/// i 番目の子要素の取得
		/// </summary>
		/// <param name="index">子要素へのインデックス</param>
		/// <returns>子要素</returns>
		protected override Visual GetVisualChild(int index)
		{
			// There is at most one child, so index 0 is the only index WPF requests, and the index
			// is not checked.
			return m_drawingVisualChild;
		}
		#endregion
	}
}
