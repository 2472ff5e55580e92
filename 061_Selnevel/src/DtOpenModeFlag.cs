/*
 * Repeats DtOpenMode's three values and numbers as a separate type.
 */
namespace Selnevel {
  namespace elroVo {
    namespace Common {
      namespace BinderTK {
        public enum DtOpenModeFlag {
          None = 0,
          ReadOnly = 1,
          ReadWrite = 2
        }
      }
    }
  }
}
