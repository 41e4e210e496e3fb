/*
 * Data-contract description of an image: the name, ExamDataId and ImageType are serialized, while
 * the in-memory ImageBuffer is marked to be ignored.
 */
using System.Runtime.Serialization;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.IUS.Common.IO;

namespace Alsaren.miviVel.Report.Shared.Models
{
    [DataContract]
    public class ImageInfo
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ExamDataId { get; set; }

        [DataMember]
        public ImageType Type { get; set; }

        [IgnoreDataMember]
        public IBuffer ImageBuffer { get; set; }
    }
}
