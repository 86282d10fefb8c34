// 光線式安全装置 SF4D の代役 (スタンドイン)
// IF ユニットとその先の投光器・受光器 (各 CH 0～4) のふりをする。疑似端末 (pty) を開き、そのスレーブ側のパスを
// SerialPort のポート名として使わせる。フレームは Dal.IFUnitCom の先頭コメントのとおり (ヘッダ 8 + データ 54 バイト)。
// IF ユニットの全構造体コードに、プログラムの読出しが期待するブロック数で応答し、要求の CH と投光／受光を返す。
// 書込みは各ユニットの記憶に入り、後の読出しに現れる。0x41 と IF ユニット初期化の後はしばらく応答しない。
using System;
using System.Collections.Generic;
using System.Threading;

using Structure.Com;

namespace Stubs
{
    /// <summary>
    /// SF4D (IF ユニット + 投光器・受光器) のスタンドイン
    /// </summary>
    public sealed class LightCurtainDevice : IDisposable
    {
        #region 定数

        /// <summary>1ブロックのバイト数 (ヘッダ 8 + データ 54)</summary>
        public const int BLOCK_SIZE = 8 + BaseStruct.DATA_SIZE;

        /// <summary>CH の最大数</summary>
        public const int MAX_CH = 5;

        /// <summary>読出しコードと応答ブロック数</summary>
        private static readonly Dictionary<byte, byte> READ_BLOCKS = new Dictionary<byte, byte>
        {
            { 0x01, 2 }, { 0x02, 1 }, { 0x03, 1 }, { 0x04, 5 }, { 0x05, 6 }, { 0x06, 6 }, { 0x07, 1 },
            { 0x08, 1 }, { 0x09, 1 }, { 0x0A, 1 }, { 0x0D, 1 }, { 0x0E, 2 }, { 0x51, 5 }, { 0x90, 1 },
        };

        /// <summary>ブロックを構造体にするための元 (コード番号 → 構造体)</summary>
        private static readonly Dictionary<byte, BaseStruct> PROTOTYPES = new Dictionary<byte, BaseStruct>();

        static LightCurtainDevice()
        {
            BaseStruct[] structs =
            {
                new Struct0x01(), new Struct0x02(), new Struct0x03(), new Struct0x04(), new Struct0x05(),
                new Struct0x06(), new Struct0x07(), new Struct0x08(), new Struct0x09(), new Struct0x0A(),
                new Struct0x0D(), new Struct0x0E(),
                new Struct0x10(), new Struct0x11(), new Struct0x12(), new Struct0x13(), new Struct0x14(),
                new Struct0x15(), new Struct0x16(),
                new Struct0x20(), new Struct0x21(), new Struct0x22(), new Struct0x23(), new Struct0x24(),
                new Struct0x25(), new Struct0x26(), new Struct0x27(),
                new Struct0x30(), new Struct0x34(), new Struct0x40(), new Struct0x41(),
                new Struct0x51(), new Struct0x90(), new Struct0x91(),
            };
            foreach (BaseStruct item in structs)
            {
                PROTOTYPES[item.Code] = item;
            }
        }

        #endregion

        #region ユニット

        /// <summary>
        /// 投光器または受光器 1 台の記憶
        /// </summary>
        public sealed class Unit
        {
            /// <summary>読出し構造体 ((コード, サブコード) → 構造体)</summary>
            private readonly Dictionary<(byte, byte), BaseStruct> memory = new Dictionary<(byte, byte), BaseStruct>();

            internal Unit(int side, int ch)
            {
                Identity = new Struct0x03 { KishuCode = "SF4D00", KojikuSu = 15, PitchType = "F", Ver = "0100" };
                Settings = new Struct0x01
                {
                    KishuCode = "SF4D00", KojikuSu = 15, PitchType = "F", Ver = "0100", ProtectCode = "0000", CableStatus = 1,
                };
                SetSerial(string.Format("{0}{1:D5}", side == 0 ? "T" : "J", ch + 1));
            }

            /// <summary>0x03 ユニット情報 (機種, 光軸数, ピッチ, シリアル, バージョン, ロックアウトコード 0xFF = なし)</summary>
            public Struct0x03 Identity { get; private set; }

            /// <summary>0x01 設定 (プロテクトコード, 各種設定, ランプ, 外部入力)</summary>
            public Struct0x01 Settings { get; private set; }

            /// <summary>
            /// 機種を設定する (0x01 と 0x03)
            /// </summary>
            public void SetModel(string kishuCode, string pitchType, byte beams)
            {
                Identity.KishuCode = Settings.KishuCode = kishuCode;
                Identity.PitchType = Settings.PitchType = pitchType;
                Identity.KojikuSu = Settings.KojikuSu = beams;
            }

            /// <summary>
            /// シリアル番号を設定する (0x01 と 0x03)
            /// </summary>
            public void SetSerial(string serialNo)
            {
                Identity.SerialNo = Settings.SerialNo = serialNo;
            }

            /// <summary>
            /// 読出し構造体 (0x01, 0x03～0x0A)。サブコードは 0x05 (0x40/0x50) と 0x06 (0x10/0x20/0x30) で使う
            /// </summary>
            public BaseStruct Read(byte code, byte subCode = 0)
            {
                if (code == Struct0x01.CODE) return Settings;
                if (code == Struct0x03.CODE) return Identity;
                BaseStruct data;
                if (!memory.TryGetValue((code, subCode), out data))
                {
                    data = PROTOTYPES[code].CreateInstance();
                    memory[(code, subCode)] = data;
                }
                return data;
            }

            /// <summary>
            /// 履歴をすべて消す
            /// </summary>
            internal void Clear()
            {
                memory.Clear();
            }
        }

        #endregion

        #region メンバ変数

        /// <summary>稼働中のユニット [投光 0 / 受光 1, CH]</summary>
        private readonly Unit[,] units = new Unit[2, MAX_CH];

        /// <summary>IF ユニットの記憶 (Target = IF ユニット) [投光 0 / 受光 1, CH]</summary>
        private readonly Unit[,] memoryUnits = new Unit[2, MAX_CH];

        /// <summary>記憶操作用ロック</summary>
        private readonly object memoryLock = new object();

        /// <summary>疑似端末</summary>
        private PseudoTerminal terminal = null;

        /// <summary>受信スレッド</summary>
        private Thread thread = null;

        /// <summary>停止要求</summary>
        private volatile bool stopping = false;

        /// <summary>この時刻まで応答しない</summary>
        private DateTime silentUntil = DateTime.MinValue;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ (投光 1 台、受光 1 台)
        /// </summary>
        public LightCurtainDevice()
        {
            for (int side = 0; side < 2; side++)
            {
                for (int ch = 0; ch < MAX_CH; ch++)
                {
                    units[side, ch] = new Unit(side, ch);
                    memoryUnits[side, ch] = new Unit(side, ch);
                }
            }
            Status = new Struct0x02 { IFVer = "0100", IFSerialNo = "IF0001", CopyProtectCode = "0000" };
            Status.ProtectWrite = Status.ProtectRead = Status.ProtectInitialize = 1;
            SetUnits(1, 1);
            Monitor = new Struct0x51();
            Panel = new Struct0x90();
            Inputs = new Struct0x0D();
            MutingTiming = new Struct0x0E();
            Aux = new Dictionary<SendTarget, Struct0x40>();
            // 再起動中は、受信タイムアウト (3 秒) と定周期処理1 の周期 (POLLING_TIME、既定 5 秒) を合わせたより長く黙る
            SilentTime = TimeSpan.FromSeconds(10);
        }

        #endregion

        #region プロパティ

        /// <summary>SerialPort に渡すポート名 (疑似端末のスレーブ側)</summary>
        public string PortName { get { return terminal == null ? null : terminal.SlavePath; } }

        /// <summary>0x02 IF ユニットの状態 (接続状態, CH 数, コピープロテクト, 記憶データ)</summary>
        public Struct0x02 Status { get; private set; }

        /// <summary>0x51 運転モニタ (光軸毎の状態, 入力, OSSD, 安定/不安定入光)</summary>
        public Struct0x51 Monitor { get; set; }

        /// <summary>0x90 IF ユニットのパネル入力</summary>
        public Struct0x90 Panel { get; set; }

        /// <summary>0x0D 入力状態</summary>
        public Struct0x0D Inputs { get; set; }

        /// <summary>0x0E ミューティングのタイミング</summary>
        public Struct0x0E MutingTiming { get; set; }

        /// <summary>最後に受けた 0x91 (IF ユニットの制御)</summary>
        public Struct0x91 Control { get; private set; }

        /// <summary>最後に受けた 0x40 (投光／受光毎の AUX とミューティングランプ)</summary>
        public Dictionary<SendTarget, Struct0x40> Aux { get; private set; }

        /// <summary>0x41 と IF ユニット初期化の後、応答しない時間</summary>
        public TimeSpan SilentTime { get; set; }

        /// <summary>受け取ったブロック数</summary>
        public int ReceivedBlocks { get; private set; }

        #endregion

        #region メソッド

        /// <summary>
        /// 接続台数を設定する (0x02 の接続状態と CH 数)
        /// </summary>
        public void SetUnits(int toko, int juko)
        {
            Status.TokoAllCH = (byte)toko;
            Status.JukoAllCH = (byte)juko;
            Status.ConStatus = (byte)((toko > 0 ? 1 : 0) | (juko > 0 ? 2 : 0));
        }

        /// <summary>
        /// 稼働中のユニット
        /// </summary>
        public Unit GetUnit(SendTarget side, int ch)
        {
            return units[side == SendTarget.Juko ? 1 : 0, ch];
        }

        /// <summary>
        /// IF ユニットに記憶されたユニット
        /// </summary>
        public Unit GetMemoryUnit(SendTarget side, int ch)
        {
            return memoryUnits[side == SendTarget.Juko ? 1 : 0, ch];
        }

        /// <summary>
        /// 疑似端末を開いて応答を始める
        /// </summary>
        public void Start()
        {
            terminal = new PseudoTerminal();
            stopping = false;
            thread = new Thread(Run) { IsBackground = true, Name = "LightCurtainDevice" };
            thread.Start();
        }

        /// <summary>
        /// 応答をやめて疑似端末を閉じる
        /// </summary>
        public void Stop()
        {
            stopping = true;
            if (thread != null)
            {
                thread.Join();
                thread = null;
            }
            if (terminal != null)
            {
                terminal.Dispose();
                terminal = null;
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// 受信ループ: 62 バイト毎に 1 ブロックとして処理する
        /// </summary>
        private void Run()
        {
            byte[] buffer = new byte[4096];
            List<byte> pending = new List<byte>();
            while (!stopping)
            {
                int length = terminal.Read(buffer, 100);
                for (int i = 0; i < length; i++)
                {
                    pending.Add(buffer[i]);
                }
                while (pending.Count >= BLOCK_SIZE)
                {
                    byte[] block = pending.GetRange(0, BLOCK_SIZE).ToArray();
                    pending.RemoveRange(0, BLOCK_SIZE);
                    foreach (byte[] answer in Handle(block))
                    {
                        terminal.Write(answer);
                    }
                }
            }
        }

        /// <summary>
        /// 1 ブロックの要求に対する応答ブロックを作る
        /// </summary>
        private List<byte[]> Handle(byte[] request)
        {
            List<byte[]> answers = new List<byte[]>();
            lock (memoryLock)
            {
                ReceivedBlocks++;
                if (DateTime.Now < silentUntil)
                {
                    // 再起動中
                    return answers;
                }

                byte code = request[0];
                bool isMemory = (TargetType)request[1] == TargetType.SF4D_IF;
                SendTarget side = (SendTarget)request[2] == SendTarget.Juko ? SendTarget.Juko : SendTarget.Toko;
                int ch = request[3];
                byte subCode = (code == 0x05 || code == 0x06 || code == 0x21 || code == 0x22) ? (byte)(request[4] & 0xF0) : (byte)0;
                Unit unit = ch < MAX_CH ? (isMemory ? GetMemoryUnit(side, ch) : GetUnit(side, ch)) : null;
                bool unitCode = code != 0x02 && code != 0x0D && code != 0x0E && code != 0x41 && code < 0x51;

                if (!PROTOTYPES.ContainsKey(code) || (unitCode && (unit == null || (!isMemory && !IsConnected(side, ch)))))
                {
                    answers.Add(Answer(request, request[5], request[6], ComReslut.NG, null));
                    return answers;
                }

                byte blocks;
                if (READ_BLOCKS.TryGetValue(code, out blocks))
                {
                    BaseStruct data = ReadStruct(code, unit, subCode);
                    for (byte k = 1; k <= blocks; k++)
                    {
                        answers.Add(Answer(request, blocks, k, ComReslut.OK, data.GetData(k)));
                    }
                    return answers;
                }

                BaseStruct write = PROTOTYPES[code].CreateInstance();
                byte blockNumber = request[6];
                byte[] payload = new byte[BaseStruct.DATA_SIZE];
                Buffer.BlockCopy(request, 8, payload, 0, payload.Length);
                write.SetData(payload, blockNumber);
                ComReslut result = Write(write, blockNumber, isMemory, side, ch, unit, subCode);
                answers.Add(Answer(request, request[5], blockNumber, result, payload));

                if (code == 0x41 || (code == 0x30 && isMemory))
                {
                    silentUntil = DateTime.Now + SilentTime;
                }
            }
            return answers;
        }

        /// <summary>
        /// 稼働中のユニットがつながっているか
        /// </summary>
        private bool IsConnected(SendTarget side, int ch)
        {
            return side == SendTarget.Juko
                ? (Status.ConStatus & 2) != 0 && ch < Status.JukoAllCH
                : (Status.ConStatus & 1) != 0 && ch < Status.TokoAllCH;
        }

        /// <summary>
        /// 読出し要求に答える構造体
        /// </summary>
        private BaseStruct ReadStruct(byte code, Unit unit, byte subCode)
        {
            switch (code)
            {
                case 0x02: return Status;
                case 0x0D: return Inputs;
                case 0x0E: return MutingTiming;
                case 0x51: return Monitor;
                case 0x90: return Panel;
                default: return unit.Read(code, subCode);
            }
        }

        /// <summary>
        /// 書込みを記憶に反映する
        /// </summary>
        private ComReslut Write(BaseStruct write, byte block, bool isMemory, SendTarget side, int ch, Unit unit, byte subCode)
        {
            Struct0x01 settings = unit == null ? null : unit.Settings;
            switch (write.Code)
            {
                case 0x10:
                    Struct0x10 model = (Struct0x10)write;
                    unit.SetModel(model.KishuCode, model.PitchType, model.KojikuSu);
                    break;
                case 0x11:
                    unit.SetSerial(((Struct0x11)write).SerialNo);
                    break;
                case 0x12:
                    // IF ユニットへの 0x12/0x13 は IF ユニット書込みとコピープロテクト設定で同じフレームなので、両方に入れる
                    if (isMemory) Status.CopyProtectCode = ((Struct0x12)write).ProtectCode;
                    settings.ProtectCode = ((Struct0x12)write).ProtectCode;
                    break;
                case 0x13:
                    Struct0x13 protect = (Struct0x13)write;
                    if (isMemory)
                    {
                        Status.ProtectWrite = protect.ProtectWrite;
                        Status.ProtectRead = protect.ProtectRead;
                        Status.ProtectInitialize = protect.ProtectInitialize;
                        Status.ProtectPcWrite = protect.ProtectPcWrite;
                    }
                    settings.ProtectSet = protect.ProtectWrite;
                    break;
                case 0x14:
                    Struct0x14 inputs = (Struct0x14)write;
                    settings.ExternalInput1 = inputs.Input1Status;
                    settings.ExternalInput2 = inputs.Input2Status;
                    settings.ExternalInput3 = inputs.Input3Status;
                    settings.ExternalInput4 = inputs.Input4Status;
                    settings.ExternalInput5 = inputs.Input5Status;
                    settings.ExternalInput6 = inputs.Input6Status;
                    settings.ExternalInput7 = inputs.Input7Status;
                    settings.ExternalInput8 = inputs.Input8Status;
                    settings.InitializeStatus = inputs.InitializeStatus;
                    settings.CableStatus = inputs.CableStatus;
                    break;
                case 0x15:
                    settings.TokoHojoSet = settings.JukoHojoSet = ((Struct0x15)write).HojoSet;
                    break;
                case 0x16:
                    settings.KyokuseiSet = ((Struct0x16)write).KyokuseiSet;
                    break;
                case 0x20:
                    // 光軸毎に履歴を 1 つずらし、今回の値を bit0 に入れる
                    ShiftHistory(unit.Read(0x04), write, block);
                    break;
                case 0x21:
                    if (block == 1)
                    {
                        // 最大/最小光軸: 前回値を Before1～5 へずらす。端部・連続/不連続: ビット履歴
                        BaseStruct history = unit.Read(0x05, subCode);
                        byte[] old = history.GetData(1);
                        byte[] data = (byte[])old.Clone();
                        byte[] value = write.GetData(1);
                        Buffer.BlockCopy(old, 0, data, 1, 5);
                        data[0] = value[0];
                        data[8] = (byte)(old[8] << 1 | (value[8] & 1));
                        data[9] = (byte)(old[9] << 1 | (value[9] & 1));
                        history.SetData(data, 1);
                    }
                    else
                    {
                        ShiftHistory(unit.Read(0x05, subCode), write, block);
                    }
                    break;
                case 0x22:
                    if (block == 1)
                    {
                        // 条件・時間はそのまま記憶する。配置図情報 (ミューティング方式) は 0x01 の MutingModel に出す
                        unit.Read(0x06, subCode).SetData(write.GetData(1), 1);
                        settings.ModelNo = ((Struct0x22)write).HaichizuInfo;
                    }
                    else
                    {
                        ShiftHistory(unit.Read(0x06, subCode), write, block);
                    }
                    break;
                case 0x23:
                    {
                        BaseStruct history = unit.Read(0x07);
                        byte[] data = history.GetData(1);
                        byte[] value = write.GetData(1);
                        data[0] = (byte)(data[0] << 1 | (value[0] & 1));
                        data[2] = value[2];
                        data[3] = value[3];
                        history.SetData(data, 1);
                    }
                    break;
                case 0x24:
                    settings.InterLockJoken = ((Struct0x24)write).InterLockJoken;
                    settings.InterLockSet = ((Struct0x24)write).InterLockSet;
                    break;
                case 0x25:
                    settings.OutMoniterSet = ((Struct0x25)write).DeviceSet;
                    settings.OutMoniterTime = ((Struct0x25)write).DeviceSetTime;
                    break;
                case 0x26:
                    {
                        // ランプ: 0x26 のオフセット 0～14 → 0x01 ブロック2 のオフセット 10～24
                        byte[] data = settings.GetData(2);
                        Buffer.BlockCopy(write.GetData(1), 0, data, 10, 15);
                        settings.SetData(data, 2);
                    }
                    break;
                case 0x27:
                    settings.SindanSet = ((Struct0x27)write).SindanSet;
                    break;
                case 0x30:
                    if (isMemory)
                    {
                        // IF ユニットの初期化: 記憶データを消す
                        Status.MemoryData_ConStatus = Status.MemoryData_TokoAllCH = Status.MemoryData_JukoAllCH = 0;
                        for (int s = 0; s < 2; s++)
                        {
                            for (int c = 0; c < MAX_CH; c++)
                            {
                                memoryUnits[s, c] = new Unit(s, c);
                            }
                        }
                    }
                    break;
                case 0x34:
                    Struct0x34 commit = (Struct0x34)write;
                    if (commit.NeedSerialCheck == 1 && commit.SerialNo != unit.Identity.SerialNo)
                    {
                        return ComReslut.NG;
                    }
                    if (isMemory && (commit.TokoSettingAllCH > 0 || commit.JukoSettingAllCH > 0))
                    {
                        // IF ユニットへの記憶を確定する (投光・受光の CH 数は 0x34 が両方持つ。0/0 はコピープロテクトの確定)
                        Status.MemoryData_TokoAllCH = commit.TokoSettingAllCH;
                        Status.MemoryData_JukoAllCH = commit.JukoSettingAllCH;
                        Status.MemoryData_ConStatus = (byte)((commit.TokoSettingAllCH > 0 ? 1 : 0) | (commit.JukoSettingAllCH > 0 ? 2 : 0));
                    }
                    break;
                case 0x40:
                    Aux[side] = (Struct0x40)write;
                    break;
                case 0x91:
                    Control = (Struct0x91)write;
                    break;
            }
            return ComReslut.OK;
        }

        /// <summary>
        /// 光軸毎のビット履歴を 1 つずらし、書込み値 (0/1) を bit0 (今回) に入れる
        /// </summary>
        private static void ShiftHistory(BaseStruct history, BaseStruct write, byte block)
        {
            byte[] data = history.GetData(block);
            byte[] value = write.GetData(block);
            for (int i = 0; i < data.Length && i < value.Length; i++)
            {
                data[i] = (byte)(data[i] << 1 | (value[i] != 0 ? 1 : 0));
            }
            history.SetData(data, block);
        }

        /// <summary>
        /// 応答ブロックを作る (要求のヘッダを返し、ブロック数・番号・結果とデータを入れる)
        /// </summary>
        private static byte[] Answer(byte[] request, byte totalBlock, byte blockNumber, ComReslut result, byte[] data)
        {
            byte[] answer = new byte[BLOCK_SIZE];
            Buffer.BlockCopy(request, 0, answer, 0, 5);
            answer[5] = totalBlock;
            answer[6] = blockNumber;
            answer[7] = (byte)result;
            if (data != null)
            {
                Buffer.BlockCopy(data, 0, answer, 8, Math.Min(data.Length, BaseStruct.DATA_SIZE));
            }
            return answer;
        }

        #endregion
    }
}
