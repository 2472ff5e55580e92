using System.Windows.Input;

using Selnevel.elroVo.Editor.Annotation.DataConvert;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>Annotation サムをリサイズする際のコマンドで使用するデータクラス。</summary>
    /// <threadsafety instance="false" static="true" />
    internal class CDtResizingCommandData
    {
        #region プロパティ
        /// <summary>アノテーション Thumb のリサイズタイプを取得する。</summary>
        /// <value>アノテーション Thumb のリサイズタイプ。</value>
        internal DtResizeHandleType HandleType { get; private set; }

        /// <summary>アノテーション Thumb のリサイズ ID を取得する。</summary>
        /// <value>アノテーション Thumb のリサイズ ID。</value>
        internal int HandleID { get; private set; }

        /// <summary>アノテーション Thumb の変化量（横）を取得する。</summary>
        /// <value>アノテーション Thumb の変化量（横） 単位 :画素。</value>
        internal double HorizontalChange { get; private set; }

        /// <summary>アノテーション Thumb の変化量（縦）を取得する。</summary>
        /// <value>アノテーション Thumb の変化量（縦） 単位 :画素</value>
        internal double VerticalChange { get; private set; }

        /// <summary>シフトキーの押下状況を取得する。</summary>
        /// <value>シフトキー押下状況。</value>
        internal bool IsShiftKeyDown { get; private set; }
        #endregion

        /// <summary>インスタンスを初期化する。</summary>
        private CDtResizingCommandData() : this(DtResizeHandleType.None, 0, 0, 0, ModifierKeys.None) {
        }

        /// <summary>インスタンスを初期化する。</summary>
        /// <param name="i_type">リサイズタイプ.</param>
        /// <param name="i_horizontalChange">アノテーション Thumb の変化量（横）.</param>
        /// <param name="i_verticalChange">アノテーション Thumb の変化量（縦）.</param>
        /// <param name="i_modifierKeys">修飾キー.</param>
        /// <returns>なし。</returns>
        /// <remarks>単位:画素</remarks>
        internal CDtResizingCommandData(DtResizeHandleType i_type, double i_horizontalChange, double i_verticalChange, ModifierKeys i_modifierKeys) : this(i_type, 0, i_horizontalChange, i_verticalChange, i_modifierKeys) {
        }

        /// <summary>インスタンスを初期化する。</summary>
        /// <param name="i_type">リサイズタイプ.</param>
        /// <param name="i_id">リサイズID.</param>
        /// <param name="i_horizontalChange">アノテーション Thumb の変化量（横）.</param>
        /// <param name="i_verticalChange">アノテーション Thumb の変化量（縦）.</param>
        /// <param name="i_modifierKeys">修飾キー.</param>
        /// <returns>なし。</returns>
        /// <remarks>単位:画素</remarks>
        internal CDtResizingCommandData(DtResizeHandleType i_type, int i_id, double i_horizontalChange, double i_verticalChange, ModifierKeys i_modifierKeys) {
            // Only the Shift bit of the modifier keys is tested. Shift held with Ctrl or Alt still
            // sets IsShiftKeyDown, and None clears it. The change values are stored as given, with
            // no range check, so negative drags pass through unchanged.
            try
            {
                // The raw arguments are logged before any assignment. The four-argument overload
                // shows up here with an ID of 0.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_type, i_id, i_horizontalChange, i_verticalChange, i_modifierKeys);

                // リサイズタイプをセット
                HandleType = i_type;

                // リサイズIDをセット
                HandleID = i_id;

                // 水平方向変化量をセット
                HorizontalChange = i_horizontalChange;

                // 垂直方向変化量をセット
                VerticalChange = i_verticalChange;

                // アスペクト比モードかどうか
                IsShiftKeyDown = ((i_modifierKeys & ModifierKeys.Shift) == ModifierKeys.Shift);
            }
            finally
            {
                // Placed in finally so each start entry gets a matching end entry even when an
                // assignment throws.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>インスタンスの情報をログ出力に適した文字列にして返す。</summary>
        /// <returns>なし。</returns>
        public override string ToString() {
            // HandleID is not part of this text. CurrentCulture makes the decimal separator of the
            // change values follow the user's locale.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} HandleType:{1} HorizontalChange:{2} VerticalChange:{3} IsShiftKeyDown:{4}", base.ToString(), HandleType, HorizontalChange, VerticalChange, IsShiftKeyDown);
        }
    }
}
