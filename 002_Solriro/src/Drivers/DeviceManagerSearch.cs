/*
 * Finds USB virtual COM devices for the SF-C20 and SF-4D by scanning every Plug and Play entity
 * through WMI. It keeps an entity only when its DeviceID contains both the vendor and product
 * markers for one of the two models. MakeDevice then reads the COM port name from the entity's
 * caption and builds a 12-byte DeviceId from the model's two product bytes and the serial text.
 * Entities whose caption has no parenthesised port name are skipped.
 */
using Solriro.Devices;
using System.Collections.Generic;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
namespace Solriro.Drivers
{
    public class DeviceManagerSearch
    {
        /// <summary>
        /// SF-C20のプロダクトID
        /// </summary>
        const byte SFC20_PRODUCT_ID1 = 0x04;
        const byte SFC20_PRODUCT_ID2 = 0x01;
        const string SFC20_PID = "PID_4207";
        const string SFC20_VID = "VID_04DA";
        const string SFC20_PRODUCT_NAME = "SF-C20";

        /// <summary>
        /// SF-4Dのプロダクトid
        /// </summary>
        const byte SF4D_PRODUCT_ID1 = 0x04;
        const byte SF4D_PRODUCT_ID2 = 0x02;
        const string SF4D_PID = "PID_4208";
        const string SF4D_VID = "VID_04DA";
        const string SF4D_PRODUCT_NAME = "SF-4D";

        /// <summary>
        /// デバイスマネージャから仮想COM一覧を取得する。
        /// </summary>
        public IList<Device> GetDevices()
        {
            // Win32_PnPEntity lists all Plug and Play devices, not only serial ports, so the loop
            // below filters them by their DeviceID text.
            ManagementClass mc = new ManagementClass("Win32_PnPEntity");
            IList<Device> solriroDeviceList = new List<Device>();

            foreach (ManagementObject aMO in mc.GetInstances())
            {

                string deviceId = (string)aMO.GetPropertyValue("DeviceID");
                // The match is a plain substring test on the DeviceID, for example
                // "USB\VID_04DA&PID_4207\XYZ123" for an SF-C20.
                if (deviceId.Contains(SFC20_VID) && deviceId.Contains(SFC20_PID))
                {
                    Device device = MakeDevice(aMO, deviceId, SFC20_PRODUCT_ID1, SFC20_PRODUCT_ID2, SFC20_PRODUCT_NAME);
                    if (device != null)
                    {
                        solriroDeviceList.Add(device);
                    }
                }
                else if (deviceId.Contains(SF4D_VID) && deviceId.Contains(SF4D_PID))
                {
                    Device device = MakeDevice(aMO, deviceId, SF4D_PRODUCT_ID1, SF4D_PRODUCT_ID2, SF4D_PRODUCT_NAME);
                    if (device != null)
                    {
                        solriroDeviceList.Add(device);
                    }
                    
                }
            }
            return solriroDeviceList;
        }

        private Device MakeDevice(ManagementObject aSerialPort, string deviceId, byte  productId1, byte productId2, string productName)
        {
            string comDesc = (string)aSerialPort.GetPropertyValue("Caption");
            // Takes the text inside the first pair of parentheses, so the caption "USB Serial
            // Device (COM5)" gives "COM5".
            Regex regal = new Regex(@"\((.*?)\)");
            MatchCollection regMatch = regal.Matches(comDesc);

            if (regMatch.Count <= 0)
                return null;

            // The DeviceID must have at least three backslash-separated parts, and the third part
            // must have at least six ASCII characters. Otherwise the indexing below throws. For
            // "USB\VID_04DA&PID_4207\XYZ123" the serial part is "XYZ123".
            string[] deviceArray = deviceId.Split('\\');
            byte[] serialNoData = Encoding.ASCII.GetBytes(deviceArray[2]);

            // Layout: bytes 0–1 hold the product id pair, bytes 2–5 stay zero, and bytes 6–11 hold
            // the first six serial characters.
            byte[] idData = new byte[12];

            idData[0] = productId1;
            idData[1] = productId2;

            for (int i = 6; i < 12; i++)
            {
                idData[i] = serialNoData[i - 6];
            }
            DeviceId id = new DeviceId(idData);

            ConnectionInfo connectionInfo = new ConnectionInfo();
            connectionInfo.Type = ConnectionInfo.Types.VirtualCom;
            connectionInfo.VirtualComName = regMatch[0].Groups[1].Value;

            // The model name becomes the device name. Version and password are fixed strings, and
            // status and leaf status are null.
            return DeviceFactory.CreateDevice(id, GroupId.Empty, productName, connectionInfo, "x.xx", "PASSWORD", null, null);
        }
    }
}
