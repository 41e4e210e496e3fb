/*
 * Checks that setting parameters convert to serializable sections and back. Every registered
 * parameter type keeps its values, sections follow the order in which their names first appear,
 * and read parameters start unchanged. Unregistered types, unknown stored values and a name used
 * in two sections are refused. The two converters work as a pair: ChangeToSectionParameters
 * writes, and GetAllSectionParameters reads into a lookup keyed by parameter name. Being in the
 * AppManager collection, the class never runs in parallel with other classes of that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Setting.Shared.ConfigHelper;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.Interface;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Serializable.ParameterModels;
using Xunit;

namespace miviVel.Tests.Setting
{
    [Collection("AppManager")]
    public class SettingParameterTests
    {
        /// <summary>
        /// Derives from a registered type without being registered itself, so conversion must match
        /// the exact type.
        /// </summary>
        private class OtherIntParameter : IntParameter
        {
        }

        [Fact]
        public void ParametersConvertedToSectionsAndBackKeepTheirValues()
        {
            // One parameter of each converted type; the long value is above the int range, so
            // narrowing would show.
            var parameters = new List<IParameter>
            {
                new IntParameter { Section = "Display", Name = "Columns", Value = 4 },
                new LongParameter { Section = "Storage", Name = "MaxCacheSize", Value = 5000000000L },
                new BoolParameter { Section = "Display", Name = "AutoPlayCine", Value = true },
                new StringParameter { Section = "ConnectInfo", Name = "Local", Value = "127.0.0.1:9001" },
                new RangeIntParameter { Section = "Display", Name = "CineInterval", MinValue = 10, MaxValue = 100, Value = 40 },
                new RangeLongParameter { Section = "Storage", Name = "KeepDays", MinValue = 1, MaxValue = 365, Value = 30 },
                new EnumStringParameter { Section = "ConnectInfo", Name = "Server", Source = new List<string> { "Local", "Other" }, Value = "Local" }
            };

            var sections = new ConvertParameterToSerislizableParameter().ChangeToSectionParameters(parameters);
            var read = new ConvertSerislizableParameterToParameter().GetAllSectionParameters(sections);

            // Sections appear in the order in which their names first occur in the list.
            Assert.Equal(new[] { "Display", "Storage", "ConnectInfo" }, sections.Select(s => s.Name));
            Assert.Equal(7, read.Count);
            // Read parameters are looked up by Name alone, which is why names must be unique
            // across sections.
            Assert.All(parameters, p => Assert.Equal(p.Section, read[p.Name].Section));
            // Freshly read parameters report no change until a value is set, as the end of the
            // test shows.
            Assert.All(read.Values, p => Assert.False(p.IsChanged));
            Assert.Equal(4, ((IntParameter)read["Columns"]).Value);
            Assert.Equal(5000000000L, ((LongParameter)read["MaxCacheSize"]).Value);
            Assert.True(((BoolParameter)read["AutoPlayCine"]).Value);
            Assert.Equal("127.0.0.1:9001", ((StringParameter)read["Local"]).Value);
            var rangeInt = (RangeIntParameter)read["CineInterval"];
            Assert.Equal(new[] { 10, 100, 40 }, new[] { rangeInt.MinValue, rangeInt.MaxValue, rangeInt.Value });
            var rangeLong = (RangeLongParameter)read["KeepDays"];
            Assert.Equal(new[] { 1L, 365L, 30L }, new[] { rangeLong.MinValue, rangeLong.MaxValue, rangeLong.Value });
            var server = (EnumStringParameter)read["Server"];
            Assert.Equal("Local", server.Value);
            Assert.Equal(new[] { "Local", "Other" }, server.Source);

            // Setting 50 on a read range parameter marks it changed.
            rangeInt.Value = 50;
            Assert.True(rangeInt.IsChanged);
        }

        [Fact]
        public void ParameterOfAnUnregisteredTypeIsNotConverted()
        {
            var parameters = new List<IParameter> { new OtherIntParameter { Section = "Display", Name = "Columns", Value = 4 } };

            // The converter throws a plain Exception whose message names the unregistered type.
            var error = Assert.Throws<Exception>(() => new ConvertParameterToSerislizableParameter().ChangeToSectionParameters(parameters));
            Assert.Contains("OtherIntParameter", error.Message);
        }

        [Fact]
        public void StoredValueOfAnUnknownTypeIsNotRead()
        {
            var section = new SerializableParameterSection { Name = "Display" };
            // A double value has no parameter type to read into, so reading fails with a message
            // naming Double.
            section.Parameters.Add(new SerializableParameter { Name = "Zoom", Value = 1.5 });

            var error = Assert.Throws<Exception>(() => new ConvertSerislizableParameterToParameter().GetAllSectionParameters(new List<ISerializableParameterSection> { section }));
            Assert.Contains("Double", error.Message);
        }

        [Fact]
        public void SameNameInTwoSectionsIsRefused()
        {
            var parameters = new List<IParameter>
            {
                new IntParameter { Section = "Display", Name = "Columns", Value = 4 },
                new IntParameter { Section = "Report", Name = "Columns", Value = 2 }
            };
            var sections = new ConvertParameterToSerislizableParameter().ChangeToSectionParameters(parameters);

            // Both sections convert, but reading them into one lookup by name fails on the second
            // Columns.
            Assert.Throws<ArgumentException>(() => new ConvertSerislizableParameterToParameter().GetAllSectionParameters(sections));
        }

        [Fact]
        public void SavedSingleValueFormUpdatesTheRangeParameter()
        {
            var range = new RangeIntParameter { Name = "CineInterval", MinValue = 10, MaxValue = 100, Value = 40 };

            // A RangeIntParameter passed as the new value is ignored, while a plain IntParameter
            // sets both Value and SavedValue.
            range.ChangeParameterValue(new RangeIntParameter { Value = 60 });
            Assert.Equal(40, range.Value);
            range.ChangeParameterValue(new IntParameter { Value = 60 });
            Assert.Equal(60, range.Value);
            Assert.Equal(60, range.SavedValue);
        }
    }
}
