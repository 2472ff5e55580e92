/*
 * Provides two attached boolean properties that let XAML remove or restore a window's maximize and
 * minimize caption buttons. A change to either property on a Window subscribes a one-shot
 * SourceInitialized handler. Once the native window exists, that handler reads the property's
 * current value, and changeWindowMenu sets or clears the matching bit in the window style. Because
 * the work waits for SourceInitialized, which a window raises once, a value changed after that
 * point has no effect. The class holds no state of its own; all state lives in the attached
 * property values on each window.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.SettingImportExport;

namespace Selnevel.elroVo.CommonUI.SettingImportExport
{
    /// <summary>
    /// ウィンドウのメニューに関するビヘイビア
    /// </summary>
    public class CDtWindowMenuBehavior
    {
        /// <summary>
        /// ウィンドウスタイルのインデックス
        /// </summary>
        private const int GWL_STYLE = -16;

        /// <summary>
        /// 最大化ボタンの有無の要求
        /// </summary>
        public static readonly DependencyProperty MaximizeBoxProperty =
                DependencyProperty.RegisterAttached("MaximizeBox", typeof(bool), typeof(CDtWindowMenuBehavior),
                        new UIPropertyMetadata(true, new PropertyChangedCallback(sourceInitialized)));

        /// <summary>
        /// 最小化ボタンの有無の要求
        /// </summary>
        public static readonly DependencyProperty MinimizeBoxProperty =
                DependencyProperty.RegisterAttached("MinimizeBox", typeof(bool), typeof(CDtWindowMenuBehavior),
                        new UIPropertyMetadata(true, new PropertyChangedCallback(sourceInitialized)));

        /// <summary>
        /// 最大化ボタンの有無を制限するウィンドウスタイル
        /// </summary>
        private const long WS_MAXIMIZEBOX = 0x00010000L;

        /// <summary>
        /// 最小化ボタンの有無を制限するウィンドウスタイル
        /// </summary>
        private const long WS_MINIMIZEBOX = 0x00020000L;

        /// <summary>
        /// 最大化ボタンの有無のプロパティ名
        /// </summary>
        private const string MAXIMIZEBOX_PROPERTY_NAME = "MaximizeBox";

        /// <summary>
        /// 最小化ボタンの有無のプロパティ名
        /// </summary>
        private const string MINIMIZEBOX_PROPERTY_NAME = "MinimizeBox";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtWindowMenuBehavior()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtWindowMenuBehavior) + "." + CIwLogger.GetMethodName());
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtWindowMenuBehavior) + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// オブジェクトの状態をまとめた文字列
        /// </summary>
        /// <returns>オブジェクトの状態</returns>
        public override string ToString()
        {
            return string.Empty;
        }

        /// <summary>
        /// 最大化ボタンの有無の取得
        /// </summary>
        /// <param name="i_object">プロパティを取得するオブジェクト</param>
        /// <returns>最大化ボタンの有無の要求</returns>
        [AttachedPropertyBrowsableForType(typeof(CDtWindowMenuBehavior))]
        public static bool GetMaximizeBox(DependencyObject i_object)
        {
            // A null object reads as true, the same as the registered default.
            return (null == i_object) ? true : (bool)i_object.GetValue(MaximizeBoxProperty);
        }

        /// <summary>
        /// 最大化ボタンの有無の設定
        /// </summary>
        /// <param name="i_object">プロパティを設定するオブジェクト</param>
        /// <param name="i_value">設定する値</param>
        [AttachedPropertyBrowsableForType(typeof(CDtWindowMenuBehavior))]
        public static void SetMaximizeBox(DependencyObject i_object, bool i_value)
        {
            // A null object is ignored instead of raising.
            if (null != i_object)
            {
                i_object.SetValue(MaximizeBoxProperty, i_value);
            }
        }

        /// <summary>
        /// 最小化ボタンの有無の取得
        /// </summary>
        /// <param name="i_object">プロパティを取得するオブジェクト</param>
        /// <returns>最小化ボタンの有無の要求</returns>
        [AttachedPropertyBrowsableForType(typeof(CDtWindowMenuBehavior))]
        public static bool GetMinimizeBox(DependencyObject i_object)
        {
            return (null == i_object) ? true : (bool)i_object.GetValue(MinimizeBoxProperty);
        }

        /// <summary>
        /// 最小化ボタンの有無の設定
        /// </summary>
        /// <param name="i_object">プロパティを設定するオブジェクト</param>
        /// <param name="i_value">設定する値</param>
        [AttachedPropertyBrowsableForType(typeof(CDtWindowMenuBehavior))]
        public static void SetMinimizeBox(DependencyObject i_object, bool i_value)
        {
            if (null != i_object)
            {
                i_object.SetValue(MinimizeBoxProperty, i_value);
            }
        }

        /// <summary>
        /// ウィンドウの初期化完了イベントハンドラ
        /// </summary>
        /// <param name="i_sender">オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private static void sourceInitialized(DependencyObject i_sender,
                DependencyPropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtWindowMenuBehavior) + "." + CIwLogger.GetMethodName(),
                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // This runs as the property-changed callback of both attached properties, not on
                // window initialization. It ignores anything but a Window and picks the handler by
                // comparing the changed property's name with the registered names.
                Window source = i_sender as Window;
                if (null != source)
                {
                    // 最大化ボタンの有無の設定
                    if (i_args.Property.Name.Equals(MAXIMIZEBOX_PROPERTY_NAME))
                    {
                        // Each change adds another subscription. If the value flips several times
                        // before initialization, every copy runs and each reads the latest value.
                        // After the first copy the style already matches, so no further
                        // SetWindowLong call is made.
                        source.SourceInitialized += changeMaximizeBox;
                    }
                    // 最小化ボタンの有無の設定
                    else if (i_args.Property.Name.Equals(MINIMIZEBOX_PROPERTY_NAME))
                    {
                        source.SourceInitialized += changeMinimizeBox;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtWindowMenuBehavior) + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ウィンドウの最大化ボタン有無操作
        /// </summary>
        /// <param name="i_sender">オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private static void changeMaximizeBox(object i_sender, EventArgs i_e)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtWindowMenuBehavior) + "." + CIwLogger.GetMethodName(),
                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                Window source = i_sender as Window;
                if (null != source)
                {
                    // Unsubscribes itself first so it runs once per subscription, then reads the
                    // value current at initialization rather than the value that caused the
                    // subscription.
                    source.SourceInitialized -= changeMaximizeBox;
                    bool isMaximize = (bool)source.GetValue(MaximizeBoxProperty);
                    changeWindowMenu(source, WS_MAXIMIZEBOX, isMaximize);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtWindowMenuBehavior) + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ウィンドウの最小化ボタン有無操作
        /// </summary>
        /// <param name="i_sender">オブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private static void changeMinimizeBox(object i_sender, EventArgs i_e)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtWindowMenuBehavior) + "." + CIwLogger.GetMethodName(),
                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                Window source = i_sender as Window;
                if (null != source)
                {
                    source.SourceInitialized -= changeMinimizeBox;
                    bool isMinimize = (bool)source.GetValue(MinimizeBoxProperty);
                    changeWindowMenu(source, WS_MINIMIZEBOX, isMinimize);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtWindowMenuBehavior) + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ウィンドウメニュー変更
        /// </summary>
        /// <param name="i_window">ウィンドウ</param>
        /// <param name="i_windowStyle">ウィンドウスタイル</param>
        /// <param name="i_value">変更値</param>
        private static void changeWindowMenu(Window i_window, long i_windowStyle, bool i_value)
        {
            // Called only from SourceInitialized handlers, when the native handle already exists.
            IntPtr handle = new WindowInteropHelper(i_window).Handle;

            long style = (long)NativeMethods.GetWindowLong(handle, GWL_STYLE);
            long result = 0;
            if (i_value)
            {
                // Setting uses OR, so a bit already present leaves the style unchanged; for
                // example 0x00020000 | 0x00010000 = 0x00030000.
                result = style | i_windowStyle;
            }
            else
            {
                // AND with the complement clears the bit. For example, 0x00030000 & ~0x00010000 =
                // 0x00020000.
                result = style & ~i_windowStyle;
            }

            // SetWindowLong is skipped when the style would not change, so re-applying a value
            // makes no native call; a zero return is logged, not thrown.
            if (result != style && NativeMethods.SetWindowLong(handle, GWL_STYLE, (int)result) == 0)
            {
                CDtDefines.LOGGER.LogComment(1u, "SetWindowLongの呼び出し失敗");
            }
        }
    }
}
