/*
 * Base for session key policies that are read from XML through deserialize.
 * createSessionKeySecurityInstance returns a DH policy for exactly "DH" and null for anything
 * else, including a different letter case.
 */
using System.Xml;


namespace Selnevel.elroVo.Backend.WLS.WCFAccess.POLICY
{
    public    abstract class SessionKeySecurityPolicy : IXmlData
    {
       public const string SESSION_KEY_SECURITY_ALGORITHM = "Algorithm";
       public abstract string getAlgorithm();

       public static SessionKeySecurityPolicy createSessionKeySecurityInstance(string algorithm)
       {
           SessionKeySecurityPolicy	result = null;

           if (algorithm == SessionKeySecurityDHPolicy.ALGORITHM_ID)
           {
               result = new SessionKeySecurityDHPolicy();
           }     

            return result;
       }

       public abstract void serialize(XmlDocument xmlDoc, XmlElement parent);
       public abstract void deserialize(XmlElement xmlNode);

   }
}
