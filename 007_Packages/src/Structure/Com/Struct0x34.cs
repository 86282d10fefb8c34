/*
 * Maps block 1 of frame code 0x34. It has two flag bytes at offsets 0 and 1, a 6-byte gap, a
 * 6-byte serial number string at offsets 8 to 13, a 2-byte gap, and two more flag bytes at offsets
 * 16 and 17. SetData and GetData walk the same sequence, skipping the gaps on read and leaving
 * them zero on write.
 */
using System;

namespace Structure.Com
{
	[Serializable]
	public class Struct0x34 : BaseStruct
	{
		#region 定数

		public const byte CODE = 0x34;	// 更新実行実行

		#endregion

		#region コンストラクタ

		public Struct0x34()
		{
			Code = CODE;
		}

		#endregion

		#region ブロック1プロパティ

		///<summary>更新対象</summary>
		public byte UpdateTarget { get; set; }
	
		///<summary>シリアルNo有無チェック </summary>
		public byte NeedSerialCheck { get; set; }

		///<summary>シリアルNo.</summary>
		public string SerialNo { get; set; }

		///<summary>投光電源設定一括指示フラグ</summary>    
		public byte TokoSettingAllCH { get; set; }

		///<summary>受光回路設定一括指示フラグ</summary>    
		public byte JukoSettingAllCH { get; set; }


		#endregion

		#region 共通プロパティ

		#endregion

		#region ブロック1定数

		/// <summary>
		/// Widths in wire order, 1 + 1 + 6 + 6 + 2 + 1 + 1 = 18 bytes; the Blank members are gaps
		/// with no property.
		/// </summary>
		private enum Block1Size
		{
			UpdateTarget		= 1,
			NeedSerialCheck		= 1,
			Blank10				= 6,
			SerialNo			= 6,
			Blank22				= 2,
			TokoSettingAllCH	= 1,	
			JukoSettingAllCH	= 1,	
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 共通データを展開し、構造体にセットする
		/// </summary>
		/// <param name="data">共通データ</param>
		public override void SetData( byte[] data )
		{
			SetData( data, BlockNumber );
		}

		/// <summary>
		/// 共通データを展開し、構造体にセットする
		/// </summary>
		/// <param name="data">共通データ</param>
		/// <param name="blockNumber">ブロック番号</param>
		public override void SetData( byte[] data, byte blockNumber )
		{
			int offset = 0;

			switch( blockNumber )
			{
				case 1:
					UpdateTarget				= data[offset];
					offset++;
					NeedSerialCheck				= data[offset];
					offset++;
					// Skips offsets 2 to 7 so the serial number is read from offset 8.
					offset						+= (int)Block1Size.Blank10;		
					SerialNo					= Common.Util.ConvertUtil.ByteToStr( data, offset, (int)Block1Size.SerialNo );
					offset						+= (int)Block1Size.SerialNo;
					// Skips offsets 14 and 15; TokoSettingAllCH is then read from offset 16.
					offset						+=  (int)Block1Size.Blank22;
					TokoSettingAllCH			= data[offset];
					offset++;
					JukoSettingAllCH			= data[offset];
					offset++;
					break;
			}
		}

		/// <summary>
		/// 共通データ作成
		/// </summary>
		/// <returns>共通データ</returns>
		public override byte[] GetData()
		{
			return GetData( BlockNumber );
		}

		/// <summary>
		/// 共通データ作成
		/// </summary>
		/// <param name="blockNumber">ブロック番号</param>
		/// <returns>共通データ</returns>
		public override byte[] GetData( byte blockNumber )
		{
			int offset = 0;
			// Bytes 2 to 7, 14, 15 and 18 to 53 stay zero.
			byte[] result = new byte[54];
			byte[] temp;
			
			switch( blockNumber )
			{
				case 1:
					result[offset] = UpdateTarget;
					offset++;
					result[offset] = NeedSerialCheck;
					offset++;
					offset += (int)Block1Size.Blank10;		
					// Exactly six bytes are copied from the converted string, so the converter's
					// result must be at least that long or Buffer.BlockCopy throws.
					temp = Common.Util.ConvertUtil.StrToByte( this.SerialNo, (int)Block1Size.SerialNo );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.SerialNo    );
					offset += (int)Block1Size.SerialNo;
					offset+=  (int)Block1Size.Blank22;
					result[offset] = TokoSettingAllCH;
					offset++;
					result[offset] = JukoSettingAllCH;
					offset++;
					break;
			}

			return result;
		}

		/// <summary>
		/// 自インスタンス生成
		/// </summary>
		/// <returns>自インスタンス</returns>
		public override BaseStruct CreateInstance()
		{
			return new Struct0x34();
		}

		#endregion

		#region 各クラス固有のメソッド

		#endregion
	}
}
