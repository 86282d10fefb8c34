/*
 * Builds a write request (0x88, SetWriteV101, 0) that carries a MAC, unit name, password, DHCP
 * flag, IP address, subnet mask, gateway and serial settings taken from WdCommReadCommandCom5
 * types. The constructor converts every string into wire form, GetBytes lays the fields out in
 * order with length prefixes for variable-length text, and an optional extended block depends on
 * com1.cmdVer. ValidResponse accepts a reply whose second byte is 0xD3, and SetResponse stores
 * only its header.
 */
namespace Solriro.Commands
{
    using System;
    using System.Text;

    internal class WdCommSettingCommandCom5 : WdCommand
    {
        protected struct TWdCommSettingCommand
        {
            public WdCommand.TWdHeader wdHeader;
            public byte[] macAddress;
            public byte[] unitName;
            public byte[] password;
            public byte dhcp;
            public uint ipAddress;
            public uint subnetMask;
            public uint gateway;
            public WdCommReadCommandCom5.TWdNetBase com1;
            public WdCommReadCommandCom5.TWdNetMode com2;
        }

        protected struct TWdCommSettingResult
        {
            public WdCommand.TWdHeader wdHeader;
        }

        private TWdCommSettingCommand wdCommand;
        private TWdCommSettingResult wdResult;

        public WdCommSettingCommandCom5(
            string macAddr,
            string unitName,
            string password,
            byte dhcp,
            string ipAddr,
            string subnetMask,
            string gateway,
            WdCommReadCommandCom5.TWdNetBase com1,
            WdCommReadCommandCom5.TWdNetMode com2)
        {
            this.wdCommand.wdHeader.header = 0x88;
            this.wdCommand.wdHeader.command = WdCommand.WdCommandCode.SetWriteV101;
            this.wdCommand.wdHeader.extended = 0;

            // The null field is created by Resize and filled with the six bytes parsed from the
            // "XX:XX:..." string.
            EthernetCommon.ConvMacAddr(macAddr, ref this.wdCommand.macAddress, 0);
            // The text is encoded as Shift-JIS; a null string becomes an empty array, so GetBytes
            // writes a zero length.
            this.wdCommand.unitName = EthernetCommon.GetBytes(unitName);
            this.wdCommand.password = EthernetCommon.GetBytes(password);
            this.wdCommand.dhcp = dhcp;
            this.wdCommand.ipAddress = EthernetCommon.SwapUS32(EthernetCommon.ConvIp(ipAddr));
            this.wdCommand.subnetMask = EthernetCommon.SwapUS32(EthernetCommon.ConvIp(subnetMask));
            this.wdCommand.gateway = EthernetCommon.SwapUS32(EthernetCommon.ConvIp(gateway));
            this.wdCommand.com1 = com1;
            this.wdCommand.com2 = com2;
        }

        #region WdCommand メンバ

        public override bool ValidResponse(byte[] response)
        {
            // Only the header bytes are checked; the rest of the reply is not inspected.
            if (response.Length < 3)
                return false;

            if (response[0] != 0x88)
                return false;

            if (response[1] != (int)0xD3)
                return false;

            return true;
        }

        public override byte[] GetBytes()
        {
            // The message is built in a 1500-byte scratch buffer and trimmed to its real length at
            // the end.
            byte[] bytes = new byte[1500];
            int index = 0;
            bytes[index++] = this.wdCommand.wdHeader.header;
            bytes[index++] = (byte)this.wdCommand.wdHeader.command;
            bytes[index++] = this.wdCommand.wdHeader.extended;

            Array.Copy(this.wdCommand.macAddress, 0, bytes, index, this.wdCommand.macAddress.Length);
            index += this.wdCommand.macAddress.Length;

            // Each length is stored in a single byte placed just before the bytes it describes.
            bytes[index++] = (byte)this.wdCommand.unitName.Length;
            Array.Copy(this.wdCommand.unitName, 0, bytes, index, this.wdCommand.unitName.Length);
            index += this.wdCommand.unitName.Length;

            bytes[index++] = (byte)this.wdCommand.password.Length;
            Array.Copy(this.wdCommand.password, 0, bytes, index, this.wdCommand.password.Length);
            index += this.wdCommand.password.Length;

            bytes[index++] = (byte)this.wdCommand.dhcp;

            byte[] ipAddress = BitConverter.GetBytes(this.wdCommand.ipAddress);
            Array.Copy(ipAddress, 0, bytes, index, ipAddress.Length);
            index += ipAddress.Length;

            byte[] subnetMask = BitConverter.GetBytes(this.wdCommand.subnetMask);
            Array.Copy(subnetMask, 0, bytes, index, subnetMask.Length);
            index += subnetMask.Length;

            byte[] gateway = BitConverter.GetBytes(this.wdCommand.gateway);
            Array.Copy(gateway, 0, bytes, index, gateway.Length);
            index += gateway.Length;

            bytes[index++] = (byte)this.wdCommand.com1.comMode;
            bytes[index++] = (byte)this.wdCommand.com1.clientConnection;

            byte[] listenPort = BitConverter.GetBytes(this.wdCommand.com1.listenPort);
            Array.Copy(listenPort, 0, bytes, index, listenPort.Length);
            index += listenPort.Length;

            byte[] disconnectTimeForServer = BitConverter.GetBytes(this.wdCommand.com1.disconnectTimeForServer);
            Array.Copy(disconnectTimeForServer, 0, bytes, index, disconnectTimeForServer.Length);
            index += disconnectTimeForServer.Length;

            byte[] ipAddressForDevice = BitConverter.GetBytes(this.wdCommand.com1.ipAddressForDevice);
            Array.Copy(ipAddressForDevice, 0, bytes, index, ipAddressForDevice.Length);
            index += ipAddressForDevice.Length;

            byte[] portForDevice = BitConverter.GetBytes(this.wdCommand.com1.portForDevice);
            Array.Copy(portForDevice, 0, bytes, index, portForDevice.Length);
            index += portForDevice.Length;

            byte[] sourcePort = BitConverter.GetBytes(this.wdCommand.com1.sourcePort);
            Array.Copy(sourcePort, 0, bytes, index, sourcePort.Length);
            index += sourcePort.Length;

            byte[] disconnectTimeForClient = BitConverter.GetBytes(this.wdCommand.com1.disconnectTimeForClient);
            Array.Copy(disconnectTimeForClient, 0, bytes, index, disconnectTimeForClient.Length);
            index += disconnectTimeForClient.Length;

            byte[] retryInterval = BitConverter.GetBytes(this.wdCommand.com1.retryInterval);
            Array.Copy(retryInterval, 0, bytes, index, retryInterval.Length);
            index += retryInterval.Length;

            bytes[index++] = (byte)this.wdCommand.com1.comSpeed;

            // The cmdVer byte is always written. When it is nonzero, the extended block from com2
            // follows; when it is zero, the message ends here.
            bytes[index++] = this.wdCommand.com1.cmdVer;
            if (this.wdCommand.com1.cmdVer != 0)
            {
                byte[] recvTimeout = BitConverter.GetBytes(this.wdCommand.com2.recvTimeout);
                Array.Copy(recvTimeout, 0, bytes, index, recvTimeout.Length);
                index += recvTimeout.Length;

                byte[] termCheckTime = BitConverter.GetBytes(this.wdCommand.com2.termCheckTime);
                Array.Copy(termCheckTime, 0, bytes, index, termCheckTime.Length);
                index += termCheckTime.Length;

                bytes[index++] = (byte)this.wdCommand.com2.comTermCode;
                bytes[index++] = (byte)this.wdCommand.com2.genTermCode;
                bytes[index++] = (byte)this.wdCommand.com2.doAnswerRcvTmo;

                // The reply-on-timeout data is prefixed with its own one-byte length.
                bytes[index++] = (byte)this.wdCommand.com2.answerRcvTmoData.Length;
                Array.Copy(this.wdCommand.com2.answerRcvTmoData, 0, bytes, index, this.wdCommand.com2.answerRcvTmoData.Length);
                index += this.wdCommand.com2.answerRcvTmoData.Length;

                bytes[index++] = this.wdCommand.com2.telnet;
            }

            Array.Resize<byte>(ref bytes, index);

            return bytes;
        }

        public override void SetResponse(byte[] response)
        {
            // A reply too short for the header is ignored, and any fields already set keep their
            // values.
            try
            {
                this.wdResult.wdHeader.header = response[0];
                // The top bit of the command byte is cleared, so a 0xD3 reply is stored as 0x53.
                this.wdResult.wdHeader.command = (WdCommand.WdCommandCode)(byte)(response[1] & 0x7F);
                this.wdResult.wdHeader.extended = response[2];
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
