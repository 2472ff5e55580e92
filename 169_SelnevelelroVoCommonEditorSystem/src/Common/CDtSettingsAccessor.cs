/*
 * Holds one optional getter per shared setting and answers reads from the registered getter or,
 * when none is registered, from the system settings managers. Setting and clearing a getter take a
 * lock. Reads take no lock: they copy the field into a local first, so a concurrent clear cannot
 * null it between the check and the call. Clearing removes a getter only if it equals the one
 * passed in, so a mode that leaves cannot remove another mode's newer registration.
 */
using System;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common
{
    /// <summary>
    /// 統合エディタの各編集モードが共有する設定値の取得口。
    /// 設定値を持つ編集モード (注釈、バインダー) は起動中だけ取得処理を登録し、登録がない間はシステム設定の値を返す。
    /// </summary>
    public static class CDtSettingsAccessor
    {
        #region メンバ変数

        /// <summary>登録・解除の排他用オブジェクト</summary>
        private static readonly object s_lockObject = new object();

        /// <summary>注釈の作成者名の取得処理 (注釈編集モードが登録する)</summary>
        private static Func<string> s_annotationAuthorNameGetter;

        /// <summary>印刷可能領域でクリップするかどうかの取得処理 (バインダー編集モードが登録する)</summary>
        private static Func<bool> s_isClippingPrintableAreaGetter;

        /// <summary>見開きの原稿を中央に配置するかどうかの取得処理 (バインダー編集モードが登録する)</summary>
        private static Func<bool> s_isCenterImposeGetter;

        #endregion

        #region プロパティ

        /// <summary>
        /// システム設定を反映した注釈の作成者名 (編集モードの登録に依らない)
        /// </summary>
        public static string AnnotationAuthorName
        {
            // This always reads the annotation system settings and ignores any registered getter.
            // It also serves as the fallback for GetAnnotationAuthorNameGetter.
            get { return CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName(DtAnnotationSettingsLoadMode.Annotation); }
        }

        /// <summary>
        /// 印刷可能領域でクリップするかどうか (登録された取得処理、なければシステム設定)
        /// </summary>
        public static bool IsClippingPrintableArea
        {
            get
            {
                // The field is copied once so the null check and the call use the same delegate
                // even if a clear runs at the same time.
                Func<bool> getter = s_isClippingPrintableAreaGetter;
                return (getter != null) ? getter() : CDtBinderSystemSettingsManager.IsClipByPrintableArea;
            }
        }

        /// <summary>
        /// 見開きの原稿を中央に配置するかどうか (登録された取得処理、なければシステム設定)
        /// </summary>
        public static bool IsCenterImpose
        {
            get
            {
                Func<bool> getter = s_isCenterImposeGetter;
                return (getter != null) ? getter() : CDtBinderSystemSettingsManager.IsCenterImpose;
            }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 注釈の作成者名を取得する (登録された取得処理、なければシステム設定)
        /// </summary>
        /// <returns>作成者名</returns>
        public static string GetAnnotationAuthorNameGetter()
        {
            Func<string> getter = s_annotationAuthorNameGetter;
            // With no getter registered, the author name comes from the system-settings property
            // above.
            return (getter != null) ? getter() : AnnotationAuthorName;
        }

        /// <summary>
        /// 注釈の作成者名の取得処理を登録する
        /// </summary>
        /// <param name="i_getter">取得処理</param>
        public static void SetAnnotationAuthorNameGetter(Func<string> i_getter)
        {
            lock (s_lockObject)
            {
                // A new registration replaces any earlier one without a check. Passing null has
                // the same effect as clearing.
                s_annotationAuthorNameGetter = i_getter;
            }
        }

        /// <summary>
        /// 注釈の作成者名の取得処理の登録を解除する (登録したものと同じ取得処理の場合だけ)
        /// </summary>
        /// <param name="i_getter">登録した取得処理</param>
        public static void ClearAnnotationAuthorNameGetter(Func<string> i_getter)
        {
            lock (s_lockObject)
            {
                // Delegate equality compares the target and the method. Example: if mode A
                // registers, then mode B registers, A's clear leaves B's getter in place.
                if (s_annotationAuthorNameGetter != null && s_annotationAuthorNameGetter.Equals(i_getter))
                {
                    s_annotationAuthorNameGetter = null;
                }
            }
        }

        /// <summary>
        /// 印刷可能領域でクリップするかどうかの取得処理を登録する
        /// </summary>
        /// <param name="i_getter">取得処理</param>
        public static void SetIsClippingPrintableAreaGetter(Func<bool> i_getter)
        {
            lock (s_lockObject)
            {
                s_isClippingPrintableAreaGetter = i_getter;
            }
        }

        /// <summary>
        /// 印刷可能領域でクリップするかどうかの取得処理の登録を解除する (登録したものと同じ取得処理の場合だけ)
        /// </summary>
        /// <param name="i_getter">登録した取得処理</param>
        public static void ClearIsClippingPrintableAreaGetter(Func<bool> i_getter)
        {
            lock (s_lockObject)
            {
                // This uses the same equality rule as the author-name clear, so only the delegate
                // that is currently registered is removed.
                if (s_isClippingPrintableAreaGetter != null && s_isClippingPrintableAreaGetter.Equals(i_getter))
                {
                    s_isClippingPrintableAreaGetter = null;
                }
            }
        }

        /// <summary>
        /// 見開きの原稿を中央に配置するかどうかの取得処理を登録する
        /// </summary>
        /// <param name="i_getter">取得処理</param>
        public static void SetIsCenterImposeGetter(Func<bool> i_getter)
        {
            lock (s_lockObject)
            {
                s_isCenterImposeGetter = i_getter;
            }
        }

        /// <summary>
        /// 見開きの原稿を中央に配置するかどうかの取得処理の登録を解除する (登録したものと同じ取得処理の場合だけ)
        /// </summary>
        /// <param name="i_getter">登録した取得処理</param>
        public static void ClearIsCenterImposeGetter(Func<bool> i_getter)
        {
            lock (s_lockObject)
            {
                // As with the other clears, a stale getter passed here leaves the current
                // registration unchanged.
                if (s_isCenterImposeGetter != null && s_isCenterImposeGetter.Equals(i_getter))
                {
                    s_isCenterImposeGetter = null;
                }
            }
        }

        #endregion
    }
}
