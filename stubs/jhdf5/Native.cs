// Stand-in for JHDF5: P/Invoke declarations for Debian's libhdf5 (1.10, hid_t = int64), mapped by
// jhdf5.dll.config. The library's predefined type and property-class ids are global variables; they are
// read through dlsym after H5open().
using System;
using System.Runtime.InteropServices;

namespace ch.systemsx.cisd.hdf5
{
    internal static class H5
    {
        private const string Lib = "hdf5";
        internal const string SoName = "libhdf5_serial.so.103";

        internal const uint F_ACC_RDONLY = 0, F_ACC_RDWR = 1, F_ACC_TRUNC = 2;
        internal const int S_SCALAR = 0, S_SELECT_SET = 0;
        internal const int T_INTEGER = 0, T_FLOAT = 1, T_STRING = 3, T_COMPOUND = 6, T_ENUM = 8;
        internal const int T_STR_NULLTERM = 0, T_CSET_UTF8 = 1;
        internal static readonly IntPtr T_VARIABLE = new IntPtr(-1);
        internal const ulong S_UNLIMITED = ulong.MaxValue;

        [DllImport(Lib)] internal static extern int H5open();
        [DllImport(Lib)] internal static extern int H5Eset_auto2(long estack, IntPtr func, IntPtr data);
        [DllImport(Lib)] internal static extern int H5free_memory(IntPtr mem);

        [DllImport(Lib)] internal static extern long H5Fcreate(string name, uint flags, long fcpl, long fapl);
        [DllImport(Lib)] internal static extern long H5Fopen(string name, uint flags, long fapl);
        [DllImport(Lib)] internal static extern int H5Fflush(long obj, int scope);
        [DllImport(Lib)] internal static extern int H5Fclose(long file);

        [DllImport(Lib)] internal static extern long H5Gopen2(long loc, string name, long gapl);
        [DllImport(Lib)] internal static extern int H5Gget_info(long group, out GInfo info);
        [DllImport(Lib)] internal static extern int H5Gclose(long group);
        [StructLayout(LayoutKind.Sequential)]
        internal struct GInfo { public int storage_type; public ulong nlinks; public long max_corder; public byte mounted; }

        [DllImport(Lib)] internal static extern int H5Lexists(long loc, string name, long lapl);
        [DllImport(Lib)] internal static extern int H5Ldelete(long loc, string name, long lapl);
        [DllImport(Lib)] internal static extern long H5Lget_name_by_idx(long loc, string group, int idxType, int order, ulong n, byte[] name, IntPtr size, long lapl);

        [DllImport(Lib)] internal static extern long H5Oopen(long loc, string name, long lapl);
        [DllImport(Lib)] internal static extern int H5Oclose(long obj);

        [DllImport(Lib)] internal static extern long H5Dcreate2(long loc, string name, long type, long space, long lcpl, long dcpl, long dapl);
        [DllImport(Lib)] internal static extern long H5Dopen2(long loc, string name, long dapl);
        [DllImport(Lib)] internal static extern long H5Dget_space(long dset);
        [DllImport(Lib)] internal static extern long H5Dget_type(long dset);
        [DllImport(Lib)] internal static extern int H5Dset_extent(long dset, ulong[] size);
        [DllImport(Lib)] internal static extern int H5Dwrite(long dset, long memType, long memSpace, long fileSpace, long xfer, byte[] buf);
        [DllImport(Lib)] internal static extern int H5Dwrite(long dset, long memType, long memSpace, long fileSpace, long xfer, long[] buf);
        [DllImport(Lib)] internal static extern int H5Dread(long dset, long memType, long memSpace, long fileSpace, long xfer, byte[] buf);
        [DllImport(Lib)] internal static extern int H5Dread(long dset, long memType, long memSpace, long fileSpace, long xfer, long[] buf);
        [DllImport(Lib)] internal static extern int H5Dvlen_reclaim(long type, long space, long xfer, byte[] buf);
        [DllImport(Lib)] internal static extern int H5Dclose(long dset);

        [DllImport(Lib)] internal static extern long H5Screate(int type);
        [DllImport(Lib)] internal static extern long H5Screate_simple(int rank, ulong[] dims, ulong[] maxdims);
        [DllImport(Lib)] internal static extern int H5Sget_simple_extent_ndims(long space);
        [DllImport(Lib)] internal static extern int H5Sget_simple_extent_dims(long space, ulong[] dims, ulong[] maxdims);
        [DllImport(Lib)] internal static extern int H5Sselect_hyperslab(long space, int op, ulong[] start, ulong[] stride, ulong[] count, ulong[] block);
        [DllImport(Lib)] internal static extern int H5Sclose(long space);

        [DllImport(Lib)] internal static extern long H5Pcreate(long cls);
        [DllImport(Lib)] internal static extern int H5Pset_chunk(long plist, int rank, ulong[] dims);
        [DllImport(Lib)] internal static extern int H5Pset_create_intermediate_group(long plist, uint flag);
        [DllImport(Lib)] internal static extern int H5Pclose(long plist);

        [DllImport(Lib)] internal static extern int H5Aexists(long obj, string name);
        [DllImport(Lib)] internal static extern int H5Adelete(long obj, string name);
        [DllImport(Lib)] internal static extern long H5Acreate2(long loc, string name, long type, long space, long acpl, long aapl);
        [DllImport(Lib)] internal static extern long H5Aopen(long obj, string name, long aapl);
        [DllImport(Lib)] internal static extern long H5Aget_type(long attr);
        [DllImport(Lib)] internal static extern long H5Aget_space(long attr);
        [DllImport(Lib)] internal static extern int H5Awrite(long attr, long memType, byte[] buf);
        [DllImport(Lib)] internal static extern int H5Aread(long attr, long memType, byte[] buf);
        [DllImport(Lib)] internal static extern int H5Aclose(long attr);

        [DllImport(Lib)] internal static extern long H5Tcopy(long type);
        [DllImport(Lib)] internal static extern long H5Tcreate(int cls, IntPtr size);
        [DllImport(Lib)] internal static extern int H5Tset_size(long type, IntPtr size);
        [DllImport(Lib)] internal static extern IntPtr H5Tget_size(long type);
        [DllImport(Lib)] internal static extern int H5Tset_strpad(long type, int pad);
        [DllImport(Lib)] internal static extern int H5Tset_cset(long type, int cset);
        [DllImport(Lib)] internal static extern int H5Tget_class(long type);
        [DllImport(Lib)] internal static extern int H5Tis_variable_str(long type);
        [DllImport(Lib)] internal static extern int H5Tinsert(long type, string name, IntPtr offset, long member);
        [DllImport(Lib)] internal static extern int H5Tget_nmembers(long type);
        [DllImport(Lib)] internal static extern IntPtr H5Tget_member_name(long type, uint index);
        [DllImport(Lib)] internal static extern long H5Tget_member_type(long type, uint index);
        [DllImport(Lib)] internal static extern int H5Tclose(long type);

        [DllImport("dl")] private static extern IntPtr dlopen(string file, int mode);
        [DllImport("dl")] private static extern IntPtr dlsym(IntPtr handle, string name);

        /// <summary>The serial libhdf5 is not thread-safe: every call goes under this lock.</summary>
        internal static readonly object Sync = new object();

        internal static readonly long NATIVE_SCHAR, NATIVE_SHORT, NATIVE_INT, NATIVE_LLONG, NATIVE_FLOAT, NATIVE_DOUBLE, C_S1;
        internal static readonly long P_DATASET_CREATE, P_LINK_CREATE;

        static H5()
        {
            Check(H5open(), "H5open");
            H5Eset_auto2(0, IntPtr.Zero, IntPtr.Zero); // failures are reported by exceptions, not printed
            IntPtr lib = dlopen(SoName, 2 /* RTLD_NOW */);
            if (lib == IntPtr.Zero) throw new DllNotFoundException(SoName);
            long Global(string name)
            {
                IntPtr p = dlsym(lib, name);
                if (p == IntPtr.Zero) throw new EntryPointNotFoundException(name);
                return Marshal.ReadInt64(p);
            }
            NATIVE_SCHAR = Global("H5T_NATIVE_SCHAR_g");
            NATIVE_SHORT = Global("H5T_NATIVE_SHORT_g");
            NATIVE_INT = Global("H5T_NATIVE_INT_g");
            NATIVE_LLONG = Global("H5T_NATIVE_LLONG_g");
            NATIVE_FLOAT = Global("H5T_NATIVE_FLOAT_g");
            NATIVE_DOUBLE = Global("H5T_NATIVE_DOUBLE_g");
            C_S1 = Global("H5T_C_S1_g");
            P_DATASET_CREATE = Global("H5P_CLS_DATASET_CREATE_ID_g");
            P_LINK_CREATE = Global("H5P_CLS_LINK_CREATE_ID_g");
        }

        internal static long Check(long id, string what)
        {
            if (id < 0) throw new HDF5Exception(what + " failed");
            return id;
        }

        /// <summary>A UTF-8 string type: fixed size (bytes) or variable (size &lt; 0).</summary>
        internal static long StringType(int size)
        {
            long t = Check(H5Tcopy(C_S1), "H5Tcopy");
            // A negative size selects HDF5's variable-length marker (T_VARIABLE, -1), and any
            // fixed size below 1 is raised to 1, because libhdf5 refuses a string type of size
            // zero. The status codes of these three setter calls are not passed through Check, so
            // a failure in them goes unreported here.
            H5Tset_size(t, size < 0 ? T_VARIABLE : new IntPtr(Math.Max(1, size)));
            H5Tset_strpad(t, T_STR_NULLTERM);
            H5Tset_cset(t, T_CSET_UTF8);
            return t;
        }

        /// <summary>
        /// PtrToUtf8 copies the bytes up to the first NUL but does not release the pointer. libhdf5
        /// returns strings such as the one from H5Tget_member_name in memory the caller owns, which
        /// must be freed with H5free_memory after this copy.
        /// </summary>
        internal static string PtrToUtf8(IntPtr p)
        {
            if (p == IntPtr.Zero) return null;
            int n = 0;
            while (Marshal.ReadByte(p, n) != 0) n++;
            var b = new byte[n];
            Marshal.Copy(p, b, 0, n);
            return System.Text.Encoding.UTF8.GetString(b);
        }

        /// <summary>
        /// The read stops at the first NUL or after size bytes, whichever comes first, so a fixed
        /// string that fills its whole field without a terminator is still read in full. For
        /// example, with size 4 and bytes "ab\0x", the result is "ab".
        /// </summary>
        internal static string FixedToString(byte[] b, int off, int size)
        {
            int n = 0;
            while (n < size && b[off + n] != 0) n++;
            return System.Text.Encoding.UTF8.GetString(b, off, n);
        }
    }

    [Serializable]
    public class HDF5Exception : java.lang.RuntimeException { public HDF5Exception(string m) : base(m) { } }
}
