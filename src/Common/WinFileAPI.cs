/*
 * Declares P/Invoke signatures for kernel32 file functions, with flag enums for their arguments.
 * With these a file can be opened as a raw handle, its pointer moved, its end set, its size read
 * and its handle closed. The two sentinel values are instance fields, so reading them needs a
 * WinFileApi object, while the functions are static.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Common
{
    public class WinFileApi
    {
        /// <summary>
        /// CreateFile returns a handle equal to -1 on failure. SetLastError lets
        /// Marshal.GetLastWin32Error read the cause afterwards.
        /// </summary>
        public readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        public readonly IntPtr INVALID_SET_FILE_POINTER = new IntPtr(-1);

        /// <summary>
        /// Access bits may be combined to open a file for both reading and writing.
        /// </summary>
        [Flags]
        public enum Access : uint
        {
            GENERIC_READ = 0x80000000,
            GENERIC_WRITE = 0x40000000,
        };

        /// <summary>
        /// Exactly one of these is passed to choose how CreateFile treats an existing or missing
        /// file.
        /// </summary>
        public enum Creation : uint
        {
            CREATE_NEW = 1,
            CREATE_ALWAYS = 2,
            OPEN_EXISTING = 3,
            OPEN_ALWAYS = 4,
            TRUNCATE_EXSTING = 5,
        };

        [Flags]
        public enum Share : uint
        {
            FILE_SHARE_NONE = 0x0,
            FILE_SHARE_READ = 0x1,
            FILE_SHARE_WRITE = 0x2,
            FILE_SHARE_DELETE = 0x4,
        };

        /// <summary>
        /// Attribute bits and flag bits may be ORed together into the one argument.
        /// </summary>
        [Flags]
        public enum FlagsAndAttributes : uint
        {
            FILE_ATTRIBUTES_ARCHIVE = 0x20,
            FILE_ATTRIBUTE_HIDDEN = 0x2,
            FILE_ATTRIBUTE_NORMAL = 0x80,
            FILE_ATTRIBUTE_OFFLINE = 0x1000,
            FILE_ATTRIBUTE_READONLY = 0x1,
            FILE_ATTRIBUTE_SYSTEM = 0x4,
            FILE_ATTRIBUTE_TEMPORARY = 0x100,
            FILE_FLAG_WRITE_THROUGH = 0x80000000,
            FILE_FLAG_OVERLAPPED = 0x40000000,
            FILE_FLAG_NO_BUFFERING = 0x20000000,
            FILE_FLAG_RANDOM_ACCESS = 0x10000000,
            FILE_FLAG_SEQUENTIAL_SCAN = 0x08000000,
            FILE_FLAG_DELETE_ON = 0x04000000,
            FILE_FLAG_POSIX_SEMANTICS = 0x01000000,
            FILE_FLAG_OPEN_REPARSE_POINT = 0x00200000,
            FILE_FLAG_OPEN_NO_CALL = 0x00100000,
        };

        public enum Origin : uint
        {
            FILE_BEGIN = 0,
            FILE_CURRENT = 1,
            FILE_END = 2,
        }

        [DllImport("kernel32.dll", EntryPoint = "CreateFile", SetLastError = true)]
        public static extern IntPtr CreateFile(string lpFileName, Access dwAccess, Share dwShare, IntPtr lpSecurityAttributes, Creation dwCreation, FlagsAndAttributes dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// Returns nonzero when the handle was closed.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "CloseHandle", SetLastError = true)]
        public static extern int CloseHandle(IntPtr hObject);

        /// <summary>
        /// With pDistanceToMoveHigh as IntPtr.Zero, the move is a signed 32-bit distance. The
        /// result is the new position's low 32 bits, and 0xFFFFFFFF signals failure.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetFilePointer", SetLastError = true)]
        public static extern uint SetFilePointer(IntPtr hFile, int cbDistanceToMove, IntPtr pDistanceToMoveHigh, Origin fMoveMethod);

        /// <summary>
        /// Cuts or extends the file at its current pointer, so it is called after SetFilePointer to
        /// resize a file.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetEndOfFile", SetLastError = true)]
        public static extern bool SetEndOfFile(IntPtr hFile);

        /// <summary>
        /// Returns the size's low 32 bits. The high part is written through the pointer unless
        /// IntPtr.Zero is passed.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetFileSize", SetLastError = true)]
        public static extern uint GetFileSize(IntPtr hFile, IntPtr pFileSizeHigh);
    }
}
