/*
 * Finds devices by broadcasting a search command to UDP port 9090, collecting replies for about
 * one second, and building one Device per distinct MAC address from each parsed reply. Replies
 * whose product id equals SUPPORT_MODEL_ID and whose second revision byte has its low bit set are
 * recorded in readCommSupportedDevs with their raw MAC bytes. After the search socket is closed,
 * GetMarkerName reads that map and sends a separate broadcast for each recorded device to replace
 * its name. The map is an instance field filled by GetDevices and read by GetMarkerName.
 */
namespace Solriro.Commands
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Solriro.Devices;


    internal class EthernetSearch
    {
        private const int SUPPORT_MODEL_ID = 0x38;
        
        /// <summary>
        /// WDに対してConfig WDCの情報関連のコマンドを送信し、デバイスの検索を行う
        /// </summary>
        public List<Device> GetDevices(EthernetSearchOptions options)
        {
            List<Device> devs = new List<Device>();

            // A null options object or a disabled flag yields an empty list with no network
            // traffic.
            if (null != options && options.UseConfigWDSearch)
            {
                Drivers.UdpConnector conn = new Drivers.UdpConnector();
                int destPort = 9090;
                // If the local socket cannot be opened, the search ends with an empty list.
                if (!conn.Open(destPort, options.LocalIp))
                {
                    return devs;
                }

                WdSearchCommand command = new WdSearchCommand();
                conn.Broadcast(command.GetBytes());

                // Ten 100 ms waits give devices about one second to answer; every reply received
                // is kept in conn.RecivedData.
                for (int i = 0; i < 10; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    conn.Receive();
                }

                List<string> foundMacAddr = new List<string>();

                foreach (byte[] packet in conn.RecivedData)
                {
                    if(command.ValidResponse(packet))
                    {
                        command.SetResponse(packet);
                        // A device that answers more than once is added only once; its first valid
                        // reply wins.
                        if (!foundMacAddr.Contains(command.MacAddress))
                        {
                            foundMacAddr.Add(command.MacAddress);
                            DeviceId devId = new DeviceId((ushort)command.WDCode,
                                System.Text.Encoding.ASCII.GetBytes(command.SerialNumber));
                            GroupId gid = null;
                            ConnectionInfo conInfo = new ConnectionInfo();
                            conInfo.Ethernet = new EthernetOptions();
                            conInfo.Ethernet.InterfaceIpAddress = options.LocalIp;
                            conInfo.Ethernet.Dhcp = command.Dhcp;
                            conInfo.Ethernet.MacAddress = command.MacAddress;
                            conInfo.Ethernet.IpAddress = command.IpAddress;
                            conInfo.Ethernet.SubnetMask = command.SubnetMask;
                            conInfo.Ethernet.Gateway = command.Gateway;
                            conInfo.Ethernet.Port1 = command.Port1;
                            conInfo.Ethernet.Port2 = command.Port2;

                            conInfo.Type = ConnectionInfo.Types.Ether;

                            DeviceStatus stat = new DeviceStatus();
                            LeafStatus lstat = new LeafStatus();

                            // ステータスの骨格を作るためにここで設定しているだけで、実際のステータス値は表示毎に更新する
                            stat.Mode = DeviceStatus.ModeTypes.Undefined;
                            stat.Error = DeviceStatus.ErrorTypes.Undefined;
                            stat.PushInfo = DeviceStatus.PushInfoTypes.Undefined;
                            stat.ToolCtrl = DeviceStatus.ToolCtrlTypes.Undefined;

                            string ver = command.Version;
                            string name = command.UnitName;
                            if (SUPPORT_MODEL_ID == devId.ProductId)
                            {
                                // iQWAVE-M(0x38)の場合、Escapeコマンドによりマーカー名の取得をするため、初期値として空文字を設定しておく
                                name = string.Empty;

                                // また、ファームが旧バージョン判定のものは、マーカーカスタマイズできないので、コマンド対象から除外する
                                if ((command.Rev is byte[]) && (0 != ((command.Rev[1]) & 0x01)))
                                {
                                    // The version string is built from the version and revision
                                    // bytes, e.g. Ver {1, 2} with Rev[0] = 3 gives "1.2.03".
                                    ver = string.Concat(command.Ver[0].ToString(), ".", command.Ver[1].ToString(), ".", command.Rev[0].ToString("00"));
                                    ((Hashtable)readCommSupportedDevs).Add(command.MacAddress, command.ByteMacAddress);

                                }
                            }

                            Device dev = DeviceFactory.CreateDevice(devId, gid, name,
                                conInfo, ver, "PASSWORD",
                                stat, lstat, command.ProductName);
                            dev.WdRawData = command.WdRawData;
                            devs.Add(dev);
                        }
                    }
                }
                // The search socket is closed before the marker-name queries, which each open
                // their own connection.
                conn.Close();
                conn.Clear();

                if (0 < ((Hashtable)readCommSupportedDevs).Count)
                {
                    GetMarkerName(options, devs);
                }
            }
            return devs;
        }

        private Hashtable readCommSupportedDevs = new Hashtable();

        /// <summary>
        /// For each listed device that is in the map, this opens a connection, broadcasts a read
        /// request built from its MAC bytes, and waits up to about one second, stopping as soon as
        /// any reply arrives. Only a reply whose MAC matches the device renames it; otherwise the
        /// name stays the empty string set during the search.
        /// </summary>
        private void GetMarkerName(EthernetSearchOptions options, List<Device> devs)
        {
            foreach (Device dev in devs)
            {
                if (readCommSupportedDevs.ContainsKey(dev.ConnectionInfo.Ethernet.MacAddress))
                {
                    byte[] mac = (byte[])readCommSupportedDevs[dev.ConnectionInfo.Ethernet.MacAddress];

                    Drivers.UdpConnector conn = new Drivers.UdpConnector();
                    int destPort = 9090;
                    if (!conn.Open(destPort, options.LocalIp))
                    {
                        // An open failure stops the loop, so this device and any later devices
                        // keep their empty names.
                        return;
                    }

                    WdCommReadCommandLpgs command = new WdCommReadCommandLpgs();
                    conn.Broadcast(command.GetBytes(mac));

                    for (int i = 0; i < 10; i++)
                    {
                        System.Threading.Thread.Sleep(100);
                        conn.Receive();
                        if (0 < conn.RecivedData.Count)
                        {
                            break;
                        }
                    }

                    foreach (byte[] packet in conn.RecivedData)
                    {
                        if (command.ValidResponse(packet))
                        {
                            command.SetResponse(packet);
                            // A broadcast may draw replies from other devices, so the MAC is
                            // compared before the name is taken.
                            if (dev.ConnectionInfo.Ethernet.MacAddress.Equals(command.MacAddress))
                            {
                                dev.Name = command.MarkerName;
                                break;
                            }
                        }
                    }
                    conn.Close();
                    conn.Clear();
                }
            }
        }
    }
}
