// Stand-in for the Spire.Presentation library (not served by any registry): reads a .pptx through
// DocumentFormat.OpenXml into slides, shapes, text and pictures, and saves the package again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using P = DocumentFormat.OpenXml.Presentation;

namespace Spire.Presentation
{
    public enum FileFormat
    {
        Auto,
        Pptx2007
    }

    public enum TriState
    {
        Null = -1,
        False = 0,
        True = 1
    }

    public interface ISlide
    {
        List<Shape> Shapes { get; }
    }

    public class Presentation : IDisposable
    {
        private PresentationDocument _document;

        public Presentation()
        {
        }

        // Both formats are OpenXml packages here.
        public Presentation(string file, FileFormat fileFormat)
        {
            LoadFromFile(file);
        }

        public List<ISlide> Slides { get; private set; } = new List<ISlide>();

        public void LoadFromFile(string file)
        {
            Dispose();
            // Read into memory so the file is not held open.
            _document = PresentationDocument.Open(new MemoryStream(File.ReadAllBytes(file)), false);
            PresentationPart part = _document.PresentationPart;
            Slides = (part.Presentation.SlideIdList?.Elements<P.SlideId>() ?? Enumerable.Empty<P.SlideId>())
                .Select(id => (ISlide)new Slide((SlidePart)part.GetPartById(id.RelationshipId), part.Presentation))
                .ToList();
        }

        public void SaveToFile(Stream stream, FileFormat fileFormat)
        {
            _document.Clone(stream).Dispose();
        }

        public void Dispose()
        {
            _document?.Dispose();
            _document = null;
            Slides = new List<ISlide>();
        }
    }
}
