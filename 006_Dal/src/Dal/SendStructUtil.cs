/*
 * Builds request structures for numbered device transmissions, sends them through
 * IFUnitCom.GetInstance() and checks the replies, with one static method or overload pair per
 * transmission code. Every request is filled the same way: Type Loader_SoftParent, a Target, a
 * TokoJuko side, CH, SubCode and block fields. Each Send is followed by one or more Recv calls,
 * and their success decides the bool result, so callers see false at the first failed reply. Get
 * methods hand received structures back through out parameters, Set methods push settings channel
 * by channel, and Initialize methods build default objects and pass them to the matching Set
 * method. The multi-block writes (0x20, 0x21, 0x22) send every block of a channel first and then
 * collect one reply per block.
 */
using System;
using System.Collections.Generic;
using Common.Lock;
using Common.Util;
using Common.Xml.Cable;
using Common.Xml.LightCurtain;
using Structure.Com;

namespace Dal
{
    /// <summary>
    /// 各伝送構造体にデータを入れて送受信メソッドを実行するユーティリティクラス
    /// </summary>
    public class SendStructUtil
    {
        #region 0x01関連メソッド

        /// <summary>
        /// 入出力状態伝送構造体を取得する
        /// <para>指定した個数分、0x01伝送を相手機器に送信する</para>
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="sendTarget">送信先（固定で0x00を指定してください）</param>
        /// <param name="chCount">受信個数</param>
        /// <param name="recvDataList">受信したデータ</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool GetStruct0x01(TargetType target, SendTarget sendTarget, int chCount, out List<Struct0x01> recvDataList)
        {
            // The list exists before any request is made, so the caller always gets a non-null
            // list. When a channel fails, the channels already read stay in the list and false is
            // returned. With chCount 0 or less the loop never runs, and true comes back with an
            // empty list.
            recvDataList = new List<Struct0x01>();

            Struct0x01 recvData;
            // Channels are read strictly one after another. Each call to the single-channel
            // overload sends its request and waits for both of its replies before the next
            // channel's request goes out. For chCount 3 the order is channel 0, then 1, then 2.
            for (int ch = 0; ch < chCount; ch++)
            {
                // The argument order differs from this method's: the channel comes second and
                // sendTarget third. That order is what makes the compiler pick the single-channel
                // overload instead of this list overload.
                if (!GetStruct0x01(target, ch, sendTarget, out recvData))
                {
                    // An early return leaves recvDataList holding only the channels before the
                    // failing one, so its Count tells the caller how far the read got.
                    return false;
                }
                recvDataList.Add(recvData);
            }

            // Reaching here means every channel from 0 to chCount-1 returned both replies, and the
            // list index equals the channel number.
            return true;
        }

        /// <summary>
        /// 入出力状態伝送構造体を取得する
        /// <para>0x01伝送を相手機器に送信し、データを返却する</para>
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="ch">個数番号</param>
        /// <param name="sendTarget">送信先（固定で0x00を指定してください）</param>
        /// <param name="recvData">受信したデータ</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool GetStruct0x01(TargetType target, int ch, SendTarget sendTarget, out Struct0x01 recvData)
        {
            // recvData must be assigned because it is an out parameter. If the first reply fails,
            // the caller receives this empty instance and not a received one.
            recvData = new Struct0x01();
            // 送信データ作成
            Struct0x01 send = new Struct0x01();
            // One request with TotalBlock and BlockNumber both 1 asks for the data. The answer
            // arrives as two replies, which the two Recv calls below collect.
            send.Type = StructType.Loader_SoftParent;
            send.Target = target;
            send.TokoJuko = sendTarget;
            // CH is narrowed to a byte. In an unchecked context a channel of 256 would go out as
            // 0, so callers keep ch within 0–255. The same cast appears in every method of this
            // class.
            send.CH = (byte)ch;
            send.SubCode = SubCodeType.Docment;
            send.TotalBlock = 1;
            send.BlockNumber = 1;

            // 送信と受信
            IFUnitCom.GetInstance().Send(send);

            BaseStruct sameStruct;
            // Recv is passed 1, the same value as this region's code 0x01. The same pairing holds
            // across the file, for example 0x0D with 13, 0x20 with 32 and 0x90 with 144.
            IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(1, out sameStruct);
            // 成否確認
            if (result != IFUnitCom.RecvResult.Success)
            {
                return false;
            }
            else
            {
                // The first reply becomes the result object itself. The cast throws
                // InvalidCastException if that reply is not a Struct0x01.
                recvData = (Struct0x01)sameStruct;
                // A second reply is always awaited. If it fails, false is returned even though
                // recvData already holds the first reply's content.
                result = IFUnitCom.GetInstance().Recv(1, out sameStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                else
                {
                    /// <remarks> マルチブロック返信が返って来たとしても、ブロック単位で連続して送られてくるはずなので、
                    /// マルチブロックで2回分返信が返ったとしても大丈夫です</remarks>
                    recvData.SetData(sameStruct.GetData(), sameStruct.BlockNumber);
                }
            }

            // Both replies arrived: the first gave the object and the second was merged into it by
            // its own BlockNumber.
            return true;
        }
        #endregion
        #region 0x02関連メソッド

        /// <summary>
        /// Reads one Struct0x02 with a fixed header: Target Document, side Toko, channel 0. No
        /// parameters select a channel or side.
        /// </summary>
        public static bool GetStruct0x02(out Struct0x02 struct0x02)
        {
            // The out value is preset so a failed reply still leaves the caller a non-null, empty
            // Struct0x02.
            struct0x02 = new Struct0x02();
            // 送信データ作成
            Struct0x02 send = new Struct0x02();
            send.Type = StructType.Loader_SoftParent;
            send.Target = TargetType.Document;
            send.TokoJuko = SendTarget.Toko;
            send.CH = 0;
            send.SubCode = SubCodeType.Docment;
            send.TotalBlock = 1;
            send.BlockNumber = 1;

            // 送信と受信
            IFUnitCom.GetInstance().Send(send);

            BaseStruct sameStruct;
            // Recv(2) pairs with code 0x02. Exactly one reply is expected, and no block merging is
            // done for this transmission.
            IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(2, out sameStruct);
            // 成否確認
            if (result != IFUnitCom.RecvResult.Success)
            {
                return false;
            }
            else
            {
                // The reply is returned as is. A reply of a different structure type throws
                // InvalidCastException here instead of returning false.
                struct0x02 = (Struct0x02)sameStruct;
            }

            return true;
        }

        #endregion
        #region 0x03関連メソッド

        /// <summary>
        /// タイマ出力数を取得する
        /// </summary>
        /// <param name="sendTarget">送信先</param>
        /// <param name="chCount">個数</param>
        /// <param name="struct0x03List">取得したタイマー値を格納したリスト</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool GetStruct0x03(SendTarget sendTarget, int chCount, out List<Struct0x03> struct0x03List)
        {
            // This transmission has no single-channel overload, so the per-channel request, send
            // and receive are inlined in the loop. The list is assigned first, so on failure the
            // caller still gets the entries read so far.
            struct0x03List = new List<Struct0x03>();
            for (int i = 0; i < chCount; i++)
            {
                #region データ構成
                // 送信データ作成
                Struct0x03 send = new Struct0x03();
                // Target is fixed to Document here while the side comes from sendTarget, so the
                // same method reads either side.
                send.Type = StructType.Loader_SoftParent;
                send.Target = TargetType.Document;
                send.TokoJuko = sendTarget;
                send.CH = (byte)i;
                send.SubCode = SubCodeType.Docment;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                #endregion
                #region 送信と受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                // One reply per channel. Channel i's reply is appended before request i+1 is sent,
                // so the list index equals the channel number.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(3, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }

                // The cast expects a Struct0x03 reply and throws InvalidCastException on any other
                // structure type.
                Struct0x03 recvData = (Struct0x03)baseStruct;
                struct0x03List.Add(recvData);
                #endregion
            }
            // With chCount 0 or less no request is sent and true is returned with an empty list.
            return true;
        }

        #endregion
        #region 0x04関連メソッド

        /// <summary>
        ///  院内モードデータを取得する(1台)
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="chCount">個数</param>
        /// <param name="struct0x04List">取得した院内モード情報</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool GetStruct0x04(TargetType target, int chCount, out List<Struct0x04> struct0x04List)
        {
            // Works the same way as the 0x01 list method: channels are read in order, the loop
            // stops at the first failure, and earlier entries are kept.
            struct0x04List = new List<Struct0x04>();
            Struct0x04 struct0x04;

            for (int ch = 0; ch < chCount; ch++)
            {
                // The overload gets target and ch only, because the side is fixed inside it.
                if (!GetStruct0x04(target, ch, out struct0x04))
                {
                    return false;
                }
                struct0x04List.Add(struct0x04);
            }

            // Success means every channel delivered all five of its replies.
            return true;
        }

        /// <summary>
        /// 院内モードデータを取得する
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="ch">個数番号</param>
        /// <param name="struct0x04">取得した院内モード情報</param>
        /// <returns></returns>
        public static bool GetStruct0x04(TargetType target, int ch, out Struct0x04 struct0x04)
        {
            // Preset so a failure on any of the five replies still leaves a non-null struct,
            // partly filled with whatever blocks arrived before it.
            struct0x04 = new Struct0x04();
            // 送信データ作成
            Struct0x04 send = new Struct0x04();
            send.Type = StructType.Loader_SoftParent;
            send.Target = target;
            // The side is fixed to Juko, so callers cannot choose it for this transmission.
            send.TokoJuko = SendTarget.Juko;
            send.CH = (byte)ch;
            send.SubCode = SubCodeType.Docment;
            send.TotalBlock = 1;
            send.BlockNumber = 1;

            // 送信と受信
            IFUnitCom.GetInstance().Send(send);

            // 5回分データを取る
            for (int i = 0; i < 5; i++)
            {
                // One request produces five replies. Each reply is merged into struct0x04 by
                // SetData together with the BlockNumber the reply itself carries. The fixed count
                // of 5, not any TotalBlock field in the replies, decides how many Recv calls are
                // made.
                BaseStruct sameStruct;
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(4, out sameStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    // A failure on any of the five replies returns false. Blocks already merged
                    // stay in the out value.
                    return false;
                }
                else
                {
                    // The reply's data and block number are passed together, so where the data
                    // lands depends on the number in the reply and not on the loop counter.
                    struct0x04.SetData(sameStruct.GetData(), sameStruct.BlockNumber);
                }
            }
            return true;
        }

        #endregion
        #region 0x05関連メソッド

        /// <summary>
        /// 入出力設定を取得する（複数台）
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="subCode">サブコードタイプ</param>
        /// <param name="chCount">個数</param>
        /// <param name="struct0x05List">取得した入出力設定情報</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool GetStruct0x05(TargetType target, SubCodeType subCode, int chCount, out List<Struct0x05> struct0x05List)
        {
            // The caller's subCode is passed unchanged to every channel. Channels are read in
            // order, and the loop stops at the first failure, keeping the entries read so far.
            struct0x05List = new List<Struct0x05>();
            Struct0x05 struct0x05;

            for (int ch = 0; ch < chCount; ch++)
            {
                // This overload takes ch before subCode, unlike the 0x06 overload, which takes
                // subCode first.
                if (!GetStruct0x05(target, ch, subCode, out struct0x05))
                {
                    return false;
                }
                struct0x05List.Add(struct0x05);
            }

            return true;
        }

        /// <summary>
        /// 入出力設定を取得する
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="ch">個数番号</param>
        /// <param name="subCode">サブコードタイプ</param>
        /// <param name="struct0x05">取得した入出力設定情報</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool GetStruct0x05(TargetType target, int ch, SubCodeType subCode, out Struct0x05 struct0x05)
        {
            // Preset so the caller gets a non-null struct even when the first reply fails.
            struct0x05 = new Struct0x05();
            // 送信データ作成
            Struct0x05 send = new Struct0x05();
            send.Type = StructType.Loader_SoftParent;
            send.Target = target;
            // The side is fixed to Juko.
            send.TokoJuko = SendTarget.Juko;
            send.CH = (byte)ch;
            // The caller's subCode is ORed onto Docment, so the bits of both values are set. If
            // subCode is Docment itself, the result is unchanged.
            send.SubCode = SubCodeType.Docment | subCode;
            send.TotalBlock = 1;
            send.BlockNumber = 1;

            // 送信と受信
            IFUnitCom.GetInstance().Send(send);

            // 6回分データを取る
            for (int i = 0; i < 6; i++)
            {
                // Six replies per request. Each is merged by its own BlockNumber, and the loop
                // count alone decides how many are read.
                BaseStruct sameStruct;
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(5, out sameStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    // A failure part way returns false. The blocks merged so far remain in
                    // struct0x05.
                    return false;
                }
                else
                {
                    struct0x05.SetData(sameStruct.GetData(), sameStruct.BlockNumber);
                }
            }
            return true;
        }
        #endregion
        #region 0x06関連メソッド

        /// <summary>
        /// 装置フォルト条件設定を取得する（複数台）
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="subCode">サブコード</param>
        /// <param name="count">受信個数（返却されるリストの要素数はこちらの値になる）</param>
        /// <param name="struct0x06List">取得した入出力設定情報</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool GetStruct0x06(TargetType target, SubCodeType subCode, int count, out List<Struct0x06> struct0x06List)
        {
            // count is the channel count, and each i is passed as the channel number. An
            // unsupported subCode fails on channel 0 with nothing sent, so the caller gets false
            // and an empty list.
            struct0x06List = new List<Struct0x06>();
            Struct0x06 struct0x06;

            for (int i = 0; i < count; i++)
            {
                // The argument order for this overload is (target, subCode, ch), unlike the 0x04
                // and 0x05 overloads.
                if (!GetStruct0x06(target, subCode, i, out struct0x06))
                {
                    return false;
                }
                struct0x06List.Add(struct0x06);
            }

            return true;
        }

        /// <summary>
        /// 装置フォルト条件設定を取得する
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="subCode">サブコード</param>
        /// <param name="ch">受信chの番号（0～11のみ可能です）</param>
        /// <param name="struct0x06">取得した入出力設定情報</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool GetStruct0x06(TargetType target, SubCodeType subCode, int ch, out Struct0x06 struct0x06)
        {
            struct0x06 = new Struct0x06();
            // Only Kaizu, Cable and Reset are accepted. Any other value returns false before
            // anything is sent, leaving the empty struct in the out parameter. SetStruct0x21
            // throws on a bad subCode instead, so callers handle the two differently.
            if (subCode != SubCodeType.Kaizu
                && subCode != SubCodeType.Cable
                && subCode != SubCodeType.Reset)
            {
                return false;
            }

            // 送信データ作成
            Struct0x06 send = new Struct0x06();
            send.Type = StructType.Loader_SoftParent;
            send.Target = target;
            send.TokoJuko = SendTarget.Juko;
            send.CH = (byte)ch;
            // As in 0x05, the validated subCode is ORed onto Docment.
            send.SubCode = SubCodeType.Docment | subCode;
            send.TotalBlock = 1;
            send.BlockNumber = 1;

            // 送信と受信
            IFUnitCom.GetInstance().Send(send);

            // 6回分データを取る
            for (int i = 0; i < 6; i++)
            {
                BaseStruct sameStruct;
                // Six replies, each merged by its own BlockNumber. A failure part way returns
                // false with a partly filled struct.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(6, out sameStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                else
                {
                    struct0x06.SetData(sameStruct.GetData(), sameStruct.BlockNumber);
                }
            }

            return true;
        }

        #endregion
        #region 0x07関連メソッド

        /// <summary>
        /// 設定値を取得する（複数台）
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="chCount">個数</param>
        /// <param name="struct0x07List">取得した設定値を格納したリスト</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool GetStruct0x07(TargetType target, int chCount, out List<Struct0x07> struct0x07List)
        {
            // Channels 0 to chCount-1 are read through the single-channel overload. The loop stops
            // at the first failure, and the channels before it stay in the list.
            struct0x07List = new List<Struct0x07>();
            Struct0x07 struct0x07;

            for (int ch = 0; ch < chCount; ch++)
            {
                if (!GetStruct0x07(target, ch, out struct0x07))
                {
                    return false;
                }
                struct0x07List.Add(struct0x07);
            }

            return true;
        }

        /// <summary>
        /// 設定値を取得する
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="ch">個数番号</param>
        /// <param name="struct0x07">取得した設定値</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool GetStruct0x07(TargetType target, int ch, out Struct0x07 struct0x07)
        {
            // Preset so the out parameter is assigned even when the reply fails.
            struct0x07 = new Struct0x07();
            #region 送信データ
            // 送信データ作成
            Struct0x07 send = new Struct0x07();
            send.Type = StructType.Loader_SoftParent;
            send.Target = target;
            // The side is fixed to Juko, and the header is otherwise the same single-block request
            // as the other reads.
            send.TokoJuko = SendTarget.Juko;
            send.CH = (byte)ch;
            send.SubCode = SubCodeType.Docment;
            send.TotalBlock = 1;
            send.BlockNumber = 1;

            // 送信と受信
            IFUnitCom.GetInstance().Send(send);
            #endregion
            #region 送受信
            // 1回分データを取る
            BaseStruct sameStruct;
            // Recv(7) pairs with code 0x07. Only one reply is read, and it is taken as the whole
            // result.
            IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(7, out sameStruct);
            // 成否確認
            if (result != IFUnitCom.RecvResult.Success)
            {
                return false;
            }
            else
            {
                // The reply object is returned directly. The cast throws InvalidCastException if
                // the reply is not a Struct0x07.
                struct0x07 = (Struct0x07)sameStruct;
            }
            #endregion

            return true;
        }

        #endregion
        #region 0x08関連メソッド

        /// <summary>
        /// Reads 0x08 for channels 0 to chCount-1, with the target and side chosen by the caller.
        /// Each channel gets exactly one request and one reply, appended in channel order. The loop
        /// stops and returns false at the first failed reply, keeping what was already read.
        /// </summary>
        public static bool GetStruct0x08(TargetType target, SendTarget sendTarget, int chCount, out List<Struct0x08> struct0x08List)
        {
            struct0x08List = new List<Struct0x08>();
            for (int i = 0; i < chCount; i++)
            {
                #region データ構成
                // 送信データ作成
                Struct0x08 send = new Struct0x08();
                send.Type = StructType.Loader_SoftParent;
                send.Target = target;
                send.TokoJuko = sendTarget;
                send.CH = (byte)i;
                send.SubCode = SubCodeType.Docment;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                #endregion
                #region 送信と受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                // Recv(8) pairs with code 0x08. The reply is awaited before the next channel's
                // request is built.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(8, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }

                // The cast throws InvalidCastException if the reply is not a Struct0x08.
                Struct0x08 recvData = (Struct0x08)baseStruct;
                struct0x08List.Add(recvData);
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x09関連メソッド

        /// <summary>
        /// Uses the same per-channel, single-reply loop as 0x08, but the side is fixed to Juko and
        /// count is the channel count.
        /// </summary>
        public static bool GetStruct0x09(TargetType target, int count, out List<Struct0x09> struct0x09List)
        {
            struct0x09List = new List<Struct0x09>();
            for (int i = 0; i < count; i++)
            {
                #region データ構成
                // 送信データ作成
                Struct0x09 send = new Struct0x09();
                send.Type = StructType.Loader_SoftParent;
                send.Target = target;
                send.TokoJuko = SendTarget.Juko;
                send.CH = (byte)i;
                send.SubCode = SubCodeType.Docment;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                #endregion
                #region 送信と受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                // Recv(9) pairs with code 0x09.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(9, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }

                // Each received object is stored as is, so list index i holds channel i's reply.
                Struct0x09 recvData = (Struct0x09)baseStruct;
                struct0x09List.Add(recvData);
                #endregion
            }
            return true;
        }

        #endregion
        #region 0x0A関連メソッド

        /// <summary>
        /// Works like 0x09 with the 0x0A structure: fixed Juko side, one reply per channel,
        /// stopping at the first failure.
        /// </summary>
        public static bool GetStruct0x0A(TargetType target, int chCount, out List<Struct0x0A> struct0x0AList)
        {
            struct0x0AList = new List<Struct0x0A>();
            for (int i = 0; i < chCount; i++)
            {
                #region データ構成
                // 送信データ作成
                Struct0x0A send = new Struct0x0A();
                send.Type = StructType.Loader_SoftParent;
                send.Target = target;
                send.TokoJuko = SendTarget.Juko;
                send.CH = (byte)i;
                send.SubCode = SubCodeType.Docment;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                #endregion
                #region 送信と受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                // Recv(10) pairs with code 0x0A.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(10, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }

                // The cast throws InvalidCastException if the reply is not a Struct0x0A.
                Struct0x0A recvData = (Struct0x0A)baseStruct;
                struct0x0AList.Add(recvData);
                #endregion
            }
            return true;
        }

        #endregion
        #region 0x0D関連メソッド

        /// <summary>
        /// シリアルNoを取得
        /// </summary>
        /// <param name="struct0x0D"></param>
        /// <returns></returns>
        public static bool GetStruct0x0D(out Struct0x0D struct0x0D)
        {
            // Preset so a failed reply still leaves a non-null Struct0x0D for the caller.
            struct0x0D = new Struct0x0D();
            // 送信データ作成
            Struct0x0D send = new Struct0x0D();
            // The header is fixed to Document target, Toko side and channel 0, so no channel or
            // side can be chosen.
            send.Type = StructType.Loader_SoftParent;
            send.Target = TargetType.Document;
            send.TokoJuko = SendTarget.Toko;
            send.SubCode = SubCodeType.Docment;
            send.CH = 0;
            send.TotalBlock = 1;
            send.BlockNumber = 1;

            // 送信と受信
            IFUnitCom.GetInstance().Send(send);
            BaseStruct baseStruct;
            // Recv(13) pairs with code 0x0D. A single reply is expected.
            IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(13, out baseStruct);
            // 成否確認
            if (result != IFUnitCom.RecvResult.Success)
            {
                return false;
            }

            // The reply object itself is returned. A different structure type throws
            // InvalidCastException.
            struct0x0D = (Struct0x0D)baseStruct;
            return true;
        }
        #endregion
        #region 0x0E関連メソッド

        /// <summary>
        /// シリアルNoを取得（新システム）
        /// </summary>
        /// <param name="struct0x0e"></param>
        /// <returns></returns>
        public static bool GetStruct0x0E(out Struct0x0E struct0x0e)
        {
            // Works like 0x0D, but the result is not a cast reply. The struct created here
            // collects two replies, merged by their own block numbers.
            struct0x0e = new Struct0x0E();
            // 送信データ作成
            Struct0x0E send = new Struct0x0E();
            send.Type = StructType.Loader_SoftParent;
            send.Target = TargetType.Document;
            send.TokoJuko = SendTarget.Toko;
            send.SubCode = SubCodeType.Docment;
            send.CH = 0;
            send.TotalBlock = 1;
            send.BlockNumber = 1;

            // 送信と受信
            IFUnitCom.GetInstance().Send(send);

            // 2回取る
            for (int i = 0; i < 2; i++)
            {
                BaseStruct baseStruct;
                // Recv(14) pairs with code 0x0E. Both replies must succeed; a failure on the
                // second returns false with only the first merged.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(14, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }

                // Each reply's data goes in with the BlockNumber that reply carries.
                struct0x0e.SetData(baseStruct.GetData(), baseStruct.BlockNumber);
            }

            return true;
        }
        #endregion
        #region 0x10関連メソッド
        /// <summary>
        /// 0x10伝送で桁数、機種コードを送信する
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="sendTarget">送信先（固定で0x00を指定してください）</param>
        /// <param name="settings">受信側の設定（受信した個数分、データを送信するために指定する）</param>
        /// <param name="kisyuCode">機種コード別設定ファイルに存在しない機種コードを送信する場合は指定</param>
        /// <param name="pitchType">機種コード別設定ファイルに存在しないピッチタイプを送信する場合は指定</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool SetStruct0x10(TargetType target, SendTarget sendTarget, List<ConfigSetting> settings, string kisyuCode, string pitchType)
        {
            // One request per entry in settings, so settings.Count sets the channel count and
            // channel i uses settings[i]. Each request waits for its reply before the next one is
            // sent. A null settings list throws at settings.Count.
            for (int ch = 0; ch < settings.Count; ch++)
            {
                #region 送信データ構成
                // 送信データ作成
                Struct0x10 send = new Struct0x10();
                send.Target = target;
                send.Type = StructType.Loader_SoftParent;
                send.TokoJuko = sendTarget;
                // Channel numbers follow list positions and are narrowed to a byte.
                send.CH = (byte)ch;
                send.SubCode = SubCodeType.Docment;
                send.TotalBlock = 1;
                send.BlockNumber = 1;

                // 受信側から取得した桁数（個数分存在すると仮定して全要素に格納する。機種コードは個数に関わらず設定A or Bで同一である前提）
                if (kisyuCode == string.Empty
                    && pitchType == string.Empty)
                {
                    // 機種コード別設定ファイルに存在しない機種コードを指定しなかった場合、以下を送信をする
                    ConfigSetting setting = settings[ch];
                    // This branch runs only when both kisyuCode and pitchType equal string.Empty.
                    // A null in either compares unequal and sends the else branch's values, and if
                    // only one is empty, that empty string is sent as is. The model code is
                    // SeriesName followed directly by Special with no separator, so "AB" and "-X"
                    // give "AB-X".
                    send.KishuCode = setting.SeriesName + setting.Special;
                    // BeamCount is narrowed to a byte, so beam counts above 255 do not fit.
                    send.KojikuSu = (byte)setting.BeamCount;
                    send.PitchType = setting.PitchType;
                }
                else
                {
                    // 機種コード別設定ファイルに存在しない場合の機種コード、ピッチタイプを送信をする
                    send.KishuCode = kisyuCode;
                    // In this branch the caller's model code and pitch type go to every channel,
                    // while the beam count still comes from each channel's own setting.
                    send.KojikuSu = (byte)settings[ch].BeamCount;
                    send.PitchType = pitchType;
                }
                #endregion
                #region 送受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                // Recv(16) pairs with code 0x10. Only the status is checked; the reply's content
                // is discarded.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(16, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x11関連メソッド

        /// <summary>
        /// Writes the same serialNo to channels 0 to chCount-1 on the chosen side, with one request
        /// and one reply each. The loop stops at the first failed reply, and the channels before it
        /// stay written.
        /// </summary>
        public static bool SetStruct0x11(TargetType target, SendTarget sendTarget, int chCount, string serialNo)
        {
            for (int i = 0; i < chCount; i++)
            {
                #region データ構成
                // 送信データ作成
                Struct0x11 send = new Struct0x11();
                send.Target = target;
                send.Type = StructType.Loader_SoftParent;
                send.TokoJuko = sendTarget;
                send.CH = (byte)i;
                send.SubCode = SubCodeType.Docment;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                // The serial string is handed to the structure unchanged; this method applies no
                // length or format check.
                send.SerialNo = serialNo;
                #endregion
                #region 送受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                // Recv(17) pairs with code 0x11.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(17, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x12関連メソッド

        /// <summary>
        /// 0x12伝送を初期化する
        /// <para>引数の個数分 0x12伝送（軸調整用操作禁止パスワード設定）の初期化を行う</para>
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="sendTarget">送信先（固定で0x00を指定してください）</param>
        /// <param name="chCount">初期化個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x12(TargetType target, SendTarget sendTarget, int chCount)
        {
            // Initialization writes the protect code "0000" to every channel through
            // SetStruct0x12, and its result is passed straight back.
            if (!SetStruct0x12(target, sendTarget, chCount, "0000")) return false;

            return true;
        }

        /// <summary>
        /// Sends password as ProtectCode to each channel in turn. A failed reply stops the loop,
        /// and the channels before it are already set.
        /// </summary>
        public static bool SetStruct0x12(TargetType target, SendTarget sendTarget, int chCount, string password)
        {
            for (int i = 0; i < chCount; i++)
            {
                #region 送信データ
                // 送信データ作成
                Struct0x12 send = new Struct0x12();
                send.Type = StructType.Loader_SoftParent;
                send.Target = target;
                send.TokoJuko = sendTarget;
                send.CH = (byte)i;
                send.SubCode = SubCodeType.Docment;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                send.ProtectCode = password;
                #endregion
                #region 送受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                // Recv(18) pairs with code 0x12, and one reply is awaited per channel.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(18, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x13関連メソッド

        /// <summary>
        /// 0x13伝送を初期化する
        /// <para>軸調整用操作禁止の設定値を各設定値に対して【制限なし】に設定する</para>
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="sendTarget">送信先（固定で0x00を指定してください）</param>
        /// <param name="count">個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x13(TargetType target, SendTarget sendTarget, int count)
        {
            // All four protect modes are set to Unlimited for every channel.
            if (!SetStruct0x13(target, sendTarget, count, ConstUtil.TStruct.ProtectModes.Unlimited,
                ConstUtil.TStruct.ProtectModes.Unlimited, ConstUtil.TStruct.ProtectModes.Unlimited, ConstUtil.TStruct.ProtectModes.Unlimited))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only write is required. read, initialize and pcWrite default to Unlimited, so a call
        /// that passes only write restricts writing alone.
        /// </summary>
        public static bool SetStruct0x13(TargetType target, SendTarget sendTarget, int count,
            ConstUtil.TStruct.ProtectModes write, ConstUtil.TStruct.ProtectModes read = ConstUtil.TStruct.ProtectModes.Unlimited,
            ConstUtil.TStruct.ProtectModes initialize = ConstUtil.TStruct.ProtectModes.Unlimited, ConstUtil.TStruct.ProtectModes pcWrite = ConstUtil.TStruct.ProtectModes.Unlimited)
        {
            for (int i = 0; i < count; i++)
            {
                #region 送信データ
                // 送信データ作成
                Struct0x13 send = new Struct0x13();
                send.Type = StructType.Loader_SoftParent;
                send.Target = target;
                send.TokoJuko = sendTarget;
                send.CH = (byte)i;
                send.SubCode = SubCodeType.Docment;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                // Each enum value is cast to a byte, so the enum's underlying values must fit in
                // 0–255.
                send.ProtectWrite = (byte)write;
                send.ProtectRead = (byte)read;
                send.ProtectInitialize = (byte)initialize;
                send.ProtectPcWrite = (byte)pcWrite;
                #endregion
                #region 送受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                // Recv(19) pairs with code 0x13. Channels are written in order and stop at the
                // first failure.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(19, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x14関連メソッド
        /// <summary>
        /// 0x14伝送を初期化する
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="sendTarget">送信先（固定で0x00を指定してください）</param>
        /// <param name="chCount">初期化個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x14(TargetType target, SendTarget sendTarget, int chCount)
        {
            // The two branches differ in the side sent and in the fixed Input1 to Input8 status
            // bytes. Both set InitializeStatus and CableStatus to 0x01. Any sendTarget other than
            // Toko, including Document, takes the Juko branch.
            if (sendTarget == SendTarget.Toko)
            {
                for (int i = 0; i < chCount; i++)
                {

                    #region 送信データ構成
                    // 送信データ作成
                    Struct0x14 send = new Struct0x14();
                    send.Target = target;
                    send.Type = StructType.Loader_SoftParent;
                    // TokoJuko is written as the constant Toko rather than copied from sendTarget.
                    // In this branch the two are equal.
                    send.TokoJuko = SendTarget.Toko;
                    send.CH = (byte)i;
                    send.SubCode = SubCodeType.Docment;
                    send.TotalBlock = 1;
                    send.BlockNumber = 1;

                    // Fixed status bytes for the Toko side. They are sent verbatim and are not
                    // read from any setting.
                    send.Input1Status = 0x01;
                    send.Input2Status = 0x08;
                    send.Input3Status = 0x05;
                    send.Input4Status = 0x09;
                    send.Input5Status = 0x07;
                    send.Input6Status = 0x0A;
                    send.Input7Status = 0x00;
                    send.Input8Status = 0x00;
                    send.InitializeStatus = 0x01;
                    send.CableStatus = 0x01;
                    #endregion
                    #region 送受信
                    IFUnitCom.GetInstance().Send(send);

                    BaseStruct baseStruct;
                    // Recv(20) pairs with code 0x14. Each channel's reply is awaited before the
                    // next channel is written.
                    IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(20, out baseStruct);
                    // 成否確認
                    if (result != IFUnitCom.RecvResult.Success)
                    {
                        return false;
                    }
                    #endregion
                }
            }
            else
            {
                for (int i = 0; i < chCount; i++)
                {

                    #region 送信データ構成
                    // 送信データ作成
                    Struct0x14 send = new Struct0x14();
                    send.Target = target;
                    send.Type = StructType.Loader_SoftParent;
                    // Every side that is not Toko is sent to Juko.
                    send.TokoJuko = SendTarget.Juko;
                    send.CH = (byte)i;
                    send.SubCode = SubCodeType.Docment;
                    send.TotalBlock = 1;
                    send.BlockNumber = 1;

                    // Fixed status bytes for the Juko side, with Input5 to Input8 set to zero.
                    send.Input1Status = 0x02;
                    send.Input2Status = 0x03;
                    send.Input3Status = 0x04;
                    send.Input4Status = 0x01;
                    send.Input5Status = 0x00;
                    send.Input6Status = 0x00;
                    send.Input7Status = 0x00;
                    send.Input8Status = 0x00;
                    send.InitializeStatus = 0x01;
                    send.CableStatus = 0x01;
                    #endregion
                    #region 送受信
                    IFUnitCom.GetInstance().Send(send);

                    BaseStruct baseStruct;
                    IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(20, out baseStruct);
                    // 成否確認
                    if (result != IFUnitCom.RecvResult.Success)
                    {
                        return false;
                    }
                    #endregion
                }
            }
            return true;
        }

        /// <summary>
        /// 0x14伝送を送信する
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="sendTarget">送信先（固定で0x00を指定してください）</param>
        /// <param name="chCount">初期化個数</param>
        /// <param name="setting">CableSetting.xmlのデータ</param>
        /// <param name="isInitialize">初期化かどうか（true = 初期化する）</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool SetStruct0x14(TargetType target, SendTarget sendTarget, int chCount, CableSetting setting, bool isInitialize)
        {
            // For each channel, one request is built from the same CableSetting, so all channels
            // get identical input assignments. The side check is repeated inside the loop.
            for (int i = 0; i < chCount; i++)
            {
                #region 送信データ構成
                if (sendTarget == SendTarget.Toko)
                {
                    // 送信データ作成
                    Struct0x14 send = new Struct0x14();
                    send.Type = StructType.Loader_SoftParent;
                    send.Target = target;
                    send.TokoJuko = SendTarget.Toko;
                    send.SubCode = SubCodeType.Docment;
                    send.CH = (byte)i;
                    send.TotalBlock = 1;
                    send.BlockNumber = 1;

                    // The Toko inputs 1 to 6 take the FunctionCode of ProjectorWireSettings
                    // entries 6 to 11 in order, so that collection must reach index 11.
                    // Input7Status and Input8Status are not assigned here and keep whatever a new
                    // Struct0x14 holds.
                    send.Input1Status = setting.ProjectorWireSettings[6].FunctionCode;
                    send.Input2Status = setting.ProjectorWireSettings[7].FunctionCode;
                    send.Input3Status = setting.ProjectorWireSettings[8].FunctionCode;
                    send.Input4Status = setting.ProjectorWireSettings[9].FunctionCode;
                    send.Input5Status = setting.ProjectorWireSettings[10].FunctionCode;
                    send.Input6Status = setting.ProjectorWireSettings[11].FunctionCode;
                    int initializeStatus = 0;
                    // isInitialize maps to 1 when true and 0 when false.
                    if (isInitialize) initializeStatus = 1;
                    send.InitializeStatus = (byte)initializeStatus;
                    // setting.No is narrowed to a byte for CableStatus.
                    send.CableStatus = (byte)setting.No;
                    
                    #region 送受信
                    IFUnitCom.GetInstance().Send(send);

                    BaseStruct baseStruct;
                    IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(20, out baseStruct);
                    // 成否確認
                    if (result != IFUnitCom.RecvResult.Success)
                    {
                        return false;
                    }
                    #endregion
                }
                else
                {
                    // 送信データ作成
                    Struct0x14 send = new Struct0x14();
                    send.Type = StructType.Loader_SoftParent;
                    send.Target = target;
                    send.TokoJuko = SendTarget.Juko;
                    send.SubCode = SubCodeType.Docment;
                    send.CH = (byte)i;
                    send.TotalBlock = 1;
                    send.BlockNumber = 1;

                    // The Juko inputs 1 to 5 take ReceiverWireSettings entries 7 to 11, one index
                    // later than the Toko mapping. Input6Status is forced to 0, and Input7 and
                    // Input8 are left unassigned.
                    send.Input1Status = setting.ReceiverWireSettings[7].FunctionCode;
                    send.Input2Status = setting.ReceiverWireSettings[8].FunctionCode;
                    send.Input3Status = setting.ReceiverWireSettings[9].FunctionCode;
                    send.Input4Status = setting.ReceiverWireSettings[10].FunctionCode;
                    send.Input5Status = setting.ReceiverWireSettings[11].FunctionCode;
                    send.Input6Status = 0x00;
                    int initializeStatus = 0;
                    if (isInitialize) initializeStatus = 1;
                    send.InitializeStatus = (byte)initializeStatus;
                    send.CableStatus = (byte)setting.No;
                    
                    #region 送受信
                    IFUnitCom.GetInstance().Send(send);

                    BaseStruct baseStruct;
                    // A failed reply on any channel returns false, and the channels before it stay
                    // written.
                    IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(20, out baseStruct);
                    // 成否確認
                    if (result != IFUnitCom.RecvResult.Success)
                    {
                        return false;
                    }
                    #endregion
                }
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x15関連メソッド
        /// <summary>
        /// 0x15伝送を初期化する
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="sendTarget">送信先（固定で0x00を指定してください）</param>
        /// <param name="chCount">初期化個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x15(TargetType target, SendTarget sendTarget, int chCount)
        {
            // Initialization sends hojoSet 0 to every channel through SetStruct0x15.
            if (!SetStruct0x15(target, sendTarget, chCount, 0)) return false;

            return true;
        }

        /// <summary>
        /// Each channel from 0 to chCount-1 gets the same hojoSet value, with one reply awaited per
        /// channel.
        /// </summary>
        public static bool SetStruct0x15(TargetType target, SendTarget sendTarget, int chCount,int hojoSet)
        {
            for (int i = 0; i < chCount; i++)
            {
                #region 送信データ
                // 送信データ作成
                Struct0x15 send = new Struct0x15();
                send.Type = StructType.Loader_SoftParent;
                send.Target = target;
                send.TokoJuko = sendTarget;
                send.SubCode = SubCodeType.Docment;
                send.CH = (byte)i;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                // hojoSet is cast to a byte, so values above 255 do not fit.
                send.HojoSet = (byte)hojoSet;
                #endregion
                #region 送受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(21, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x16関連メソッド

        /// <summary>
        /// 0x16伝送を初期化する
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="sendTarget">送信先（固定で0x00を指定してください）</param>
        /// <param name="chCount">初期化個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x16(TargetType target, SendTarget sendTarget, int chCount)
        {
            // Initialization writes the Pnp_Off_Pnp_On_Pnp_Blinking polarity to every channel.
            if (!SetStruct0x16(target, sendTarget, chCount, CableSetting.OutputPolaritySet.Pnp_Off_Pnp_On_Pnp_Blinking)) return false;

            return true;
        }

        public static bool SetStruct0x16(TargetType target, SendTarget sendTarget, int chCount, CableSetting.OutputPolaritySet kyokuseiSet)
        {
            for (int i = 0; i < chCount; i++)
            {
                #region 送信データ
                // 送信データ作成
                Struct0x16 send = new Struct0x16();
                send.Type = StructType.Loader_SoftParent;
                send.Target = target;
                send.TokoJuko = sendTarget;
                send.SubCode = SubCodeType.Docment;
                send.CH = (byte)i;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                // The polarity enum is cast to a byte and sent unchanged to every channel.
                send.KyokuseiSet = (byte)kyokuseiSet;
                #endregion
                #region 送受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                // Recv(22) pairs with code 0x16.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(22, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x20関連メソッド

        /// <summary>
        /// 0x20伝送を初期化する
        /// <para>引数の個数分 0x20伝送（固定範囲部遮光禁止設定）の初期化を行う</para>
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="chCount">初期化個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x20(TargetType target, int chCount)
        {
            // Builds chCount default BlankingSetting objects, so SetStruct0x20 takes the channel
            // count from the list length. With chCount 0 nothing is sent and true is returned.
            List<BlankingSetting> settings = new List<BlankingSetting>();
            for (int i = 0; i < chCount; i++)
            {
                settings.Add(new BlankingSetting());
            }
            if (!SetStruct0x20(target, settings)) return false;

            return true;
        }

        public static bool SetStruct0x20(TargetType target, List<BlankingSetting> settings)
        {
            // One channel per BlankingSetting. All five blocks of a channel are sent, and their
            // five replies are read, before the next channel starts.
            for (int i = 0; i < settings.Count; i++)
            {
                // Only the building and sending of the five blocks happen inside the using scope
                // of a new LockObject. The five replies are awaited after it has been disposed.
                using (new LockObject())
                {
                    #region 送信データ
                    // 送信データ作成
                    Struct0x20 send = new Struct0x20();
                    send.Type = StructType.Loader_SoftParent;
                    send.Target = target;
                    send.TokoJuko = SendTarget.Juko;
                    send.CH = (byte)i;
                    send.SubCode = SubCodeType.Docment;
                    // TotalBlock 5 is written once, and the same send object is refilled for each
                    // block number.
                    send.TotalBlock = 5;

                    // index is a 1-based position into the fixed-blanking array, and each block
                    // takes the next BlockSize positions. With a BlockSize of 50, block 1 carries
                    // positions 1 to 50, block 2 positions 51 to 100, and block 5 positions 201 to
                    // 250.
                    int index = 1;
                    for (int j = 0; j < 5; j++)
                    {
                        send.BlockNumber = (byte)(j + 1);
                        // The end position is inclusive, hence the -1. index then advances by
                        // BlockSize, so the blocks never overlap.
                        send.SetData(settings[i].GetFixBlankingEnabledArray(index, index + send.BlockSize - 1));
                        index += send.BlockSize;

                        IFUnitCom.GetInstance().Send(send);
                    }
                    #endregion
                }
                #region 送受信
                BaseStruct baseStruct = null;
                // One reply per block is required. All five must succeed before the next channel
                // begins, and their contents are ignored.
                for (int j = 0; j < 5; j++)
                {
                    IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(32, out baseStruct);
                    // 成否確認
                    if (result != IFUnitCom.RecvResult.Success)
                    {
                        return false;
                    }
                }
                #endregion
            }
            return true;
        }

        #endregion
        #region 0x21関連メソッド

        /// <summary>
        /// 0x21伝送を初期化する
        /// <para>引数の個数分 0x21伝送（浮動範囲部遮光禁止設定）の初期化を行う</para>
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="subCode">サブコード（浮動範囲部を設定対象とする場合は64を設定し、通常浮動範囲を設定対象とする場合は80を設定して下さい）</param>
        /// <param name="chCount">初期化個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x21(TargetType target, SubCodeType subCode, int chCount)
        {
            // One default BlankingSetting per channel. Its FloatingArea count decides which branch
            // SetStruct0x21 takes for the axis range.
            List<BlankingSetting> settings = new List<BlankingSetting>();
            for (int i = 0; i < chCount; i++)
            {
                settings.Add(new BlankingSetting());
            }
            if (!SetStruct0x21(target, subCode, settings)) return false;

            return true;
        }

        public static bool SetStruct0x21(TargetType target, SubCodeType subCode, List<BlankingSetting> settings)
        {
            // Only Huyou and FuyouFuDougou are accepted. Anything else throws ArgumentException
            // before any channel is sent, unlike the checks elsewhere in this class, which return
            // false.
            if (subCode != SubCodeType.Huyou && subCode != SubCodeType.FuyouFuDougou)
            {
                throw new ArgumentException();
            }

            for (int i = 0; i < settings.Count; i++)
            {
                // As with 0x20, only building and sending happen inside the LockObject scope. The
                // replies are read after the scope ends.
                using (new LockObject())
                {
                    #region 送信データ
                    // 送信データ作成
                    Struct0x21 send = new Struct0x21();
                    send.Type = StructType.Loader_SoftParent;
                    send.Target = target;
                    send.TokoJuko = SendTarget.Juko;
                    send.CH = (byte)i;
                    // Six blocks per channel, and SubCode is the caller's value ORed onto Docment.
                    send.TotalBlock = 6;
                    send.SubCode = SubCodeType.Docment | subCode;
                    #region データを入れる
                    // Only the first floating area is sent: its MaxBeamAxis, MinBeamAxis and Mode.
                    // Any further entries in FloatingArea are not read here. UseBothEnds goes into
                    // Edge in both branches.
                    if (settings[i].FloatingArea.Count > 0)
                    {
                        // 浮動範囲がある場合
                        send.KojikuMax = (byte)settings[i].FloatingArea[0].MaxBeamAxis;
                        // Beam axes are narrowed to bytes, so axis numbers above 255 do not fit.
                        send.KojikuMin = (byte)settings[i].FloatingArea[0].MinBeamAxis;
                        send.Edge = settings[i].UseBothEnds;
                        send.RenFuren = (byte)settings[i].FloatingArea[0].Mode;
                    }
                    else
                    {
                        // 浮動範囲がない場合
                        send.KojikuMax = 0;
                        // With no floating area, the axis range and mode go out as zero.
                        send.KojikuMin = 0;
                        send.Edge = settings[i].UseBothEnds;
                        send.RenFuren = 0;
                    }
                    #endregion
                    #region 浮動範囲部設定
                    // The enabled array is filled only when a floating area exists. Otherwise it
                    // keeps whatever a new Struct0x21 holds.
                    if (settings[i].FloatingArea.Count > 0)
                    {
                        // 浮動範囲がある場合
                        send.FloatingBlankingEnabledArray = settings[i].GetFloatingBlankingEnabledArray(0, 1, 256);
                    }
                    #endregion

                    // The same send object goes out six times with BlockNumber 1 to 6. Only
                    // BlockNumber changes between the six sends.
                    for (int j = 0; j < 6; j++)
                    {
                        send.BlockNumber = (byte)(j + 1);
                        IFUnitCom.GetInstance().Send(send);
                    }
                    #endregion
                }
                #region 送受信
                BaseStruct baseStruct = null;
                // Six replies must succeed per channel before the next channel's blocks are sent.
                for (int j = 0; j < 6; j++)
                {
                    IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(33, out baseStruct);
                    // 成否確認
                    if (result != IFUnitCom.RecvResult.Success)
                    {
                        return false;
                    }
                }
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x22関連メソッド

        /// <summary>
        /// 0x22伝送を初期化する
        /// <para>0x22伝送（ミューティング設定）の初期化を行う</para>
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="chCount">初期化個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x22(TargetType target, int chCount)
        {
            // One MutingInfo holds all the channels. Each channel gets a new MutingSetting,
            // overridden with the values below.
            MutingInfo info = new MutingInfo();
            for (int i = 0; i < chCount; i++)
            {
                info.Settings.Add(new MutingSetting());
                // Per-channel defaults: 256 beams, muting mode Both, an input time window of 0.0
                // to 3.0 (sent as 0 and 3000 after the x1000 scaling), a maximum time of 7200, an
                // exit-only time of 4.0 (sent as 4000), synchronous input order, and both muting
                // areas spanning beams 1 to 256.
                info.Settings[i].BeamCount = 256;
                info.Settings[i].MutingMode = MutingSetting.MutingModes.Both;
                info.Settings[i].MutingInputTimeMin = 0.0;
                info.Settings[i].MutingInputTimeMax = 3.0;
                info.Settings[i].MutingMaxTime = 7200;
                info.Settings[i].ExitOnlyTime = 4.0;
                info.Settings[i].InputOrder = MutingSetting.InputOrders.Synchronous;
                // Each area direction gets one range. Object initializers are used because only
                // Start and End are set.
                info.Settings[i].AreaAtoB.Add(new MutingArea { Start = 1, End = 256 });
                info.Settings[i].AreaBtoA.Add(new MutingArea { Start = 1, End = 256 });
            }
            if (!SetStruct0x22(target, info)) return false;

            return true;
        }

        public static bool SetStruct0x22(TargetType target, MutingInfo mutingInfo)
        {
            // One send object is reused for every channel and every subcode pass. CH, the common
            // fields, SubCode and Setting are rewritten before each pass, and per-block copies are
            // built from it for transmission.
            Struct0x22 send = new Struct0x22();
            send.Type = StructType.Loader_SoftParent;
            send.Target = target;
            send.TokoJuko = SendTarget.Juko;
            #region 送信データ
            // 送信データ作成
            send.TotalBlock = 6;   // 単ブロックで100バイトを超え送信できないので、分割する

            // Each channel gets three passes: fixed range, A to B, and B to A. Each pass sends six
            // blocks and then awaits six replies, so one channel costs 18 sends and 18 receives.
            // Any failed reply returns false at once, and the later passes and channels are not
            // sent.
            for (int ch = 0; ch < mutingInfo.Settings.Count; ch++)
            {
                send.CH = (byte)ch;

                for (int j = 0; j < 3; j++)
                {
                    // 共通の部分を格納
                    send.HaichizuInfo = (byte)mutingInfo.Settings[ch].MutingMode;
                    // Times held in seconds are scaled to milliseconds and rounded, so 0.25 gives
                    // 250 and 3.0 gives 3000. The ushort fields hold at most 65535, which is
                    // 65.535 seconds.
                    send.InputJisaMin = (ushort)Math.Round(mutingInfo.Settings[ch].MutingInputTimeMin * 1000);
                    send.InputJisaMax = (ushort)Math.Round(mutingInfo.Settings[ch].MutingInputTimeMax * 1000);
                    // KeizokuTime is copied without scaling, unlike the three millisecond fields
                    // around it.
                    send.KeizokuTime = mutingInfo.Settings[ch].MutingMaxTime;
                    send.JokenChien = (byte)mutingInfo.Settings[ch].ExitOnlySetting;
                    send.KaijoChienTime = (ushort)Math.Round(mutingInfo.Settings[ch].ExitOnlyTime * 1000);

                    // Normal sensors map Synchronous, AtoB and BtoA to 0, 1 and 2. Any other
                    // sensor type maps them to 4, 5 and 6. An unlisted order gives 0 in both
                    // cases, so such a channel of the other sensor type is sent the same value as
                    // a normal synchronous one.
                    if (mutingInfo.Settings[ch].SensorType == MutingSetting.SensorTypes.Normal)
                    {
                        // 通常タイプ
                        switch (mutingInfo.Settings[ch].InputOrder)
                        {
                            case MutingSetting.InputOrders.Synchronous:
                                send.JokenInput = 0;
                                break;
                            case MutingSetting.InputOrders.AtoB:
                                send.JokenInput = 1;
                                break;
                            case MutingSetting.InputOrders.BtoA:
                                send.JokenInput = 2;
                                break;
                            default:
                                send.JokenInput = 0;
                                break;
                        }
                    }
                    else
                    {
                        // NPNタイプ
                        switch (mutingInfo.Settings[ch].InputOrder)
                        {
                            case MutingSetting.InputOrders.Synchronous:
                                send.JokenInput = 4;
                                break;
                            case MutingSetting.InputOrders.AtoB:
                                send.JokenInput = 5;
                                break;
                            case MutingSetting.InputOrders.BtoA:
                                send.JokenInput = 6;
                                break;
                            default:
                                send.JokenInput = 0;
                                break;
                        }
                    }

                    // A new 256-byte array is assigned first, and each of the three cases then
                    // replaces it with area data.
                    send.Setting = new byte[256];
                    switch (j)
                    {
                        // Pass 0 (Mute_Settei): the area follows the input order. The B-to-A area
                        // is used only for BtoA; Synchronous, AtoB and any other order use the
                        // A-to-B area.
                        case 0:// 固定範囲
                        {
                            send.SubCode = SubCodeType.Mute_Settei;
                            switch (mutingInfo.Settings[ch].InputOrder)
                            {
                                case MutingSetting.InputOrders.Synchronous:
                                    send.Setting = mutingInfo.Settings[ch].GetByteData_AreaAtoB();
                                    break;
                                case MutingSetting.InputOrders.AtoB:
                                    send.Setting = mutingInfo.Settings[ch].GetByteData_AreaAtoB();
                                    break;
                                case MutingSetting.InputOrders.BtoA:
                                    send.Setting = mutingInfo.Settings[ch].GetByteData_AreaBtoA();
                                    break;
                                default:
                                    send.Setting = mutingInfo.Settings[ch].GetByteData_AreaAtoB();
                                    break;
                            }
                            break; 
                        }
                        case 1:// AtoB
                        {
                            // Pass 1 always sends the A-to-B area under Mute_AtoB, whatever the
                            // input order.
                            send.SubCode = SubCodeType.Mute_AtoB;
                            send.Setting = mutingInfo.Settings[ch].GetByteData_AreaAtoB();
                            break; 
                        }
                        case 2:// BtoA
                        {
                            // Pass 2 always sends the B-to-A area under Mute_BtoA, whatever the
                            // input order.
                            send.SubCode = SubCodeType.Mute_BtoA;
                            send.Setting = mutingInfo.Settings[ch].GetByteData_AreaBtoA();
                            break; 
                        }
                    }

                    #region 個別送受信
                    // Inside the LockObject scope, a new Struct0x22 is built for each block. It
                    // copies the header from send and takes that block's slice from
                    // send.GetData(blockNumber); only BlockNumber and the data differ between the
                    // six.
                    using (new LockObject())
                    {
                        Struct0x22 sendDetail = new Struct0x22();
                        for (int i = 0; i < send.TotalBlock; i++)
                        {
                            sendDetail = new Struct0x22();
                            sendDetail.Type = send.Type;
                            sendDetail.Target = send.Target;
                            sendDetail.TokoJuko = send.TokoJuko;
                            sendDetail.CH = send.CH;
                            sendDetail.SubCode = send.SubCode;
                            sendDetail.TotalBlock = send.TotalBlock;
                            sendDetail.BlockNumber = (byte)(i + 1);
                            // Block numbers are 1-based here, matching the BlockNumber written on
                            // the line before, so slice 1 goes with block 1.
                            sendDetail.SetData(send.GetData((byte)(i + 1)));
                            IFUnitCom.GetInstance().Send(sendDetail);
                        }
                    }

                    #endregion
                    #endregion
                    #region 送受信
                    BaseStruct baseStruct = null;
                    // Replies are collected after the lock scope ends, one per block, and their
                    // contents are ignored.
                    for (int i = 0; i < send.TotalBlock; i++)
                    {
                        IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(34, out baseStruct);
                        // 成否確認
                        if (result != IFUnitCom.RecvResult.Success)
                        {
                            return false;
                        }
                    }
                    #endregion
                }
            }
            return true;
        }

        #endregion
        #region 0x23関連メソッド

        /// <summary>
        /// 0x23伝送を初期化する
        /// <para>0x23伝送（ミューティング継続制限時間設定，ミューティング解除後の投光再開履歴設定）の初期化を行う</para>
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="chCount">初期化個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x23(TargetType target, int chCount)
        {
            // Defaults: override time 60.0 and override setting Valid, shared by every channel.
            // The MutingSetting entries are added only so that the channel count equals chCount.
            MutingInfo info = new MutingInfo();
            info.OverrideTime = 60.0;
            info.OverrideSetting = MutingInfo.OverrideSettings.Valid;
            for (int i = 0; i < chCount; i++)
            {
                info.Settings.Add(new MutingSetting());
            }
            if (!SetStruct0x23(target, info)) return false;

            return true;
        }
        public static bool SetStruct0x23(TargetType target, MutingInfo mutingInfo)
        {
            // The channel count is mutingInfo.Settings.Count, but the values sent come from the
            // MutingInfo itself, so all channels get the same time and setting.
            for (int i = 0; i < mutingInfo.Settings.Count; i++)
            {
                #region 送信データ
                // 送信データ作成
                Struct0x23 send = new Struct0x23();
                send.Type = StructType.Loader_SoftParent;
                send.Target = target;
                send.TokoJuko = SendTarget.Juko;
                send.SubCode = SubCodeType.Docment;
                send.CH = (byte)i;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                // OverrideTime is cast to ushort without scaling and truncates, so 60.0 gives 60
                // and 2.9 gives 2. This differs from the x1000 rounding used for the 0x22 times.
                send.KeizokuTime = (ushort)mutingInfo.OverrideTime;
                send.SettingHistory = (byte)mutingInfo.OverrideSetting;
                #endregion
                #region 送受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                // Recv(35) pairs with code 0x23, and one reply is awaited per channel.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(35, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x24関連メソッド

        /// <summary>
        /// 0x24伝送を初期化する
        /// <para>0x24伝送（インタロック設定）の初期化を行う</para>
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="chCount">初期化個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x24(TargetType target, int chCount)
        {
            InterlockInfo info = new InterlockInfo();
            // Defaults: condition BlankingSync and set All, written identically to all chCount
            // channels.
            info.LockJoken = ConstUtil.TStruct.InterLockJoken.BlankingSync;
            info.LockSet = ConstUtil.TStruct.InterLockSet.All;

            if (!SetStruct0x24(target, chCount, info)) return false;

            return true;
        }

        /// <summary>
        /// The same InterlockInfo values go to channels 0 to chCount-1 on the Juko side, and the
        /// loop stops at the first failed reply.
        /// </summary>
        public static bool SetStruct0x24(TargetType target, int chCount, InterlockInfo interlockInfo)
        {
            for (int i = 0; i < chCount; i++)
            {
                #region 送信データ
                // 送信データ作成
                Struct0x24 send = new Struct0x24();
                send.Type = StructType.Loader_SoftParent;
                send.Target = target;
                send.TokoJuko = SendTarget.Juko;
                send.SubCode = SubCodeType.Docment;
                send.CH = (byte)i;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                // Both enum values are narrowed to bytes.
                send.InterLockJoken = (byte)interlockInfo.LockJoken;
                send.InterLockSet = (byte)interlockInfo.LockSet;
                #endregion
                #region 送受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(36, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x25関連メソッド

        /// <summary>
        /// 0x25伝送を初期化する
        /// <para>0x25伝送（投光素子劣化設定）の初期化を行う</para>
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="chCount">初期化個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x25(TargetType target, int chCount)
        {
            MonitorInfo info = new MonitorInfo();
            // Defaults: EDM setting Invalid and an allowed lag of 30.0.
            info.EdmSetting = MonitorInfo.EdmSettings.Invalid;
            info.LagAllow = 30.0;

            if (!SetStruct0x25(target, chCount, info)) return false;

            return true;
        }

        /// <summary>
        /// Writes the same monitor values to every channel on the Juko side, with one reply per
        /// channel and a stop at the first failure.
        /// </summary>
        public static bool SetStruct0x25(TargetType target, int chCount, MonitorInfo monitorInfo)
        {
            for (int i = 0; i < chCount; i++)
            {
                #region 送信データ
                // 送信データ作成
                Struct0x25 send = new Struct0x25();
                send.Type = StructType.Loader_SoftParent;
                send.Target = target;
                send.TokoJuko = SendTarget.Juko;
                send.SubCode = SubCodeType.Docment;
                send.CH = (byte)i;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                send.DeviceSet = (byte)monitorInfo.EdmSetting;
                // LagAllow is truncated to a byte, so 30.0 and 30.9 both give 30. Values must stay
                // within 0 to 255.
                send.DeviceSetTime = (byte)monitorInfo.LagAllow;
                #endregion
                #region 送受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(37, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x26関連メソッド
        /// <summary>
        /// 0x26伝送を初期化する
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="sendTarget">送信先（固定で0x00を指定してください）</param>
        /// <param name="chCount">初期化個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x26(TargetType target, SendTarget sendTarget, int chCount)
        {
            // Fourteen lamp details, shared by every channel. The private SetStruct0x26 reads them
            // in list order, keyed on Color and Light, so a later detail for the same pair
            // overwrites an earlier one.
            List<LampDetail> details = new List<LampDetail>();
            details.Add(new LampDetail(2, 1, 1));   //表示灯2点灯
            details.Add(new LampDetail(0, 1, 2));   //表示灯1点滅(消灯)
            details.Add(new LampDetail(0, 2, 1));   //表示灯2点灯(消灯)
            details.Add(new LampDetail(0, 2, 2));   //表示灯2点滅(消灯)
            details.Add(new LampDetail(1, 3, 1));   //表示灯3点灯
            details.Add(new LampDetail(0, 3, 2));   //表示灯3点滅(消灯)
            details.Add(new LampDetail(0, 4, 1));   //表示灯4点灯(消灯)
            details.Add(new LampDetail(0, 4, 2));   //表示灯4点滅(消灯)
            details.Add(new LampDetail(0, 5, 1));   //表示灯5点灯(消灯)
            details.Add(new LampDetail(0, 5, 2));   //表示灯5点滅(消灯)
            details.Add(new LampDetail(0, 6, 1));   //表示灯6点灯(消灯)
            details.Add(new LampDetail(0, 6, 2));   //表示灯6点滅(消灯)
            details.Add(new LampDetail(0, 7, 1));   //表示灯7点灯(消灯)
            details.Add(new LampDetail(0, 7, 2));   //表示灯7点滅(消灯)

            // Each channel goes through the private overload with the same details, and the first
            // failed reply stops the loop.
            for (int i = 0; i < chCount; i++)
            {
                if (!SetStruct0x26(target, sendTarget, i, details))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 0x26伝送を送信する
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="sendTarget">送信先（固定で0x00を指定してください）</param>
        /// <param name="settings">0x26伝送の情報</param>
        /// <returns></returns>
        public static bool SetStruct0x26(TargetType target, SendTarget sendTarget, List<LampSetting> settings)
        {
            // For Toko, each channel i sends settings[i].Projector; any other side sends
            // settings[i].Receiver. Channel numbers follow the list positions.
            if (sendTarget == SendTarget.Toko)
            {
                for (int i = 0; i < settings.Count; i++)
                {
                    if (!SetStruct0x26(target, sendTarget, i, settings[i].Projector))
                    {
                        return false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < settings.Count; i++)
                {
                    if (!SetStruct0x26(target, sendTarget, i, settings[i].Receiver))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion
        #region 0x27関連メソッド
        /// <summary>
        /// 0x27伝送を初期化する
        /// </summary>
        /// <param name="target">対象（固定で0を指定してください）</param>
        /// <param name="chCount">初期化個数</param>
        /// <returns>取得が成功したらtrue、失敗したらfalse</returns>
        public static bool InitializeStruct0x27(TargetType target, int chCount)
        {
            // Initialization writes BreakWireDetections.Invalid to every channel, and the result
            // comes straight from SetStruct0x27.
            return SetStruct0x27(target, chCount, MutingInfo.BreakWireDetections.Invalid);
        }

        public static bool SetStruct0x27(TargetType target, int chCount, MutingInfo.BreakWireDetections sindanSet)
        {
            for (int i = 0; i < chCount; i++)
            {
                #region 送信データ
                // 送信データ作成
                Struct0x27 send = new Struct0x27();
                send.Target = target;
                send.Type = StructType.Loader_SoftParent;
                send.TokoJuko = SendTarget.Juko;
                send.CH = (byte)i;
                send.SubCode = SubCodeType.Docment;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                // The detection enum is narrowed to a byte and is the same for every channel.
                send.SindanSet = (byte)sindanSet;
                #endregion
                #region 送受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                // Recv(39) pairs with code 0x27.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(39, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                #endregion
            }
            return true;
        }
        #endregion
        #region 0x30関連メソッド

        /// <summary>
        /// 強制Flash起動を行う
        /// </summary>
        /// <param name="target"></param>
        /// <param name="sendTarget"></param>
        /// <param name="chCount"></param>
        /// <param name="initTarget"></param>
        /// <returns></returns>
        public static bool SendStruct0x30(TargetType target, SendTarget sendTarget, int chCount, ConstUtil.TStruct.TargetBlock initTarget)
        {
            // The subcode is KyouseiFlash rather than Docment. The same InitTarget value is sent
            // to each of the chCount channels, with one reply awaited per channel.
            for (int i = 0; i < chCount; i++)
            {
                #region 送信データ
                // 送信データ作成
                Struct0x30 send = new Struct0x30();
                send.Type = StructType.Loader_SoftParent;
                send.Target = target;
                send.TokoJuko = sendTarget;
                send.SubCode = SubCodeType.KyouseiFlash;
                send.CH = (byte)i;
                send.TotalBlock = 1;
                send.BlockNumber = 1;
                send.InitTarget = (byte)initTarget;
                #endregion
                #region 送受信
                IFUnitCom.GetInstance().Send(send);

                BaseStruct baseStruct;
                // Recv(48) pairs with code 0x30. A failure stops the loop, and the channels before
                // it have already been sent the command.
                IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(48, out baseStruct);
                // 成否確認
                if (result != IFUnitCom.RecvResult.Success)
                {
                    return false;
                }
                #endregion
            }
            return true;
        }

        #endregion
        #region 0x34関連メソッド

        /// <summary>
        /// Sends to the single channel ch, not to a range, and awaits one reply.
        /// </summary>
        public static bool SendStruct0x34(TargetType target, SendTarget sendTarget, int ch, 
            ConstUtil.TStruct.TargetBlock updateTarget, string serialNo, int settingAllCH)
        {
            #region 送信データ
            // 送信データ作成
            Struct0x34 send = new Struct0x34();
            send.Type = StructType.Loader_SoftParent;
            send.Target = target;
            send.TokoJuko = sendTarget;
            send.SubCode = SubCodeType.KyouseiFlash;
            send.CH = (byte)ch;
            send.TotalBlock = 1;
            send.BlockNumber = 1;
            send.UpdateTarget = (byte)updateTarget;
            // The serial check flag is 0x00 when serialNo is null or empty and 0x01 otherwise. The
            // serial itself is sent either way.
            send.NeedSerialCheck = String.IsNullOrEmpty(serialNo) ? (byte)0x00 : (byte)0x01;
            send.SerialNo = serialNo;
            // The same settingAllCH value goes into both the Toko and Juko channel-count fields,
            // truncated to a byte.
            send.TokoSettingAllCH = (byte)settingAllCH;
            send.JukoSettingAllCH = (byte)settingAllCH;
            #endregion
            #region 送受信
            IFUnitCom.GetInstance().Send(send);

            BaseStruct baseStruct;
            IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(52, out baseStruct);
            // 成否確認
            if (result != IFUnitCom.RecvResult.Success)
            {
                return false;
            }
            #endregion

            return true;
        }

        #endregion
        #region 0x40関連メソッド
        /// <summary>
        /// AUXの切り替えとミューティングランプの制御を行う構造体
        /// ※構造体自体は呼び出し元コード側で制御してください
        /// </summary>
        /// <param name="aux1">AUX1の制御</param>
        /// <param name="aux2">AUX2の制御</param>
        /// <param name="mutingLamp">ミューティングランプの制御</param>
        /// <returns>処理が成功したか</returns>
        public static bool SendStruct0x40(ConstUtil.TStruct.AuxStatus aux1, ConstUtil.TStruct.AuxStatus aux2, ConstUtil.TStruct.AuxStatus mutingLamp)
        {
            // A 0x01 read of one channel comes first, because the lamp decision below needs the
            // CableStatus it returns. Toko is tried if CanTransmit(Toko) is true, otherwise Juko.
            // If neither side can transmit, result stays false.
            List<Struct0x01> struct0x01Data = new List<Struct0x01>();
            bool result = false;
            if (LightCurtainMem.CanTransmit(SendTarget.Toko))
            {
                result = SendStructUtil.GetStruct0x01(TargetType.Loader, SendTarget.Toko, 1, out struct0x01Data);
            }
            else if (LightCurtainMem.CanTransmit(SendTarget.Juko))
            {
                result = SendStructUtil.GetStruct0x01(TargetType.Loader, SendTarget.Juko, 1, out struct0x01Data);
            }
            // This check also protects the struct0x01Data[0] access below from an empty list.
            if (!result || struct0x01Data.Count < 1)
            {
                return false;
            }

            #region 送信データ
            // 送信データ作成
            Struct0x40 send = new Struct0x40();
            // Two requests are built: send goes to Toko carrying aux1, and sendJuko goes to Juko
            // carrying aux2. Both use the Loader target, the AuxChange subcode and channel 0.
            send.Type = StructType.Loader_SoftParent;
            send.Target = TargetType.Loader;
            send.TokoJuko = SendTarget.Toko;
            send.SubCode = SubCodeType.AuxChange;
            send.CH = 0;
            send.TotalBlock = 1;
            send.BlockNumber = 1;

            Struct0x40 sendJuko = new Struct0x40();
            sendJuko.Type = StructType.Loader_SoftParent;
            sendJuko.Target = TargetType.Loader;
            sendJuko.TokoJuko = SendTarget.Juko;
            sendJuko.SubCode = SubCodeType.AuxChange;
            sendJuko.CH = 0;
            sendJuko.TotalBlock = 1;
            sendJuko.BlockNumber = 1;

            send.AuxStatus = (byte)aux1;
            sendJuko.AuxStatus = (byte)aux2;
            #region 設定をする
            // The cable setting looked up from the first channel's CableStatus decides the lamps.
            // A side's LampStatus is 0xFF unless that side's lamp flag equals 1, in which case it
            // carries mutingLamp. For example, ProjectorLamp 1 and ReceiverLamp 0 send mutingLamp
            // to Toko and 0xFF to Juko.
            CableSetting setting = CableSettingXml.GetCableSettingOf(struct0x01Data[0].CableStatus);
            send.LampStatus = 0xFF;
            if (setting.ProjectorLamp == 1)
            {
                send.LampStatus = (byte)mutingLamp;
            }
            sendJuko.LampStatus = 0xFF;
            if (setting.ReceiverLamp == 1)
            {
                sendJuko.LampStatus = (byte)mutingLamp;
            }
            #endregion
            #endregion
            #region 送受信
            // Each side that can transmit gets its own send and Recv(64). A failure on Toko does
            // not skip Juko, and isSuccess is false if either side failed. A side whose
            // CanTransmit is false at this point is skipped.
            bool isSuccess = true;
            BaseStruct baseStruct = null;
            if (LightCurtainMem.CanTransmit(SendTarget.Toko))
            {
                IFUnitCom.GetInstance().Send(send);

                IFUnitCom.RecvResult result1 = IFUnitCom.GetInstance().Recv(64, out baseStruct);
                // 成否確認
                if (result1 != IFUnitCom.RecvResult.Success)
                {
                    isSuccess = false;
                }
            }
            if (LightCurtainMem.CanTransmit(SendTarget.Juko))
            {
                IFUnitCom.GetInstance().Send(sendJuko);

                IFUnitCom.RecvResult result1 = IFUnitCom.GetInstance().Recv(64, out baseStruct);
                // 成否確認
                if (result1 != IFUnitCom.RecvResult.Success)
                {
                    isSuccess = false;
                }
            }
            #endregion
            // The result is true only when every side attempted here returned a successful reply.
            return isSuccess;
        }
        /// <summary>
        /// ミューティングランプの制御を行う構造体
        /// </summary>
        /// <returns>処理が成功したか</returns>
        public static bool SendStruct0x41()
        {
            #region 送信データ
            // 送信データ作成
            Struct0x41 send = new Struct0x41();
            // No data fields beyond the header are set. The side is Document and the subcode is
            // AuxChange.
            send.Type = StructType.Loader_SoftParent;
            send.Target = TargetType.Loader;
            send.TokoJuko = SendTarget.Document;
            send.SubCode = SubCodeType.AuxChange;
            send.CH = 0;
            send.TotalBlock = 1;
            send.BlockNumber = 1;
            #endregion
            #region 送受信
            IFUnitCom.GetInstance().Send(send);

            BaseStruct baseStruct = null;
            // Recv(65) pairs with code 0x41, and only the status of the reply is used.
            IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(65, out baseStruct);
            // 成否確認
            if (result != IFUnitCom.RecvResult.Success)
            {
                return false;
            }
            #endregion

            return true;
        }
        #endregion
        #region 0x90関連メソッド

        /// <summary>
        /// パネル操作情報要求。
        /// </summary>
        /// <returns></returns>
        public static bool GetStruct0x90(out Struct0x90 struct0x90)
        {
            // Preset so a failed reply leaves a non-null Struct0x90 in the out parameter.
            struct0x90 = new Struct0x90();
            // 送信データ作成
            Struct0x90 send = new Struct0x90();
            send.Type = StructType.Loader_SoftParent;
            send.Target = TargetType.Document;
            send.TokoJuko = SendTarget.Toko;
            send.SubCode = SubCodeType.Docment;
            send.CH = 0;
            send.TotalBlock = 1;
            send.BlockNumber = 1;

            // 送信と受信
            IFUnitCom.GetInstance().Send(send);

            BaseStruct baseStruct;
            // Recv(144) pairs with code 0x90, and a single reply is expected.
            IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(144, out baseStruct);
            // 成否確認
            if (result != IFUnitCom.RecvResult.Success)
            {
                return false;
            }

            // The reply object is returned directly. A reply of another structure type throws
            // InvalidCastException.
            struct0x90 = (Struct0x90)baseStruct;

            return true;
        }

        #endregion
        #region 0x91関連メソッド

        /// <summary>
        /// 通信ユニット制御を指示
        /// </summary>
        /// <param name="struct0x91"></param>
        /// <returns></returns>
        public static bool SendStruct0x91(Struct0x91 struct0x91)
        {
            #region 送信データ
            // 送信データ作成
            Struct0x91 send = new Struct0x91();
            // Only the payload fields are copied from the argument. Its header fields are ignored
            // and replaced with the fixed header here: Document target, Toko side, channel 0 and
            // AuxChange.
            send.Type = StructType.Loader_SoftParent;
            send.Target = TargetType.Document;
            send.TokoJuko = SendTarget.Toko;
            send.CH = 0;
            send.SubCode = SubCodeType.AuxChange;
            send.TotalBlock = 1;
            send.BlockNumber = 1;

            send.TsushinUnitMode = struct0x91.TsushinUnitMode;
            send.HanyouOutput1 = struct0x91.HanyouOutput1;
            send.HanyouOutput2 = struct0x91.HanyouOutput2;
            send.HanyouOutput3 = struct0x91.HanyouOutput3;
            send.HanyouOutput4 = struct0x91.HanyouOutput4;
            send.IzyouIndicatorLight = struct0x91.IzyouIndicatorLight;
            send.DousaIndicatorLight = struct0x91.DousaIndicatorLight;
            send.ReadIndicatorLight = struct0x91.ReadIndicatorLight;
            send.DataIndicatorLight = struct0x91.DataIndicatorLight;
            send.WriteIndicatorLight = struct0x91.WriteIndicatorLight;
            #endregion
            #region 送受信
            IFUnitCom.GetInstance().Send(send);

            BaseStruct baseStruct = null;
            // Recv(145) pairs with code 0x91.
            IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(145, out baseStruct);
            // 成否確認
            if (result != IFUnitCom.RecvResult.Success)
            {
                return false;
            }
            #endregion

            return true;
        }

        #endregion

        #region プライベートメソッド

        #region 0x26関連
        /// <summary>
        /// Builds and sends one 0x26 request for a single channel from a list of lamp details. It
        /// is shared by InitializeStruct0x26 and the public SetStruct0x26.
        /// </summary>
        private static bool SetStruct0x26(TargetType target, SendTarget sendTarget, int ch, List<LampDetail> details)
        {
            #region 送信データ構成
            // 送信データ作成
            Struct0x26 send = new Struct0x26();
            send.Target = target;
            send.Type = StructType.Loader_SoftParent;
            send.TokoJuko = sendTarget;
            send.CH = (byte)ch;
            send.SubCode = SubCodeType.Docment;
            send.TotalBlock = 1;
            send.BlockNumber = 1;

            // Each detail chooses a field by Color (1 to 7) and by Light (1 for lit, 2 for
            // flashing), and stores its State as a byte. Color or Light values outside these cases
            // are skipped. Fields that no detail touches keep whatever a new Struct0x26 holds.
            for (int i = 0; i < details.Count; i++)
            {
                switch (details[i].Color)
                {
                    // A detail with Color 1 and Light 2, for example, sets only
                    // Hyojito1RedFlashing. The same nested pattern repeats for each color below.
                    case 1: //Line1Red
                        switch (details[i].Light)
                        {
                            case 1://Light
                                send.Hyojito1RedLighting = (byte)details[i].State;
                                break;
                            case 2://Blinking
                                send.Hyojito1RedFlashing = (byte)details[i].State;
                                break;
                        } break;
                    case 2: //Line1Blue
                        switch (details[i].Light)
                        {
                            case 1://Light
                                send.Hyojito1BlueLighting = (byte)details[i].State;
                                break;
                            case 2://Blinking
                                send.Hyojito1BlueFlashing = (byte)details[i].State;
                                break;
                        } break;
                    case 3: //Line1Green
                        switch (details[i].Light)
                        {
                            case 1://Light
                                send.Hyojito1GreenLighting = (byte)details[i].State;
                                break;
                            case 2://Blinking
                                send.Hyojito1GreenFlashing = (byte)details[i].State;
                                break;
                        } break;
                    case 4: //Line1Purple
                        switch (details[i].Light)
                        {
                            case 1://Light
                                send.Hyojito1PurpleLighting = (byte)details[i].State;
                                break;
                            case 2://Blinking
                                send.Hyojito1PurpleFlashing = (byte)details[i].State;
                                break;
                        } break;
                    case 5: //Line1Aqua
                        switch (details[i].Light)
                        {
                            case 1://Light
                                send.Hyojito1AquaLighting = (byte)details[i].State;
                                break;
                            case 2://Blinking
                                send.Hyojito1AquaFlashing = (byte)details[i].State;
                                break;
                        } break;
                    case 6: //Line1Orange
                        switch (details[i].Light)
                        {
                            case 1://Light
                                send.Hyojito1OrangeLighting = (byte)details[i].State;
                                break;
                            case 2://Blinking
                                send.Hyojito1OrangeFlashing = (byte)details[i].State;
                                break;
                        } break;
                    case 7: //Line1White
                        switch (details[i].Light)
                        {
                            case 1://Light
                                send.Hyojito1WhiteLighting = (byte)details[i].State;
                                break;
                            case 2://Blinking
                                send.Hyojito1WhiteFlashing = (byte)details[i].State;
                                break;
                        } break;
                }
            }
            // Indicator 2 is copied from indicator 1 for every color and mode, so both indicators
            // always receive the same pattern. The details address only indicator 1.
            send.Hyojito2RedLighting = send.Hyojito1RedLighting;
            send.Hyojito2RedFlashing = send.Hyojito1RedFlashing;

            send.Hyojito2BlueLighting = send.Hyojito1BlueLighting;
            send.Hyojito2BlueFlashing = send.Hyojito1BlueFlashing;

            send.Hyojito2GreenLighting = send.Hyojito1GreenLighting;
            send.Hyojito2GreenFlashing = send.Hyojito1GreenFlashing;

            send.Hyojito2PurpleLighting = send.Hyojito1PurpleLighting;
            send.Hyojito2PurpleFlashing = send.Hyojito1PurpleFlashing;

            send.Hyojito2AquaLighting = send.Hyojito1AquaLighting;
            send.Hyojito2AquaFlashing = send.Hyojito1AquaFlashing;

            send.Hyojito2OrangeLighting = send.Hyojito1OrangeLighting;
            send.Hyojito2OrangeFlashing = send.Hyojito1OrangeFlashing;

            send.Hyojito2WhiteLighting = send.Hyojito1WhiteLighting;
            send.Hyojito2WhiteFlashing = send.Hyojito1WhiteFlashing;
            #endregion
            #region 送受信
            IFUnitCom.GetInstance().Send(send);

            BaseStruct baseStruct;
            // Recv(38) pairs with code 0x26, and one reply is awaited for this channel.
            IFUnitCom.RecvResult result = IFUnitCom.GetInstance().Recv(38, out baseStruct);
            // 成否確認
            if (result != IFUnitCom.RecvResult.Success)
            {
                return false;
            }
            #endregion

            return true;
        }
        #endregion

        #endregion
    }
}
