namespace Selnevel {
  namespace elroVo {
    namespace Common {
      namespace BinderTK {
        /// <summary>
        /// None is 0, so an unset field or default(DtEncryptionLevel) means no encryption.
        /// </summary>
        public enum DtEncryptionLevel {
          EncryptionLevelNone = 0,
          EncryptionLevel3DES = 1,
          EncryptionLevelAES128 = 2,
          EncryptionLevelAES256 = 3,
          /// <summary>
          /// RC4, 40-bit key: the level new binder password settings start with.
          /// </summary>
          RC40BitEncryption = 4
        }
      }
    }
  }
}
