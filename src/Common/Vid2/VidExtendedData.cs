/*
 * Holds a dictionary of typed values keyed by group/element tags and serialises it as text.
 * ToBytes writes an int entry count, then for each entry a "Group,Element,TypeName" string and the
 * value's text. FromBytes splits each key string, parses the type name back to a ValueType and
 * rebuilds the matching value element, returning null on malformed input. The VidValueElement
 * subclasses pair each primitive with its ValueType so the type can be recorded and restored.
 * Every new instance gets a Vid/Version entry from its constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Common.Vid2.Visuals;

namespace Alsaren.miviVel.Common.Vid2
{
    public class VidExtendedData
    {
        /// <summary>
        /// Each access builds a new tag, and since VidTag has no equality members, two such tags
        /// are different dictionary keys.
        /// </summary>
        public static VidTag VersionTag => new VidTag("Vid", "Version");
        public static VidIntegerValueElement VersionValue => new VidIntegerValueElement(1);

        /// <summary>
        /// Keys compare by reference, so lookups must use tag objects taken from this dictionary's
        /// own Keys.
        /// </summary>
        public Dictionary<VidTag, IVidValue> Data { get; set; }

        public VidExtendedData(Dictionary<VidTag, IVidValue> data)
        {
            Data = data;
            // The version entry goes into the caller's dictionary object itself, so the caller
            // sees it as well.
            Add(VersionTag, VersionValue);
        }

        public void Add(VidTag key, IVidValue value)
        {
            // Dictionary.Add throws only when the same tag object is added twice; a fresh tag with
            // equal group and element is stored as a separate entry.
            Data.Add(key, value);
        }

        public byte[] ToBytes()
        {
            using (var stream = new System.IO.MemoryStream())
            {
                var writer = new AlsarenStreamWriter(stream);

                writer.WriteInt(Data.Count);
                // Entries are written in the dictionary's enumeration order, and FromBytes adds
                // them back in the order it reads them.
                for (var index = 0; index < Data.Count; index++)
                {
                    var dataKey = Data.ElementAt(index).Key;
                    var dataValue = Data.ElementAt(index).Value;

                    // For a float entry the key reads "Carotid,ScanDistance,Float". The type is
                    // written by its enum name so Enum.Parse can restore it, and a comma inside a
                    // group or element would break the three-part split on read.
                    var key = string.Format("{0},{1},{2}", dataKey.Group, dataKey.Element, dataValue.Type);
                    writer.WriteString(key);
                    // The value is stored as its default text form, so 12.5 becomes the string
                    // "12.5", and FromBytes parses it back from that text.
                    var value = string.Format("{0}", dataValue.GetValue());
                    writer.WriteString(value);
                }

                return stream.ToArray();
            }
        }

        public static VidExtendedData FromBytes(byte[] data)
        {
            // Every exception while reading is swallowed so callers see null, including
            // InvalidDataException from a bad length prefix.
            try
            {
                // Null or empty input yields null rather than an empty container.
                if (data == null || !data.Any()) return null;

                using (var stream = new System.IO.MemoryStream(data) {Position = 0})
                {
                    var reader = new AlsarenStreamReader(stream);

                    var size = reader.ReadInt();
                    // A count of zero, or one larger than the whole array, is treated as invalid
                    // and falls through to return null.
                    if (size > 0 && size <= data.Length)
                    {
                        // The new container already holds its own version entry before the stored
                        // entries are added.
                        var final = new VidExtendedData(new Dictionary<VidTag, IVidValue>());

                        for (var index = 0; index < size; index++)
                        {
                            var parts = reader.ReadString().Split(',');
                            // A key string without exactly three comma-separated parts sets the
                            // result to null and stops reading, so the whole decode fails.
                            if (parts.Length != 3)
                            {
                                final = null;
                                break;
                            }

                            var tag = new VidTag(parts[0], parts[1]);
                            var strValue = reader.ReadString();
                            // Enum.Parse throws for an unknown type name, and the catch below
                            // turns that into a null result.
                            var valueType = (ValueType) Enum.Parse(typeof(ValueType), parts[2]);
                            IVidValue value;
                            switch (valueType)
                            {
                                case ValueType.String:
                                    value = new VidStringValueElement(strValue);
                                    break;
                                case ValueType.Double:
                                    // Each Parse throws on text that does not fit its type, such
                                    // as "300" for Byte, and that also ends in null.
                                    value = new VidDoubleValueElement(double.Parse(strValue));
                                    break;
                                case ValueType.Float:
                                    value = new VidFloatValueElement(float.Parse(strValue));
                                    break;
                                case ValueType.Integer:
                                    value = new VidIntegerValueElement(int.Parse(strValue));
                                    break;
                                case ValueType.Long:
                                    value = new VidLongValueElement(long.Parse(strValue));
                                    break;
                                case ValueType.Uint:
                                    value = new VidUintValueElement(uint.Parse(strValue));
                                    break;
                                case ValueType.Ulong:
                                    value = new VidUlongValueElement(ulong.Parse(strValue));
                                    break;
                                case ValueType.Ushort:
                                    value = new VidUshortValueElement(ushort.Parse(strValue));
                                    break;
                                case ValueType.Byte:
                                    value = new VidByteValueElement(byte.Parse(strValue));
                                    break;
                                case ValueType.Short:
                                    value = new VidShortValueElement(short.Parse(strValue));
                                    break;
                                default:
                                    value = null;
                                    break;
                            }

                            final?.Add(tag, value);
                        }

                        return final;
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
    }

    /// <summary>
    /// Has no equality or hash overrides, so a VidTag used as a dictionary key matches only itself.
    /// </summary>
    public class VidTag
    {
        public VidTag(string group, string element)
        {
            Group = group;
            Element = element;
        }

        public string Group { get; set; }
        public string Element { get; set; }
    }

    public abstract class VidValueElement<T> : IVidValue
    {
        /// <summary>
        /// The base constructor stores nothing; each subclass assigns Value itself.
        /// </summary>
        protected VidValueElement(T value)
        {
        }

        public T Value { get; protected set; }
        public abstract ValueType Type { get; }

        /// <summary>
        /// Returns the value boxed as object so ToBytes can format any element type the same way.
        /// </summary>
        public object GetValue()
        {
            return Value;
        }
    }

    public class VidIntegerValueElement : VidValueElement<int>
    {
        public VidIntegerValueElement(int value) : base(value)
        {
            Value = value;
        }

        public override ValueType Type => ValueType.Integer;
    }

    public class VidStringValueElement : VidValueElement<string>
    {
        public override ValueType Type => ValueType.String;

        public VidStringValueElement(string value) : base(value)
        {
            Value = value;
        }
    }

    public class VidDoubleValueElement : VidValueElement<double>
    {
        public override ValueType Type => ValueType.Double;

        public VidDoubleValueElement(double value) : base(value)
        {
            Value = value;
        }
    }

    public class VidFloatValueElement : VidValueElement<float>
    {
        public override ValueType Type => ValueType.Float;

        public VidFloatValueElement(float value) : base(value)
        {
            Value = value;
        }
    }

    public class VidUintValueElement : VidValueElement<uint>
    {
        public override ValueType Type => ValueType.Uint;

        public VidUintValueElement(uint value) : base(value)
        {
            Value = value;
        }
    }

    public class VidShortValueElement : VidValueElement<short>
    {
        public override ValueType Type => ValueType.Short;

        public VidShortValueElement(short value) : base(value)
        {
            Value = value;
        }
    }

    public class VidUshortValueElement : VidValueElement<ushort>
    {
        public override ValueType Type => ValueType.Ushort;

        public VidUshortValueElement(ushort value) : base(value)
        {
            Value = value;
        }
    }

    public class VidLongValueElement : VidValueElement<long>
    {
        public override ValueType Type => ValueType.Long;

        public VidLongValueElement(long value) : base(value)
        {
            Value = value;
        }
    }

    public class VidUlongValueElement : VidValueElement<ulong>
    {
        public override ValueType Type => ValueType.Ulong;

        public VidUlongValueElement(ulong value) : base(value)
        {
            Value = value;
        }
    }

    public class VidByteValueElement : VidValueElement<byte>
    {
        public override ValueType Type => ValueType.Byte;

        public VidByteValueElement(byte value) : base(value)
        {
            Value = value;
        }
    }
}
