/*
 * Maps a carotid scan distance, type and direction onto three tagged entries in the Carotid group
 * of a VidExtendedData, and recovers them from its serialised bytes. The constructor builds the
 * entries, and ToBytes delegates to the wrapped container. IsCarotid and FromBytes both decode
 * with VidExtendedData.FromBytes and treat more than two Carotid-group keys as carotid data.
 * FromBytes also checks each element name and value type.
 */
using System.Collections.Generic;
using System.Linq;
using CarotidDirection = Alsaren.miviVel.Protocol.Infrastructures.CarotidScanDirection;
using CarotidType = Alsaren.miviVel.Protocol.Infrastructures.CarotidScanType;

namespace Alsaren.miviVel.Common.Vid2
{
    

    public class AlsarenCarotidExtendedData
    {
        private const string CarotidGroup = "Carotid";
        private const string ScanDistanceElement = "ScanDistance";
        private const string ScanTypeElement = "ScanType";
        private const string ScanDirectionElement = "ScanDirection";
        /// <summary>
        /// Built once in the constructor and only read by ToBytes; the properties above hold the
        /// same values separately.
        /// </summary>
        private readonly VidExtendedData _extendedData;

        public CarotidType CarotidType { get; }
        public CarotidDirection CarotidDirection { get; }
        public float ScanDistance { get; }

        public AlsarenCarotidExtendedData(float scanDistance, CarotidType carotidType, CarotidDirection carotidDirection)
        {
            ScanDistance = scanDistance;
            CarotidType = carotidType;
            CarotidDirection = carotidDirection;
            var dic = new Dictionary<VidTag, IVidValue>
            {
                {
                    new VidTag(CarotidGroup, ScanDistanceElement), new VidFloatValueElement(scanDistance)
                },
                {
                    new VidTag(CarotidGroup, ScanTypeElement), new VidIntegerValueElement((int) carotidType)
                },
                {
                    new VidTag(CarotidGroup, ScanDirectionElement), new VidIntegerValueElement((int) carotidDirection)
                }
            };
            // VidExtendedData adds the Vid/Version entry, so the serialised form holds four
            // entries: the three Carotid ones plus the version.
            _extendedData = new VidExtendedData(dic);
        }

        public byte[] ToBytes()
        {
            return _extendedData.ToBytes();
        }

        public static bool IsCarotid(byte[] bytes)
        {
            if (bytes == null)
                return false;
            var data = VidExtendedData.FromBytes(bytes);
            if (data != null)
            {
                // Any decodable input with three or more Carotid-group keys counts, whatever their
                // element names or value types; null, empty or unparsable bytes give false.
                if (data.Data.Keys.Where(k => k.Group == CarotidGroup).ToList().Count>2)
                {
                    return true;
                }
            }

            return false;
        }
        public static AlsarenCarotidExtendedData FromBytes(byte[] bytes)
        {
            var data = VidExtendedData.FromBytes(bytes);
            if (data != null)
            {
                var keys = data.Data.Keys.Where(k => k.Group == CarotidGroup).ToList();
                if (keys.Count > 2)
                {
                    // FirstOrDefault returns null when an element is absent, so a group of three
                    // keys with a wrong name is rejected just below.
                    var scanDistanceKey = keys.FirstOrDefault(t => t.Element.Equals(ScanDistanceElement));
                    var scanTypeKey = keys.FirstOrDefault(t => t.Element.Equals(ScanTypeElement));
                    var scanDirectionKey = keys.FirstOrDefault(t => t.Element.Equals(ScanDirectionElement));
                    if (scanDistanceKey == null || scanTypeKey == null || scanDirectionKey == null)
                        return null;

                    // Indexing works only because each key object comes from Data.Keys itself:
                    // VidTag overrides neither Equals nor GetHashCode, so dictionary lookup
                    // matches by reference.
                    var scanDistanceValue = data.Data[scanDistanceKey];
                    var scanTypeValue = data.Data[scanTypeKey];
                    var scanDirectionValue = data.Data[scanDirectionKey];

                    // A value of another type, such as a distance stored as Double, makes the
                    // method return null instead of converting it.
                    if (scanDistanceValue is VidFloatValueElement && scanTypeValue is VidIntegerValueElement &&
                        scanDirectionValue is VidIntegerValueElement)
                    {
                        return new AlsarenCarotidExtendedData(((VidFloatValueElement) scanDistanceValue).Value,
                            (CarotidType) ((VidIntegerValueElement) scanTypeValue).Value,
                            (CarotidDirection) ((VidIntegerValueElement) scanDirectionValue).Value);
                    }
                }

            }

            return null;

        }
    }
}
