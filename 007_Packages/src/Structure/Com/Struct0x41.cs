using System;

namespace Structure.Com
{
	/// <summary>
	/// 設置調整完了等の状態表示用
	/// </summary>
	[Serializable]
	public class Struct0x41 : BaseStruct
	{
		#region 定数

		public const byte CODE = 0x41;	// 設置調整完了等の状態表示用

		#endregion

		#region コンストラクタ

		public Struct0x41()
		{
			Code = CODE;
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 共通データを展開し、構造体にセットする
		/// </summary>
		/// <param name="data">共通データ</param>
		public override void SetData( byte[] data )
		{
			// Delegates to an empty overload, so no input is read and nothing changes.
			SetData( data, BlockNumber );
		}

		/// <summary>
		/// 共通データを展開し、構造体にセットする
		/// </summary>
		/// <param name="data">共通データ</param>
		/// <param name="blockNumber">ブロック番号</param>
		public override void SetData( byte[] data, byte blockNumber )
		{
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
			// Carries no payload: always 54 zero bytes, whatever the block number.
			return new byte[54] ; 
		}

		/// <summary>
		/// 自インスタンス生成
		/// </summary>
		/// <returns>自インスタンス</returns>
		public override BaseStruct CreateInstance()
		{
			return new Struct0x41();
		}

		#endregion

		#region 各クラス固有のメソッド

		#endregion
	}
}
