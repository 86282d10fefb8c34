/*
 * Maps block 1 of frame code 0x32: a 2-byte address at offset 0, a 1-byte length at offset 2, a
 * skipped byte at offset 3 and 48 data bytes at offsets 4 to 51. The constructor creates the
 * 48-byte WriteData array, which SetData fills in place and GetData copies out. WriteData must
 * therefore remain a non-null array of at least 48 bytes. The DataLength value is stored and
 * written but does not limit the 48-byte copy in either direction.
 */
using System;

namespace Structure.Com
{
	[Serializable]
	public class Struct0x32 : BaseStruct
	{
        public Struct0x32()
        {
            Code = CODE;
            // A fresh instance needs this array before SetData runs; a null WriteData makes the
            // copy throw ArgumentNullException.
            WriteData = new byte[(int)Block1Size.WriteData];
        }
		#region 定数

		public const byte CODE = 0x32;	// フラッシュROM更新指示

		#endregion

		#region ブロック1プロパティ

		///<summary>アドレス</summary>
		public uint ReadAddress { get; set; }
	
		///<summary>データ長(byte数</summary>
		public ushort DataLength { get; set; }

		///<summary>書込データ</summary>
		public byte[] WriteData { get; set; }
		#endregion

		#region 共通プロパティ

		#endregion

		#region ブロック1定数

		/// <summary>
		/// Wire order and widths: 2 + 1 + 1 + 48 = 52 of the 54 frame bytes.
		/// </summary>
		private enum Block1Size
		{
			/// <summary>
			/// The uint address travels as just two bytes.
			/// </summary>
			ReadAddress		= 2,
			/// <summary>
			/// The ushort length travels as a single byte.
			/// </summary>
			DataLength		= 1,
            Blank11         = 1,
			WriteData        = 48,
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
            int count;

			switch( blockNumber )
			{
				case 1:
					ReadAddress				= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block1Size.ReadAddress );
					offset += (int)Block1Size.ReadAddress;
					DataLength				= Common.Util.ConvertUtil.ByteToUInt16( data, offset, (int)Block1Size.DataLength );
					offset += (int)Block1Size.DataLength;
                    // Steps over the one-byte Blank11 gap at offset 3.
                    offset ++;
                    count = 0;
                    // Fills WriteData from data offsets 4 to 51; a data array under 52 bytes makes
                    // Buffer.BlockCopy throw.
                    Buffer.BlockCopy(data, offset, this.WriteData, count, (int)Block1Size.WriteData);
                    offset += (int)Block1Size.WriteData;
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
            int count;
            // Offset 3 and offsets 52 and 53 stay zero.
            byte[] result = new byte[54];
            byte[] temp;

            switch( blockNumber )
			{
				case 1:
					temp = Common.Util.ConvertUtil.UInt32ToByte( this.ReadAddress, (int)Block1Size.ReadAddress );
			        Buffer.BlockCopy( temp, 0, result, offset , (int)Block1Size.ReadAddress );
			        offset += ( (int)Block1Size.ReadAddress );
			        temp = Common.Util.ConvertUtil.Uint16ToByte( this.DataLength, (int)Block1Size.DataLength );
			        Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.DataLength );
			        offset += ( (int)Block1Size.DataLength );
                    offset++;
                    count = 0;
                    // Copies the first 48 bytes of WriteData; a shorter array makes
                    // Buffer.BlockCopy throw.
                    Buffer.BlockCopy(this.WriteData, count, result, offset, (int)Block1Size.WriteData);
                    offset += (int)Block1Size.WriteData;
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
			return new Struct0x32();
		}

		#endregion

		#region 各クラス固有のメソッド

		#endregion
	}
}
