/*
 * Holds four device status fields, each an enum serialized as a data member.
 */
using System;
using System.Runtime.Serialization;

namespace Solriro.Devices
{
	[Serializable]
	[DataContract]
    public class DeviceStatus
	{
		/// <summary>
		/// Values are the character codes of ASCII digits, so a byte holding '1' casts to Stopped;
		/// every enum here ends with Undefined as its highest digit.
		/// </summary>
		public enum ModeTypes {
			Running = (byte)'0',
			Stopped = (byte)'1',
			Undefined = (byte)'2',		
		};
		[DataMember]
		public ModeTypes Mode { get; set; }

		public enum ErrorTypes {
			Alarm = (byte)'0',
			Error = (byte)'1',
			Warning = (byte)'2',
			Ok = (byte)'3',		
			Undefined = (byte)'4',
		}
		[DataMember]
		public ErrorTypes Error { get; set; }

		public enum PushInfoTypes {
			Available = (byte)'0',  // 使用可能
			Unavailable = (byte)'1',// 使用不可
			Undefined = (byte)'2',		
		};
		[DataMember]
		public PushInfoTypes PushInfo { get; set; }

		public enum ToolCtrlTypes {
			Unlocked = (byte)'0',
			Locked = (byte)'1',
			Undefined = (byte)'2',		
		};
		[DataMember]
		public ToolCtrlTypes ToolCtrl { get; set; }
	}
}
