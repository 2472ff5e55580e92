/*
 * Exposes the annotation editor's shared system settings through a per-instance object that wraps
 * the static CDtAnnotationSystemSettingsManager store. The constructor builds a key map from
 * SettingsKind to DtAnnotationSettingsKind, then takes a snapshot dictionary from the store. The
 * typed getters read that snapshot, while GetAllSettings and SetSettings go to the store directly,
 * with SetSettings translating keys through the map. Every member that touches settings, static or
 * not, locks the same static object, so all instances and the static save are serialized against
 * each other.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// システム共通設定にアクセスし、設定値を操作するクラス
    /// </summary>
    /// <example>
    /// <code>
    /// using (CDtSystemSettingsManager settings = new CDtSystemSettingsManager())
    /// {
    ///   //全設定値取得
    ///   settings.GetAllSettings();
    /// }
    /// </code>
    /// </example>
    public class CDtSystemSettingsManager : IDisposable
    {
        /// <summary>
        /// 排他オブジェクト
        /// </summary>
        private static object s_lockObject=new object();

        /// <summary>
        /// Set to false by initializeSettings and to true by the first Dispose call, so the
        /// dictionaries are cleared at most once.
        /// </summary>
        private bool m_disposed;
        
        /// <summary>共通ビュワー設定 種類 辞書</summary>
        /// <remarks>アノテーション共通設定種類を内部変換用で利用</remarks>
        private IDictionary<SettingsKind, DtAnnotationSettingsKind> m_applicationSettingsKind = null;

        /// <summary>アプリケーションのCommon設定内容</summary>
        /// <value>
        /// アプリケーションのCommon設定内容
        /// </value>
        /// <seealso cref="DtAnnotationSettingsKind"/>
        /// <seealso cref="CDtSystemSettingsManager"/>
        private IDictionary<DtAnnotationSettingsKind, object> m_applicationSettingsDictionary = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSystemSettingsManager()
        {
            // The key map must exist before SetSettings can translate keys, and ReloadSettings
            // must fill the snapshot before any typed getter can index it.
            initializeSettings();
            ReloadSettings();
        }

        /// <summary>
        /// Replaces the snapshot read by the typed getters; those getters see store values only as
        /// of the last call here, not later writes made through SetSettings.
        /// </summary>
        public void ReloadSettings()
        {
            lock (s_lockObject)
            {
                // 現在のコレクションを破棄して
                if (null != m_applicationSettingsDictionary)
                {
                    // The old snapshot is dropped before the store is reopened, so if OpenSettings
                    // or GetAllSettings throws, the field stays null and every typed getter then
                    // fails with NullReferenceException.
                    m_applicationSettingsDictionary.Clear();
                    m_applicationSettingsDictionary = null;
                }

                // Settingsインスタンスを新規生成
                CDtAnnotationSystemSettingsManager.OpenSettings();

                // Settingsインスタンスから再取得
                m_applicationSettingsDictionary = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common.CDtAnnotationSystemSettingsManager.GetAllSettings();
            }
        }

        /// <summary>
        /// アプリケーション実行環境へ設定した共通設定ファイルを保存（アプリケーション設定ファイルに保存）
        /// </summary>
        public static void SaveSystemCommonSettingsFile()
        {
            // Static and shares the instance lock, so a save cannot interleave with any instance's
            // reads or writes of the store.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                lock (s_lockObject)
                {
                    CDtOutputSystemSettingsManager.Save();
                }
                
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw rethrows the logged exception with its stack trace intact; the
                // finally block still writes the end log.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 全設定値取得
        /// </summary>
        /// <returns>全設定値</returns>
        /// <remarks>
        /// <para>本メソッドでは、キー範囲を以下とする</para>
        /// <para>・SettingsKind.ResolutionOfSnippedPageImage</para>
        /// <para>・SettingsKind.AuthorMode</para>
        /// <para>・SettingsKind.AuthorName</para>
        /// <para>・SettingsKind.FixedSealSize</para>
        /// <para>特に事前の初期化なしで連続して呼び出すことが可能。</para>
        /// </remarks>
        /// <seealso cref="SettingsKind"/>
        public IDictionary<SettingsKind, object> GetAllSettings()
        {
            // 共通ビュワー設定 種類 辞書の宣言
            IDictionary<SettingsKind, object> settings = new Dictionary<SettingsKind, object>();

            // Reads each value straight from the static store rather than from the snapshot, so
            // results are current even without ReloadSettings. A fresh dictionary is built on
            // every call, so the four Add calls can never hit a duplicate key.
            lock (s_lockObject)
            {
                //スナップ画像解像度設定値
                settings.Add(SettingsKind.ResolutionOfSnippedPageImage, CDtAnnotationSystemSettingsManager.GetResolutionOfSnippedImage());
                //作成者モード設定値
                settings.Add(SettingsKind.AuthorMode, CDtAnnotationSystemSettingsManager.GetAuthorMode());
                //作成者設定値名
                settings.Add(SettingsKind.AuthorName, CDtAnnotationSystemSettingsManager.GetAuthorName());
                //固定印影サイズ設定値
                settings.Add(SettingsKind.FixedSealSize, CDtAnnotationSystemSettingsManager.GetFixedSealSize());
            }

            return settings;
        }

        /// <summary>
        /// 設定値を一括設定
        /// </summary>
        /// <param name="i_settingsDatas">アプリケーション設定値</param>
        /// <remarks>
        /// <para>呼び出し元処理が複数回連続して、本メソッドを呼びだすことが可能</para>
        /// </remarks>
        /// <seealso cref="System.ArgumentNullException"/>
        public void SetSettings(IDictionary<SettingsKind, object> i_settingsDatas)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_settingsDatas);
                // The null check sits inside the try, so the end log is written even when
                // ArgumentNullException is thrown.
                if (null == i_settingsDatas)
                {
                    var ex = new ArgumentNullException("i_settingsDatas");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                lock (s_lockObject)
                {
                    //データ更新フラグ
                    var isUpdated = false;

                    var dicSetting = CDtAnnotationSystemSettingsManager.GetAllSettings();

                    foreach (var setting in i_settingsDatas)
                    {
                        // This initial value is only a placeholder that TryGetValue overwrites.
                        // Keys missing from the map are skipped silently, and values are copied
                        // without any type check. For example, an input of { AuthorName: "x" }
                        // maps to DtAnnotationSettingsKind.AuthorName, sets isUpdated, and leaves
                        // the other three kinds unchanged.
                        var settingKind = DtAnnotationSettingsKind.ResolutionOfSnippedPageImage;
                        // Key情報から、共通アノテ設定に対応するKeyに変換する
                        if (true == m_applicationSettingsKind.TryGetValue(setting.Key, out settingKind))
                        {
                            isUpdated = true;

                            // データ更新
                            dicSetting[settingKind] = setting.Value;
                        }
                    }

                    // データに変更がある場合
                    if (true == isUpdated)
                    {
                        // The store is written only if at least one input key was mapped; an empty
                        // input, or one holding only unmapped keys, causes no write.
                        CDtAnnotationSystemSettingsManager.SetSettings(dicSetting);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スナップ画像解像度設定値の取得
        /// </summary>
        /// <returns>スナップ画像解像度設定値</returns>
        /// <example>
        /// <code>
        /// CDtSystemSettingsManager settings = new CDtSystemSettingsManager();
        /// settings.GetResolutionOfSnippedImage();
        /// </code>
        /// </example>
        public int GetResolutionOfSnippedImage()
        {
            // Throws KeyNotFoundException if the snapshot lacks the kind, NullReferenceException
            // after Dispose, and InvalidCastException unless the stored object is a boxed int,
            // since unboxing needs the exact type.
            int ret = 0;

            lock (s_lockObject)
            {
                ret = (int)m_applicationSettingsDictionary[DtAnnotationSettingsKind.ResolutionOfSnippedPageImage];
            }
            return ret;
        }

        /// <summary>
        /// 作成者モード設定値の取得
        /// </summary>
        /// <returns>作成者モード設定値</returns>
        /// <remarks>呼び出し元処理が複数回連続して、本メソッドを呼びだすことが可能</remarks>
        [CLSCompliant(false)]
        public DtAuthorMode GetAuthorMode()
        {
            DtAuthorMode ret = 0;

            lock (s_lockObject)
            {
                // Unboxing to the enum succeeds only for a boxed DtAuthorMode or a boxed value of
                // its underlying integer type.
                ret = (DtAuthorMode)m_applicationSettingsDictionary[DtAnnotationSettingsKind.AuthorMode];
            }
            return ret;
        }

        /// <summary>
        /// 作成者設定値名の取得
        /// </summary>
        /// <returns>作成者設定値名</returns>
        /// <remarks>呼び出し元処理が複数回連続して、本メソッドを呼びだすことが可能</remarks>
        public string GetAuthorName()
        {
            string ret = string.Empty;

            lock (s_lockObject)
            {
                // Using as rather than a cast returns null instead of throwing when the stored
                // value is not a string, so callers can receive null here.
                ret = m_applicationSettingsDictionary[DtAnnotationSettingsKind.AuthorName] as string;
            }
            return ret;
        }

        /// <summary>
        /// 固定印影サイズ設定値の取得
        /// </summary>
        /// <returns>固定印影サイズ設定値</returns>
        /// <remarks>呼び出し元処理が複数回連続して、本メソッドを呼びだすことが可能</remarks>
        public bool GetFixedSealSize()
        {
            bool ret = false;
            lock (s_lockObject)
            {
                // Unboxing fails with NullReferenceException if the stored value is null, and with
                // InvalidCastException if it is not a bool.
                ret = (bool)m_applicationSettingsDictionary[DtAnnotationSettingsKind.FixedSealSize];
            }
            return ret;
        }

        /// <summary>
        /// スナップ画像解像度設定値の矛盾チェック
        /// </summary>
        /// <returns>true=矛盾なし</returns>
        /// <param name="i_resoulutionValue">スナップ画像解像度設定値</param>
        public static bool IsCorrectResolutionOfSnippedImage(int i_resoulutionValue)
        {
            // Delegates to the store with no instance state and no lock, so it can be called
            // without constructing this class.
            return CDtAnnotationSystemSettingsManager.IsCorrectResolutionOfSnippedImage(i_resoulutionValue);
        }

        /// <summary>
        /// 作成者設定値名のシステム設定情報（作成者モード、作成者設定値名）による取得
        /// </summary>
        /// <returns>作成者設定値名</returns>
        /// <remarks>呼び出し元処理が複数回連続して、本メソッドを呼びだすことが可能</remarks>
        /// <seealso cref="GetAuthorMode"/>
        /// <seealso cref="GetAuthorName"/>
        internal string GetSystemSettingsAuthorName()
        {
            // The OS user name is the default and is replaced only when the snapshot's author mode
            // is SettingAuthor. The nested calls take s_lockObject again on the same thread, which
            // Monitor allows because it is reentrant. For example, in SettingAuthor mode with a
            // stored name of "x", the method returns "x"; in any other mode it returns the OS user
            // name.
            string authorName = Environment.UserName;

            lock (s_lockObject)
            {
                // 作成者モードがシステム設定である場合
                if (GetAuthorMode() == DtAuthorMode.SettingAuthor)
                {
                    // 作成者設定値名を取得
                    authorName = GetAuthorName();
                }
            }
            return authorName;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <remarks>システム共通設定値を内部的に保管するリソースの初期化処理を行う</remarks>
        /// <seealso cref="DtAnnotationSettingsKind"/>
        /// <seealso cref="SettingsKind"/>
        private void initializeSettings()
        {
            // The map holds exactly four pairs, and it defines which keys SetSettings accepts; a
            // SettingsKind added elsewhere is ignored until it is listed here.
            lock (s_lockObject)
            {
                // システム共通設定ファイルの保管リソースの初期化    
                m_disposed = false;

                // アノテーション共通設定種別で、システム共通設定の種類を内部変換用に辞書登録する。
                m_applicationSettingsKind = new Dictionary<SettingsKind, DtAnnotationSettingsKind>()
                {
                    { SettingsKind.ResolutionOfSnippedPageImage, DtAnnotationSettingsKind.ResolutionOfSnippedPageImage },
                    { SettingsKind.AuthorMode, DtAnnotationSettingsKind.AuthorMode },
                    { SettingsKind.AuthorName, DtAnnotationSettingsKind.AuthorName },
                    { SettingsKind.FixedSealSize, DtAnnotationSettingsKind.FixedSealSize },
                };
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtSystemSettingsManager()
        {
            // Passes false so the finalizer leaves the dictionaries alone; it only marks the
            // instance as disposed.
            Dispose(false);
        }

        /// <summary>
        /// リソースの開放
        /// </summary>
        /// <remarks>デストラクタによる<see cref="Dispose(bool)"/>メソッド呼び出し不要措置</remarks>
        /// <seealso cref="Dispose(bool)"/>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 廃棄処理の実行
        /// </summary>
        ///<param name="i_disposing">true=Disposeメソッドから呼び出し</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);

                // 未廃棄の場合のみ廃棄処理を行う
                if (false == m_disposed)
                {
                    // Managed dictionaries are cleared only on the explicit Dispose path. This
                    // block does not take s_lockObject, so it can run while another thread is
                    // inside a locked member of the same instance.
                    if (i_disposing)
                    {
                        if (null != m_applicationSettingsKind)
                        {
                            m_applicationSettingsKind.Clear();
                            m_applicationSettingsKind = null;
                        }

                        if (null != m_applicationSettingsDictionary)
                        {
                            m_applicationSettingsDictionary.Clear();
                            m_applicationSettingsDictionary = null;
                        }
                    }
                    // Once disposed, the typed getters throw NullReferenceException on the null
                    // snapshot, and SetSettings throws on the null map for any non-empty input;
                    // the instance is not reloaded.
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
