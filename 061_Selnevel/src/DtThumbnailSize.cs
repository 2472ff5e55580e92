/*
 * Lists four thumbnail sizes, from 16 to 256, with each member's numeric value equal to its size.
 */
namespace Selnevel {
  namespace elroVo {
    namespace Common {
      namespace BinderTK {
        public enum DtThumbnailSize {
          Size16 = 16,
          Size48 = 48,
          Size96 = 96,
          Size256 = 256
        }
      }
    }
  }
}
