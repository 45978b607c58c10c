/*
 * Edits four parametric EQ bands stored in SecondaryDeviceData.M_ChanelEdit.m_eqEdit, shown both
 * as controls in eqGrid and as a curve drawn by DrawerFFT2 on userFFT. Each edit path (spinner
 * clicks, Enter in a text box, bypass checkboxes, filter-type combos, dragging on the curve) first
 * writes an index into that band's record. It then raises OnEQControlChangedEvent or follows the
 * same logic itself. When connected, the band is sent to the device and the method returns without
 * redrawing; otherwise UpdateEQ_fromData refreshes that band's controls and curve. UpdatePEQ
 * rebuilds the whole view from the model and runs on the UI thread when a ReceiveNewPEQValue
 * message arrives.
 */
namespace DCS_100.MyUserControl {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	using DCS_100.Model;
	using static DCS_100.MyDatas.MinorData;

	using FFT;

	using JayLib;

	using Lib.Controls;

	/// <summary>
	/// AccessoryEQManager.xaml 的交互逻辑
	/// </summary>
	public partial class AccessoryEQManager {

		/// <summary>
		/// Curve drawer for the four bands on userFFT; DrawEQ redraws every band and DrawOneEQ
		/// redraws a single band.
		/// </summary>
		private DrawerFFT2 myfft;

		#region Public Events

		public delegate void eqControlChanged(object sender, int eqindex);

		public event eqControlChanged OnEQControlChangedEvent;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// SetEQFlat must run before UpdatePEQ, because UpdateGUI_withEqindex indexes _FreqTables,
		/// which SetEQFlat fills. Subscribing ChangedEQ to the control's own event routes every
		/// control edit through ChangedEQ.
		/// </summary>
		public AccessoryEQManager() {
			this.InitializeComponent();
			this.SetEQFlat();
			this.myfft = new DrawerFFT2(4, this.userFFT); //新建均衡曲线图
			this.userFFT.onFFTMouseMoveEvent += this.OnfftDrawMouseMove;
			this.OnEQControlChangedEvent += this.ChangedEQ;
			this.myfft.DrawEQ(); //均衡图画线
			this.InitializeParameter();
			this.UpdatePEQ();

			ViewModelCommunication.MyMessager.Register(ViewModelCommunication.ReceiveNewPEQValue, UpdatePEQFromData);
		}
		#endregion



		#region Fields

		/// <summary>
		/// mEntireByPass is true when eqAll_bypas is 0. mAllEntireBypass is only toggled and sent
		/// by BypasAllBtn_Click and is never stored in the model.
		/// </summary>
		bool mEntireByPass;
		bool mAllEntireBypass;
		/// <summary>
		/// One frequency table per band; a band's eq_freqindex indexes its own table.
		/// </summary>
		private double[][] _FreqTables;


		#endregion

		#region Public Methods and Operators

		public void InitializeParameter() {
			// Matches children of eqGrid at depth 1 by exact type, so subclasses of these control
			// types get no handlers. Text boxes start read-only and become editable only on double
			// click.
			foreach (var Child in new TraverseChildrenControls().GetChildren(this.eqGrid, 1)) {
				if (Child.GetType() == typeof(SpinnerControl)) {
					((SpinnerControl)Child).onSpinValueClickChangeEvent += this.OnSpinChangeHandle;
				}
				if (Child.GetType() == typeof(TextBox)) {
					((TextBox)Child).MouseDoubleClick += this.Spinner_MouseDoubleClick;
					((TextBox)Child).PreviewKeyDown += this.Text_Preview_KeyDown;
					((TextBox)Child).LostFocus += this.TextBox_LostFocus;
					((TextBox)Child).IsReadOnly = true;
					((TextBox)Child).TextChanged += this.Text_TextChanged;
				}
				if (Child.GetType() == typeof(CheckBox)) {
					((CheckBox)Child).Click += this.CheckBypas_Click;
				}
				if (Child.GetType() == typeof(TComboBox)) {
					((TComboBox)Child).SelectionChanging += this.Eqcombox_SelectionChanging;
				}
			}
		}

		/// <summary>
		/// Resets all four band records in the model only, without sending anything. Bypass is off,
		/// band 0 gets filter index 1, band 3 gets filter index 2, and bands 1–2 get 0. Gain index
		/// 12 is the middle of the 0–24 range clamped elsewhere.
		/// </summary>
		public void SetEQFlat() {
			int eqchannel = 4;
			//默认使用
			var freqTables = new List<double[]> { Final.PEQFreq_0, Final.PEQFreq_1, Final.PEQFreq_2, Final.PEQFreq_3 };
			this._FreqTables = freqTables.ToArray();
			for (byte i = 0; i < eqchannel; i++) {
				SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_byPass = 0;
				if (i == 0) {
					SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_Filterindex = 1;
				}
				else if (i == 3) {
					SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_Filterindex = 2;
				}
				else {
					SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_Filterindex = 0;
				}
				SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_freqindex = 0;
				SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_gainindex = 12;
				SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_qfactorindex = 0;
			}


		}

		/// <summary>
		/// Uses sentinels: a freqindex of -101 marks a Q-only change, and a qindex of -100 marks a
		/// frequency/gain change. For bands 1 and 2 with both values ordinary, neither branch
		/// writes anything, but the send or redraw below still runs.
		/// </summary>
		public void OnfftDrawMouseMove(int freqindex, int gaindex, int qindex, int pkindex, MouseEventArgs e) {

			//一个均衡模块
			if (pkindex >= 0 && SecondaryDeviceData != null) {
				if (pkindex == 0 || pkindex == 3) {//第0个和第3个均衡是没有Q值的
					qindex = -100;//这里赋值方便下面判断控制逻辑
				}
				//改变均衡Q值
				if (freqindex == -101 && qindex != -100) {
					SecondaryDeviceData.M_ChanelEdit.m_eqEdit[pkindex].eq_qfactorindex = (byte)qindex;
				}
				else if (freqindex != -101 && qindex == -100) {
					// Only the upper bound is clamped; for example, 500 on a table of length N
					// becomes N-1. Gain is clamped to 0–24, so 30 becomes 24.
					if (freqindex >= _FreqTables[pkindex].Length) {
						freqindex = _FreqTables[pkindex].Length - 1;
					}
					SecondaryDeviceData.M_ChanelEdit.m_eqEdit[pkindex].eq_freqindex = freqindex;
					if (gaindex >= 24) {
						gaindex = 24;
					}
					if (gaindex <= 0) {
						gaindex = 0;
					}
					SecondaryDeviceData.M_ChanelEdit.m_eqEdit[pkindex].eq_gainindex = (byte)gaindex;
				}
				// When connected, the device is updated and the method returns without redrawing
				// locally.
				if (SystemModel.GetInstance().OnConnected) {
					SecondaryDeviceData.SendCMD_PEQSetting(pkindex);
					return;
				}
				this.myfft.DrawEQ();
				this.UpdateEQ_fromData(pkindex);
			}

		}



		public void UpdateGUI_withEqindex(int eindex) {
			// Controls are found by naming convention: ckbypas{n}, cbxeqType{n}, spinQ_{n},
			// spinGain_{n} and spinFreq_{n}, each spinner paired with a TextBox named "text_" plus
			// the spinner name. A missing control is skipped.
			CheckBox ckbypas = (CheckBox)this.FindName(string.Format("ckbypas{0}", eindex));
			if (ckbypas != null) {
				ckbypas.IsChecked = SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eindex].eq_byPass > 0;
			}
			TComboBox combox = (TComboBox)this.FindName(string.Format("cbxeqType{0}", eindex));
			if (combox != null) {
				combox.setSelectindex(SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eindex].eq_Filterindex);
			}
			SpinnerControl spinQ = (SpinnerControl)this.FindName($"spinQ_{eindex}");
			// Only bands 1 and 2 show a Q value.
			if ((spinQ != null) && (eindex > 0) && (eindex < 3)) {
				TextBox txtsp = (TextBox)this.FindName("text_" + spinQ.Name);
				byte qindex = SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eindex].eq_qfactorindex;
				byte tpindex = SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eindex].eq_Filterindex;
				// For filter index 1 or 2, the spinner is left unchanged, but the text box still
				// shows the stored Q value.
				if (tpindex != 1 && tpindex != 2) {
					if (qindex > 28) {
						qindex = 28;
					}
					if (qindex < 0) {
						qindex = 0;
					}
					spinQ.Value = qindex;
					spinQ.valueTxt = Final.PEQ_Q[qindex].ToString("F1");
					spinQ.IsEnabled = true;

				}
				txtsp.Text = Final.PEQ_Q[qindex].ToString("F1");
			}
			SpinnerControl spinGain = (SpinnerControl)this.FindName($"spinGain_{eindex}");
			if (spinGain != null) {
				TextBox txtsp = (TextBox)this.FindName("text_" + spinGain.Name);
				spinGain.Value = SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eindex].eq_gainindex;
				// The gain shown is the EqGain entry at the stored index with "dB" appended; the
				// frequency below is shown the same way from the band's table with "Hz".
				spinGain.valueTxt = (Final.EqGain[SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eindex].eq_gainindex]) + "dB";
				txtsp.Text = (Final.EqGain[SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eindex].eq_gainindex]) + "dB";
			}
			SpinnerControl spinFreq = (SpinnerControl)this.FindName($"spinFreq_{eindex}");
			if (spinFreq == null) {
				return;
			}
			TextBox text = (TextBox)this.FindName("text_" + spinFreq.Name);
			spinFreq.Value = SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eindex].eq_freqindex;
			spinFreq.valueTxt = _FreqTables[eindex][SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eindex].eq_freqindex].ToString() + "Hz";
			text.Text = _FreqTables[eindex][SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eindex].eq_freqindex].ToString() + "Hz";
		}

		/// <summary>
		/// Handler for the control's own event. It sends the band when connected and otherwise
		/// redraws only that band.
		/// </summary>
		private void ChangedEQ(object sender, int eqindex) {
			if (SystemModel.GetInstance().OnConnected) {
				SecondaryDeviceData.SendCMD_PEQSetting(eqindex);
				return;
			}
			this.UpdateEQ_fromData(eqindex);
		}

		public void UpdatePEQ() {
			// eqAll_bypas == 0 means the whole EQ is bypassed. The loops copy that state into
			// every band's eq_byPass, overwriting any per-band checkbox choice.
			this.mEntireByPass = SecondaryDeviceData.M_ChanelEdit.eqAll_bypas == 0;
			if (this.mEntireByPass) {
				for (int i = 0; i < 4; i++) {
					SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_byPass = 1;
				}
			}
			else {
				for (int i = 0; i < 4; i++) {
					SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_byPass = 0;
				}
			}
			this.RefreshControl();
			this.myfft.DrawEQ();
			// The curve accepts no dragging while the whole EQ is bypassed.
			if (SecondaryDeviceData.M_ChanelEdit.eqAll_bypas == 0) {
				this.userFFT.IsEnabled = false;
			}
			else {
				this.userFFT.IsEnabled = true;
			}
		}

		public void RefreshControl() {
			for (int i = 0; i < 4; i++) {
				this.UpdateGUI_withEqindex(i);
			}
			this.SetEntireEnabledStatus(this.mEntireByPass, this.mAllEntireBypass);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// iTag is the band index. For OtherType, the spinner's Tag string selects frequency ("0"),
		/// gain ("1") or Q (any other value). Out-of-range values are clamped and written back to
		/// the spinner; for example, a gain of 25 becomes 24. EQ_QV and EQ_Gain values are stored
		/// without clamping.
		/// </summary>
		private void OnSpinChangeHandle(object sender, int fvalue, EQFragType type, int iTag, EventArgs e) {
			var spinner = sender as SpinnerControl;
			int eqindex = iTag;
			switch (type) {
			case EQFragType.EQ_QV:
				SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eqindex].eq_qfactorindex = (byte)fvalue;
				break;
			case EQFragType.OtherType:
				if ((string)spinner.Tag == "0") {
					if (fvalue >= _FreqTables[eqindex].Length) {
						fvalue = _FreqTables[eqindex].Length - 1;
						spinner.Value = fvalue;
					}
					if (fvalue < 0) {
						fvalue = 0;
						spinner.Value = fvalue;
					}
					SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eqindex].eq_freqindex = fvalue;
				}
				else if ((string)spinner.Tag == "1") {
					if (fvalue >= 24) {
						fvalue = 24;
						spinner.Value = fvalue;
					}
					if (fvalue < 0) {
						fvalue = 0;
						spinner.Value = fvalue;
					}
					SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eqindex].eq_gainindex = (byte)fvalue;
				}
				else {
					if (fvalue >= Final.PEQ_Q.Length) {
						fvalue = Final.PEQ_Q.Length - 1;
						spinner.Value = fvalue;
					}
					if (fvalue < 0) {
						fvalue = 0;
						spinner.Value = fvalue;
					}
					SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eqindex].eq_qfactorindex = (byte)fvalue;
				}
				break;
			case EQFragType.EQ_Gain:
				SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eqindex].eq_gainindex = (byte)fvalue;
				break;
			}
			if (this.OnEQControlChangedEvent == null) {
				return;
			}
			this.OnEQControlChangedEvent(this, eqindex);
		}

		private void CheckBypas_Click(object sender, RoutedEventArgs e) {
			var checkBox = sender as CheckBox;
			// The band index is the last character of the checkbox name, so "ckbypas2" gives 2;
			// only single-digit suffixes work.
			int eqindex = int.Parse(checkBox.Name.Substring(checkBox.Name.Length - 1, 1));
			if (!checkBox.IsChecked.HasValue) {
				return;
			}
			SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eqindex].eq_byPass = checkBox.IsChecked.Value ? (byte)1 : (byte)0;
			this.OnEQControlChangedEvent?.Invoke(this, eqindex);
		}

		private void Eqcombox_SelectionChanging(object sender, SelectionChangingEventArgs e) {
			var combox = sender as TComboBox;
			// iTg carries the band index; the combo's SelectedIndex becomes the filter index.
			int eqindex = combox.iTg;
			SecondaryDeviceData.M_ChanelEdit.m_eqEdit[eqindex].eq_Filterindex = (byte)combox.SelectedIndex;
			if (this.OnEQControlChangedEvent == null) {
				return;
			}
			this.OnEQControlChangedEvent(this, eqindex);
		}

		/// <summary>
		/// Only singleState drives the enabled state. Spinners with Uid "101" or "102" are always
		/// disabled, and all other editors and the Flat/Save/Load buttons are disabled while the EQ
		/// is bypassed.
		/// </summary>
		private void SetEntireEnabledStatus(bool singleState, bool allState) {
			bool b = singleState;

			foreach (var ch in new TraverseChildrenControls().GetChildren(eqGrid, 1)) {
				if (ch.GetType() == typeof(SpinnerControl)) {
					if (((SpinnerControl)ch).Uid == "101" || ((SpinnerControl)ch).Uid == "102") {
						((SpinnerControl)ch).IsEnabled = false;
					}
					else {
						((SpinnerControl)ch).IsEnabled = !b;
					}
				}
				if (ch.GetType() == typeof(CheckBox)) {
					((CheckBox)ch).IsEnabled = !b;
				}
				if (ch.GetType() == typeof(TextBox)) {
					((TextBox)ch).IsEnabled = !b;
				}
				if (ch.GetType() == typeof(TComboBox)) {
					((TComboBox)ch).IsEnabled = !b;
				}
			}
			this.FlatBtn.IsEnabled = !b;
			this.SaveBtn.IsEnabled = !b;
			this.LoadBtn.IsEnabled = !b;

			this.bypassBtn.IsSelected = singleState;
		}

		private void SaveBtn_Click(object sender, RoutedEventArgs e) {
			SecondaryDeviceData.SavePEQ();
		}

		private void LoadBtn_Click(object sender, RoutedEventArgs e) {
			SecondaryDeviceData.LoadPEQ();
			// The model is reloaded, then the whole view is rebuilt on the UI thread.
			this.UpdatePEQFromData();
		}

		private void FlatBtn_Click(object sender, RoutedEventArgs e) {
			// Only sends the flat command; the local model is not reset here.
			SecondaryDeviceData.SendCMD_PEQFlat();
		}

		private void BypassBtn_Click(object sender, RoutedEventArgs e) {
			this.mEntireByPass = !this.mEntireByPass;
			var DataBuffer = new byte[2];
			// Byte 0 holds the new eqAll_bypas value: 0 when bypassed, 1 when active; byte 1 stays
			// 0. The model is updated whether or not the device is connected, then the view is
			// rebuilt.
			DataBuffer[0] = this.mEntireByPass ? (byte)0 : (byte)1;
			if (SystemModel.GetInstance().OnConnected) {
				SecondaryDeviceData.SendCMD_PEQBypass(DataBuffer);
			}
			SecondaryDeviceData.M_ChanelEdit.eqAll_bypas = DataBuffer[0];
			this.UpdatePEQ();//刷新界面
		}

		private void BypasAllBtn_Click(object sender, RoutedEventArgs e) {
			this.mAllEntireBypass = !this.mAllEntireBypass;
			var DataBuffer = new byte[2];
			// Same encoding as BypassBtn_Click, but the value is only sent, never written to the
			// model.
			DataBuffer[0] = this.mAllEntireBypass ? (byte)0 : (byte)1;

			this.SetEntireEnabledStatus(this.mEntireByPass, this.mAllEntireBypass);
			if (SystemModel.GetInstance().OnConnected) {
				SecondaryDeviceData.SendCMD_PEQAllBypass(DataBuffer);
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// The spinner_ mouse double click.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The e.
		/// </param>
		void Spinner_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
			var textBox = (TextBox)sender;
			// Editing is unlocked here; LostFocus or Enter makes the box read-only again.
			textBox.IsReadOnly = false;
			textBox.Focus();
			textBox.SelectAll();
		}

		/// <summary>
		/// The text_ text changed.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The e.
		/// </param>
		private void Text_TextChanged(object sender, TextChangedEventArgs e) {
			var textBox = (TextBox)sender;
			var changed = new TextChange[e.Changes.Count];
			e.Changes.CopyTo(changed, 0);
			var offset = changed[0].Offset;
			// While the box is editable, an insertion that leaves non-numeric text is undone; for
			// example, typing "a" into "12" restores "12". A lone "-" is allowed so a negative
			// value can be started. Text set while read-only, such as "100Hz", is not filtered.
			if (changed[0].AddedLength > 0) {
				if (!textBox.IsReadOnly) {
					if (textBox.Text.Equals("-")) {
						return;
					}
					double d;
					if (!double.TryParse(textBox.Text, out d)) {
						// The removal raises TextChanged again with nothing added, so the handler
						// does not loop.
						textBox.Text = textBox.Text.Remove(offset, changed[0].AddedLength);
						textBox.Select(offset, 0);
					}
				}
			}
		}

		/// <summary>
		/// The text box_ lost focus.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The e.
		/// </param>
		private void TextBox_LostFocus(object sender, RoutedEventArgs e) {
			var textBox = sender as TextBox;
			textBox.IsReadOnly = true;
		}

		/// <summary>
		/// The text_ preview_ key down.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The e.
		/// </param>
		private void Text_Preview_KeyDown(object sender, KeyEventArgs e) {
			var textBox = (TextBox)sender;
			if (e.Key.Equals(Key.Return)) {
				textBox.IsReadOnly = true;
				// Strips the five-character "text_" prefix to get the paired spinner's name.
				var spinnerName = textBox.Name.Remove(0, 5);
				var text = textBox.Text.Trim();
				var spinner = (SpinnerControl)this.FindName(spinnerName);
				var iTag = spinner.iTag;

				switch (spinner.UpeqType) {
				case EQFragType.OtherType:
					if ((string)spinner.Tag == "0") {
						// Stringtoint maps the typed value to an index in the band's table, or
						// keeps the spinner's current value if the text does not parse. That index
						// is clamped to the table's bounds and stored as eq_freqindex.
						if (this.Stringtoint(text, spinner.Value, _FreqTables[iTag]) >= _FreqTables[iTag].Length) {
							spinner.Value = _FreqTables[iTag].Length - 1;
						}
						if (this.Stringtoint(text, spinner.Value, _FreqTables[iTag]) < 0) {
							spinner.Value = 0;
						}
						if ((this.Stringtoint(text, spinner.Value, _FreqTables[iTag]) < _FreqTables[iTag].Length)
							&& (this.Stringtoint(text, spinner.Value, _FreqTables[iTag]) >= 0)) {
							spinner.Value = this.Stringtoint(text, spinner.Value, _FreqTables[iTag]);
						}
						SecondaryDeviceData.M_ChanelEdit.m_eqEdit[iTag].eq_freqindex = spinner.Value;

					}
					else if ((string)spinner.Tag == "1") {
						// Gain indices are clamped to 0–24; typed text that gives 24 is kept by
						// the first check, because the third check requires less than 24.
						if (this.Stringtoint(text, spinner.Value, Final.EqGain) >= 24) {
							spinner.Value = 24;
						}
						if (this.Stringtoint(text, spinner.Value, Final.EqGain) < 0) {
							spinner.Value = 0;
						}
						if ((this.Stringtoint(text, spinner.Value, Final.EqGain) < 24)
							&& (this.Stringtoint(text, spinner.Value, Final.EqGain) >= 0)) {
							spinner.Value = this.Stringtoint(text, spinner.Value, Final.EqGain);
						}
						SecondaryDeviceData.M_ChanelEdit.m_eqEdit[iTag].eq_gainindex = (byte)spinner.Value;
					}
					else {
						// The Q index is stored without clamping.
						spinner.Value = this.Stringtoint(text, spinner.Value, Final.PEQ_Q);
						SecondaryDeviceData.M_ChanelEdit.m_eqEdit[iTag].eq_qfactorindex = (byte)spinner.Value;
					}
					break;
				case EQFragType.EQ_QV:
					break;
				case EQFragType.EQ_Gain:
					break;
				case EQFragType.EQ_Freq:
					break;
				case EQFragType.Delay_Ms:
					break;
				case EQFragType.Delay_Meter:
					break;
				case EQFragType.Delay_Feet:
					break;
				}
				// ChangedEQ is subscribed in the constructor, so the event normally fires, and
				// focus then moves back to the spinner.
				if (this.OnEQControlChangedEvent == null) {
					return;
				}
				this.OnEQControlChangedEvent(this, iTag);
				spinner.Focus();
			}
		}

		/// <summary>
		/// Unparsable text returns Index unchanged, so invalid input leaves the spinner's value as
		/// it was.
		/// </summary>
		private int Stringtoint(string str, int Index, double[] table) {
			double result;
			if (double.TryParse(str, out result)) {
				return HalfSearcher.search(table, table.Length, result);

			}

			return Index;
		}

		double[] StrTodouble(string[] vs) {
			var result = new double[vs.Length];
			for (int i = 0; i < vs.Length; i++) {
				double a;
				string s = vs[i];
				// Falls back to stripping a two-character unit and then a one-character
				// multiplier; for example, "1.5kHz" gives "1.5k", then "1.5", which is multiplied
				// by 1000 to 1500.
				if (!double.TryParse(s, out a)) {
					s = vs[i].Remove(vs[i].Length - 2, 2);
					if (!double.TryParse(s, out a)) {
						s = s.Remove(s.Length - 1, 1);
						double.TryParse(s, out a);
						a = a * 1000;
					}
				}
				result[i] = a;
			}
			return result;
		}

		#endregion

		#region update
		public void UpdateEQ_fromData(int eqindex) {
			// Indices outside 0–3 are ignored.
			if (eqindex >= 0 && eqindex < 4) {
				this.UpdateGUI_withEqindex(eqindex);
				this.myfft.DrawOneEQ(eqindex);
			}
		}
		void UpdatePEQFromData() {
			// Messenger callback that may arrive off the UI thread; Invoke blocks until UpdatePEQ
			// has run on the UI thread.
			Application.Current.Dispatcher.Invoke(() => {
				this.UpdatePEQ();
			});
		}

		private void AccessoryEQManager_UpdatePEQControlSingleEvent(int index) {
			// Queues a single-band refresh on this control's dispatcher without waiting for it.
			this.Dispatcher.BeginInvoke(
			System.Windows.Threading.DispatcherPriority.Normal,
			(System.Threading.ThreadStart)(() =>
			{
				this.UpdateEQ_fromData(index);
			}
			));

		}
		private void AccessoryEQManager_UpdatePEQControlAllEvent() {
			// Queues a full rebuild on this control's dispatcher without waiting for it.
			this.Dispatcher.BeginInvoke(
			System.Windows.Threading.DispatcherPriority.Normal,
			(System.Threading.ThreadStart)(() =>
			{
				this.UpdatePEQ();
			}
			));
		}
		#endregion
	}
}
