/*
 * Public editing front end of the variable library. Each edit method wraps its change in a command
 * object and hands it to the undo-redo manager's Do, so every edit can be undone. Undo, redo,
 * ending a group and cancelling forward to the manager and then report what changed to the host
 * through the update delegate passed to the constructor. The last result of the print predicate is
 * cached, so a notification carries a print flag only when that flag changed; null parts of a
 * notification mean "unchanged", and a notification with no parts set is not sent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.Document;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

namespace Selnevel.elroVo.Editor.Variable.VariableLib
{
    /// <summary>
    /// Variableライブラリが外部に提供するI/Fクラス１
    /// 行う機能：
    ///     ・アンドゥリドゥ関係
    ///     ・編集関係
    /// </summary>
    public class CDtVariableEditIF
    {
        private CDtUndoRedoManager m_UndoRedoManager;
        private CDtVariableDocumentAdapter m_VariableDocumentAdapter;
        /// <summary>
        /// Last known result of the print predicate; compared against each new result so that only
        /// changes are reported.
        /// </summary>
        private bool? m_CanVariablePrint;
        UpdateVariableDataDelegate _UpdateVariableDataDelegate;
        Action _PrepareEditVariableLibraryAction;
        Func<bool> _CanVariablePrintFunc;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_UndoRedoManager">アンドゥリドゥ制御クラス</param>
        internal CDtVariableEditIF(CDtUndoRedoManager i_UndoRedoManager,
                                   CDtVariableDocumentAdapter i_variableDocumentAdapter,
                                   UpdateVariableDataDelegate updateVariableDataDelegate,
                                   Action prepareEditVariableLibraryAction,
                                   Func<bool> canVariablePrintFunc
                                   )
        {
            this.m_VariableDocumentAdapter = i_variableDocumentAdapter;
            this.m_UndoRedoManager = i_UndoRedoManager;

            this._UpdateVariableDataDelegate = updateVariableDataDelegate;
            this._PrepareEditVariableLibraryAction = prepareEditVariableLibraryAction;
            this._CanVariablePrintFunc = canVariablePrintFunc;
            // Starting at false means that a first predicate result of false counts as unchanged
            // and is reported as null.
            this.m_CanVariablePrint = false;
        }

        /// <summary>
        /// アンドゥリドゥグループ開始
        /// </summary>
        /// <remarks>
        /// 複数のUndoRedoを１つにしたいときに使う。
        /// たとえば、ＸＹ複数位置移動操作をグループ化するとき。
        ///   StartUndoRedoGroup（）　→　ＸＹ移動（ｘの移動→y移動　でアンドゥバッファが２つできる）　→　EndUndoRedoGroup（）　
        ///   とすれば、ＸＹ移動は１つのアンドゥリドゥバッファで登録される。
        /// </remarks>
        public void StartUndoRedoGroup()
        {
            this.m_UndoRedoManager.StartUndoRedoGroup();
        }

        /// <summary>
        /// アンドゥリドゥグループ終了
        /// </summary>
        public bool EndUndoRedoGroup()
        {
            // Read before EndUndoRedoGroup is called, so the check reflects the group being
            // closed; the host is notified and true returned only when the group had content.
            bool hasBuffer = this.m_UndoRedoManager.HasUndoRedoGroup();
            CDtVariableLibUndoRedoResult result = this.m_UndoRedoManager.EndUndoRedoGroup();
            if (hasBuffer)
            {
                notifyUpdateVariableData(result);
            }
            return hasBuffer;
        }

        /// <summary>
        /// UndoRedoグループ未格納状態の
        /// UndoRedo登録バッファをキャンセルする
        /// </summary>
        /// <returns>
        /// なにも登録されていない場合はnullを返却
        /// 登録されていてキャンセルした場合は
        /// CDtVariableLibUndoRedoResultのけＵｎｄｏ，Ｒｅｄｏ受取れないので
        /// キャンセルしたバッファのコマンド実行結果リストが返却される。</returns>
        public Collection<object> CancelUndoRedoBuffer()
        {
            CDtVariableLibUndoRedoResult result = this.m_UndoRedoManager.CancelUndoRedoBuffer();
            // Null from the manager means nothing was pending: no notification is sent and null is
            // returned.
            if (result != null)
            {
                notifyUpdateVariableData(result);
                return result.CommandResultList;
            }

            return null;
        }

        /// <summary>
        /// Undo実行
        /// </summary>
        /// <returns>Undoしたバッファのコマンド実行リザルト</returns>
        public CDtVariableLibUndoRedoResult Undo()
        {
            CDtVariableLibUndoRedoResult undoResult = this.m_UndoRedoManager.Undo();
            // The notifier reads result.UpdateUndoRedoResult without a null check, so the manager
            // must return a non-null result here and in Redo.
            notifyUpdateVariableData(undoResult);
    
            return undoResult;
        }

        /// <summary>
        /// Redo実行
        /// </summary>
        /// <returns>Redoしたバッファのコマンド実行リザルト</returns>
        public CDtVariableLibUndoRedoResult Redo()
        {
            CDtVariableLibUndoRedoResult redoResult = this.m_UndoRedoManager.Redo();
            notifyUpdateVariableData(redoResult);
            return redoResult;
        }

        /// <summary>
        /// データ更新通知関数
        /// </summary>
        /// <param name="updatePageList"></param>
        private void notifyUpdatePage(IList<int> updatePageList
                                      )
        {
            // Sends the page list on its own and skips the all-null check of the three-argument
            // notifier, so the delegate is called even when the list is null.
            CDtUpdateVariableData updateVariableData = new CDtUpdateVariableData(updatePageList, null, null);
            this._UpdateVariableDataDelegate.Invoke(updateVariableData);
        }

        internal void CallCanVariablePrint()
        {
            // Refreshes the cached print state but discards the result, so the host is not
            // notified of a change made here.
            canVariablePrint();
        }

        internal void CheckCanVariablePrint()
        {
            // Sends only the print flag; when the flag is unchanged it is null and the all-null
            // check drops the notification.
            notifyUpdateVariableData(null, null, canVariablePrint());
        }

        /// <summary>
        /// Returns the new value only when it differs from the cache, otherwise null. For example,
        /// with the cache at false and the predicate returning true, the cache becomes true and
        /// true is returned; a second true then returns null.
        /// </summary>
        private bool? canVariablePrint()
        {
            bool? result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                //外部から渡されたデリゲートを呼び出します
                bool tempCanVariablePrint = this._CanVariablePrintFunc.Invoke();

                if (this.m_CanVariablePrint != tempCanVariablePrint)
                {
                    this.m_CanVariablePrint = tempCanVariablePrint;
                    result = this.m_CanVariablePrint;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", result);
            }
            return result;
        }

        private void notifyUpdateVariableData(
                                              CDtVariableLibUndoRedoResult result
                                              )
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The predicate is consulted only when the undo-redo result asks for it; otherwise
                // the flag stays null, meaning unchanged.
                bool needCheckVariablePrint = result.UpdateUndoRedoResult.NeedCheckVariablePrint;
                bool? canVariablePrint = null;
                if (needCheckVariablePrint)
                {
                    canVariablePrint = this.canVariablePrint();
                }
                notifyUpdateVariableData(result.UpdateUndoRedoResult.UpdatePageList,
                                         result.UpdateUndoRedoResult.PageFieldPairList,
                                         canVariablePrint
                                         );
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void notifyUpdateVariableData(IList<int> updatePageList,                        //値がnull場合、「更新していません」という意味なので注意
                                              IList<CDtPageFieldPair> pageFieldPairList,        //値がnull場合、「更新していません」という意味なので注意
                                              bool? canVariablePrintResult                      //値がnull場合、「更新していません」という意味なので注意
                                              )
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", updatePageList, pageFieldPairList, canVariablePrintResult);
                // Nothing changed, so the delegate is not called at all.
                if ((updatePageList == null) && (pageFieldPairList == null) && !canVariablePrintResult.HasValue)
                {
                    return;
                }
                CDtUpdateVariableData updateVariableData = new CDtUpdateVariableData(updatePageList, pageFieldPairList, canVariablePrintResult);
                this._UpdateVariableDataDelegate.Invoke(updateVariableData);
           }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        


        public CDtField AddField(int pageIndex,
                                CDtFieldProperty i_FieldProperty)
        {
            // Executes the add through Do, then reads the new field back from the page, so the
            // result depends on the command having added to that page.
            this.m_UndoRedoManager.Do(new CDtVariablePage.CDtAddFieldCommand(this.m_VariableDocumentAdapter, pageIndex, i_FieldProperty, this._PrepareEditVariableLibraryAction));

            return this.m_VariableDocumentAdapter.GetVariablePage(pageIndex).GetLastAddedField();
        }

        public void DeleteField(int pageIndex,
                               CDtField i_Field)
        {
            // The prepare action is passed only to the add, delete and position commands; the
            // other setters below build commands without it.
            this.m_UndoRedoManager.Do(new CDtVariablePage.CDtDeleteFieldCommand
                                          (this.m_VariableDocumentAdapter, pageIndex,
                                           i_Field,
                                           this._PrepareEditVariableLibraryAction
                                           )
                                      );
        }

        public void ChangeFieldOrder(int pageIndex, CDtField i_Field, int i_InsertIndex)
        {
            // Like the setters below, this records an undoable command but does not call the
            // update delegate itself.
            this.m_UndoRedoManager.Do(new CDtVariablePage.CDtChangeFieldOrderCommand(this.m_VariableDocumentAdapter, pageIndex, i_Field, i_InsertIndex));
        }

        public void SetFieldName(CDtField i_Field, String i_FieldName)
        {
            this.m_UndoRedoManager.Do(new CDtField.CDtSetFieldNameCommand(i_Field, i_FieldName));
        }

        public void SetFieldPositionSetting(int pageIndex,
                                            CDtField i_Field,
                                            CDtFieldPositionSetting i_FieldPositionSetting)
        {
            // The page index goes to the command together with the prepare action, unlike the
            // setters that take only the field.
            this.m_UndoRedoManager.Do(new CDtField.CDtSetFieldPositionCommand(pageIndex, i_Field, i_FieldPositionSetting, this._PrepareEditVariableLibraryAction));
        }

        public void SetFieldDecorationSetting(CDtField i_Field, CDtFieldDecorationSetting i_FieldDecorationSetting)
        {

            this.m_UndoRedoManager.Do(new CDtField.CDtSetFieldDecorationCommand(i_Field, i_FieldDecorationSetting));


        }
        public void SetTextPositionSetting(CDtTextField i_TextField, CDtTextPositionSetting i_TextPositionSetting)
        {

            this.m_UndoRedoManager.Do(new CDtTextField.CDtSetTextPositionCommand(i_TextField, i_TextPositionSetting));

        }
        public void SetStringRTBXaml(CDtTextField i_TextField, String i_RTBXAMLStr)
        {
            this.m_UndoRedoManager.Do(new CDtTextField.CDtSetTextFieldSetRichTextBoxXamlCommand(i_TextField, i_RTBXAMLStr));
        }
        public void SetImageSetting(CDtImageField i_ImageField, CDtImageSetting i_ImageSetting)
        {
            this.m_UndoRedoManager.Do(new CDtImageField.CDtSetImageSettingCommand(i_ImageField, i_ImageSetting));
        }

  
    }
}
