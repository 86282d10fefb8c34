/*
 * Converts the timing values of frame code 0x0E between uint properties and a raw byte buffer, in
 * two blocks. SetData(data, block) walks the buffer with a running offset and reads each 4-byte
 * field in a fixed order. GetData(block) writes the same fields in the same order into a new
 * 54-byte array. Block 1 and block 2 fill separate property sets on the same instance, so parsing
 * one block leaves the other block's values as they were. The one-argument overloads take the
 * block from the inherited BlockNumber.
 */
using System;

namespace Structure.Com
{
	[Serializable]
	public class Struct0x0E : BaseStruct
	{
		#region 定数

		/// <summary>
		/// The constructor assigns this to the inherited Code, so every new instance carries this
		/// frame code, including the ones CreateInstance returns.
		/// </summary>
		public const byte CODE = 0x0E;	// 電歪試験制御

		/// <summary>
		/// Equals the number of block cases, 1 and 2, that SetData and GetData handle.
		/// </summary>
		public const byte BLOCK_NUM = 2;           //該当CPUとのブロック数

		#endregion

		#region コンストラクタ

		/// <summary>
		/// Sets only the frame code; all timing properties start at 0 until SetData fills them.
		/// </summary>
		public Struct0x0E()
		{
			Code = CODE;
		}

		#endregion
		//ブロック1
		#region ブロック1プロパティ
	
		/// <summary>Mute(A-ON) -> Mute(B-ON) </summary>
		public uint MuteAON2MuteBON { get; set; }

		/// <summary>Mute(B-ON) -> LC遮断</summary>
		public uint MuteBON2LCShako { get; set; }

		/// <summary>Mute(B-ON) -> Mute(A-OFF) </summary>
		public uint MuteBON2MuteAOff { get; set; }

		/// <summary>LC遮断 -> Mute(A-OFF) </summary>
		public uint LCShako2MuteAOff { get; set; }

		///<summary>Mute(A-OFF) -> LC入工 </summary>
		public uint MuteAOff2LCNyuko { get; set; }

		/// <summary>Mute(B-ON) -> Mute(A-ON) </summary>
		public uint MuteBON2MuteAON { get; set; }

		/// <summary>Mute(A-ON) -> LC遮断</summary>    
		public uint MuteAON2LCShako { get; set; }

		/// <summary>Mute(A-ON) -> Mute(B-OFF) </summary>
		public uint MuteAON2MuteBOff { get; set; }
		
		/// <summary>LC遮断 -> Mute(B-OFF) </summary>       
		public uint LCShako2MuteBOff { get; set; }

		/// <summary>Mute(B-OFF) -> LC入工 </summary>    
		public uint MuteBOff2LCNyuko { get; set; }

		/// <summary>LC遮断 -> LC入工 </summary>    
		public uint LCShako2LCNyuko { get; set; }
		#endregion

		#region ブロック2プロパティ

		/// <summary>Mute(A-ON) -> Mute(B-ON) </summary>
		public uint MuteAON2MuteBON2 { get; set; }
        
        /// <summary>Mute(B-ON) -> LC遮断</summary>
		public uint MuteBON2LCShako2 { get; set; }

        /// <summary>Mute(B-ON) -> Mute(A-OFF) </summary>
		public uint MuteBON2MuteAOff2 { get; set; }

        /// <summary>LC遮断 -> Mute(A-OFF) </summary>
		public uint LCShako2MuteAOff2 { get; set; }

		///<summary>Mute(A-OFF) -> LC入工 </summary>
		public uint MuteAOff2LCNyuko2 { get; set; }

        /// <summary>Mute(B-ON) -> Mute(A-ON) </summary>
		public uint MuteBON2MuteAON2 { get; set; }

        /// <summary>Mute(A-ON) -> LC遮断</summary>    
		public uint MuteAON2LCShako2 { get; set; }

        /// <summary>Mute(A-ON) -> Mute(B-OFF) </summary>
		public uint MuteAON2MuteBOff2 { get; set; }
		
        /// <summary>LC遮断 -> Mute(B-OFF) </summary>       
		public uint LCShako2MuteBOff2 { get; set; }

        /// <summary>Mute(B-OFF) -> LC入工 </summary>    
		public uint MuteBOff2LCNyuko2 { get; set; }

		#endregion

		#region 共通プロパティ

		#endregion

		#region ブロック1定数


		/// <summary>
		/// Byte widths of the block 1 fields in wire order. Every member is 4 and the enum is used
		/// only for its numeric values, so members sharing a value does no harm here. Block 1 spans
		/// 11 × 4 = 44 bytes, offsets 0 to 43.
		/// </summary>
		private enum Block1Size
		{
			MuteAON2MuteBON	    = 4,
			MuteBON2LCShako	    = 4,
			MuteBON2MuteAOff	= 4,
			LCShako2MuteAOff	= 4,
			MuteAOff2LCNyuko	= 4,
            MuteBON2MuteAON		= 4,
			MuteAON2LCShako		= 4,
			MuteAON2MuteBOff	= 4,
			LCShako2MuteBOff	= 4,
			MuteBOff2LCNyuko	= 4,
			LCShako2LCNyuko     = 4,			
		}
		#endregion

		#region ブロック2定数


		/// <summary>
		/// Byte widths of block 2 in wire order, starting with a 10-byte gap. The ten 4-byte fields
		/// then occupy offsets 10 to 49, 50 bytes in all. Block 2 has no counterpart to
		/// LCShako2LCNyuko.
		/// </summary>
		private enum Block2Size
		{
			/// <summary>
			/// Skipped on both read and write; in GetData these bytes stay zero from the array
			/// allocation.
			/// </summary>
			Blank1				= 10,
			MuteAON2MuteBON     = 4,
			MuteBON2LCShako		= 4,
			MuteBON2MuteAOff	= 4,
			LCShako2MuteAOff	= 4,
			MuteAOff2LCNyuko	= 4,
			MuteBON2MuteAON		= 4,
			MuteAON2LCShako		= 4,
			MuteAON2MuteBOff	= 4,
			LCShako2MuteBOff	= 4,
			MuteBOff2LCNyuko	= 4
		}
		#endregion
		#region メソッド

		/// <summary>
		/// 共通データを展開し、構造体にセットする
		/// </summary>
		/// <param name="data">共通データ</param>
		public override void SetData( byte[] data )
		{
			// Delegates to the block-aware overload using the BlockNumber inherited from
			// BaseStruct, so that property decides which property set is filled.
			SetData( data, BlockNumber );
		}

		/// <summary>
		/// 共通データを展開し、構造体にセットする
		/// </summary>
		/// <param name="data">共通データ</param>
		/// <param name="blockNumber">ブロック番号</param>
		public override void SetData( byte[] data, byte blockNumber )
		{
			// Running read position. Each field advances it by its width, so reordering lines or
			// changing a width shifts every later field.
			int offset = 0;

			// Block numbers other than 1 and 2 match no case, and the method returns without
			// changing any property.
			switch( blockNumber )
			{
				case 1:
					// The first field is at offset 0. The converter is given the exact width, so
					// each call reads only its own 4 bytes, and the buffer is expected to cover
					// all 44 bytes of block 1.
					MuteAON2MuteBON	    = Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block1Size.MuteAON2MuteBON   );
					offset += (int)Block1Size.MuteAON2MuteBON;
					MuteBON2LCShako	    = Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block1Size.MuteBON2LCShako   );
					offset += (int)Block1Size.MuteBON2LCShako;
					MuteBON2MuteAOff	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block1Size.MuteBON2MuteAOff  );
					offset += (int)Block1Size.MuteBON2MuteAOff;
					LCShako2MuteAOff	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block1Size.LCShako2MuteAOff  );
					offset += (int)Block1Size.LCShako2MuteAOff;
					MuteAOff2LCNyuko	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block1Size.MuteAOff2LCNyuko  );
					offset += (int)Block1Size.MuteAOff2LCNyuko;
                    MuteBON2MuteAON	    = Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block1Size.MuteBON2MuteAON   );
					offset += (int)Block1Size.MuteBON2MuteAON;
					MuteAON2LCShako		= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block1Size.MuteAON2LCShako       );
					offset += (int)Block1Size.MuteAON2LCShako;
					MuteAON2MuteBOff	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block1Size.MuteAON2MuteBOff  );
					offset += (int)Block1Size.MuteAON2MuteBOff;
					LCShako2MuteBOff	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block1Size.LCShako2MuteBOff  );
					offset += (int)Block1Size.LCShako2MuteBOff;
					MuteBOff2LCNyuko	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block1Size.MuteBOff2LCNyuko  );
					offset += (int)Block1Size.MuteBOff2LCNyuko;
					// Last block-1 field, read at offset 40. The increment after it does not
					// affect the result, but it keeps the offset correct if a field is appended.
					LCShako2LCNyuko		= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block1Size.LCShako2LCNyuko	    );
					offset += (int)Block1Size.LCShako2LCNyuko;
					break;						

				case 2:				
					// Skips the 10-byte gap so the first block-2 value is read at offset 10, not
					// 0. Dropping this would shift every block-2 field by 10 bytes.
					offset += (int)Block2Size.Blank1;
					MuteAON2MuteBON2	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block2Size.MuteAON2MuteBON  );
					offset += (int)Block2Size.MuteAON2MuteBON;
					MuteBON2LCShako2	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block2Size.MuteBON2LCShako   );
					offset += (int)Block2Size.MuteBON2LCShako;
					MuteBON2MuteAOff2	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block2Size.MuteBON2MuteAOff  );
					offset += (int)Block2Size.MuteBON2MuteAOff;
					LCShako2MuteAOff2	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block2Size.LCShako2MuteAOff  );
					offset += (int)Block2Size.LCShako2MuteAOff;
					MuteAOff2LCNyuko2	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block2Size.MuteAOff2LCNyuko  );
					offset += (int)Block2Size.MuteAOff2LCNyuko;
					MuteBON2MuteAON2	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block2Size.MuteBON2MuteAON    );
					offset += (int)Block2Size.MuteBON2MuteAON;
					MuteAON2LCShako2	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block2Size.MuteAON2LCShako       );
					offset += (int)Block2Size.MuteAON2LCShako;
					MuteAON2MuteBOff2	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block2Size.MuteAON2MuteBOff  );
					offset += (int)Block2Size.MuteAON2MuteBOff;
					LCShako2MuteBOff2	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block2Size.LCShako2MuteBOff  );
					offset += (int)Block2Size.LCShako2MuteBOff;
					// Read at offset 10 + 9 × 4 = 46, so block 2 reaches byte 49 of the data.
					MuteBOff2LCNyuko2	= Common.Util.ConvertUtil.ByteToUInt32( data, offset, (int)Block2Size.MuteBOff2LCNyuko  );
					offset += (int)Block2Size.MuteBOff2LCNyuko;
					break;
			}
		}

		/// <summary>
		/// 共通データ作成
		/// </summary>
		/// <returns>共通データ</returns>
		public override byte[] GetData()
		{
			// Same delegation as SetData: the inherited BlockNumber picks which block is
			// serialized.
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
			// The frame is 54 bytes whatever the block. Bytes not written below stay zero: block 1
			// leaves offsets 44 to 53 zero, and block 2 leaves 0 to 9 and 50 to 53 zero.
			byte[] result = new byte[54];
			byte[] temp;
			
			// An unknown block number skips both cases and returns the all-zero 54-byte array.
			switch( blockNumber )
			{
				case 1:
					// Each value is converted to a byte array of its declared width, and exactly
					// that many bytes are copied at the current offset. Buffer.BlockCopy throws if
					// the converted array is shorter than the width.
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteAON2MuteBON,	(int)Block1Size.MuteAON2MuteBON	);
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.MuteAON2MuteBON  );
					offset += ( (int)Block1Size.MuteAON2MuteBON	);
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteBON2LCShako,   (int)Block1Size.MuteBON2LCShako   );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.MuteBON2LCShako  );
					offset += ( (int)Block1Size.MuteBON2LCShako   );
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteBON2MuteAOff,  (int)Block1Size.MuteBON2MuteAOff   );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.MuteBON2MuteAOff  );
					offset += ( (int)Block1Size.MuteBON2MuteAOff	);
					temp = Common.Util.ConvertUtil.UInt32ToByte( LCShako2MuteAOff,  (int)Block1Size.LCShako2MuteAOff   );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.LCShako2MuteAOff  );
					offset += ( (int)Block1Size.LCShako2MuteAOff	);
					temp =	Common.Util.ConvertUtil.UInt32ToByte( MuteAOff2LCNyuko,	(int)Block1Size.MuteAOff2LCNyuko	);
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.MuteAOff2LCNyuko  );
					offset += ( (int)Block1Size.MuteAOff2LCNyuko	);
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteBON2MuteAON,	(int)Block1Size.MuteBON2MuteAON	);
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.MuteBON2MuteAON  );
					offset += ( (int)Block1Size.MuteBON2MuteAON  );
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteAON2LCShako,	(int)Block1Size.MuteAON2LCShako	);
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.MuteAON2LCShako  );
					offset += ( (int)Block1Size.MuteAON2LCShako	);
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteAON2MuteBOff,	(int)Block1Size.MuteAON2MuteBOff	);
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.MuteAON2MuteBOff );
					offset += ( (int)Block1Size.MuteAON2MuteBOff   );
					temp = Common.Util.ConvertUtil.UInt32ToByte( LCShako2MuteBOff,	(int)Block1Size.LCShako2MuteBOff	);
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.LCShako2MuteBOff );
					offset += ( (int)Block1Size.LCShako2MuteBOff  );
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteBOff2LCNyuko,	(int)Block1Size.MuteBOff2LCNyuko	);
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.MuteBOff2LCNyuko  );
					offset += ( (int)Block1Size.MuteBOff2LCNyuko	);
					temp = Common.Util.ConvertUtil.UInt32ToByte( LCShako2LCNyuko,	(int)Block1Size.LCShako2LCNyuko    );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.LCShako2LCNyuko  );
					offset += ( (int)Block1Size.LCShako2LCNyuko	);
					break;

				case 2:
					// Leaves the 10-byte gap zero, mirroring the skip in SetData, so a frame built
					// here parses back to the same block-2 values.
					offset += ( ( int)Block2Size.Blank1	);
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteAON2MuteBON2,	(int)Block2Size.MuteAON2MuteBON  );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block2Size.MuteAON2MuteBON  );
					offset += ( (int)Block2Size.MuteAON2MuteBON  );
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteBON2LCShako2,   (int)Block2Size.MuteBON2LCShako   );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block2Size.MuteBON2LCShako  );
					offset += ( (int)Block2Size.MuteBON2LCShako  );
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteBON2MuteAOff2,  (int)Block2Size.MuteBON2MuteAOff   );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block2Size.MuteBON2MuteAOff  );
					offset += ( (int)Block2Size.MuteBON2MuteAOff	);
					temp = Common.Util.ConvertUtil.UInt32ToByte( LCShako2MuteAOff2,  (int)Block2Size.LCShako2MuteAOff   );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block2Size.LCShako2MuteAOff  );
					offset += ( (int)Block2Size.LCShako2MuteAOff	);
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteAOff2LCNyuko2,	(int)Block2Size.MuteAOff2LCNyuko  );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block2Size.MuteAOff2LCNyuko  );
					offset += ( (int)Block2Size.MuteAOff2LCNyuko	);
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteBON2MuteAON2,	(int)Block2Size.MuteBON2MuteAON  );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block2Size.MuteBON2MuteAON  );
					offset += ( (int)Block2Size.MuteBON2MuteAON  );
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteAON2LCShako2,	(int)Block2Size.MuteAON2LCShako	 );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block2Size.MuteAON2LCShako  );
					offset += ( (int)Block2Size.MuteAON2LCShako  );
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteAON2MuteBOff2,	(int)Block2Size.MuteAON2MuteBOff  );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block2Size.MuteAON2MuteBOff );
					offset += ( (int)Block2Size.MuteAON2MuteBOff   );
					temp = Common.Util.ConvertUtil.UInt32ToByte( LCShako2MuteBOff2,	(int)Block2Size.LCShako2MuteBOff  );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block2Size.LCShako2MuteBOff );
					offset += ( (int)Block2Size.LCShako2MuteBOff   );
					temp = Common.Util.ConvertUtil.UInt32ToByte( MuteBOff2LCNyuko2,	(int)Block2Size.MuteBOff2LCNyuko  );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block2Size.MuteBOff2LCNyuko  );
					offset += ( (int)Block2Size.MuteBOff2LCNyuko	);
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
			// Returns a fresh instance with only the frame code set, not a copy of this object's
			// values.
			return new Struct0x0E();
		}

		#endregion

		#region 各クラス固有のメソッド

		#endregion
	}
}
