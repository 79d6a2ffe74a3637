// Stand-in for the Syncfusion DocIO library, which NuGet does not serve here: only what this program uses.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Syncfusion.DocIO
{
    /// <summary>The file format of a document; only Word's .docx is read and written.</summary>
    public enum FormatType
    {
        Automatic,
        Docx
    }
}

namespace Syncfusion.DocIO.DLS
{
    /// <summary>
    /// A Word document: its sections in order, each holding paragraphs and tables. A new document
    /// has no section; Save writes it as a .docx.
    /// </summary>
    public class WordDocument
    {
        /// <summary>The sections, in document order.</summary>
        public List<WSection> Sections { get; } = new List<WSection>();

        /// <summary>An empty document, without sections.</summary>
        public WordDocument()
        {
        }

        /// <summary>
        /// Opens a .docx: one section holding its paragraphs (those inside tables too, in order),
        /// each run with its text, bold and size. Anything else in the file is left out.
        /// </summary>
        public WordDocument(string fileName, FormatType type = FormatType.Automatic)
        {
            XNamespace w = DocxWriter.W;
            XDocument document;
            using (ZipArchive zip = ZipFile.OpenRead(fileName))
            using (Stream stream = zip.GetEntry("word/document.xml").Open())
            {
                document = XDocument.Load(stream);
            }
            var section = new WSection();
            Sections.Add(section);
            foreach (XElement p in document.Descendants(w + "p"))
            {
                var paragraph = (WParagraph)section.AddParagraph();
                foreach (XElement r in p.Elements(w + "r"))
                {
                    string text = string.Concat(r.Elements().Select(e =>
                        e.Name == w + "t" ? e.Value : e.Name == w + "tab" ? "\t" : e.Name == w + "br" ? "\n" : ""));
                    var range = (WTextRange)paragraph.AppendText(text);
                    XElement rPr = r.Element(w + "rPr");
                    XElement bold = rPr?.Element(w + "b");
                    range.CharacterFormat.Bold = bold != null && (string)bold.Attribute(w + "val") is not ("0" or "false");
                    if (int.TryParse((string)rPr?.Element(w + "sz")?.Attribute(w + "val"), out int halfPoints))
                    {
                        range.CharacterFormat.FontSize = halfPoints / 2f;
                    }
                }
            }
        }

        /// <summary>Adds a section at the end (starting on a new page) and returns it.</summary>
        public IWSection AddSection()
        {
            var section = new WSection();
            Sections.Add(section);
            return section;
        }

        /// <summary>Writes the document as a .docx to fileName, replacing the file.</summary>
        public void Save(string fileName, FormatType type = FormatType.Docx)
        {
            DocxWriter.Write(this, fileName);
        }
    }
}
