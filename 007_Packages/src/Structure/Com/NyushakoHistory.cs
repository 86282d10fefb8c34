/*
 * Decodes and encodes one 8-byte status history record, laid out like LockOutHistory: a status
 * byte, a blank byte and 6 bytes of date and time converted by DateTimeInfo. SetData reads in
 * place at an offset in a larger buffer and marks all-0x00 or all-0xFF records as empty. GetData
 * returns a new 8-byte array.
 */
using System;

using Common.Util;

namespace Structure.Com
{
    [Serializable]
    public class NyushakoHistory
    {

        /// <summary>
        /// Totals 8 bytes, which is both the encoded length and the span checked for an empty
        /// record.
        /// </summary>
        public const int DATA_SIZE = (int)Size.NyushakoStatus
                                        + (int)Size.Blank1
                                        + (int)Size.TimeInfo;

        public NyushakoHistory()
        {
            // TimeInfo begins non-null, so a freshly built record has a value to hand to
            // DateTimeToByte.
            this.TimeInfo = new DateTimeInfo();
        }

        public byte NyushakoStatus { get; set; }

        /// <summary>
        /// 日時情報
        /// </summary>
        public DateTimeInfo TimeInfo { get; set; }

        /// <summary>
        /// 履歴なしかどうか
        /// </summary>
        public Boolean IsNotHistory { get; set; }

        /// <summary>
        /// データ設定
        /// </summary>
        /// <param name="data"></param>
        public void SetData(byte[] data, int offset)
        {
            int index = offset;
            {
                //データが0かFFならNO_HISTORY
                this.IsNotHistory = true;

                // When the first byte is 0x00 or 0xFF, the scan needs offset + 8 bytes to be
                // present. Eight 0x00 bytes give IsNotHistory true, while 00 05 00 ... gives
                // false. NyushakoStatus and TimeInfo are filled in either case.
                if (data[index] == 0xFF)
                {
                    for (int i = index; i < (index + DATA_SIZE); i++)
                    {
                        if (data[i] != 0xFF)
                        {
                            this.IsNotHistory = false;
                        }
                    }
                }
                else if (data[index] == 0x00)
                {
                    for (int i = index; i < (index + DATA_SIZE); i++)
                    {
                        if (data[i] != 0x00)
                        {
                            this.IsNotHistory = false;
                        }
                    }
                }
                else
                {
                    this.IsNotHistory = false;
                }
            }
            this.NyushakoStatus = data[index];
            index += (int)Size.NyushakoStatus;
            index += (int)Size.Blank1;

            this.TimeInfo = DateTimeInfo.ByteToDateTime(data, index); ;
            index += (int)Size.TimeInfo;
        }

        /// <summary>
        /// データ取得
        /// </summary>
        /// <returns></returns>
        public byte[] GetData()
        {
            int index = 0;
            byte[] ret = new byte[DATA_SIZE];

            // Byte 1 stays zero and IsNotHistory is not written, so only the status and the time
            // survive an encode and decode.
            ret[index] = this.NyushakoStatus;
            index += (int)Size.NyushakoStatus;
            index += (int)Size.Blank1;

            byte[] tmp = DateTimeInfo.DateTimeToByte(this.TimeInfo);
            Buffer.BlockCopy(tmp, 0, ret, index, (int)Size.TimeInfo);
            index += (int)Size.TimeInfo;

            return ret;
        }

        private enum Size
        {
            NyushakoStatus = 1,
            Blank1 = 1,
            TimeInfo = 6
        }
    }
}
