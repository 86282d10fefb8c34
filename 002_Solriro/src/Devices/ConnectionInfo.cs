/*
 * Describes how a device is reached: a link type, the Ethernet options for network links, and the
 * port name for virtual COM links.
 */
namespace Solriro.Devices
{
    [System.Serializable]
    public class ConnectionInfo
    {
        [System.Flags]
        public enum Types
        {
            Ether,
            USB,
            VirtualCom,
            RS232C
        }

        /// <summary>
        /// Ether is the first member, so a new ConnectionInfo defaults to Ether until Type is set.
        /// </summary>
        public ConnectionInfo.Types Type { get; set; }

        public EthernetOptions Ethernet { get; set; }

        public string VirtualComName { get; set; }
    }
}
