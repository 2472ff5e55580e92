/*
 * Uses a List<T> as a FIFO queue, appending at the end and taking from index 0, and adds an
 * operation that moves chosen elements to the front. ChangeOrder passes each search value to its
 * predicate through the m_compareData field.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <typeparam name="T"></typeparam>
    public class CDtPropertyAcquireQueue<T> : List<T>
    {
        public CDtPropertyAcquireQueue()
            : base()
        {
        }

        public CDtPropertyAcquireQueue(int capacity)
            : base(capacity)
        {
        }

        public CDtPropertyAcquireQueue(IEnumerable<T> collection)
            : base(collection)
        {
        }

        public void Enqueue(T i_data)
        {
            this.Add(i_data);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException on an empty queue; removing index 0 shifts every
        /// remaining element.
        /// </summary>
        public T Dequeue()
        {
            T d = this[0];
            this.RemoveAt(0);
            return d;
        }

        /// <param name="i_dataList"></param>
        public int ChangeOrder(IList<T> i_dataList)
        {
            if (i_dataList == null)
            {
                i_dataList = CDtBrowserUtility.ValidateArgument<IList<T>>(i_dataList, "i_dataList");
            }

            // Example: queue [A, B, C, D] and list [C, X, A]. C moves to index 0, giving [C, A, B,
            // D]; X is absent; A moves to index 1; and 2 is returned. Only the first match of each
            // value moves.
            int ordChgCnt = 0;

            foreach (var data in i_dataList)
            {
                this.m_compareData = data;
                List<T> s_hit = this.FindAll(hasItems);

                if (s_hit != null && s_hit.Count > 0)
                {
                    this.Remove(s_hit[0]);
                    this.Insert(ordChgCnt, s_hit[0]);

                    ordChgCnt++;
                }
            }

            return ordChgCnt;
        }

        private bool hasItems(T i_data)
        {
            return i_data.Equals(this.m_compareData);
        }

        private T m_compareData;
    }
}
