/*
 * Keeps one process-wide cache of WPF IME settings and the current input language, and writes that
 * cache back to InputMethod.Current and InputLanguageManager.Current on request. Each wrapper
 * instance subscribes to the input-language and IME-state change events in its constructor and
 * forwards them into the shared CDtImeManager, which records them in its cache. Dispose removes
 * those subscriptions again. An instance records changes only after its own ApplyImeState has
 * succeeded, and it pauses recording while the shared manager is writing the cache back. Any
 * exception caught in the wrapper clears m_CanApplyIME, which turns off both applying and
 * recording for that instance.
 */
using System;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// Imeを操作する方法を制御するクラス。（////Imeを操作する方法を制御するクラス。）
    /// </summary>
    class CDtImeManagerWrapper : IDisposable
    {
        /// <summary>
        /// ImeManager共通のインスタンス
        /// (Instance of ImeManager common)
        /// </summary>
        static CDtImeManager s_imeManager;

        /// <summary>
        /// ImeCacheDataが適用済みであるかどうか。
        /// (Whether ImeCacheData has been applied.)
        /// </summary>
        bool m_isAppliedImeCacheData;

        /// <summary>
        /// 入力環境の変更を通知するハンドラを追加済みかどうか。
        /// (Input environment Is the handler that notifies changes already added.)
        /// </summary>
        bool m_AddedInputLanguageChanged;

        /// <summary>
        /// 状態の変更を通知するハンドラを追加済みかどうか。
        /// (Whether the handler notifies state change has been added.)
        /// </summary>
        bool m_AddedStateChanged;

        /// <summary>
        /// Checked first by ApplyImeState and by both event handlers. Any exception caught in the
        /// constructor, ApplyImeState or either handler clears it, and nothing after the
        /// constructor's start sets it back, so one failure disables this instance for good.
        /// </summary>
        bool m_CanApplyIME = true;

        /// <summary>
        /// このクラスの新しいインスタンスを初期化する。（CDtImeManagerWrapper の新しいインスタンスを初期化する。）
        /// </summary>
        internal CDtImeManagerWrapper()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                m_CanApplyIME = true;
                m_isAppliedImeCacheData = false;

                // s_imeManager is static, so only the first wrapper creates it. Later wrappers
                // share its cache, including state recorded through wrappers that have already
                // been disposed.
                if (null == s_imeManager)
                {
                    s_imeManager = new CDtImeManager();
                }

                //入力環境変更イベントハンドラー追加
                InputLanguageManager.Current.InputLanguageChanged += new InputLanguageEventHandler(inputLanguageChangedEventHandler);
                // The two flags record which subscriptions succeeded, so the catch block below and
                // Dispose detach only those.
                m_AddedInputLanguageChanged = true;

                //Imeの状態変更イベントハンドラー追加
                InputMethod.Current.StateChanged += new InputMethodStateChangedEventHandler(inputMethodStateChangedEventHandler);
                // This flag is set as the last step of the try block, so when the catch runs only
                // the language handler can already be attached.
                m_AddedStateChanged = true;          
            }
            catch (Exception ex)
            {
                // Once this is false, ApplyImeState and both handlers do nothing for this
                // instance.
                m_CanApplyIME = false;

                CDtDefines.LogErrorException(ex);

                // The language handler is detached so that a disabled instance does not stay
                // subscribed. A failure while detaching is only logged.
                if (m_AddedInputLanguageChanged)
                {
                    try
                    {
                        InputLanguageManager.Current.InputLanguageChanged -= new InputLanguageEventHandler(inputLanguageChangedEventHandler);
                        m_AddedInputLanguageChanged = false;
                    }
                    catch (Exception ex2)
                    {
                        CDtDefines.LogErrorException(ex2);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "m_CanApplyIME={0}",
                    m_CanApplyIME
                    );
            }

        }

        #region IDisposableメンバ
        /// <summary>
        /// インスタンスによって使用されているすべてのリソースを解放する。
        /// </summary>
        public void Dispose()
        {
            // Detaches the event handlers. Calling Dispose again detaches nothing, because each
            // flag is cleared after its handler is removed.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// インスタンスによって使用されている解放可能リソースを解放する。
        /// </summary>
        /// <param name="i_disposeManaged">TRUE- すべての refService と 管理リソースの Dispose を呼び出す。</param>
        private void Dispose(bool i_disposeManaged)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_disposeManaged={0}",
                    i_disposeManaged
                    );

                // Handlers are removed only when called with true. An exception while detaching is
                // logged and not rethrown.
                if (i_disposeManaged)
                {
                    //管理リソースの解放処理
                    try
                    {
                        if (m_AddedInputLanguageChanged)
                        {
                            InputLanguageManager.Current.InputLanguageChanged -= new InputLanguageEventHandler(inputLanguageChangedEventHandler);
                            m_AddedInputLanguageChanged = false;
                        }

                        if (m_AddedStateChanged)
                        {
                            InputMethod.Current.StateChanged -= new InputMethodStateChangedEventHandler(inputMethodStateChangedEventHandler);
                            m_AddedStateChanged = false;
                        }

                    }
                    catch (Exception ex)
                    {
                        CDtDefines.LogErrorException(ex);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion


        /// <summary>
        /// キャッシュしてある値を適用する。
        /// </summary>
        internal void ApplyImeState()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Restoring is skipped once the instance is disabled. m_isAppliedImeCacheData is
                // set only after the shared manager returns. That guarantees the shared cache
                // object exists before either handler starts writing into it.
                if (m_CanApplyIME)
                {
                    s_imeManager.ApplyImeState();
                    m_isAppliedImeCacheData = true;
                }          
            }
            catch (Exception ex)
            {
                // A failure here disables the instance, including its recording of later changes.
                m_CanApplyIME = false;

                CDtDefines.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// 状態遷移イベントを処理する
        /// </summary>
        /// <param name="i_sender">InputMethod.Currentのインスタンス</param>
        /// <param name="io_args">引数</param>
        private void inputMethodStateChangedEventHandler(object i_sender, InputMethodStateChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "m_isAppliedImeCacheData={0}, s_imeManager.IsApplyingImeCacheData={1}",
                    m_isAppliedImeCacheData,
                    s_imeManager.IsApplyingImeCacheData
                    );

                // Recording requires three things. The instance must still be enabled. It must
                // have applied the cache at least once, so the cache object exists. The shared
                // manager must not be inside ApplyImeState, so notifications raised while values
                // are being written back, such as the temporary Alphanumeric conversion mode, are
                // not stored as the user's state.
                if (m_CanApplyIME && m_isAppliedImeCacheData && !s_imeManager.IsApplyingImeCacheData)
                {
                    var imeManager = i_sender as InputMethod;
                    // ChangeCahceImeState copies the changed values straight from this sender,
                    // guided by the change flags in the event args.
                    s_imeManager.ChangeCahceImeState(imeManager, io_args);
                }
            }
            catch (Exception ex)
            {
                m_CanApplyIME = false;

                CDtDefines.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }


        /// <summary>
        /// 入力環境変更イベントを処理する
        /// </summary>
        /// <param name="i_sender">InputLanguageManager.Currentのインスタンス</param>
        /// <param name="io_args">引数</param>
        private void inputLanguageChangedEventHandler(object i_sender, InputLanguageEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "s_imeManager.IsApplyingImeCacheData={0}",
                    s_imeManager.IsApplyingImeCacheData
                    );

                // Same gate as the state handler. Only the new language from the event args is
                // stored, and ApplyImeState writes it back as its last step.
                if (m_CanApplyIME && m_isAppliedImeCacheData && !s_imeManager.IsApplyingImeCacheData)
                {
                    s_imeManager.ChangeInputLanguage(io_args.NewLanguage);
                }
            }
            catch (Exception ex)
            {
                m_CanApplyIME = false;

                CDtDefines.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Imeを操作する方法を制御するクラス。
        /// </summary>
        private class CDtImeManager
        {

            /// <summary>
            /// ImeCacheDataを適用中かどうかを取得/設定する。 
            /// </summary>
            public bool IsApplyingImeCacheData
            {
                // True only while the shared manager's ApplyImeState is running. The wrapper's
                // handlers read it to ignore the changes caused by the restore itself.
                get;
                private set;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtImeManager()
            {

                IsApplyingImeCacheData = false;
            }

            /// <summary>
            /// キャッシュしてある値を適用する。
            /// </summary>
            public void ApplyImeState()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "m_imeCacheData={0}",
                        m_imeCacheData
                        );

                    // Set before any IME property is touched, so change events raised during the
                    // restore fall outside the handlers' gate.
                    IsApplyingImeCacheData = true;

                    // The first call on the shared manager only snapshots the current state into a
                    // new cache, and nothing is written to the IME. Only later calls restore.
                    if (null == m_imeCacheData)
                    {
                        //一度も保存が作動していない時はキャッシュがない
                        initializeImeCacheData();
                    }
                    else
                    {

                        // Values are written back in a fixed order: on/off state, handwriting,
                        // microphone and speech first, then conversion mode, ImeState again if
                        // needed, sentence mode, and the input language last.
                        InputMethod.Current.ImeState = m_imeCacheData.ImeState;
                        InputMethod.Current.HandwritingState = m_imeCacheData.HandwritingState;
                        InputMethod.Current.MicrophoneState = m_imeCacheData.MicrophoneState;
                        InputMethod.Current.SpeechMode = m_imeCacheData.SpeechMode;

                        //一度ImeConversionModeState.Noneにしてからキャッシュした値でないと可能文字列表示が表示されないため、Noneを一度適用する
                        //WPFのバグ試行錯誤結果、他の手法は全くだめだった。
                        InputMethod.Current.ImeConversionMode = ImeConversionModeValues.Alphanumeric;

                        InputMethod.Current.ImeConversionMode = m_imeCacheData.ImeConversionMode;

                        //キャッシュした値で一度状態を回してから、キャッシュした値のImeStateで再設定する。何故か設定を再適用しないと日本語ようへんかん状態にならない。
                        if (InputMethod.Current.ImeState != m_imeCacheData.ImeState)
                        {
                            InputMethod.Current.ImeState = m_imeCacheData.ImeState;
                        }

                        InputMethod.Current.ImeSentenceMode = m_imeCacheData.ImeSentenceMode;

                        //キャッシュした値をそのまま直接現在値として適用しても反映されないので、CurrentInputLanguage変更で反映されることを利用する。
                        if (null != m_imeCacheData.CurrentInputLanguage)
                        {
                            // A null cached language is skipped, which leaves the current input
                            // language as it is.
                            InputLanguageManager.Current.CurrentInputLanguage = m_imeCacheData.CurrentInputLanguage;
                        }

                    }

                    IsApplyingImeCacheData = false;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "m_imeCacheData={0}",
                        m_imeCacheData
                        );
                }
            }

            /// <summary>
            /// 指定されたInputMethodインスタンスの現在の状態をイベント引数に応じて、キャッシュする。
            /// </summary>
            /// <param name="i_inputMethod">InputMethodのインスタンス</param>
            /// <param name="i_changeArgs">イベント引数</param>
            public void ChangeCahceImeState(InputMethod i_inputMethod, InputMethodStateChangedEventArgs i_changeArgs)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "m_imeCacheData={0}, i_changeArgs.IsImeStateChanged={1}, IsHandwritingStateChanged={2}, IsMicrophoneStateChanged={3}, IsSpeechModeChanged={4}, IsImeConversionModeChanged={5}, IsImeSentenceModeChanged={6}",
                        m_imeCacheData,
                        i_changeArgs.IsImeStateChanged,
                        i_changeArgs.IsHandwritingStateChanged,
                        i_changeArgs.IsMicrophoneStateChanged,
                        i_changeArgs.IsSpeechModeChanged,
                        i_changeArgs.IsImeConversionModeChanged,
                        i_changeArgs.IsImeSentenceModeChanged
                        );

                    // The wrapper calls this only after ApplyImeState has created m_imeCacheData,
                    // so the cache is assumed non-null here. When ImeState changed, all six IME
                    // properties are re-read from the sender. The individual flags below may then
                    // copy the same value a second time; for example, args with both
                    // IsImeStateChanged and IsImeSentenceModeChanged store ImeSentenceMode twice.
                    if (i_changeArgs.IsImeStateChanged)
                    {
                        m_imeCacheData.ImeState = i_inputMethod.ImeState;

                        //ImeStateが変わったときは、他のプロパティも変更されているかもしれないので、退避しなおす
                        m_imeCacheData.HandwritingState = i_inputMethod.HandwritingState;
                        m_imeCacheData.MicrophoneState = i_inputMethod.MicrophoneState;
                        m_imeCacheData.SpeechMode = i_inputMethod.SpeechMode;
                        m_imeCacheData.ImeConversionMode = i_inputMethod.ImeConversionMode;
                        m_imeCacheData.ImeSentenceMode = i_inputMethod.ImeSentenceMode;

                    }

                    // Each remaining flag updates only its own field, so the other cached values
                    // stay as recorded. The input language is not part of these args;
                    // ChangeInputLanguage keeps it.
                    if (i_changeArgs.IsHandwritingStateChanged)
                    {
                        m_imeCacheData.HandwritingState = i_inputMethod.HandwritingState;
                    }

                    if (i_changeArgs.IsMicrophoneStateChanged)
                    {
                        m_imeCacheData.MicrophoneState = i_inputMethod.MicrophoneState;
                    }

                    if (i_changeArgs.IsSpeechModeChanged)
                    {
                        m_imeCacheData.SpeechMode = i_inputMethod.SpeechMode;
                    }

                    if (i_changeArgs.IsImeConversionModeChanged)
                    {
                        m_imeCacheData.ImeConversionMode = i_inputMethod.ImeConversionMode;
                    }

                    if (i_changeArgs.IsImeSentenceModeChanged)
                    {
                        m_imeCacheData.ImeSentenceMode = i_inputMethod.ImeSentenceMode;
                    }

                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "m_imeCacheData={0}",
                        m_imeCacheData
                        );
                }

            }

            /// <summary>
            /// InputLanguageManagerの入力環境を変更する
            /// </summary>
            /// <param name="i_newLanguage">新しい入力環境</param>
            public void ChangeInputLanguage(System.Globalization.CultureInfo i_newLanguage)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "i_newLanguage={0}",
                        i_newLanguage
                        );

                    // Only stores the language, which is applied on the next ApplyImeState. A null
                    // value is stored as is and then skipped when the cache is applied.
                    m_imeCacheData.CurrentInputLanguage = i_newLanguage;

                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }

            }

            #region private

            /// <summary>
            /// 現在の InputMethod.Current および InputLanguageManager.Current の状態をキャッシュする
            /// - プロパティの初期化としても使用する
            /// </summary>
            private void initializeImeCacheData()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                    // A new cache object replaces any earlier one. Every field, including the
                    // input language, is taken from the live InputMethod.Current and
                    // InputLanguageManager.Current.
                    m_imeCacheData = new CDtImeCacheData();
                    m_imeCacheData.ImeState = InputMethod.Current.ImeState;
                    m_imeCacheData.HandwritingState = InputMethod.Current.HandwritingState;
                    m_imeCacheData.MicrophoneState = InputMethod.Current.MicrophoneState;
                    m_imeCacheData.SpeechMode = InputMethod.Current.SpeechMode;
                    m_imeCacheData.ImeConversionMode = InputMethod.Current.ImeConversionMode;
                    m_imeCacheData.ImeSentenceMode = InputMethod.Current.ImeSentenceMode;
                    m_imeCacheData.CurrentInputLanguage = InputLanguageManager.Current.CurrentInputLanguage;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "m_imeCacheData={0}",
                        m_imeCacheData
                        );

                }
            }


            /// <summary>
            /// Holds the seven values that ApplyImeState restores. It is created only by
            /// initializeImeCacheData, which fills every property before the cache is used.
            /// </summary>
            private class CDtImeCacheData
            {

                public System.Windows.Input.InputMethodState ImeState { get; set; }

                public System.Windows.Input.InputMethodState HandwritingState { get; set; }

                public System.Windows.Input.InputMethodState MicrophoneState { get; set; }

                public System.Windows.Input.SpeechMode SpeechMode { get; set; }

                public System.Windows.Input.ImeConversionModeValues ImeConversionMode { get; set; }

                public System.Windows.Input.ImeSentenceModeValues ImeSentenceMode { get; set; }

                public System.Globalization.CultureInfo CurrentInputLanguage { get; set; }


                /// <summary>
                /// オブジェクトを表す文字列を取得する
                /// </summary>
                /// <returns>オブジェクトを表す文字列</returns>
                public override string ToString()
                {
                    // Shared-manager log calls pass the cache object as a format argument, and
                    // this text is what appears in the log.
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        "Base:{0}, ImeState={1}, HandwritingState={2}, MicrophoneState={3}, SpeechMode={4}, ImeConversionMode={5}, ImeSentenceMode={6}, CurrentInputLanguage={7}", 
                        base.ToString(), ImeState, HandwritingState, MicrophoneState, SpeechMode, ImeConversionMode, ImeSentenceMode, CurrentInputLanguage);

                }
            }


            /// <summary>
            /// Null until the first ApplyImeState on the shared manager. ChangeCahceImeState and
            /// ChangeInputLanguage write into it directly and rely on the wrapper's
            /// m_isAppliedImeCacheData gate.
            /// </summary>
            private CDtImeCacheData m_imeCacheData;

            #endregion
        }
    }
}
