/*
 * Edits compressor settings with spinners whose Value is an index into the Final display tables.
 * Each spinner change writes the index into limitData, puts the matching table text into the
 * spinner's text box, and raises OnNoiseGateControlChangedEvent. A text box is read-only until
 * double-clicked. Pressing Enter turns the typed number into an index through a numeric copy of
 * the table and sets the spinner. The volume spinner bypasses limitData: its changes go straight
 * to the secondary device, and messenger notifications push the device's volume back into it.
 */
using DCS_100.Model;
using Lib.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DCS_100.MyUserControl
{
    /// <summary>
    /// MyComperssorEdit.xaml 的交互逻辑
    /// </summary>
    public partial class MyComperssorEdit : UserControl
    {
        /// <summary>
        /// Raised after limitData changes from a spinner or a typed value. VolControl changes never
        /// raise it.
        /// </summary>
        public event noiseGateControlChanged OnNoiseGateControlChangedEvent;
        /// <summary>
        /// Only the sender is passed, so listeners read the new values from the control's limitData
        /// field.
        /// </summary>
        public delegate void noiseGateControlChanged(object sender);

        public MyComperssorEdit()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the named spinners and text boxes are
            // assigned there.
            InitializeControls();
        }

        private void InitializeControls()
        {
            // The same tables later turn a spinner index into the text shown beside it, so an
            // index out of a table's range throws there.
            Threshold.ItemsSource = Final.COMPThresholdStrings;
            Ratio.ItemsSource = Final.COMPRatios;
            Attack.ItemsSource = Final.COMPAttacks;
            Release.ItemsSource = Final.COMPReleases;
            Boost.ItemsSource = Final.CompBoost;
            VolControl.ItemsSource = Final.COMPVol;

            // The five compressor spinners share one handler and are told apart by their Tag.
            Threshold.ValueChangedEvent += Compressor_ValueChangedEvent;
            Ratio.ValueChangedEvent += Compressor_ValueChangedEvent;
            Attack.ValueChangedEvent += Compressor_ValueChangedEvent;
            Release.ValueChangedEvent += Compressor_ValueChangedEvent;
            Boost.ValueChangedEvent += Compressor_ValueChangedEvent;
            VolControl.ValueChangedEvent += VolControl_ValueChangedEvent;


            // Ratio has no text box, so only five boxes are wired for editing.
            text_Threshold.MouseDoubleClick += Spinner_MouseDoubleClick;
            text_Attack.MouseDoubleClick += Spinner_MouseDoubleClick;
            text_Release.MouseDoubleClick += Spinner_MouseDoubleClick;
            text_Boost.MouseDoubleClick += Spinner_MouseDoubleClick;
            text_VolControl.MouseDoubleClick += Spinner_MouseDoubleClick;

            text_Threshold.PreviewKeyDown += Text_Preview_KeyDown;
            text_Attack.PreviewKeyDown += Text_Preview_KeyDown;
            text_Release.PreviewKeyDown += Text_Preview_KeyDown;
            text_Boost.PreviewKeyDown += Text_Preview_KeyDown;
            text_VolControl.PreviewKeyDown += Text_Preview_KeyDown;

            text_Threshold.LostFocus += TextBox_LostFocus;
            text_Attack.LostFocus += TextBox_LostFocus;
            text_Release.LostFocus += TextBox_LostFocus;
            text_Boost.LostFocus += TextBox_LostFocus;
            text_VolControl.LostFocus += TextBox_LostFocus;

            // Boxes start locked: double-click unlocks one, and Enter or losing focus locks it
            // again.
            text_Threshold.IsReadOnly = true;
            text_Attack.IsReadOnly = true;
            text_Release.IsReadOnly = true;
            text_Boost.IsReadOnly = true;
            text_VolControl.IsReadOnly = true;

            text_Threshold.TextChanged += Text_TextChanged;
            text_Attack.TextChanged += Text_TextChanged;
            text_Release.TextChanged += Text_TextChanged;
            text_Boost.TextChanged += Text_TextChanged;
            text_VolControl.TextChanged += Text_TextChanged;

            // Keeps the volume spinner in step whenever a new minor volume is announced.
            ViewModelCommunication.MyMessager.Register(ViewModelCommunication.NewMinorVolume, UpdateMinorVolume);
        }

        private void UpdateMinorVolume()
        {
            // WPF controls may only be changed on the UI thread, so the update runs through the
            // dispatcher, and Invoke waits until it is done.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // MinorDeviceVolumeValue is used directly as a COMPVol index.
                VolControl.Value = MyDatas.DeviceData.MinorDeviceVolumeValue;
                text_VolControl.Text = Final.COMPVol[MyDatas.DeviceData.MinorDeviceVolumeValue];
            });
        }

        /// <summary>
        /// 当滑块发生变化时，就改变数据
        /// </summary>
        /// <param name="spinner"></param>
        /// <param name="value"></param>
        private void Compressor_ValueChangedEvent(MyCustomControl.JSpinner spinner, int value)
        {
            // Tag is the Int32 set in the XAML: 0 threshold, 1 ratio, 2 attack, 3 release, 4
            // boost. The (byte) casts assume each index fits in 0..255. Each text box follows its
            // spinner, as in setLimitData_fresh; ratio has none.
            switch (spinner.Tag)
            {
                case 0:
                    limitData.limit_threshold = (byte)value;
                    text_Threshold.Text = Final.COMPThresholdStrings[value];
                    break;
                case 1:
                    limitData.limit_ratio = (byte)value;
                    break;
                case 2:
                    limitData.limit_attack = (byte)value;
                    text_Attack.Text = Final.COMPAttacks[value];
                    break;
                case 3:
                    limitData.limit_release = (byte)value;
                    text_Release.Text = Final.COMPReleases[value];
                    break;
                case 4:
                    limitData.limit_gain = (byte)value;
                    text_Boost.Text = Final.CompBoost[value].ToString();
                    break;
            }
            // Raised after any Tag, including one that matched no case.
            OnNoiseGateControlChangedEvent?.Invoke(this);
        }

        /// <summary>
        /// Loads a stored setting into the controls, using each byte as an index into its display
        /// table.
        /// </summary>
        public void setLimitData_fresh(LimitEdit limitEdit)
        {
            Threshold.Value = limitEdit.limit_threshold;
            text_Threshold.Text = Final.COMPThresholdStrings[limitEdit.limit_threshold];

            Ratio.Value = limitEdit.limit_ratio;

            Attack.Value = limitEdit.limit_attack;
            text_Attack.Text = Final.COMPAttacks[limitEdit.limit_attack];

            Release.Value = limitEdit.limit_release;
            text_Release.Text = Final.COMPReleases[limitEdit.limit_release];

            Boost.Value = limitEdit.limit_gain;
            text_Boost.Text = Final.CompBoost[limitEdit.limit_gain].ToString();

            // This runs last, so limitData ends equal to limitEdit whatever the spinner handlers
            // may have written while the values were set.
            limitData.copyLimitData(limitEdit);
        }

        /// <summary>
        /// Volume never touches limitData and never raises the change event; the value is cast to
        /// byte for the command.
        /// </summary>
        private void VolControl_ValueChangedEvent(MyCustomControl.JSpinner spinner, int value)
        {
            text_VolControl.Text = Final.COMPVol[value];
            MyDatas.MinorData.SecondaryDeviceData.SendCMD_MinorVolume((byte)value);
        }

        private void Spinner_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Attached only to the five text boxes, so the cast holds.
            TextBox textBox = (TextBox)sender;
            textBox.IsReadOnly = false;
            textBox.Focus();
            textBox.SelectAll();
        }

        private void Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            TextChange[] textChanges = new TextChange[e.Changes.Count];
            // 从 e.Changes 集合中获取对象，并将这些对象存储到 textChanges 变量中
            e.Changes.CopyTo(textChanges, 0);
            // 获取文本进行更改的起始索引
            int offset = textChanges[0].Offset;
            // Only the first change is checked, and only while the box is unlocked, so the code's
            // own Text assignments in locked boxes pass through. For example, typing "a" after
            // "12" gives "12a", which fails to parse, so one character is removed at offset 2,
            // leaving "12" with the caret at 2.
            if (textChanges[0].AddedLength > 0 && !textBox.IsReadOnly) // 识别出新增加的文本，并且为可编辑状态
            {
                // A lone minus sign does not parse but is allowed, so a negative number can be
                // started.
                if (textBox.Text.Equals("-")) return; // 当输入了负号时
                if (!double.TryParse(textBox.Text, out double _)) // 判断文本框中的字符是否为数字
                {
                    textBox.Text = textBox.Text.Remove(offset, textChanges[0].AddedLength); // 移除掉这些非数字字符
                    textBox.Select(offset, 0);
                }
            }
        }

        /// <summary>
        /// Losing focus only locks the box; the typed value is applied only on Enter.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).IsReadOnly = true;
        }

        private void Text_Preview_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (e.Key.Equals(Key.Return))
            {
                textBox.IsReadOnly = true;
                // Text box names carry a five-character prefix before the spinner's name, for
                // example "text_Attack" gives "Attack", so FindName must return a JSpinner.
                string spinnerName = textBox.Name.Remove(0, 5); // 提取出滑块的名字
                string vs = textBox.Text.Trim();
                MyCustomControl.JSpinner spinner = (MyCustomControl.JSpinner)FindName(spinnerName);
                double[] table = null;
                // Tag 1 (ratio) has no case because it has no text box.
                switch (spinner.Tag)
                {
                    case 0:
                        table = StrTodouble(Final.COMPThresholdStrings);
                        spinner.Value = StrToInt(vs, spinner.Value, table);
                        limitData.limit_threshold = (byte)spinner.Value;
                        OnNoiseGateControlChangedEvent?.Invoke(this);
                        break;
                    case 2:
                        table = StrTodouble(Final.COMPAttacks);
                        spinner.Value = StrToInt(vs, spinner.Value, table);
                        limitData.limit_attack = (byte)spinner.Value;
                        OnNoiseGateControlChangedEvent?.Invoke(this);
                        break;
                    case 3:
                        table = StrTodouble(Final.COMPReleases);
                        spinner.Value = StrToInt(vs, spinner.Value, table);
                        limitData.limit_release = (byte)spinner.Value;
                        OnNoiseGateControlChangedEvent?.Invoke(this);
                        break;
                    case 4:
                        // CompBoost is already numeric, so it needs no conversion.
                        table = Final.CompBoost;
                        spinner.Value = StrToInt(vs, spinner.Value, table);
                        limitData.limit_gain = (byte)spinner.Value;
                        OnNoiseGateControlChangedEvent?.Invoke(this);
                        break;
                    case 5:
                        table = StrTodouble(Final.COMPVol);
                        spinner.Value = StrToInt(vs, spinner.Value, table);
                        // Volume is not part of limitData, so it updates its own text and is sent
                        // straight to the secondary device instead of raising the event.
                        text_VolControl.Text = Final.COMPVol[spinner.Value];
                        MyDatas.MinorData.SecondaryDeviceData.SendCMD_MinorVolume((byte)spinner.Value);
                        break;
                }
                // Moves focus off the now-locked text box.
                spinner.Focus();
            }
        }

        /// <summary>
        /// Returns the index that HalfSearcher.search gives for the typed number in the table. Text
        /// that does not parse returns Index, the spinner's current value, so nothing changes.
        /// </summary>
        private int StrToInt(string str, int Index, double[] table)
        {
            if (double.TryParse(str, out double value))
            {
                return HalfSearcher.search(table, table.Length, value);
            }
            else
            {
                return Index;
            }
        }

        /// <summary>
        /// Turns display strings into numbers by peeling off suffixes. A string that parses as it
        /// is gets used as it is. Otherwise the last two characters are dropped, and if that still
        /// fails, one more is dropped and the result is multiplied by 1000. For example, "1.5kHz"
        /// loses "Hz" to give "1.5k", which fails, then loses "k" to give "1.5", and becomes 1500.
        /// </summary>
        private double[] StrTodouble(string[] vs)
        {
            double[] res = new double[vs.Length];
            for (int i = 0; i < vs.Length; i++)
            {
                double result;
                string str = vs[i];
                if (!double.TryParse(str, out result))
                {
                    str = vs[i].Remove(vs[i].Length - 2, 2);
                    if (!double.TryParse(str, out result))
                    {
                        str = str.Remove(str.Length - 1, 1);
                        // If even this fails, result stays 0 and the entry becomes 0.
                        double.TryParse(str, out result);
                        result *= 1000;
                    }
                }
                res[i] = result;
            }
            return res;
        }


        /// <summary>
        /// This is the shared state: the handlers write into it, subscribers to the change event
        /// read it, and setLimitData_fresh overwrites it through copyLimitData.
        /// </summary>
        public LimitEdit limitData = new LimitEdit();


    }
}
