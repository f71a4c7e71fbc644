// Stand-in for FluorineFx's FluorineFx.IO.AMFReader: big-endian AMF0 and AMF3 value reader.
// Objects (anonymous, typed, dynamic) become ASObject, dense arrays object[], arrays with
// associative keys and AMF0 ECMA arrays ASObject, integers int, numbers double, dates DateTime (UTC),
// byte arrays byte[], XML its text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FluorineFx.AMF3;

namespace FluorineFx.IO
{
    public class AMFReader
    {
        private readonly Stream _stream;
        private readonly List<object> _amf0Objects = new List<object>();
        private readonly List<string> _amf3Strings = new List<string>();
        private readonly List<object> _amf3Objects = new List<object>();
        private readonly List<ClassDefinition> _amf3Traits = new List<ClassDefinition>();

        public AMFReader(Stream stream)
        {
            _stream = stream;
        }

        /// <summary>Starts new reference tables (done per header and per body).</summary>
        public void ResetReferences()
        {
            _amf0Objects.Clear();
            _amf3Strings.Clear();
            _amf3Objects.Clear();
            _amf3Traits.Clear();
        }

        #region Primitives

        public byte ReadByte()
        {
            int value = _stream.ReadByte();
            if (value < 0)
                throw new EndOfStreamException("AMF data ended early.");
            return (byte)value;
        }

        public byte[] ReadBytes(int count)
        {
            byte[] bytes = new byte[count];
            _stream.ReadExactly(bytes, 0, count);
            return bytes;
        }

        public ushort ReadUInt16()
        {
            return (ushort)((ReadByte() << 8) | ReadByte());
        }

        public int ReadInt32()
        {
            return (ReadByte() << 24) | (ReadByte() << 16) | (ReadByte() << 8) | ReadByte();
        }

        public double ReadDouble()
        {
            long high = (uint)ReadInt32();
            long low = (uint)ReadInt32();
            return BitConverter.Int64BitsToDouble((high << 32) | low);
        }

        /// <summary>A string with an unsigned 16-bit length prefix (AMF0 "UTF-8").</summary>
        public string ReadUTF()
        {
            int length = ReadUInt16();
            return Encoding.UTF8.GetString(ReadBytes(length));
        }

        private string ReadLongUTF()
        {
            int length = ReadInt32();
            return Encoding.UTF8.GetString(ReadBytes(length));
        }

        /// <summary>AMF3 variable-length unsigned 29-bit integer.</summary>
        public int ReadAMF3UInt29()
        {
            int value = 0;
            for (int i = 0; i < 3; i++)
            {
                byte b = ReadByte();
                if ((b & 0x80) == 0)
                    return (value << 7) | b;
                value = (value << 7) | (b & 0x7F);
            }
            return (value << 8) | ReadByte();
        }

        #endregion

        #region AMF0

        /// <summary>Reads one AMF0 value (which may switch to AMF3 with marker 0x11).</summary>
        public object ReadData()
        {
            return ReadAMF0Data(ReadByte());
        }

        private object ReadAMF0Data(byte marker)
        {
            switch (marker)
            {
                case 0x00: return ReadDouble();
                case 0x01: return ReadByte() != 0;
                case 0x02: return ReadUTF();
                case 0x03: return ReadAMF0Object(new ASObject());
                case 0x04: return null; // movieclip, reserved
                case 0x05: return null;
                case 0x06: return null; // undefined
                case 0x07: return _amf0Objects[ReadUInt16()];
                case 0x08:
                    ReadInt32(); // count hint
                    return ReadAMF0Object(new ASObject());
                case 0x0A:
                    {
                        int count = ReadInt32();
                        object[] array = new object[count];
                        _amf0Objects.Add(array);
                        for (int i = 0; i < count; i++)
                            array[i] = ReadData();
                        return array;
                    }
                case 0x0B:
                    {
                        double milliseconds = ReadDouble();
                        ReadUInt16(); // time zone, unused
                        return DateTime.UnixEpoch.AddMilliseconds(milliseconds);
                    }
                case 0x0C: return ReadLongUTF();
                case 0x0D: return null; // unsupported
                case 0x0F: return ReadLongUTF(); // XML document as text
                // The class name only goes into TypeName, so a typed object is always an ASObject
                // here; FluorineFx instead builds a registered .NET class of that name when it
                // finds one and falls back to ASObject otherwise.
                case 0x10: return ReadAMF0Object(new ASObject(ReadUTF()));
                case 0x11: return ReadAMF3Data();
                default: throw new FormatException("Unknown AMF0 marker 0x" + marker.ToString("X2") + ".");
            }
        }

        private ASObject ReadAMF0Object(ASObject result)
        {
            _amf0Objects.Add(result);
            while (true)
            {
                string key = ReadUTF();
                byte marker = ReadByte();
                if (key.Length == 0 && marker == 0x09)
                    return result;
                result[key] = ReadAMF0Data(marker);
            }
        }

        #endregion

        #region AMF3

        /// <summary>Reads one AMF3 value, marker included.</summary>
        public object ReadAMF3Data()
        {
            byte marker = ReadByte();
            switch ((AMF3TypeCode)marker)
            {
                case AMF3TypeCode.Undefined:
                case AMF3TypeCode.Null:
                    return null;
                case AMF3TypeCode.BooleanFalse: return false;
                case AMF3TypeCode.BooleanTrue: return true;
                case AMF3TypeCode.Integer:
                    {
                        int value = ReadAMF3UInt29();
                        return (value & 0x10000000) != 0 ? value - 0x20000000 : value;
                    }
                case AMF3TypeCode.Number: return ReadDouble();
                case AMF3TypeCode.String: return ReadAMF3String();
                case AMF3TypeCode.XmlDocument:
                case AMF3TypeCode.Xml:
                    {
                        int header = ReadAMF3UInt29();
                        if ((header & 1) == 0)
                            return _amf3Objects[header >> 1];
                        string xml = Encoding.UTF8.GetString(ReadBytes(header >> 1));
                        _amf3Objects.Add(xml);
                        return xml;
                    }
                case AMF3TypeCode.DateTime:
                    {
                        int header = ReadAMF3UInt29();
                        if ((header & 1) == 0)
                            return _amf3Objects[header >> 1];
                        DateTime date = DateTime.UnixEpoch.AddMilliseconds(ReadDouble());
                        _amf3Objects.Add(date);
                        return date;
                    }
                case AMF3TypeCode.Array: return ReadAMF3Array();
                case AMF3TypeCode.Object: return ReadAMF3Object();
                case AMF3TypeCode.ByteArray:
                    {
                        int header = ReadAMF3UInt29();
                        if ((header & 1) == 0)
                            return _amf3Objects[header >> 1];
                        byte[] bytes = ReadBytes(header >> 1);
                        _amf3Objects.Add(bytes);
                        return bytes;
                    }
                default: throw new FormatException("Unsupported AMF3 marker 0x" + marker.ToString("X2") + ".");
            }
        }

        /// <summary>An AMF3 string without marker, using the string reference table.</summary>
        public string ReadAMF3String()
        {
            int header = ReadAMF3UInt29();
            if ((header & 1) == 0)
                return _amf3Strings[header >> 1];
            int length = header >> 1;
            if (length == 0)
                return string.Empty;
            string value = Encoding.UTF8.GetString(ReadBytes(length));
            _amf3Strings.Add(value);
            return value;
        }

        private object ReadAMF3Array()
        {
            int header = ReadAMF3UInt29();
            if ((header & 1) == 0)
                return _amf3Objects[header >> 1];
            int count = header >> 1;
            string key = ReadAMF3String();
            if (key.Length == 0)
            {
                object[] array = new object[count];
                _amf3Objects.Add(array);
                for (int i = 0; i < count; i++)
                    array[i] = ReadAMF3Data();
                return array;
            }
            // Associative part first, then the dense part under the keys "0", "1", ...
            ASObject result = new ASObject();
            _amf3Objects.Add(result);
            while (key.Length != 0)
            {
                result[key] = ReadAMF3Data();
                key = ReadAMF3String();
            }
            for (int i = 0; i < count; i++)
                result[i.ToString()] = ReadAMF3Data();
            return result;
        }

        private object ReadAMF3Object()
        {
            int header = ReadAMF3UInt29();
            if ((header & 1) == 0)
                return _amf3Objects[header >> 1];

            ClassDefinition traits;
            if ((header & 2) == 0)
            {
                traits = _amf3Traits[header >> 2];
            }
            else
            {
                bool externalizable = (header & 4) != 0;
                bool dynamic = (header & 8) != 0;
                int memberCount = header >> 4;
                string className = ReadAMF3String();
                string[] members = new string[memberCount];
                for (int i = 0; i < memberCount; i++)
                    members[i] = ReadAMF3String();
                traits = new ClassDefinition(className, members, externalizable, dynamic);
                _amf3Traits.Add(traits);
            }

            if (traits.IsExternalizable)
            {
                // Only the Flex wrappers are known: their content is the single value inside.
                if (traits.ClassName == ArrayCollection.ClassName || traits.ClassName == "flex.messaging.io.ObjectProxy")
                {
                    // Here the wrapper is dropped and the bare inner value is both returned and
                    // referenced; FluorineFx returns an ArrayCollection object for that class
                    // instead of the bare list.
                    int index = _amf3Objects.Count;
                    _amf3Objects.Add(null);
                    object content = ReadAMF3Data();
                    _amf3Objects[index] = content;
                    return content;
                }
                // For any other externalizable class FluorineFx creates the registered
                // IExternalizable type and calls its ReadExternal; this stub throws instead.
                throw new NotSupportedException("Externalizable class '" + traits.ClassName + "' is not supported.");
            }

            // As in AMF0, a typed AMF3 object stays an ASObject with its class name in TypeName,
            // where FluorineFx would create the registered .NET class.
            ASObject result = string.IsNullOrEmpty(traits.ClassName) ? new ASObject() : new ASObject(traits.ClassName);
            _amf3Objects.Add(result);
            foreach (string member in traits.Members)
                result[member] = ReadAMF3Data();
            if (traits.IsDynamic)
            {
                for (string key = ReadAMF3String(); key.Length != 0; key = ReadAMF3String())
                    result[key] = ReadAMF3Data();
            }
            return result;
        }

        #endregion
    }
}
