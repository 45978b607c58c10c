/*
 * WPF control for editing ten EQ bands of a channel, both through spinners, text boxes, combo
 * boxes, checkboxes and by dragging on an FFT curve. The local array m_eqEdit mirrors
 * MainData.DCS100data.m_ChanelEdit.m_eqEdit. Most UI edits write into the local array and raise
 * OnEQControlChangedEvent. ChangedEQ then copies the band into the shared data, sends a device
 * command when connected, and refreshes the controls and the curve from the shared data. Curve
 * drags write straight into the shared data instead. Updates from the connection model go the
 * other way, shared to local, and are posted to the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using DCS_100.MyDatas;
using Lib.Controls;
using LocalizationLib;
using DCS_100.Model;

namespace DCS_100.MyUserControl
{
    /// <summary>
    /// MainEQManager.xaml 的互動邏輯
    /// </summary>
    public partial class MainEQManager : UserControl
    {
        #region Property & Declaration

        /// <summary>
        /// eqindex is a band index 0-9, or 10 for a flat reset and 11 for the entire-bypass switch,
        /// the two special values ChangedEQ checks for.
        /// </summary>
        public delegate void eqControlChanged(object sender, int eqindex);
        /// <summary>
        /// The constructor subscribes ChangedEQ, so every raise in this class goes through it; each
        /// raise site checks for null first.
        /// </summary>
        public event eqControlChanged OnEQControlChangedEvent;
        /// <summary>
        /// Being static, one array is shared by every instance; InitializeParameter replaces it
        /// with ten new EQEdit objects each time a control is constructed.
        /// </summary>
        public static EQEdit[] m_eqEdit = new EQEdit[10];

        /// <summary>
        /// 1 while the whole EQ is bypassed, 0 otherwise. BypasAllBtn_Click sets it, ChangedEQ
        /// (index 11) writes it to eqAll_bypas, and UpdateEQ_byIndex reads it back.
        /// </summary>
        private byte mEntireByPass;
        /// <summary>
        /// Created in the constructor after InitializeParameter; most refresh paths call drawEQ on
        /// it, so they must not run before construction completes.
        /// </summary>
        private DrawerFFT myfft = null;
        private string[] filterTypeNames = null;//8號與9號EQ的下拉選單內容陣列
        private Boolean isSpinChanging = false;
        /// <summary>
        /// The selections of combos 8 and 9 are saved here by getFilterTypeNames, so rebuilding
        /// their item sources keeps the chosen filter.
        /// </summary>
        private int type9SelectedIndex = 0;
        private int type8SelectedIndex = 0;

        /// <summary>
        /// Set by InitialUpdateEvent when the connection-model events are wired.
        /// </summary>
        private SystemModel systemModel = null;
        #endregion


        #region MainEQ 自訂義事件

        public MainEQManager()
        {
            // Must run after InitializeComponent, because it wires handlers to the named XAML
            // controls.
            this.InitializeComponent();
            this.InitializeParameter();
            // Dragging on the curve reaches OnfftDrawMouseMove, which edits the shared band data
            // directly.
            userFFT.onFFTMouseMoveEvent += new FFTDrawer.fftDrawMouseMove(OnfftDrawMouseMove);
            userFFT.MouseMove += _UserFFT_MouseMove;
            // Subscribed before any code below can raise the event, so the first flat and refresh
            // calls already go through ChangedEQ.
            OnEQControlChangedEvent += ChangedEQ;

            // myfft must exist before UpdateCH_withChindex, which ends in drawEQ. Construction also
            // needs MainData.DCS100data to be set, since that refresh reads it.
            this.myfft = new DrawerFFT(10, userFFT);
            this.userFFT.IsEnabled = true;
            myfft.drawEQ();
            // Resets the local mirror to defaults; the next call then overwrites it from the
            // shared channel data.
            SetEQFlat();
            UpdateCH_withChindex();//使用最慢的Gain來讀取所有的通道的EQ，以使畫面可以立即反應出EQ_Editor內容。
            // Wired last, so device updates only reach a control whose array, combos and curve
            // already exist.
            InitialUpdateEvent();
        }
        #endregion

        private void _UserFFT_MouseMove(object sender, MouseEventArgs e)
        {
        }

        #region 初始化一些参数

        /// <summary>
        /// Builds the local band array and the combo item sources, then wires the grid's controls
        /// to the shared handlers. Controls are matched by exact runtime type, so subclasses of
        /// SpinnerControl, TextBox, CheckBox or TComboBox are not wired. The frequency spinners and
        /// text boxes of bands 8 and 9 are wired separately further down.
        /// </summary>
        public void InitializeParameter()
        {
            m_eqEdit = new EQEdit[10];
            for (int i = 0; i < 10; i++)
            {
                m_eqEdit[i] = new EQEdit();
            }
            this.getFilterTypeNames();//get filter type names
            // SetEQFlat writes into every element, so it must follow the loop that fills the
            // array.
            this.SetEQFlat();

            this.cbxeqType8.ItemsSource = filterTypeNames;
            this.cbxeqType8.setSelectindex(0);

            this.cbxeqType9.ItemsSource = filterTypeNames;
            this.cbxeqType9.setSelectindex(0);

            // Bands 0-7 take the filter types 0-2 that CheckEQParam accepts.
            string[] bandTypes = { "Peak", "LSF", "HSF" };
            foreach (TComboBox cbx in new[] { cbxeqType0, cbxeqType1, cbxeqType2, cbxeqType3, cbxeqType4, cbxeqType5, cbxeqType6, cbxeqType7 })
            {
                cbx.ItemsSource = bandTypes;
            }

            //這是一個旁觀控制項事件等籌碼，若有需要依照迴圈找尋自己所需節點，請先做出判斷。
            TraverseChildrenControls mtcc = new TraverseChildrenControls();
            // Walks the children of eqGrid returned by TraverseChildrenControls and attaches
            // handlers by type.
            foreach (var item in mtcc.GetChildren(eqGrid, 1))
            {
                if (item.GetType() == typeof(SpinnerControl))
                {
                    ((SpinnerControl)item).onSpinValueClickChangeEvent += OnSpinChangeHandle;
                }
                // Value text boxes start read-only. A double-click unlocks one; Enter or loss of
                // focus locks it again.
                if (item.GetType() == typeof(TextBox))
                {
                    ((TextBox)item).MouseDoubleClick += Spinner_MouseDoubleClick;//add DoubleClick changed event
                    ((TextBox)item).PreviewKeyDown += Text_Preview_KeyDown;//add preview key down event
                    ((TextBox)item).LostFocus += TextBox_LostFocus;//add lost focus event
                    ((TextBox)item).IsReadOnly = true;
                    ((TextBox)item).TextChanged += Text_TextChanged;
                }
                if (item.GetType() == typeof(CheckBox))
                {
                    ((CheckBox)item).Click += CheckBypas_Click;
                }
                if (item.GetType() == typeof(TComboBox))
                {
                    ((TComboBox)item).SelectionChanging += Eqcombox_SelectionChanging; ;
                }
            }
            //這是一個將 8號與9號通道加上事件的部分（為特殊的EQ因此要獨立做）
            spinFreq_8.onSpinValueClickChangeEvent += OnSpinChangeHandle;
            spinFreq_9.onSpinValueClickChangeEvent += OnSpinChangeHandle;
            // Bands 8 and 9 get the same four text-box handlers and the read-only start as the
            // grid's text boxes.
            this.text_spinFreq_8.MouseDoubleClick += Spinner_MouseDoubleClick;
            this.text_spinFreq_8.PreviewKeyDown += Text_Preview_KeyDown;
            this.text_spinFreq_8.TextChanged += Text_TextChanged;
            this.text_spinFreq_8.LostFocus += this.TextBox_LostFocus;
            this.text_spinFreq_8.IsReadOnly = true;

            this.text_spinFreq_9.MouseDoubleClick += Spinner_MouseDoubleClick;
            this.text_spinFreq_9.PreviewKeyDown += Text_Preview_KeyDown;
            this.text_spinFreq_9.TextChanged += Text_TextChanged;
            this.text_spinFreq_9.LostFocus += this.TextBox_LostFocus;
            this.text_spinFreq_9.IsReadOnly = true;
            this.cbxeqType8.SelectionChanging += Eqcombox_SelectionChanging;
            this.cbxeqType9.SelectionChanging += Eqcombox_SelectionChanging;

            // On a "Lanuage" message the filter names are rebuilt, so the localized Bypass entry
            // follows the current language.
            DCS_100.Model.ViewModelCommunication.MyMessager.Register("Lanuage", getFilterTypeNames);
        }

        /// <summary>
        /// The combo's iTg is the band index. Its SelectedIndex becomes the filter type (1 LSF, 2
        /// HSF in the Q display), then the change goes through ChangedEQ.
        /// </summary>
        private void Eqcombox_SelectionChanging(object sender, SelectionChangingEventArgs e)
        {
            TComboBox combox = sender as TComboBox;
            int tag = combox.iTg;

            m_eqEdit[tag].eq_Filterindex = (byte)combox.SelectedIndex;
            if (OnEQControlChangedEvent != null)
            {
                OnEQControlChangedEvent(this, tag);
            }
        }


        /// <summary>
        /// The band index is the last character of the checkbox name, e.g. "ckbypas7" gives 7, so
        /// this handles single-digit names only. An indeterminate (null) state is ignored.
        /// </summary>
        private void CheckBypas_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            int tag = int.Parse(cbx.Name.Substring(cbx.Name.Length - 1, 1));

            if (cbx.IsChecked == null)
                return;

            m_eqEdit[tag].eq_byPass = (cbx.IsChecked.Value) ? (byte)1 : (byte)0;//1 is bypas,note is different from Entire EQ Bypass

            if (OnEQControlChangedEvent != null)
            {
                OnEQControlChangedEvent(this, tag);
            }
        }

        /// <summary>
        /// The spinner's type picks the field to change. A gain outside 12..60 is not stored, yet
        /// the event is still raised, which re-syncs the band from the shared data unchanged.
        /// </summary>
        private void OnSpinChangeHandle(object sender, int fvalue, EQFragType type, int iTag, EventArgs e)
        {
            // isSpinChanging is true only while this handler runs.
            isSpinChanging = true;
            int eqindex = iTag;
            switch (type)
            {
                case EQFragType.EQ_QV:
                    m_eqEdit[eqindex].eq_qfactorindex = (byte)fvalue;
                    break;
                case EQFragType.EQ_Gain:
                    // 12..60 is the gain index range; 36 is the flat value SetEQFlat uses.
                    if (fvalue <= 60 && fvalue >= 12)
                    {
                        m_eqEdit[eqindex].eq_gainindex = (Byte)fvalue;
                    }
                    break;
                case EQFragType.EQ_Freq:
                    m_eqEdit[eqindex].eq_freqindex = fvalue;
                    break;
            }

            if (OnEQControlChangedEvent != null)
            {
                OnEQControlChangedEvent(this, eqindex);
            }
            isSpinChanging = false;
        }
        /// <summary>
        /// Saves the current selections of combos 8 and 9, then rebuilds the name array from
        /// CFinal.strHL_FILTER. The item-source swap is posted to the Dispatcher, so it happens
        /// after this method returns. For example, if combo 8 shows entry 3 before a language
        /// change, it shows entry 3 under the new names afterwards.
        /// </summary>
        public void getFilterTypeNames()
        {
            type8SelectedIndex = cbxeqType8.SelectedIndex;
            type9SelectedIndex = cbxeqType9.SelectedIndex;

            int len = CFinal.strHL_FILTER.Length;
            filterTypeNames = new string[len];
            for (int i = 0; i < len; i++)
            {
                // Only the "Bypass" entry is localized; every other filter name is kept exactly as
                // in CFinal.
                if (CFinal.strHL_FILTER[i] == "Bypass")
                {
                    filterTypeNames[i] = LocalizationManager.GetString("Bypass");
                }
                else
                {
                    filterTypeNames[i] = CFinal.strHL_FILTER[i];
                }
            }
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
             {
                 this.cbxeqType8.ItemsSource = filterTypeNames;
                 this.cbxeqType8.setSelectindex(type8SelectedIndex);

                 this.cbxeqType9.ItemsSource = filterTypeNames;
                 this.cbxeqType9.setSelectindex(type9SelectedIndex);
             }));
        }
        //旁觀控制項所有的EQ控制項初始化
        public void SetEQFlat()
        {
            for (byte i = 0; i < 10; i++)
            {
                m_eqEdit[i].eq_byPass = 0;//0 is not bypas
                m_eqEdit[i].eq_Filterindex = 0;//0 is null
                m_eqEdit[i].eq_freqindex = FinalConst.FrequencyArray[i];
                m_eqEdit[i].eq_gainindex = 36;//gain:0;Range 12--60;
                m_eqEdit[i].eq_qfactorindex = 35;
            }
            /*---CH---EntireByPass*/
            mEntireByPass = 0;

        }

        // draw fft by myfft and Curveline
        public void OnfftDrawMouseMove(int freqindex, int gaindex, int qindex, int pkindex, MouseEventArgs e)
        {
            if (pkindex >= 0 && MainData.DCS100data != null)
            {
                if (MainData.DCS100data.m_ChanelEdit.m_eqEdit[pkindex].eq_byPass == 1)
                {
                    return;
                }
                if (freqindex == -101 && qindex != -100)
                {
                    if (MainData.DCS100data.m_ChanelEdit.m_eqEdit[pkindex].eq_Filterindex == 1 ||
                        MainData.DCS100data.m_ChanelEdit.m_eqEdit[pkindex].eq_Filterindex == 2)//LSF OR HSF
                    {
                        // For LSF/HSF only the parameter is overwritten, so the stored Q index is
                        // left as it was.
                        qindex = MainData.DCS100data.m_ChanelEdit.m_eqEdit[pkindex].eq_qfactorindex;//keep highlow pass status
                    }
                    else
                    {
                        MainData.DCS100data.m_ChanelEdit.m_eqEdit[pkindex].eq_qfactorindex = (byte)qindex;
                    }
                }
                else if (freqindex != -101 && qindex == -100)
                {
                    MainData.DCS100data.m_ChanelEdit.m_eqEdit[pkindex].eq_freqindex = freqindex;
                    // The gain is clamped to 12..60, e.g. a drag reporting 75 stores 60 and one
                    // reporting 5 stores 12.
                    if (gaindex >= 60)
                        gaindex = 60;
                    if (gaindex <= 12)
                        gaindex = 12;
                    MainData.DCS100data.m_ChanelEdit.m_eqEdit[pkindex].eq_gainindex = (byte)gaindex;
                }
                // The command is only sent when connected; the curve and controls update either
                // way.
                if (SystemModel.GetInstance().OnConnected)
                {
                    MainData.DCS100data.Sendcmd_EQAdjust(pkindex);
                }
                this.myfft.drawEQ();//draw fft detect result which was make from eq_Editor
                UpdateEQ_fromData(pkindex);
            }
        }
        public void UpdateEQ_fromData(int eqindex)
        {
            // Indices outside 0..9, including the special 10 and 11, do nothing. All five fields
            // are copied from shared to local before the band's controls are updated.
            if (eqindex >= 0 && eqindex < 10)
            {
                m_eqEdit[eqindex].eq_byPass = MainData.DCS100data.m_ChanelEdit.m_eqEdit[eqindex].eq_byPass;
                m_eqEdit[eqindex].eq_freqindex = MainData.DCS100data.m_ChanelEdit.m_eqEdit[eqindex].eq_freqindex;
                m_eqEdit[eqindex].eq_qfactorindex = MainData.DCS100data.m_ChanelEdit.m_eqEdit[eqindex].eq_qfactorindex;
                m_eqEdit[eqindex].eq_gainindex = MainData.DCS100data.m_ChanelEdit.m_eqEdit[eqindex].eq_gainindex;
                m_eqEdit[eqindex].eq_Filterindex = MainData.DCS100data.m_ChanelEdit.m_eqEdit[eqindex].eq_Filterindex;
                UpdateGUI_withEqindex(eqindex);
                this.myfft.drawEQ();
            }
        }
        #endregion

        #region 自訂義的UpdateGUI_withEqindex,與相關運算


        /// <summary>
        /// Each helper finds its control with FindName and the band suffix. A missing control is
        /// skipped. The paired text box is named "text_" plus the spinner name, e.g. spinQ_3 →
        /// text_spinQ_3.
        /// </summary>
        public void UpdateGUI_withEqindex(int eindex)
        {
            UpBypassAndIsEnabled(eindex);
            UpQandIsEnabled(eindex);
            UpGainAndIsEnabled(eindex);
            UpFrequencyAndIsEnabled(eindex);
        }


        private void UpBypassAndIsEnabled(int eindex)
        {
            // The check state comes from the local mirror. The combo is enabled only when the band
            // and the whole EQ are both unbypassed in the shared data.
            CheckBox cbx_byPas = (CheckBox)this.FindName("ckbypas" + eindex);
            if (cbx_byPas != null)
            {
                cbx_byPas.IsChecked = (m_eqEdit[eindex].eq_byPass > 0);
            }
            TComboBox cbxType = (TComboBox)this.FindName("cbxeqType" + eindex);
            if (cbxType != null)
            {
                cbxType.setSelectindex(m_eqEdit[eindex].eq_Filterindex);

                //——————————執行部分—————————
                cbxType.IsEnabled = (MainData.DCS100data.m_ChanelEdit.m_eqEdit[eindex].eq_byPass == 0 &&
                  MainData.DCS100data.m_ChanelEdit.eqAll_bypas == 0) ? true : false;
                //-----------------------------
            }
        }
        private void UpQandIsEnabled(int eindex)
        {
            SpinnerControl spinQ = (SpinnerControl)this.FindName("spinQ_" + eindex);
            if (spinQ != null)
            {
                TextBox txQ = (TextBox)this.FindName("text_" + spinQ.Name);
                byte qf_Index = m_eqEdit[eindex].eq_qfactorindex;
                // LSF and HSF show their type name instead of a Q value and disable the spinner
                // whatever the bypass state. The stored Q index stays as it is. Any other type
                // shows strQFactorTable[index], so the index must lie within that table.
                switch (m_eqEdit[eindex].eq_Filterindex)// 判斷是否為 LSF HSF
                {
                    case 1://LSF true
                        spinQ.valueTxt = "LSF";
                        spinQ.IsEnabled = false;
                        break;
                    case 2://HSF true
                        spinQ.valueTxt = "HSF";
                        spinQ.IsEnabled = false;
                        break;
                    default:
                        spinQ.Value = qf_Index;
                        spinQ.valueTxt = StrValueTables.strQFactorTable[qf_Index];
                        spinQ.IsEnabled = (MainData.DCS100data.m_ChanelEdit.m_eqEdit[eindex].eq_byPass == 0 &&
                        MainData.DCS100data.m_ChanelEdit.eqAll_bypas == 0)
                        ? true : false;
                        break;
                }
                txQ.Text = spinQ.valueTxt;
                txQ.IsEnabled = spinQ.IsEnabled;
            }
        }

        private void UpGainAndIsEnabled(int eindex)
        {
            SpinnerControl spinGain = (SpinnerControl)this.FindName("spinGain_" + eindex);
            if (spinGain != null)
            {
                TextBox txGain = (TextBox)this.FindName("text_" + spinGain.Name);

                // The gain text is the strGainTable entry at the spinner's value, e.g. index 36
                // for a flat band.
                spinGain.Value = m_eqEdit[eindex].eq_gainindex;

                //——————————執行部分—————————
                spinGain.IsEnabled = (MainData.DCS100data.m_ChanelEdit.m_eqEdit[eindex].eq_byPass == 0 &&
                    MainData.DCS100data.m_ChanelEdit.eqAll_bypas == 0)
                    ? true : false;
                //-----------------------------

                txGain.Text = StrValueTables.strGainTable[spinGain.Value];
                txGain.IsEnabled = spinGain.IsEnabled;
            }
        }

        private void UpFrequencyAndIsEnabled(int eindex)
        {
            SpinnerControl spinFreq = (SpinnerControl)this.FindName("spinFreq_" + eindex);
            if (spinFreq == null)
                return;

            TextBox txFreq = (TextBox)this.FindName("text_" + spinFreq.Name);

            // The frequency text is the strFreqTable entry at the stored index, so the index must
            // lie within that table.
            spinFreq.Value = m_eqEdit[eindex].eq_freqindex;

            //——————————執行部分—————————
            spinFreq.IsEnabled = (MainData.DCS100data.m_ChanelEdit.m_eqEdit[eindex].eq_byPass == 0 &&
               MainData.DCS100data.m_ChanelEdit.eqAll_bypas == 0)
               ? true : false;

            //-----------------------------
            txFreq.Text = StrValueTables.strFreqTable[spinFreq.Value];
            txFreq.IsEnabled = spinFreq.IsEnabled;
        }
        #endregion


        #region Mark for library 傳入的EQ改變後,將MyEQ做對應的效果
        /// <summary>
        /// Central handler for OnEQControlChangedEvent. 11 pushes the entire-bypass flag. 10
        /// flattens the shared data and copies all ten bands back, overwriting the local flat set
        /// by FlatBtn_Click. Any other value is treated as a band index: the band is copied local →
        /// shared, sent when connected, and re-read so the controls show what the shared data
        /// holds.
        /// </summary>
        private void ChangedEQ(object sender, int eqindex)
        {
            if (eqindex == 11)//Change Entire Bypass;
            {
                MainData.DCS100data.m_ChanelEdit.eqAll_bypas = mEntireByPass;
                if (SystemModel.GetInstance().OnConnected)
                {
                    MainData.DCS100data.Sendcmd_EQAllBypass();
                }
                UpdateEQ_byIndex();
                return;
            }
            if (eqindex == 10)//Flat button click Eq Flat
            {
                MainData.DCS100data.SetUser_EQFlat();
                for (int i = 0; i < 10; i++)
                {
                    m_eqEdit[i].copyEQ(MainData.DCS100data.m_ChanelEdit.m_eqEdit[i]);
                }
                if (SystemModel.GetInstance().OnConnected)
                {
                    // Sent only while connected.
                    MainData.DCS100data.Sendcmd_EQflat(1);//User_Preset Eq Flat
                }
                UpdateEQ_byIndex();
                return;
            }
            MainData.DCS100data.m_ChanelEdit.m_eqEdit[eqindex].copyEQ(m_eqEdit[eqindex]);
            if (SystemModel.GetInstance().OnConnected)
            {
                MainData.DCS100data.Sendcmd_EQAdjust(eqindex);
            }

            UpdateEQ_fromData(eqindex);
        }

        #endregion

        #region Mark for library CHIndexChange,,,將MyEQ讓它與既有的通道達成效果

        /// <summary>
        /// When connected, asks the device to load its EQ, then rebuilds the controls from the
        /// shared data as it stands at that point.
        /// </summary>
        private void UpdateCH_withChindex()
        {
            if (SystemModel.GetInstance().OnConnected)
            {
                MainData.DCS100data.Sendcmd_EQLoad();
            }

            UpdateGUI_withChindex();
        }

        public void UpdateGUI_withChindex()
        {
            UpdateEQ_byIndex();
        }
        #endregion



        #region Mark for "my"(UC.EQ自己"EQEDIT*10") 與實際eq中的參數兩相互動（包含音量增益等等階數）

        /// <summary>
        /// Copies all ten bands and the entire-bypass flag from shared to local, refreshes every
        /// control and redraws. The curve surface is disabled while eqAll_bypas is 1.
        /// </summary>
        public void UpdateEQ_byIndex()
        {
            for (int i = 0; i < 10; i++)
            {
                m_eqEdit[i].copyEQ(MainData.DCS100data.m_ChanelEdit.m_eqEdit[i]);//copy eq_data into m_eqEdit
            }
            this.mEntireByPass = MainData.DCS100data.m_ChanelEdit.eqAll_bypas;
            RefreshControl();
            this.myfft.drawEQ();
            /*---for entire status--*/
            if (MainData.DCS100data.m_ChanelEdit.eqAll_bypas == 1)
            {
                this.userFFT.IsEnabled = false;
            }
            else
            {
                this.userFFT.IsEnabled = true;
            }
        }
        /// <summary>
        /// The blanket enable or disable must come first. The per-band calls then disable again the
        /// controls of bypassed bands, and the Q of LSF/HSF bands, that the blanket step may have
        /// enabled.
        /// </summary>
        public void RefreshControl()
        {
            SetEntireEnabledStatus(mEntireByPass == 0);
            for (int i = 0; i < 10; i++)
            {
                UpdateGUI_withEqindex(i);
            }
        }

        /// <summary>
        /// Beyond the UI, this writes the flag into the shared eqAll_bypas (true → 0, false → 1).
        /// It sets every grid spinner, checkbox, text box and combo, the band 8/9 controls, Save,
        /// Load and the curve to the same enabled state. The bypass switch is shown selected when
        /// disabled.
        /// </summary>
        private void SetEntireEnabledStatus(Boolean sts)
        {
            MainData.DCS100data.m_ChanelEdit.eqAll_bypas = (sts) ? (byte)0 : (byte)1;
            TraverseChildrenControls mtcc = new TraverseChildrenControls();
            foreach (var item in mtcc.GetChildren(eqGrid, 1))
            {
                if (item.GetType() == typeof(SpinnerControl))
                {
                    ((SpinnerControl)item).IsEnabled = sts;
                }
                if (item.GetType() == typeof(CheckBox))
                {
                    ((CheckBox)item).IsEnabled = sts;
                }
                if (item.GetType() == typeof(TextBox))
                {
                    ((TextBox)item).IsEnabled = sts;
                }
                if (item.GetType() == typeof(TComboBox))
                {
                    ((TComboBox)item).IsEnabled = sts;
                }
            }
            this.spinFreq_8.IsEnabled = sts;
            this.spinFreq_9.IsEnabled = sts;
            this.text_spinFreq_8.IsEnabled = sts;
            this.text_spinFreq_9.IsEnabled = sts;

            this.cbxeqType8.IsEnabled = sts;
            this.cbxeqType9.IsEnabled = sts;
            this.SaveBtn.IsEnabled = sts;
            this.LoadBtn.IsEnabled = sts;
            this.userFFT.IsEnabled = sts;
            this.myfft.drawEQ();
            this.bypasAllBtn.IsSelected = !sts;
        }

        #region MyEvent

        /// <summary>
        /// Each handler posts its work with BeginInvoke, so the controls are touched on this
        /// control's dispatcher thread.
        /// </summary>
        public void InitialUpdateEvent()
        {

            systemModel = SystemModel.GetInstance();
            systemModel.ConnectionModel.UpdateEQControlBypassEvent += UpdateEQAllBypassFromData;
            systemModel.ConnectionModel.UpdateEQControlAllEvent += UpdateEQControlFromData;
            systemModel.ConnectionModel.UpdateEQControlSingleEvent += UpdateEQControlSingleFromData;
        }
        /// <summary>
        /// sts true means enabled, i.e. not bypassed, matching SetEntireEnabledStatus, which also
        /// writes eqAll_bypas.
        /// </summary>
        public void UpdateEQAllBypassFromData(Boolean sts)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                        new ThreadStart(() =>
                        {
                            this.SetEntireEnabledStatus(sts);
                            // As in RefreshControl, each band then takes its own bypass and type.
                            for (int i = 0; i < 10; i++)
                                this.UpdateGUI_withEqindex(i);
                        }));
        }

        /// <summary>
        /// Copies every band from shared to local and refreshes it, redrawing the curve after each
        /// band. The entire-bypass flag is not touched.
        /// </summary>
        public void UpdateEQControlFromData()
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                      new ThreadStart(() =>
                      {
                          for (int i = 0; i <= 9; i++)
                          {
                              m_eqEdit[i].copyEQ(MainData.DCS100data.m_ChanelEdit.m_eqEdit[i]);
                              this.UpdateGUI_withEqindex(i);
                              this.myfft.drawEQ();
                          }
                      }));

        }

        /// <summary>
        /// The incoming band at eqindex is copied into both the local mirror and the shared data,
        /// so both match the received array for that band.
        /// </summary>
        public void UpdateEQControlSingleFromData(int eqindex, EQEdit[] eqEdit)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                      new ThreadStart(() =>
                      {
                          m_eqEdit[eqindex].copyEQ(eqEdit[eqindex]);
                          MainData.DCS100data.m_ChanelEdit.m_eqEdit[eqindex].copyEQ(m_eqEdit[eqindex]);
                          this.UpdateGUI_withEqindex(eqindex);
                          this.myfft.drawEQ();
                      }));
        }


        #endregion
        #endregion

        #region CLICK button
        private void BypasAllBtn_Click(object sender, RoutedEventArgs e)
        {
            // An unselected switch at click time maps to 1 (bypass) and a selected one to 0. The
            // refresh through ChangedEQ then sets IsSelected to true whenever the EQ is bypassed.
            mEntireByPass = !((CSwitcher)sender).IsSelected ? (byte)1 : (byte)0;
            if (OnEQControlChangedEvent != null)
            {
                OnEQControlChangedEvent(this, 11);
            }
        }

        private void FlatBtn_Click(object sender, RoutedEventArgs e)
        {
            // Also resets mEntireByPass to 0, but UpdateEQ_byIndex then reads it back from the
            // shared eqAll_bypas.
            SetEQFlat();
            if (OnEQControlChangedEvent != null)
            {
                OnEQControlChangedEvent(this, 10);
            }
        }

        private void LoadBtn_Click(object sender, RoutedEventArgs e)
        {
            MainData.DCS100data.Load();
            // The refresh is posted to the Dispatcher, so the controls change after this handler
            // returns.
            UpdateEQControlFromData();
        }

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            MainData.DCS100data.Save(false);
        }



        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            // Sends Sendcmd_Switch(3) each time the pointer enters the grid.
            MainData.DCS100data.Sendcmd_Switch(3);
        }

        #endregion
        #region EQ內部元件變化

        //1.點擊 Spinner 讓 TextBox "int可讀寫"
        private void Spinner_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TextBox MyTextBox = (TextBox)sender;
            MyTextBox.IsReadOnly = false;
            MyTextBox.Focus();//get focus
            MyTextBox.SelectAll();//select all text
        }
        //2.Double類型輸入檢查
        private void Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            TextChange[] tc = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(tc, 0);

            int offset = tc[0].Offset;
            if (tc[0].AddedLength > 0)
            {
                if (!txt.IsReadOnly)
                {
                    #region If the TextChanged is Numeric Avoid Double
                    if (txt.Text.Equals("-"))
                        return;
                    double xtest;
                    if (!double.TryParse(txt.Text, out xtest))//If the TextChanged is Numeric Avoid Double
                    {
                        txt.Text = txt.Text.Remove(offset, tc[0].AddedLength);
                        txt.Select(offset, 0);
                    }
                    #endregion
                }
            }
        }
        //3.Lostfocus LostKeyboardFocus
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox MyTextBox = (TextBox)sender;
            MyTextBox.IsReadOnly = true;
        }
        //4.KeyDown
        private void Text_Preview_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox MyTextBox = (TextBox)sender;
            if (e.Key.Equals(Key.Return) == true)
            {
                MyTextBox.IsReadOnly = true;
                string strName = MyTextBox.Name.Remove(0, 5);  //text_spinQ_8--->spinQ_8
                string str = MyTextBox.Text.Trim();
                SpinnerControl mySpinner = (SpinnerControl)this.FindName(strName);
                int Tg = mySpinner.iTag;
                double[] tableModified = null;
                switch (mySpinner.UpeqType)
                {
                    case EQFragType.EQ_Freq:
                        tableModified = StrTodouble(StrValueTables.strFreqTable);
                        mySpinner.Value = StrToInt(str, mySpinner.Value, tableModified);
                        m_eqEdit[Tg].eq_freqindex = mySpinner.Value;
                        break;
                    case EQFragType.EQ_Gain:
                        tableModified = StrTodouble(StrValueTables.strGainTable);
                        // Gain results are clamped to 12..60, e.g. an index of 70 becomes 60 and 3
                        // becomes 12. Frequency and Q indices are stored without clamping.
                        if (StrToInt(str, mySpinner.Value, tableModified) <= 60 && StrToInt(str, mySpinner.Value,
                            tableModified) >= 12)
                        {
                            mySpinner.Value = StrToInt(str, mySpinner.Value, tableModified);
                        }
                        else if (StrToInt(str, mySpinner.Value, tableModified) > 60)
                        {
                            mySpinner.Value = 60;
                        }
                        else if (StrToInt(str, mySpinner.Value, tableModified) < 12)
                        {
                            mySpinner.Value = 12;
                        }
                        if (mySpinner.Value <= 60 && mySpinner.Value >= 12)
                        {
                            m_eqEdit[Tg].eq_gainindex = (Byte)mySpinner.Value;
                        }
                        break;
                    case EQFragType.EQ_QV:
                        tableModified = StrTodouble(StrValueTables.strQFactorTable);
                        mySpinner.Value = StrToInt(str, mySpinner.Value, tableModified);
                        m_eqEdit[Tg].eq_qfactorindex = (byte)mySpinner.Value;
                        break;
                }
                if (OnEQControlChangedEvent != null)
                {
                    OnEQControlChangedEvent(this, Tg);
                }
                mySpinner.Focus();//get focus
            }

        }

        /// <summary>
        /// Returns the index HalfSearcher.search gives for the parsed number in the numeric table.
        /// On a parse failure it returns the caller's current index, so bad input leaves the
        /// spinner where it was.
        /// </summary>
        private int StrToInt(string str, int Index, double[] table)
        {
            double xtest;
            if (double.TryParse(str, out xtest))
            {
                return HalfSearcher.search(table, table.Length, xtest);
            }
            return Index;
        }

        /// <summary>
        /// Converts display strings to numbers. A plain number parses directly. Otherwise the last
        /// two characters are dropped and the rest parsed. If that also fails, one more character
        /// is dropped and the result multiplied by 1000. For example, an entry like "2.5kHz"
        /// becomes "2.5k", then "2.5", giving 2500.
        /// </summary>
        private double[] StrTodouble(string[] vs)
        {
            double[] Des = new double[vs.Length];
            for (int i = 0; i < vs.Length; i++)
            {
                double value;
                string temp = vs[i];
                if (!double.TryParse(temp, out value))//Qf=0.5,1K,
                {
                    temp = vs[i].Remove(vs[i].Length - 2, 2);
                    if (!double.TryParse(temp, out value))
                    {
                        temp = temp.Remove(temp.Length - 1, 1);
                        // If this last parse also fails, value is 0, so the entry ends as 0.
                        double.TryParse(temp, out value);
                        value = value * 1000;
                    }
                }
                Des[i] = value;
            }
            return Des;
        }

        #endregion


    }
}
