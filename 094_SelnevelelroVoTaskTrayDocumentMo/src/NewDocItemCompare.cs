/*
 * Combines several comparisons into one IComparer. They are tried in the order given, and the
 * first nonzero result decides.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <typeparam name="T"></typeparam>
    public class NewDocItemCompare<T> : IComparer<T>
    {
        private Comparison<T>[] comps;

        private NewDocItemCompare() { }

        public NewDocItemCompare(params Comparison<T>[] c)
        {
            this.comps = c;
        }

        public int Compare(T x, T y)
        {
            int result = 0;

            foreach (Comparison<T> comp in this.comps)
            {
                // If the first comparison returns 0 and the second returns -1, the result is -1
                // and no later comparison runs. If every comparison returns 0, or none were given,
                // the result is 0.
                if ((result = comp(x, y)) != 0)
                {
                    break;
                }
            }

            return result;
        }
    }
}
