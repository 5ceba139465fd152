/*
 * Converts objects to and from JSON text with DataContractJsonSerializer, using a memory stream as
 * the buffer in both directions.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Obmevan.CordovaLib.JSON
{
    public static class JsonHelper
    {
        public static string Serialize(object obj)
        {
            // Null gives the JSON literal null rather than an exception from obj.GetType().
            if (obj == null)
                return "null";

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());

            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, obj);

            // Rewinds so the reader starts at the first written byte; the serializer writes UTF-8,
            // which the reader assumes by default.
            stream.Position = 0;
            string result = String.Empty;
            using (StreamReader sr = new StreamReader(stream))
            {
                result = sr.ReadToEnd();
            }
            stream.Close();
            return result;
        }

        public static T Deserialize<T>(string json)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            object result = null;
            // Any parse failure is swallowed and result stays null, so malformed text yields null
            // for a reference type T.
            try
            {
                using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                {
                    result = serializer.ReadObject(stream);
                } 
            }
            catch (Exception)
            {
            } 

            
            return (T)result;
        }

    }
}
