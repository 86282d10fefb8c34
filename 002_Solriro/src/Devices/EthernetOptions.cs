/*
 * Serializable network settings. The constructor sets MacAddress, IpAddress, SubnetMask and
 * Gateway to empty strings, while InterfaceIpAddress starts null.
 */
using System;

using System.ComponentModel;
using System.Runtime.Serialization;

namespace Solriro.Devices
{
	[Serializable]
	[DataContract]
    public class EthernetOptions
	{
		/// <summary>
		/// Byte-backed, so a raw byte casts directly: 0, 1 and 2 map to the three names in order.
		/// </summary>
		public enum DhcpMode : byte { NotSupported = 0, Enabled, Disabled };

		[DataMember]
		public string InterfaceIpAddress { get; set; }
		[DataMember]
		public string IpAddress { get; set; }
		[DataMember]
		public string MacAddress { get; internal set; }
		[DataMember]
		public string SubnetMask { get; set; }
		[DataMember]
		[Description("ここにStringValueの説明を書きます。")]
		public string Gateway { get; set; }

		/// <summary>
		/// Browsable(false) hides this property from property-grid editors.
		/// </summary>
		[DataMember]
		[Browsable(false)]
		public DhcpMode Dhcp { get; set; }

		[DataMember]
		public UInt16 Port1 { get; set; }

		[DataMember]
		public UInt16 Port2 { get; set; }


		public EthernetOptions() {
				MacAddress = string.Empty;
				IpAddress = string.Empty;
				SubnetMask = string.Empty;
				Gateway = string.Empty;
			}
	}
}
