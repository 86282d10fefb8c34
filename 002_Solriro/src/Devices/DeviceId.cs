/*
 * Identifies a device by a 12-byte code, a 16-bit wdCode, a MAC string, or a mix of these; each
 * constructor fills a different set and sets Type. Equality, hashing and CodeString each choose
 * between the MAC and the byte code based on which fields are set. Type, deviceCode, wdCode and
 * macAddress are the serialized members.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

namespace Solriro.Devices
{
	[Serializable]
	[DataContract]
	public class DeviceId {

        public enum Types { Wd, Solriro, Mock };

		// デバイスの種別
		[DataMember]
		public Types Type { get; set; }

		// WDCodeから取得した機種ID (Solriro ID の場合はUIDから取得)
		public ushort ProductId {
			// With wdCode 0, the first two code bytes are read high byte first on a little-endian
			// host: 0x04,0x01 gives 0x0401.
			get {
               if (wdCode == 0)
                    return BitConverter.ToUInt16(new byte[] { deviceCode[1], deviceCode[0] }, 0);
               else
                   return wdCode;
            }
		}

		// デバイス識別子
		public string CodeString {
			get {
				// Device IDが全て０なら本体MACアドレスを使用
				int checkNum = 0;
				foreach(int code in this.deviceCode) {
					checkNum += code;
				}
				// A Wd id with a MAC, or a Mock id whose code bytes sum to zero, uses the MAC
				// without dashes. Otherwise the code becomes uppercase hex, two digits per byte,
				// so 12 bytes give 24 digits.
				if ((Type == Types.Wd && macAddress != null) ||
                   (Type == Types.Mock && checkNum == 0)) {
                    return macAddress.Replace("-","");
				} else {
                    return BitConverter.ToString(deviceCode).Replace("-", "");

                }
			}
		}
  
		// ネットワークモジュールのシリアル番号。Conetのみ
		public string SerialNumber {
			get {
				string serial = string.Empty;
				// Bytes 4 to 11 become characters, with zero bytes skipped; this needs a code of
				// at least 12 bytes.
				for(int i = 4 ; i < 12 ; i++) {
					char ch = Convert.ToChar(deviceCode[i]);
					if (ch != 0)
						serial += ch.ToString();
				}
                return serial.ToString();
			}
		}

		// WD, Conet両方
		[DataMember]
		private byte[] deviceCode = new byte[12];

		// WDのみ
		[DataMember]
		private UInt16 wdCode;

		// Solriro, WD(WEB)
		[DataMember]
		private string macAddress;

		public DeviceId(byte[] deviceCode) {
			Type = Types.Solriro;
			this.deviceCode = deviceCode;
			wdCode = 0;
			macAddress = string.Empty;
		}

		public DeviceId(UInt16 wdCode, string macAddress) {
			Type = Types.Wd;
			this.wdCode = wdCode;
			this.macAddress = macAddress;
		}

        public DeviceId(UInt16 wdCode, byte[] serialNumber)
        {
            Type = Types.Wd;
            this.wdCode = wdCode;

            // デバイスIDを作る
            // 5-6バイト目にWDCode(機種コード) ０を除く
            var uids = BitConverter.GetBytes(wdCode);
            for (int i = 0; i < uids.Length; i++ )
            {
                deviceCode[i] = uids[i];
            }

            // シリアルナンバーを12バイトの後方から詰めて、バイト配列に格納する
            for (int i = 0; i < serialNumber.Length; i++)
            {
                deviceCode[deviceCode.Length - serialNumber.Length + i] = serialNumber[i];
            }

        }

		/// <summary>
		/// Only the left operand's wdCode picks the rule. Zero compares the byte codes by content,
		/// and any exception there gives false; nonzero compares MACs, or byte codes when the left
		/// MAC is null.
		/// </summary>
		public static bool operator == (DeviceId id1, DeviceId id2) {
			if (ReferenceEquals(id1, null) || ReferenceEquals(id2, null))
				return ReferenceEquals(id1, id2);
			bool result = true;
			// Type.Wdの場合deviceCodeが定義されないため
			if (id1.wdCode == 0) {
				try {
					if (id1.deviceCode.Length != id2.deviceCode.Length)
						result = false;
					for (int i = 0 ; i < id1.deviceCode.Length ; i++) {
						if (id1.deviceCode.GetValue(i) != id2.deviceCode.GetValue(i))
							result = false;
					}
					result = id1.deviceCode.SequenceEqual(id2.deviceCode);
				} catch(Exception) {
					result = false;
				}
			} else {
				result = id1.macAddress != null ? id1.macAddress.Equals(id2.macAddress) : id1.deviceCode.SequenceEqual(id2.deviceCode);
			}
			return result;
		}

		/// <summary>
		/// The result is always !(id1 == id2): a null id1 makes the first access throw, and the
		/// catch returns the same answer.
		/// </summary>
		public static bool operator != (DeviceId id1, DeviceId id2) {
			bool result = true;

			try {
				if (id1.deviceCode.Length != id2.deviceCode.Length)
					result = true;
				for (int i = 0 ; i < id1.deviceCode.Length ; i++) {
					if (id1.deviceCode.GetValue(i) != id2.deviceCode.GetValue(i))
						result = true;
				}
				result = !(id1 == id2);
			} catch(Exception) {
				result = !(id1 == id2);
			}

			return result;
		}

		/// <summary>
		/// Follows the same split as ==, otherwise folding bytes as hash*31+b from 17; bytes 1,2
		/// would give (17*31+1)*31+2 = 16370, and overflow wraps.
		/// </summary>
		public override int GetHashCode() {
			if (wdCode != 0 && macAddress != null)
				return macAddress.GetHashCode();
			int hash = 17;
			foreach (byte b in deviceCode)
				hash = hash * 31 + b;
			return hash;
		}

		public override bool Equals(object obj) {
			// A non-DeviceId argument makes devId null, and == then returns false.
			DeviceId devId = obj as DeviceId;
			if (obj == null)
				return false;
			return this == devId;
		}

    }

}
