using Xunit;

// 機器のスタンドイン・IFUnitCom・SoftConfig/SoftSetting・SettingDataXml は静的な状態を共有するので、テストは順に実行する
[assembly: CollectionBehavior(DisableTestParallelization = true)]
