/*
 * Collects undo/redo commands that are handled together as one group, kept in insertion order in a
 * private collection. Commands are appended with Add, read back by position with
 * GetUndoRedoCmmand, counted with GetCount and removed all at once with Clear, after which the
 * group can be refilled. Each member logs its entry and, in a finally block, its exit, using the
 * runtime type name.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
    /// <summary>
    /// Undo/Redo要素を1つのグループにまとめた要素を管理するクラスです。
    /// </summary>
    class CDtUndoRedoGroup
    {
        /// <summary>
        /// Undo/Redoコマンドのグループを取得または設定します。
        /// </summary>
        private Collection<IUndoRedoCommand> m_CommandGroup;


        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public CDtUndoRedoGroup()
        {
            try
            {
                // Logger出力
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name );

                // Created once in the constructor and never replaced, so the other members use it
                // without a null check.
                m_CommandGroup = new Collection<IUndoRedoCommand>();
            }
            finally
            {
                // Logger出力
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name  );
            }
        }

        /// <summary>
        /// 指定したUndo/Redoコマンドをグループに追加します。
        /// </summary>
        /// <param name="i_command">Undo/Redoコマンド</param>
        public void Add(IUndoRedoCommand i_command)
        {
            // There is no null or duplicate check: the same command, or null, can be added more
            // than once, and each addition counts toward GetCount.
            try
            {
                // Logger出力
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name , "Argument1 = {0}", i_command);

                // コマンド追加
                m_CommandGroup.Add(i_command);
            }
            finally
            {
                // Logger出力
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name  );
            }
        }

        /// <summary>
        /// グループ内にある指定したインデックスのUndo/Redoコマンドを取得します。
        /// </summary>
        /// <param name="i_index">インデックス</param>
        /// <returns>Undo/Redoコマンド情報</returns>
        public IUndoRedoCommand GetUndoRedoCmmand(int i_index)
        {
            IUndoRedoCommand command = null;

            try
            {
                // Logger出力
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name , "Argument1 = {0}", i_index );

                // インデックスチェック
                if ((0 > i_index) || (m_CommandGroup.Count <= i_index))
                {
                    // Valid indexes run from 0 to Count - 1; with three commands, index 3 or -1
                    // ends up here. The finally block still runs and logs a null return.
                    throw new Selnevel.elroVo.Editor.Variable.Common.Exception.CDtArgumentException("Invalid index"
                                                                    , "VRL"
                                                                    , MethodInfo.GetCurrentMethod() );
                }

                command = m_CommandGroup[i_index];

                return command;
            }
            finally
            {
                // Logger出力
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name , "Return = {0}", command);
            }
        }

        /// <summary>
        /// <para>グループ内にあるUndo/Redoコマンドの個数を取得します。</para>
        /// </summary>
        /// <returns>グループ内にあるUndo/Redoコマンドの個数</returns>
        public int GetCount()
        {
            int count = 0;

            try
            {
                // Logger出力
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name  );

                // LINQ Count() on a collection uses its Count property instead of enumerating, so
                // this equals m_CommandGroup.Count.
                count = m_CommandGroup.Count();

                return count;
            }
            finally
            {
                // Logger出力
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name , "Return = {0}", count);
            }
        }

        /// <summary>
        /// <para>グループにあるUndo/Redoコマンドを全て削除します。</para>
        /// </summary>
        public void Clear()
        {
            try
            {
                // Logger出力
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name  );

                // Only the group's references are removed; the command objects themselves are not
                // changed.
                m_CommandGroup.Clear();
            }
            finally
            {
                // Logger出力
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name  );
            }
        }

    }
}
