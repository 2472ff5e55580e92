/*
 * Keeps a string-keyed set of ICommand objects and turns each one that has a RoutedUICommand into
 * a WPF CommandBinding, so a window bound to CommandBindings routes its Executed and CanExecute
 * events to the matching ICommand. Commands enter through the indexer setter or Add. Both record
 * the routed command for the key and call convertApplicationCommand, which attaches forwarding
 * handlers and, if no binding for that command name exists yet, publishes a new
 * CommandBindingCollection. Remove goes back along the same path, using the handler pair saved for
 * the key to unsubscribe before dropping the binding. Dispose clears and nulls the bindings and
 * the command dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    #region CommandBindingsの所持を変更する、CommandBindingの宣言
    /// <summary>
    /// Commandを登録から得られるのBergainを管理する
    /// </summary>
    [CLSCompliant(false)]
    public class CDtCommandBindingsList : CDtViewModelBase, IDisposable
    {
        /// <summary>
        /// Holds, per key, the Executed and CanExecute handlers most recently attached by
        /// convertApplicationCommand. Remove needs these exact delegate instances to unsubscribe,
        /// because each call creates new lambda instances.
        /// </summary>
        private Dictionary<string, Tuple<ExecutedRoutedEventHandler, CanExecuteRoutedEventHandler>> m_routedEventHandlers;
        #region フィールド
        /// <summary>
        /// 各ウィンドウのCommandBindingsプロパティへのバインドを想定しているプロパティ
        /// </summary>
        private CommandBindingCollection _commandBindings;

        #region Unity実装に仮置きプロパティ群
        /// <summary>
        /// Keyはコマンド文字列
        /// </summary>
        private Dictionary<string, ICommand> _commandCollection;
        /// <summary>
        /// Keyはコマンド文字列
        /// </summary>
        private Dictionary<string, RoutedUICommand> _routedUICommands;
        #endregion
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Creates all four collections up front so the indexer, Add and Remove can use them
        /// directly. The start and end log calls sit in try/finally, so the end entry is written
        /// even if construction throws.
        /// </summary>
        internal CDtCommandBindingsList()
        {
            try
            {
                //Log
                CDtDefines.Logger.LogFunctionStart(
                            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name   );

                _commandBindings = new CommandBindingCollection();
                _commandCollection = new Dictionary<string, ICommand>();
                _routedUICommands = new Dictionary<string, RoutedUICommand>(); 
                m_routedEventHandlers = new Dictionary<string, Tuple<ExecutedRoutedEventHandler, CanExecuteRoutedEventHandler>>();
            }
            finally
            {
                //Log
                CDtDefines.Logger.LogFunctionEnd(
                            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );

            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 各ウィンドウのCommandBindingsプロパティへのバインドを想定しているプロパティ
        /// </summary>
        public CommandBindingCollection CommandBindings { get { return _commandBindings; } private set { if (_commandBindings != value) { _commandBindings = value; NotifyPropertyChanged("CommandBindings"); } } }

        /// <summary>
        /// プロパティ
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, ICommand> CommandCollection { get { return _commandCollection.ToDictionary(x => x.Key, x => x.Value); } }
        #endregion

        #region インデクサ
        /// <summary>
        /// インデクサによる、
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public ICommand this[string key]
        {
            //Get
            get
            {
                //値の取得
                if (!_commandCollection.ContainsKey(key))
                {
                    //空のコマンド
                    return CDtDefines.DummyCommand; 
                }
                // An unknown key falls through to CDtDefines.DummyCommand above instead of
                // throwing, so a view bound to a missing key still gets a command object.
                return _commandCollection[key];
            }
            //Set
            set
            {
                //キーの存在チェック
                if (!_commandCollection.ContainsKey(key))
                {
                    //前計算して、get済みのRoutedUIProperty
                    if (CDtEditorCommands.CommandDictionary.ContainsKey(key))
                    {
                        // Only a brand-new key picks up a routed command, and only from the
                        // predefined CDtEditorCommands.CommandDictionary. A key not found there is
                        // stored as a plain ICommand and gets no CommandBinding.
                        _routedUICommands.Add(key, CDtEditorCommands.CommandDictionary[key]);
                    }
                    //追加
                    _commandCollection.Add(key, value);
                }
                else
                {
                    //書き換え
                    _commandCollection[key] = value;
                }
                //CommandBinding作成処理
                convertApplicationCommand(key);
                //プロパティ変更通知
                NotifyPropertyChanged("Item[]");

            } 
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// RoutedUICommandの一覧
        /// </summary>
        public IDictionary<string, RoutedUICommand> RoutedUICommands { get { return _routedUICommands; } }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// 追加用のメソッド
        /// 
        /// ※追加 二度と、ルーティングイベントを作らせるわけには行かなくなった。
        /// </summary>
        /// <param name="i_key"></param>
        /// <param name="i_routedUICommand"></param>
        /// <param name="i_command"></param>
        public void Add(string i_key, RoutedUICommand i_routedUICommand, ICommand i_command)
        {
            //キーの存在チェック
            if (!_commandCollection.ContainsKey(i_key))
            {
                //追加
                _commandCollection.Add(i_key, i_command); 
                //デフォルトで提供しているエディタ機能を優先
                RoutedUICommand uiCommand;
                // The predefined editor command wins over the caller's i_routedUICommand when both
                // exist for the key. A key already in the dictionary makes the whole call do
                // nothing, so Add never replaces an existing command.
                if (CDtEditorCommands.CommandDictionary.ContainsKey(i_key))
                {
                    uiCommand = CDtEditorCommands.CommandDictionary[i_key];
                }
                else
                {
                    uiCommand = i_routedUICommand;
                }
                // A null uiCommand is not recorded, and a routed command already recorded for the
                // key is kept.
                if (uiCommand != null && !_routedUICommands.ContainsKey(i_key))
                {
                    //追加
                    _routedUICommands.Add(i_key, uiCommand);
                }
                //コマンドバインディング作成
                CommandBinding commandBinding = new CommandBinding(uiCommand);
                // The binding is built from the chosen uiCommand, which may differ from
                // i_routedUICommand, and is then wired and published by the two-argument overload.
                convertApplicationCommand(i_key, commandBinding);

                // Item[] is the property name WPF watches for indexer bindings, so views bound
                // through this[key] re-read their commands.
                NotifyPropertyChanged("Item[]");
            }
        }
        /// <summary>
        /// 削除用のメソッド
        /// 
        /// ※削除は共通IDを使用する
        /// </summary>
        /// <param name="i_key"></param>
        /// <returns></returns>
        public bool Remove(string i_key)
        {
            // Bindings exist only for keys that have a routed command, so a key without one skips
            // straight to removing the ICommand.
            if (_routedUICommands.ContainsKey(i_key))
            {
                int removeIndex = -1;
                foreach(CommandBinding commandBinding in CommandBindings)
                {
                    //書き換え対象のキー値を持つコマンドバインデイングを探し際す。
                   RoutedUICommand applicationCommand = commandBinding.Command as RoutedUICommand;
                   // Bindings are matched by RoutedUICommand.Name, the same rule
                   // convertApplicationCommand uses to decide whether a binding is already
                   // present.
                   if (_routedUICommands[i_key].Name.Equals(applicationCommand.Name))
                   {
                       removeIndex = CommandBindings.IndexOf(commandBinding);
                       //Tupleの取得もしくは作成
                       Tuple<ExecutedRoutedEventHandler,CanExecuteRoutedEventHandler> tuples;
                       m_routedEventHandlers.TryGetValue(i_key, out tuples);
                       // When no handler pair is stored, the loop stops without unsubscribing.
                       // removeIndex is already set, so the binding is still removed below.
                       if (tuples == null) break;
                       //AppCommandから削除
                       commandBinding.Executed -= tuples.Item1;
                       commandBinding.CanExecute -= tuples.Item2;
                       m_routedEventHandlers.Remove(i_key);
                       break;
                   }
                }
                if (removeIndex >= 0)
                {
                    // Unlike adding, this removes from the existing collection in place and raises
                    // no CommandBindings change notification.
                    CommandBindings.RemoveAt(removeIndex);
                }
                _routedUICommands.Remove(i_key);
            }
            // Returns whether the ICommand itself was present. Any routed command and binding for
            // the key are already gone by this point.
            return _commandCollection.Remove(i_key);
        }
        #endregion  
      
        #region 内部メソッド
        /// <summary>
        /// CommandBindingに変換  
        /// 引数にはディクショナリのkey値を指定
        /// </summary>
        /// <param name="key"></param>
        private void convertApplicationCommand(string key)
        {
            // A key with no recorded routed command gets no binding, so setting it through the
            // indexer only changes the dictionary.
            if (_routedUICommands.ContainsKey(key))
            {
                //commandBindingを作成
                CommandBinding commandBinding = new CommandBinding(_routedUICommands[key]);
                //commandBindingを作成
                convertApplicationCommand(key, commandBinding);
            }
        }
        /// <summary>
        /// ApplicationCommandにイベントを追加し、CommandBindingsに追加する。
        /// </summary>
        /// <param name="i_key">Commandのキー</param>
        /// <param name="i_applicationCommandBinding"></param>
        private void convertApplicationCommand(string i_key, CommandBinding i_applicationCommandBinding)
        {
            if (i_applicationCommandBinding == null)
            {
                throw new ArgumentNullException("i_applicationCommandBinding");
            }
            //Executedの追加    
            ExecutedRoutedEventHandler executedRoutedHandler = (sender, e) =>
            {
                if (_commandCollection != null)
                {
                    // The ICommand is looked up by key each time the event fires rather than
                    // captured, so a replacement through the indexer reaches the existing binding.
                    // For example, setting this["X"] to cmdA and then to cmdB leaves one binding,
                    // whose Executed now calls cmdB. After Dispose nulls the dictionary, the
                    // handler does nothing.
                    _commandCollection[i_key].Execute(new CDtTriggerActionCommandArgs(e, e.Parameter, sender as FrameworkElement));
                }
            };
            //CanExecuteの追加
            CanExecuteRoutedEventHandler canExecuteHandler = (sender, e) =>
            {
                if (_commandCollection != null)
                {
                    // CanExecute forwards the same wrapped arguments. If the dictionary is null,
                    // e.CanExecute keeps its default value.
                    e.CanExecute = _commandCollection[i_key].CanExecute(new CDtTriggerActionCommandArgs(e, e.Parameter, sender as FrameworkElement));
                }
            };
            //コンバート
            i_applicationCommandBinding.Executed += executedRoutedHandler;
            i_applicationCommandBinding.CanExecute += canExecuteHandler;
            //IDの登録(AddとRemove)
            m_routedEventHandlers[i_key] = Tuple.Create(executedRoutedHandler, canExecuteHandler);
            //既に登録済みかチェックする。
            //UtilityがRountedUICommand決め打ちだがキャスト可能なのでいい
            bool wasAdded = false;
            RoutedUICommand routedUICommand = i_applicationCommandBinding.Command as RoutedUICommand;
            foreach (CommandBinding applicationCommand in CommandBindings)
            {
                RoutedUICommand tmpUICommand = applicationCommand.Command as RoutedUICommand;
                // Duplicates are detected by command Name, not by reference. On a match, the new
                // binding is not added and the existing one keeps its handlers.
                if(routedUICommand.Name.Equals(tmpUICommand.Name))
                {
                    tmpUICommand = routedUICommand;
                    wasAdded = true;
                    break;
                }
            }
            //登録していないCommandBindingに、終了CommandBindingを追加
            if (!wasAdded)
            {
                // A copy holding the new binding is assigned through the CommandBindings setter
                // instead of adding in place. This changes the reference, and
                // NotifyPropertyChanged makes bound windows pick up the new collection.
                CommandBindingCollection tmpCollection = new CommandBindingCollection(CommandBindings);
                tmpCollection.Add(i_applicationCommandBinding);
                CommandBindings = tmpCollection;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does work, and _routedUICommands and m_routedEventHandlers are
        /// not cleared here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_commandBindings != null)
                {
                    _commandBindings.Clear(); //Can only detach CommandBindings if collection was cleared first.
                    _commandBindings = null;
                }

                // Once this is null, every forwarding handler made by convertApplicationCommand
                // becomes a no-op, since each one checks _commandCollection for null.
                if (_commandCollection != null)
                {
                    _commandCollection.Clear();
                    _commandCollection = null;
                }
            }
        }
        #endregion
    }
    #endregion 
   }
