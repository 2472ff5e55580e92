/*
 * Lists the open modes (none, read-only and read-write), numbered zero to two.
 */
namespace Selnevel {
  namespace elroVo {
    namespace Common {
      namespace BinderTK {
        public enum DtOpenMode {
          None = 0,
          ReadOnly = 1,
          ReadWrite = 2
        }
      }
    }
  }
}
