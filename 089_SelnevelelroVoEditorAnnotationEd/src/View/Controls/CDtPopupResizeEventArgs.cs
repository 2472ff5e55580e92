/*
 * Carries the data of one resize-handle drag: which handle moved and the DragDeltaEventArgs of
 * that movement. A new instance holds None and null. SetProperty, reachable only within the
 * assembly, fills both values, and the constructor and SetProperty log their start and end through
 * a shared logger.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Controls
{
	using System;
	using System.Windows.Controls.Primitives;
	using System.Reflection;
	using Selnevel.iW.Common.Library.Log;

	/// <summary>
	/// リサイズハンドルのリサイズイベントデータ。
	/// </summary>
	public class CDtPopupResizeEventArgs : EventArgs
	{
		/// <summary>
		/// ハンドル種別
		/// </summary>
		public DtPopupResizeHandleType ResizeHandleType
		{
			get;
			// With a private setter, the handle type changes only through SetProperty.
			private set;
		}

        /// <summary>
        /// リサイズハンドルを伴うマウスの動きの間、実行されるイベント
        /// </summary>
        public DragDeltaEventArgs DragDeltaEventData
		{
			get;
			// Null until SetProperty has been called.
			private set;
		}

		/// <summary>
		/// ログオブジェクト
		/// </summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public CDtPopupResizeEventArgs()
		{
			try
			{
				s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
                // The defaults mark an instance that no drag has filled in yet.
                ResizeHandleType = DtPopupResizeHandleType.None;
                DragDeltaEventData = null;
            }
			finally
			{
				s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
			}
        }
            
        /// <summary>
        /// 値設定
        /// </summary>
        /// <param name="i_resizeHandleType">ハンドル種別</param>
        /// <param name="i_dragDeltaEventArgs">リサイズハンドルを伴うマウスの動きの間、実行されるイベント</param> 
        internal void SetProperty(DtPopupResizeHandleType i_resizeHandleType, DragDeltaEventArgs i_dragDeltaEventArgs)
		{
			try
			{
				s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_resizeHandleType, i_dragDeltaEventArgs);
				// Both values are set in a single call, so they always describe the same drag
				// movement.
				ResizeHandleType = i_resizeHandleType;
				DragDeltaEventData = i_dragDeltaEventArgs;
			}
			finally
			{
				s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
			}
		}

		/// <summary>
		/// 文字列へ変換
		/// </summary>
		/// <returns>文字列化クラスデータ</returns>
		public override string ToString()
		{
			// Formats the base text, the handle type and the drag data using the current culture.
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} ResizeHandleType: {1} DragDeltaEventData: {2}", base.ToString(), ResizeHandleType, DragDeltaEventData);
		}
	}
}
