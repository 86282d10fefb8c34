/*
 * Decodes block 1 of frame code 0x14. It holds eight input status bytes at offsets 0 to 7, then an
 * 8-byte gap, then one byte at offset 16 with the initialize flag in bit 7 and CableStatus in bits
 * 0 to 6. GetData writes the same layout into a new 54-byte array, so a parsed frame round-trips
 * except for the gap, which is written as zero.
 */
using System;

namespace Structure.Com
{
	[Serializable]
	public class Struct0x14 : BaseStruct
	{
		#region 定数

		public const byte CODE = 0x14;	// 状態応答

		#endregion

		#region コンストラクタ

		public Struct0x14()
		{
			Code = CODE;
		}

		#endregion

		#region ブロック1プロパティ

		///<summary>入力1状態</summary>
		public byte Input1Status { get; set; }
		///<summary>入力2状態</summary>
		public byte Input2Status { get; set; }
		///<summary>入力3状態</summary>
		public byte Input3Status { get; set; }
		///<summary>入力4状態</summary>
		public byte Input4Status { get; set; }
		///<summary>入力5状態</summary>
		public byte Input5Status { get; set; }
		///<summary>入力6状態</summary>
		public byte Input6Status { get; set; }
		///<summary>入力7状態</summary>
		public byte Input7Status { get; set; }
		///<summary>入力8状態</summary>
		public byte Input8Status { get; set; }
		
		///<summary>初期化状態</summary>
		public byte InitializeStatus { get; set; }	
		///<summary>電圧低下状態</summary>
		public byte CableStatus { get; set; }


	
	
		

		#endregion

		#region 共通プロパティ

		#endregion

		#region ブロック1定数

		/// <summary>
		/// Widths in wire order; Blank16 is the gap between the inputs and the packed status byte.
		/// </summary>
		private enum Block1Size
		{
			Input1Status			= 1,
			Input2Status			= 1,
			Input3Status			= 1,
			Input4Status			= 1,
			Input5Status			= 1,
			Input6Status			= 1,
			Input7Status			= 1,
			Input8Status			= 1,
			/// <summary>
			/// Eight bytes are skipped, so the packed byte sits at offset 8 + 8 = 16.
			/// </summary>
			Blank16					= 8,
			/// <summary>
			/// InitializeStatus has no entry of its own because it shares this byte as its top bit.
			/// </summary>
			CableStatus				= 1		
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
					Input1Status				= data[offset];
					offset++;
					Input2Status				= data[offset];
					offset++;
					Input3Status				= data[offset];
					offset++;
					Input4Status				= data[offset];
					offset++;
					Input5Status				= data[offset];
					offset++;
					Input6Status				= data[offset];
					offset++;
					Input7Status				= data[offset];
					offset++;
					Input8Status				= data[offset];
					offset++;
					// Skipping the gap places the next read at offset 16; without it the packed
					// byte would be read from offset 8.
					offset	+= (int)Block1Size.Blank16;
					// Example: byte 0x85 gives InitializeStatus 1 and CableStatus 5.
					InitializeStatus			= (byte)(( data[offset] & 0x80 ) >> 7);
					CableStatus					= (byte)(data[offset] & 0x7F );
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
			// Bytes 8 to 15 and 17 to 53 stay zero.
			byte[] result = new byte[54];
			
			switch( blockNumber )
			{
				case 1:
					result[offset]	= Input1Status;
					offset++;
					result[offset]	= Input2Status;
					offset++;
					result[offset]	= Input3Status;
					offset++;
					result[offset]	= Input4Status;
					offset++;
					result[offset]	= Input5Status;
					offset++;
					result[offset]	= Input6Status;
					offset++;
					result[offset]	= Input7Status;
					offset++;
					result[offset]	= Input8Status;
					offset++;
					offset	+= (int)Block1Size.Blank16;
					// Masking keeps the two fields apart. InitializeStatus contributes only its
					// low bit, at bit 7, and a CableStatus above 127 loses its top bit instead of
					// overwriting the flag.
					result[offset]	= (byte)( ((InitializeStatus    & 0x01 ) << 7)  |
									            (CableStatus        & 0x7F ) ) ;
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
			return new Struct0x14();
		}

		#endregion

		#region 各クラス固有のメソッド

		#endregion
	}
}
