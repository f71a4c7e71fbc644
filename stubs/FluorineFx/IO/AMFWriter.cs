// Stand-in for FluorineFx's FluorineFx.IO.AMFWriter: big-endian AMF0 and AMF3 value writer.
// Lists, dictionaries and other objects in AMF3 go through the writers in src
// (AMF3ObjectWriter, AMF3NameObjectCollectionWriter), which call back WriteAMF3Object/WriteAMF3Array.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using FluorineFx.AMF3;
using FluorineFx.IO.Writers;

namespace FluorineFx.IO
{
    public class AMFWriter
    {
        private const int AMF3IntMin = -0x10000000;
        private const int AMF3IntMax = 0x0FFFFFFF;

        private readonly Stream _stream;
        private readonly Dictionary<string, int> _amf3Strings = new Dictionary<string, int>();
        private readonly Dictionary<object, int> _amf3Objects = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        private readonly Dictionary<string, int> _amf3Traits = new Dictionary<string, int>();

        public AMFWriter(Stream stream)
        {
            _stream = stream;
        }

        protected Stream BaseStream => _stream;

        /// <summary>
        /// True: lists are written as plain AMF3 arrays; false: wrapped in an ArrayCollection.
        /// </summary>
        public bool UseLegacyCollection { get; set; } = true;

        /// <summary>Starts new reference tables (done per header and per body).</summary>
        public void ResetReferences()
        {
            _amf3Strings.Clear();
            _amf3Objects.Clear();
            _amf3Traits.Clear();
        }

        public void Flush()
        {
            _stream.Flush();
        }

        public void Close()
        {
            _stream.Close();
        }

        #region Primitives

        public void WriteByte(byte value)
        {
            _stream.WriteByte(value);
        }

        public void WriteBytes(byte[] bytes)
        {
            _stream.Write(bytes, 0, bytes.Length);
        }

        public void WriteShort(int value)
        {
            WriteByte((byte)(value >> 8));
            WriteByte((byte)value);
        }

        public void WriteInt32(int value)
        {
            WriteByte((byte)(value >> 24));
            WriteByte((byte)(value >> 16));
            WriteByte((byte)(value >> 8));
            WriteByte((byte)value);
        }

        public void WriteDouble(double value)
        {
            long bits = BitConverter.DoubleToInt64Bits(value);
            WriteInt32((int)(bits >> 32));
            WriteInt32((int)bits);
        }

        /// <summary>A string with an unsigned 16-bit length prefix (AMF0 "UTF-8").</summary>
        public void WriteUTF(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            WriteShort(bytes.Length);
            WriteBytes(bytes);
        }

        private void WriteLongUTF(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WriteInt32(bytes.Length);
            WriteBytes(bytes);
        }

        /// <summary>AMF3 variable-length unsigned 29-bit integer.</summary>
        public void WriteAMF3UInt29(int value)
        {
            value &= 0x1FFFFFFF;
            if (value < 0x80)
            {
                WriteByte((byte)value);
            }
            else if (value < 0x4000)
            {
                WriteByte((byte)(((value >> 7) & 0x7F) | 0x80));
                WriteByte((byte)(value & 0x7F));
            }
            else if (value < 0x200000)
            {
                WriteByte((byte)(((value >> 14) & 0x7F) | 0x80));
                WriteByte((byte)(((value >> 7) & 0x7F) | 0x80));
                WriteByte((byte)(value & 0x7F));
            }
            else
            {
                WriteByte((byte)(((value >> 22) & 0x7F) | 0x80));
                WriteByte((byte)(((value >> 15) & 0x7F) | 0x80));
                WriteByte((byte)(((value >> 8) & 0x7F) | 0x80));
                WriteByte((byte)(value & 0xFF));
            }
        }

        #endregion

        #region AMF0

        /// <summary>
        /// Writes one value with the given encoding. With AMF3 the value is preceded by the AMF0
        /// "switch to AMF3" marker (0x11).
        /// </summary>
        public void WriteData(ObjectEncoding objectEncoding, object data)
        {
            if (objectEncoding == ObjectEncoding.AMF3)
            {
                WriteByte(0x11);
                WriteAMF3Data(data);
            }
            else
            {
                WriteAMF0Data(data);
            }
        }

        private void WriteAMF0Data(object data)
        {
            if (data == null)
            {
                WriteByte(0x05);
                return;
            }
            if (data is bool b)
            {
                WriteByte(0x01);
                WriteByte((byte)(b ? 1 : 0));
                return;
            }
            if (data is string || data is char)
            {
                string s = data.ToString();
                if (Encoding.UTF8.GetByteCount(s) > 0xFFFF)
                {
                    WriteByte(0x0C);
                    WriteLongUTF(s);
                }
                else
                {
                    WriteByte(0x02);
                    WriteUTF(s);
                }
                return;
            }
            if (IsNumber(data) || data is Enum)
            {
                WriteByte(0x00);
                WriteDouble(Convert.ToDouble(data));
                return;
            }
            if (data is DateTime date)
            {
                WriteByte(0x0B);
                WriteDouble(ToEpochMilliseconds(date));
                WriteShort(0);
                return;
            }
            if (data is byte[])
            {
                WriteByte(0x11);
                WriteAMF3Data(data);
                return;
            }
            if (data is IDictionary dictionary)
            {
                ASObject aso = data as ASObject;
                if (aso != null && !string.IsNullOrEmpty(aso.TypeName))
                {
                    WriteByte(0x10);
                    WriteUTF(aso.TypeName);
                }
                else
                {
                    WriteByte(0x03);
                }
                foreach (DictionaryEntry entry in dictionary)
                {
                    WriteUTF(entry.Key.ToString());
                    WriteAMF0Data(entry.Value);
                }
                WriteShort(0);
                WriteByte(0x09);
                return;
            }
            if (data is IList list)
            {
                WriteByte(0x0A);
                WriteInt32(list.Count);
                foreach (object item in list)
                    WriteAMF0Data(item);
                return;
            }
            WriteAMF0Data(ToASObject(data));
        }

        #endregion

        #region AMF3

        /// <summary>Writes one AMF3 value, marker included.</summary>
        public void WriteAMF3Data(object data)
        {
            if (data == null)
            {
                WriteByte((byte)AMF3TypeCode.Null);
                return;
            }
            if (data is bool b)
            {
                WriteByte((byte)(b ? AMF3TypeCode.BooleanTrue : AMF3TypeCode.BooleanFalse));
                return;
            }
            if (data is string || data is char)
            {
                WriteByte((byte)AMF3TypeCode.String);
                WriteAMF3String(data.ToString());
                return;
            }
            if (data is Enum)
            {
                WriteAMF3Number(Convert.ToInt64(data));
                return;
            }
            if (data is int || data is uint || data is short || data is ushort || data is byte || data is sbyte || data is long || data is ulong)
            {
                if (data is ulong ul && ul > long.MaxValue)
                {
                    WriteByte((byte)AMF3TypeCode.Number);
                    WriteDouble(ul);
                }
                else
                {
                    WriteAMF3Number(Convert.ToInt64(data));
                }
                return;
            }
            if (data is double || data is float || data is decimal)
            {
                WriteByte((byte)AMF3TypeCode.Number);
                WriteDouble(Convert.ToDouble(data));
                return;
            }
            if (data is DateTime date)
            {
                WriteByte((byte)AMF3TypeCode.DateTime);
                if (!WriteAMF3ObjectReference(data))
                {
                    WriteAMF3UInt29(1);
                    WriteDouble(ToEpochMilliseconds(date));
                }
                return;
            }
            if (data is byte[] bytes)
            {
                WriteByte((byte)AMF3TypeCode.ByteArray);
                if (!WriteAMF3ObjectReference(data))
                {
                    WriteAMF3UInt29((bytes.Length << 1) | 1);
                    WriteBytes(bytes);
                }
                return;
            }
            if (data is IEnumerable sequence && !(data is IList) && !(data is IDictionary) && !(data is NameObjectCollectionBase))
                data = sequence.Cast<object>().ToArray(); // other collections go as arrays
            IAMFWriter writer = data is NameObjectCollectionBase
                ? new AMF3NameObjectCollectionWriter()
                : new AMF3ObjectWriter();
            writer.WriteData(this, data);
        }

        private void WriteAMF3Number(long value)
        {
            if (value >= AMF3IntMin && value <= AMF3IntMax)
            {
                WriteByte((byte)AMF3TypeCode.Integer);
                WriteAMF3UInt29((int)value);
            }
            else
            {
                WriteByte((byte)AMF3TypeCode.Number);
                WriteDouble(value);
            }
        }

        /// <summary>An AMF3 string without marker, using the string reference table.</summary>
        public void WriteAMF3String(string value)
        {
            if (value.Length == 0)
            {
                WriteAMF3UInt29(1);
                return;
            }
            int index;
            if (_amf3Strings.TryGetValue(value, out index))
            {
                WriteAMF3UInt29(index << 1);
                return;
            }
            _amf3Strings.Add(value, _amf3Strings.Count);
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WriteAMF3UInt29((bytes.Length << 1) | 1);
            WriteBytes(bytes);
        }

        private bool WriteAMF3ObjectReference(object value)
        {
            int index;
            if (_amf3Objects.TryGetValue(value, out index))
            {
                WriteAMF3UInt29(index << 1);
                return true;
            }
            _amf3Objects.Add(value, _amf3Objects.Count);
            return false;
        }

        /// <summary>A dense AMF3 array without marker.</summary>
        public void WriteAMF3Array(IList value)
        {
            if (WriteAMF3ObjectReference(value))
                return;
            WriteAMF3UInt29((value.Count << 1) | 1);
            WriteAMF3UInt29(1); // no associative part
            foreach (object item in value)
                WriteAMF3Data(item);
        }

        /// <summary>
        /// An AMF3 object without marker. Dictionaries (and ASObject) become dynamic objects, an
        /// ArrayCollection the externalizable wrapper of its array, other objects a dynamic object
        /// of their public properties and fields.
        /// </summary>
        public void WriteAMF3Object(object value)
        {
            if (WriteAMF3ObjectReference(value))
                return;

            if (value is ArrayCollection collection)
            {
                WriteAMF3Traits(ArrayCollection.ClassName, true, false);
                WriteByte((byte)AMF3TypeCode.Array);
                WriteAMF3Array(collection.List);
                return;
            }

            IDictionary dictionary = value as IDictionary ?? ToASObject(value);
            string typeName = (dictionary as ASObject)?.TypeName ?? string.Empty;
            WriteAMF3Traits(typeName, false, true);
            foreach (DictionaryEntry entry in dictionary)
            {
                string key = entry.Key.ToString();
                if (key.Length == 0)
                    continue; // an empty name would end the dynamic members
                WriteAMF3String(key);
                WriteAMF3Data(entry.Value);
            }
            WriteAMF3UInt29(1); // end of dynamic members
        }

        /// <summary>Traits with no sealed members, inline the first time, then by reference.</summary>
        private void WriteAMF3Traits(string className, bool externalizable, bool dynamic)
        {
            string key = className + (externalizable ? "|e" : "|d");
            int index;
            if (_amf3Traits.TryGetValue(key, out index))
            {
                WriteAMF3UInt29((index << 2) | 1);
                return;
            }
            _amf3Traits.Add(key, _amf3Traits.Count);
            WriteAMF3UInt29(3 | (externalizable ? 4 : 0) | (dynamic ? 8 : 0));
            WriteAMF3String(className);
        }

        #endregion

        #region Helpers

        private static bool IsNumber(object data)
        {
            return data is int || data is uint || data is short || data is ushort || data is byte || data is sbyte
                || data is long || data is ulong || data is double || data is float || data is decimal;
        }

        private static double ToEpochMilliseconds(DateTime date)
        {
            if (date.Kind == DateTimeKind.Local)
                date = date.ToUniversalTime();
            return (date - DateTime.UnixEpoch).TotalMilliseconds;
        }

        private static ASObject ToASObject(object value)
        {
            var result = new ASObject();
            Type type = value.GetType();
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                    result[property.Name] = property.GetValue(value);
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                result[field.Name] = field.GetValue(value);
            return result;
        }

        #endregion
    }
}
