/*
 * Immutable data passed to the text-edit-completed command: whether the text changed, plus one
 * kind of origin for the edit. Each public constructor fills every property from its own
 * arguments, and the private setters fix the values after construction. The resize and move
 * constructors always set IsActive to true. The three-flag constructor lets the caller choose
 * IsActive and IsUndo. The parameterless constructor is private, so every instance comes from one
 * of the internal constructors.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using System;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// テキスト編集完了コマンドに渡されるデータクラスです。
    /// </summary>
    /// <remarks>本クラスは、テキスト編集完了コマンドに渡すデータを保持します。</remarks>
    /// <threadsafety instance="false" />
    internal class CDtTextEditCompletedCommandData
    {
        #region Constant

        /// <summary>ロガー</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        #endregion Constant

        #region Constructor/Finalize

        /// <summary>標準コンストラクタ</summary>
        /// <remarks>使用しない</remarks>
        private CDtTextEditCompletedCommandData()
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Gives the inactive defaults: no text change, default handle, no thumb type, not
                // active.
                IsTextChanged = false;
                ResizeStartingHandle = default(DtResizeHandleType);
                MoveStartingThumbType = null;
                IsActive = false;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>テキストリサイズ用コンストラクタ</summary>
        /// <param name="i_isTextChanged">テキスト編集有無</param>
        /// <param name="i_resizeStartingHandle">サイズ変更開始に使用したハンドル種別</param>
        internal CDtTextEditCompletedCommandData(bool i_isTextChanged, DtResizeHandleType i_resizeStartingHandle)
        {
            try
            {
                s_logger.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}", i_isTextChanged, i_resizeStartingHandle);

                // Resize variant: MoveStartingThumbType stays null, IsActive is always true, and
                // IsUndo keeps its default of false.
                IsTextChanged = i_isTextChanged;
                ResizeStartingHandle = i_resizeStartingHandle;
                MoveStartingThumbType = null;
                IsActive = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Move variant: records the thumb type whose move began the edit, resets
        /// ResizeStartingHandle to the enum default, and sets IsActive to true.
        /// </summary>
        internal CDtTextEditCompletedCommandData(bool i_isTextChanged, Type i_moveStartingThumbType)
        {
            try
            {
                s_logger.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}", i_isTextChanged, i_moveStartingThumbType);

                IsTextChanged = i_isTextChanged;
                ResizeStartingHandle = default(DtResizeHandleType);
                MoveStartingThumbType = i_moveStartingThumbType;
                IsActive = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Variant with neither a resize nor a move origin. The caller chooses both flags; for
        /// example, (true, false, true) gives a changed, inactive undo result.
        /// </summary>
        internal CDtTextEditCompletedCommandData(bool i_isTextChanged, bool i_isActive, bool i_isUndo)
        {
            try
            {
                s_logger.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}", i_isTextChanged, i_isActive, i_isUndo);

                IsTextChanged = i_isTextChanged;
                ResizeStartingHandle = default(DtResizeHandleType);
                MoveStartingThumbType = null;
                IsActive = i_isActive;
                IsUndo = i_isUndo;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion Constructor/Finalize

        #region Properties

        /// <summary>テキスト編集有無</summary>
        internal bool IsTextChanged
        {
            // The private setter means only the constructors above can assign this, so a command
            // handler sees fixed values.
            get; private set;
        }

        /// <summary>サイズ変更開始に使用したハンドル種別</summary>
        internal DtResizeHandleType ResizeStartingHandle
        {
            get; private set;
        }

        /// <summary>
        /// Type of the thumb whose move began the edit; it is null unless the Type constructor was
        /// used.
        /// </summary>
        internal Type MoveStartingThumbType
        {
            get; private set;
        }

        /// <summary>Active状態にするか</summary>
        internal bool IsActive
        {
            get; private set;
        }

        /// <summary>
        /// Set only by the three-flag constructor; every other constructor leaves it false.
        /// </summary>
        internal bool IsUndo
        {
            get; private set;
        }
        #endregion Properties

        /// <summary>
        /// 情報を文字列に変換します。
        /// </summary>
        /// <returns>情報を表した文字列</returns>
        public override String ToString()
        {
            // 複数箇所から参照されるためCDtDefines.GetStringForLogMessageを使用しない
            return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                "IsTextChanged: {0} ResizeStartingHandle: {1} MoveStartingThumbType: {2} IsActive: {3}",
                IsTextChanged, ResizeStartingHandle, MoveStartingThumbType, IsActive);
        }
    }
}
