using System.Xml;
using Tiger.com.drarerio.service;

namespace Tiger
{
    /// <summary>
    /// Calls the licence and update web service. Every call returns the service's
    /// methodResponse node; a service that can't be reached throws.
    /// </summary>
    public class WSClient
    {
        public XmlNode GetLicence(string user, string pwdHash, string serialNo)
        {
            using (Service service = new Service())
            {
                return service.GetLicence(user, pwdHash, serialNo);
            }
        }

        public XmlNode CreateLicence(string user, string pwdHash, string serialNo, XmlNode licence)
        {
            using (Service service = new Service())
            {
                return service.CreateLicence(user, pwdHash, serialNo, licence);
            }
        }

        public XmlNode CheckTigerPCUpdate()
        {
            using (Service service = new Service())
            {
                return service.GetLatestTigerPC();
            }
        }

        public XmlNode CheckTigerFirmwareUpdate()
        {
            using (Service service = new Service())
            {
                return service.GetLatestTigerFirmware();
            }
        }
    }
}
