/*
 * Represents one discovered or configured device: its identity, group, connection details,
 * firmware version, password, status values and product. The constructor resolves the Product
 * through ProductManager from the product id inside DeviceId. Product is not a DataMember, so a
 * data-contract round trip does not carry it. MockReflesh can resolve it again from DeviceId.
 */
namespace Solriro.Devices
{
    using System;
    using System.Runtime.Serialization;
    using Solriro.Drivers;
    using Microsoft.Win32;
    using System.Security.Permissions;

    [System.Serializable]
    [DataContract]
    public class Device
    {
        #region PublicMethods

        public Device(DeviceId id,
            GroupId groupId,
            String name,
            ConnectionInfo connectionInfo,
            String version,
            String password,
            DeviceStatus status,
            LeafStatus leaf,
            String productName = "")
        {
            this.DeviceId = id;
            // Product is looked up once here from the id's product id. It is not updated if
            // DeviceId changes later.
            this.Product = ProductManager.GetProductFrom(id.ProductId);
            this.GroupId = groupId;
            this.Name = name;
            this.ConnectionInfo = connectionInfo;
            this.FirmwareVersion = version;
            this.Password = password;
            this.Status = status;
            this.LeafStatus = leaf;
            this.ProductName = productName;
        }

        public override string ToString()
        {
            return "Type :" + DeviceId.Type
                + ", Name :" + Name
                + ", Product :" + ((Product != null) ? Product.Name : string.Empty);
        }
        #endregion

        #region Properties
        [DataMember]
        public DeviceId DeviceId { get; protected set; }

        public Product Product { get; protected set; }

        [DataMember]
        public GroupId GroupId { get; protected set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public ConnectionInfo ConnectionInfo { get; protected set; }

        /// <summary>
        /// The constructor never assigns this property. It stays null unless a derived class sets
        /// it, and connection code reads Ethernet settings from ConnectionInfo.Ethernet instead.
        /// </summary>
        [DataMember]
        public EthernetOptions EthernetOptions { get; protected set; }

        [DataMember]
        public String FirmwareVersion { get; protected set; }

        [DataMember]
        public String Password { get; set; }

        [DataMember]
        public DeviceStatus Status { get; set; }

        [DataMember]
        public LeafStatus LeafStatus { get; set; }

        [DataMember]
        public byte[] WdRawData { get; set; }

        [DataMember]
        public string ProductName { get; set; }
        #endregion

        /// <summary>
        /// Re-runs the constructor's product lookup against the current DeviceId, for example after
        /// deserialization has left Product unset.
        /// </summary>
        public void MockReflesh()
        {
            this.Product = ProductManager.GetProductFrom(this.DeviceId.ProductId);
        }
    }
}
