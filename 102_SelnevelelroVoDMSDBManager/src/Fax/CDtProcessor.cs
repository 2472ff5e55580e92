/*
 * Reports the machine's processors as an array of hardware cores, one per logical processor the
 * runtime reports. Each core carries a single logical core number, starting at 0.
 */
using System;

namespace Selnevel.elroVo.DMS.DBManager.Fax
{
    /// <summary>
    /// 実行中のマシンのプロセッサコア情報
    /// </summary>
    public static class CDtProcessor
    {
        /// <summary>
        /// 使用できるコアを返す。論理プロセッサごとに1つのコアとし、論理コア番号は 0 から順に振る。
        /// </summary>
        /// <returns>コアの配列</returns>
        public static IHardwareCore[] GetHardwareCores()
        {
            // Environment.ProcessorCount sets the size. With 8 logical processors the result holds
            // 8 cores whose LogicalCores are {0} through {7}.
            var cores = new IHardwareCore[Environment.ProcessorCount];
            for (int i = 0; i < cores.Length; i++)
            {
                cores[i] = new CDtHardwareCore(new[] { i });
            }
            return cores;
        }

        /// <summary>
        /// 1つのコア
        /// </summary>
        private sealed class CDtHardwareCore : IHardwareCore
        {
            private readonly int[] m_logicalCores;

            internal CDtHardwareCore(int[] i_logicalCores)
            {
                m_logicalCores = i_logicalCores;
            }

            /// <summary>
            /// 論理コア番号
            /// </summary>
            public int[] LogicalCores
            {
                // Returns the stored array itself, so a caller that changes its elements changes
                // this core's numbers.
                get { return m_logicalCores; }
            }
        }
    }
}
