/*
 * Imports the standard COM IObjectSafety interface by its well-known IID, which lets script hosts
 * read and set a control's safe-for-scripting and safe-for-initialization options.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TELRIVIA.MLPreviewComponent
{
    [Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IObjectSafety
    {
        /// <summary>
        /// PreserveSig returns the raw HRESULT as the uint result instead of raising exceptions on
        /// failure, and the option words are marshalled as 32-bit unsigned values.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [DispId(10001)]
        uint GetInterfaceSafetyOptions(
          [In] ref Guid riid,
          [MarshalAs(UnmanagedType.U4), In, Out] ref int pdwSupportedOptions,
          [MarshalAs(UnmanagedType.U4), In, Out] ref int pdwEnabledOptions);

        [PreserveSig]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [DispId(10002)]
        uint SetInterfaceSafetyOptions(
          [In] ref Guid riid,
          [MarshalAs(UnmanagedType.U4), In] int dwOptionSetMask,
          [MarshalAs(UnmanagedType.U4), In] int dwEnabledOptions);
    }
}
