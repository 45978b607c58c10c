/*
 * Wraps Spire.Presentation for two jobs. SpirePPTGenerator loads a file and returns it re-saved as
 * bytes. SpirePPTReader extracts text boxes and a picture from slides. The reader's constructor
 * loads its file only to count slides, while each per-slide read opens the path passed to that
 * method again. Each text box becomes one RunInformation, carrying its text, color, size, style
 * and the shape's position and size.
 */
using DCS_100.MyInformations;
using DCS_100.MyInformations.PPT;
using Spire.Presentation;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;


namespace DCS_100.Model
{
    public class SpirePPTGenerator
    {
        public Presentation Presentation { get; set; }
        public SpirePPTGenerator()
        {
            Presentation = new Presentation();
        }       
        /// <summary>
        /// Loads into the same Presentation object on every call, saves it into memory with
        /// FileFormat.Auto, and returns a copy of the stream's bytes.
        /// </summary>
        public byte[] ConvertToByteArray(string filePath)
        {           
            Presentation.LoadFromFile(filePath);
            MemoryStream memoryStream = new MemoryStream();
            Presentation.SaveToFile(memoryStream, FileFormat.Auto);
            return memoryStream.ToArray();
        }
    }
    public class SpirePPTReader
    {
        private Presentation _presentation=null;
        /// <summary>
        /// 加载PPT文件 使其转换为可读范围
        /// </summary>
        /// <param name="presentationFilePath">PPT文件路径</param>
        public SpirePPTReader(string presentationFilePath)
        {
            _presentation = new Presentation();
            _presentation.LoadFromFile(presentationFilePath);
            
		}
        /// <summary>
        /// 读取PPT文本框内容
        /// </summary>
        /// <param name="presentationFile">PPT文件路径</param>
        /// <returns>返回包含所有幻灯片文本框信息的数组</returns>
        public RunInformation[] ReadPPTTextBox(string presentationFile)
        {
            //储存内容的集合
            List<RunInformation> runInformations = new List<RunInformation>();
            // 默认导出
            for (int i = 0; i < _presentation.Slides.Count; i++)
            {
                // The slide count comes from the constructor's file, but each slide is read from
                // presentationFile. Both must be the same deck, or an index can fall outside the
                // second one.
                foreach (var item in ReadPPTTextBox(presentationFile, i))
                {
                    runInformations.Add(item);
                }
            }
            // 返回内容
            return runInformations.ToArray();     
        }
        /// <summary>
		/// 文本框内容导出
		/// </summary>
		/// <param name="presentationFile">PPT文件路径</param>
		/// <param name="slideIndex">PPT中的第几个幻灯片页</param>
		public RunInformation[] ReadPPTTextBox(string presentationFile, int slideIndex)
        {
            //声明保存字符内容的集合
            List<string> result = new List<string>();
            //创建对象
            using (Presentation presentation = new Presentation(presentationFile, FileFormat.Pptx2007))
            {
                //获取指定的幻灯片
                ISlide slide = presentation.Slides[slideIndex];
                // The file is opened explicitly as Pptx2007 and disposed when the using block
                // ends.
                List<RunInformation> runInformations = new List<RunInformation>();
                //循环遍历幻灯片中的每一个对象
                foreach (Shape shape in slide.Shapes)
                {
                    //判断是否为文本框
                    if (!(shape is IAutoShape autoShape))
                    {
                        // Shapes that are not IAutoShape are skipped.
                        continue;
                    }
                    float shape_Left = shape.Left;
                    float shape_Top = shape.Top;

                    #region 直接读取文本框
                    //获取文本框内的所有文本

                    TextRange textRange = autoShape.TextFrame.TextRange;
                    // One entry per text box rather than per run: the frame's whole text, with the
                    // color, height and style its TextRange reports, placed at the shape's left
                    // and top.
                    runInformations.Add(CreateRunInfo
                        (textRange.Text,
                        textRange.Fill.SolidColor.Color,
                        textRange.FontHeight,
                        textRange.IsItalic,
                        textRange.IsBold,
                        textRange.LatinFont,
                        shape_Left,
                        shape_Top, shape.Width, shape.Height));
                    #endregion
                }                
                return runInformations.ToArray();
            }
        }

        private RunInformation CreateRunInfo(string content, System.Drawing.Color color, float fontSize, TriState isItalic, TriState isBold, TextFont textFont, float offsetX, float offsetY, float width, float height)
        {
            // The font size is truncated to int, so 18.5 becomes 18.
            RunInformation info = new RunInformation() { Text = content, FontSize = (int)fontSize, OffsetX = offsetX, OffsetY = offsetY, Width = width, Height = height };
            // TriState.Null leaves RunInformation's own default. True and False map to
            // Italic/Normal and to Bold/Normal.
            if (isItalic != TriState.Null)
                info.FontStyle = (isItalic == TriState.True) ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
            if (isBold != TriState.Null)
                info.FontWeight = (isBold == TriState.True) ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;

            info.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
            // The family is always set to this one font, whatever the slide specifies.
            info.FontFamily = new System.Windows.Media.FontFamily("宋体");
            return info;

        }
		/// <summary>
		/// 图片导出
		/// </summary>
		/// <param name="presentationFile">PPT文件路径</param>
		/// <param name="slideIndex">PPT中的第几个幻灯片页</param>
		public System.Drawing.Image ReadPPTImage(string presentationFile, int slideIndex)
        {
            
            Presentation presentation = new Presentation();
            presentation.LoadFromFile(presentationFile);

            // slideIndex is zero-based. The slide's first picture is read, wherever it stands among
            // the shapes; a slide without one throws.
            SlidePicture picture = presentation.Slides[slideIndex].Shapes.OfType<SlidePicture>().First();
            float pic_left = picture.Left;
            float pic_top = picture.Top;

            float width = picture.Width;
            float height = picture.Height;
            System.Drawing.Image image=picture.PictureFill.Picture.EmbedImage.Image;
            // Also writes the image to a fixed relative file name, resolved against the current
            // working directory, before the presentation is disposed and the image is returned.
            image.Save(@"12747.jpg");
            presentation.Dispose();
            return image;
        }
	}
}
