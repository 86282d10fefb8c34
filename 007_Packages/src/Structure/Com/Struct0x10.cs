/*
 * Maps frame code 0x10 between three properties and the first 8 bytes of a 54-byte buffer: a
 * 6-byte string at offset 0, one raw byte at offset 6 and a 1-byte string at offset 7. SetData and
 * GetData walk the same offsets in the same order and handle only block 1. Any other block number
 * leaves the properties unchanged on read and yields an all-zero array on write.
 */
using System;

namespace Structure.Com
{
	[Serializable]
	public class Struct0x10 : BaseStruct
	{
		#region 定数

		public const byte CODE = 0x10;	// カード構成設定

		#endregion

		#region コンストラクタ

		public Struct0x10()
		{
			Code = CODE;
		}

		#endregion

		#region ブロック1プロパティ

		/// <summary>AP機種コード </summary>
		public string KishuCode { get; set; }

		/// <summary>光口数 </summary>
		public byte KojikuSu { get; set; }

		/// <summary>ピッチ種別 </summary>
		public string PitchType { get; set; }

		#endregion

		#region 共通プロパティ

		#endregion

		#region ブロック1定数

		/// <summary>
		/// Widths of the block-1 fields in wire order; 6 + 1 + 1 = 8 bytes.
		/// </summary>
		private enum Block1Size
		{
			KishuCode	= 6,
			KojikuSu	= 1,
			PitchType	= 1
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
					KishuCode	= Common.Util.ConvertUtil.ByteToStr( data, offset, (int)Block1Size.KishuCode );
					offset += (int)Block1Size.KishuCode;
					// Copied as a raw byte at offset 6, not through the string converter.
					KojikuSu	= data[offset];
					offset++;
					PitchType	= Common.Util.ConvertUtil.ByteToStr( data, offset, (int)Block1Size.PitchType );
					// Advances by one only because PitchType's width is 1; if that width changes,
					// this step must change with it.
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
			// Bytes 8 to 53 stay zero.
			byte[] result = new byte[54];
			byte[] temp;

			switch( blockNumber )
			{
				case 1:
					// BlockCopy takes exactly 6 bytes from the converted array, so the converter
					// must return at least that many or the copy throws.
					temp = Common.Util.ConvertUtil.StrToByte( this.KishuCode, (int)Block1Size.KishuCode );
					Buffer.BlockCopy( temp, 0, result, offset, (int)Block1Size.KishuCode );
					offset += ( (int)Block1Size.KishuCode	);
					result[offset]	 = KojikuSu;
					offset++;
					temp = Common.Util.ConvertUtil.StrToByte( this.PitchType, (int)Block1Size.PitchType );
					Buffer.BlockCopy( temp, 0, result, offset,(int)Block1Size.PitchType	);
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
			return new Struct0x10();
		}

		#endregion

		#region 各クラス固有のメソッド

		#endregion
	}
}
