/*
 * Declares the COM shortcut interface of the Windows Script Host object model, so managed code can
 * read and write a shortcut's target, arguments, description and icon and then persist them with
 * Save. TypeIdentifier marks it as an embedded interop type that the runtime treats as equivalent
 * to the interface with the same Guid. Members are dispatched by their DispId numbers, so those
 * numbers, not the member names, must stay unchanged.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    [ComImport]
    [DefaultMember("FullName")]
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [TypeIdentifier]
    public interface IWshShortcut
    {
        [DispId(0)]
        string FullName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)][return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1000)]
        string Arguments { [MethodImpl(MethodImplOptions.InternalCall), DispId(1000)][return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1000)][param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1001)]
        string Description { [MethodImpl(MethodImplOptions.InternalCall), DispId(1001)][return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1001)][param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1003)]
        string IconLocation { [MethodImpl(MethodImplOptions.InternalCall), DispId(1003)][return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1003)][param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Write-only: there is no getter to read it back.
        /// </summary>
        [DispId(1004)]
        string RelativePath { [MethodImpl(MethodImplOptions.InternalCall), DispId(1004)][param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1005)]
        string TargetPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(1005)][return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1005)][param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(2001)]
        void Save();
    }
}
