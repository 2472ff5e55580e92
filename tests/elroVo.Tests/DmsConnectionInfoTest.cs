using System;
using System.IO;
using Selnevel.elroVo.DMS;
using Selnevel.iW.Common.Library.Data;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The sign-ins the connectors save per library (192 CDtDBAccessCryptAdapter over CDtDBAccessor, the user's
    /// DBFile.dat): saved for a cabinet and removed again.
    /// </summary>
    public class DmsConnectionInfoTest
    {
        /// <summary>A sign-in removed for a library whose name starts with a capital A umlaut is gone afterwards.</summary>
        [Fact]
        public void ARemovedSignInOfALibraryWithANonAsciiCapitalIsGone()
        {
            // The store is the user's own file, so it is put back as it was, whatever the outcome.
            string dbFile = CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral) + Path.DirectorySeparatorChar + "DBFile.dat";
            byte[] saved = File.Exists(dbFile) ? File.ReadAllBytes(dbFile) : null;
            try
            {
                CDtDBAccessCryptAdapter store = new CDtDBAccessCryptAdapter();
                string cabinetId = "\u00C4rchiv " + Guid.NewGuid().ToString("N");
                store.AddCache(cabinetId, "Basic", new CDtCabinetAccount { CabinetId = cabinetId, UserName = "user", Password = "secret", Domain = "" });

                store.RemoveCache(cabinetId, "Basic");

                Assert.Null(store.GetCache(cabinetId, "Basic"));
            }
            finally
            {
                if (saved != null)
                {
                    File.WriteAllBytes(dbFile, saved);
                }
                else
                {
                    File.Delete(dbFile);
                }
            }
        }
    }
}
