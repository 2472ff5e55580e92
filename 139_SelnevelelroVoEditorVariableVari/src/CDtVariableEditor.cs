/*
 * Provides the variable editing mode to the integrated editor. The constructor stores the plug-in
 * name and editor parameter. GetEditModeCollection builds a one-entry collection holding a
 * CDtVariableEditingMode on its first call and returns that cached collection afterwards. Dispose
 * disposes each mode that implements IDisposable and drops the collection and parameter, so it
 * belongs after the editor stops using the modes.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor
{
    /// <summary>
    /// バリアブルエディタ: バリアブルの編集モードを提供するクラスです。
    /// </summary>
    /// <remarks>
    /// 030 CDtVariablePlugin creates it on the first GetEditMode with the parameter given to the
    /// plug-in's Initialize; the integrated editor then initializes each mode of the collection
    /// with the same parameter.
    /// </remarks>
    public class CDtVariableEditor : IDisposable
    {
        #region メンバ変数

        /// <summary>プラグイン名 (編集モードのプラグインキー)</summary>
        private string m_plugInName;

        /// <summary>エディタパラメータ</summary>
        private CDtEditorParameter m_editorParameter;

        /// <summary>編集モードリスト</summary>
        private Collection<CDtEditingMode> m_editModeCollection;

        /// <summary>廃棄フラグ</summary>
        private bool m_disposed;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ（使用不可）
        /// </summary>
        private CDtVariableEditor()
        {
            // このコンストラクタは使用しないこと
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_plugInName">[I ] プラグイン名</param>
        /// <param name="i_editorParameter">[I ] エディタパラメータ</param>
        public CDtVariableEditor(string i_plugInName, CDtEditorParameter i_editorParameter)
        {
            // The try/finally pairs the start and end log entries even if an assignment throws.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                 "Argument1 = {0} : Argument2 = {1}", i_plugInName, i_editorParameter);

                // Only stores the arguments; the mode is built on the first GetEditModeCollection.
                this.m_plugInName = i_plugInName;
                this.m_editorParameter = i_editorParameter;
            }
            finally
            {
                // Logged in finally so every start entry gets a matching end entry.
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 編集モード情報のコレクションを取得します。
        /// </summary>
        /// <returns>編集モード情報のコレクション (バリアブルの編集モード "Variable" ひとつ)</returns>
        public Collection<CDtEditingMode> GetEditModeCollection()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Built once; later calls return the same collection and mode.
                if (this.m_editModeCollection == null)
                {
                    this.m_editModeCollection = new Collection<CDtEditingMode>();
                    // The mode gets the plug-in name as its key and the parameter's
                    // CommonStatusViewModel. A null parameter passes null here instead of throwing
                    // NullReferenceException.
                    this.m_editModeCollection.Add(new CDtVariableEditingMode(this.m_plugInName,
                                                                             this.m_editorParameter != null ? this.m_editorParameter.CommonStatusViewModel : null));
                }
            }
            finally
            {
                // The end entry logs the collection instance being returned.
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                               "Return = {0}", this.m_editModeCollection);
            }

            // The caller receives the cached instance itself, so modes it adds or removes are the
            // ones Dispose later walks.
            return this.m_editModeCollection;
        }

        /// <summary>
        /// 文字列に変換した値を取得します。
        /// </summary>
        /// <returns>文字列に変換した値</returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            // base.ToString gives the type's full name.
            result.Append("Base: ").Append(base.ToString());
            result.Append(" PlugInName: ").Append(this.m_plugInName);
            // Before the first GetEditModeCollection, or after Dispose, the field is null and
            // StringBuilder.Append appends nothing for it.
            result.Append(" EditModeCollection: ").Append(this.m_editModeCollection);

            return result.ToString();
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// 自クラスの廃棄処理を行います。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Dispose(true) has already released everything, so the runtime is told not to call a
            // finalizer for this object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 自クラスの廃棄処理を行います。
        /// </summary>
        /// <param name="i_isDisposing">ガーベッジコレクタからの呼び出し判定[true:Dispose, false:デストラクタ]</param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            // The flag makes a second Dispose call a no-op, so modes are never disposed twice.
            if (this.m_disposed == false)
            {
                // Other managed objects are touched only on an explicit Dispose; with false, only
                // the flag is set.
                if (i_isDisposing == true)
                {
                    // 編集モードリストの廃棄処理
                    if (this.m_editModeCollection != null)
                    {
                        foreach (CDtEditingMode editMode in this.m_editModeCollection)
                        {
                            // The modes are typed as CDtEditingMode, which need not implement
                            // IDisposable, so each one is tested with "as".
                            IDisposable disposable = editMode as IDisposable;
                            if (disposable != null)
                            {
                                disposable.Dispose();
                            }
                        }

                        // Clearing and nulling releases the references so the modes can be
                        // collected even if this object lives on.
                        this.m_editModeCollection.Clear();
                        this.m_editModeCollection = null;
                    }

                    this.m_editorParameter = null;
                }

                // Set on both paths, so a later call with either argument does nothing.
                this.m_disposed = true;
            }
        }

        #endregion
    }
}
