// Stand-in for Spire.Presentation's slides and shapes, filled from the OpenXml slide parts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Spire.Presentation
{
    internal class Slide : ISlide
    {
        public List<Shape> Shapes { get; } = new List<Shape>();

        internal Slide(SlidePart part, P.Presentation presentation)
        {
            foreach (OpenXmlElement element in part.Slide.CommonSlideData.ShapeTree.ChildElements)
            {
                if (element is P.Shape shape)
                {
                    Shapes.Add(new AutoShape(shape, part.SlideLayoutPart, presentation));
                }
                else if (element is P.Picture picture)
                {
                    Shapes.Add(new SlidePicture(picture, part));
                }
                else if (element is P.GroupShape || element is P.GraphicFrame || element is P.ConnectionShape)
                {
                    // Group shapes, tables and charts become plain Shapes carrying only a position
                    // here; their inner shapes and contents are not read, whereas Spire gives them
                    // their own shape types.
                    Shapes.Add(new Shape(element));
                }
            }
        }
    }

    public class Shape
    {
        private const float EmuPerPoint = 12700f;

        internal Shape(params OpenXmlElement[] sources)
        {
            Place(sources);
        }

        // Position and size in points, from the first of the sources that has a transform
        // (a placeholder inherits them from its layout and master).
        protected void Place(params OpenXmlElement[] sources)
        {
            OpenXmlElement xfrm = sources.Select(s => s?.Descendants().FirstOrDefault(e => e.LocalName == "xfrm")).FirstOrDefault(x => x != null);
            A.Offset offset = xfrm?.GetFirstChild<A.Offset>();
            A.Extents extents = xfrm?.GetFirstChild<A.Extents>();
            Left = (offset?.X ?? 0) / EmuPerPoint;
            Top = (offset?.Y ?? 0) / EmuPerPoint;
            Width = (extents?.Cx ?? 0) / EmuPerPoint;
            Height = (extents?.Cy ?? 0) / EmuPerPoint;
        }

        /// <summary>
        /// Left, Top, Width and Height cannot be set from outside here, unlike Spire's shapes,
        /// whose setters move and resize them.
        /// </summary>
        public float Left { get; private set; }

        public float Top { get; private set; }

        public float Width { get; private set; }

        public float Height { get; private set; }
    }

    public class SlidePicture : Shape
    {
        internal SlidePicture(P.Picture picture, SlidePart part) : base(picture)
        {
            string id = picture.BlipFill?.Blip?.Embed?.Value;
            ImagePart image = id == null ? null : part.GetPartById(id) as ImagePart;
            if (image != null)
            {
                using (Stream stream = image.GetStream())
                {
                    MemoryStream bytes = new MemoryStream();
                    stream.CopyTo(bytes);
                    PictureFill.Picture.EmbedImage.Bytes = bytes.ToArray();
                }
            }
        }

        public PictureFillFormat PictureFill { get; } = new PictureFillFormat();
    }

    public class PictureFillFormat
    {
        public PictureShape Picture { get; } = new PictureShape();
    }

    public class PictureShape
    {
        public ImageData EmbedImage { get; } = new ImageData();
    }

    public class ImageData
    {
        private System.Drawing.Image _image;

        internal byte[] Bytes { get; set; }

        // Decoded on first use only, so loading a deck needs no System.Drawing.Common.
        public System.Drawing.Image Image
        {
            get
            {
                if (_image == null && Bytes != null)
                {
                    _image = System.Drawing.Image.FromStream(new MemoryStream(Bytes));
                }
                return _image;
            }
        }
    }

    public interface IAutoShape
    {
        TextFrameProperties TextFrame { get; }
    }

    internal class AutoShape : Shape, IAutoShape
    {
        private static readonly Dictionary<string, string> SchemeSlots = new Dictionary<string, string>
        {
            { "tx1", "dk1" }, { "bg1", "lt1" }, { "tx2", "dk2" }, { "bg2", "lt2" }
        };

        internal AutoShape(P.Shape shape, SlideLayoutPart layout, P.Presentation presentation)
        {
            SlideMasterPart master = layout?.SlideMasterPart;
            P.PlaceholderShape placeholder = shape.NonVisualShapeProperties?.ApplicationNonVisualDrawingProperties?.PlaceholderShape;
            P.Shape layoutShape = null;
            P.Shape masterShape = null;
            if (placeholder != null)
            {
                layoutShape = FindPlaceholder(layout?.SlideLayout.CommonSlideData.ShapeTree,
                    p => placeholder.Index != null ? p.Index?.Value == placeholder.Index.Value : TypeOf(p) == TypeOf(placeholder));
                masterShape = FindPlaceholder(master?.SlideMaster.CommonSlideData.ShapeTree, p => MasterType(p) == MasterType(placeholder));
            }
            Place(shape, layoutShape, masterShape);

            // Text properties are taken from the first run, then inherited as PowerPoint does:
            // shape, layout and master list styles, the master's text styles, the deck's default.
            P.TextStyles styles = master?.SlideMaster.TextStyles;
            OpenXmlElement style = placeholder == null ? styles?.OtherStyle : MasterType(placeholder) == "title" ? styles?.TitleStyle : styles?.BodyStyle;
            List<A.TextCharacterPropertiesType> chain = new List<A.TextCharacterPropertiesType>
            {
                shape.TextBody?.Descendants<A.Run>().FirstOrDefault()?.RunProperties,
                Level1(shape.TextBody?.ListStyle), Level1(layoutShape?.TextBody?.ListStyle), Level1(masterShape?.TextBody?.ListStyle),
                Level1(style), Level1(presentation.DefaultTextStyle)
            };
            chain.RemoveAll(p => p == null);
            A.Theme theme = master?.ThemePart?.Theme;

            TextRange range = TextFrame.TextRange;
            range.Text = string.Join("\n", shape.TextBody?.Elements<A.Paragraph>().Select(p => string.Concat(p.Descendants<A.Text>().Select(t => t.Text))) ?? Enumerable.Empty<string>());
            range.FontHeight = (chain.FirstOrDefault(p => p.FontSize != null)?.FontSize.Value ?? 1800) / 100f;
            range.IsBold = State(chain.FirstOrDefault(p => p.Bold != null)?.Bold);
            range.IsItalic = State(chain.FirstOrDefault(p => p.Italic != null)?.Italic);
            range.Fill.SolidColor.Color = ToColor(chain.Select(p => p.GetFirstChild<A.SolidFill>()).FirstOrDefault(f => f != null), theme);
            string font = chain.Select(p => p.GetFirstChild<A.LatinFont>()?.Typeface?.Value).FirstOrDefault(f => f != null) ?? "+mn-lt";
            A.FontScheme fonts = theme?.ThemeElements?.FontScheme;
            range.LatinFont.FontName = font.StartsWith("+mj") ? fonts?.MajorFont?.LatinFont?.Typeface : font.StartsWith("+mn") ? fonts?.MinorFont?.LatinFont?.Typeface : font;
        }

        public TextFrameProperties TextFrame { get; } = new TextFrameProperties();

        private static string TypeOf(P.PlaceholderShape placeholder)
        {
            return placeholder?.Type?.InnerText ?? "obj";
        }

        private static string MasterType(P.PlaceholderShape placeholder)
        {
            string type = TypeOf(placeholder);
            return type == "ctrTitle" ? "title" : type == "subTitle" || type == "obj" ? "body" : type;
        }

        private static P.Shape FindPlaceholder(P.ShapeTree tree, Func<P.PlaceholderShape, bool> match)
        {
            return tree?.Elements<P.Shape>().FirstOrDefault(s =>
            {
                P.PlaceholderShape p = s.NonVisualShapeProperties?.ApplicationNonVisualDrawingProperties?.PlaceholderShape;
                return p != null && match(p);
            });
        }

        private static A.TextCharacterPropertiesType Level1(OpenXmlElement listStyle)
        {
            return listStyle?.GetFirstChild<A.Level1ParagraphProperties>()?.GetFirstChild<A.DefaultRunProperties>();
        }

        private static TriState State(BooleanValue value)
        {
            return value == null ? TriState.Null : value.Value ? TriState.True : TriState.False;
        }

        // sRGB, system or theme colour; colour modifiers (tint, shade, alpha) are not applied.
        private static System.Drawing.Color ToColor(A.SolidFill fill, A.Theme theme)
        {
            string hex = fill?.RgbColorModelHex?.Val?.Value ?? fill?.SystemColor?.LastColor?.Value;
            if (fill?.SchemeColor != null)
            {
                string slot = fill.SchemeColor.Val.InnerText;
                slot = SchemeSlots.TryGetValue(slot, out string mapped) ? mapped : slot;
                OpenXmlElement color = theme?.ThemeElements?.ColorScheme?.ChildElements.FirstOrDefault(e => e.LocalName == slot);
                hex = color?.GetFirstChild<A.RgbColorModelHex>()?.Val?.Value ?? color?.GetFirstChild<A.SystemColor>()?.LastColor?.Value;
            }
            return hex == null ? System.Drawing.Color.Black : System.Drawing.Color.FromArgb(unchecked((int)0xFF000000) | Convert.ToInt32(hex, 16));
        }
    }

    public class TextFrameProperties
    {
        public TextRange TextRange { get; } = new TextRange();
    }

    /// <summary>
    /// Values here are read-only copies made at load: unlike Spire, where setting Text, FontHeight,
    /// IsBold and the like changes the slide, outside code cannot set them, and nothing is written
    /// back to the package.
    /// </summary>
    public class TextRange
    {
        public string Text { get; internal set; }

        public FillFormat Fill { get; } = new FillFormat();

        public float FontHeight { get; internal set; }

        public TriState IsItalic { get; internal set; }

        public TriState IsBold { get; internal set; }

        public TextFont LatinFont { get; } = new TextFont();
    }

    public class FillFormat
    {
        public ColorFormat SolidColor { get; } = new ColorFormat();
    }

    public class ColorFormat
    {
        public System.Drawing.Color Color { get; internal set; }
    }

    public class TextFont
    {
        public string FontName { get; internal set; }
    }
}
