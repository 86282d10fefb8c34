/*
 * Creates Device objects by passing every argument unchanged to the Device constructor. The class
 * has no access modifier, so it is internal to its assembly. productName defaults to an empty
 * string.
 */
namespace Solriro.Devices
{
    class DeviceFactory
    {
        public static Device CreateDevice(DeviceId id,
            GroupId groupId,
            string name,
            ConnectionInfo connectionInfo,
            string version,
            string password,
            DeviceStatus status,
            LeafStatus leaf,
            string productName = "")
        {
            return new Device(id, groupId, name, connectionInfo, version, 
                              password, status, leaf, productName);
        }
    }
}
