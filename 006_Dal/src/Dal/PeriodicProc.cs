/*
 * Runs one background thread that keeps polling an interface unit for light-curtain data and
 * stores each answer through LightCurtainMem. Callers switch each of three jobs on or off by
 * setting bits in a shared mask (RequestProc, TerminateProc). The thread loop checks each bit and
 * that job's own interval, then sends requests and reads replies through IFUnitCom. ProcPause and
 * ProcRestart let another caller stop polling between passes, guarded by a key, and Terminate ends
 * the loop. GetInstance creates the single instance, and that first call also starts the thread.
 */
using System;
using System.Diagnostics;
using System.Threading;

using Common.ReadOnlyXml.Config;
using Common.Util;
using Framework.Util;
using Structure.Com;
using TStruct = Common.Util.ConstUtil.TStruct;

namespace Dal
{
    /// <summary>
    /// 定周期処理クラス
    /// </summary>
    public class PeriodicProc
    {
        #region 定数

        /// <summary>処理種類</summary>
        public enum ProcType
        {
            /// <summary>
            /// The values are single bits so they can be combined in procTypeValue, and each value
            /// also serves as an index into procTime (1, 2 and 4).
            /// </summary>
            Proc1 = 0x01,
            /// <summary>
            /// The names below share this bit, so requesting or terminating any one of them turns
            /// the same job on or off for all of them.
            /// </summary>
            Proc2 = 0x02,
            /// <summary>運転モニタ (0x51)</summary>
            OperationMonitor = Proc2,
            /// <summary>投光器の光量 (0x51)</summary>
            Lighter = Proc2,
            /// <summary>状態確認 (0x51)</summary>
            CheckStatus = Proc2,
            /// <summary>
            /// The highest bit value sets the size of procTime, because the array is indexed by the
            /// flag value itself rather than by position.
            /// </summary>
            Proc3 = 0x04,
            /// <summary>IFユニットのスイッチ (0x90)</summary>
            SW = Proc3
        }

        /// <summary>登録可能な子局数</summary>
        private const int MAX_CH = 5;

        /// <summary>スレッドを終了させるまで待機させる時間</summary>
        private const int JOIN_TIME = 5 * 1000;

        /// <summary>ウェイト時間</summary>
        private const int WAIT_TIME = 100;

        /// <summary>処理回数</summary>
        private const int PROC_LENGTH = (int)ProcType.Proc3 + 1;

        #endregion

        #region メンバ変数

        /// <summary>ログ出力を行う場合はtrue、行わない場合はfalse</summary>
        private readonly bool OUTPUT_LOG_PROC;

        /// <summary>定周期処理オブジェクト</summary>
        private static PeriodicProc procObject = null;

        /// <summary>スレッドオブジェクト</summary>
        private Thread threadObject = null;

        /// <summary>ループ抜け判断フラグ</summary>
        private bool isLoopExit = false;

        /// <summary>処理一時停止フラグ</summary>
        private bool isProcPause = false;

        /// <summary>処理一時停止許可フラグ</summary>
        private bool isPauseDisabled = false;

        /// <summary>処理再開を行う場合に処理一時停止時に設定したキーを必要とするためのキー</summary>
        private string procRestartKey = null;

        /// <summary>ロック管理用</summary>
        private object lockObject = null;

        /// <summary>実施する処理種類（ビット管理）</summary>
        private int procTypeValue = 0;

        /// <summary>各処理の待機時間の管理</summary>
        private int waitProc1 = JOIN_TIME;
        /// <summary>
        /// With zero the job has no spacing between runs, so it runs on every pass of the loop
        /// while its bit is set.
        /// </summary>
        private int waitProc2 = 0;
        /// <summary>
        /// Interval in milliseconds between Proc3 runs.
        /// </summary>
        private int waitProc3 = 20;

        /// <summary>24-50AProc2の処理対象CH</summary>
        private int execProc2TargetCHValue = 0;

        /// <summary>処理時間</summary>
        private long[] procTime = new long[PROC_LENGTH];

        /// <summary>ストップウォッチ</summary>
        private Stopwatch sw = null;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private PeriodicProc()
        {
            // The constructor is private, so the only way in is GetInstance, and each process gets
            // one polling thread.
            isLoopExit = false;
            isProcPause = false;
            isPauseDisabled = false;
            procTypeValue = 0;

            // ポーリング時間を取得
            waitProc1 = SoftConfigXml.GetDataValue(SoftConfigXml.SOFT_CONFIG_POLLING_TIME, JOIN_TIME);
            // ログ出力設定
            OUTPUT_LOG_PROC = SoftConfigXml.GetDataBool(SoftConfigXml.SOFT_CONFIG_OUTPUT_LOG_PROC, false);

            // ロックオブジェクトの作成
            lockObject = new object();
            // スレッド処理開始
            threadObject = new Thread(ThreadMethod);
            threadObject.Name = "TeikiShoriThread";
            // Started only after lockObject and the configured values are set, because the thread
            // reads them at once in IsExecProc. A new Thread is a foreground thread by default, so
            // it keeps the process alive until the loop ends.
            threadObject.Start();
        }

        /// <summary>
        /// 24-50AProc2の処理対象CH
        /// </summary>
        public int TargetCH
        {
            // The set is done while polling is paused, so ExecProc2 never sees the channel change
            // in the middle of a pass.
            set
            {
                try
                {
                    // If another caller already paused with its own key, this call returns at
                    // once, and the ProcRestart below leaves that pause in place because its empty
                    // key does not match.
                    ProcPause();
                    this.execProc2TargetCHValue = value;
                }
                finally
                {
                    // This is in finally so that a failed set still lifts the pause it made.
                    ProcRestart();
                }
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 定周期処理を一つのインスタンスのみ扱えるようにシングルトン化
        /// </summary>
        /// <returns>定期処理(スレッド処理)を行うインスタンスを返す</returns>
        public static PeriodicProc GetInstance()
        {
            // The first call builds the instance, and the constructor starts the thread; later
            // calls return the same object.
            if (procObject == null)
            {
                procObject = new PeriodicProc();
            }

            return procObject;
        }

        /// <summary>
        /// 引数で指定された処理を追加する。
        /// </summary>
        /// <param name="type">実行する処理種類を示すID</param>
        public void RequestProc(ProcType type)
        {
            // The lock keeps this update from interleaving with the mask checks that IsExecProc
            // makes on the polling thread.
            lock (lockObject)
            {
                // &(and)演算を行うと、対となるビットは1、それ以外は0をprocTypeに代入することになりZeroとなるため、
                // |(or)演算を行うことで、対となるビットが1、それ以外は変更しないという演算を行う。
                this.procTypeValue |= (int)type;
            }
        }

        /// <summary>
        /// 引数で指定された処理を解除する。
        /// </summary>
        /// <param name="type">停止する処理種類を示すID</param>
        public void TerminateProc(ProcType type)
        {
            lock (lockObject)
            {
                // Clears only the bits of the given type and leaves the rest. For example, mask
                // 0b0111 with Proc2 (0b0010) becomes 0b0101.
                this.procTypeValue &= ~(int)type;
            }
        }

        /// <summary>
        /// 終了処理。
        /// </summary>
        public void Terminate()
        {
            try
            {
                // The flag makes IsExecProc and the loop head stop, but the Abort on the next line
                // also breaks into a wait or call that is already running.
                this.isLoopExit = true;

                // スレッドが終了するまで待機
                if (threadObject != null)
                {
                    threadObject.Abort();
                    // Waits at most JOIN_TIME (5000 ms) for the thread to finish. Any exception
                    // from the abort or join is swallowed by the empty catch.
                    threadObject.Join(JOIN_TIME);
                    threadObject = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// 定周期処理を一時停止する。
        /// </summary>
        /// <param name="key">処理を再開させるためのキー</param>
        public void ProcPause(string key = "")
        {
            // A second pause keeps the first caller's key, so only that caller can restart.
            if (isProcPause)
            {
                return;
            }

            this.isProcPause = true;

            // 処理が停止するまで待機
            while (isPauseDisabled)
            {
                Thread.Sleep(WAIT_TIME);
            }

            // The key is stored after the wait, and ProcRestart compares against it.
            this.procRestartKey = key;
        }

        /// <summary>
        /// 定周期処理を再開させる。
        /// </summary>
        /// <param name="key">処理を一時停止をさせたメソッドで設定したキー</param>
        public void ProcRestart(string key = "")
        {
            // Without a prior pause the key is null, so ProcRestart("") does nothing. After a
            // restart the key becomes the empty string, and a later ProcRestart with the default
            // key passes this check again.
            if (procRestartKey != key)
            {
                return;
            }

            this.isProcPause = false;
            this.procRestartKey = string.Empty;
        }

        /// <summary>
        /// 定周期処理を行うかを判断する。
        /// </summary>
        /// <param name="type">判断する処理種類を示すID</param>
        /// <param name="waitTime">処理周期</param>
        /// <returns>周期処理を行う場合はtrue、行わない場合はfalse</returns>
        private bool IsExecProc(ProcType type, int waitTime)
        {
            // Exit and pause are checked on every call, so a pause set during a pass skips the
            // jobs that have not run yet.
            if (isLoopExit)
            {
                return false;
            }

            if (this.isProcPause)
            {
                return false;
            }

            lock (this.lockObject)
            {
                // procTypeValueをAndを使って指定した種類であるか判断。
                // procTypeValue(0b0100) & type(0b0010) が結果違うため周期処理を行わない。
                //( 例）procTypeValue:0b0100 ※procTypeValue(0b0100) & type(0b0100) = 0b0100
                if ((this.procTypeValue & (int)type) != (int)type)
                {
                    return false;
                }
            }

            // A stored time of zero means the job has not run yet, so its first check passes at
            // once.
            if (procTime[(int)type] != 0)
            {
                // 引数で指定したウェイト時間と前回実施した周期処理から算出した時間を
                // 比較し、現在の時間を超えていない場合は周期処理を行わない。
                if (this.sw.ElapsedMilliseconds < procTime[(int)type] + waitTime)
                {
                    return false;
                }
            }

            // 現在の時間で前回実施した時間を更新
            procTime[(int)type] = sw.ElapsedMilliseconds;

            return true;
        }

        /// <summary>
        /// スレッド処理
        /// </summary>
        private void ThreadMethod()
        {
            // The stopwatch is created on this thread and is read only here and in IsExecProc,
            // which the loop calls.
            sw = new Stopwatch();
            sw.Start();

            bool execFlag = false;

            // The loop leaves only by the return on isLoopExit or by the break on
            // ThreadAbortException.
            while (true)
            {
                // 全処理実施有無を管理
                // 各処理で実施された判断となればtrue、されていない場合はfalseとなる
                execFlag = false;

                try
                {
                    // ループ抜け判断
                    if (isLoopExit)
                    {
                        return;
                    }

                    // The flag is raised only when not paused, so a ProcPause that is already
                    // waiting is not held up by a pass that will run no jobs.
                    if (!isProcPause)
                    {
                        this.isPauseDisabled = true;
                    }

                    // プロックに合わせて定周期処理を実施
                    if (IsExecProc(ProcType.Proc1, waitProc1))
                    {
                        execFlag = true;
                        ExecProc1();
                    }

                    if (IsExecProc(ProcType.Proc2, waitProc2))
                    {
                        execFlag = true;
                        ExecProc2();
                    }

                    if (IsExecProc(ProcType.Proc3, waitProc3))
                    {
                        execFlag = true;
                        ExecProc3();
                    }

                    // Lowering this lets a waiting ProcPause return. It is done before the idle
                    // sleep, so a pause does not wait out the extra WAIT_TIME.
                    this.isPauseDisabled = false;

                    // 全処理が実行されなかった場合は処理を待機させる
                    if (!execFlag)
                    {
                        // The thread sleeps only when no job ran. A job with a zero interval, such
                        // as Proc2, keeps the loop going without this sleep for as long as it is
                        // requested.
                        Thread.Sleep(WAIT_TIME);
                    }
                }
                catch (ThreadAbortException)
                {
                    // スレッド停止エラーを捕捉するためここから抜ける
                    break;
                }
            }

            sw.Stop();
        }

        /// <summary>
        /// 定周期処理1
        /// 定周期処理1の内容は変更しない
        /// </summary>
        private void ExecProc1()
        {
            // 状態監視
            TStruct.ConStatus conStatus;
            int tokoAllCH;
            int jukoAllCH;
            // The status, channel counts and connection state read by 0x02 decide which 0x03
            // requests are sent and how many.
            GetStruct0x02(out conStatus, out tokoAllCH, out jukoAllCH);
            GetStruct0x03(conStatus, tokoAllCH, jukoAllCH);
        }

        /// <summary>
        /// 定周期処理2
        /// </summary>
        private void ExecProc2()
        {
            // While locked out, the stored 0x51 data is cleared instead of being polled.
            if (LightCurtainMem.IsLockout())
            {
                LightCurtainMem.ResetStruct0x51();
            }
            else
            {
                TStruct.ConStatus conStatus = LightCurtainMem.GetConStatus();

                // The channel is read from execProc2TargetCHValue, which is changed only under a
                // pause through TargetCH. Any other connection status sends nothing.
                switch (conStatus)
                {
                    case TStruct.ConStatus.OnlyToko:
                        GetStruct0x51(execProc2TargetCHValue, SendTarget.Toko);
                        break;

                    case TStruct.ConStatus.OnlyJuko:
                    case TStruct.ConStatus.TokoJuko:
                        GetStruct0x51(execProc2TargetCHValue, SendTarget.Juko);
                        break;
                }
            }
        }

        /// <summary>
        /// 定周期処理3
        /// </summary>
        private void ExecProc3()
        {
            GetStruct0x90();
        }

        /// <summary>
        /// 定周期処理1
        /// 02.状態監視要求を送信し、受信した03.状態監視応答を画面に反映する
        /// </summary>
        private void GetStruct0x02(out TStruct.ConStatus conStatus, out int tokoAllCH, out int jukoAllCH)
        {
            // 状態監視要求送信
            Struct0x02 struct0x02 = new Struct0x02();
            // Every request in this class uses the same header values, and only TokoJuko and CH
            // differ between them.
            struct0x02.Type = StructType.Poling;
            struct0x02.OutputLog = OUTPUT_LOG_PROC;
            struct0x02.Target = TargetType.LightCurtain;
            struct0x02.TokoJuko = SendTarget.Non;
            struct0x02.SubCode = SubCodeType.SubCode_01;
            struct0x02.CH = 0;
            struct0x02.TotalBlock = 1;
            struct0x02.BlockNumber = 1;
            IFUnitCom.GetInstance().Send(struct0x02);

            // 状態監視応答受信
            BaseStruct struct0x03 = null;
            // Reads the reply filed under code 0x02 and treats it as a Struct0x02.
            IFUnitCom.RecvResult result = IFUnitCom.GetInstance().RecvTh(0x02, out struct0x03);

            if (result != IFUnitCom.RecvResult.Success)
            {
                // On failure both counts are zero, so GetStruct0x03 runs no loop iterations.
                conStatus = TStruct.ConStatus.Non;
                tokoAllCH = 0;
                jukoAllCH = 0;

                LightCurtainMem.UpdateIsPolling(false);
            }
            else
            {
                conStatus = (TStruct.ConStatus)((Struct0x02)struct0x03).ConStatus;
                tokoAllCH = ((Struct0x02)struct0x03).TokoAllCH;
                jukoAllCH = ((Struct0x02)struct0x03).JukoAllCH;

                // 受信確認(正常受信)
                LightCurtainMem.UpdateIsPolling(true);
                LightCurtainMem.Update0x02((Struct0x02)struct0x03);
            }
        }

        /// <summary>
        /// 定周期処理1
        /// 子局接続、親局接続、親局と子局（親接続+子局接続）接続ごとに03.状態監視要求を送信する
        /// </summary>
        /// <param name="conStatus">子局と親局の設定状況</param>
        /// <param name="tokoAllCH">親局側のCH数</param>
        /// <param name="jukoAllCH">子局側のCH数</param>
        private void GetStruct0x03(TStruct.ConStatus conStatus, int tokoAllCH, int jukoAllCH)
        {
            // TokoJuko enters both branches. For example, with tokoAllCH 3 and jukoAllCH 2 it
            // sends five requests: channels 0 to 2 with target Non, then channels 0 to 1 with
            // target Juko.
            if (conStatus == TStruct.ConStatus.OnlyToko ||
                conStatus == TStruct.ConStatus.TokoJuko)
            {
                // 親局接続の場合は、親局設定されたCH数分だけループ
                for (int count = 0; count < tokoAllCH; count++)
                {
                    // 状態監視要求送信
                    Struct0x03 struct0x03 = new Struct0x03();
                    struct0x03.Type = StructType.Poling;
                    struct0x03.OutputLog = OUTPUT_LOG_PROC;
                    struct0x03.Target = TargetType.LightCurtain;
                    struct0x03.TokoJuko = SendTarget.Non;
                    struct0x03.SubCode = SubCodeType.SubCode_01;
                    struct0x03.CH = (byte)count;
                    struct0x03.TotalBlock = 1;
                    struct0x03.BlockNumber = 1;
                    IFUnitCom.GetInstance().Send(struct0x03);

                    // 状態監視応答受信
                    BaseStruct baseStruct = null;
                    IFUnitCom.RecvResult result = IFUnitCom.GetInstance().RecvTh(0x03, out baseStruct);
                    if (result != IFUnitCom.RecvResult.Success)
                    {
                        LightCurtainMem.UpdateIsPolling(false);
                        // The first failed reply ends the whole method, so the remaining channels
                        // and the Juko side are skipped until the next Proc1 run.
                        return;
                    }
                    else
                    {
                        LightCurtainMem.UpdateIsPolling(true);
                        LightCurtainMem.Update0x03((Struct0x03)baseStruct);
                    }
                }
            }

            if (conStatus == TStruct.ConStatus.OnlyJuko ||
                conStatus == TStruct.ConStatus.TokoJuko)
            {
                // 子局接続の場合は、子局設定されたCH数分だけループ
                for (int count = 0; count < jukoAllCH; count++)
                {
                    // 状態監視要求送信
                    Struct0x03 struct0x03 = new Struct0x03();
                    struct0x03.Type = StructType.Poling;
                    struct0x03.OutputLog = OUTPUT_LOG_PROC;
                    struct0x03.Target = TargetType.LightCurtain;
                    // The only difference from the first loop is the Juko target.
                    struct0x03.TokoJuko = SendTarget.Juko;
                    struct0x03.SubCode = SubCodeType.SubCode_01;
                    struct0x03.CH = (byte)count;
                    struct0x03.TotalBlock = 1;
                    struct0x03.BlockNumber = 1;
                    IFUnitCom.GetInstance().Send(struct0x03);

                    // 状態監視応答受信
                    BaseStruct baseStruct = null;
                    IFUnitCom.RecvResult result = IFUnitCom.GetInstance().RecvTh(0x03, out baseStruct);
                    if (result != IFUnitCom.RecvResult.Success)
                    {
                        LightCurtainMem.UpdateIsPolling(false);
                        return;
                    }
                    else
                    {
                        // 受信確認(正常受信)
                        LightCurtainMem.UpdateIsPolling(true);
                        LightCurtainMem.Update0x03((Struct0x03)baseStruct);
                    }
                }
            }
        }

        /// <summary>
        /// 定周期処理2
        /// 24-50Aを送信する
        /// </summary>
        /// <param name="ch">子局接続CH</param>
        /// <param name="target">送信先</param>
        private void GetStruct0x51(int ch, SendTarget target)
        {
            // パラメータ初期値設定要求送信
            Struct0x51 structOut = new Struct0x51();
            structOut.Type = StructType.Poling;
            structOut.OutputLog = OUTPUT_LOG_PROC;
            structOut.Target = TargetType.LightCurtain;
            structOut.TokoJuko = target;
            structOut.SubCode = SubCodeType.SubCode_01;
            structOut.CH = (byte)ch;
            structOut.TotalBlock = 1;
            structOut.BlockNumber = 1;
            IFUnitCom.GetInstance().Send(structOut);

            // One request is followed by up to MAX_CH (5) replies. If none fail, exactly five are
            // stored; the first failure clears the stored 0x51 data and stops reading.
            for (int index = 0; index < MAX_CH; index++)
            {
                // パラメータ初期値設定応答受信
                BaseStruct baseStruct = null;
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().RecvTh(0x51, out baseStruct);
                if (result != IFUnitCom.RecvResult.Success)
                {
                    LightCurtainMem.UpdateIsPolling(false);
                    LightCurtainMem.ResetStruct0x51();
                    break;
                }
                else
                {
                    LightCurtainMem.UpdateIsPolling(true);
                    LightCurtainMem.Update0x51((Struct0x51)baseStruct);
                }
            }
        }

        /// <summary>
        /// 定周期処理3
        /// 90.機器主要接続情報要求を送信し、受信した91.機器主要接続情報応答を保持する
        /// </summary>
        private void GetStruct0x90()
        {
            // 機器主要接続状態要求送信
            Struct0x90 structIn = new Struct0x90();
            structIn.Type = StructType.Poling;
            structIn.OutputLog = OUTPUT_LOG_PROC;
            structIn.Target = TargetType.LightCurtain;
            structIn.TokoJuko = SendTarget.Non;
            structIn.SubCode = SubCodeType.SubCode_01;
            structIn.CH = 0;
            structIn.TotalBlock = 1;
            structIn.BlockNumber = 1;
            IFUnitCom.GetInstance().Send(structIn);

            // 機器主要接続状態受信
            BaseStruct baseStruct = null;
            // Makes one request and waits for one reply. A failure clears the stored 0x90 data, so
            // stale values are not kept.
            IFUnitCom.RecvResult result = IFUnitCom.GetInstance().RecvTh(0x90, out baseStruct);
            if (result != IFUnitCom.RecvResult.Success)
            {
                LightCurtainMem.UpdateIsPolling(false);
                LightCurtainMem.ResetStruct0x90();
            }
            else
            {
                LightCurtainMem.UpdateIsPolling(true);
                LightCurtainMem.Update0x90((Struct0x90)baseStruct);
            }
        }
        #endregion
    }
}
