/*
 * Single shared channel to the interface unit over a serial port: callers send one fixed-size
 * block at a time and then wait on a per-code queue for the answer. Send opens the port on first
 * use, records the request in pendingRequests and writes the frame. OnDataReceived, on the port's
 * event thread, cuts the incoming bytes into blocks, and ReceiveBlock builds the matching struct
 * and routes it to the screen-side or polling-side queue of the oldest waiting request. Recv and
 * RecvTh block on recvLock with Monitor.Wait until a block arrives or the timeout passes.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;

using Common.Lock;
using Common.ReadOnlyXml.Config;
using Framework.Util.Log;
using Solriro.Devices;
using Solriro.Drivers;
using Structure.Com;

namespace Dal
{
    /// <summary>
    /// IFユニット通信クラス
    /// <para>IFユニット (USB 仮想COMポート) との送受信を一手に行うシングルトン。ポートは最初の送信で開く。</para>
    /// <para>ポート名は SoftConfig の IF ユニットのポート名。空で Windows の場合はデバイスマネージャから
    /// SF-4D (VID_04DA / PID_4208) の仮想COMポートを探す。</para>
    /// </summary>
    /// <remarks>
    /// 伝送フレーム (1ブロック = 62バイト固定長、区切り・チェックサムなし)
    /// <code>
    /// オフセット  内容
    ///  0          コード番号         (BaseStruct.Code)
    ///  1          対象               (BaseStruct.Target      : TargetType  0x00 = 光線式, 0x40 = IFユニット記憶)
    ///  2          投光／受光         (BaseStruct.TokoJuko    : SendTarget  0x00 = 投光, 0x80 = 受光, 0xF0 = 全体)
    ///  3          CH                 (BaseStruct.CH          : 0～4)
    ///  4          サブコード         (BaseStruct.SubCode     : SubCodeType)
    ///  5          全体のブロック数   (BaseStruct.TotalBlock)
    ///  6          ブロック番号       (BaseStruct.BlockNumber : 1 起点)
    ///  7          結果               (BaseStruct.Reslut      : ComReslut 0 = OK, 1 = NG。要求では 0)
    ///  8～61      データ 54バイト    (BaseStruct.GetData(BlockNumber) / SetData(data, BlockNumber))
    /// </code>
    /// 複数バイトの数値はビッグエンディアン (ConvertUtil)。
    /// 要求は TotalBlock = 1, BlockNumber = 1 で送る。複数ブロックの書込みはブロック毎に送る。
    /// 応答は読出しなら同じコードで N ブロック (BlockNumber = 1～N)、書込みなら受け取ったブロック毎に
    /// ヘッダを返した 1 ブロック。機器は要求の CH と投光／受光をそのまま返す。
    /// 同じコードの応答は、応答待ちの要求へ送った順に渡す (画面側と定周期処理側が同じコードを同時に要求してよい)。
    /// </remarks>
    public class IFUnitCom
    {
        #region 定数

        /// <summary>受信結果</summary>
        public enum RecvResult
        {
            /// <summary>正常受信</summary>
            Success,
            /// <summary>時間内に受信できなかった</summary>
            TimeOut,
            /// <summary>機器が異常を返した、またはポートが開けない</summary>
            Error,
        }

        /// <summary>ヘッダのバイト数</summary>
        public const int HEADER_SIZE = 8;

        /// <summary>1ブロックのバイト数</summary>
        public const int BLOCK_SIZE = HEADER_SIZE + BaseStruct.DATA_SIZE;

        /// <summary>1ブロックの受信を待つ時間 (ミリ秒)</summary>
        public const int RECV_TIMEOUT = 3000;

        /// <summary>ボーレート (USB 仮想COMポートのため意味はない)</summary>
        private const int BAUD_RATE = 115200;

        /// <summary>デバイスマネージャ上の SF-4D の製品名</summary>
        private const string SF4D_PRODUCT_NAME = "SF-4D";

        #endregion

        #region メンバ変数

        /// <summary>唯一のインスタンス</summary>
        private static IFUnitCom instance = null;

        /// <summary>インスタンス生成用ロック</summary>
        private static readonly object instanceLock = new object();

        /// <summary>受信ブロックを構造体にするための元 (コード番号 → 構造体)</summary>
        private readonly Dictionary<byte, BaseStruct> prototypes = new Dictionary<byte, BaseStruct>();

        /// <summary>シリアルポート</summary>
        private SerialPort port = null;

        /// <summary>ポート操作用ロック</summary>
        private readonly object portLock = new object();

        /// <summary>受信キュー操作用ロック</summary>
        private readonly object recvLock = new object();

        /// <summary>画面側 (Recv) の受信キュー</summary>
        private readonly Dictionary<byte, Queue<BaseStruct>> windowQueues = new Dictionary<byte, Queue<BaseStruct>>();

        /// <summary>定周期処理側 (RecvTh) の受信キュー</summary>
        private readonly Dictionary<byte, Queue<BaseStruct>> threadQueues = new Dictionary<byte, Queue<BaseStruct>>();

        /// <summary>コード毎の応答待ちの要求 (送った順。応答の振り分け先とログ出力の判断に使う)</summary>
        private readonly Dictionary<byte, List<BaseStruct>> pendingRequests = new Dictionary<byte, List<BaseStruct>>();

        /// <summary>受信途中のバイト列</summary>
        private readonly List<byte> recvBuffer = new List<byte>();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private IFUnitCom()
        {
            // One instance per supported code serves as a prototype. Send and ReceiveBlock index
            // pendingRequests directly, so every code in use must appear in this list.
            BaseStruct[] structs =
            {
                new Struct0x01(), new Struct0x02(), new Struct0x03(), new Struct0x04(), new Struct0x05(),
                new Struct0x06(), new Struct0x07(), new Struct0x08(), new Struct0x09(), new Struct0x0A(),
                new Struct0x0B(), new Struct0x0C(), new Struct0x0D(), new Struct0x0E(),
                new Struct0x10(), new Struct0x11(), new Struct0x12(), new Struct0x13(), new Struct0x14(),
                new Struct0x15(), new Struct0x16(),
                new Struct0x20(), new Struct0x21(), new Struct0x22(), new Struct0x23(), new Struct0x24(),
                new Struct0x25(), new Struct0x26(), new Struct0x27(),
                new Struct0x30(), new Struct0x31(), new Struct0x32(), new Struct0x33(), new Struct0x34(),
                new Struct0x40(), new Struct0x41(), new Struct0x51(), new Struct0x90(), new Struct0x91(),
            };
            foreach (BaseStruct item in structs)
            {
                // If a code were listed twice, the later entry would replace the earlier one.
                prototypes[item.Code] = item;
                pendingRequests[item.Code] = new List<BaseStruct>();
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns>唯一のインスタンス</returns>
        public static IFUnitCom GetInstance()
        {
            // The lock stops two threads that call at the same moment from building two instances
            // with separate ports.
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new IFUnitCom();
                }
                return instance;
            }
        }

        /// <summary>
        /// 1ブロック送信する
        /// <para>送信する構造体の BlockNumber のデータをその場で送る (呼び出し側は同じ構造体を変えて再送する)。</para>
        /// </summary>
        /// <param name="data">送信データ</param>
        /// <returns>送信できたら true</returns>
        public bool Send(BaseStruct data)
        {
            // BLOCK_SIZE is the 8 header bytes plus BaseStruct.DATA_SIZE, so each write is one
            // complete block.
            byte[] block = new byte[BLOCK_SIZE];
            block[0] = data.Code;
            block[1] = (byte)data.Target;
            block[2] = (byte)data.TokoJuko;
            block[3] = data.CH;
            block[4] = (byte)data.SubCode;
            block[5] = data.TotalBlock;
            block[6] = data.BlockNumber;
            // Requests always carry OK in the result byte; only replies use it to report failure.
            block[7] = (byte)ComReslut.OK;
            byte[] payload = data.GetData(data.BlockNumber);
            // A payload longer than DATA_SIZE is cut off, and a shorter one leaves the rest of the
            // block zero, since the new array starts zeroed.
            Buffer.BlockCopy(payload, 0, block, HEADER_SIZE, Math.Min(payload.Length, BaseStruct.DATA_SIZE));

            using (new LockObject())
            {
                // portLock keeps opening, request registration and the write of one block
                // together, so blocks from two threads never interleave on the wire.
                lock (portLock)
                {
                    if (!Open())
                    {
                        return false;
                    }
                    lock (recvLock)
                    {
                        // 要求の最初のブロックで、同じ側の古い応答を捨て、応答待ちの列に並べる
                        if (data.BlockNumber <= 1)
                        {
                            // Clearing only this side's queue keeps the other side's unread
                            // replies for the same code.
                            GetQueue(data.Type, data.Code).Clear();
                            // Only the first block registers. Replies to the later blocks of the
                            // same write match this entry until a reply whose BlockNumber reaches
                            // TotalBlock removes it in ReceiveBlock.
                            pendingRequests[data.Code].Add(data);
                        }
                    }
                    try
                    {
                        port.Write(block, 0, block.Length);
                    }
                    catch (Exception ex)
                    {
                        LogManager.Fatal(ex, "IFユニットへの送信に失敗しました");
                        // Dropping the port makes the next Send call Open again, which repeats the
                        // port-name lookup.
                        Close();
                        return false;
                    }
                }
            }

            // Logging happens after both locks are released.
            if (data.OutputLog)
            {
                LogManager.Info("SEND " + ToHex(block));
            }
            return true;
        }

        /// <summary>
        /// 画面側の受信 (指定コードの次のブロックを待つ)
        /// </summary>
        /// <param name="code">コード番号</param>
        /// <param name="data">受信した構造体 (コードに応じた具象クラス)。受信できなければ null</param>
        /// <returns>受信結果</returns>
        public RecvResult Recv(int code, out BaseStruct data)
        {
            // Screen-side callers read the Loader_SoftParent queue, which also receives replies
            // that no request was waiting for.
            return Receive(StructType.Loader_SoftParent, code, out data);
        }

        /// <summary>
        /// 定周期処理側の受信 (指定コードの次のブロックを待つ)
        /// </summary>
        /// <param name="code">コード番号</param>
        /// <param name="data">受信した構造体 (コードに応じた具象クラス)。受信できなければ null</param>
        /// <returns>受信結果</returns>
        public RecvResult RecvTh(int code, out BaseStruct data)
        {
            // Polling callers read only their own queue, so a screen request for the same code
            // can't take their reply.
            return Receive(StructType.Poling, code, out data);
        }

        /// <summary>
        /// キューから 1 ブロック取り出す。RECV_TIMEOUT まで待つ
        /// </summary>
        private RecvResult Receive(StructType type, int code, out BaseStruct data)
        {
            data = null;
            // With no open port no reply can arrive, so the call fails at once instead of waiting
            // out the timeout.
            if (port == null)
            {
                return RecvResult.Error;
            }

            // The deadline is fixed once, so wake-ups caused by other codes don't extend the 3000
            // ms wait.
            DateTime limit = DateTime.Now.AddMilliseconds(RECV_TIMEOUT);
            lock (recvLock)
            {
                Queue<BaseStruct> queue = GetQueue(type, (byte)code);
                while (queue.Count == 0)
                {
                    // The remaining time is recomputed after each wake-up: if it is woken after
                    // 1200 ms for another code's block, it waits up to 1800 ms more.
                    int wait = (int)(limit - DateTime.Now).TotalMilliseconds;
                    if (wait <= 0)
                    {
                        // 答えの来なかった要求を列から外す (後の応答を取り違えないように)
                        pendingRequests[(byte)code].RemoveAll(request => request.Type == type);
                        LogManager.Error(string.Format("IFユニットからの応答がありません (コード 0x{0:X2})", code));
                        return RecvResult.TimeOut;
                    }
                    // Wait releases recvLock while sleeping so ReceiveBlock can enqueue and pulse,
                    // then retakes the lock before the loop checks the count again.
                    Monitor.Wait(recvLock, wait);
                }
                // Each call takes one block, so a reply of N blocks needs N calls.
                data = queue.Dequeue();
            }

            // A block that the unit marked as not OK is still handed out through data, with Error
            // as the result.
            return data.Reslut == ComReslut.OK ? RecvResult.Success : RecvResult.Error;
        }

        /// <summary>
        /// 要求種別に応じた受信キューを取得する
        /// </summary>
        private Queue<BaseStruct> GetQueue(StructType type, byte code)
        {
            // Only Poling uses the thread queues; every other StructType shares the screen queues.
            Dictionary<byte, Queue<BaseStruct>> queues = type == StructType.Poling ? threadQueues : windowQueues;
            Queue<BaseStruct> queue;
            // A queue is created on first use for each code and is never removed.
            if (!queues.TryGetValue(code, out queue))
            {
                queue = new Queue<BaseStruct>();
                queues[code] = queue;
            }
            return queue;
        }

        /// <summary>
        /// ポートを開く (開いていれば何もしない)
        /// </summary>
        /// <returns>開いていれば true</returns>
        private bool Open()
        {
            // Send calls this under portLock, so two senders can't both open a port.
            if (port != null)
            {
                return true;
            }

            string portName = GetPortName();
            if (string.IsNullOrEmpty(portName))
            {
                LogManager.Error("IFユニットのポートが見つかりません");
                return false;
            }

            SerialPort newPort = new SerialPort(portName, BAUD_RATE, Parity.None, 8, StopBits.One);
            // The handler is attached before Open, so it is already in place when the first bytes
            // arrive.
            newPort.DataReceived += OnDataReceived;
            try
            {
                newPort.Open();
            }
            catch (Exception ex)
            {
                LogManager.Fatal(ex, "IFユニットのポート " + portName + " を開けません");
                // A port that fails to open is disposed and not kept, so the next Send tries
                // again.
                newPort.Dispose();
                return false;
            }
            lock (recvLock)
            {
                // Leftover bytes from an earlier port are dropped, so the first block on the new
                // port starts at offset 0.
                recvBuffer.Clear();
            }
            // port is set only after a successful open, so Receive keeps returning Error until
            // then.
            port = newPort;
            return true;
        }

        /// <summary>
        /// ポートを閉じる (次の送信で開き直す)
        /// </summary>
        private void Close()
        {
            if (port != null)
            {
                // Detaching first stops the handler from feeding bytes from the closing port into
                // recvBuffer.
                port.DataReceived -= OnDataReceived;
                try
                {
                    port.Close();
                }
                catch (Exception ex)
                {
                    LogManager.Fatal(ex, "IFユニットのポートを閉じられません");
                }
                port = null;
            }
        }

        /// <summary>
        /// ポート名を取得する
        /// </summary>
        /// <returns>ポート名。見つからなければ空文字</returns>
        private static string GetPortName()
        {
            // A configured name takes priority; the device search runs only when that name is
            // empty and the system is Windows.
            string portName = SoftConfigXml.GetData(SoftConfigXml.SOFT_CONFIG_IF_UNIT_PORT_NAME);
            if (string.IsNullOrEmpty(portName) && OperatingSystem.IsWindows())
            {
                // デバイスマネージャから SF-4D の仮想COMポートを探す
                foreach (Device device in new DeviceManagerSearch().GetDevices())
                {
                    if (device.ProductName == SF4D_PRODUCT_NAME)
                    {
                        // The first device whose product name matches is used; if none matches,
                        // the empty configured value is returned.
                        return device.ConnectionInfo.VirtualComName;
                    }
                }
            }
            return portName;
        }

        /// <summary>
        /// 受信イベント。ブロック単位に区切って構造体にし、受信キューに入れる
        /// </summary>
        private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort serialPort = (SerialPort)sender;
            byte[] buffer;
            try
            {
                // BytesToRead is read once here; bytes that arrive later raise another event.
                buffer = new byte[serialPort.BytesToRead];
                int length = serialPort.Read(buffer, 0, buffer.Length);
                // Read can return fewer bytes than requested, so the array is trimmed to the
                // number actually read.
                Array.Resize(ref buffer, length);
            }
            catch (Exception ex)
            {
                LogManager.Fatal(ex, "IFユニットからの受信に失敗しました");
                return;
            }

            lock (recvLock)
            {
                recvBuffer.AddRange(buffer);
                // Whole blocks are cut from the front while enough bytes remain, and a partial
                // tail waits for the next event: 70 buffered bytes give one 62-byte block and
                // leave 8.
                while (recvBuffer.Count >= BLOCK_SIZE)
                {
                    byte[] block = recvBuffer.GetRange(0, BLOCK_SIZE).ToArray();
                    recvBuffer.RemoveRange(0, BLOCK_SIZE);
                    ReceiveBlock(block);
                }
            }
        }

        /// <summary>
        /// 1ブロックを構造体にして受信キューに入れる (recvLock 内で呼ぶ)
        /// </summary>
        private void ReceiveBlock(byte[] block)
        {
            BaseStruct prototype;
            // A block with an unknown first byte is logged and dropped, but its bytes are already
            // consumed, so framing continues with the next block.
            if (!prototypes.TryGetValue(block[0], out prototype))
            {
                LogManager.Error("RECV 不明なコード " + ToHex(block));
                return;
            }

            // Each block gets a fresh instance, so the prototype itself stays unchanged.
            BaseStruct data = prototype.CreateInstance();
            data.Code = block[0];
            data.Target = (TargetType)block[1];
            data.TokoJuko = (SendTarget)block[2];
            data.CH = block[3];
            data.SubCode = (SubCodeType)block[4];
            data.TotalBlock = block[5];
            data.BlockNumber = block[6];
            data.Reslut = (ComReslut)block[7];
            byte[] payload = new byte[BaseStruct.DATA_SIZE];
            Buffer.BlockCopy(block, HEADER_SIZE, payload, 0, BaseStruct.DATA_SIZE);
            // SetData receives the reply's block number, just as Send passed the request's block
            // number to GetData.
            data.SetData(payload, data.BlockNumber);
            data.PutTime = DateTime.Now;

            // 同じコードの応答待ちのうち最も古い要求を出した側へ振り分ける (その応答の最後のブロックで列から外す)
            List<BaseStruct> requests = pendingRequests[data.Code];
            if (requests.Count > 0)
            {
                // Example: the screen side and the polling side both ask for the same code, the
                // screen side first. The first reply goes to the screen queue, and once its last
                // block arrives the polling request moves to the head.
                data.Type = requests[0].Type;
                data.OutputLog = requests[0].OutputLog;
                // For a 3-block read the entry stays through blocks 1 and 2 and is removed on
                // block 3; a write reply whose BlockNumber equals TotalBlock removes it at once.
                if (data.BlockNumber >= data.TotalBlock)
                {
                    requests.RemoveAt(0);
                }
            }
            else
            {
                // A reply that no request is waiting for, such as one arriving after a timeout
                // removed its request, goes to the screen queue; Send clears that queue on the
                // next screen request for the code.
                data.Type = StructType.Loader_SoftParent;
            }
            if (data.OutputLog)
            {
                LogManager.Info("RECV " + ToHex(block));
            }

            GetQueue(data.Type, data.Code).Enqueue(data);
            // PulseAll wakes every waiting receiver, because waiters for other codes and for the
            // other side share recvLock; each one checks its own queue again.
            Monitor.PulseAll(recvLock);
        }

        /// <summary>
        /// ログ用の16進文字列
        /// </summary>
        private static string ToHex(byte[] block)
        {
            StringBuilder text = new StringBuilder();
            foreach (byte b in block)
            {
                text.AppendFormat("{0:X2} ", b);
            }
            // Each byte becomes two upper-case hex digits and a space, so the bytes 0x0A and 0xFF
            // give "0A FF" once the trailing space is trimmed.
            return text.ToString().TrimEnd();
        }

        #endregion
    }
}
