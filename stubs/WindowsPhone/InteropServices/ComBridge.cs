// Stand-in of the phone platform (Microsoft.Phone.InteropServices): native COM DLL registration and pinned buffers.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Phone.InteropServices
{
    public static class ComBridge
    {
        public static readonly Dictionary<Guid, string> Registered = new Dictionary<Guid, string>();

        /// <summary>
        /// Only stores the DLL name under the class id. Unlike the phone, no native DLL is loaded
        /// or made available for creating that class.
        /// </summary>
        public static void RegisterComDll(string componentDllName, Guid rclsid)
        {
            Registered[rclsid] = componentDllName;
        }
    }

    public struct GCHandle
    {
        private System.Runtime.InteropServices.GCHandle handle;

        /// <summary>Handles allocated and not yet freed, in this process.</summary>
        public static int Allocated { get; private set; }

        public static GCHandle Alloc(object value, GCHandleType type)
        {
            Allocated++;
            return new GCHandle { handle = System.Runtime.InteropServices.GCHandle.Alloc(value, type) };
        }

        public void Free()
        {
            handle.Free();
            Allocated--;
        }

        public IntPtr AddrOfPinnedObject()
        {
            return handle.AddrOfPinnedObject();
        }
    }

    public static class Marshal
    {
        public static void Copy(IntPtr source, byte[] destination, int startIndex, int length)
        {
            System.Runtime.InteropServices.Marshal.Copy(source, destination, startIndex, length);
        }
    }
}
