using System;
using System.Threading;

namespace Stubs
{
    /// <summary>
    /// SF4D スタンドインを手で起動する (dotnet run --project stubs/LightCurtainDevice)
    /// <para>疑似端末のパスを表示する。SoftConfig の IF ユニットのポート名にそのパスを書けば本体がつながる。Ctrl+C で終了。</para>
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (LightCurtainDevice device = new LightCurtainDevice())
            using (ManualResetEvent exit = new ManualResetEvent(false))
            {
                if (args.Length == 2)
                {
                    // 接続台数 (投光 受光)
                    device.SetUnits(int.Parse(args[0]), int.Parse(args[1]));
                }
                device.Start();
                Console.WriteLine(device.PortName);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; exit.Set(); };
                exit.WaitOne();
            }
        }
    }
}
