/*
 * Shows device information in a WPF page for either the SF4D light curtain or the SF interface
 * unit, chosen by the TargetType given to the constructor. The constructor decides which tabs can
 * appear. InitializeDialog then pauses periodic communication, runs a P4002BC read inside a
 * progress window, and copies what the visible tabs need from LightCurtainMem into the page's
 * lists. Page_Loaded selects the first tab, and each later tab change goes through
 * tbTabMain_SelectionChanged to ShowTab, which rebuilds that tab's grid from the cached lists or
 * from LightCurtainMem. The settings-history data is fetched only on the first successful click of
 * its tab. Button handlers run initialization and copy-protection changes through progress windows
 * and through dialogs raised by the ShowPage and ShowDialog events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Bll;
using Common;
using Common.MessageBox;
using Common.Util;
using Common.Windows;
using Common.Xml.CountryData;
using Common.Xml.DeveloperModeFlag;
using Common.Xml.Error;
using Dal;
using Structure.Com;
using ProgressWindow = Common.Windows.ProgressWindow;

namespace SF4D.Pages
{
	/// <summary>
	/// P4002LigthCurtainInfo.xaml の相互作用ロジック
	/// </summary>
	public partial class P4002LigthCurtainInfo : Page, IPage, IDialog
	{
		#region フィールド

		/// <summary>
		/// 操作設定応答電文
		/// </summary>
		private Struct0x01 struct0x01;

		/// <summary>
		/// 受光器の操作設定応答電文リスト
		/// </summary>
		private List<Struct0x01> recvDataList01Toko;

		/// <summary>
		/// 投光器の操作設定応答電文リスト
		/// </summary>
		private List<Struct0x01> recvDataList01Juko;

		/// <summary>
		/// ローカル登録済みブランキング情報応答電文リスト
		/// </summary>
		private List<Struct0x04> struct0x04List;

		/// <summary>
		/// ローカル基本設定(エリア 1)応答電文リスト
		/// </summary>
		private List<Struct0x05> struct0x05Area1List;

		/// <summary>
		/// ローカル個別設定(A→B)応答電文リスト
		/// </summary>
		private List<Struct0x06> struct0x06AtoBList;

		/// <summary>
		/// ローカル個別設定(B→A)応答電文リスト
		/// </summary>
		private List<Struct0x06> struct0x06BtoAList;

		/// <summary>
		/// ローカル個別設定(同時)応答電文リスト
		/// </summary>
		private List<Struct0x06> struct0x06DojiList;

		/// <summary>
		/// ローカル基本設定(エリア 2)応答電文リスト
		/// </summary>
		private List<Struct0x07> struct0x07List;

		/// <summary>
		/// 投光器・受光器ロックアウトコード応答電文リスト
		/// </summary>
		private List<Struct0x08> struct0x08List;

		/// <summary>
		/// 受光器入光/入出力モードモニタ応答電文リスト
		/// </summary>
		private List<Struct0x09> struct0x09List;

		/// <summary>
		/// 受光器入光モニタ応答電文リスト
		/// </summary>
		private List<Struct0x0A> struct0x0AList;

		/// <summary>
		/// 設定履歴のデータを取得できたかどうかのフラグ
		/// </summary>
		private bool isSettingHistoryInitialized;

		/// <summary>
		/// 表示対象種別
		/// </summary>
		private TargetType targetType;

		/// <summary>
		/// ロード済みフラグ
		/// <para>About画面を含め２回呼ばれるので制御用に追加</para>
		/// </summary>
		private bool isLoaded = false;

		#endregion

		#region 列挙型

		/// <summary>
		/// 表示対象
		/// </summary>
		public enum TargetType
		{
			/// <summary> SF4D(通信中/通信不可)</summary>
			Sf4d = 0,
			/// <summary> SF インタフェースユニット</summary>
			IfModule = 1,
		}

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="type">表示対象種別</param>
		public P4002LigthCurtainInfo(TargetType type)
		{
			// InitializeComponent must run first, because every later line touches controls
			// created by the XAML: channelSelector and the tab items.
			InitializeComponent();

			// The selector only displays here. Its SelectedChannelChanged is routed to
			// ChannelSelectBtnClick, so picking a channel redraws the settings history for
			// whichever history radio button is checked.
			this.channelSelector.CanEdit = false;

			this.channelSelector.SelectedChannelChanged += this.ChannelSelectBtnClick;

			this.targetType = type;

			// Tab visibility is fixed here from the target and the connection status.
			// InitializeDialog may later collapse more tabs through function limits, but it only
			// ever collapses and never shows a tab hidden here.
			switch (this.targetType)
			{
				case P4002LigthCurtainInfo.TargetType.Sf4d:
					// GetConStatus is read once at construction. With ConStatus.Toko the Nyushako
					// and settings tabs are collapsed; both read data that InitializeDialog and
					// the settings-tab handler take from the Juko side.
					ConstUtil.TStruct.ConStatus conStatus = LightCurtainMem.GetConStatus();

					// 投光器のみ接続の場合、一部のタブを非表示にする
					if (conStatus == ConstUtil.TStruct.ConStatus.Toko)
					{
						this.tbTabLightCurtainInfo.Visibility = System.Windows.Visibility.Visible;
						this.tbTabIfModule.Visibility = System.Windows.Visibility.Collapsed;
						this.tbTabError.Visibility = System.Windows.Visibility.Visible;
						this.tbTabNyushako.Visibility = System.Windows.Visibility.Collapsed;
						this.tbTabSetting.Visibility = System.Windows.Visibility.Collapsed;
					}
					else
					{
						this.tbTabLightCurtainInfo.Visibility = System.Windows.Visibility.Visible;
						this.tbTabIfModule.Visibility = System.Windows.Visibility.Collapsed;
						this.tbTabError.Visibility = System.Windows.Visibility.Visible;
						this.tbTabNyushako.Visibility = System.Windows.Visibility.Visible;
						// The settings-history tab is made visible only in developer mode, and
						// even then the function limit checked in InitializeDialog can hide it
						// again.
						if (LightCurtainUtil.IsDeveloperMode == true)
						{
							this.tbTabSetting.Visibility = System.Windows.Visibility.Visible;
						}
						else
						{
							this.tbTabSetting.Visibility = System.Windows.Visibility.Collapsed;
						}
					}

					break;

				// For the interface unit only its own info tab and the error tab can be shown; the
				// light-curtain info, Nyushako and settings tabs are always collapsed.
				case P4002LigthCurtainInfo.TargetType.IfModule:
					this.tbTabLightCurtainInfo.Visibility = System.Windows.Visibility.Collapsed;
					this.tbTabIfModule.Visibility = System.Windows.Visibility.Visible;
					this.tbTabError.Visibility = System.Windows.Visibility.Visible;
					this.tbTabNyushako.Visibility = System.Windows.Visibility.Collapsed;
					this.tbTabSetting.Visibility = System.Windows.Visibility.Collapsed;
					break;
			}
		}

		/// <summary>
		/// This constructor neither builds the XAML controls nor sets targetType, which therefore
		/// keeps its default Sf4d (value 0), and none of the lists are created.
		/// </summary>
		private P4002LigthCurtainInfo()
		{
		}

		#endregion

		#region パブリックイベント

		/// <summary>
		/// ページ切り替えイベント
		/// </summary>
		public event Action<Page> ShowPage;

		/// <summary>
		/// ダイアログ切り替えイベント
		/// </summary>
		public event Action<Page> ShowDialog;

		#endregion

		#region パブリックプロパティ

		/// <summary>
		/// ページの未保存状態を取得する
		/// </summary>
		public bool IsPageModified
		{
			// このページに保存ボタンはない
			get { return false; }
		}

		/// <summary>
		/// 表示する最初のタブ
		/// </summary>
		public TabItem StartupTab { get; set; }

		#endregion

		#region パブリックメソッド

		/// <summary>
		/// 内容を保存する
		/// </summary>
		public bool SaveSettingData()
		{
			throw new Exception();
		}

		#endregion

		#region プライベートメソッド

		/// <summary>
		/// 初期化を行います。
		/// </summary>
		/// <returns>光カーテンからの情報取得の可否</returns>
		public bool InitializeDialog()
		{
			// A fresh GUID identifies this pause request. The same value goes to ProcRestart in
			// the finally block, so periodic communication resumes even when the read fails,
			// returns early or throws.
			string guid = Guid.NewGuid().ToString();

			// struct0x08List is created for both targets because the error tab reads it in either
			// mode. The other lists are created only inside the branch that fills them.
			this.struct0x08List = new List<Struct0x08>();

			try
			{
				// 定期通信を中止
				PeriodicProc.GetInstance().ProcPause(guid);

				if (this.targetType == P4002LigthCurtainInfo.TargetType.Sf4d)
				{
					// ローカル入光履歴応答電文リスト
					this.struct0x0AList = new List<Struct0x0A>();

					// ローカル受光モニタ応答電文リスト
					this.struct0x09List = new List<Struct0x09>();

					FunctionLimitUtil.FunctionLimitTypes limit;

					// エラー履歴タブ 機能制限対応
					limit = FunctionLimitUtil.FunctionEnabled("4110");
					// The function-limit checks run before the read on purpose. A tab hidden here
					// also turns off the matching flag passed to GetLightCurtainBasicInfo below,
					// so less data is requested.
					if (limit != FunctionLimitUtil.FunctionLimitTypes.Enable)
					{
						this.tbTabError.Visibility = System.Windows.Visibility.Collapsed;
					}

					// 履歴タブ 機能制限対応
					limit = FunctionLimitUtil.FunctionEnabled("4120");
					if (limit != FunctionLimitUtil.FunctionLimitTypes.Enable)
					{
						this.tbTabNyushako.Visibility = System.Windows.Visibility.Collapsed;
					}

					// 設定タブ 機能制限対応
					limit = FunctionLimitUtil.FunctionEnabled("4130");
					if (limit != FunctionLimitUtil.FunctionLimitTypes.Enable)
					{
						this.tbTabSetting.Visibility = System.Windows.Visibility.Collapsed;
					}

					// ローカル基本情報
					string methodName = new Func<bool, bool, bool, BackgroundWorker, bool>(new P4002BC().GetLightCurtainBasicInfo).Method.Name;
					// The MethodInfo is found by the delegate's method name plus the exact
					// parameter types, so the lookup follows a rename of GetLightCurtainBasicInfo.
					// If its parameter list changes without this Type array, GetMethod returns
					// null.
					MethodInfo mi = typeof(P4002BC).GetMethod(
						methodName,
						new Type[] { typeof(bool), typeof(bool), typeof(bool), typeof(BackgroundWorker) });

					// ローカル基本情報の読み込み
					bool ret = ProgressWindow.RunProgressWorkerSync(
						mi,
						(worker) => new P4002BC().GetLightCurtainBasicInfo(this.tbTabError.Visibility == System.Windows.Visibility.Visible,
						                                                   this.tbTabNyushako.Visibility == System.Windows.Visibility.Visible,
						                                                   this.tbTabNyushako.Visibility == System.Windows.Visibility.Visible,
						                                                   worker));

					// The read received the error-tab visibility as its first flag and the
					// Nyushako-tab visibility as both its second and third flags. A false result
					// shows the MM0000_04_00020 message and reports failure to the caller, with
					// the lists left empty.
					if (ret == false)
					{
						MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);

						return false;
					}

					// Connection status is read again after the read instead of reusing the
					// constructor's value, so the lists follow the current status.
					ConstUtil.TStruct.ConStatus conStatus = LightCurtainMem.GetConStatus();

					if (conStatus == ConstUtil.TStruct.ConStatus.Toko ||
					    conStatus == ConstUtil.TStruct.ConStatus.TokoJuko)
					{
						// Toko lockout entries are added first and Juko entries after them, so in
						// the TokoJuko case the error history lists all Toko channels' rows before
						// the Juko channels' rows.
						this.struct0x08List.AddRange(LightCurtainMem.GetStruct0x08(SendTarget.Toko, LightCurtainMem.GetProjectorChCount()));
					}

					if (conStatus == ConstUtil.TStruct.ConStatus.Juko ||
					    conStatus == ConstUtil.TStruct.ConStatus.TokoJuko)
					{
						this.struct0x08List.AddRange(LightCurtainMem.GetStruct0x08(SendTarget.Juko, LightCurtainMem.GetReceiverChCount()));
						// Only the Juko side supplies the 0x0A and 0x09 lists used by the Nyushako
						// tab. With ConStatus.Toko they stay empty, and that tab then shows its
						// no-history message.
						this.struct0x0AList.AddRange(LightCurtainMem.GetStruct0x0A());
						this.struct0x09List.AddRange(LightCurtainMem.GetStruct0x09());
					}
				}
				else
				{
					this.recvDataList01Juko = new List<Struct0x01>();

					this.recvDataList01Toko = new List<Struct0x01>();

					FunctionLimitUtil.FunctionLimitTypes limit;

					// エラー履歴タブ 機能制限対応
					limit = FunctionLimitUtil.FunctionEnabled("4210");
					if (limit != FunctionLimitUtil.FunctionLimitTypes.Enable)
					{
						this.tbTabError.Visibility = System.Windows.Visibility.Collapsed;
					}

					// ローカル基本情報
					string methodName = new Func<bool, BackgroundWorker, bool>(new P4002BC().GetInterfaceUnitBasicInfo).Method.Name;
					// This uses the same reflection lookup as the SF4D branch, matched to the
					// two-parameter GetInterfaceUnitBasicInfo. Here only the error-tab visibility
					// is passed as a flag.
					MethodInfo mi = typeof(P4002BC).GetMethod(
						methodName,
						new Type[] { typeof(bool), typeof(BackgroundWorker) });

					// ローカル基本情報の読み込み
					bool ret = ProgressWindow.RunProgressWorkerSync(
						mi, 
						(worker) => new P4002BC().GetInterfaceUnitBasicInfo(this.tbTabError.Visibility == System.Windows.Visibility.Visible,
						                                                    worker));
					if (ret == false)
					{
						MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);

						return false;
					}

					// The interface unit has its own status and its own channel counts
					// (GetIfUnitConStatus, GetIfUnitProjectorChCount, GetIfUnitReceiverChCount),
					// separate from the light-curtain ones used in the other branch.
					ConstUtil.TStruct.ConStatus conStatus = LightCurtainMem.GetIfUnitConStatus();

					if (conStatus == ConstUtil.TStruct.ConStatus.Toko ||
					    conStatus == ConstUtil.TStruct.ConStatus.TokoJuko)
					{
						// recvDataList01Toko gets one Struct0x01 per channel in channel order, so
						// index i holds channel i. SetIfModuleInfo later indexes it up to
						// MemoryData_TokoAllCH, so that count must not exceed the one used here.
						for (int i = 0; i < LightCurtainMem.GetIfUnitProjectorChCount(); i++)
						{
							this.recvDataList01Toko.Add(LightCurtainMem.GetStruct0x01(i, SendTarget.Toko));
						}

						this.struct0x08List.AddRange(LightCurtainMem.GetStruct0x08(SendTarget.Toko, LightCurtainMem.GetIfUnitProjectorChCount()));
					}

					if (conStatus == ConstUtil.TStruct.ConStatus.Juko ||
					    conStatus == ConstUtil.TStruct.ConStatus.TokoJuko)
					{
						for (int i = 0; i < LightCurtainMem.GetIfUnitReceiverChCount(); i++)
						{
							this.recvDataList01Juko.Add(LightCurtainMem.GetStruct0x01(i, SendTarget.Juko));
						}

						this.struct0x08List.AddRange(LightCurtainMem.GetStruct0x08(SendTarget.Juko, LightCurtainMem.GetIfUnitReceiverChCount()));
					}
				}
			}
			finally
			{
				// 定期通信を再開
				PeriodicProc.GetInstance().ProcRestart(guid);
			}

			// true means the read succeeded. A connection status outside Toko, Juko and TokoJuko
			// still returns true, but with empty lists.
			return true;
		}

		/// <summary>
		/// 光カーテン情報を表示します。
		/// </summary>
		private void ShowTab()
		{
			// The method picks what to rebuild from the selected tab item. A null selection, as
			// set briefly in Page_Loaded, matches no branch and does nothing. Selecting the
			// settings tab also matches nothing here.
			if (this.tbTabMain.SelectedItem == this.tbTabLightCurtainInfo)
			{
				this.lblVersion.Text = string.Empty;

				// グリッド列 0番目は ロード時に非表示に設定
				for (int i = 1; i <= 5; i++)
				{
					// Columns 1 to 5 carry the per-channel values. They are collapsed and
					// lblVersion is cleared before SetLightCurtainInfo reopens as many as there
					// are channels. The Count check skips columns the grid does not define.
					if (i < this.dgLightCurtainInfo.Columns.Count)
					{
						this.dgLightCurtainInfo.Columns[i].Visibility = System.Windows.Visibility.Collapsed;
					}
				}

				SetLightCurtainInfo();
			}
			else if (this.tbTabMain.SelectedItem == this.tbTabIfModule)
			{
				this.lblVersion.Text = string.Empty;

				// グリッド列 0番目は ロード時に非表示に設定
				for (int i = 1; i <= 5; i++)
				{
					// The interface-unit grid gets the same reset before SetIfModuleInfo sets the
					// version label and reopens columns for its channel count.
					if (i < this.dgIfModuleInfo.Columns.Count)
					{
						this.dgIfModuleInfo.Columns[i].Visibility = System.Windows.Visibility.Collapsed;
					}
				}

				SetIfModuleInfo();
			}
			else if (this.tbTabMain.SelectedItem == this.tbTabError)
			{
				if (this.targetType == P4002LigthCurtainInfo.TargetType.Sf4d)
				{
					// 非同期で処理を行う
					this.Dispatcher.BeginInvoke(
						new Action(
							() => { this.SetLightCurtainErrorHistory(); }),
						DispatcherPriority.Background);
				}
				else
				{
					this.Dispatcher.BeginInvoke(
						new Action(
							() => { this.SetIfModuleErrorHistory(); }),
						DispatcherPriority.Background);
				}
			}
			else if (this.tbTabMain.SelectedItem == this.tbTabNyushako)
			{
				// ロックアウト中の場合のメッセージを表示する
				if (LightCurtainMem.IsLockout() == true)
				{
					// While LightCurtainMem reports lockout, only the MM0000_04_00070 message
					// appears. The Nyushako grid is not rebuilt and keeps whatever it showed
					// before.
					MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00070, MessageBoxExButton.OK, MessageBoxExImage.Error);
				}
				else
				{
					this.Dispatcher.BeginInvoke(
						new Action(
							() => { this.SetLightCurtainNyushakoHistory(); }),
						DispatcherPriority.Background);
				}
			}
		}

		/// <summary>
		/// 通電開始時刻を基準に相対時刻を求める
		/// </summary>
		/// <param name="timeInfo">履歴の時間</param>
		/// <param name="onTime">通電時間</param>
		/// <param name="pcTime">PC時間</param>
		/// <returns>相対時刻</returns>
		private DateTimeInfo CalDateTime(DateTimeInfo timeInfo, DateTimeInfo onTime, DateTime pcTime)
		{
			// PC時間から通電時間を引いて通電開始時刻を求める
			TimeSpan onTimeSpan = onTime.Date - DateTime.MinValue;
			// Both DateTimeInfo values hold durations stored as offsets from DateTime.MinValue.
			// Example: onTime = MinValue + 2 h and pcTime = 10:00 give a start of 08:00, and a
			// history time of MinValue + 30 min then becomes 08:30.
			DateTime startTime = pcTime - onTimeSpan;

			TimeSpan historySpan = timeInfo.Date - DateTime.MinValue;

			DateTimeInfo retValue = new DateTimeInfo();
			retValue.Date = startTime + historySpan;

			return retValue;
		}

		/// <summary>
		/// 接続状態に応じた光カーテンの通電時間を取得する
		/// </summary>
		/// <param name="struct0x02">光カーテン情報</param>
		/// <returns>通電時間 取得できない場合はnull</returns>
		private DateTimeInfo GetLightCurtainTime(Struct0x02 struct0x02)
		{
			// ConStatus 1 returns TokoTimeInfo and 2 or 3 return JukoTimeInfo. Any other value
			// returns null, which GetElapsedTime turns into an empty string.
			switch (struct0x02.ConStatus)
			{
				// 投光器のみ
				case 1:
					return struct0x02.TokoTimeInfo;

				// 受光器のみ、投受光器
				case 2:
				case 3:
					return struct0x02.JukoTimeInfo;

				default:
					return null;
			}
		}

		/// <summary>
		/// 経過時間の表示文字列を取得する
		/// </summary>
		/// <param name="lightCurtainTime">通電時間</param>
		/// <returns>経過時間 ※取得できない場合は空文字列を返します。</returns>
		private string GetElapsedTime(DateTimeInfo lightCurtainTime)
		{
			if (lightCurtainTime == null)
			{
				return string.Empty;
			}

			// The duration is the offset from DateTime.MinValue, split into days, hours, minutes
			// and seconds for the CM4002_00_00020 format. For example, MinValue + 1 day 2 h 3 min
			// 4 s supplies 1, 2, 3 and 4.
			TimeSpan elapsed = lightCurtainTime.Date - DateTime.MinValue;

			return string.Format(Common.Properties.Resources.CM4002_00_00020, elapsed.Days, elapsed.Hours, elapsed.Minutes, elapsed.Seconds);
		}

		/// <summary>
		/// 対象のローカル光カーテン情報を表示する
		/// </summary>
		private void SetLightCurtainInfo()
		{
			// lblTabNyushakoOnTime is filled here from the same Struct0x02, so that label is
			// refreshed only when this info tab is shown.
			Struct0x02 struct0x02 = LightCurtainMem.GetStruct0x02();

			this.lblTabNyushakoOnTime.Text = this.GetElapsedTime(this.GetLightCurtainTime(struct0x02));

			// TokoAllCH and JukoAllCH only decide how many CH columns become visible. The row
			// values themselves are filled per GetProjectorChCount and GetReceiverChCount.
			int tokoCh = struct0x02.TokoAllCH;
			int jukoCh = struct0x02.JukoAllCH;

			ObservableCollection<IFUnitInfo> items = new ObservableCollection<IFUnitInfo>();

			// 型式（投光器）
			IFUnitInfo info = new IFUnitInfo();
			info.Title = string.Format("{0} : {1}", Common.Properties.Resources.CM4002_00_20010, Common.Properties.Resources.CM4002_00_10010);
			// IntFlag alternates true, false over the six rows (model, version and serial for
			// Toko, then the same for Juko), which the row-background toggle uses.
			info.IntFlag = true;
			for (int ch = 0; ch < LightCurtainMem.GetProjectorChCount(); ch++)
			{
				Struct0x03 struct0x03 = LightCurtainMem.GetStruct0x03(ch, SendTarget.Toko);

				info.SetChValue(this.GetModelName(struct0x03.KishuCode, struct0x03.PitchType, struct0x03.KojikuSu), ch);
			}
			items.Add(info);

			// バージョン（投光器）
			info = new IFUnitInfo();
			info.Title = string.Format("{0} : {1}", Common.Properties.Resources.CM4002_00_20010, Common.Properties.Resources.CM4002_00_10020);
			info.IntFlag = false;
			for (int ch = 0; ch < LightCurtainMem.GetProjectorChCount(); ch++)
			{
				Struct0x03 struct0x03 = LightCurtainMem.GetStruct0x03(ch, SendTarget.Toko);
				// A version is shown with a dot only when it is exactly four characters, for
				// example "0102" becomes "01.02". Any other length shows "-".
				if (struct0x03.Ver.Length == 4)
				{
					info.SetChValue(struct0x03.Ver.Insert(2, "."), ch);
				}
				else
				{
					info.SetChValue("-", ch);
				}
			}
			items.Add(info);

			// シリアル番号（投光器）
			info = new IFUnitInfo();
			info.Title = string.Format("{0} : {1}", Common.Properties.Resources.CM4002_00_20010, Common.Properties.Resources.CM4002_00_10030);
			info.IntFlag = true;
			for (int ch = 0; ch < LightCurtainMem.GetProjectorChCount(); ch++)
			{
				Struct0x03 struct0x03 = LightCurtainMem.GetStruct0x03(ch, SendTarget.Toko);
				// Serial numbers are copied unchanged here. The interface-unit tab, by contrast,
				// turns "000000" into "-".
				info.SetChValue(struct0x03.SerialNo, ch);
			}
			items.Add(info);

			// 型式（受光器）
			info = new IFUnitInfo();
			info.Title = string.Format("{0} : {1}", Common.Properties.Resources.CM4002_00_20020, Common.Properties.Resources.CM4002_00_10010);
			info.IntFlag = false;
			for (int ch = 0; ch < LightCurtainMem.GetReceiverChCount(); ch++)
			{
				Struct0x03 struct0x03 = LightCurtainMem.GetStruct0x03(ch, SendTarget.Juko);

				info.SetChValue(this.GetModelName(struct0x03.KishuCode, struct0x03.PitchType, struct0x03.KojikuSu), ch);
			}
			items.Add(info);

			// バージョン（受光器）
			info = new IFUnitInfo();
			info.Title = string.Format("{0} : {1}", Common.Properties.Resources.CM4002_00_20020, Common.Properties.Resources.CM4002_00_10020);
			info.IntFlag = true;
			for (int ch = 0; ch < LightCurtainMem.GetReceiverChCount(); ch++)
			{
				Struct0x03 struct0x03 = LightCurtainMem.GetStruct0x03(ch, SendTarget.Juko);
				if (struct0x03.Ver.Length == 4)
				{
					info.SetChValue(struct0x03.Ver.Insert(2, "."), ch);
				}
				else
				{
					info.SetChValue("-", ch);
				}
			}
			items.Add(info);

			// シリアル番号（受光器）
			info = new IFUnitInfo();
			info.Title = string.Format("{0} : {1}", Common.Properties.Resources.CM4002_00_20020, Common.Properties.Resources.CM4002_00_10030);
			info.IntFlag = false;
			for (int ch = 0; ch < LightCurtainMem.GetReceiverChCount(); ch++)
			{
				Struct0x03 struct0x03 = LightCurtainMem.GetStruct0x03(ch, SendTarget.Juko);
				info.SetChValue(struct0x03.SerialNo, ch);
			}
			items.Add(info);

			// The collection is filled completely before it is bound, so the grid receives all six
			// rows in a single assignment.
			this.dgLightCurtainInfo.ItemsSource = items;

			// chCount is the larger side's count. For example, 3 Toko and 2 Juko channels show
			// columns 1 to 3 and collapse columns 4 and 5.
			int chCount = tokoCh > jukoCh ? tokoCh : jukoCh;

			// グリッド列 表示設定
			for (int ch = 1; ch <= 5; ch++)
			{
				// Columns[1] to Columns[5] are indexed here without a Count check, so the grid
				// must define at least six columns. Each header element then copies the visibility
				// of its column.
				if (ch <= chCount)
				{
					this.dgLightCurtainInfo.Columns[ch].Visibility = System.Windows.Visibility.Visible;
				}
				else
				{
					this.dgLightCurtainInfo.Columns[ch].Visibility = System.Windows.Visibility.Collapsed;
				}

				// ヘッダーグリッド列 表示設定
				if (ch == 1)
				{
					// ローカル光カーテン情報CH1
					this.headerCh1.Visibility = this.dgLightCurtainInfo.Columns[ch].Visibility;
				}

				if (ch == 2)
				{
					// ローカル光カーテン情報CH2
					this.headerCh2.Visibility = this.dgLightCurtainInfo.Columns[ch].Visibility;
				}

				if (ch == 3)
				{
					// ローカル光カーテン情報CH3
					this.headerCh3.Visibility = this.dgLightCurtainInfo.Columns[ch].Visibility;
				}

				if (ch == 4)
				{
					// ローカル光カーテン情報CH4
					this.headerCh4.Visibility = this.dgLightCurtainInfo.Columns[ch].Visibility;
				}

				if (ch == 5)
				{
					// ローカル光カーテン情報CH5
					this.headerCh5.Visibility = this.dgLightCurtainInfo.Columns[ch].Visibility;
				}
			}
		}

		/// <summary>
		/// ローカルSFインタフェースユニット情報を表示する
		/// </summary>
		private void SetIfModuleInfo()
		{
			Struct0x02 struct0x02 = LightCurtainMem.GetStruct0x02();

			// IFVer gets a dot after its first two characters, for example "0203" becomes "02.03".
			// Insert needs the string to have at least two characters.
			this.lblVersion.Text = struct0x02.IFVer.Insert(2, ".");

			FunctionLimitUtil.FunctionLimitTypes limit1;
			FunctionLimitUtil.FunctionLimitTypes limit2;

			// When IsIfUnitInitialized returns false, the grid is filled from the Struct0x01 lists
			// and the initialize button is enabled. When it returns true, the grid is emptied, the
			// no-data overlay is shown, the button is disabled and the error tab is hidden.
			if (LightCurtainMem.IsIfUnitInitialized() == false)
			{
				this.recIfModuleInfoNotData.Visibility = Visibility.Collapsed;

				// 初期化ボタン
				this.buttonIfModuleInitialize.IsEnabled = true;

				// The MemoryData_ counts bound both the loops and the visible columns.
				// recvDataList01Toko and recvDataList01Juko must already hold at least that many
				// entries from InitializeDialog, which must have run before this tab is shown.
				int tokoCh = struct0x02.MemoryData_TokoAllCH;
				int jukoCh = struct0x02.MemoryData_JukoAllCH;

				ObservableCollection<IFUnitInfo> items = new ObservableCollection<IFUnitInfo>();

				// 型式（投光器）
				IFUnitInfo info = new IFUnitInfo();
				info.Title = string.Format("{0} : {1}", Common.Properties.Resources.CM4002_00_20010, Common.Properties.Resources.CM4002_00_10010);
				info.IntFlag = true;
				for (int ch = 0; ch < tokoCh; ch++)
				{
					info.SetChValue(this.GetModelName(this.recvDataList01Toko[ch].KishuCode,
					                                  this.recvDataList01Toko[ch].PitchType,
					                                  this.recvDataList01Toko[ch].KojikuSu), ch);
				}
				items.Add(info);

				// バージョン（投光器）
				info = new IFUnitInfo();
				info.Title = string.Format("{0} : {1}", Common.Properties.Resources.CM4002_00_20010, Common.Properties.Resources.CM4002_00_10020);
				info.IntFlag = false;
				for (int ch = 0; ch < tokoCh; ch++)
				{
					if (this.recvDataList01Toko[ch].Ver.Length == 4)
					{
						info.SetChValue(this.recvDataList01Toko[ch].Ver.Insert(2, "."), ch);
					}
					else
					{
						info.SetChValue("-", ch);
					}
				}
				items.Add(info);

				// シリアル番号（投光器）
				info = new IFUnitInfo();
				info.Title = string.Format("{0} : {1}", Common.Properties.Resources.CM4002_00_20010, Common.Properties.Resources.CM4002_00_10030);
				info.IntFlag = true;
				for (int ch = 0; ch < tokoCh; ch++)
				{
					// A serial of "000000" is shown as "-"; any other serial is shown unchanged.
					info.SetChValue(this.recvDataList01Toko[ch].SerialNo != "000000" ? this.recvDataList01Toko[ch].SerialNo : "-", ch);
				}
				items.Add(info);

				// 型式（受光器）
				info = new IFUnitInfo();
				info.Title = string.Format("{0} : {1}", Common.Properties.Resources.CM4002_00_20020, Common.Properties.Resources.CM4002_00_10010);
				info.IntFlag = false;
				for (int ch = 0; ch < jukoCh; ch++)
				{
					info.SetChValue(this.GetModelName(this.recvDataList01Juko[ch].KishuCode,
					                                  this.recvDataList01Juko[ch].PitchType,
					                                  this.recvDataList01Juko[ch].KojikuSu), ch);
				}
				items.Add(info);

				// バージョン（受光器）
				info = new IFUnitInfo();
				info.Title = string.Format("{0} : {1}", Common.Properties.Resources.CM4002_00_20020, Common.Properties.Resources.CM4002_00_10020);
				info.IntFlag = true;
				for (int ch = 0; ch < jukoCh; ch++)
				{
					if (this.recvDataList01Juko[ch].Ver.Length == 4)
					{
						info.SetChValue(this.recvDataList01Juko[ch].Ver.Insert(2, "."), ch);
					}
					else
					{
						info.SetChValue("-", ch);
					}
				}
				items.Add(info);

				// シリアル番号（受光器）
				info = new IFUnitInfo();
				info.Title = string.Format("{0} : {1}", Common.Properties.Resources.CM4002_00_20020, Common.Properties.Resources.CM4002_00_10030);
				info.IntFlag = false;
				for (int ch = 0; ch < jukoCh; ch++)
				{
					info.SetChValue(this.recvDataList01Juko[ch].SerialNo != "000000" ? this.recvDataList01Juko[ch].SerialNo : "-", ch);
				}
				items.Add(info);

				this.dgIfModuleInfo.ItemsSource = items;

				int chCount = tokoCh > jukoCh ? tokoCh : jukoCh;

				// グリッド列 表示設定
				for (int ch = 1; ch <= 5; ch++)
				{
					if (ch <= chCount)
					{
						this.dgIfModuleInfo.Columns[ch].Visibility = System.Windows.Visibility.Visible;
					}
					else
					{
						this.dgIfModuleInfo.Columns[ch].Visibility = System.Windows.Visibility.Collapsed;
					}

					// ヘッダーグリッド列 表示設定
					if (ch == 1)
					{
						// ローカル光カーテン情報（IFインタフェースユニット）CH1
						this.IfModuleheaderCh1.Visibility = this.dgIfModuleInfo.Columns[ch].Visibility;
					}

					if (ch == 2)
					{
						// ローカル光カーテン情報（IFインタフェースユニット）CH2
						this.IfModuleheaderCh2.Visibility = this.dgIfModuleInfo.Columns[ch].Visibility;
					}

					if (ch == 3)
					{
						// ローカル光カーテン情報（IFインタフェースユニット）CH3
						this.IfModuleheaderCh3.Visibility = this.dgIfModuleInfo.Columns[ch].Visibility;
					}

					if (ch == 4)
					{
						// ローカル光カーテン情報（IFインタフェースユニット）CH4
						this.IfModuleheaderCh4.Visibility = this.dgIfModuleInfo.Columns[ch].Visibility;
					}

					if (ch == 5)
					{
						// ローカル光カーテン情報（IFインタフェースユニット）CH5
						this.IfModuleheaderCh5.Visibility = this.dgIfModuleInfo.Columns[ch].Visibility;
					}
				}
			}
			else
			{
				// Emptying ItemsSource and showing all five headers leaves a blank CH1 to CH5
				// frame behind recIfModuleInfoNotData.
				this.dgIfModuleInfo.ItemsSource = null;
				this.IfModuleheaderCh1.Visibility = Visibility.Visible;
				this.IfModuleheaderCh2.Visibility = Visibility.Visible;
				this.IfModuleheaderCh3.Visibility = Visibility.Visible;
				this.IfModuleheaderCh4.Visibility = Visibility.Visible;
				this.IfModuleheaderCh5.Visibility = Visibility.Visible;
				this.recIfModuleInfoNotData.Visibility = Visibility.Visible;

				// 初期化ボタン
				this.buttonIfModuleInitialize.IsEnabled = false;

				// エラー履歴を表示しないように変更する
				this.tbTabError.Visibility = System.Windows.Visibility.Collapsed;
			}
			
			// 機能制限対応
			limit1 = FunctionLimitUtil.FunctionEnabled("4220");
			// The protect group is hidden only when neither function limit is Enable.
			// Visibility.Hidden keeps the group's layout space, unlike Collapsed.
			limit2 = FunctionLimitUtil.FunctionEnabled("4230");
			if (limit1 != FunctionLimitUtil.FunctionLimitTypes.Enable &&
			    limit2 != FunctionLimitUtil.FunctionLimitTypes.Enable)
			{
				// 非表示
				this.stackProtectGroup.Visibility = Visibility.Hidden;
			}

			// Each check box mirrors one protect byte of Struct0x02 and is checked only when that
			// byte equals ProtectModes.On. GetStruct0x02 is called anew for each box, so after
			// UpdateStruct0x02 the refreshed values appear. btnCopyProtectChange_Click reads these
			// boxes back.
			if (LightCurtainMem.GetStruct0x02().ProtectWrite == (byte)ConstUtil.TStruct.ProtectModes.On)
			{
				// チェック設定
				this.protectWriteChk.IsChecked = true;
			}
			else
			{
				// チェック解除
				this.protectWriteChk.IsChecked = false;
			}

			if (LightCurtainMem.GetStruct0x02().ProtectRead == (byte)ConstUtil.TStruct.ProtectModes.On)
			{
				// チェック設定
				this.protectReadChk.IsChecked = true;
			}
			else
			{
				// チェック解除
				this.protectReadChk.IsChecked = false;
			}

			if (LightCurtainMem.GetStruct0x02().ProtectInitialize == (byte)ConstUtil.TStruct.ProtectModes.On)
			{
				// チェック設定
				this.protectInitializeChk.IsChecked = true;
			}
			else
			{
				// チェック解除
				this.protectInitializeChk.IsChecked = false;
			}

			if (LightCurtainMem.GetStruct0x02().ProtectPcWrite == (byte)ConstUtil.TStruct.ProtectModes.On)
			{
				// チェック設定
				this.protectPcWriteChk.IsChecked = true;
			}
			else
			{
				// チェック解除
				this.protectPcWriteChk.IsChecked = false;
			}
		}

		/// <summary>
		/// モデル名を取得する
		/// </summary>
		/// <param name="kishuCode">型式コード(6桁の10進数)</param>
		/// <param name="pitchType">ピッチタイプ</param>
		/// <param name="kojikuSu">光軸数</param>
		/// <returns>モデル名 ※取得できない場合は空文字列を返します。</returns>
		private string GetModelName(string kishuCode, string pitchType, int kojikuSu)
		{
			string retValue = string.Empty;

			// kishuCode needs at least six characters, or the result stays empty. The first four
			// characters, pitchType and kojikuSu form the base, and characters 5 and 6 are
			// appended unless they are "00". For example, "123405", "P", 24 gives "1234-P24-05",
			// and "123400" gives "1234-P24".
			if (kishuCode.Length >= 6)
			{
				retValue = string.Format("{0}-{1}{2}", kishuCode.Substring(0, 4), pitchType, kojikuSu);

				string lastValue = kishuCode.Substring(4, 2);
				if (lastValue != "00")
				{
					retValue += "-" + lastValue;
				}
			}

			return retValue;
		}

		/// <summary>
		/// ローカルエラー履歴を設定する
		/// </summary>
		private void SetLightCurtainErrorHistory()
		{
			// ItemsSource is cleared first, so a rebuild that finds no entries leaves the grid
			// empty instead of showing the previous list.
			this.dgErrorHistory.ItemsSource = null;

			ObservableCollection<ErrorHistory> errorHistories = new ObservableCollection<ErrorHistory>();

			// 履歴情報をリストへ格納する
			foreach (Struct0x08 item in this.struct0x08List)
			{
				// Each Struct0x08 contributes up to five rows, read in the order Now, Before1,
				// Before2, Before3, Before4. CreateErrorHistory returns null for empty slots and
				// for code 0xff, and those are skipped.
				ErrorHistory history = null;

				// ロックアウトコード履歴(NOW)
				history = this.CreateErrorHistory(item.TokoJuko, item.CH, item.Now.LockOutCode, item.Now);
				if (history != null)
				{
					errorHistories.Add(history);
				}

				// ロックアウトコード履歴(Before1)
				history = this.CreateErrorHistory(item.TokoJuko, item.CH, item.Before1.LockOutCode, item.Before1);
				if (history != null)
				{
					errorHistories.Add(history);
				}

				// ロックアウトコード履歴(Before2)
				history = this.CreateErrorHistory(item.TokoJuko, item.CH, item.Before2.LockOutCode, item.Before2);
				if (history != null)
				{
					errorHistories.Add(history);
				}

				// ロックアウトコード履歴(Before3)
				history = this.CreateErrorHistory(item.TokoJuko, item.CH, item.Before3.LockOutCode, item.Before3);
				if (history != null)
				{
					errorHistories.Add(history);
				}

				// ロックアウトコード履歴(Before4)
				history = this.CreateErrorHistory(item.TokoJuko, item.CH, item.Before4.LockOutCode, item.Before4);
				if (history != null)
				{
					errorHistories.Add(history);
				}
			}

			// エラー列がない場合は、「エラー・履歴はありません」を表示する
			if (errorHistories.Count == 0)
			{
				// With no rows, the message grid is shown and the detail and export buttons are
				// disabled. They are enabled again only when a later rebuild finds rows.
				this.gridNotErrorMessage.Visibility = Visibility.Visible;

				// 「詳細表示」「出力」ボタンは非活性にする
				this.btnErrorDetail.IsEnabled = false;
				this.btnErrorExport.IsEnabled = false;
			}
			else
			{
				this.gridNotErrorMessage.Visibility = Visibility.Collapsed;

				// 「詳細表示」「出力」ボタンは活性にする
				this.btnErrorDetail.IsEnabled = true;
				this.btnErrorExport.IsEnabled = true;

				this.dgErrorHistory.ItemsSource = errorHistories;

				// ソート用
				this.dgErrorHistory.SelectedIndex = 0;

				// Setting SelectedIndex to 0 selects the first row, so the detail button works
				// without a click. ItemsSource is then read back and cast only to scroll that
				// first row into view.
				if (dgErrorHistory.ItemsSource != null)
				{
					errorHistories = (ObservableCollection<ErrorHistory>)this.dgErrorHistory.ItemsSource;

					if (errorHistories.Count > 0)
					{
						this.dgErrorHistory.ScrollIntoView(errorHistories[0]);
					}
				}
			}
		}

		/// <summary>
		/// ローカルエラー履歴を設定する
		/// </summary>
		private void SetIfModuleErrorHistory()
		{
			// Rows are built exactly as in SetLightCurtainErrorHistory from the same
			// struct0x08List. Here, though, the detail and export buttons keep their current state
			// whatever the row count.
			this.dgErrorHistory.ItemsSource = null;

			ObservableCollection<ErrorHistory> errorHistories = new ObservableCollection<ErrorHistory>();

			// 履歴情報をリストへ格納する
			foreach (Struct0x08 item in this.struct0x08List)
			{
				ErrorHistory history = null;

				// ロックアウトコード履歴(NOW)
				history = this.CreateErrorHistory(item.TokoJuko, item.CH, item.Now.LockOutCode, item.Now);
				if (history != null)
				{
					errorHistories.Add(history);
				}

				// ロックアウトコード履歴(Before1)
				history = this.CreateErrorHistory(item.TokoJuko, item.CH, item.Before1.LockOutCode, item.Before1);
				if (history != null)
				{
					errorHistories.Add(history);
				}

				// ロックアウトコード履歴(Before2)
				history = this.CreateErrorHistory(item.TokoJuko, item.CH, item.Before2.LockOutCode, item.Before2);
				if (history != null)
				{
					errorHistories.Add(history);
				}

				// ロックアウトコード履歴(Before3)
				history = this.CreateErrorHistory(item.TokoJuko, item.CH, item.Before3.LockOutCode, item.Before3);
				if (history != null)
				{
					errorHistories.Add(history);
				}

				// ロックアウトコード履歴(Before4)
				history = this.CreateErrorHistory(item.TokoJuko, item.CH, item.Before4.LockOutCode, item.Before4);
				if (history != null)
				{
					errorHistories.Add(history);
				}
			}

			// エラー列がない場合は、「エラー・履歴はありません」を表示する
			if (errorHistories.Count == 0)
			{
				this.gridNotErrorMessage.Visibility = Visibility.Visible;
			}
			else
			{
				this.gridNotErrorMessage.Visibility = Visibility.Collapsed;
				this.dgErrorHistory.ItemsSource = errorHistories;

				// ソート用
				this.dgErrorHistory.SelectedIndex = 0;

				if (dgErrorHistory.ItemsSource != null)
				{
					errorHistories = (ObservableCollection<ErrorHistory>)this.dgErrorHistory.ItemsSource;

					if (errorHistories.Count > 0)
					{
						this.dgErrorHistory.ScrollIntoView(errorHistories[0]);
					}
				}
			}
		}

		/// <summary>
		/// エラーリストのアイテムを作成する
		/// </summary>
		/// <param name="tokoJuko">投受光器情報</param>
		/// <param name="ch">CH</param>
		/// <param name="lockOutCode">エラーコード</param>
		/// <param name="lockOutHistory">ロックアウト履歴オブジェクト</param>
		/// <returns>エラー情報 履歴が存在しない場合はnull</returns>
		private ErrorHistory CreateErrorHistory(SendTarget tokoJuko, byte ch, byte lockOutCode, LockOutHistory lockOutHistory)
		{
			ErrorHistory retValue = null;

			// 履歴が存在しない場合はnullを返す
			if (lockOutHistory.IsNotHistory == true)
			{
				// A slot flagged IsNotHistory yields null before its code is looked at. A code of
				// 0xff also yields null, because retValue is then never created.
				return null;
			}
			

			if (lockOutCode != 0xff)
			{
				retValue = new ErrorHistory();

				string code;

				// Exactly one of Toko and Juko holds "CH n" and the other holds "-". ErrorDetail
				// relies on this to pick "toko" or "juko" again. The zero-based ch is shown one
				// higher, so ch 0 becomes "CH1".
				if (tokoJuko == SendTarget.Toko)
				{
					retValue.Toko = string.Format("CH{0}", ch + 1);
					retValue.Juko = "-";

					// 表示対象
					retValue.Target = Common.Properties.Resources.CM4002_00_20010;

					retValue.CH = retValue.Toko;

					code = "toko";
				}
				else
				{
					retValue.Toko = "-";
					retValue.Juko = string.Format("CH{0}", ch + 1);

					// 表示対象
					retValue.Target = Common.Properties.Resources.CM4002_00_20020;

					retValue.CH = retValue.Juko;

					code = "juko";
				}

				// エラーコード
				retValue.Code = lockOutCode.ToString();

				// The master is looked up by the code in decimal, for example 0x12 as "18",
				// together with the side string. Without a match, DisplayCode and Content stay
				// null.
				ErrorMaster errorMaster = ErrorMasterXml.GetData(lockOutCode.ToString(), code);
				if (errorMaster != null)
				{
					// エラー表示コード
					retValue.DisplayCode = errorMaster.DisplayCode;

					// 詳細
					retValue.Content = errorMaster.Content;
				}
			}

			return retValue;
		}

		/// <summary>
		/// ローカル入光履歴を設定する
		/// </summary>
		private void SetLightCurtainNyushakoHistory()
		{
			this.dgNyushakoHistory.ItemsSource = null;

			// onTimeInfo is chosen by ConStatus through GetLightCurtainTime and is null for a
			// status outside 1 to 3. Every row below is timed against it.
			Struct0x02 struct0x02 = LightCurtainMem.GetStruct0x02();

			// 入光電源投入経過時間
			// 画面に表示する「経過時間」と「時:分:秒」を利用して求めた通電開始時間を利用して相対的な投入時間を求める
			DateTimeInfo onTimeInfo = this.GetLightCurtainTime(struct0x02);

			ObservableCollection<NyushakoHistory> items = new ObservableCollection<NyushakoHistory>();

			// 表示用のリストを作成する
			foreach (Struct0x0A item in this.struct0x0AList)
			{
				// Each Struct0x0A gives up to five rows through CreateNyushakoHistory, and each
				// Struct0x09 gives up to five through CreateNyukoHistory, so all 0x0A rows come
				// before all 0x09 rows. DateTime.Now is read anew for every call, so each row is
				// placed against the clock at its own call.
				NyushakoHistory history = null;

				// 投光器未遮光(NOW)
				history = this.CreateNyushakoHistory(item.Now.NyushakoStatus, item.CH, item.Now, onTimeInfo, DateTime.Now);
				if (history != null)
				{
					items.Add(history);
					history = null;
				}

				// 投光器未遮光(Before1)
				history = this.CreateNyushakoHistory(item.Before1.NyushakoStatus, item.CH, item.Before1, onTimeInfo, DateTime.Now);
				if (history != null)
				{
					items.Add(history);
					history = null;
				}

				// 投光器未遮光(Before2)
				history = this.CreateNyushakoHistory(item.Before2.NyushakoStatus, item.CH, item.Before2, onTimeInfo, DateTime.Now);
				if (history != null)
				{
					items.Add(history);
					history = null;
				}

				// 投光器未遮光(Before3)
				history = this.CreateNyushakoHistory(item.Before3.NyushakoStatus, item.CH, item.Before3, onTimeInfo, DateTime.Now);
				if (history != null)
				{
					items.Add(history);
					history = null;
				}

				// 投光器未遮光(Before4)
				history = this.CreateNyushakoHistory(item.Before4.NyushakoStatus, item.CH, item.Before4, onTimeInfo, DateTime.Now);
				if (history != null)
				{
					items.Add(history);
				}
			}

			// 表示用のリストを作成する
			foreach (Struct0x09 item in this.struct0x09List)
			{
				NyushakoHistory history = null;

				// 受光器入光(NOW)
				history = this.CreateNyukoHistory(item.Now.NyushakoStatus, item.CH, item.Now, onTimeInfo, DateTime.Now);
				if (history != null)
				{
					items.Add(history);
					history = null;
				}

				// 受光器入光(Before1)
				history = this.CreateNyukoHistory(item.Before1.NyushakoStatus, item.CH, item.Before1, onTimeInfo, DateTime.Now);
				if (history != null)
				{
					items.Add(history);
					history = null;
				}

				// 受光器入光(Before2)
				history = this.CreateNyukoHistory(item.Before2.NyushakoStatus, item.CH, item.Before2, onTimeInfo, DateTime.Now);
				if (history != null)
				{
					items.Add(history);
					history = null;
				}

				// 受光器入光(Before3)
				history = this.CreateNyukoHistory(item.Before3.NyushakoStatus, item.CH, item.Before3, onTimeInfo, DateTime.Now);
				if (history != null)
				{
					items.Add(history);
				}

				// 受光器入光(Before4)
				history = this.CreateNyukoHistory(item.Before4.NyushakoStatus, item.CH, item.Before4, onTimeInfo, DateTime.Now);
				if (history != null)
				{
					items.Add(history);
					history = null;
				}
			}

			// 入光列がない場合は、「入光履歴はありません」を表示する
			if (items.Count == 0)
			{
				// With no rows, the grid stays empty from the clearing at the start and the
				// message grid is shown.
				this.gridNotNyushakoMessage.Visibility = Visibility.Visible;
			}
			else
			{
				this.gridNotNyushakoMessage.Visibility = Visibility.Collapsed;
				this.dgNyushakoHistory.ItemsSource = items;

				if (dgNyushakoHistory.ItemsSource != null)
				{
					items = (ObservableCollection<NyushakoHistory>)this.dgNyushakoHistory.ItemsSource;

					if (items.Count > 0)
					{
						this.dgNyushakoHistory.ScrollIntoView(items[0]);
					}
				}
			}
		}

		/// <summary>
		/// 入光履歴を作成します。
		/// </summary>
		/// <param name="status">投光器未遮光状態</param>
		/// <param name="ch">CH</param>
		/// <param name="nyushakoHistory">入光履歴</param>
		/// <param name="onTime">通電時間</param>
		/// <param name="pcTime">入光した時のPC時間</param>
		/// <returns>入光履歴 履歴が存在しない場合はnull</returns>
		private NyushakoHistory CreateNyushakoHistory(byte status, byte ch, Structure.Com.NyushakoHistory nyushakoHistory, DateTimeInfo onTime, DateTime pcTime)
		{
			// The row object is built before the IsNotHistory test, and that test then discards it
			// by returning null.
			NyushakoHistory history = new NyushakoHistory();
			DateTimeInfo setTime = nyushakoHistory.TimeInfo;

			// 履歴が存在しない場合はnullを返す
			if (nyushakoHistory.IsNotHistory == true)
			{
				return null;
			}

			// 通電時間後に入光した場合
			if (onTime.CompareTo(setTime) == -1)
			{
				// When onTime.CompareTo(setTime) returns -1, the fixed dash text is shown.
				// Otherwise CalDateTime turns the entry into a clock time derived from the PC time
				// and the power-on duration.
				history.Time = "-------";
			}
			else
			{
				// 相対時間を求める
				DateTimeInfo relativeTime = this.CalDateTime(setTime, onTime, pcTime);

				history.Time = relativeTime.ToString();
			}


			// CH
			history.CH = string.Format("{0}", ch + 1);


			// Status 0 gets the CM4002_00_30010 text and every other value gets CM4002_00_30020,
			// so every non-empty entry becomes a row.
			if (status == 0)
			{
				// 投光器遮光⇒未遮光の場合
				history.Content = Common.Properties.Resources.CM4002_00_30010;
			}
			else
			{
				// 投光器未遮光⇒遮光の場合
				history.Content = Common.Properties.Resources.CM4002_00_30020;
			}

			return history;
		}

		/// <summary>
		/// 入光履歴を作成します。
		/// </summary>
		/// <param name="status">受光器入光状態</param>
		/// <param name="ch">CH</param>
		/// <param name="nyushakoHistory">入光履歴</param>
		/// <param name="onTime">通電時間</param>
		/// <param name="pcTime">入光した時のPC時間</param>
		/// <returns>入光履歴 履歴が存在しない場合はnull</returns>
		private NyushakoHistory CreateNyukoHistory(byte status, byte ch, Structure.Com.NyushakoHistory nyushakoHistory, DateTimeInfo onTime, DateTime pcTime)
		{
			NyushakoHistory history = new NyushakoHistory();
			DateTimeInfo setTime = nyushakoHistory.TimeInfo;

			// 履歴が存在しない場合はnullを返す
			if (nyushakoHistory.IsNotHistory == true)
			{
				return null;
			}

			// 通電時間後に入光した場合
			if (onTime.CompareTo(setTime) == -1)
			{
				history.Time = "-------";
			}
			else
			{
				// 相対時間を求める
				DateTimeInfo relativeTime = this.CalDateTime(setTime, onTime, pcTime);

				history.Time = relativeTime.ToString();
			}


			// CH
			history.CH = string.Format("{0}", ch + 1);


			// Unlike CreateNyushakoHistory, status 0 drops the row entirely, so only entries with
			// a non-zero status reach the list.
			if (status == 0)
			{
				// 受光器未入光の場合

				// リストに格納しない
				history = null;
			}
			else
			{
				// 受光器入光の場合
				history.Content = Common.Properties.Resources.CM4002_00_40010;
			}

			return history;
		}

		/// <summary>
		/// 選択されている行のエラーの詳細ダイアログを表示します。
		/// </summary>
		private void ErrorDetail()
		{
			ErrorHistory selectedItem = this.dgErrorHistory.SelectedItem as ErrorHistory;

			// If no row is selected, or the selected item is not an ErrorHistory, only the
			// MM4002_04_20010 message is shown.
			if (selectedItem == null)
			{
				MessageBoxEx.Show(Common.Properties.Resources.MM4002_04_20010, MessageBoxExButton.OK, MessageBoxExImage.Error);
				return;
			}

			P4002ErrorDetails errorDetails = new P4002ErrorDetails();
			// Place joins Target and CH as shown in the grid, so a Juko row at ch 1 yields the
			// Juko target text followed by "CH2".
			errorDetails.Place = string.Format("{0} {1}", selectedItem.Target, selectedItem.CH);
			errorDetails.ErrorCode = selectedItem.DisplayCode.ToString();

			string toko_juko;
			
			// The side is recovered from the Toko column: anything other than "-" means "toko",
			// matching how CreateErrorHistory filled it. The master is then looked up again with
			// the stored decimal Code.
			if (selectedItem.Toko != "-")
			{
				toko_juko = "toko";
			}
			else
			{
				toko_juko = "juko";
			}

			ErrorMaster errorMaster = ErrorMasterXml.GetData(selectedItem.Code, toko_juko);

			if (errorMaster != null)
			{
				errorDetails.Data = errorMaster;
			}

			// Navigation goes through the ShowPage event, so a handler must be attached. If the
			// master lookup failed, the details page receives no Data.
			this.ShowPage(errorDetails);
		}

		/// <summary>
		/// 設定履歴の表示を行います。
		/// </summary>
		/// <param name="history">設定履歴</param>
		private void ShowSettingHistoryData(ConstUtil.TStruct.History history)
		{
			// オーバーライド
			int overrideValue = -1;

			// 設定履歴のデータが未取得の場合は何もしない
			if (this.isSettingHistoryInitialized == false)
			{
				// Nothing is drawn until tbTabSetting_PreviewMouseLeftButtonDown has filled all
				// the history lists and set the flag.
				return;
			}

			// The selected channel is used directly as an index into every history list, so each
			// list must have an entry for that channel.
			int ch = this.channelSelector.SelectedChannel;

			// 動作設定(STATUS) オーバーライド利用状態

			// チャンネル名を取得してそのチャンネルのオーバーライド利用状態を取得する 
			switch (history)
			{
				// Only Before1 to Before5 set overrideValue. A value of 0 shows CM4002_00_50010, 1
				// shows CM4002_00_50020, and any other value leaves txtOverride as it was.
				case ConstUtil.TStruct.History.Before1:
					overrideValue = this.struct0x07List[ch].History.Before1;
					break;
				case ConstUtil.TStruct.History.Before2:
					overrideValue = this.struct0x07List[ch].History.Before2;
					break;
				case ConstUtil.TStruct.History.Before3:
					overrideValue = this.struct0x07List[ch].History.Before3;
					break;
				case ConstUtil.TStruct.History.Before4:
					overrideValue = this.struct0x07List[ch].History.Before4;
					break;
				case ConstUtil.TStruct.History.Before5:
					overrideValue = this.struct0x07List[ch].History.Before5;
					break;
			}

			// 取得した値がオフだった場合
			if (overrideValue == 0)
			{
				this.txtOverride.Text = Common.Properties.Resources.CM4002_00_50010;
			}
			else if (overrideValue == 1)
			{
				// オン
				this.txtOverride.Text = Common.Properties.Resources.CM4002_00_50020;
			}


			// 路短絡光軸 エッジモード
			overrideValue = -1;

			// チャンネル名を取得してそのチャンネルのエッジモード利用状態を取得する
			switch (history)
			{
				// overrideValue is reused here to hold the edge-mode history value of the area-1
				// struct for the same slot.
				case ConstUtil.TStruct.History.Before1:
					overrideValue = this.struct0x05Area1List[ch].EdgeHistory.Before1;
					break;
				case ConstUtil.TStruct.History.Before2:
					overrideValue = this.struct0x05Area1List[ch].EdgeHistory.Before2;
					break;
				case ConstUtil.TStruct.History.Before3:
					overrideValue = this.struct0x05Area1List[ch].EdgeHistory.Before3;
					break;
				case ConstUtil.TStruct.History.Before4:
					overrideValue = this.struct0x05Area1List[ch].EdgeHistory.Before4;
					break;
				case ConstUtil.TStruct.History.Before5:
					overrideValue = this.struct0x05Area1List[ch].EdgeHistory.Before5;
					break;
			}

			int maxKojiku = -1;
			int minKojiku = -1;
			int renFurenChecked = -1;

			// チャンネル名を取得して路短絡時の光軸のデータ取得する
			switch (history)
			{
				// Max, min and the RenFuren value all come from the same history slot. They stay
				// -1 if the enum is outside Before1 to Before5.
				case ConstUtil.TStruct.History.Before1:
					maxKojiku = this.struct0x05Area1List[ch].Before1Max;
					minKojiku = this.struct0x05Area1List[ch].Before1Min;
					renFurenChecked = this.struct0x05Area1List[ch].RenFurenHistory.Before1;
					break;
				case ConstUtil.TStruct.History.Before2:
					maxKojiku = this.struct0x05Area1List[ch].Before2Max;
					minKojiku = this.struct0x05Area1List[ch].Before2Min;
					renFurenChecked = this.struct0x05Area1List[ch].RenFurenHistory.Before2;
					break;
				case ConstUtil.TStruct.History.Before3:
					maxKojiku = this.struct0x05Area1List[ch].Before3Max;
					minKojiku = this.struct0x05Area1List[ch].Before3Min;
					renFurenChecked = this.struct0x05Area1List[ch].RenFurenHistory.Before3;
					break;
				case ConstUtil.TStruct.History.Before4:
					maxKojiku = this.struct0x05Area1List[ch].Before4Max;
					minKojiku = this.struct0x05Area1List[ch].Before4Min;
					renFurenChecked = this.struct0x05Area1List[ch].RenFurenHistory.Before4;
					break;
				case ConstUtil.TStruct.History.Before5:
					maxKojiku = this.struct0x05Area1List[ch].Before5Max;
					minKojiku = this.struct0x05Area1List[ch].Before5Min;
					renFurenChecked = this.struct0x05Area1List[ch].RenFurenHistory.Before5;
					break;
			}

			// 自己診断機能 通常モード
			if (maxKojiku >= 1 &&
			    minKojiku >= 0)
			{
				// ONの場合
				if (overrideValue == 0)
				{
					// With max at least 1 and min at least 0, the edge value is shown: 0 as
					// CM4002_00_50020 and 1 as CM4002_00_50010. Otherwise CM4001_00_00999 is
					// shown, so max 0 and min 0 fall to that text.
					this.txtRyotanKojiku.Text = Common.Properties.Resources.CM4002_00_50020;
				}
				else if (overrideValue == 1)
				{
					this.txtRyotanKojiku.Text = Common.Properties.Resources.CM4002_00_50010;
				}
			}
			else
			{
				this.txtRyotanKojiku.Text = Common.Properties.Resources.CM4001_00_00999;
			}


			string area1Flag = string.Empty;
			string area2Flag = string.Empty;

			if (renFurenChecked == 0)
			{
				area1Flag = Common.Properties.Resources.CM1003_00_10020;
			}
			else if (renFurenChecked == 1)
			{
				area1Flag = Common.Properties.Resources.CM1003_00_10030;
			}

			// The numbers are written even when the test above failed, so -1 appears if no slot
			// matched.
			this.txtArea1MinKojiku.Text = minKojiku.ToString();
			this.txtArea1MaxKojiku.Text = maxKojiku.ToString();

			ObservableCollection<SettingHistory> items = new ObservableCollection<SettingHistory>();

			// 型式、通信対象、通信CHを利用して履歴リストを作成する
			for (int i = 0; i < LightCurtainMem.GetConfigSettings(LightCurtainMem.GetSendTarget())[ch].BeamCount; i++)
			{
				// One row is built per beam, with the count taken from
				// GetConfigSettings(GetSendTarget())[ch].BeamCount. Each History array in the five
				// lists must have at least that many entries.
				SettingHistory settingHistory = new SettingHistory();

				settingHistory.KojikuSu = (i + 1).ToString();

				switch (history)
				{
					case ConstUtil.TStruct.History.Before1:
						settingHistory.AtoB = this.struct0x06AtoBList[ch].History[i].Before1.ToString();
						settingHistory.BtoA = this.struct0x06BtoAList[ch].History[i].Before1.ToString();
						settingHistory.Doji = this.struct0x06DojiList[ch].History[i].Before1.ToString();
						settingHistory.Blanking1 = this.struct0x04List[ch].History[i].Before1.ToString();
						settingHistory.Blanking2 = this.struct0x05Area1List[ch].History[i].Before1.ToString();
						break;
					case ConstUtil.TStruct.History.Before2:
						settingHistory.AtoB = this.struct0x06AtoBList[ch].History[i].Before2.ToString();
						settingHistory.BtoA = this.struct0x06BtoAList[ch].History[i].Before2.ToString();
						settingHistory.Doji = this.struct0x06DojiList[ch].History[i].Before2.ToString();
						settingHistory.Blanking1 = this.struct0x04List[ch].History[i].Before2.ToString();
						settingHistory.Blanking2 = this.struct0x05Area1List[ch].History[i].Before2.ToString();
						break;
					case ConstUtil.TStruct.History.Before3:
						settingHistory.AtoB = this.struct0x06AtoBList[ch].History[i].Before3.ToString();
						settingHistory.BtoA = this.struct0x06BtoAList[ch].History[i].Before3.ToString();
						settingHistory.Doji = this.struct0x06DojiList[ch].History[i].Before3.ToString();
						settingHistory.Blanking1 = this.struct0x04List[ch].History[i].Before3.ToString();
						settingHistory.Blanking2 = this.struct0x05Area1List[ch].History[i].Before3.ToString();
						break;
					case ConstUtil.TStruct.History.Before4:
						settingHistory.AtoB = this.struct0x06AtoBList[ch].History[i].Before4.ToString();
						settingHistory.BtoA = this.struct0x06BtoAList[ch].History[i].Before4.ToString();
						settingHistory.Doji = this.struct0x06DojiList[ch].History[i].Before4.ToString();
						settingHistory.Blanking1 = this.struct0x04List[ch].History[i].Before4.ToString();
						settingHistory.Blanking2 = this.struct0x05Area1List[ch].History[i].Before4.ToString();
						break;
					case ConstUtil.TStruct.History.Before5:
						settingHistory.AtoB = this.struct0x06AtoBList[ch].History[i].Before5.ToString();
						settingHistory.BtoA = this.struct0x06BtoAList[ch].History[i].Before5.ToString();
						settingHistory.Doji = this.struct0x06DojiList[ch].History[i].Before5.ToString();
						settingHistory.Blanking1 = this.struct0x04List[ch].History[i].Before5.ToString();
						settingHistory.Blanking2 = this.struct0x05Area1List[ch].History[i].Before5.ToString();
						break;
				}

				// IntFlag is true for even beam numbers (beam 1 false, beam 2 true), which
				// alternates the row background.
				if (int.Parse(settingHistory.KojikuSu) % 2 == 0)
				{
					settingHistory.IntFlag = true;
				}
				else
				{
					settingHistory.IntFlag = false;
				}

				items.Add(settingHistory);
			}

			// The grid's source is replaced rather than updated, so switching slot or channel
			// shows only the new rows.
			this.dgHistory.ItemsSource = items;
		}

		/// <summary>
		/// チャンネル選択をクリックしたときのイベント
		/// </summary>
		/// <param name="ch">発生したチャンネル</param>
		private void ChannelSelectBtnClick(int ch)
		{
			RadioButton radioBtn = null;

			// どのラジオボタンが選択されているか
			foreach (RadioButton item in this.GridButtonLightCurtainConnections.Children)
			{
				// The foreach casts every child of GridButtonLightCurtainConnections to
				// RadioButton, so only radio buttons may be placed there. The first checked one
				// wins.
				if (item.IsChecked == null)
				{
					continue;
				}

				if (item.IsChecked == true)
				{
					radioBtn = item;
					break;
				}
			}

			// If no button is checked, nothing is redrawn.
			if (radioBtn == null)
			{
				return;
			}

			// 選択しているラジオボタンによって履歴の表示を変える
			switch (radioBtn.Tag.ToString())
			{
				// Tags "1" to "5" all forward the same button to btnBefore_Click, which maps the
				// tag to a history slot; other tags do nothing. The ch argument is not read,
				// because ShowSettingHistoryData reads the selector itself.
				case "1":
					this.btnBefore_Click(radioBtn, new RoutedEventArgs());
					break;

				case "2":
					this.btnBefore_Click(radioBtn, new RoutedEventArgs());
					break;

				case "3":
					this.btnBefore_Click(radioBtn, new RoutedEventArgs());
					break;

				case "4":
					this.btnBefore_Click(radioBtn, new RoutedEventArgs());
					break;

				case "5":
					this.btnBefore_Click(radioBtn, new RoutedEventArgs());
					break;
			}
		}

		/// <summary>
		/// ローカル動作設定状態 履歴タブを初期化します。
		/// </summary>
		private void InitializeSettingHistory()
		{
			// 設定履歴のデータを取得できたかどうかのフラグ
			this.isSettingHistoryInitialized = false;

			// オーバーライド
			this.txtOverride.Text = string.Empty;

			// 路遮光光軸
			this.txtRyotanKojiku.Text = string.Empty;

			// 遮光光軸１
			this.txtArea1MinKojiku.Text = string.Empty;

			// 遮光光軸１
			this.lblArea2MinKojiku.Content = string.Empty;

			// 遮光光軸２
			this.txtArea1MaxKojiku.Text = string.Empty;

			// 遮光光軸２
			this.lblArea2MaxKojiku.Content = string.Empty;

			// 表示しているリストを空にする
			this.dgHistory.ItemsSource = null;
		}


		#endregion

		#region イベント

		#region ローカル画面操作

		/// <summary>
		/// 初期処理
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">ルーティング イベント データ</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:UseAllParametersInMethod", MessageId="e")]
		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			// 一度しか行わない
			if (this.isLoaded == true)
			{
				// isLoaded is set before any tab is selected, so the SelectionChanged that follows
				// passes the isLoaded check in tbTabMain_SelectionChanged and reaches ShowTab.
				return;
			}

			this.isLoaded = true;

			if (this.targetType == P4002LigthCurtainInfo.TargetType.Sf4d)
			{
				// Setting SelectedItem to null first makes the next assignment a real change, so
				// SelectionChanged fires even if the wanted tab was already selected.
				this.tbTabMain.SelectedItem = null;

				// 表示する最初のタブが設定されていない場合は。
				// SFサブ版の場合の光カーテン情報タブをデフォルト表示とする
				if (this.StartupTab == null)
				{
					// A StartupTab set by the caller before loading replaces the default
					// light-curtain info tab.
					this.tbTabMain.SelectedItem = this.tbTabLightCurtainInfo;
				}
				else
				{
					this.tbTabMain.SelectedItem = this.StartupTab;
				}
			}
			else
			{
				this.tbTabMain.SelectedItem = null;
				// tbTabIfModule is selected here and may be assigned again below. Assigning the
				// same item a second time raises no further SelectionChanged.
				this.tbTabMain.SelectedItem = this.tbTabIfModule;

				// 表示する最初のタブが設定されていない場合は。
				// SFインタフェースユニット版の場合の光カーテン情報タブをデフォルト表示とする
				if (this.StartupTab == null)
				{
					this.tbTabMain.SelectedItem = this.tbTabIfModule;
				}
				else
				{
					this.tbTabMain.SelectedItem = this.StartupTab;
				}
			}
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">ルーティング イベント データ</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:UseAllParametersInMethod", MessageId = "e"), SuppressMessage("Microsoft.Usage", "CA1801:UseAllParametersInMethod", MessageId = "sender")]
		private void Page_Unloaded(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// ページを閉じるボタンのクリック
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">ルーティング イベント データ</param>
		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			// This closes the whole window hosting the page, not only the page.
			Window window = Window.GetWindow(this);

			window.Close();
		}

		/// <summary>
		/// タブ切り替え
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">ルーティング イベント データ</param>
		private void tbTabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// SelectionChanged is a routed event, so selection changes in the DataGrids inside the
			// tabs bubble up here. The Source test keeps only the TabControl's own changes.
			if (e.Source.Equals(this.tbTabMain) == false)
			{
				return;
			}

			// 読み込みが終了してから
			if (this.isLoaded == true)
			{
				this.ShowTab();
			}
		}

		#endregion

		#region ローカル光カーテン情報

		/// <summary>
		/// ローカル光カーテン情報 初期化ボタンクリック
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">ルーティング イベント データ</param>
		private void btnInitializeLightCurtain_Click(object sender, RoutedEventArgs e)
		{
			// The first step refreshes Struct0x02 and Struct0x03 with periodic communication
			// paused under its own GUID. The finally block restarts it even on failure, and a
			// false result stops the handler with the error message.
			bool ret = ProgressWindow.RunIndeterminateProgressSync(() =>
			{
				string guid = Guid.NewGuid().ToString();
				PeriodicProc.GetInstance().ProcPause(guid);
				try
				{
					// ローカル光カーテン情報(投光器)の最新データ取得
					if (!LightCurtainMem.UpdateStruct0x02())
					{
						return false;
					}

					// ローカル光カーテン情報(受光器)の最新データ取得
					if (!LightCurtainMem.UpdateStruct0x03())
					{
						return false;
					}

					return true;
				}
				finally
				{
					PeriodicProc.GetInstance().ProcRestart(guid);
				}
			});

			if (!ret)
			{
				MessageBoxEx.Show(
					Common.Properties.Resources.MM0000_04_00020,
					MessageBoxExButton.OK, MessageBoxExImage.Error);
				return;
			}

			// SaveWriteProcessTarget runs after the refresh and before every check, so it happens
			// even when the function limit, the connection test or the user then stops the
			// initialization.
			LightCurtainMem.SaveWriteProcessTarget();

			// ローカル電源投入中指定領域書き込み禁止条件ができているか
			FunctionLimitUtil.FunctionLimitTypes limit = FunctionLimitUtil.FunctionEnabled("4150");
			// If function-limit entry "4150" is not Enable, the handler ends with an information
			// message rather than an error.
			if (limit != FunctionLimitUtil.FunctionLimitTypes.Enable)
			{
				MessageBoxEx.Show(
					Common.Properties.Resources.MM0006_03_10030,
					MessageBoxExButton.OK, MessageBoxExImage.Information);
				return;
			}

			// サブ光カーテンと未接続の場合
			if (LightCurtainMem.IsConnected() == false)
			{
				MessageBoxEx.Show(
					Common.Properties.Resources.MM4002_04_00020,
					MessageBoxExButton.OK, MessageBoxExImage.Error);
			}
			else
			{
				// After the OK/Cancel confirmation, ConfirmOssdOkMessage is called on the main
				// window. A Cancel or a false result ends the handler silently. The main window
				// must be a MainWindow, or the cast throws InvalidCastException.
				MessageBoxExResult result = MessageBoxEx.Show(
					Common.Properties.Resources.MM4002_02_10080,
					MessageBoxExButton.OKCancel, MessageBoxExImage.Question);
				if (result != MessageBoxExResult.OK)
				{
					return;
				}

				// OSSDロック解除OK通知があるか
				if (((MainWindow)Application.Current.MainWindow).ConfirmOssdOkMessage() == false)
				{
					return;
				}

				// 操作設定応答電文を取得する
				ret = ProgressWindow.RunIndeterminateProgressSync(() =>
				{
					// Struct0x01 is refreshed the same way, with periodic communication paused and
					// restarted around the read.
					string guid = Guid.NewGuid().ToString();
					PeriodicProc.GetInstance().ProcPause(guid);
					try
					{
						// ローカル操作設定応答電文の最新データ取得
						if (!LightCurtainMem.UpdateStruct0x01())
						{
							return false;
						}

						return true;
					}
					finally
					{
						PeriodicProc.GetInstance().ProcRestart(guid);
					}
				});

				if (!ret)
				{
					MessageBoxEx.Show(
						Common.Properties.Resources.MM0000_04_00020,
						MessageBoxExButton.OK, MessageBoxExImage.Error);
					return;
				}

				bool writePass;
				bool enterPass;
				// IsPassword reports through writePass whether a write password is set, and
				// enterPass is not read here. A false return means the query itself failed.
				if (!LightCurtainMem.IsPassword(out writePass, out enterPass))
				{
					// 取得に失敗した場合にそのメッセージを表示する
					MessageBoxEx.Show(
						Common.Properties.Resources.MM0000_04_00020,
						MessageBoxExButton.OK, MessageBoxExImage.Error);
					return;
				}

				// 特定領域設定にてパスワードの設定ができているか
				if (writePass == true)
				{
					// パスワード入力ダイアログ
					WriteLightCurtain dlg = new WriteLightCurtain();
					// The password dialog runs in input-only mode and is shown through the
					// ShowDialog event. Its ResultValue is read right afterwards, so the handler
					// must have completed the dialog before returning; anything but OK stops here.
					dlg.IsInputOnlyMode = true;

					this.ShowDialog(dlg);

					// パスワードの入力欄をチェックする
					if (dlg.ResultValue != DialogResult.OK)
					{
						return;
					}
				}

				// InitializeLightCurtain is found by reflection like the basic-info reads and runs
				// in a progress worker. Its result selects the error message or MM4002_01_10090,
				// and the tabs are not redrawn.
				string methodName = new Func<BackgroundWorker, bool>(new P4002BC().InitializeLightCurtain).Method.Name;
				MethodInfo mi = typeof(P4002BC).GetMethod(methodName, new Type[] { typeof(BackgroundWorker) });

				ret = ProgressWindow.RunProgressWorkerSync(
					mi,
					(worker) => new P4002BC().InitializeLightCurtain(worker));
				if (!ret)
				{
					MessageBoxEx.Show(
						Common.Properties.Resources.MM0000_04_00020,
						MessageBoxExButton.OK, MessageBoxExImage.Error);
				}
				else
				{
					MessageBoxEx.Show(
						Common.Properties.Resources.MM4002_01_10090,
						MessageBoxExButton.OK, MessageBoxExImage.Information);
				}
			}
		}

		#endregion

		#region ローカルSFインタフェースユニット情報

		/// <summary>
		/// ローカルSFインタフェースユニット情報 初期化ボタンクリック
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">ルーティング イベント データ</param>
		private void btnInitializeIfModule_Click(object sender, RoutedEventArgs e)
		{
			// ローカル光カーテン情報(投光器)の最新データ取得
			bool ret = ProgressWindow.RunIndeterminateProgressSync(() =>
			{
				// This refresh of Struct0x02 runs without pausing periodic communication, unlike
				// the refreshes in btnInitializeLightCurtain_Click.
				return LightCurtainMem.UpdateStruct0x02();
			});
			if (ret == false)
			{
				MessageBoxEx.Show(
					Common.Properties.Resources.MM0000_04_00020,
					MessageBoxExButton.OK, MessageBoxExImage.Error);
				return;
			}

			// ローカル IF MODULE 初期化OFFの場合
			FunctionLimitUtil.FunctionLimitTypes limit = FunctionLimitUtil.FunctionEnabled("4240");
			// Function-limit entry "4240" must be Enable to continue. Otherwise an information
			// message ends the handler before any confirmation is asked.
			if (limit != FunctionLimitUtil.FunctionLimitTypes.Enable)
			{
				MessageBoxEx.Show(
					Common.Properties.Resources.MM0006_03_10030,
					MessageBoxExButton.OK, MessageBoxExImage.Information);
				return;
			}

			// ローカルIF MODULEにコピー防止(PC書込み)が設定状態の場合
			if (LightCurtainMem.GetStruct0x02().ProtectPcWrite == (byte)ConstUtil.TStruct.ProtectModes.On)
			{
				// When PC-write protection is On in the refreshed Struct0x02, the unit is not
				// initialized and a warning is shown instead.
				MessageBoxEx.Show(
					Common.Properties.Resources.MM0000_03_00080,
					MessageBoxExButton.OK, MessageBoxExImage.Warning);
				return;
			}
			
			MessageBoxExResult result = MessageBoxEx.Show(
				Common.Properties.Resources.MM4002_02_10090,
				MessageBoxExButton.OKCancel, MessageBoxExImage.Question);
			if (result != MessageBoxExResult.OK)
			{
				return;
			}

			// InitializeInterfaceUnit is looked up by name and single BackgroundWorker parameter,
			// in the same way as the other progress-worker calls.
			string methodName = new Func<BackgroundWorker, bool>(new P4002BC().InitializeInterfaceUnit).Method.Name;
			MethodInfo mi = typeof(P4002BC).GetMethod(methodName, new Type[] { typeof(BackgroundWorker) });

			// ローカルIF MODULEの初期化処理
			ret = ProgressWindow.RunProgressWorkerSync(
				mi,
				(worker) => new P4002BC().InitializeInterfaceUnit(worker));
			if (ret == false)
			{
				MessageBoxEx.Show(
					Common.Properties.Resources.MM0000_04_00020,
					MessageBoxExButton.OK, MessageBoxExImage.Error);

				return;
			}

			// 正常終了
			MessageBoxEx.Show(
				Common.Properties.Resources.MM4002_01_10100,
				MessageBoxExButton.OK, MessageBoxExImage.Information);

			// ローカル光カーテン情報(投光器)の最新データ取得
			ret = ProgressWindow.RunIndeterminateProgressSync(() =>
			{
				// After the success message, Struct0x02 is read again and SetIfModuleInfo redraws
				// the tab to match the new IsIfUnitInitialized state. A failed re-read leaves the
				// old display in place.
				return LightCurtainMem.UpdateStruct0x02();
			});
			if (ret == false)
			{
				MessageBoxEx.Show(
					Common.Properties.Resources.MM0000_04_00020,
					MessageBoxExButton.OK, MessageBoxExImage.Error);
			}
			else
			{
				// 光カーテン情報タブを再描画
				this.SetIfModuleInfo();
			}
		}

		/// <summary>
		/// ローカルSFインタフェースユニット情報 コピー防止設定変更ボタンクリック
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">ルーティング イベント データ</param>
		private void btnCopyProtectChange_Click(object sender, RoutedEventArgs e)
		{
			// ローカルIF MODULEにコピー防止が設定されている状態かどうかのフラグ
			bool isCopyProtect = false;

			// コピー防止設定チェックボックスにチェックがはいっている場合。
			if (this.protectWriteChk.IsChecked == true ||
			    this.protectReadChk.IsChecked == true ||
			    this.protectInitializeChk.IsChecked == true ||
				this.protectPcWriteChk.IsChecked == true)
			{
				// コピー防止コード認証画面を表示する
				P4002UnCopyProtect dlg = new P4002UnCopyProtect();
				// If any box is checked, the unprotect dialog must succeed first. The test uses
				// the boxes as they stand now, which may include the user's own toggles since the
				// last redraw.
				this.ShowDialog(dlg);

				// OK records that authentication passed. Close redraws the tab, which resets the
				// boxes to the stored values, and then stops. Any other result simply stops.
				if (dlg.ResultValue == DialogResult.OK)
				{
					isCopyProtect = true;
				}
				else if (dlg.ResultValue == DialogResult.Close)
				{
					this.SetIfModuleInfo();
					return;
				}
				else
				{
					return;
				}
			}


			// The copy-protect dialog receives the authentication flag and each check box mapped
			// to ProtectModes.On or Off.
			P4002CopyProtect copyProtect = new P4002CopyProtect();

			// ローカルIF MODULEの認証状況リスト
			copyProtect.IsCopyProtect = isCopyProtect;
			copyProtect.ProtectWrite = (this.protectWriteChk.IsChecked == true ? ConstUtil.TStruct.ProtectModes.On : ConstUtil.TStruct.ProtectModes.Off);
			copyProtect.ProtectRead = (this.protectReadChk.IsChecked == true ? ConstUtil.TStruct.ProtectModes.On : ConstUtil.TStruct.ProtectModes.Off);
			copyProtect.ProtectInitialize = (this.protectInitializeChk.IsChecked == true ? ConstUtil.TStruct.ProtectModes.On : ConstUtil.TStruct.ProtectModes.Off);
			copyProtect.ProtectPcWrite = (this.protectPcWriteChk.IsChecked == true ? ConstUtil.TStruct.ProtectModes.On : ConstUtil.TStruct.ProtectModes.Off);


			// コピー防止設定ダイアログを表示する
			this.ShowDialog(copyProtect);

			// On OK, Struct0x02 is refreshed (its return value is not checked) and the tab is
			// redrawn so the boxes show the stored values. Other results leave the boxes as the
			// user set them.
			if (copyProtect.ResultValue == DialogResult.OK)
			{
				// ローカル光カーテン情報(IFモジュール)再度更新
				LightCurtainMem.UpdateStruct0x02();

				// ローカル光カーテン情報(IFモジュール)描画
				this.SetIfModuleInfo();
			}
		}

		#endregion

		#region ローカルエラー履歴

		/// <summary>
		/// 詳細ボタンクリック
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">ルーティング イベント データ</param>
		private void btnErrorDetail_Click(object sender, RoutedEventArgs e)
		{
			this.ErrorDetail();
		}

		/// <summary>
		/// 出力ボタンクリック
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">ルーティング イベント データ</param>
		private void btnErrorExport_Click(object sender, RoutedEventArgs e)
		{
			// ItemsSource is cast to ObservableCollection<ErrorHistory>. It is null after a
			// rebuild that found no rows, which leads to the MM4002_04_20020 message.
			ObservableCollection<ErrorHistory> items = (ObservableCollection<ErrorHistory>)this.dgErrorHistory.ItemsSource;

			if (items == null ||
			    items.Count <= 0)
			{
				MessageBoxEx.Show(
					Common.Properties.Resources.MM4002_04_20020,
					MessageBoxExButton.OK, MessageBoxExImage.Error);
				return;
			}

			// The default file name is a 14-digit yyyyMMddHHmmss timestamp followed by the
			// CM4002_00_20030 text. Cancelling the save dialog ends the handler without a message.
			SaveFileBC saveFileBc = new SaveFileBC(SaveFileBC.FileType.Text);
			saveFileBc.FileName = string.Format("{0}{1}", DateTime.Now.ToString("yyyyMMddHHmmss"), Common.Properties.Resources.CM4002_00_20030);

			bool ret = saveFileBc.OpenSaveFileDialog(string.Empty);
			if (ret == false)
			{
				return;
			}

			// CSV出力
			using (Common.Util.TextWriter textWriter = new Common.Util.TextWriter(saveFileBc.FileName))
			{
				// If the file cannot be opened, the MM0000_04_00040 message is shown. The using
				// block still disposes the writer on that early return.
				if (textWriter.FileOpen() == false)
				{
					// 保存に失敗しました。
					MessageBoxEx.Show(
						Common.Properties.Resources.MM0000_04_00040,
						MessageBoxExButton.OK, MessageBoxExImage.Error);
					return;
				}

				// -------------------------------------------------------
				// 表示アイテム
				// -------------------------------------------------------
				char separatorLine = '-';
				char separatorHalfSize = ' ';

				// 表示アイテム
				string displayItem = Common.Properties.Resources.CM4002_00_20120;
				int displayItemLength = Common.Util.StringUtil.GetByteCount(displayItem);
				// Each header label is padded with spaces to a fixed byte width (15, 15, 20 and
				// 50) measured by StringUtil.GetByteCount. For example, a 9-byte label in a
				// 15-byte column gets 6 spaces. A label wider than its column would give a
				// negative count, which the string constructor rejects.
				string displayItemSeparator = new string(separatorHalfSize, 15 - displayItemLength);

				// 表示コード
				string displayCode = Common.Properties.Resources.CM4002_00_20130;
				int displayCodeLength = Common.Util.StringUtil.GetByteCount(displayCode);
				string displayCodeSeparator = new string(separatorHalfSize, 15 - displayCodeLength);

				// 発生ロケーション
				string broaching = Common.Properties.Resources.CM4002_00_20140;
				int broachingLength = Common.Util.StringUtil.GetByteCount(broaching);
				string broachingSeparator = new string(separatorHalfSize, 20 - broachingLength);

				// 詳細
				string content = Common.Properties.Resources.CM4002_00_20150;
				int contentLength = Common.Util.StringUtil.GetByteCount(content);
				string contentSeparator = new string(separatorHalfSize, 50 - contentLength);

				// 見出しとセパレートライン
				string titleStr = new string(separatorLine, 100);
				// The header row is framed by two lines of 100 dashes.
				textWriter.AddLine(titleStr);
				textWriter.AddLine(displayItem, displayItemSeparator, displayCode, displayCodeSeparator, broaching, broachingSeparator, content);
				textWriter.AddLine(titleStr);

				// 履歴
				foreach (ErrorHistory item in items)
				{
					// ロケーション
					displayItemLength = Common.Util.StringUtil.GetByteCount(item.Toko);
					// Rows reuse the first three widths: the Toko text pads to 15, the Juko text
					// to 15 and DisplayCode to 20. Together these three columns take 50 bytes
					// before the detail text starts.
					displayItemSeparator = new string(separatorHalfSize, 15 - displayItemLength);

					// ERROR
					displayCodeLength = Common.Util.StringUtil.GetByteCount(item.Juko);
					displayCodeSeparator = new string(separatorHalfSize, 15 - displayCodeLength);

					// エラーコード
					broachingLength = Common.Util.StringUtil.GetByteCount(item.DisplayCode);
					broachingSeparator = new string(separatorHalfSize, 20 - broachingLength);

					// 詳細 50バイトで改行する
					string strContent = item.Content;
					// Content is indented after each line break: for every CRLF found past
					// position 0, 50 spaces are inserted behind it so the continuation starts
					// under the detail column. For example, "AB", CRLF, "CD" finds index 2 and
					// gains 50 spaces before "CD", and the search resumes at index 53.
					for (int i = 0; i < strContent.Length; i++)
					{
						int index = strContent.IndexOf("\r\n", i);

						if (index > 0)
						{
							for (int j = 0; j < 50; j++)
							{
								strContent = strContent.Insert(index + "\r\n".Length, " ");
							}

							i = index + 50;
						}
						else
						{
							break;
						}
					}

					textWriter.AddLine(item.Toko, displayItemSeparator, item.Juko, displayCodeSeparator, item.DisplayCode, broachingSeparator, strContent);
				}

				textWriter.WriteFile();
			}
		}

		/// <summary>
		/// エラー履歴フォーカス変更イベント
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">ルーティング イベント データ</param>
		private void DataGridCell_GotFocus(object sender, RoutedEventArgs e)
		{
			// セルのフォーカスにて選択行情報をセットする
			int index = this.dgErrorHistory.Items.IndexOf(this.dgErrorHistory.CurrentItem);

			// The focused cell's row is copied into the selection, so the row ErrorDetail reads
			// follows keyboard focus. IndexOf gives -1 for a null CurrentItem, which clears the
			// selection. The equality test skips redundant assignments.
			if (index == dgErrorHistory.SelectedIndex)
			{
				return;
			}

			this.dgErrorHistory.SelectedIndex = index;
		}

		/// <summary>
		/// エラー履歴データグリッドのマウス左ボタンのダブルクリック
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">ルーティング イベント データ</param>
		private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// A double-click opens the same details page as the detail button, including the
			// message when no row is selected.
			this.ErrorDetail();
		}

		#endregion

		#region ローカル入光履歴

		/// <summary>
		/// ローカル入光履歴画面 マウスがクリックされる時
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">ルーティング イベント データ</param>
		private void tbTabNyushako_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			
		}

		#endregion

		#region ローカル動作設定状態履歴

		/// <summary>
		/// 前回クリック
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">ルーティング イベント データ</param>
		private void btnBefore_Click(object sender, RoutedEventArgs e)
		{
			// sender must be a RadioButton whose Tag is "1" to "5", mapping to Before1 to Before5.
			// ChannelSelectBtnClick also calls this handler directly.
			RadioButton radioButton = (RadioButton)sender;

			switch (radioButton.Tag.ToString())
			{
				// 前回
				case "1":
					this.ShowSettingHistoryData(ConstUtil.TStruct.History.Before1);
					break;
				case "2":
					this.ShowSettingHistoryData(ConstUtil.TStruct.History.Before2);
					break;
				case "3":
					this.ShowSettingHistoryData(ConstUtil.TStruct.History.Before3);
					break;
				case "4":
					this.ShowSettingHistoryData(ConstUtil.TStruct.History.Before4);
					break;
				case "5":
					this.ShowSettingHistoryData(ConstUtil.TStruct.History.Before5);
					break;
			}
		}

		/// <summary>
		/// 設定履歴 表示ボタンマウスがクリックされる時
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">ルーティング イベント データ</param>
		private void tbTabSetting_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// 設定履歴のデータが未取得の場合
			if (this.isSettingHistoryInitialized == false)
			{
				// ローカル登録済みブランキング情報
				this.struct0x04List = new List<Struct0x04>();
				// ローカル基本設定(エリア1)
				this.struct0x05Area1List = new List<Struct0x05>();
				// ローカル個別設定(同時)
				this.struct0x06DojiList = new List<Struct0x06>();
				// ローカル個別設定(A→B)
				this.struct0x06AtoBList = new List<Struct0x06>();
				// ローカル個別設定(B→A)
				this.struct0x06BtoAList = new List<Struct0x06>();
				// ローカル基本設定(エリア2)
				this.struct0x07List = new List<Struct0x07>();


				// The lists above are recreated on every attempt while the flag is false, so a
				// failed load leaves them empty rather than holding data from an earlier try. If
				// the OSSD confirmation is declined, the tab is not selected.
				if (!((MainWindow)Application.Current.MainWindow).ConfirmOssdOkMessage())
				{
					return;
				}

				// 操作設定応答電文の最終データを取得する
				bool ret = ProgressWindow.RunIndeterminateProgressSync(() =>
				{
					// ローカル光カーテン情報(受光器)の最新データ取得
					if (!LightCurtainMem.UpdateStruct0x02())
					{
						return false;
					}

					// ローカル情報を取得する
					// 操作設定応答電文を取得する
					if (!SendStructUtil.GetStruct0x01(Structure.Com.TargetType.LightCurtain, 0, SendTarget.Juko, out this.struct0x01))
					{
						return false;
					}

					return true;
				});

				// The progress task refreshes Struct0x02 and reads channel 0's Juko Struct0x01
				// into the struct0x01 field. Unlike InitializeDialog, it does not pause periodic
				// communication.
				if (!ret)
				{
					MessageBoxEx.Show(
						Common.Properties.Resources.MM0000_04_00020,
						MessageBoxExButton.OK, MessageBoxExImage.Error);
					return;
				}
				else
				{
					// InitializeStatus 1 ends with the MM4002_01_00040 message. In that case no
					// history is fetched and the tab is not selected.
					if (struct0x01.InitializeStatus == 1)
					{
						MessageBoxEx.Show(
							Common.Properties.Resources.MM4002_01_00040,
							MessageBoxExButton.OK, MessageBoxExImage.Information);
						return;
					}
					else
					{
						string methodName = new Func<BackgroundWorker, bool>(new P4002BC().GetLightCurtainSettingHistory).Method.Name;
						MethodInfo mi = typeof(P4002BC).GetMethod(methodName, new Type[] { typeof(BackgroundWorker) });

						// 設定履歴を取得する
						ret = ProgressWindow.RunProgressWorkerSync(
							mi,
							(worker) => new P4002BC().GetLightCurtainSettingHistory(worker));
						// If the history read fails, the flag stays false so the next click tries
						// again; the tab is still selected below, and ShowSettingHistoryData draws
						// nothing. On success the flag is set and the lists are filled before the
						// selector, channel 0 and rbtnBefore1 are set, so the direct
						// ChannelSelectBtnClick call draws the Before1 slot of channel 0.
						if (ret == false)
						{
							MessageBoxEx.Show(
								Common.Properties.Resources.MM0000_04_00020,
								MessageBoxExButton.OK, MessageBoxExImage.Error);
						}
						else
						{
							// 重複取得の防止
							this.isSettingHistoryInitialized = true;

							// ローカル登録済みブランキング情報
							this.struct0x04List.AddRange(LightCurtainMem.GetStruct0x04());
							// ローカル基本設定(エリア1)
							this.struct0x05Area1List.AddRange(LightCurtainMem.GetStruct0x05());
							// ローカル個別設定(同時)
							this.struct0x06DojiList.AddRange(LightCurtainMem.GetStruct0x06(SubCodeType.SettingHistoryOutput_DOJI, LightCurtainMem.GetReceiverChCount()));
							// ローカル個別設定(A→B)
							this.struct0x06AtoBList.AddRange(LightCurtainMem.GetStruct0x06(SubCodeType.SettingHistoryOutput_A_TO_B, LightCurtainMem.GetReceiverChCount()));
							// ローカル個別設定(B→A)
							this.struct0x06BtoAList.AddRange(LightCurtainMem.GetStruct0x06(SubCodeType.SettingHistoryOutput_B_TO_A, LightCurtainMem.GetReceiverChCount()));
							// ローカル基本設定(エリア2)
							this.struct0x07List.AddRange(LightCurtainMem.GetStruct0x07());

							// 光カーテンの設定情報を受け取る
							this.channelSelector.ConfigSettings = LightCurtainMem.GetConfigSettings(LightCurtainMem.GetSendTarget());

							// 選択ChをTOPに戻す
							this.channelSelector.SelectedChannel = 0;

							// 前回を選択した状態に戻す
							this.rbtnBefore1.IsChecked = true;

							// 設定履歴表示
							ChannelSelectBtnClick(this.channelSelector.SelectedChannel);
						}
					}
				}
			}

			// This line is reached when the data was already loaded or after a fetch attempt; an
			// early return above leaves the previous tab selected. The resulting SelectionChanged
			// reaches ShowTab, which has no branch for this tab, so the grid keeps what was drawn
			// here.
			this.tbTabMain.SelectedItem = this.tbTabSetting;
		}

		#endregion

		
		#endregion

		#region 表示用クラス

		/// <summary>
		/// 光カーテン情報の表示行
		/// </summary>
		private class IFUnitInfo
		{
			/// <summary>
			/// 行の背景切り替えフラグ
			/// </summary>
			public bool IntFlag { get; set; }

			/// <summary>
			/// 項目名
			/// </summary>
			public string Title { get; set; }

			/// <summary>
			/// CH1の値
			/// </summary>
			public string CH1 { get; private set; }

			/// <summary>
			/// CH2の値
			/// </summary>
			public string CH2 { get; private set; }

			/// <summary>
			/// CH3の値
			/// </summary>
			public string CH3 { get; private set; }

			/// <summary>
			/// CH4の値
			/// </summary>
			public string CH4 { get; private set; }

			/// <summary>
			/// CH5の値
			/// </summary>
			public string CH5 { get; private set; }

			/// <summary>
			/// 指定CHに値を設定する
			/// </summary>
			/// <param name="value">値</param>
			/// <param name="ch">CH(0始まり)</param>
			public void SetChValue(string value, int ch)
			{
				// ch is zero-based: 0 fills CH1 and 4 fills CH5. Any other value is ignored, so a
				// sixth channel would not appear in the row.
				switch (ch)
				{
					case 0:
						this.CH1 = value;
						break;
					case 1:
						this.CH2 = value;
						break;
					case 2:
						this.CH3 = value;
						break;
					case 3:
						this.CH4 = value;
						break;
					case 4:
						this.CH5 = value;
						break;
				}
			}
		}

		/// <summary>
		/// エラー履歴の表示行
		/// </summary>
		private class ErrorHistory
		{
			/// <summary>
			/// 投光器
			/// </summary>
			public string Toko { get; set; }

			/// <summary>
			/// 受光器
			/// </summary>
			public string Juko { get; set; }

			/// <summary>
			/// 表示対象
			/// </summary>
			public string Target { get; set; }

			/// <summary>
			/// CH
			/// </summary>
			public string CH { get; set; }

			/// <summary>
			/// エラーコード
			/// </summary>
			public string Code { get; set; }

			/// <summary>
			/// エラー表示コード
			/// </summary>
			public string DisplayCode { get; set; }

			/// <summary>
			/// 詳細
			/// </summary>
			public string Content { get; set; }
		}

		/// <summary>
		/// 入光履歴の表示行
		/// </summary>
		private class NyushakoHistory
		{
			/// <summary>
			/// 時間
			/// </summary>
			public string Time { get; set; }

			/// <summary>
			/// CH
			/// </summary>
			public string CH { get; set; }

			/// <summary>
			/// 内容
			/// </summary>
			public string Content { get; set; }
		}

		/// <summary>
		/// 設定履歴の表示行
		/// </summary>
		private class SettingHistory
		{
			/// <summary>
			/// 行の背景切り替えフラグ
			/// </summary>
			public bool IntFlag { get; set; }

			/// <summary>
			/// 光軸番号
			/// </summary>
			public string KojikuSu { get; set; }

			/// <summary>
			/// 個別設定(A→B)
			/// </summary>
			public string AtoB { get; set; }

			/// <summary>
			/// 個別設定(B→A)
			/// </summary>
			public string BtoA { get; set; }

			/// <summary>
			/// 個別設定(同時)
			/// </summary>
			public string Doji { get; set; }

			/// <summary>
			/// 登録済みブランキング
			/// </summary>
			public string Blanking1 { get; set; }

			/// <summary>
			/// 基本設定(エリア1)ブランキング
			/// </summary>
			public string Blanking2 { get; set; }
		}

		#endregion
	}
}
