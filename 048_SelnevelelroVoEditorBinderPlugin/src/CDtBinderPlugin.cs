//INCLUDES
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Text;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor;


// 警告：表示名前の例外警告を無視する。
// この警告は規格ルールによるものであり、変更の必要はない。
#pragma warning disable 3008, 3009


namespace Selnevel.elroVo.Editor.Binder.Plugin
{
    /// <summary>
    /// CDtBinderPluginクラス。
    /// </summary>
    [CDtEditorPluginExport(BINDER_EDITOR_PLUGIN_NAME, 3)]
    public class CDtBinderPlugin : IDtEditorPlugin, IDisposable
    {
        #region [定数]

        /// <summary>
        /// Binder編集プラグイン名
        /// </summary>
        private const string BINDER_EDITOR_PLUGIN_NAME = "Binder Editor";

        #endregion


        #region [フィールド]

        /// <summary>
        /// リソースが解放済みか。
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// Binder編集
        /// </summary>
        private CDtBinderEditor m_binderEditor = null;

        /// <summary>
        /// Editor共通パラメータ
        /// </summary>
        private CDtEditorParameter m_editorParameter = null;

        #endregion


        #region [メソッド]

        #region PUBLIC

        /// <summary>
        /// 編集モードを取得する。
        /// </summary>
        [CLSCompliant(false)]
        public Collection<CDtEditingMode> GetEditMode()
        {
            if (null == m_binderEditor)
            {
                // The editor is created lazily and shared by both getters, so the first of
                // GetEditMode or GetRibbonApplicationMenuItemList builds it. It takes whatever
                // m_editorParameter holds at that moment, so Initialize must run first; otherwise
                // null is passed, and a later Initialize call does not reach an editor that
                // already exists.
                m_binderEditor = new CDtBinderEditor(BINDER_EDITOR_PLUGIN_NAME, m_editorParameter);
            }

            // The mode collection comes straight from the editor; this method adds nothing to it.
            return ( m_binderEditor.GetEditModeList( ));
        }

        #endregion


        #region IDtEditorPlugin メンバ

        /// <summary>
        /// 指定した引数で初期化する。
        /// </summary>
        [CLSCompliant(false)]
        public void Initialize(CDtEditorParameter i_editorParameter)
        {
            // Only stores the parameter, and nothing is created here; the editor reads it later
            // when one of the getters builds it.
            this.m_editorParameter = i_editorParameter;
        }

        /// <summary>
        /// アプリケーションメニュー項目リストを取得する。
        /// </summary>
        [CLSCompliant(false)]
        public IList<CDtApplicationMenuItemData > GetRibbonApplicationMenuItemList( )
        {
            // This is the same lazy creation check as in GetEditMode, so either getter may run
            // first and both get the same editor.
            if( null == m_binderEditor )
            {
                m_binderEditor = new CDtBinderEditor( BINDER_EDITOR_PLUGIN_NAME, m_editorParameter );
            }

            // The ribbon application menu items come entirely from the editor's list.
            return( m_binderEditor.GetRibbonApplicationMenuItemList( ) );
        }

        #endregion


        #region IDisposable メンバ

        /// <summary>
        /// リソースを解放する。
        /// </summary>
        public void Dispose()
        {
            // Passing true makes the overload release the editor and drop the parameter reference
            // as well as setting the flag.
            Dispose(true);
            // All cleanup has already run, so the runtime is told not to finalize this object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを解放する。
        /// </summary>
        /// <param name="i_isDisposing">マネージリソース解放を行うか。</param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            // The m_disposed flag makes every Dispose call after the first do nothing, so the
            // editor is never disposed twice.
            if (!this.m_disposed)
            {
                // When called with false, only the flag is set and the editor is left untouched.
                if (i_isDisposing)
                {
                    ///////////////////////////////////
                    // マネージリソースを開放する。  //
                    ///////////////////////////////////
                    if (null != m_binderEditor)
                    {
                        m_binderEditor.Dispose();
                        // Clearing the field keeps a disposed editor from being handed out by the
                        // null checks in the getters.
                        m_binderEditor = null;
                    }
                    // Only this reference is dropped; the parameter object itself is not disposed
                    // here.
                    m_editorParameter = null;
                }

                //解放済みとする。
                this.m_disposed = true;
            }
        }

        #endregion


        #region Object メンバ

        /// <summary>
        /// 文字列表現を返す。
        /// </summary>
        public override string ToString( )
        {
            StringBuilder  l_stringBuilder = new StringBuilder( );

            // Gives text such as "Base: Selnevel.elroVo.Editor.Binder.Plugin.CDtBinderPlugin".
            l_stringBuilder.Append( "Base: " ).Append( base.ToString( ) );
            return l_stringBuilder.ToString( );
        }

        #endregion

        #endregion
    }
}


#pragma warning restore 3008, 3009
