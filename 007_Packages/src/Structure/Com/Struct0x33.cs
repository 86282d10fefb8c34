/*
 * Carries a two-byte CRC for frame code 0x33 in block 1, low byte at offset 0 and high byte at
 * offset 1. SetData and GetData use the same order, so swapping the two steps in only one method
 * would reverse the bytes on a round trip. Other block numbers leave the properties unchanged or
 * produce an all-zero 54-byte array.
 */
using System;

namespace Structure.Com
{
	[Serializable]
	public class Struct0x33 : BaseStruct
	{
		#region 定数

		public const byte CODE = 0x33;	// プログラム更新指示

		#endregion

		#region コンストラクタ

		public Struct0x33()
		{
			Code = CODE;
		}

		#endregion

		#region ブロック1プロパティ

		///<summary>CRC（下位）</summary>
		public byte CRCLower { get; set; }
	
		///<summary>CRC（上位）</summary>
		public byte CRCUpper { get; set; }


		#endregion

		#region 共通プロパティ

		#endregion

		#region ブロック1定数

		private enum Block1Size
		{
			CRCLower		= 1,
			CRCUpper		= 1	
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
					// Example: data starting 0x34, 0x12 gives CRCLower 0x34 and CRCUpper 0x12.
					CRCLower				= data[offset];
					offset++;
					CRCUpper				= data[offset];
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
			// Offsets 2 to 53 stay zero.
			byte[] result = new byte[54];
			
			switch( blockNumber )
			{
				case 1:
					result[offset] = CRCLower;
					offset++;
					result[offset] = CRCUpper;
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
			return new Struct0x33();
		}

		#endregion

		#region 各クラス固有のメソッド

		#endregion
	}
}
