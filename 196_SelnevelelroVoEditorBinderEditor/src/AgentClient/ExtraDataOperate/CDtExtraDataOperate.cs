/*
 * Base class of the stamp commands: each subclass captures its arguments at construction and makes
 * its one facade-agent call in DoAction. Subclasses can only reach the internal constructor, so
 * its null check guards every subclass, and their private parameterless constructors, which pass
 * null, always throw if used. Commands run through the nested CDtExecutor, which can call the
 * protected DoAction because it is nested.
 */
using System;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.ExtraDataOperate
{
    /// <summary>
    /// 拡張データ処理を実装するクラスの抽象クラスです
    /// </summary>
    internal abstract class CDtExtraDataOperate
    {
        /// <summary>
        /// ファサードエージェントです。 
        /// </summary>
        protected CDtFacadeAccessAgent m_facadeAccessAgent;

        /// <summary>
        /// このクラスの起動は拡張データを使用しますので、
        /// 既定の処理は使用禁止です。
        /// </summary>
        private CDtExtraDataOperate()
        {
        }

        /// <summary>
        /// 本クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">拡張データの情報（ファザードエージェント）</param>
        internal CDtExtraDataOperate(CDtFacadeAccessAgent i_facadeAccessAgent)
        {
            // Raised at construction so a command never exists without an agent. DoAction in the
            // subclasses shown here uses m_facadeAccessAgent without checking it again.
            if (i_facadeAccessAgent == null)
            {
                throw new ArgumentNullException("i_facadeAccessAgent");
            }

            this.m_facadeAccessAgent = i_facadeAccessAgent;
        }

        /// <summary>
        /// それぞれの処理を行います。
        /// </summary>
        protected abstract void DoAction();

        /// <summary>
        /// コマンド群の実行ルールを定めるクラスです。
        /// </summary>
        public static class CDtExecutor
        {
            /// <summary>
            /// 与えられたツールコマンドの実行処理を行います。
            /// </summary>
            /// <param name="i_toolsCommand">ツールコマンド</param>
            public static void Execute(CDtExtraDataOperate i_toolsCommand)
            {
                // A null command throws NullReferenceException here. Nothing catches exceptions
                // from DoAction, so failures reach the caller of Execute.
                i_toolsCommand.DoAction();
            }
        }
    }
}
