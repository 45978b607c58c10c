/*
 * Drives PowerPoint over COM. The constructor creates an application instance. OpenPPT loads a
 * deck into it read-only and caches its slides. The PlayPPT overloads then run the deck as a kiosk
 * slide show, and either place the show window on a second screen, embed it in the window hosting
 * a WPF panel, or leave it where it opens. The navigation methods move the running show and copy
 * its position into PresentSlideIndex. Thumbnails are exported per slide to pageN.bmp files beside
 * the executable and cached until the next OpenPPT. PPTClose quits and releases everything.
 * OpenPPT must come first, because playing, navigating and exporting read the fields it sets.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.PowerPoint;
using DCS_100.MyDatas;
using Microsoft.Office.Core;
using System.Windows.Controls;
using System.Windows.Interop;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using System.Windows;
using System;

namespace DCS_100.Model
{
    public class SlidesOperator
    {
        private Application _objApp;                                                 //PPT application
        private Presentation _objPresentation;                                       //PPT presentation
        private Presentations _objPresentations;                                     //PPT presentations
        private Slide _objSlide;                                                     //PPT单页幻灯片
        private Slides _objSlides;                                                   //PPT所有幻灯片
        private Slide[] _objSlideArray;                                              //PPT 所有幻灯片
        private SlideShowWindows _objSlideShowWindows;                               // PPT的相关设置
        private SlideShowTransition _objSlideShowTransition;                         //PPT幻灯片切换设置
        private SlideShowSettings _objSlideShowSettings;                             //PPT播放的各项设置
        private SlideRange _objSlideRange;
        private bool _bAssistantOn;                                                  //PPT新建文稿时有助手出现，它会弹出一个新窗体干扰自动化过程！         
        /// <summary>
        /// Slide count of the open deck, set by OpenPPT. It bounds GotoSlide's index and sizes both
        /// the slide array and the thumbnail array.
        /// </summary>
        private int _SlideCount;
        /// <summary>
        /// Keyed by zero-based slide index. GetSingleThumbnail fills it lazily and OpenPPT empties
        /// it.
        /// </summary>
        private Dictionary<int, Bitmap> _Thumbnail = new Dictionary<int, System.Drawing.Bitmap>();//PPT 保存获得的缩略图
        private double _pixperPoint;
        /// <summary>
        /// Keyed by file path. OpenPPT removes an entry as soon as it closes that presentation, so
        /// no entry outlives a single OpenPPT call.
        /// </summary>
        private Dictionary<string, Presentation> _PresentationsDictionary = new Dictionary<string, Presentation>();//key is filepath
        private Dictionary<string, Application> _ApplicationsDictionary = new Dictionary<string, Application>();
        private double _offsetX;
        private double _offsetY;
        /// <summary>
        /// 播放的是第几张幻灯片?初始化即为1
        /// </summary>
        #region public property
        public int PresentSlideIndex { get; private set; }                           //正放映的是第几张幻灯片
        /// <summary>
        /// True after a successful constructor. An OpenPPT failure or PPTClose sets it to false,
        /// and PPTClose only acts while it is true.
        /// </summary>
        public bool HasInitialPPT { get; set; }
        #endregion
        /// <summary>
        /// SetParent(IntPtr childIntPtr, IntPtr parentIntPtr) 设置播放窗口成为panel子对象
        /// </summary>
        /// <param name="childIntPtr"></param>
        /// <param name="parentIntPtr"></param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "SetParent")]
        private static extern IntPtr SetParent(IntPtr childIntPtr, IntPtr parentIntPtr);

        /// <summary>
        /// Static, so it holds the outcome of whichever instance was constructed last.
        /// </summary>
        public static bool CanUsePowerPointCom { get; set; }
        public SlidesOperator()
        {
            try
            {
                // Creates the COM object registered under this CLSID. If creation or the cast
                // fails, the catch marks COM as unusable and _objApp stays null, so GotoSlide
                // returns -1 and OpenPPT fails into its own catch.
                _objApp = (Application)Activator.CreateInstance(
     Marshal.GetTypeFromCLSID(new Guid("91493441-5A91-11CF-8700-00AA0060263B"))); 
                _objPresentations = _objApp.Presentations;
                HasInitialPPT = true;
                CanUsePowerPointCom = true;
            }
            catch (Exception ee)
            {
                HasInitialPPT = false;
                CanUsePowerPointCom = false;
            }           
        }

        /// <summary>
        /// Any exception while reading ActivePresentation, including one caused by a null _objApp,
        /// yields false.
        /// </summary>
        private bool HasActivePresentation()
        {
            try
            {
                var ck = _objApp.ActivePresentation;
                return true;
            }
            catch (Exception ee) 
            { 
                return false; 
            }

        }
        #region 操作幻灯片本身的方法
        /// <summary>
        /// Closes any presentation this object holds, then opens the file read-only, untitled and
        /// without a window. Any earlier Open of the same path (cached or first time) is closed
        /// and dropped from the cache before the final Open, so the presentation that is used is
        /// always freshly opened.
        /// </summary>
        public void OpenPPT(string filepath)
        {
            try
            {
                if (_objPresentation != null)
                {
                    _objPresentation.Close();
                }
                if (_PresentationsDictionary.TryGetValue(filepath, out Presentation presentation) && presentation != null)
                {
                    _objPresentation = presentation;                    
                }
                else
                {
                    //first time 
                    _objPresentation = _objPresentations.Open(filepath, MsoTriState.msoTrue, MsoTriState.msoTrue, MsoTriState.msoFalse);
                    _PresentationsDictionary[filepath] = _objPresentation;
                }
                if (_objPresentation != null)
                {
                    _objPresentation.Close();
                    _PresentationsDictionary.Remove(filepath);
                }
                _objPresentation = _objPresentations.Open(filepath, MsoTriState.msoTrue, MsoTriState.msoTrue, MsoTriState.msoFalse);
                _objSlides = _objPresentation.Slides;
                _SlideCount = _objSlides.Count;
                // NextSlide and PreviousSlide guard on this value before reading the show window,
                // so it is reset for the new deck.
                PresentSlideIndex = 1;
                // The thumbnails are the previous deck's; their bitmaps lock the pageN.bmp files
                // that the new deck exports to.
                foreach (Bitmap thumbnail in _Thumbnail.Values)
                    thumbnail.Dispose();
                _Thumbnail.Clear();
                _objSlideArray = SplitSlides();       //获取幻灯片文件 并拷贝为单页幻灯片文件【主要用来生成缩略图】
                _objSlideShowSettings = _objPresentation.SlideShowSettings;  //PPT放映设置！
                _objSlideShowSettings.LoopUntilStopped = MsoTriState.msoFalse;
            }
            catch (Exception ee)
            {
                // On any failure the application quits and HasInitialPPT becomes false, so
                // PPTClose then does nothing. _objApp is dropped, so the slide calls return their
                // no-application results.
                _objApp?.Quit();
                _objApp = null;
                HasInitialPPT = false;
            }           
        }
        /// <summary>
        /// Starts a second application instance, separate from _objApp, and opens the file editable
        /// and with a window (ReadOnly and Untitled false, WithWindow true). Only Office 2007 is
        /// made visible explicitly. This instance is not closed or released here.
        /// </summary>
        public void EditSlides(string filePath)
        {
            Application pptapp = (Application)Activator.CreateInstance(
     Marshal.GetTypeFromCLSID(new Guid("91493441-5A91-11CF-8700-00AA0060263B")));
            if (OfficeData.OfficeVersion == OfficeVersion.V2007)
            {
                pptapp.Visible = MsoTriState.msoTrue;
            }
            pptapp.Presentations.Open(filePath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
        }
        /// <summary>
        /// 播放指定的幻灯片，需要index合法
        /// </summary>
        /// <returns></returns>
        public int GotoSlide(int index)
        {
            // The index is 1-based: with 10 slides, 1 to 10 pass, while 0 or 11 return -1. A show
            // must already be running, because SlideShowWindow is read from the presentation. The
            // result is the position the view reports, not the requested index.
            if (_objApp != null && index <= _SlideCount && index > 0)
            {
                _objPresentation.SlideShowWindow.View.GotoSlide(index, MsoTriState.msoTrue);
                PresentSlideIndex = _objPresentation.SlideShowWindow.View.CurrentShowPosition;
                return PresentSlideIndex;
            }
            else
            {
                return -1;
            }
        }
        public int NextSlide()
        {
            // Advances only while the tracked position is below the slide count. On slide 10 of 10
            // it returns 0 without calling Next. It also returns 0 when _objApp is null.
            if (_objApp != null && PresentSlideIndex < _objPresentation.Slides.Count)
            {
                _objPresentation.SlideShowWindow.View.Next();
                PresentSlideIndex = _objPresentation.SlideShowWindow.View.CurrentShowPosition;
                return PresentSlideIndex;
            }
            else
            {
                return 0;
            }
        }
        public int PreviousSlide()
        {
            // The guard lets position 1 through, so Previous is also called on the first slide,
            // and the returned value is whatever the view then reports. It returns 0 only for
            // position 0 or a null _objApp.
            if (_objApp != null && PresentSlideIndex > 0)
            {
                _objPresentation.SlideShowWindow.View.Previous();
                PresentSlideIndex = _objPresentation.SlideShowWindow.View.CurrentShowPosition;
                return PresentSlideIndex;
            }
            else
            {
                return 0;
            }
        }
        #endregion
        #region 关乎PPT幻灯本身操作的方法
        /// <summary>
        /// 关闭PPT 并释放资源
        /// </summary>
        public void PPTClose()
        {
            // Close and Quit share one try, so a Close failure skips Quit. Either way the COM
            // references are then released and the fields nulled, and HasInitialPPT going false
            // makes further calls do nothing.
            if (HasInitialPPT)
            {
                try
                {
                    _objPresentation?.Close();
                    _objApp.Quit();
                }
                catch (Exception ex)
                {
                
                }
                if (_objPresentation != null)
                {
                    Marshal.ReleaseComObject(_objPresentation);
                    _objPresentation = null;
                }
                if (_objPresentations != null)
                {
                    Marshal.ReleaseComObject(_objPresentations);
                    _objPresentations = null;
                }
                if (_objApp != null)
                {
                    Marshal.ReleaseComObject(_objApp);
                    _objApp = null;
                }
                //释放对象资源
                System.GC.Collect();
                HasInitialPPT = false;
                // Resets the shared record of the slide on display as part of closing.
                ConferenceData.PresentDisplayingSlide = string.Empty;
            }
        }
        #endregion
        #region   =========PPT操作的相关方法=======
        /// <summary>
        /// PPT的播放方法 （只有开始没有暂停）
        /// </summary>
        /// <param name="panel" >PPT 播放窗口所在的WFH的panel</param>
        /// <param name="startIndex">PPT 开始播放的幻灯片序数 默认 特值为1</param>
        public void PlayPPT(System.Windows.Controls.Panel panel, uint startIndex = 1)
        {
            // Plays from startIndex through the last slide once, without looping. Run creates the
            // show window that is positioned below.
            _objSlideShowSettings.LoopUntilStopped = MsoTriState.msoFalse;
            _objSlideShowSettings.StartingSlide = (int)startIndex;
            _objSlideShowSettings.EndingSlide = _objSlides.Count;
            _objSlideShowSettings.ShowType = PpSlideShowType.ppShowTypeKiosk; //2个地方设置这玩意 非常容易出错 此处生效 出问题注意一下文档对象那里 警报！          
            SlideShowWindow slideShowMainWindow = _objSlideShowSettings.Run();//此处Run会生成一个windows.PowerPoint.exe窗体 并 将其保存在SlideShowMainWindow当中
            #region 用于移动幻灯片 窗口
            // VNone and V2003 return here, before the GotoSlide at the end, and so does every other
            // version on one screen: the window is placed on AllScreens[1].
            if (System.Windows.Forms.Screen.AllScreens.Length < 2)
                return;
            // Every version except VNone and V2003, including unlisted values, gets the same
            // placement. The window is 75% of the second screen's width and height, and its left
            // edge is at 75% of the first screen's width. Example: first screen 1920 wide, second
            // 1920x1080, gives Left 1440, Width 1440, Height 810.
            switch (OfficeData.OfficeVersion)
            {
                case OfficeVersion.VNone:
                    return;
                case OfficeVersion.V2003:
                    return;
                case OfficeVersion.V2007:
                    slideShowMainWindow.Width = (float)(System.Windows.Forms.Screen.AllScreens[1].Bounds.Width * 0.75);
                    slideShowMainWindow.Height = (float)(System.Windows.Forms.Screen.AllScreens[1].Bounds.Height * 0.75);
                    slideShowMainWindow.Left = (float)(System.Windows.Forms.Screen.AllScreens[0].Bounds.Width * 0.75);
                    slideShowMainWindow.Top = 0;
                    break;
                case OfficeVersion.V2010:
                    slideShowMainWindow.Width = (float)(System.Windows.Forms.Screen.AllScreens[1].Bounds.Width * 0.75);
                    slideShowMainWindow.Height = (float)(System.Windows.Forms.Screen.AllScreens[1].Bounds.Height * 0.75);
                    slideShowMainWindow.Left = (float)(System.Windows.Forms.Screen.AllScreens[0].Bounds.Width * 0.75);
                    slideShowMainWindow.Top = 0;
                    break;
                case OfficeVersion.V2013:
                    slideShowMainWindow.Width = (float)(System.Windows.Forms.Screen.AllScreens[1].Bounds.Width * 0.75);
                    slideShowMainWindow.Height = (float)(System.Windows.Forms.Screen.AllScreens[1].Bounds.Height * 0.75);
                    slideShowMainWindow.Left = (float)(System.Windows.Forms.Screen.AllScreens[0].Bounds.Width * 0.75);
                    slideShowMainWindow.Top = 0;
                    break;
                case OfficeVersion.V2016:
                    slideShowMainWindow.Width = (float)(System.Windows.Forms.Screen.AllScreens[1].Bounds.Width * 0.75);
                    slideShowMainWindow.Height = (float)(System.Windows.Forms.Screen.AllScreens[1].Bounds.Height * 0.75);
                    slideShowMainWindow.Left = (float)(System.Windows.Forms.Screen.AllScreens[0].Bounds.Width * 0.75);
                    slideShowMainWindow.Top = 0;
                    break;
                default:
                    slideShowMainWindow.Width = (float)(System.Windows.Forms.Screen.AllScreens[1].Bounds.Width * 0.75);
                    slideShowMainWindow.Height = (float)(System.Windows.Forms.Screen.AllScreens[1].Bounds.Height * 0.75);
                    slideShowMainWindow.Left = (float)(System.Windows.Forms.Screen.AllScreens[0].Bounds.Width * 0.75);
                    slideShowMainWindow.Top = 0;
                    break;
            }

            // After the window is moved, it goes to startIndex again with ResetSlide set, so the
            // slide starts from its beginning.
            _objPresentation.SlideShowWindow.View.GotoSlide((int)startIndex, MsoTriState.msoTrue);
            #endregion
        }
        /// <summary>
        /// PPT的播放方法 （只有开始没有暂停）
        /// </summary>
        /// <param name="panel" >PPT 播放窗口所在的WFH的panel</param>
        /// <param name="startIndex">PPT 开始播放的幻灯片序数 默认 特值为1</param>
        public void PlayPPT(System.Windows.Controls.Panel panel, int width, int height, uint startIndex = 1)
        {
            // This overload loops until stopped. The show window is sized to width x height at the
            // origin and then made a child of the window that hosts panel.
            _objSlideShowSettings.LoopUntilStopped = MsoTriState.msoCTrue;
            _objSlideShowSettings.StartingSlide = (int)startIndex;
            _objSlideShowSettings.EndingSlide = _objSlides.Count;
            _objSlideShowSettings.ShowType = PpSlideShowType.ppShowTypeKiosk; //2个地方设置这玩意 非常容易出错 此处生效 出问题注意一下文档对象那里 警报！          
            SlideShowWindow slideShowMainWindow = _objSlideShowSettings.Run();//此处Run会生成一个windows.PowerPoint.exe窗体 并 将其保存在SlideShowMainWindow当中
            slideShowMainWindow.Width = width;
            slideShowMainWindow.Height = height;
            slideShowMainWindow.Left = 0;
            slideShowMainWindow.Top = 0;
            var view = _objPresentation.SlideShowWindow.View;
            nint pptHwnd = slideShowMainWindow.HWND;
            // PresentationSource is null while panel is not connected to a displayed window. In
            // that case the show keeps running at the size set above, as its own window.
            HwndSource hwndSource = PresentationSource.FromVisual(panel) as HwndSource; ;
            //显示面板不可见 则 不动作
            if (hwndSource == null)
            {
                return;
            }
            // This is the handle of the whole WPF window containing panel, since WPF elements have
            // no handle of their own.
            nint preViewHwnd = hwndSource.Handle;

            SetParent(pptHwnd, preViewHwnd);
        }
        public void PlayPPT(uint startIndex = 1)
        {
            // Starts a looping kiosk show and leaves the window where PowerPoint places it.
            // Nothing is resized or reparented.
            _objSlideShowSettings.LoopUntilStopped = MsoTriState.msoCTrue;
            _objSlideShowSettings.StartingSlide = (int)startIndex;
            _objSlideShowSettings.EndingSlide = _objSlides.Count;
            _objSlideShowSettings.ShowType = PpSlideShowType.ppShowTypeKiosk; //2个地方设置这玩意 非常容易出错 此处生效 出问题注意一下文档对象那里 警报！
            SlideShowWindow slideShowMainWindow = _objSlideShowSettings.Run();//此处Run会生成一个windows.PowerPoint.exe窗体 并 将其保存在SlideShowMainWindow当中
        }
        #endregion

        #region  ========PPT的缩略图产生所需要的方法========
        /// <summary>
        /// 获取PPT单张幻灯片的缩略图
        /// </summary>
        /// <param name="index">单页幻灯片的序数（0起始）</param>
        /// <returns></returns>
        public Bitmap GetSingleThumbnail(int index)
        {
            #region PPT 获取缩略图
            // The index is zero-based into _objSlideArray: slide 1 is index 0 and exports to
            // page0.bmp in the base directory, at 1200x900. A cached bitmap is returned as the
            // same object to every caller, and the next OpenPPT disposes it. An index of
            // _SlideCount or more throws.
            if (_Thumbnail.TryGetValue(index, out Bitmap cachedBitmap))
            {
                return cachedBitmap;
            }
            string filename = string.Format("page{0}.bmp", index.ToString());
            _objSlideArray[index].Export(AppDomain.CurrentDomain.BaseDirectory + filename, "bmp", 1200, 900);
            Bitmap bitmap = new Bitmap(AppDomain.CurrentDomain.BaseDirectory + filename);
            _Thumbnail.Add(index, bitmap);
            return bitmap;
            #endregion
        }

        public Bitmap GetSingleThumbnail(string name, string path)
        {
            // Exports only the first slide, to the caller's path, at the same 1200x900 size. The
            // bitmap is not cached, so the caller owns it.
            _objSlideArray[0].Export(path, "bmp", 1200, 900);
            return new Bitmap(path);
        }
        /// <summary>	
        /// 获取PPT多张幻灯片的缩略图
        /// </summary>
        public Bitmap[] GetAllThumbnail()
        {
            // Goes through the cache, so a repeated call returns the same bitmap objects. With no
            // slides the array is empty.
            Bitmap[] bitmaps = new Bitmap[_SlideCount];
            for (int i = 0; i < _SlideCount; i++)
            {
                bitmaps[i] = GetSingleThumbnail(i);
            }
            return bitmaps;
        }

        #endregion

        #region ========PPT的缩略图产生所需要的方法==========
        /// <summary>
        /// 代码里把pow文件拷贝为单页幻灯片文件的数组 返回数组
        /// </summary>
        /// <returns></returns>
        private Slide[] SplitSlides()
        {
            // Copies the slide references into an array in enumeration order, so element 0 is
            // slide 1. No file is written here. The array is sized from _SlideCount, which OpenPPT
            // sets before calling this.
            Slide[] slideArray = new Slide[_SlideCount];  //单页幻灯片数组
            int i = 0;                                  //用于暂存 序数
            foreach (Slide slide in _objSlides)
            {
                slideArray[i] = slide;                  //获取幻灯片文件 并拷贝为单页幻灯片文件

                i++;                                    //幻灯片序数自增1
            }
            return slideArray;
        }
        #endregion       
    }
}
