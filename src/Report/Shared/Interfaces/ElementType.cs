/*
 * A fixed set of element kinds, each a shared instance known by its Name string. The constructor
 * is private, so code elsewhere can only use these sixteen fields. The JSON reader still builds
 * new instances through the attributed constructor.
 */
using Newtonsoft.Json;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// The kind of an element. It is written to JSON as its Name, by which the readers choose the
    /// class to build.
    /// </summary>
    public class ElementType
    {
        public static readonly ElementType StaticText = new ElementType("StaticText");
        public static readonly ElementType InputText = new ElementType("InputText");
        public static readonly ElementType SingleSelected = new ElementType("SingleSelected");
        public static readonly ElementType MultiSelected = new ElementType("MultiSelected");
        public static readonly ElementType DateTime = new ElementType("DateTime");
        public static readonly ElementType PageNumber = new ElementType("PageNumber");
        public static readonly ElementType Space = new ElementType("Space");
        public static readonly ElementType Line = new ElementType("Line");
        public static readonly ElementType StaticImage = new ElementType("StaticImage");
        public static readonly ElementType InputImage = new ElementType("InputImage");
        public static readonly ElementType Paragraph = new ElementType("Paragraph");
        public static readonly ElementType ImageList = new ElementType("ImageList");
        public static readonly ElementType AtlasElement = new ElementType("AtlasElement");
        public static readonly ElementType RTGrid = new ElementType("RTGrid");
        public static readonly ElementType RTTable = new ElementType("RTTable");
        public static readonly ElementType RTCell = new ElementType("RTCell");

        public string Name { get; }

        /// <summary>
        /// Newtonsoft.Json may call this private constructor because of the attribute, matching the
        /// name argument to Name. Equals and == are not overridden, so they compare references. An
        /// ElementType read from JSON is a new object and is not equal to the matching field.
        /// Compare Name instead.
        /// </summary>
        [JsonConstructor]
        private ElementType(string name)
        {
            Name = name;
        }
    }
}
