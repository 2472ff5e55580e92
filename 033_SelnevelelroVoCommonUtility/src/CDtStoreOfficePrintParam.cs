/*
 * Holds two settable strings, Executor and Arguments, with no validation or behaviour.
 */
namespace Selnevel.elroVo.Common.Utility {
    /// <summary>
    /// 印刷情報
    /// </summary>
    public class CDtStoreOfficePrintParam {

        public string Executor { get; set; }

        public string Arguments { get; set; }

    }
}
