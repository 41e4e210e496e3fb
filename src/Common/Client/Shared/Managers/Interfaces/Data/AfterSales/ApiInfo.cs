using System.Collections.Generic;
using System.Xml.Serialization;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales
{
    /// <summary>
    /// One node of a terminal's API tree, read from the XML the terminal sends. ValuesMapString
    /// holds the node's actions as "name:value" pairs separated by ';'.
    /// </summary>
    public class ApiInfo
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string DisplayValue { get; set; }

        public bool CanExecute { get; set; }

        public string ValuesMapString { get; set; }

        public List<ApiInfo> Children { get; set; }

        [XmlIgnore]
        public Dictionary<string, int> ValuesMap { get; private set; }

        [XmlIgnore]
        public ApiInfo Parent { get; private set; }

        /// <summary>
        /// The names from the root to this node, joined by '.'.
        /// </summary>
        public string GetPath()
        {
            return Parent == null ? Name : $"{Parent.GetPath()}.{Name}";
        }

        /// <summary>
        /// Parses ValuesMapString into ValuesMap and links the children to this node. A pair whose
        /// value is not a number is left out.
        /// </summary>
        public void ChangeValuesMapStringToValuesMap()
        {
            if (Children != null)
            {
                foreach (var child in Children)
                {
                    child.Parent = this;
                }
            }
            if (string.IsNullOrEmpty(ValuesMapString))
            {
                ValuesMap = null;
                return;
            }
            ValuesMap = new Dictionary<string, int>();
            foreach (var pair in ValuesMapString.Split(';'))
            {
                var parts = pair.Split(':');
                if (parts.Length == 2 && int.TryParse(parts[1], out var value))
                {
                    ValuesMap[parts[0].Trim()] = value;
                }
            }
        }
    }
}
