using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ViewModel からビューへ要求を送るメッセンジャー
    /// </summary>
    /// <remarks>
    /// A recipient registers an action for one message type; Send calls every action registered for
    /// exactly that type, in the order of registration, on the calling thread.
    /// </remarks>
    public class CDtMessenger
    {
        #region フィールド

        /// <summary>既定のインスタンス</summary>
        private static readonly CDtMessenger s_default = new CDtMessenger();

        /// <summary>登録情報 (受信者, メッセージの型, アクション)</summary>
        private readonly List<Tuple<object, Type, Delegate>> m_registrations = new List<Tuple<object, Type, Delegate>>();

        /// <summary>ロックオブジェクト</summary>
        private readonly object m_lockObject = new object();

        #endregion

        #region プロパティ

        /// <summary>
        /// 既定のインスタンス
        /// </summary>
        public static CDtMessenger Default
        {
            get { return s_default; }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// メッセージの受信を登録する
        /// </summary>
        /// <typeparam name="T">メッセージの型</typeparam>
        /// <param name="i_recipient">受信者</param>
        /// <param name="i_action">受信時のアクション</param>
        public void Register<T>(object i_recipient, Action<T> i_action)
        {
            lock (m_lockObject)
            {
                m_registrations.Add(Tuple.Create(i_recipient, typeof(T), (Delegate)i_action));
            }
        }

        /// <summary>
        /// メッセージの受信の登録を解除する
        /// </summary>
        /// <typeparam name="T">メッセージの型</typeparam>
        /// <param name="i_recipient">受信者</param>
        /// <param name="i_action">登録したアクション</param>
        public void Unregister<T>(object i_recipient, Action<T> i_action)
        {
            lock (m_lockObject)
            {
                m_registrations.RemoveAll(registration => ReferenceEquals(registration.Item1, i_recipient)
                    && registration.Item2 == typeof(T)
                    && Equals(registration.Item3, i_action));
            }
        }

        /// <summary>
        /// メッセージを送る
        /// </summary>
        /// <typeparam name="T">メッセージの型</typeparam>
        /// <param name="i_message">メッセージ</param>
        public void Send<T>(T i_message)
        {
            List<Action<T>> actions = new List<Action<T>>();
            lock (m_lockObject)
            {
                foreach (Tuple<object, Type, Delegate> registration in m_registrations)
                {
                    if (registration.Item2 == typeof(T))
                    {
                        actions.Add((Action<T>)registration.Item3);
                    }
                }
            }

            foreach (Action<T> action in actions)
            {
                action(i_message);
            }
        }

        #endregion
    }
}
