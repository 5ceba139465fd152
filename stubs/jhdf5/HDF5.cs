// Stand-in for JHDF5 (ch.systemsx.cisd.hdf5): the reader/writer API as the converted code calls it,
// writing and reading real HDF5 files through Debian's libhdf5. Compounds are mapped from a bean class's
// fields (by name, in declaration order), as JHDF5 maps Java fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace ch.systemsx.cisd.hdf5
{
    public static class HDF5Factory
    {
        public static IHDF5Reader openForReading(string path) => new HDF5File(path, false);
        /// <summary>Opens the file for writing, creating it when it does not exist.</summary>
        public static IHDF5Writer open(java.io.File file) => new HDF5File(file.getPath(), true);
    }

    public interface IHDF5SimpleReader
    {
        void close();
        HDF5DataSetInformation getDataSetInformation(string objectPath);
        bool exists(string objectPath);
    }
    public interface IHDF5LegacyReader { bool hasAttribute(string objectPath, string attributeName); }
    public interface IHDF5LegacyWriter { void flush(); }

    public interface IHDF5Reader
    {
        IHDF5ObjectReadOnlyInfoProviderHandler @object();
        IHDF5FloatReader float32();
        IHDF5LongReader int64();
        IHDF5StringReader @string();
        IHDF5CompoundReader compound();
    }
    public interface IHDF5Writer : IHDF5Reader
    {
        new IHDF5FloatWriter float32();
        new IHDF5LongWriter int64();
        new IHDF5StringWriter @string();
        new IHDF5CompoundWriter compound();
    }

    public interface IHDF5ObjectReadOnlyInfoProviderHandler { java.util.List getAllGroupMembers(string groupPath); }
    public interface IHDF5FloatReader { float getAttr(string objectPath, string attributeName); }
    public interface IHDF5FloatWriter : IHDF5FloatReader { void setAttr(string objectPath, string name, float value); }
    public interface IHDF5LongReader
    {
        long getAttr(string objectPath, string attributeName);
        long[][] readMatrix(string objectPath);
        @base.mdarray.MDLongArray readMDArrayBlockWithOffset(string objectPath, int[] blockDimensions, long[] offset);
    }
    public interface IHDF5LongWriter : IHDF5LongReader
    {
        void setAttr(string objectPath, string name, long value);
        void createMatrix(string objectPath, int sizeX, int sizeY, HDF5IntStorageFeatures features);
        void writeMatrixBlock(string objectPath, long[][] data, long blockNumberX, long blockNumberY);
    }
    public interface IHDF5StringReader { string getAttr(string objectPath, string attributeName); }
    public interface IHDF5StringWriter : IHDF5StringReader
    {
        void write(string objectPath, string data);
        void setAttr(string objectPath, string name, string value);
    }
    public interface IHDF5CompoundReader
    {
        object read(string objectPath, java.lang.Class pojoClass);
        object[] readArray(string objectPath, java.lang.Class pojoClass);
    }
    public interface IHDF5CompoundWriter : IHDF5CompoundReader
    {
        void write(string objectPath, object data);
        void writeArray(string objectPath, object[] data);
    }

    public sealed class HDF5DataSetInformation
    {
        private readonly long[] dimensions;
        internal HDF5DataSetInformation(long[] dims) { dimensions = dims; }
        public long[] getDimensions() => dimensions;
    }

    /// <summary>One compound element read without a bean class: its member values in file order.</summary>
    public class HDF5CompoundDataList : java.util.ArrayList { }

    public sealed class HDF5IntStorageFeatures
    {
        public static readonly HDF5IntStorageFeatures INT_NO_COMPRESSION = new HDF5IntStorageFeatures();
        private HDF5IntStorageFeatures() { }
    }

    internal sealed class HDF5File : IHDF5Writer, IHDF5SimpleReader, IHDF5LegacyReader, IHDF5LegacyWriter,
        IHDF5ObjectReadOnlyInfoProviderHandler, IHDF5FloatWriter, IHDF5LongWriter, IHDF5StringWriter, IHDF5CompoundWriter
    {
        private long file;
        private readonly bool writable;

        internal HDF5File(string path, bool write)
        {
            writable = write;
            lock (H5.Sync)
            {
                if (!write) file = H5.Check(H5.H5Fopen(path, H5.F_ACC_RDONLY, 0), "open " + path);
                else if (System.IO.File.Exists(path)) file = H5.Check(H5.H5Fopen(path, H5.F_ACC_RDWR, 0), "open " + path);
                else file = H5.Check(H5.H5Fcreate(path, H5.F_ACC_TRUNC, 0, 0), "create " + path);
            }
        }

        // Accessors: this one object serves every part of the API.
        public IHDF5ObjectReadOnlyInfoProviderHandler @object() => this;
        public IHDF5FloatWriter float32() => this;
        public IHDF5LongWriter int64() => this;
        public IHDF5StringWriter @string() => this;
        public IHDF5CompoundWriter compound() => this;
        IHDF5FloatReader IHDF5Reader.float32() => this;
        IHDF5LongReader IHDF5Reader.int64() => this;
        IHDF5StringReader IHDF5Reader.@string() => this;
        IHDF5CompoundReader IHDF5Reader.compound() => this;

        private long Open() { if (file < 0) throw new HDF5Exception("file is closed"); return file; }

        public void close()
        {
            lock (H5.Sync) { if (file >= 0) { H5.H5Fclose(file); file = -1; } }
        }
        public void flush() { lock (H5.Sync) if (file >= 0) H5.H5Fflush(file, 0); }

        public bool exists(string path)
        {
            lock (H5.Sync)
            {
                string cur = "";
                foreach (var part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    cur += "/" + part;
                    if (H5.H5Lexists(Open(), cur, 0) <= 0) return false;
                }
                return true;
            }
        }

        public bool hasAttribute(string path, string name)
        {
            lock (H5.Sync)
            {
                long obj = H5.Check(H5.H5Oopen(Open(), path, 0), "open " + path);
                try { return H5.H5Aexists(obj, name) > 0; }
                finally { H5.H5Oclose(obj); }
            }
        }

        public java.util.List getAllGroupMembers(string groupPath)
        {
            lock (H5.Sync)
            {
                long g = H5.Check(H5.H5Gopen2(Open(), groupPath, 0), "open group " + groupPath);
                try
                {
                    H5.Check(H5.H5Gget_info(g, out var info), "group info");
                    var list = new java.util.ArrayList();
                    for (ulong i = 0; i < info.nlinks; i++)
                    {
                        long n = H5.H5Lget_name_by_idx(g, ".", 0, 0, i, null, IntPtr.Zero, 0);
                        var buf = new byte[n + 1];
                        H5.H5Lget_name_by_idx(g, ".", 0, 0, i, buf, new IntPtr(buf.Length), 0);
                        list.add(Encoding.UTF8.GetString(buf, 0, (int)n));
                    }
                    return list;
                }
                finally { H5.H5Gclose(g); }
            }
        }

        public HDF5DataSetInformation getDataSetInformation(string path)
        {
            lock (H5.Sync)
            {
                long d = H5.Check(H5.H5Dopen2(Open(), path, 0), "open " + path);
                try { return new HDF5DataSetInformation(Array.ConvertAll(Dims(d), x => (long)x)); }
                finally { H5.H5Dclose(d); }
            }
        }

        private static ulong[] Dims(long dset)
        {
            long s = H5.H5Dget_space(dset);
            try
            {
                int rank = H5.H5Sget_simple_extent_ndims(s);
                var dims = new ulong[Math.Max(rank, 0)];
                if (rank > 0) H5.H5Sget_simple_extent_dims(s, dims, null);
                return dims;
            }
            finally { H5.H5Sclose(s); }
        }

        // ---- attributes ----

        private void SetAttr(string path, string name, long fileType, long memType, byte[] data)
        {
            lock (H5.Sync)
            {
                long obj = H5.Check(H5.H5Oopen(Open(), path, 0), "open " + path);
                long space = H5.H5Screate(H5.S_SCALAR);
                try
                {
                    if (H5.H5Aexists(obj, name) > 0) H5.H5Adelete(obj, name);
                    long a = H5.Check(H5.H5Acreate2(obj, name, fileType, space, 0, 0), "create attribute " + name);
                    try { H5.Check(H5.H5Awrite(a, memType, data), "write attribute " + name); }
                    finally { H5.H5Aclose(a); }
                }
                finally { H5.H5Sclose(space); H5.H5Oclose(obj); }
            }
        }

        private T ReadAttr<T>(string path, string name, Func<long, T> read)
        {
            lock (H5.Sync)
            {
                long obj = H5.Check(H5.H5Oopen(Open(), path, 0), "open " + path);
                try
                {
                    long a = H5.Check(H5.H5Aopen(obj, name, 0), "attribute " + name + " of " + path);
                    try { return read(a); }
                    finally { H5.H5Aclose(a); }
                }
                finally { H5.H5Oclose(obj); }
            }
        }

        public void setAttr(string path, string name, long value) => SetAttr(path, name, H5.NATIVE_LLONG, H5.NATIVE_LLONG, BitConverter.GetBytes(value));
        long IHDF5LongReader.getAttr(string path, string name) => ReadAttr(path, name, a =>
        {
            var b = new byte[8];
            H5.Check(H5.H5Aread(a, H5.NATIVE_LLONG, b), "read attribute " + name);
            return BitConverter.ToInt64(b, 0);
        });

        public void setAttr(string path, string name, float value) => SetAttr(path, name, H5.NATIVE_FLOAT, H5.NATIVE_FLOAT, BitConverter.GetBytes(value));
        float IHDF5FloatReader.getAttr(string path, string name) => ReadAttr(path, name, a =>
        {
            var b = new byte[4];
            H5.Check(H5.H5Aread(a, H5.NATIVE_FLOAT, b), "read attribute " + name);
            return BitConverter.ToSingle(b, 0);
        });

        public void setAttr(string path, string name, string value)
        {
            byte[] data = Encoding.UTF8.GetBytes(value ?? "");
            var buf = new byte[data.Length + 1];
            Array.Copy(data, buf, data.Length);
            lock (H5.Sync)
            {
                long t = H5.StringType(buf.Length);
                try { SetAttr(path, name, t, t, buf); }
                finally { H5.H5Tclose(t); }
            }
        }
        string IHDF5StringReader.getAttr(string path, string name) => ReadAttr(path, name, a =>
        {
            long ft = H5.H5Aget_type(a);
            try
            {
                if (H5.H5Tis_variable_str(ft) > 0)
                {
                    long mt = H5.StringType(-1);
                    var b = new byte[IntPtr.Size];
                    try
                    {
                        H5.Check(H5.H5Aread(a, mt, b), "read attribute " + name);
                        string s = H5.PtrToUtf8(new IntPtr(BitConverter.ToInt64(b, 0)));
                        long sp = H5.H5Screate(H5.S_SCALAR);
                        H5.H5Dvlen_reclaim(mt, sp, 0, b);
                        H5.H5Sclose(sp);
                        return s;
                    }
                    finally { H5.H5Tclose(mt); }
                }
                int size = H5.H5Tget_size(ft).ToInt32();
                long mt2 = H5.StringType(size);
                try
                {
                    var b = new byte[size];
                    H5.Check(H5.H5Aread(a, mt2, b), "read attribute " + name);
                    return H5.FixedToString(b, 0, size);
                }
                finally { H5.H5Tclose(mt2); }
            }
            finally { H5.H5Tclose(ft); }
        });

        // ---- datasets ----

        /// <summary>Creates a dataset, replacing one of the same path; missing groups on the path are created.</summary>
        private long CreateDataset(string path, long type, long space, long dcpl)
        {
            long f = Open();
            if (exists(path)) H5.H5Ldelete(f, path, 0);
            long lcpl = H5.H5Pcreate(H5.P_LINK_CREATE);
            H5.H5Pset_create_intermediate_group(lcpl, 1);
            try { return H5.Check(H5.H5Dcreate2(f, path, type, space, lcpl, dcpl, 0), "create " + path); }
            finally { H5.H5Pclose(lcpl); }
        }

        public void write(string path, string data)
        {
            lock (H5.Sync)
            {
                byte[] b = Encoding.UTF8.GetBytes(data ?? "");
                var buf = new byte[b.Length + 1];
                Array.Copy(b, buf, b.Length);
                long t = H5.StringType(buf.Length);
                long s = H5.H5Screate(H5.S_SCALAR);
                try
                {
                    long d = CreateDataset(path, t, s, 0);
                    try { H5.Check(H5.H5Dwrite(d, t, 0, 0, 0, buf), "write " + path); }
                    finally { H5.H5Dclose(d); }
                }
                finally { H5.H5Sclose(s); H5.H5Tclose(t); }
            }
        }

        /// <summary>An empty, extendable int64 matrix stored in blocks of sizeX rows by sizeY columns.</summary>
        public void createMatrix(string path, int sizeX, int sizeY, HDF5IntStorageFeatures features)
        {
            // The features argument is ignored here and the matrix is always stored without
            // compression, whereas JHDF5 applies the given storage features (such as deflation or
            // scaling) to the dataset it creates.
            lock (H5.Sync)
            {
                var chunk = new ulong[] { (ulong)Math.Max(1, sizeX), (ulong)Math.Max(1, sizeY) };
                long space = H5.H5Screate_simple(2, new ulong[] { 0, (ulong)Math.Max(0, sizeY) }, new[] { H5.S_UNLIMITED, H5.S_UNLIMITED });
                long dcpl = H5.H5Pcreate(H5.P_DATASET_CREATE);
                try
                {
                    H5.H5Pset_chunk(dcpl, 2, chunk);
                    H5.H5Dclose(CreateDataset(path, H5.NATIVE_LLONG, space, dcpl));
                }
                finally { H5.H5Pclose(dcpl); H5.H5Sclose(space); }
            }
        }

        /// <summary>Writes data as block (blockNumberX, blockNumberY) of the block size data has, extending the matrix.</summary>
        public void writeMatrixBlock(string path, long[][] data, long blockNumberX, long blockNumberY)
        {
            if (data.Length == 0) return;
            int rows = data.Length, cols = data[0].Length;
            var flat = new long[rows * cols];
            for (int r = 0; r < rows; r++) Array.Copy(data[r], 0, flat, r * cols, Math.Min(cols, data[r].Length));
            var start = new ulong[] { (ulong)(blockNumberX * rows), (ulong)(blockNumberY * cols) };
            var count = new ulong[] { (ulong)rows, (ulong)cols };
            lock (H5.Sync)
            {
                long d = H5.Check(H5.H5Dopen2(Open(), path, 0), "open " + path);
                try
                {
                    ulong[] dims = Dims(d);
                    var need = new[] { Math.Max(dims[0], start[0] + count[0]), Math.Max(dims[1], start[1] + count[1]) };
                    if (need[0] != dims[0] || need[1] != dims[1]) H5.Check(H5.H5Dset_extent(d, need), "extend " + path);
                    long fs = H5.H5Dget_space(d);
                    long ms = H5.H5Screate_simple(2, count, null);
                    try
                    {
                        H5.H5Sselect_hyperslab(fs, H5.S_SELECT_SET, start, null, count, null);
                        H5.Check(H5.H5Dwrite(d, H5.NATIVE_LLONG, ms, fs, 0, flat), "write " + path);
                    }
                    finally { H5.H5Sclose(ms); H5.H5Sclose(fs); }
                }
                finally { H5.H5Dclose(d); }
            }
        }

        public long[][] readMatrix(string path)
        {
            lock (H5.Sync)
            {
                long d = H5.Check(H5.H5Dopen2(Open(), path, 0), "open " + path);
                try
                {
                    ulong[] dims = Dims(d);
                    return ReadBlock(d, new ulong[] { 0, 0 }, new[] { dims[0], dims.Length > 1 ? dims[1] : 1 });
                }
                finally { H5.H5Dclose(d); }
            }
        }

        /// <summary>Reads a block at offset; a block reaching past the matrix is cut to what the matrix holds.</summary>
        public @base.mdarray.MDLongArray readMDArrayBlockWithOffset(string path, int[] blockDimensions, long[] offset)
        {
            lock (H5.Sync)
            {
                long d = H5.Check(H5.H5Dopen2(Open(), path, 0), "open " + path);
                try
                {
                    ulong[] dims = Dims(d);
                    var start = new ulong[2];
                    var count = new ulong[2];
                    for (int i = 0; i < 2; i++)
                    {
                        start[i] = (ulong)Math.Max(0, Math.Min(offset[i], (long)dims[i]));
                        count[i] = (ulong)Math.Max(0, Math.Min((long)blockDimensions[i], (long)(dims[i] - start[i])));
                    }
                    long[][] m = ReadBlock(d, start, count);
                    return new @base.mdarray.MDLongArray(m, (int)count[1]);
                }
                finally { H5.H5Dclose(d); }
            }
        }

        private static long[][] ReadBlock(long d, ulong[] start, ulong[] count)
        {
            int rows = (int)count[0], cols = (int)count[1];
            var result = new long[rows][];
            if (rows == 0 || cols == 0) { for (int r = 0; r < rows; r++) result[r] = new long[cols]; return result; }
            var flat = new long[rows * cols];
            long fs = H5.H5Dget_space(d);
            long ms = H5.H5Screate_simple(2, count, null);
            try
            {
                H5.H5Sselect_hyperslab(fs, H5.S_SELECT_SET, start, null, count, null);
                H5.Check(H5.H5Dread(d, H5.NATIVE_LLONG, ms, fs, 0, flat), "read");
            }
            finally { H5.H5Sclose(ms); H5.H5Sclose(fs); }
            for (int r = 0; r < rows; r++) { result[r] = new long[cols]; Array.Copy(flat, r * cols, result[r], 0, cols); }
            return result;
        }

        // ---- compounds ----

        public void write(string path, object data) { lock (H5.Sync) WriteCompound(path, new[] { data }, data.GetType(), true); }
        public void writeArray(string path, object[] data)
        {
            Type type = data.GetType().GetElementType();
            if (type == typeof(object) && data.Length > 0) type = data[0].GetType();
            lock (H5.Sync) WriteCompound(path, data, type, false);
        }

        public object read(string path, java.lang.Class pojoClass)
        {
            var r = ReadCompound(path, pojoClass.Type);
            return r.Length > 0 ? r.GetValue(0) : null;
        }
        public object[] readArray(string path, java.lang.Class pojoClass) => (object[])ReadCompound(path, pojoClass.Type);

        private static List<FieldInfo> BeanFields(Type t)
        {
            var chain = new List<Type>();
            for (var c = t; c != null && c != typeof(object) && c != typeof(java.lang.Object); c = c.BaseType) chain.Insert(0, c);
            var fields = new List<FieldInfo>();
            foreach (var c in chain)
            {
                var own = new List<FieldInfo>(c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                own.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
                foreach (var f in own)
                    if (!f.IsNotSerialized && Kind(f.FieldType) != null) fields.Add(f);
            }
            return fields;
        }

        /// <summary>Member kind for a .NET field type: its native HDF5 type and size (strings: size decided per data).</summary>
        private static string Kind(Type t) =>
            t == typeof(int) ? "i4" : t == typeof(long) ? "i8" : t == typeof(short) ? "i2" : t == typeof(sbyte) || t == typeof(byte) || t == typeof(bool) ? "i1"
            : t == typeof(float) ? "f4" : t == typeof(double) ? "f8" : t == typeof(string) ? "s" : null;

        private static long NativeOf(string kind) =>
            kind == "i4" ? H5.NATIVE_INT : kind == "i8" ? H5.NATIVE_LLONG : kind == "i2" ? H5.NATIVE_SHORT : kind == "i1" ? H5.NATIVE_SCHAR
            : kind == "f4" ? H5.NATIVE_FLOAT : H5.NATIVE_DOUBLE;

        private static int SizeOf(string kind) => kind == "s" ? 0 : int.Parse(kind.Substring(1));

        private sealed class Member { public string Name; public string Kind; public int Size; public int Offset; public FieldInfo Field; public bool Vlen; }

        /// <summary>A packed compound type over the members (strings fixed or variable length).</summary>
        private static long CompoundType(List<Member> members, out int total)
        {
            total = 0;
            foreach (var m in members) { m.Offset = total; total += m.Vlen ? IntPtr.Size : m.Size; }
            long t = H5.Check(H5.H5Tcreate(H5.T_COMPOUND, new IntPtr(Math.Max(1, total))), "compound type");
            foreach (var m in members)
            {
                if (m.Kind == "s")
                {
                    long st = H5.StringType(m.Vlen ? -1 : m.Size);
                    H5.H5Tinsert(t, m.Name, new IntPtr(m.Offset), st);
                    H5.H5Tclose(st);
                }
                else H5.H5Tinsert(t, m.Name, new IntPtr(m.Offset), NativeOf(m.Kind));
            }
            return t;
        }

        private void WriteCompound(string path, object[] data, Type type, bool scalar)
        {
            var members = new List<Member>();
            foreach (var f in BeanFields(type))
            {
                var m = new Member { Name = f.Name, Kind = Kind(f.FieldType), Field = f };
                if (m.Kind == "s")
                {
                    int max = 0;
                    foreach (var o in data) max = Math.Max(max, Encoding.UTF8.GetByteCount((string)f.GetValue(o) ?? ""));
                    m.Size = max + 1;
                }
                else m.Size = SizeOf(m.Kind);
                members.Add(m);
            }
            long t = CompoundType(members, out int size);
            var buf = new byte[Math.Max(1, size * data.Length)];
            for (int i = 0; i < data.Length; i++)
                foreach (var m in members)
                {
                    object v = m.Field.GetValue(data[i]);
                    int off = i * size + m.Offset;
                    byte[] b;
                    switch (m.Kind)
                    {
                        case "s": b = Encoding.UTF8.GetBytes((string)v ?? ""); break;
                        case "i1": b = new[] { v is bool bo ? (byte)(bo ? 1 : 0) : Convert.ToByte(v is sbyte sb ? (byte)sb : v) }; break;
                        case "i2": b = BitConverter.GetBytes((short)v); break;
                        case "i4": b = BitConverter.GetBytes((int)v); break;
                        case "i8": b = BitConverter.GetBytes((long)v); break;
                        case "f4": b = BitConverter.GetBytes((float)v); break;
                        default: b = BitConverter.GetBytes((double)v); break;
                    }
                    Array.Copy(b, 0, buf, off, Math.Min(b.Length, m.Size));
                }
            lock (H5.Sync)
            {
                long s = scalar ? H5.H5Screate(H5.S_SCALAR) : H5.H5Screate_simple(1, new[] { (ulong)data.Length }, null);
                try
                {
                    long d = CreateDataset(path, t, s, 0);
                    try { if (data.Length > 0) H5.Check(H5.H5Dwrite(d, t, 0, 0, 0, buf), "write " + path); }
                    finally { H5.H5Dclose(d); }
                }
                finally { H5.H5Sclose(s); H5.H5Tclose(t); }
            }
        }

        /// <summary>Reads a compound dataset into instances of type (fields matched by name), or, for
        /// HDF5CompoundDataList, into lists of the member values in file order.</summary>
        private Array ReadCompound(string path, Type type)
        {
            lock (H5.Sync)
            {
                long d = H5.Check(H5.H5Dopen2(Open(), path, 0), "open " + path);
                long ft = H5.H5Dget_type(d);
                try
                {
                    ulong[] dims = Dims(d);
                    int n = dims.Length == 0 ? 1 : (int)dims[0];
                    bool asList = typeof(HDF5CompoundDataList).IsAssignableFrom(type);
                    Dictionary<string, FieldInfo> fields = null;
                    if (!asList)
                    {
                        fields = new Dictionary<string, FieldInfo>();
                        foreach (var f in BeanFields(type)) fields[f.Name] = f;
                    }
                    var members = new List<Member>();
                    int count = H5.H5Tget_nmembers(ft);
                    for (uint i = 0; i < count; i++)
                    {
                        IntPtr np = H5.H5Tget_member_name(ft, i);
                        string name = H5.PtrToUtf8(np);
                        H5.H5free_memory(np);
                        long mt = H5.H5Tget_member_type(ft, i);
                        try
                        {
                            int cls = H5.H5Tget_class(mt), sz = H5.H5Tget_size(mt).ToInt32();
                            string kind = cls == H5.T_STRING ? "s" : cls == H5.T_INTEGER && (sz == 1 || sz == 2 || sz == 4 || sz == 8) ? "i" + sz
                                : cls == H5.T_FLOAT && (sz == 4 || sz == 8) ? "f" + sz : null;
                            if (kind == null) continue;
                            FieldInfo field = null;
                            if (!asList)
                            {
                                if (!fields.TryGetValue(name, out field)) continue;
                                string fk = Kind(field.FieldType);
                                if ((fk == "s") != (kind == "s")) continue;
                                if (fk != "s") { kind = fk; sz = SizeOf(fk); }
                            }
                            members.Add(new Member { Name = name, Kind = kind, Size = sz, Field = field, Vlen = kind == "s" && H5.H5Tis_variable_str(mt) > 0 });
                        }
                        finally { H5.H5Tclose(mt); }
                    }
                    long memType = CompoundType(members, out int size);
                    var buf = new byte[Math.Max(1, size * n)];
                    try
                    {
                        if (n > 0) H5.Check(H5.H5Dread(d, memType, 0, 0, 0, buf), "read " + path);
                        Array result = Array.CreateInstance(type, n);
                        for (int i = 0; i < n; i++)
                        {
                            object target = asList ? new HDF5CompoundDataList() : Activator.CreateInstance(type, true);
                            foreach (var m in members)
                            {
                                int off = i * size + m.Offset;
                                object v;
                                switch (m.Kind)
                                {
                                    case "s": v = m.Vlen ? H5.PtrToUtf8(new IntPtr(BitConverter.ToInt64(buf, off))) : H5.FixedToString(buf, off, m.Size); break;
                                    case "i1": v = (sbyte)buf[off]; break;
                                    case "i2": v = BitConverter.ToInt16(buf, off); break;
                                    case "i4": v = BitConverter.ToInt32(buf, off); break;
                                    case "i8": v = BitConverter.ToInt64(buf, off); break;
                                    case "f4": v = BitConverter.ToSingle(buf, off); break;
                                    default: v = BitConverter.ToDouble(buf, off); break;
                                }
                                if (asList) ((HDF5CompoundDataList)target).add(v);
                                else
                                {
                                    Type ftype = m.Field.FieldType;
                                    if (ftype == typeof(bool)) v = (sbyte)v != 0;
                                    else if (ftype == typeof(byte)) v = (byte)(sbyte)v;
                                    m.Field.SetValue(target, v);
                                }
                            }
                            result.SetValue(target, i);
                        }
                        if (members.Exists(m => m.Vlen) && n > 0)
                        {
                            long sp = H5.H5Dget_space(d);
                            H5.H5Dvlen_reclaim(memType, sp, 0, buf);
                            H5.H5Sclose(sp);
                        }
                        return result;
                    }
                    finally { H5.H5Tclose(memType); }
                }
                finally { H5.H5Tclose(ft); H5.H5Dclose(d); }
            }
        }
    }
}

namespace ch.systemsx.cisd.@base.mdarray
{
    /// <summary>A 2-D block of longs read from a matrix.</summary>
    public sealed class MDLongArray
    {
        private readonly long[][] rows;
        private readonly int columns;
        internal MDLongArray(long[][] rows, int columns) { this.rows = rows; this.columns = columns; }
        public long[][] toMatrix() => rows;
        public int[] dimensions() => new[] { rows.Length, columns };
    }
}
