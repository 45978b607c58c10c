/*
 * Saves and loads whole object graphs with BinaryFormatter. It also gives types with custom
 * serialization reflection helpers that copy public instance properties or fields into a
 * SerializationInfo by member name and restore them the same way.
 */
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace DCS_100.Model
{
    public static class Serializer
    {
        public static void SaveBinFile(object obj, string path)
        {
            // FileMode.Create replaces an existing file from the start.
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                new BinaryFormatter().Serialize(stream, obj);
            }
        }

        public static object ReadBinFile(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                // Returns the root object as saved; the caller casts it to the type it expects.
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }

    /// <summary>
    /// Writes an object's public properties and fields into SerializationInfo by name and reads
    /// back those found there.
    /// </summary>
    public static class SerializerHelper
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance;

        public static void SerializationPropertyHelper(SerializationInfo info, object obj)
        {
            foreach (PropertyInfo property in obj.GetType().GetProperties(Members))
            {
                // Get-only and set-only properties are not stored, so the read helper finds
                // nothing to restore for them.
                if (property.CanRead && property.CanWrite)
                {
                    // Stores the declared type so GetValue can read the value back as that type.
                    info.AddValue(property.Name, property.GetValue(obj), property.PropertyType);
                }
            }
        }

        public static void SerializationFieldHelper(SerializationInfo info, object obj)
        {
            foreach (FieldInfo field in obj.GetType().GetFields(Members))
            {
                info.AddValue(field.Name, field.GetValue(obj), field.FieldType);
            }
        }

        public static void DeserializationPropertyHelper(SerializationInfo info, object obj)
        {
            // Only entries present are applied: members absent from the data keep their current
            // values, and entry names with no writable public property are skipped.
            foreach (SerializationEntry entry in info)
            {
                PropertyInfo property = obj.GetType().GetProperty(entry.Name, Members);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(obj, info.GetValue(entry.Name, property.PropertyType));
                }
            }
        }

        public static void DeSerializationFieldHelper(SerializationInfo info, object obj)
        {
            foreach (SerializationEntry entry in info)
            {
                FieldInfo field = obj.GetType().GetField(entry.Name, Members);
                if (field != null)
                {
                    field.SetValue(obj, info.GetValue(entry.Name, field.FieldType));
                }
            }
        }
    }
}
