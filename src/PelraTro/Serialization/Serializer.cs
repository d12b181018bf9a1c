/*
 * Static helpers that write objects to XML files or strings with XmlSerializer and read them back.
 * Serializer instances are cached per target type and extra-type list. Every public method reports
 * errors through a message instead of throwing: success leaves "OK", and failure stores the inner
 * exception's message when there is one and returns false, null or default.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using PelraTro.Lang;


namespace PelraTro.Serialization
{
    public static class Serializer
    {
        /// <summary>
        /// XmlSerializer constructors that take extra types generate a new serialization assembly
        /// on every call, so reusing instances avoids repeated code generation and memory growth.
        /// </summary>
        private static readonly ConcurrentDictionary<string, XmlSerializer> serializerCache = new ConcurrentDictionary<string, XmlSerializer>();

        private static XmlSerializer GetSerializer(Type targetType, Type[] extraTypes)
        {
            // The key is the target's assembly-qualified name followed by each extra type's,
            // separated by '|'. The same extra types in another order make a separate entry.
            StringBuilder key = new StringBuilder(targetType.AssemblyQualifiedName);
            if (extraTypes != null)
                foreach (Type t in extraTypes)
                    key.Append('|').Append(t.AssemblyQualifiedName);
            return serializerCache.GetOrAdd(key.ToString(), k => new XmlSerializer(targetType, extraTypes));
        }
        public static bool SerializeObject(object target, string filename)
        {
            // Overloads without extra types pass an empty array, and null or an empty array give
            // the same cache key.
            return SerializeObject(target.GetType(), new Type[] {}, target, filename, out var message);
        }

        public static bool SerializeObject(object target, string filename, out string message)
        {
            return SerializeObject(target.GetType(), new Type[] {}, target, filename, out message);
        }
        
        public static bool SerializeObject(Type targetType, Type[] extraTypes, object target, string filename)
        {
            return SerializeObject(targetType, extraTypes, target, filename, out var message);
        }

        public static bool SerializeObject(Type targetType, Type[] extraTypes, object target, string filename, out string message)
        {
            message = "OK";
            FileStream fileStream = null;

            try
            {
                // Requires the exact runtime type, so a subclass instance passed with its base
                // type fails here and is reported through message.
                if(target.GetType() != targetType)
                    throw new Exception(string.Format(LangLoader.T("Несовпадение типов: Тип для сериализации - {0}, а тип сериализуемого объекта - {1}!"), targetType, target.GetType()));

                XmlSerializer serializer = GetSerializer(targetType, extraTypes);
                // FileMode.Create overwrites an existing file, and FileShare.None makes the write
                // fail while another handle holds the file.
                fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);

                serializer.Serialize(fileStream, target);
                return true;
            }
            catch (Exception e)
            {
                // XmlSerializer wraps its errors in an InvalidOperationException, so the inner
                // message is usually the informative one.
                message = e.InnerException != null ? e.InnerException.Message : e.Message;                
                return false;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
        }

        //сериализация объекта в строку
        public static string SerializeToString<T>(T target, Type[] extraTypes, out string message)
        {
            message = "OK";

            try
            {
                //type of serializer
                XmlSerializer serializer = GetSerializer(typeof(T), extraTypes);
                // The output string carries a utf-16 XML declaration, because a StringWriter
                // reports UTF-16 as its encoding.
                StringWriter writer = new StringWriter(CultureInfo.GetCultureInfo("en-US"));
                serializer.Serialize(writer, target);

                return writer.ToString();
            }
            catch (Exception e)
            {
                message = e.InnerException != null ? e.InnerException.Message : e.Message;                
                return null;
            }
        }

        public static object DeserializeObject(Type targetType, string filename, out string message)
        {
            return DeserializeObject(targetType, new Type[] {}, filename, out message);
        }
        
        public static object DeserializeObject(Type targetType, string filename)
        {
            return DeserializeObject(targetType, new Type[] { }, filename, out var message);
        }
        
        public static object DeserializeObject(Type targetType, Type[] extraTypes, string filename)
        {
            return DeserializeObject(targetType, extraTypes, filename, out var message);
        }

        public static object DeserializeObject(Type targetType, Type[] extraTypes, string filename, out string message)
        {
            message = "OK";

            // A missing file returns null with message still "OK", while a read or parse failure
            // returns null with the error text.
            if (!File.Exists(filename))
                return null;

            FileStream fileStream = null;

            try
            {
                XmlSerializer serializer = GetSerializer(targetType, extraTypes);
                // FileShare.None also blocks other readers while the file is open.
                fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None);

                return serializer.Deserialize(fileStream);
            }
            catch (Exception e)
            {
                message = e.InnerException != null ? e.InnerException.Message : e.Message;                
                return null;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
        }

        //десериализация объекта из строки
        public static T DeserializeFromString<T>(string source, Type[] extraTypes, out string message)
        {
            message = "OK";

            try
            {
                XmlSerializer serializer = GetSerializer(typeof(T), extraTypes);
                T result;

                using (var stream = new MemoryStream())
                {
                    // Encoding.Unicode gives UTF-16 little-endian bytes without a byte-order mark,
                    // matching the utf-16 declaration that SerializeToString output carries.
                    byte[] buffer = Encoding.Unicode.GetBytes(source);
                    stream.Write(buffer, 0, buffer.Length);
                    stream.Position = 0;
                    result = (T)serializer.Deserialize(stream);
                }

                return result;
            }
            catch (Exception e)
            {
                message = e.InnerException != null ? e.InnerException.Message : e.Message;                
                // default is null for reference types and zero for value types, so for a
                // value-type T only message separates a failure from a real zero value.
                return default;
            }
        }
    }
}
