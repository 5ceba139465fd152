// Stand-in for IKVM's java.util and java.util.concurrent: the collection interfaces and classes the
// converted code calls, on .NET collections. Iterators walk a snapshot and remove() writes through,
// so a loop may change the collection it walks (as the selector loop does).
using Gen = System.Collections.Generic;
using Threading = System.Threading;

namespace java.util
{
    public interface Iterator { bool hasNext(); object next(); void remove(); }

    public interface Collection
    {
        bool add(object o);
        bool isEmpty();
        int size();
        Iterator iterator();
        object[] toArray();
        void clear();
    }

    public interface List : Collection
    {
        object get(int index);
        object set(int index, object o);
        object remove(int index);
        object[] toArray(object[] a);
    }

    public interface Set : Collection { }

    public interface Queue : Collection { object poll(); }

    public interface Map
    {
        object get(object key);
        object put(object key, object value);
        object remove(object key);
        bool containsKey(object key);
        Collection values();
        Set keySet();
        bool isEmpty();
        int size();
    }

    public interface Comparator
    {
        int compare(object o1, object o2);
        bool equals(object obj);

        // IKVM's static helpers for Comparator's default methods (thenComparing, reversed ...).
        static Comparator __n992a14a2cb15bee3f22bad92(Comparator self, Comparator other) => new Chained(self, other);
        static Comparator __n992a14a2cb15bee3f22bad92(Comparator self, function.Function key, Comparator keyComparator) =>
            new Chained(self, new Keyed((a, b) => keyComparator.compare(key.apply(a), key.apply(b))));
        static Comparator __n992a14a2cb15bee3f22bad92(Comparator self, function.Function key) =>
            new Chained(self, new Keyed((a, b) => ((global::System.IComparable)key.apply(a)).CompareTo(key.apply(b))));
        static Comparator __n0fc25931f46fc65a052dbe47(Comparator self) => new Keyed((a, b) => self.compare(b, a));
        static Comparator __nb04b953c84fde04b7646fdaf(Comparator self, function.ToIntFunction key) =>
            new Chained(self, new Keyed((a, b) => key.applyAsInt(a).CompareTo(key.applyAsInt(b))));
        static Comparator __na9863834c1fecd6e3862a9ac(Comparator self, function.ToLongFunction key) =>
            new Chained(self, new Keyed((a, b) => key.applyAsLong(a).CompareTo(key.applyAsLong(b))));
        static Comparator __nf585929e0bbd59de4c59f838(Comparator self, function.ToDoubleFunction key) =>
            new Chained(self, new Keyed((a, b) => key.applyAsDouble(a).CompareTo(key.applyAsDouble(b))));

        private sealed class Chained : java.lang.Object, Comparator
        {
            private readonly Comparator first, second;
            internal Chained(Comparator a, Comparator b) { first = a; second = b; }
            public int compare(object a, object b) { int r = first.compare(a, b); return r != 0 ? r : second.compare(a, b); }
        }
        private sealed class Keyed : java.lang.Object, Comparator
        {
            private readonly global::System.Func<object, object, int> f;
            internal Keyed(global::System.Func<object, object, int> f) { this.f = f; }
            public int compare(object a, object b) => f(a, b);
        }
    }

    /// <summary>Iterator over a snapshot; remove() removes the last returned element from the source.</summary>
    internal sealed class SnapshotIterator : java.lang.Object, Iterator
    {
        private readonly object[] items;
        private readonly global::System.Action<object> remover;
        private int pos;
        internal SnapshotIterator(object[] items, global::System.Action<object> remover) { this.items = items; this.remover = remover; }
        public bool hasNext() => pos < items.Length;
        public object next()
        {
            if (pos >= items.Length) throw new NoSuchElementException();
            return items[pos++];
        }
        /// <summary>
        /// Removal goes through the remover callback, so for the lists it drops the first element
        /// equal to the last one returned, which need not be the one at that position. A second
        /// remove() without an intervening next() removes again instead of throwing
        /// IllegalStateException as Java's iterators do.
        /// </summary>
        public void remove()
        {
            if (pos == 0) throw new java.lang.IllegalStateException();
            remover(items[pos - 1]);
        }
    }

    [global::System.Serializable] public class NoSuchElementException : java.lang.RuntimeException { public NoSuchElementException() { } }

    /// <summary>Java equals/hashCode for .NET keys (null allowed).</summary>
    internal sealed class JavaEquality : Gen.IEqualityComparer<object>
    {
        internal static readonly JavaEquality Instance = new JavaEquality();
        public new bool Equals(object a, object b) => a == null ? b == null : a.Equals(b);
        public int GetHashCode(object o) => o == null ? 0 : o.GetHashCode();
    }

    public abstract class AbstractCollection : java.lang.Object, Collection
    {
        public abstract bool add(object o);
        public virtual bool isEmpty() => size() == 0;
        public abstract int size();
        public abstract Iterator iterator();
        public abstract object[] toArray();
        public abstract void clear();
        public override string toString()
        {
            var sb = new java.lang.StringBuilder().append("[");
            var it = iterator();
            bool first = true;
            while (it.hasNext()) { if (!first) sb.append(", "); sb.append(it.next()); first = false; }
            return sb.append("]").toString();
        }
    }

    public class ArrayList : AbstractCollection, List
    {
        internal readonly Gen.List<object> items;
        public ArrayList() { items = new Gen.List<object>(); }
        public ArrayList(int capacity) { items = new Gen.List<object>(capacity); }
        internal ArrayList(Gen.IEnumerable<object> src) { items = new Gen.List<object>(src); }
        public override bool add(object o) { items.Add(o); return true; }
        public virtual object get(int index)
        {
            if (index < 0 || index >= items.Count) throw new java.lang.IndexOutOfBoundsException("Index: " + index + ", Size: " + items.Count);
            return items[index];
        }
        public virtual object set(int index, object o) { var old = get(index); items[index] = o; return old; }
        public virtual object remove(int index) { var old = get(index); items.RemoveAt(index); return old; }
        public override int size() => items.Count;
        public override void clear() => items.Clear();
        public override Iterator iterator() => new SnapshotIterator(items.ToArray(), o => items.Remove(o));
        public override object[] toArray() => items.ToArray();
        public virtual object[] toArray(object[] a)
        {
            if (a.Length < items.Count) a = (object[])global::System.Array.CreateInstance(a.GetType().GetElementType(), items.Count);
            for (int i = 0; i < items.Count; i++) a[i] = items[i];
            if (a.Length > items.Count) a[items.Count] = null;
            return a;
        }
    }

    public class LinkedList : AbstractCollection, List, Queue
    {
        private readonly Gen.LinkedList<object> items = new Gen.LinkedList<object>();
        public override bool add(object o) { items.AddLast(o); return true; }
        public virtual void addFirst(object o) => items.AddFirst(o);
        public virtual void addLast(object o) => items.AddLast(o);
        public virtual object pollFirst()
        {
            if (items.Count == 0) return null;
            var v = items.First.Value; items.RemoveFirst(); return v;
        }
        public virtual object poll() => pollFirst();
        public virtual object get(int index)
        {
            if (index < 0 || index >= items.Count) throw new java.lang.IndexOutOfBoundsException("Index: " + index);
            var n = items.First; while (index-- > 0) n = n.Next; return n.Value;
        }
        public virtual object set(int index, object o)
        {
            get(index);
            var n = items.First; while (index-- > 0) n = n.Next; var old = n.Value; n.Value = o; return old;
        }
        public virtual object remove(int index)
        {
            get(index);
            var n = items.First; while (index-- > 0) n = n.Next; items.Remove(n); return n.Value;
        }
        public override int size() => items.Count;
        public override void clear() => items.Clear();
        public override Iterator iterator()
        {
            var a = new object[items.Count]; items.CopyTo(a, 0);
            return new SnapshotIterator(a, o => items.Remove(o));
        }
        public override object[] toArray() { var a = new object[items.Count]; items.CopyTo(a, 0); return a; }
        public virtual object[] toArray(object[] a) => new ArrayList(toArray()).toArray(a);
    }

    public class HashSet : AbstractCollection, Set
    {
        internal readonly Gen.HashSet<object> items = new Gen.HashSet<object>(JavaEquality.Instance);
        public override bool add(object o) => items.Add(o);
        public virtual bool remove(object o) => items.Remove(o);
        public virtual bool contains(object o) => items.Contains(o);
        public override int size() => items.Count;
        public override void clear() => items.Clear();
        public override Iterator iterator() => new SnapshotIterator(toArray(), o => items.Remove(o));
        public override object[] toArray() { var a = new object[items.Count]; items.CopyTo(a); return a; }
    }

    public class HashMap : java.lang.Object, Map
    {
        // Insertion-ordered, with Java equality; the null key is allowed as in java.util.HashMap.
        internal readonly Gen.Dictionary<object, object> map = new Gen.Dictionary<object, object>(JavaEquality.Instance);
        private readonly Gen.List<object> order = new Gen.List<object>();
        private bool hasNull;
        private object nullValue;

        public virtual object get(object key)
        {
            if (key == null) return hasNull ? nullValue : null;
            return map.TryGetValue(key, out var v) ? v : null;
        }
        public virtual object put(object key, object value)
        {
            if (key == null)
            {
                var oldN = nullValue;
                if (!hasNull) order.Add(null);
                hasNull = true; nullValue = value;
                return oldN;
            }
            map.TryGetValue(key, out var old);
            if (!map.ContainsKey(key)) order.Add(key);
            map[key] = value;
            return old;
        }
        public virtual object remove(object key)
        {
            if (key == null)
            {
                if (!hasNull) return null;
                var oldN = nullValue; hasNull = false; nullValue = null; order.Remove(null); return oldN;
            }
            if (!map.TryGetValue(key, out var old)) return null;
            map.Remove(key);
            int i = order.FindIndex(k => k != null && JavaEquality.Instance.Equals(k, key));
            if (i >= 0) order.RemoveAt(i);
            return old;
        }
        public virtual bool containsKey(object key) => key == null ? hasNull : map.ContainsKey(key);
        public virtual bool isEmpty() => size() == 0;
        public virtual int size() => map.Count + (hasNull ? 1 : 0);
        public virtual void clear() { map.Clear(); order.Clear(); hasNull = false; nullValue = null; }

        public virtual Collection values()
        {
            var l = new Gen.List<object>();
            foreach (var k in order) l.Add(get(k));
            // Removing through this view drops the first key in insertion order whose value is
            // equal. Java's values() view removes the entry the iterator just returned, and with
            // duplicate values the two differ.
            return new View(l.ToArray(), v =>
            {
                foreach (var k in order.ToArray()) if (JavaEquality.Instance.Equals(get(k), v)) { remove(k); return; }
            });
        }
        public virtual Set keySet() => new View(order.ToArray(), k => remove(k));

        /// <summary>A keySet()/values() view: a snapshot whose iterator remove() writes through to the map.</summary>
        private sealed class View : AbstractCollection, Set
        {
            private readonly object[] items;
            private readonly global::System.Action<object> remover;
            internal View(object[] items, global::System.Action<object> remover) { this.items = items; this.remover = remover; }
            public override bool add(object o) => throw new java.lang.UnsupportedOperationException();
            public override int size() => items.Length;
            public override Iterator iterator() => new SnapshotIterator(items, remover);
            public override object[] toArray() => (object[])items.Clone();
            public override void clear() { foreach (var o in items) remover(o); }
        }
    }

    public static class Arrays
    {
        public static bool equals(byte[] a, byte[] b)
        {
            if (a == b) return true;
            if (a == null || b == null || a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) return false;
            return true;
        }
        public static bool equals(int[] a, int[] b)
        {
            if (a == b) return true;
            if (a == null || b == null || a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) return false;
            return true;
        }
        public static int[] copyOfRange(int[] original, int from, int to) => CopyRange(original, from, to);
        public static T[] copyOfRange<T>(T[] original, int from, int to) => CopyRange(original, from, to);
        private static T[] CopyRange<T>(T[] original, int from, int to)
        {
            if (from > to) throw new java.lang.IllegalArgumentException(from + " > " + to);
            if (from < 0 || from > original.Length) throw new java.lang.ArrayIndexOutOfBoundsException(from.ToString());
            var r = (T[])global::System.Array.CreateInstance(original.GetType().GetElementType(), to - from);
            global::System.Array.Copy(original, from, r, 0, global::System.Math.Min(original.Length - from, to - from));
            return r;
        }
        /// <summary>Stable sort, as Java's object sort is.</summary>
        public static void sort(object[] a, Comparator c)
        {
            // A null comparator throws here, whereas Java's Arrays.sort takes null as natural
            // ordering.
            var sorted = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.OrderBy(a, x => x, Gen.Comparer<object>.Create(c.compare)));
            global::System.Array.Copy(sorted, a, a.Length);
        }
        /// <summary>
        /// Returns an independent list that can grow. Java's asList gives a fixed-size list backed
        /// by the array, so set() there writes into the array and add() throws
        /// UnsupportedOperationException.
        /// </summary>
        public static List asList(object[] a) => new ArrayList(a);
    }

    public static class Collections
    {
        public static void reverse(List list)
        {
            int n = list.size();
            for (int i = 0, j = n - 1; i < j; i++, j--) { var t = list.get(i); list.set(i, list.get(j)); list.set(j, t); }
        }
    }

    public sealed class UUID : java.lang.Object
    {
        private readonly global::System.Guid guid;
        private UUID(global::System.Guid g) { guid = g; }
        public static UUID randomUUID() => new UUID(global::System.Guid.NewGuid());
        public override string toString() => guid.ToString("D");
    }

    public class Date : java.lang.Object
    {
        private readonly long time;
        public Date() { time = java.lang.System.currentTimeMillis(); }
        public virtual long getTime() => time;
    }
}

namespace java.util.function
{
    public interface Function { object apply(object o); }
    public interface ToIntFunction { int applyAsInt(object o); }
    public interface ToLongFunction { long applyAsLong(object o); }
    public interface ToDoubleFunction { double applyAsDouble(object o); }
}

namespace java.util.regex
{
    public static class Pattern
    {
        /// <summary>Pattern.matches: the whole input must match the regex.</summary>
        public static bool matches(string regex, java.lang.CharSequence input)
        {
            string s = input.ToString();
            // The regex goes to the .NET engine unchanged, so Java-only syntax such as possessive
            // quantifiers is not accepted.
            var m = global::System.Text.RegularExpressions.Regex.Match(s, @"\A(?:" + regex + @")\z");
            return m.Success;
        }
    }
}

namespace java.util.concurrent
{
    public interface BlockingQueue : Queue { }

    /// <summary>A HashMap whose operations are synchronised.</summary>
    public class ConcurrentHashMap : HashMap
    {
        private readonly object sync = new object();
        /// <summary>
        /// Only put rejects null. Here get, containsKey and remove with a null key fall through to
        /// HashMap, whereas Java's ConcurrentHashMap throws NullPointerException in each of them.
        /// </summary>
        public override object get(object key) { lock (sync) return base.get(key); }
        public override object put(object key, object value)
        {
            if (key == null || value == null) throw new java.lang.NullPointerException();
            lock (sync) return base.put(key, value);
        }
        public override object remove(object key) { lock (sync) return base.remove(key); }
        public override bool containsKey(object key) { lock (sync) return base.containsKey(key); }
        public override int size() { lock (sync) return base.size(); }
        public override Collection values() { lock (sync) return base.values(); }
        public override Set keySet() { lock (sync) return base.keySet(); }
        public override void clear() { lock (sync) base.clear(); }
    }

    public class LinkedBlockingQueue : AbstractCollection, BlockingQueue
    {
        protected readonly Gen.LinkedList<object> items = new Gen.LinkedList<object>();
        public override bool add(object o)
        {
            if (o == null) throw new java.lang.NullPointerException();
            lock (items) { items.AddLast(o); Threading.Monitor.PulseAll(items); }
            return true;
        }
        public virtual object poll()
        {
            lock (items)
            {
                if (items.Count == 0) return null;
                var v = items.First.Value; items.RemoveFirst(); return v;
            }
        }
        public override int size() { lock (items) return items.Count; }
        public override void clear() { lock (items) items.Clear(); }
        public override object[] toArray() { lock (items) { var a = new object[items.Count]; items.CopyTo(a, 0); return a; } }
        public override Iterator iterator() => new SnapshotIterator(toArray(), o => { lock (items) items.Remove(o); });
    }

    /// <summary>
    /// Only the queue members are inherited; Java's deque operations such as addFirst or pollLast
    /// are absent.
    /// </summary>
    public class LinkedBlockingDeque : LinkedBlockingQueue { }

    public class Semaphore : java.lang.Object
    {
        private readonly Threading.SemaphoreSlim sem;
        /// <summary>
        /// The fair flag is ignored, so waiters get no first-in-first-out guarantee such as Java's
        /// fair semaphore gives.
        /// </summary>
        public Semaphore(int permits, bool fair) { sem = new Threading.SemaphoreSlim(permits); }
        public virtual void acquire()
        {
            // The interrupt flag is checked once, before the wait, not while waiting.
            if (java.lang.Thread.currentThread().isInterrupted()) { java.lang.Thread.clearFlag(); throw new java.lang.InterruptedException(); }
            sem.Wait();
        }
        public virtual void release() => sem.Release();
    }

    public interface ExecutorService
    {
        void execute(java.lang.Runnable command);
        bool isShutdown();
        global::java.util.List shutdownNow();
    }

    public static class Executors
    {
        public static ExecutorService newFixedThreadPool(int n) => new FixedThreadPool(n);

        /// <summary>n worker threads taking tasks from one queue.</summary>
        private sealed class FixedThreadPool : java.lang.Object, ExecutorService
        {
            private readonly Gen.Queue<java.lang.Runnable> tasks = new Gen.Queue<java.lang.Runnable>();
            private volatile bool shutdown;
            internal FixedThreadPool(int n)
            {
                // Workers are background threads, so they do not keep the process alive as Java's
                // non-daemon pool threads do. An n of zero or less starts no worker and queued
                // tasks never run, where Java throws IllegalArgumentException.
                for (int i = 0; i < n; i++)
                    new Threading.Thread(Work) { IsBackground = true, Name = "pool-worker-" + i }.Start();
            }
            private void Work()
            {
                while (true)
                {
                    java.lang.Runnable r;
                    lock (tasks)
                    {
                        while (tasks.Count == 0 && !shutdown) Threading.Monitor.Wait(tasks);
                        if (shutdown) return;
                        r = tasks.Dequeue();
                    }
                    // A failing task is caught and printed and the same worker goes on. In Java
                    // the exception ends that worker thread and the pool starts a replacement.
                    try { r.run(); }
                    catch (global::System.Exception e) { global::System.Console.Error.WriteLine(e); }
                }
            }
            public void execute(java.lang.Runnable command)
            {
                if (shutdown) throw new RejectedExecutionException();
                lock (tasks) { tasks.Enqueue(command); Threading.Monitor.Pulse(tasks); }
            }
            public bool isShutdown() => shutdown;
            /// <summary>
            /// Tasks already running are not interrupted, unlike in Java's shutdownNow. Only the
            /// pending tasks are stopped and handed back.
            /// </summary>
            public global::java.util.List shutdownNow()
            {
                var rest = new ArrayList();
                lock (tasks)
                {
                    shutdown = true;
                    while (tasks.Count > 0) rest.add(tasks.Dequeue());
                    Threading.Monitor.PulseAll(tasks);
                }
                return rest;
            }
        }
    }

    [global::System.Serializable] public class RejectedExecutionException : java.lang.RuntimeException { }
}

namespace java.util.concurrent.atomic
{
    /// <summary>java.util.concurrent.atomic (imported by the converted code).</summary>
    public class AtomicBoolean : java.lang.Object
    {
        private int value;
        public AtomicBoolean(bool v) { value = v ? 1 : 0; }
        public bool get() => Threading.Volatile.Read(ref value) != 0;
        public void set(bool v) => Threading.Volatile.Write(ref value, v ? 1 : 0);
    }
}
