// Stand-in for the PowerPoint interop assembly (not served by any registry): the members SlidesOperator calls.
// Plain interfaces, so no COM object casts to Application and SlidesOperator reports CanUsePowerPointCom = false.
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface Application
    {
        Presentations Presentations { get; }
        Presentation ActivePresentation { get; }
        MsoTriState Visible { get; set; }
        void Quit();
    }

    public interface Presentations
    {
        Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow);
    }

    public interface Presentation
    {
        Slides Slides { get; }
        SlideShowSettings SlideShowSettings { get; }
        SlideShowWindow SlideShowWindow { get; }
        void Close();
    }

    public interface Slides : IEnumerable
    {
        int Count { get; }
    }

    public interface Slide
    {
        void Export(string FileName, string FilterName, int ScaleWidth, int ScaleHeight);
    }

    public interface SlideRange
    {
    }

    public interface SlideShowSettings
    {
        MsoTriState LoopUntilStopped { get; set; }
        int StartingSlide { get; set; }
        int EndingSlide { get; set; }
        PpSlideShowType ShowType { get; set; }
        SlideShowWindow Run();
    }

    public interface SlideShowWindows
    {
    }

    public interface SlideShowWindow
    {
        float Left { get; set; }
        float Top { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        int HWND { get; }
        SlideShowView View { get; }
    }

    public interface SlideShowView
    {
        int CurrentShowPosition { get; }
        void GotoSlide(int Index, MsoTriState ResetSlide);
        void Next();
        void Previous();
    }

    public interface SlideShowTransition
    {
    }

    /// <summary>
    /// Only the kiosk value is declared, unlike the interop enum, which also has speaker (1) and
    /// window (2).
    /// </summary>
    public enum PpSlideShowType
    {
        ppShowTypeKiosk = 3
    }
}

namespace Microsoft.Office.Core
{
    /// <summary>
    /// The interop enum's mixed and toggle values are not declared here.
    /// </summary>
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1
    }
}
