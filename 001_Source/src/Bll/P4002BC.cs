/*
 * Runs the initialization screen's device operations: writing passwords and protect settings,
 * restoring factory parameters, and reading parameters and history into LightCurtainMem. Each
 * method sends a fixed sequence of numbered instructions through SendStructUtil or
 * LightCurtainMem, returns false at the first failure, and reports progress steps through the
 * BackgroundWorker. The write methods and the history read pause PeriodicProc for the whole
 * sequence and resume it in a finally block, so periodic processing restarts on every exit,
 * including early returns and exceptions. The connection status or CanIfUnitTransmit decides which
 * sides are addressed.
 */
using Common.Util;
using Dal;
using Structure.Com;
using Common;
using System.ComponentModel;

namespace Bll
{
    /// <summary>
    /// 初期化画面のビジネスクラス
    /// </summary>
    public class P4002BC
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public P4002BC()
        {
        }

        /// <summary>
        /// 光電式安全装置のパスワード変更
        /// </summary>
        /// <param name="password">パスワード</param>
        /// <param name="protectMode">プロテクトモード</param>
        /// <param name="worker">BackgroundWorkerオブジェクト</param>
        [SendStructNumAttribute(3)]
        public bool SetLightCurtainPassword(string password, ConstUtil.TStruct.ProtectModes protectMode, BackgroundWorker worker)
        {
            // ProcPause is called inside the try block, so the finally block runs ProcRestart even
            // if pausing or any later send fails.
            try
            {
                // 変数宣言
                int num = 1;

                // 定周期処理停止
                PeriodicProc.GetInstance().ProcPause(string.Empty);

                // 投光器か投受光器か
                Common.Util.ConstUtil.TStruct.ConStatus status = LightCurtainMem.GetConStatus();
                // isPrj and isRcv map the connection status to the sides to address, and PRJ_RCV
                // sets both. An unlisted status sets neither, so nothing is sent, yet all three
                // progress steps are reported and true is returned.
                bool isPrj = false;
                bool isRcv = false;
                switch (status)
                {
                    case ConstUtil.TStruct.ConStatus.PRJ_ONLY:
                        isPrj = true;
                        break;
                    case ConstUtil.TStruct.ConStatus.RCV_ONLY:
                        isRcv = true;
                        break;
                    case ConstUtil.TStruct.ConStatus.PRJ_RCV:
                        isPrj = true;
                        isRcv = true;
                        break;
                    default:
                        break;
                }

                // 指示0x12 パスワード変更指示
                if (isPrj)
                {
                    // The projector is always sent before the receiver, and a projector failure
                    // returns before the receiver is addressed.
                    if (!SendStructUtil.SetStruct0x12(TargetType._NULL_, SendTarget.PRJ, LightCurtainMem.GetChCount(), password))
                    {
                        return false;
                    }
                }
                if (isRcv)
                {
                    if (!SendStructUtil.SetStruct0x12(TargetType._NULL_, SendTarget.RCV, LightCurtainMem.GetChCount(), password))
                    {
                        return false;
                    }
                }

                // Progress counts stages, not sides, so one step covers the 0x12 sends to both
                // sides.
                worker.ReportProgress(num++);

                // 指示0x13 指定操作禁止機能設定指示
                if (isPrj)
                {
                    // The protectMode argument fills the first protect field, and the other three
                    // are fixed to VALID.
                    if (!SendStructUtil.SetStruct0x13(TargetType._NULL_, SendTarget.PRJ, LightCurtainMem.GetChCount(), protectMode, ConstUtil.TStruct.ProtectModes.VALID, ConstUtil.TStruct.ProtectModes.VALID, ConstUtil.TStruct.ProtectModes.VALID))
                    {
                        return false;
                    }
                }
                if (isRcv)
                {
                    if (!SendStructUtil.SetStruct0x13(TargetType._NULL_, SendTarget.RCV, LightCurtainMem.GetChCount(), protectMode, ConstUtil.TStruct.ProtectModes.VALID, ConstUtil.TStruct.ProtectModes.VALID, ConstUtil.TStruct.ProtectModes.VALID))
                    {
                        return false;
                    }
                }

                worker.ReportProgress(num++);

                // 0x34 is sent once for each channel index from 0 to GetChCount() minus 1, each
                // with that channel's operation bit string, and every projector channel goes
                // before any receiver channel; for example, with 2 channels and both sides the
                // order is PRJ 0, PRJ 1, RCV 0, RCV 1.
                for (int index = 0; index < LightCurtainMem.GetChCount(); index++)
                {
                    // 指示0x34 通信テスト指示 - 投光器
                    if (isPrj)
                    {
                        // 光軸個別動作設定ビット情報取得
                        string operationBitStr = LightCurtainMem.LoadWriteProcessTarget(SendTarget.PRJ, index);

                        // 外部機器が通信不良を検知した際の外部出力のスイッチング・オフディレイを付加して通信テスト指示を送信する
                        if (!SendStructUtil.SendStruct0x34(TargetType._NULL_, SendTarget.PRJ, index, ConstUtil.TStruct.TargetBlock.DEFAULT, operationBitStr, LightCurtainMem.GetChCount()))
                        {
                            return false;
                        }
                    }
                }

                for (int index = 0; index < LightCurtainMem.GetChCount(); index++)
                {
                    // 指示0x34 通信テスト指示 - 受光器
                    if (isRcv)
                    {
                        // 光軸個別動作設定ビット情報取得
                        string operationBitStr = LightCurtainMem.LoadWriteProcessTarget(SendTarget.RCV, index);

                        // 外部機器が通信不良を検知した際の外部出力のスイッチング・オフディレイを付加して通信テスト指示を送信する
                        if (!SendStructUtil.SendStruct0x34(TargetType._NULL_, SendTarget.RCV, index, ConstUtil.TStruct.TargetBlock.DEFAULT, operationBitStr, LightCurtainMem.GetChCount()))
                        {
                            return false;
                        }
                    }
                }

                // The third step is reported only after every channel on both sides has been sent,
                // so any 0x34 failure returns before it.
                worker.ReportProgress(num++);
            }
            finally
            {
                // 定周期処理再開
                PeriodicProc.GetInstance().ProcRestart(string.Empty);
            }
            // Reached only when the try block completes, since every failure has already returned
            // false.
            return true;
        }

        /// <summary>
        /// コピープロテクトのパスワード設定
        /// </summary>
        /// <param name="password">パスワード</param>
        /// <param name="write">書込み</param>
        /// <param name="read">読出し</param>
        /// <param name="initialize">初期化</param>
        /// <param name="pcWrite">P-Cケーブル動作</param>
        /// <param name="worker">BackgroundWorkerオブジェクト</param>
        [SendStructNumAttribute(3)]
        public bool SetCopyProtectPassword(string password, ConstUtil.TStruct.ProtectModes write, ConstUtil.TStruct.ProtectModes read, ConstUtil.TStruct.ProtectModes initialize, ConstUtil.TStruct.ProtectModes pcWrite, BackgroundWorker worker)
        {
            try
            {
                // 変数宣言
                int num = 1;

                // 定周期処理停止
                PeriodicProc.GetInstance().ProcPause(string.Empty);

                // パスワード設定時
                if (StringUtil.IsFormat(password, FormatType.ALPHA_NUM, 4))
                {
                    // 指示0x12 パスワード変更指示
                    if (!SendStructUtil.SetStruct0x12(TargetType.COPY_PROTECT, SendTarget.PRJ, 1, password))
                    {
                        return false;
                    }
                }

                // This step is reported whether or not 0x12 was sent. A password that fails the
                // IsFormat check (ALPHA_NUM, 4) still gives three steps, but only the protect
                // settings and 0x34 are sent.
                worker.ReportProgress(num++);

                // 指示0x13 指定操作禁止機能設定指示
                if (!SendStructUtil.SetStruct0x13(TargetType.COPY_PROTECT, SendTarget.PRJ, 1, write, read, initialize, pcWrite))
                {
                    return false;
                }

                // The following 0x34 uses index 0, an empty operation bit string and count 0; like
                // 0x12 and 0x13 here, it targets COPY_PROTECT on the projector side regardless of
                // the light curtain's connection status.
                worker.ReportProgress(num++);

                // 指示0x34 通信テスト指示
                if (!SendStructUtil.SendStruct0x34(TargetType.COPY_PROTECT, SendTarget.PRJ, 0, ConstUtil.TStruct.TargetBlock.DEFAULT, string.Empty, 0))
                {
                    return false;
                }

                worker.ReportProgress(num++);
            }
            finally
            {
                // 定周期処理再開
                PeriodicProc.GetInstance().ProcRestart(string.Empty);
            }
            return true;
        }

        /// <summary>
        /// 光電式安全装置を初期化する
        /// </summary>
        /// <param name="worker">BackgroundWorkerオブジェクト</param>
        [SendStructNumAttribute(13)]
        public bool InitializeLightCurtain(BackgroundWorker worker)
        {
            // Sends 0x30, 0x14, 0x15 and 0x16, then receiver-only 0x20 to 0x25, then 0x26,
            // receiver-only 0x27, and finally the per-channel 0x34 sends, in that order, stopping
            // at the first failure.
            try
            {
                // 変数宣言
                int num = 1;

                // 定周期処理停止
                PeriodicProc.GetInstance().ProcPause(string.Empty);

                // 投光器の光軸数
                int prjCount = LightCurtainMem.GetProjectorChCount();
                // 受光器の光軸数
                int rvcCount = LightCurtainMem.GetReceiverChCount();
                // allCount, the total from GetChCount, is used for 0x30 and the 0x34 loops, while
                // 0x14 to 0x27 use the side's own count, prjCount or rvcCount.
                int allCount = LightCurtainMem.GetChCount();

                // 投光器か投受光器か
                Common.Util.ConstUtil.TStruct.ConStatus status = LightCurtainMem.GetConStatus();
                bool isPrj = false;
                bool isRcv = false;
                switch (status)
                {
                    case ConstUtil.TStruct.ConStatus.PRJ_ONLY:
                        isPrj = true;
                        break;
                    case ConstUtil.TStruct.ConStatus.RCV_ONLY:
                        isRcv = true;
                        break;
                    case ConstUtil.TStruct.ConStatus.PRJ_RCV:
                        isPrj = true;
                        isRcv = true;
                        break;
                    default:
                        break;
                }

                // 指示0x30 設定・制御オブジェクトブロック設定指示
                if (isPrj)
                {
                    // 0x30 is sent with TargetBlock.ALL, unlike the DEFAULT block that the 0x34
                    // sends use at the end.
                    if (!SendStructUtil.SendStruct0x30(TargetType._NULL_, SendTarget.PRJ, allCount, ConstUtil.TStruct.TargetBlock.ALL))
                    {
                        return false;
                    }
                }
                if (isRcv)
                {
                    if (!SendStructUtil.SendStruct0x30(TargetType._NULL_, SendTarget.RCV, allCount, ConstUtil.TStruct.TargetBlock.ALL))
                    {
                        return false;
                    }
                }

                // Each of 0x30, 0x14, 0x15 and 0x16 goes to the projector first and then the
                // receiver, and each pair counts as one progress step.
                worker.ReportProgress(num++);

                // 指示0x14 パラメータ初期化指示
                if (isPrj)
                {
                    // 投光器・光軸個別パラメータ
                    if (!SendStructUtil.InitializeStruct0x14(TargetType._NULL_, SendTarget.PRJ, prjCount))
                    {
                        return false;
                    }
                }
                if (isRcv)
                {
                    // 受光器・光軸個別パラメータ
                    if (!SendStructUtil.InitializeStruct0x14(TargetType._NULL_, SendTarget.RCV, rvcCount))
                    {
                        return false;
                    }
                }

                worker.ReportProgress(num++);

                // 指示0x15 初期設定指示
                if (isPrj)
                {
                    // 投光器全光軸個別ブロック
                    if (!SendStructUtil.InitializeStruct0x15(TargetType._NULL_, SendTarget.PRJ, prjCount))
                    {
                        return false;
                    }
                }
                if (isRcv)
                {
                    // 受光器全光軸個別ブロック
                    if (!SendStructUtil.InitializeStruct0x15(TargetType._NULL_, SendTarget.RCV, rvcCount))
                    {
                        return false;
                    }
                }

                worker.ReportProgress(num++);

                // 指示0x16 工場出荷時パラメータ設定指示
                if (isPrj)
                {
                    // 投光器全光軸個別ブロック
                    if (!SendStructUtil.InitializeStruct0x16(TargetType._NULL_, SendTarget.PRJ, prjCount))
                    {
                        return false;
                    }
                }
                if (isRcv)
                {
                    // 受光器全光軸個別ブロック
                    if (!SendStructUtil.InitializeStruct0x16(TargetType._NULL_, SendTarget.RCV, rvcCount))
                    {
                        return false;
                    }
                }

                worker.ReportProgress(num++);

                // 指示0x20 投受光器設定パラメータ設定指示
                if (isRcv)
                {
                    // Each receiver-only instruction reports its own step, so the total depends on
                    // the connection: 13 with a receiver, or 6 for projector-only (four paired
                    // stages, 0x26 and the final 0x34 step).
                    if (!SendStructUtil.InitializeStruct0x20(TargetType._NULL_, rvcCount))
                    {
                        return false;
                    }
                    worker.ReportProgress(num++);

                    // 0x21 is initialized only with SubCodeType.TEXT1.
                    if (!SendStructUtil.InitializeStruct0x21(TargetType._NULL_, SubCodeType.TEXT1, rvcCount))
                    {
                        return false;
                    }
                    worker.ReportProgress(num++);

                    if (!SendStructUtil.InitializeStruct0x22(TargetType._NULL_, rvcCount))
                    {
                        return false;
                    }
                    worker.ReportProgress(num++);

                    if (!SendStructUtil.InitializeStruct0x23(TargetType._NULL_, rvcCount))
                    {
                        return false;
                    }
                    worker.ReportProgress(num++);

                    if (!SendStructUtil.InitializeStruct0x24(TargetType._NULL_, rvcCount))
                    {
                        return false;
                    }
                    worker.ReportProgress(num++);

                    if (!SendStructUtil.InitializeStruct0x25(TargetType._NULL_, rvcCount))
                    {
                        return false;
                    }
                    worker.ReportProgress(num++);
                }

                // 指示0x26 光軸設定パラメータ設定指示
                if (isPrj)
                {
                    // 投光器光軸設定パラメータ設定指示
                    if (!SendStructUtil.InitializeStruct0x26(TargetType._NULL_, SendTarget.PRJ, prjCount))
                    {
                        return false;
                    }
                }
                if (isRcv)
                {
                    // 受光器光軸設定パラメータ設定指示
                    if (!SendStructUtil.InitializeStruct0x26(TargetType._NULL_, SendTarget.RCV, rvcCount))
                    {
                        return false;
                    }
                }

                worker.ReportProgress(num++);

                // 指示0x27 応答時間パラメータ設定指示
                if (isRcv)
                {
                    // 応答時間パラメータ設定指示
                    if (!SendStructUtil.InitializeStruct0x27(TargetType._NULL_, rvcCount))
                    {
                        return false;
                    }
                    // 0x27 has no projector counterpart in this sequence, so its step exists only
                    // when a receiver is connected.
                    worker.ReportProgress(num++);
                }

                // As in SetLightCurtainPassword, 0x34 goes to every projector channel and then to
                // every receiver channel, each with its bit string from LoadWriteProcessTarget and
                // with allCount as the channel count.
                for (int index = 0; index < allCount; index++)
                {
                    // 指示0x34 通信テスト指示 - 投光器
                    if (isPrj)
                    {
                        // 光軸個別動作設定ビット情報取得
                        string operationBitStr = LightCurtainMem.LoadWriteProcessTarget(SendTarget.PRJ, index);

                        // 外部機器が通信不良を検知した際の外部出力のスイッチング・オフディレイを付加して通信テスト指示を送信する
                        if (!SendStructUtil.SendStruct0x34(TargetType._NULL_, SendTarget.PRJ, index, ConstUtil.TStruct.TargetBlock.DEFAULT, operationBitStr, allCount))
                        {
                            return false;
                        }
                    }
                }

                for (int index = 0; index < allCount; index++)
                {
                    // 指示0x34 通信テスト指示 - 受光器
                    if (isRcv)
                    {
                        // 光軸個別動作設定ビット情報取得
                        string operationBitStr = LightCurtainMem.LoadWriteProcessTarget(SendTarget.RCV, index);

                        // 外部機器が通信不良を検知した際の外部出力のスイッチング・オフディレイを付加して通信テスト指示を送信する
                        if (!SendStructUtil.SendStruct0x34(TargetType._NULL_, SendTarget.RCV, index, ConstUtil.TStruct.TargetBlock.DEFAULT, operationBitStr, allCount))
                        {
                            return false;
                        }
                    }
                }

                // This one final step covers both 0x34 loops.
                worker.ReportProgress(num++);
            }
            finally
            {
                // 定周期処理再開
                PeriodicProc.GetInstance().ProcRestart(string.Empty);
            }
            return true;
        }

        /// <summary>
        /// インタフェースユニットを初期化する
        /// </summary>
        /// <param name="worker">BackgroundWorkerオブジェクト</param>
        [SendStructNumAttribute(1)]
        public bool InitializeInterfaceUnit(BackgroundWorker worker)
        {
            // Sends the single instruction 0x30 to the interface unit on the projector side, with
            // count 1 and all blocks, and reports one progress step while periodic processing is
            // paused.
            try
            {
                // 変数宣言
                int num = 1;

                // 定周期処理停止
                PeriodicProc.GetInstance().ProcPause(string.Empty);

                // 指示0x30 設定・制御オブジェクトブロック設定指示
                if (!SendStructUtil.SendStruct0x30(TargetType.IF_UNIT, SendTarget.PRJ, 1, ConstUtil.TStruct.TargetBlock.ALL))
                {
                    return false;
                }

                worker.ReportProgress(num++);
            }
            finally
            {
                // 定周期処理再開
                PeriodicProc.GetInstance().ProcRestart(string.Empty);
            }
            return true;
        }

        /// <summary>
        /// 光電式安全装置のパラメータ取得
        /// </summary>
        /// <param name="isGetLockOut">光軸ロックアウト個別動作情報</param>
        /// <param name="isGetNyushako">入射光量情報</param>
        /// <param name="isGetUnstable">安定光量比・不安定光量比</param>
        /// <param name="worker">BackgroundWorkerオブジェクト</param>
        [SendStructNumAttribute(3)]
        public bool GetLightCurtainBasicInfo(bool isGetLockOut, bool isGetNyushako, bool isGetUnstable, BackgroundWorker worker)
        {
            // 変数宣言
            int num = 1;

            // 指示0x08 光軸ロックアウト状態要求指示
            if (isGetLockOut)
            {
                // Each flag enables one request and one progress step, so from 0 to 3 steps are
                // reported, and 3 is the all-flags case. Requests run in the order 0x08, 0x0A,
                // 0x09, and periodic processing stays running throughout.
                if (!LightCurtainMem.UpdateStruct0x08())
                {
                    return false;
                }

                // プログレス制御
                worker.ReportProgress(num++);
            }

            // 指示0x0A 光軸入射光量要求指示
            if (isGetNyushako)
            {
                // With isGetLockOut false, this request reports step 1, because num advances only
                // when a step is reported.
                if (!LightCurtainMem.UpdateStruct0x0A())
                {
                    return false;
                }

                // プログレス制御
                worker.ReportProgress(num++);
            }

            // 指示0x09 光軸不安定光量情報要求指示
            if (isGetUnstable)
            {
                if (!LightCurtainMem.UpdateStruct0x09())
                {
                    return false;
                }

                // プログレス制御
                worker.ReportProgress(num++);
            }

            // With all flags false, nothing is sent and true is returned.
            return true;
        }

        /// <summary>
        /// インタフェースユニットのパラメータ取得
        /// </summary>
        /// <param name="isGetLockOut">光軸ロックアウト個別動作情報</param>
        /// <param name="worker">BackgroundWorkerオブジェクト</param>
        [SendStructNumAttribute(2)]
        public bool GetInterfaceUnitBasicInfo(bool isGetLockOut, BackgroundWorker worker)
        {
            // 変数宣言
            int num = 1;
            // 指示0x01
            if (LightCurtainMem.CanIfUnitTransmit(SendTarget.PRJ))
            {
                // 投光器投光光軸数チャンネル取得数
                if (!LightCurtainMem.UpdateStruct0x01(TargetType.IF_UNIT, SendTarget.PRJ, LightCurtainMem.GetIfUnitProjectorChCount()))
                {
                    return false;
                }
            }
            // Each side is queried only when CanIfUnitTransmit allows it, using that side's
            // interface-unit channel count; if neither side can transmit, nothing is sent but the
            // first step is still reported.
            if (LightCurtainMem.CanIfUnitTransmit(SendTarget.RCV))
            {
                // 受光器受光光軸数チャンネル取得数
                if (!LightCurtainMem.UpdateStruct0x01(TargetType.IF_UNIT, SendTarget.RCV, LightCurtainMem.GetIfUnitReceiverChCount()))
                {
                    return false;
                }
            }

            // プログレス制御
            worker.ReportProgress(num++);

            // 光軸ロックアウト状態要求指示
            if (isGetLockOut)
            {
                // 変数宣言
                int chCount;

                // 投光器
                if (LightCurtainMem.CanIfUnitTransmit(SendTarget.PRJ))
                {
                    // 光軸ロックアウト個別動作情報を取得する
                    chCount = LightCurtainMem.GetIfUnitProjectorChCount();
                    // The lockout requests repeat the same per-side gate and count as the 0x01
                    // requests. Both sides share the second step, which is reported only when
                    // isGetLockOut is true, so the total is 1 or 2.
                    if (!LightCurtainMem.UpdateStruct0x08(TargetType.IF_UNIT, SendTarget.PRJ, chCount))
                    {
                        return false;
                    }
                }
                // 受光器
                if (LightCurtainMem.CanIfUnitTransmit(SendTarget.RCV))
                {
                    // 光軸ロックアウト個別動作情報を取得する
                    chCount = LightCurtainMem.GetIfUnitReceiverChCount();
                    if (!LightCurtainMem.UpdateStruct0x08(TargetType.IF_UNIT, SendTarget.RCV, chCount))
                    {
                        return false;
                    }
                }

                // プログレス制御
                worker.ReportProgress(num++);
            }

            return true;
        }

        /// <summary>
        /// 光電式安全装置の履歴取得
        /// </summary>
        /// <param name="worker">BackgroundWorkerオブジェクト</param>
        [SendStructNumAttribute(4)]
        public bool GetLightCurtainSettingHistory(BackgroundWorker worker)
        {
            try
            {
                // 変数宣言
                int num = 1;

                // 定周期処理停止
                PeriodicProc.GetInstance().ProcPause(string.Empty);

                // 受光器光軸数
                int rvcCount = LightCurtainMem.GetReceiverChCount();

                // 指示0x04 親機形式・機能仕様型式要求指示
                if (!LightCurtainMem.UpdateStruct0x04(TargetType._NULL_, rvcCount))
                {
                    return false;
                }

                // Every request here is sized by the receiver channel count read once above.
                worker.ReportProgress(num++);

                // 指示0x05 現在時刻要求指示
                if (!LightCurtainMem.UpdateStruct0x05(TargetType._NULL_, SubCodeType.RECIEVER_TIME, rvcCount))
                {
                    return false;
                }

                worker.ReportProgress(num++);

                // 指示0x06 稼働状態要求指示
                if (!LightCurtainMem.UpdateStruct0x06(TargetType._NULL_, SubCodeType.RECIEVER_STATE, rvcCount))
                {
                    return false;
                }

                // 指示0x06 稼働状態要求指示（拡張情報要求）
                if (!LightCurtainMem.UpdateStruct0x06(TargetType._NULL_, SubCodeType.RECIEVER_ERR_LOG1, rvcCount))
                {
                    return false;
                }

                // 指示0x06 稼働状態要求指示（拡張情報要求）
                if (!LightCurtainMem.UpdateStruct0x06(TargetType._NULL_, SubCodeType.RECIEVER_ERR_LOG2, rvcCount))
                {
                    return false;
                }

                // The three 0x06 requests (state, then error logs 1 and 2) share this one step, so
                // four steps cover six requests.
                worker.ReportProgress(num++);

                // 指示0x07 光軸情報要求指示
                if (!LightCurtainMem.UpdateStruct0x07(TargetType._NULL_, rvcCount))
                {
                    return false;
                }

                worker.ReportProgress(num++);
            }
            finally
            {
                // 定周期処理再開
                PeriodicProc.GetInstance().ProcRestart(string.Empty);
            }

            // Returned after the finally block has restarted periodic processing.
            return true;
        }
    }
}
