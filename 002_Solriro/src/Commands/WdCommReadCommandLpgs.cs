/*
 * Reads a device's identity reply. The request is the three header bytes 0x88, SetRead and 0,
 * optionally followed by a MAC. SetResponse reads the reply at fixed offsets into wdResult, which
 * the properties read, so it must run before them.
 */
using Solriro.Devices;
using System;
using System.Linq;
using System.Text;

namespace Solriro.Commands {
	class WdCommReadCommandLpgs : WdCommand {
		protected struct TWdCommReadCommand {
			public WdCommand.TWdHeader wdHeader;
		}
		protected struct TWdCommReadResult {
			public WdCommand.TWdHeader wdHeader;
			public byte[] macAddress;       // 6byte fixed
			public byte[] commVersion;      // 2byte fixed
			public byte[] respLength;       // 2byte fixed
			public byte[] markerNameLength; // 2byte fixed
			public string markerName;
		}

		private WdCommReadCommandLpgs.TWdCommReadCommand wdCommand;
		private WdCommReadCommandLpgs.TWdCommReadResult wdResult;

		public WdCommReadCommandLpgs() {
			// ----- 伝文ヘッダー -----
			wdCommand.wdHeader.header = 0x88;
			wdCommand.wdHeader.command = WdCommand.WdCommandCode.SetRead;
			wdCommand.wdHeader.extended = 0x00;
		}

		public Byte WdErrorCode { get { return wdResult.wdHeader.extended; } }
		public string MacAddress { get { return EthernetCommon.ConvMacAddr(wdResult.macAddress); } }
		public string MarkerName { get { return wdResult.markerName; } }
		/// <summary>
		/// Combines the two version bytes high byte first, then shifts left by 4 when the high
		/// nibble of the first byte is zero. Example: bytes 0x03,0x04 give 0x0304, then 0x3040.
		/// </summary>
		public ushort CommVersionValue {
			get { 
				var ver = (ushort)(wdResult.commVersion[0]);
                ver <<= 8;
                ver |= wdResult.commVersion[1];
				// たまに0x0304のように数値が来ることがある
                                if ((wdResult.commVersion[0] & 0xf0) == 0) ver <<= 4;
                return ver;
			}
		}
		// RevisionはこれでOK 4.10と表示するためには3位までしかない
		public String CommVersion { 
			// The top nibble becomes two hex digits and the low 12 bits become three: 0x3040 gives
			// "03.040" and 0x4100 gives "04.100".
			get { 
				ushort ver = this.CommVersionValue;
				String result = ((ver >> 12) & 0xf).ToString("X2") + "." + (ver & 0xFFF).ToString("X3");
				return result; 
			} 
		}

		override public bool ValidResponse(byte[] response) {
			if (response[0] != 0x88 ||
				response[1] != 0xD0) {
					return false;
			}
			return true;
		}

		public override byte[] GetBytes() {
			byte[] response = new byte[1500];
			int p = 0;
			response[p++] = wdCommand.wdHeader.header;
			response[p++] = (byte)wdCommand.wdHeader.command;
			response[p++] = wdCommand.wdHeader.extended;
			Array.Resize<byte>(ref response, p);
			return response;
		}

		/// <summary>
		/// Header followed by every byte of macAddress, so a 6-byte MAC gives a 9-byte request.
		/// </summary>
		public byte[] GetBytes(byte[] macAddress) {
			byte[] response = new byte[1500];
			int p = 0;
			response[p++] = wdCommand.wdHeader.header;
			response[p++] = (byte)wdCommand.wdHeader.command;
			response[p++] = wdCommand.wdHeader.extended;

			for (int i = 0 ; i < macAddress.Length ; i++) {
				response[p++] = macAddress[i];
			}

			Array.Resize<byte>(ref response, p);
			return response;
		}

		// 受信伝文を解析し、データを読み込む
		public override void SetResponse(byte[] response) {
			// No exception is caught here, so a reply shorter than the 15-byte fixed part throws;
			// unlike the Com5 reply, the command byte is stored unmasked.
			wdResult.wdHeader.header = response[0];
			wdResult.wdHeader.command = (WdCommand.WdCommandCode)response[1];
			wdResult.wdHeader.extended = response[2];

			wdResult.macAddress = new byte[6];
			Array.Copy(response, 3, wdResult.macAddress, 0, 6);

			wdResult.commVersion = new byte[2];
			Array.Copy(response, 9, wdResult.commVersion, 0, 2);

			wdResult.respLength = new byte[2];
			Array.Copy(response, 11, wdResult.respLength, 0, 2);

			wdResult.markerNameLength = new byte[2];
			Array.Copy(response, 13, wdResult.markerNameLength, 0, 2);
			// Reversed so that, on a little-endian host, BitConverter reads the two wire bytes
			// high byte first: 0x00,0x0A gives 10.
			Array.Reverse(wdResult.markerNameLength);

			var nameLength = BitConverter.ToUInt16(wdResult.markerNameLength, 0);
			// nameLength counts bytes of UTF-16 text, so 10 bytes give 5 characters; with 0,
			// markerName keeps its earlier value, which is null on a fresh object.
			if (nameLength > 0) {
				wdResult.markerName = Encoding.Unicode.GetString(response, 15, nameLength);
			}
		}
	}
}
