/*
 * Answers and runs a single command, the cabinet address-set command, for a logic view model
 * supplied through InitializeMember. CanExecute and Execute both compare the parameter's Id with
 * DtCommandId.CabinetAddressSet, and return null for a null parameter or any other Id. Running the
 * command re-initializes the address helper reached through LogicViewModel.Agent, so
 * InitializeMember has to be called first. No action commands or sub-managers are provided.
 */
using System;
using Selnevel.elroVo.Browser.Command;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    public class CDtDisplayChangeOtherCommandManager : IDtCommandManager
    {
    /// <summary>
    /// Logic画面のビューモデル
    /// </summary>
    public CDtLogicViewModel LogicViewModel
    {
        get;
        set;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal CDtDisplayChangeOtherCommandManager()
    {
    }

    /// <summary>
    /// BrowserLogicViewModelと紐づける。
    /// </summary>
    /// <param name="i_logicViewModel">BrowserLogicのビューモデル</param>
    /// <returns>なし</returns>
    public void InitializeMember( CDtLogicViewModel i_logicViewModel )
    {
        LogicViewModel = i_logicViewModel;
    }

    /// <summary>
    /// コマンド実行可否取得処理
    /// </summary>
    /// <param name="i_commandParameter">パラメータ</param>
    /// <returns>コマンド実行可否</returns>
    /// <buginformation>信頼性システム課題No.輸206</buginformation>
    public bool? CanExecute( CDtCommandParameter i_commandParameter )
    {
        bool? kFlag = null;
        if( i_commandParameter == null )
        {
            return null;
        }

        // Only this Id gets a yes/no answer; a parameter with any other Id leaves kFlag at null,
        // and null is returned.
        if( DtCommandId.CabinetAddressSet.Equals( i_commandParameter.Id ) )
        {
            kFlag = canExecuteAddressSetCommand();
        }
        else
        {
            kFlag = null;
        }

        return kFlag;
    }

    /// <summary>
    /// コマンドの実行を行う
    /// </summary>
    /// <param name="i_commandParameter">パラメータ</param>
    /// <returns>コマンド実行結果</returns>
    /// <buginformation>信頼性システム課題No.輸206</buginformation>
    public bool? Execute( CDtCommandParameter i_commandParameter )
    {
        bool? kFlag = null;
        if( i_commandParameter == null )
        {
            return null;
        }

        // Uses the same Id test as CanExecute, whose answer for this Id is always true.
        if( DtCommandId.CabinetAddressSet.Equals( i_commandParameter.Id ) )
        {
            kFlag = executeAddressSetCommand();
        }
        else
        {
            kFlag = null;
        }

        return kFlag;
    }
    
    /// <summary>
    /// 拡張アクションコマンド取得処理
    /// </summary>
    /// <param name="i_actionCommandType">拡張アクションコマンド種別</param>
    /// <param name="i_args">コマンド引数</param>
    /// <returns>拡張アクションコマンド</returns>
    public IDtActionCommandInvokable GetActionCommand ( DTActionCommandType i_actionCommandType, object[] i_args )
    {
        // No action command exists for any type or arguments; callers receive null.
        return null;
    }

    /// <summary>
    /// サブコマンドマネージャー取得処理
    /// </summary>
    /// <param name="i_subCommandManagerType">取得したいサブコマンドマネージャー</param>
    /// <returns>サブコマンドマネージャー</returns>
    public IDtCommandManager GetSubCommandManager( DtCommandManagerType i_subCommandManagerType )
    {
        // This manager has no sub-managers; null is returned for every type.
        return null;
    }

    /// <summary>
    /// 住所設定コマンド実行可否取得処理
    /// </summary>
    /// <returns>true：コマンド実行可能</returns>
    /// <buginformation>信頼性システム課題No.輸206</buginformation>
    private static bool canExecuteAddressSetCommand()
    {
        return true;
    }

    /// <summary>
    /// 住所設定コマンド処理
    /// </summary>
    /// <returns>true：成功、false：失敗</returns>
    private bool executeAddressSetCommand()
    {
        try
        {
            // The end log entry is written in finally, so it is recorded even when Initialize
            // throws.
            CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + CIwLogger.GetMethodName( "executeAddressSetCommand" ) );

            //住所情報を初期化
            LogicViewModel.Agent.AddressHelper.Initialize();
        }
        finally
        {
            CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + CIwLogger.GetMethodName( "executeAddressSetCommand" ) );
        }

        // Reached only if Initialize returns normally; an exception propagates to the caller
        // instead of producing false.
        return true;
    }
 
    }
}
