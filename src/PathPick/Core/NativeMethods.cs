/*
 * Binds kernel32's GetVolumeInformation. It fills the caller-sized name buffers, returns the
 * serial number, limits and flags through out parameters, and returns false on failure, with the
 * error code kept for Marshal.GetLastWin32Error.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace PathPick.Core
{
    internal static class NativeMethods
    {
        // 系统盘卷序列号（LicenseService 的设备绑定码用）。
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool GetVolumeInformation(
            string rootPathName,
            StringBuilder volumeNameBuffer,
            int volumeNameSize,
            out uint volumeSerialNumber,
            out uint maximumComponentLength,
            out uint fileSystemFlags,
            StringBuilder fileSystemNameBuffer,
            int fileSystemNameSize);
    }
}
