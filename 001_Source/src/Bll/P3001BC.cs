/*
 * Puts the connected light curtain into maintenance mode. When a receiver is connected, it then
 * refreshes the receiver's model, clock and error-log data through LightCurtainMem. The connection
 * status is read once at the start and decides both which side gets the 0x01 instruction and
 * whether the receiver requests run. Any failed request ends the method with false, so later
 * requests are not sent.
 */
using Common.Util;
using Dal;
using Structure.Com;
using System.ComponentModel;
using Common;

namespace Bll
{
    /// <summary>
    /// メンテナンスモードに移行する
    /// </summary>
    public class P3001BC
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public P3001BC()
        {
        }

        /// <summary>
        ///  メンテナンスモードに移行する
        /// </summary>
        /// <param name="worker">BackgroundWorkerオブジェクト</param>
        [SendStructNumAttribute(4)]
        public bool TransitionMaintenanceMode(BackgroundWorker worker)
        {
            // 変数宣言
            int num = 1;

            // 指示0x01 メンテナンスモード移行指示
            Common.Util.ConstUtil.TStruct.ConStatus status = LightCurtainMem.GetConStatus();
            // Projector-only sends 0x01 to the projector, while both statuses that include a
            // receiver send it to the receiver instead.
            switch (status)
            {
                case ConstUtil.TStruct.ConStatus.PRJ_ONLY:
                    {
                        // 接続状態が投光器のみの場合
                        if (!LightCurtainMem.UpdateStruct0x01(TargetType._NULL_, SendTarget.PRJ, 1))
                        {
                            return false;
                        }
                        break;
                    }
                case ConstUtil.TStruct.ConStatus.RCV_ONLY:
                case ConstUtil.TStruct.ConStatus.PRJ_RCV:
                    {
                        // 接続状態が受光器のみ・投光器受光器の場合
                        if (!LightCurtainMem.UpdateStruct0x01(TargetType._NULL_, SendTarget.RCV, 1))
                        {
                            return false;
                        }
                        break;
                    }
                default:
                    // Any other status sends nothing, still reports the first progress step and
                    // later returns true.
                    break;
            }

            // プログレス制御
            worker.ReportProgress(num++);

            // 受光器接続チャンネルが取得できる
            if (status == ConstUtil.TStruct.ConStatus.RCV_ONLY || status == ConstUtil.TStruct.ConStatus.PRJ_RCV)
            {
                // 変数宣言
                int receiverConCh = LightCurtainMem.GetReceiverChCount();

                // 指示0x04 親機形式・機能仕様型式要求指示
                if (!LightCurtainMem.UpdateStruct0x04(TargetType._NULL_, receiverConCh))
                {
                    return false;
                }

                // プログレス制御
                worker.ReportProgress(num++);

                // 指示0x05 現在時刻要求指示
                if (!LightCurtainMem.UpdateStruct0x05(TargetType._NULL_, SubCodeType.RECIEVER_TIME, receiverConCh))
                {
                    return false;
                }

                // プログレス制御
                worker.ReportProgress(num++);

                // 指示0x06 稼働状態要求指示（拡張情報要求）
                if (!LightCurtainMem.UpdateStruct0x06(TargetType._NULL_, SubCodeType.RECIEVER_ERR_LOG1, receiverConCh))
                {
                    // Both error-log pages share one progress step; if the second fails, the first
                    // has already been requested.
                    return false;
                }

                // 指示0x06 稼働状態要求指示（拡張情報要求）
                if (!LightCurtainMem.UpdateStruct0x06(TargetType._NULL_, SubCodeType.RECIEVER_ERR_LOG2, receiverConCh))
                {
                    return false;
                }

                // プログレス制御
                worker.ReportProgress(num++);
            }

            // Progress reaches 4 when a receiver is present and stops at 1 for projector-only; the
            // larger figure equals the SendStructNumAttribute value.
            return true;
        }
    }
}
