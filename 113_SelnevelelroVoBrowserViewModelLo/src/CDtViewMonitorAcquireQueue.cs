using System.Collections.Generic;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Queue of view monitoring acquisition data whose order can be changed.
    /// </summary>
    /// <typeparam name="T">Type of the queued data</typeparam>
    public class CDtViewMonitorAcquireQueue<T> : List<T>
    {
        /// <summary>
        /// Item that ChangeOrder is currently matching. It is held in a field so the hasItems
        /// predicate passed to FindAll can read it, and it is meaningful only during a ChangeOrder
        /// call.
        /// </summary>
        private T m_compareData;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtViewMonitorAcquireQueue()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="capacity">Initial capacity</param>
        public CDtViewMonitorAcquireQueue(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="collection">Initial items</param>
        public CDtViewMonitorAcquireQueue(IEnumerable<T> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Adds the data to the end of the queue.
        /// </summary>
        /// <param name="i_data">Data</param>
        public void Enqueue(T i_data)
        {
            this.Add(i_data);
        }

        /// <summary>
        /// Removes and returns the data at the head of the queue.
        /// </summary>
        /// <returns>Data</returns>
        public T Dequeue()
        {
            // An empty queue throws ArgumentOutOfRangeException from the list indexer. RemoveAt(0)
            // shifts every remaining element down by one.
            T data = this[0];
            this.RemoveAt(0);
            return data;
        }

        /// <summary>
        /// Moves the given data to the head of the queue in the given order.
        /// </summary>
        /// <param name="i_dataList">Data list</param>
        /// <returns>Number of moved items</returns>
        public int ChangeOrder(IList<T> i_dataList)
        {
            if (i_dataList == null)
            {
                i_dataList = CDtBrowserUtility.ValidateArgument<IList<T>>(i_dataList, "i_dataList");
            }

            // i is the next head slot. Example: queue [A,B,C,D] and list [C,A,X]. C goes to slot
            // 0, giving [C,A,B,D]; A goes to slot 1, leaving the order unchanged; X is absent and
            // skipped. The call returns 2. Only the first equal entry of each item is moved.
            int i = 0;
            foreach (T item in i_dataList)
            {
                this.m_compareData = item;
                List<T> updateSecondPlusList = this.FindAll(this.hasItems);
                if ((!ReferenceEquals(updateSecondPlusList, null)) && (updateSecondPlusList.Count > 0))
                {
                    this.Remove(updateSecondPlusList[0]);
                    this.Insert(i, updateSecondPlusList[0]);
                    i++;
                }
            }
            return i;
        }

        /// <summary>
        /// Determines whether the data equals the compared data.
        /// </summary>
        /// <param name="i_data">Data</param>
        /// <returns>bool</returns>
        private bool hasItems(T i_data)
        {
            // Matching uses T's Equals, so value-equal items count as the same entry.
            return i_data.Equals(this.m_compareData);
        }
    }
}
