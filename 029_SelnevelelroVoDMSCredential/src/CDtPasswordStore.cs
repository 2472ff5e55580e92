/*
 * Builds network credentials for a cabinet path. A null account, or one whose name, password and
 * domain are all empty, yields the process's default credentials. Any other account yields a
 * NetworkCredential from its three fields.
 */
using System;
using System.Net;
using CDtArgumentException = Selnevel.elroVo.DMS.Exception.CDtArgumentException;
using IDtAccount = Selnevel.elroVo.DMS.IDtAccount;

namespace Selnevel.elroVo.DMS.Credential
{
    public static class CDtPasswordStore
    {
        private static ICredentials createCredential( IDtAccount account )
        {
            ICredentials retCredential = null;

            // Default credentials need all three fields empty; for example, an empty name with
            // password "x" still produces a NetworkCredential.
            if( null == account || (string.IsNullOrEmpty( account.UserName ) && string.IsNullOrEmpty( account.Password ) && string.IsNullOrEmpty( account.Domain ) ) )
            {
                retCredential = CredentialCache.DefaultCredentials;
            }
            else
            {
                retCredential = new System.Net.NetworkCredential( account.UserName, account.Password, account.Domain );
            }

            return retCredential;
        }

        private static void validateCabinetID( string i_cabinetId)
        {
            // Only null or empty is rejected; a whitespace-only path passes.
            if ( string.IsNullOrEmpty( i_cabinetId ) )
            {
                throw CDtArgumentException.NewInstance( "Expected cabinetID isn't null or empty,but not." );
            }
        }

        internal static ICredentials GetCredential( string i_cabinetPath, IDtAccount i_cache )
        {
            validateCabinetID( i_cabinetPath );
            return createCredential( i_cache );
        }
    }
}
