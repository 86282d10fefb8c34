/*
 * Builds the three-byte read request (0x88, SetRead, 0) and parses the device's reply into
 * wdResult, whose properties expose the MAC, unit name, password, DHCP mode, IP settings, two
 * serial-port settings blocks and a delay byte. A packet should pass ValidResponse before it goes
 * to SetResponse, because SetResponse indexes the buffer without bounds checks and ValidResponse
 * confirms the buffer is long enough for the whole layout. Multi-byte fields are read with
 * BitConverter in host order, and the IP properties byte-swap them before formatting.
 */
namespace Solriro.Commands
{
    using System;
    using System.Text;

    internal class WdCommReadCommand : WdCommand
    {
        public enum BiginningCode : int
        {
            STX = 0x00,
            NoneSTX = 0x01
        };
                
        public enum ComMode : int
        {
            TCP = 0x00,
            UDP = 0x01
        }
                
        /// <summary>
        /// The codes do not follow baud order: 0x00 is 115200 while 0x01 is 9600.
        /// </summary>
        public enum ComSpeed : int
        {
            br115200 = 0x00,
            br9600 = 0x01,
            br2400 = 0x02,
            br4800 = 0x03,
            br19200 = 0x04,
            br38400 = 0x05,
            br57600 = 0x06,
        }
        
        public enum FlowControl : int
        {
            Xon_Xoff = 0x00,
            Hardware = 0x01,
            None = 0x02,
        }
                
        public enum TerminationCode : int
        {
            CR = 0x00,
            CR_LF = 0x01,
            None = 0x02,
        }
                
        /// <summary>
        /// Settings for one serial port as parsed from a reply; each enum field comes from a single
        /// byte on the wire even though the enums are int-based.
        /// </summary>
        public struct TWdCom
        {
            public ComMode comMode;
            public byte clientConnection;
            public UInt16 listenPort;
            public UInt16 disconnectTimeForServer;
            public UInt32 ipAddressForDevice;
            public UInt16 portForDevice;
            public UInt16 sourcePort;
            public UInt16 disconnectTimeForClient;
            public UInt16 retryInterval;
            public ComSpeed comSpeed;
            public UInt32 determinationTime;
            public byte checkedData;
            public BiginningCode biginningCode;
            public TerminationCode terminationCode;
            public FlowControl flowControl;
            public UInt16 receiveTimeout;
        }
               
        protected struct TWdCommReadCommand 
        {
            public WdCommand.TWdHeader wdHeader;
        }
       
        protected struct TWdCommReadResult 
        {
            public WdCommand.TWdHeader wdHeader;
            public byte[] macAddress;
            public byte unitNameLength;
            public string unitName;
            public byte passwordLength;
            public string password;
            public byte dhcp;
            public uint ipAddress;
            public uint subnetMask;
            public uint gateway;
            public TWdCom com1;
            public TWdCom com2;
            public byte delay;
        }
        
        private TWdCommReadCommand wdCommand;
        private TWdCommReadResult wdResult;

        public WdCommReadCommand()
        {
            this.wdCommand.wdHeader.header       = 0x88;
            this.wdCommand.wdHeader.command      = WdCommand.WdCommandCode.SetRead;
            this.wdCommand.wdHeader.extended     = 0;
        }
               
        public byte WdErrorCode
        {
            // The device's error code comes from the third header byte of the reply.
            get { return this.wdResult.wdHeader.extended; }
        }

        public string MacAddress
        {
             get 
            {
                // This is valid only after SetResponse; before that, macAddress is null.
                return EthernetCommon.ConvMacAddr(wdResult.macAddress);
            }
        }


        public string UnitName
        {
            get { return this.wdResult.unitName; }
        }

        public string Password
        {
            get { return this.wdResult.password; }
        }

        public Devices.EthernetOptions.DhcpMode Dhcp
        {
            // The raw byte is cast unchecked, so values outside DhcpMode pass through.
            get { return (Devices.EthernetOptions.DhcpMode) this.wdResult.dhcp; }
        }

        public string IpAddress
        {
            get 
            {
                UInt32 ip = EthernetCommon.SwapUS32(wdResult.ipAddress);
                return EthernetCommon.ConvIp(ip);
            }
        }

        public string SubnetMask
        {
            get
            {
                UInt32 sm =  EthernetCommon.SwapUS32(wdResult.subnetMask);
                return EthernetCommon.ConvIp(sm);
            }
        }

        public string Gateway
        {
            get
            {
                UInt32 gw = EthernetCommon.SwapUS32(wdResult.gateway);
                return EthernetCommon.ConvIp(gw);
            }
        }

        public TWdCom Com1
        {
            get
            {
                // The struct is returned by value, so changing the result does not change
                // wdResult.
                return this.wdResult.com1;
            }
        }

        public TWdCom Com2
        {
            get
            {
                return this.wdResult.com2;
            }
        }

        public byte Delay
        {
            get
            {
                return this.wdResult.delay;
            }
        }

        public override bool ValidResponse(byte[] response)
        {
            if (response == null || response.Length < 3)
                return false;

            if (response[0] != 0x88)
                return false;

            // 0xD0 is the command byte the device uses for a read reply.
            if (response[1] != 0xD0)
                return false;

            return HasCompleteBody(response);
        }

        private static bool HasCompleteBody(byte[] response)
        {
            // Index 9 follows the 3 header bytes and the 6 MAC bytes.
            const int unitNameLengthIndex = 9;
            const int fixedLength = 78;

            if (response.Length <= unitNameLengthIndex)
                return false;

            int unitNameLength = response[unitNameLengthIndex];
            // One byte is skipped after the unit name, matching the skip in SetResponse.
            int passwordLengthIndex = unitNameLengthIndex + 1 + unitNameLength + 1;
            if (response.Length <= passwordLengthIndex)
                return false;

            int passwordLength = response[passwordLengthIndex];
            // The 78 fixed bytes are 25 for header, MAC, both length bytes, the skipped byte, DHCP
            // and three IPs, 26 for each serial block and 1 for delay. Example: a 4-byte name with
            // no password needs at least 82 bytes.
            return response.Length >= fixedLength + unitNameLength + passwordLength;
        }

        public override byte[] GetBytes()
        {
            byte[] bytes = new byte[1500];

            int index = 0;
            bytes[index++] = this.wdCommand.wdHeader.header;
            bytes[index++] = (byte)this.wdCommand.wdHeader.command;
            bytes[index++] = this.wdCommand.wdHeader.extended;

            // The 1500-byte buffer is trimmed to the 3 header bytes actually written.
            Array.Resize<byte>(ref bytes, index);
            return bytes;
        }


        public override void SetResponse(byte[] response)
        {
            int index = 0;

            wdResult.wdHeader.header = response[index++];
            wdResult.wdHeader.command = (WdCommand.WdCommandCode)response[index++];
            wdResult.wdHeader.extended = response[index++];

            wdResult.macAddress = new byte[6];
            Array.Copy(response, index, wdResult.macAddress, 0, 6);
            index += 6;

            wdResult.unitNameLength = response[index++];
            wdResult.unitName = EthernetCommon.GetString(response, index, wdResult.unitNameLength);
            index += wdResult.unitNameLength;
            // This skips the unused byte between the unit name and the password length, which
            // HasCompleteBody also accounts for.
            index++;

            wdResult.passwordLength = response[index++];
            wdResult.password = EthernetCommon.GetString(response, index, wdResult.passwordLength);
            index += wdResult.passwordLength;

            wdResult.dhcp = response[index++];

            wdResult.ipAddress = BitConverter.ToUInt32(response, index);
            index += 4;

            wdResult.subnetMask = BitConverter.ToUInt32(response, index);
            index += 4;

            wdResult.gateway = BitConverter.ToUInt32(response, index);
            index += 4;

            wdResult.com1.comMode = (ComMode)(response[index++]);
            wdResult.com1.clientConnection = response[index++];

            wdResult.com1.listenPort = BitConverter.ToUInt16(response, index);
            index += 2;
            wdResult.com1.disconnectTimeForServer = BitConverter.ToUInt16(response, index);
            index += 2;
            wdResult.com1.ipAddressForDevice = BitConverter.ToUInt32(response, index);
            index += 4;
            wdResult.com1.portForDevice = BitConverter.ToUInt16(response, index);
            index += 2;
            wdResult.com1.sourcePort = BitConverter.ToUInt16(response, index);
            index += 2;
            wdResult.com1.disconnectTimeForClient = BitConverter.ToUInt16(response, index);
            index += 2;
            wdResult.com1.retryInterval = BitConverter.ToUInt16(response, index);
            index += 2;

            wdResult.com1.comSpeed = (ComSpeed)(response[index++]);
            // Only one byte is read here even though the field is 32-bit.
            wdResult.com1.determinationTime = response[index++];
            wdResult.com1.checkedData = response[index++];
            wdResult.com1.biginningCode = (BiginningCode)(response[index++]);
            wdResult.com1.terminationCode = (TerminationCode)(response[index++]);
            wdResult.com1.flowControl = (FlowControl)(response[index++]);

            wdResult.com1.receiveTimeout = BitConverter.ToUInt16(response, index);
            index += 2;

            wdResult.com2.comMode = (ComMode)(response[index++]);
            wdResult.com2.clientConnection = response[index++];

            wdResult.com2.listenPort = BitConverter.ToUInt16(response, index);
            index += 2;
            wdResult.com2.disconnectTimeForServer = BitConverter.ToUInt16(response, index);
            index += 2;
            wdResult.com2.ipAddressForDevice = BitConverter.ToUInt32(response, index);
            index += 4;
            wdResult.com2.portForDevice = BitConverter.ToUInt16(response, index);
            index += 2;
            wdResult.com2.sourcePort = BitConverter.ToUInt16(response, index);
            index += 2;
            wdResult.com2.disconnectTimeForClient = BitConverter.ToUInt16(response, index);
            index += 2;
            wdResult.com2.retryInterval = BitConverter.ToUInt16(response, index);
            index += 2;

            wdResult.com2.comSpeed = (ComSpeed)(response[index++]);
            wdResult.com2.determinationTime = response[index++];
            wdResult.com2.checkedData = response[index++];
            wdResult.com2.biginningCode = (BiginningCode)(response[index++]);
            wdResult.com2.terminationCode = (TerminationCode)(response[index++]);
            wdResult.com2.flowControl = (FlowControl)(response[index++]);

            wdResult.com2.receiveTimeout = BitConverter.ToUInt16(response, index);
            index += 2;

            // The reply ends with the delay byte at offset 77 + name length + password length.
            wdResult.delay = response[index++];
        }
    }
}
