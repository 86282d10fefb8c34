/*
 * Packs four protect flags for frame code 0x13 into a single byte at offset 0 of block 1: bit 0
 * write, bit 1 read, bit 2 initialize and bit 4 PC write. SetData extracts each bit into its own
 * byte property as 0 or 1. GetData rebuilds the byte from the low bit of each property.
 */
using System;

namespace Structure.Com
{
	[Serializable]
	public class Struct0x13 : BaseStruct
	{
		#region 定数

		public const byte CODE = 0x13;	// プロテクト設定

		#endregion

		#region コンストラクタ

		public Struct0x13()
		{
			Code = CODE;
		}

		#endregion

		#region ブロック1プロパティ

		/// <summary>プロテクト設定(書込禁止 )</summary>
		public byte ProtectWrite { get; set; }

		/// <summary>プロテクト設定(読出禁止)</summary>
		public byte ProtectRead { get; set; }

		/// <summary>プロテクト設定(イニシャライズ禁止)</summary>
		public byte ProtectInitialize { get; set; }

		/// <summary>プロテクト設定(パソコン書込禁止 )</summary>
		public byte ProtectPcWrite { get; set; }

		#endregion

		#region 共通プロパティ

		#endregion

		#region ブロック1定数

		private enum Block1Size
		{
			/// <summary>
			/// The whole flag set occupies one byte.
			/// </summary>
			ProtectSet		= 1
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
					// Bits 3, 5, 6 and 7 of the input are not kept, so GetData writes them as 0.
					// Example: 0x13 gives PcWrite 1, Initialize 0, Read 1 and Write 1.
					ProtectPcWrite		= (byte)( ( data[offset] & 0x10 ) >> 4);
					ProtectInitialize	= (byte)( ( data[offset] & 0x04 ) >> 2);
					ProtectRead			= (byte)( ( data[offset] & 0x02 ) >> 1);
					ProtectWrite		= (byte)( data[offset]	& 0x01 );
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
			// Bytes 1 to 53 stay zero.
			byte[] result = new byte[54];
			
			switch( blockNumber )
			{
				case 1:
					// Each property is masked to its low bit before shifting, so a value such as 2
					// is written as 0 and cannot spill into a neighbouring flag.
					result[offset]	= (byte)(  ( (ProtectPcWrite    & 0x01 ) << 4 ) | 
												( (ProtectInitialize& 0x01 ) << 2 ) |
												( (ProtectRead      & 0x01 ) << 1 ) |
												(ProtectWrite       & 0x01 ) );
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
			return new Struct0x13();
		}

		#endregion

		#region 各クラス固有のメソッド

		#endregion
	}
}
