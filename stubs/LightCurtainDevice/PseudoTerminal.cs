using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Stubs
{
    /// <summary>
    /// 疑似端末 (pty) のマスタ側
    /// <para>libc の posix_openpt / grantpt / unlockpt / ptsname で開き、raw モードにしてバイトをそのまま通す。</para>
    /// <para>スレーブ側のパス (/dev/pts/N) を SerialPort のポート名として使う。</para>
    /// </summary>
    internal sealed class PseudoTerminal : IDisposable
    {
        #region libc

        private const int O_RDWR = 0x0002;
        private const int O_NOCTTY = 0x0100;
        private const int TCSANOW = 0;
        private const short POLLIN = 0x0001;
        private const int EINTR = 4;
        private const int EAGAIN = 11;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int Fd;
            public short Events;
            public short Revents;
        }

        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] private static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc", SetLastError = true)] private static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc", SetLastError = true)] private static extern int poll(ref PollFd fds, ulong nfds, int timeout);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr read(int fd, byte[] buf, UIntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr write(int fd, byte[] buf, UIntPtr count);

        #endregion

        /// <summary>マスタ側</summary>
        private int master = -1;

        /// <summary>スレーブ側 (相手が閉じてもマスタが EIO にならないよう開いたままにする)</summary>
        private int slave = -1;

        /// <summary>スレーブ側のパス</summary>
        public string SlavePath { get; private set; }

        /// <summary>
        /// 疑似端末を開く
        /// </summary>
        public PseudoTerminal()
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "posix_openpt");
            }
            SlavePath = Marshal.PtrToStringAnsi(ptsname(master));
            slave = open(SlavePath, O_RDWR | O_NOCTTY);

            // raw モード (エコー・改行変換なし)
            byte[] termios = new byte[256];
            foreach (int fd in new[] { master, slave })
            {
                tcgetattr(fd, termios);
                cfmakeraw(termios);
                tcsetattr(fd, TCSANOW, termios);
            }
        }

        /// <summary>
        /// 受信 (timeout ミリ秒待って何もなければ 0 を返す)
        /// </summary>
        public int Read(byte[] buffer, int timeout)
        {
            PollFd fd = new PollFd { Fd = master, Events = POLLIN };
            if (poll(ref fd, 1, timeout) <= 0 || (fd.Revents & POLLIN) == 0)
            {
                return 0;
            }
            long n = (long)read(master, buffer, (UIntPtr)buffer.Length);
            return n < 0 ? 0 : (int)n;
        }

        /// <summary>
        /// 送信
        /// </summary>
        public void Write(byte[] data)
        {
            int offset = 0;
            while (offset < data.Length)
            {
                byte[] rest = data[offset..];
                long n = (long)write(master, rest, (UIntPtr)rest.Length);
                if (n < 0)
                {
                    int err = Marshal.GetLastWin32Error();
                    if (err == EINTR || err == EAGAIN) continue;
                    throw new Win32Exception(err, "write");
                }
                offset += (int)n;
            }
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public void Dispose()
        {
            if (slave >= 0) close(slave);
            if (master >= 0) close(master);
            slave = master = -1;
        }
    }
}
