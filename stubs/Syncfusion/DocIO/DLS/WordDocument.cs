// Stand-in for Syncfusion.DocIO.DLS.WordDocument of the paid Syncfusion DocIO package: a document
// of sections, saved as a .docx through DocumentFormat.OpenXml (DocxWriter).
using System;
using System.Collections.Generic;
using System.IO;

namespace Syncfusion.DocIO.DLS
{
    public class WordDocument : IDisposable
    {
        private readonly List<WSection> _sections = new List<WSection>();

        public Background Background { get; } = new Background();

        public FontSettings FontSettings { get; } = new FontSettings();

        public IEnumerable<WSection> Sections => _sections;

        /// <summary>
        /// A section after the first takes the page size and margins of the last one; its header
        /// and footer distances start at the defaults.
        /// </summary>
        public IWSection AddSection()
        {
            var section = new WSection();
            if (_sections.Count > 0)
            {
                var last = _sections[_sections.Count - 1];
                section.PageSetup.PageSize = last.PageSetup.PageSize;
                section.PageSetup.Margins = last.PageSetup.Margins;
            }
            _sections.Add(section);
            return section;
        }

        public void Save(Stream stream, FormatType formatType)
        {
            new DocxWriter(this).Write(stream);
        }

        /// <summary>
        /// Lets go of the content; the document is empty afterwards.
        /// </summary>
        public void Close()
        {
            _sections.Clear();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
