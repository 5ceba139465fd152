// Stand-in for org.json (JSONObject, JSONArray) as the converted code calls it. Parsing hands on to
// Newtonsoft.Json; JSONObject(bean) names keys from the bean's getX()/isX() getters as org.json does.
using Gen = System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Inv = System.Globalization.CultureInfo;

namespace org.json
{
    [global::System.Serializable]
    public class JSONException : java.lang.RuntimeException { public JSONException(string m) : base(m) { } }

    internal static class JSON
    {
        internal static readonly object NULL = new NullValue();
        private sealed class NullValue { public override string ToString() => "null"; public override bool Equals(object o) => o == null || o is NullValue; public override int GetHashCode() => 0; }

        internal static object FromToken(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object: return new JSONObject((JObject)t);
                case JTokenType.Array: return new JSONArray((JArray)t);
                case JTokenType.Integer:
                    {
                        var v = (global::System.Numerics.BigInteger)((JValue)t).ToObject<global::System.Numerics.BigInteger>();
                        if (v >= int.MinValue && v <= int.MaxValue) return (int)v;
                        if (v >= long.MinValue && v <= long.MaxValue) return (long)v;
                        return (double)v;
                    }
                case JTokenType.Float: return (double)t;
                case JTokenType.Boolean: return (bool)t;
                case JTokenType.Null: case JTokenType.Undefined: return NULL;
                default: return (string)t;
            }
        }

        /// <summary>Wraps a value as org.json stores it: arrays and collections become JSONArray, maps and beans JSONObject.</summary>
        internal static object Wrap(object o)
        {
            if (o == null) return NULL;
            if (o is JSONObject || o is JSONArray || o is string || o is bool || o is int || o is long || o is double || o is float
                || o is short || o is byte || o is sbyte || o is char || o == NULL) return o;
            if (o is java.lang.Integer i) return i.intValue();
            if (o is java.lang.Long l) return l.longValue();
            if (o is java.lang.Boolean b) return b.booleanValue();
            if (o is global::System.Array a) return new JSONArray((object)a);
            if (o is java.util.Collection c) return new JSONArray((object)c.toArray());
            if (o is java.util.Map m)
            {
                var j = new JSONObject();
                foreach (var k in m.keySet().toArray()) j.put(k?.ToString(), m.get(k));
                return j;
            }
            if (o is global::System.Enum || o is java.lang.Enum) return o.ToString();
            string ns = o.GetType().Namespace ?? "";
            if (ns.StartsWith("java") || ns.StartsWith("System")) return o.ToString();
            return new JSONObject(o);
        }

        /// <summary>
        /// JsonConvert.ToString leaves '/' alone, whereas org.json's quote writes "&lt;/" as
        /// "&lt;\/".
        /// </summary>
        internal static string Quote(string s) => Newtonsoft.Json.JsonConvert.ToString(s);

        internal static string ValueToString(object v)
        {
            switch (v)
            {
                case null: return "null";
                case string s: return Quote(s);
                case bool b: return b ? "true" : "false";
                case float f: return float.IsNaN(f) || float.IsInfinity(f) ? Number(f) : f.ToString("R", Inv.InvariantCulture);
                case double d: return Number(d);
                case global::System.IFormattable n: return n.ToString(null, Inv.InvariantCulture);
                // A char is not IFormattable, so it reaches this case and is written without
                // quotes, where org.json writes it as a quoted string.
                default: return v == NULL ? "null" : v.ToString();
            }
        }

        /// <summary>org.json number text: no trailing ".0".</summary>
        private static string Number(double d)
        {
            if (double.IsNaN(d) || double.IsInfinity(d)) throw new JSONException("JSON does not allow non-finite numbers.");
            // Very large or very small values come out in .NET form such as 1E+20, where org.json
            // gives Java's 1.0E20.
            string s = d.ToString("R", Inv.InvariantCulture);
            return s;
        }
    }

    public class JSONObject : java.lang.Object
    {
        private readonly Gen.Dictionary<string, object> map = new Gen.Dictionary<string, object>();
        /// <summary>
        /// Keys stay in insertion order, so toString lists members in that order, while org.json's
        /// HashMap gives no set order.
        /// </summary>
        private readonly Gen.List<string> keys = new Gen.List<string>();

        public JSONObject() { }

        public JSONObject(string source)
        {
            JToken t;
            try { t = JToken.Parse(source); }
            catch (Newtonsoft.Json.JsonException e) { throw new JSONException(e.Message); }
            if (!(t is JObject o)) throw new JSONException("A JSONObject text must begin with '{'");
            Fill(o);
        }

        internal JSONObject(JObject o) { Fill(o); }

        private void Fill(JObject o)
        {
            // With Newtonsoft's default load settings a repeated key replaces the earlier one,
            // where org.json throws a duplicate-key JSONException.
            foreach (var p in o.Properties()) Set(p.Name, JSON.FromToken(p.Value));
        }

        /// <summary>A JSONObject from a bean: each public no-argument getX()/isX() (not getClass) gives key x, the first
        /// letter lower-cased unless the second is upper case too; null values are left out.</summary>
        public JSONObject(object bean)
        {
            if (bean is string s) { var o = new JSONObject(s); foreach (var k in o.keys) Set(k, o.map[k]); return; }
            foreach (var m in bean.GetType().GetMethods(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance))
            {
                if (m.GetParameters().Length != 0 || m.ReturnType == typeof(void) || m.IsGenericMethodDefinition || m.IsSpecialName) continue;
                string name = m.Name, key;
                // Unlike org.json, the letter after get or is need not be upper case, so a method
                // named getaway still gives the key away.
                if (name.StartsWith("get", global::System.StringComparison.Ordinal) && name.Length > 3) key = name.Substring(3);
                else if (name.StartsWith("is", global::System.StringComparison.Ordinal) && name.Length > 2) key = name.Substring(2);
                else continue;
                if (name == "getClass" || name == "getDeclaringClass") continue;
                if (key.Length == 1) key = key.ToLowerInvariant();
                else if (!char.IsUpper(key[1])) key = char.ToLowerInvariant(key[0]) + key.Substring(1);
                if (map.ContainsKey(key)) continue;
                object v;
                try { v = m.Invoke(bean, null); }
                catch (global::System.Exception) { continue; }
                if (v != null) Set(key, JSON.Wrap(v));
            }
        }

        private void Set(string key, object v)
        {
            if (!map.ContainsKey(key)) keys.Add(key);
            map[key] = v;
        }

        public virtual JSONObject put(string key, object value)
        {
            if (key == null) throw new java.lang.NullPointerException("Null key.");
            if (value == null) { if (map.Remove(key)) keys.Remove(key); return this; }
            // A NaN or infinite double is accepted here and fails only later, in toString.
            // org.json's put throws for non-finite numbers at once.
            Set(key, JSON.Wrap(value));
            return this;
        }
        public virtual JSONObject put(string key, int value) => put(key, (object)value);
        public virtual JSONObject put(string key, long value) => put(key, (object)value);
        public virtual JSONObject put(string key, bool value) => put(key, (object)value);
        public virtual JSONObject put(string key, string value) => put(key, (object)value);

        /// <summary>Adds a value; a second value under the key turns it into a JSONArray.</summary>
        public virtual JSONObject accumulate(string key, object value)
        {
            object v = JSON.Wrap(value);
            if (!map.TryGetValue(key, out var old)) { if (value != null) Set(key, value is JSONArray ? new JSONArray().put(v) : v); }
            else if (old is JSONArray a) a.put(v);
            else Set(key, new JSONArray().put(old).put(v));
            return this;
        }

        public virtual object get(string key)
        {
            if (key == null) throw new JSONException("Null key.");
            if (!map.TryGetValue(key, out var v)) throw new JSONException("JSONObject[" + JSON.Quote(key) + "] not found.");
            return v;
        }

        public virtual string getString(string key)
        {
            object v = get(key);
            if (v is string s) return s;
            throw new JSONException("JSONObject[" + JSON.Quote(key) + "] not a string.");
        }

        public virtual int getInt(string key)
        {
            object v = get(key);
            switch (v)
            {
                case int i: return i;
                case long l: return (int)l;
                // C# leaves the result of an out-of-range double-to-int cast unspecified, where
                // Java's (int) clamps to the int range and turns NaN into 0.
                case double d: return (int)d;
                case string s when double.TryParse(s, global::System.Globalization.NumberStyles.Float, Inv.InvariantCulture, out var p): return (int)p;
            }
            throw new JSONException("JSONObject[" + JSON.Quote(key) + "] is not a number.");
        }


        public override string toString()
        {
            var sb = new global::System.Text.StringBuilder("{");
            bool first = true;
            foreach (var k in keys)
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append(JSON.Quote(k)).Append(':').Append(JSON.ValueToString(map[k]));
            }
            return sb.Append('}').ToString();
        }
    }

    public class JSONArray : java.lang.Object
    {
        private readonly Gen.List<object> list = new Gen.List<object>();

        public JSONArray() { }

        public JSONArray(string source)
        {
            JToken t;
            try { t = JToken.Parse(source); }
            catch (Newtonsoft.Json.JsonException e) { throw new JSONException(e.Message); }
            if (!(t is JArray a)) throw new JSONException("A JSONArray text must start with '['");
            foreach (var e in a) list.Add(JSON.FromToken(e));
        }

        internal JSONArray(JArray a) { foreach (var e in a) list.Add(JSON.FromToken(e)); }

        /// <summary>A JSONArray from an array (nested arrays become nested JSONArrays) or a collection.</summary>
        public JSONArray(object array)
        {
            if (array is string s) { foreach (var e in new JSONArray(s).list) list.Add(e); return; }
            if (array is java.util.Collection c) array = c.toArray();
            if (!(array is global::System.Array a)) throw new JSONException("JSONArray initial value should be a string or collection or array.");
            foreach (var e in a) list.Add(JSON.Wrap(e));
        }

        public virtual int length() => list.Count;
        public virtual object get(int index)
        {
            if (index < 0 || index >= list.Count) throw new JSONException("JSONArray[" + index + "] not found.");
            return list[index];
        }
        public virtual JSONObject getJSONObject(int index) => get(index) as JSONObject ?? throw new JSONException("JSONArray[" + index + "] is not a JSONObject.");
        public virtual JSONArray put(object value) { list.Add(JSON.Wrap(value)); return this; }
        public virtual object remove(int index)
        {
            if (index < 0 || index >= list.Count) return null;
            var v = list[index]; list.RemoveAt(index); return v;
        }

        public override string toString()
        {
            var sb = new global::System.Text.StringBuilder("[");
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0) sb.Append(',');
                sb.Append(JSON.ValueToString(list[i]));
            }
            return sb.Append(']').ToString();
        }
    }
}
