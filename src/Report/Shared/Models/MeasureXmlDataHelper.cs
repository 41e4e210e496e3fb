/*
 * Extension methods that read and write named attributes and child elements of measurement XML,
 * returning null instead of throwing when an attribute or element is absent. Callers pair the item
 * and output enumerators with the value getters to pull data out of each node.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Alsaren.miviVel.Report.Shared.Models
{
	internal static class MeasureXmlDataHelper
	{
		public static string GetAttributeBaseTypeValue(this XElement element)
		{
			return element.Attribute("BaseType")?.Value;
		}

		public static string GetAttributeDescriptionValue(this XElement element)
		{
			return element.Attribute("Description")?.Value;
		}

		public static string GetAttributeIdValue(this XElement element)
		{
			return element.Attribute("Id")?.Value;
		}

		public static string GetAttributeIsEnabledValue(this XElement element)
		{
			return element.Attribute("IsEnabled")?.Value;
		}

		public static string GetAttributePlaceholderValue(this XElement element)
		{
			return element.Attribute("Placeholder")?.Value;
		}

		public static string GetAttributeUnitValue(this XElement output)
		{
			// Unlike the other attribute getters, a missing Unit gives the string "None" rather
			// than null, so callers always get a non-null unit.
			return output.Attribute("Unit")?.Value ?? "None";
		}

		public static IEnumerable<XElement> GetDescendantsItem(this XElement element)
		{
			return element.Descendants("Item");
		}

		/// <summary>
		/// Searches the whole subtree at any depth, while GetElementsOutput below only looks one
		/// level under direct Calculator children.
		/// </summary>
		public static IEnumerable<XElement> GetDescendantsOutput(this XElement element)
		{
			return element.Descendants("OutPut");
		}

		public static string GetElementBaseUnitValue(this XElement element)
		{
			return element.Element("BaseUnit")?.Value;
		}

		public static string GetElementDescriptionValue(this XElement element)
		{
			return element.Element("Description")?.Value;
		}

		public static IEnumerable<XElement> GetElementsItem(this XElement element)
		{
			return element.Elements("Item");
		}

		public static IEnumerable<XElement> GetElementsOutput(this XElement element)
		{
			return element.Elements("Calculator")
						   .Elements("OutPut");
		}

		public static string GetElementUnitValue(this XElement element)
		{
			return element.Element("Unit")?.Value;
		}

		/// <summary>
		/// Passing null removes the Unit attribute; any other value adds it or overwrites it.
		/// </summary>
		public static void SetAttributeUnit(this XElement element, string value)
		{
			element.SetAttributeValue("Unit", value);
		}
	}
}
