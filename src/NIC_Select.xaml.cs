/*
 * Startup dialog that lists the network adapters found by the shared scanner, lets the user pick
 * one and stores its IP in MainWindow.LocalNICIP. The adapter combo box indexes match the
 * scanner's collection, because the names are copied in the same order. The language combo box
 * applies a culture, notifies listeners and writes the choice to the Lang key of Setting.ini, and
 * loading reads the window title from the same file.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using DCS_100.Model;
using static DCS_100.Model.ViewModelCommunication;
using JayLib.Localization;
using Microsoft.Win32;
using Multiple_NIC_Lib;

namespace DCS_100
{
    /// <summary>
    /// NIC_Select.xaml 的互動邏輯
    /// </summary>
    public partial class NIC_Select : Window
    {
        /// <summary>
        /// Positions here are the indexes handled by LanguageComboBox_SelectionChanged: 0 English,
        /// 1 Español, 2 Slovak.
        /// </summary>
        public string[] Languages { get; set; } = new string[] { "English", "Español", "Slovak" };
        public NIC_Select()
        {
            InitializeComponent();
            nicNames.Clear();
            for (int i = 0; i < Multiple_NIC_Scaner.multiple_NIC_Scaner.Multiple_NIC_collection.Count; i++)
            {
                nicNames.Add(Multiple_NIC_Scaner.multiple_NIC_Scaner.Multiple_NIC_collection[i].NIC_Name1);
            }
            NIC_collect.ItemsSource = nicNames;
            NIC_collect.SelectedIndex = 0;
            initLanguage();
        }
        private Collection<string> nicNames = new Collection<string>();

        bool selected;//是否选择了网卡

        private void Select_Click(object sender, RoutedEventArgs e)
        {
            // With no adapters found, the dialog stays open and shows a notice, so the user can
            // refresh.
            if (Multiple_NIC_Scaner.multiple_NIC_Scaner.Multiple_NIC_collection.Count == 0)
            {
                NoAdapterLabel.Visibility = Visibility.Visible;
                return;
            }

            MainWindow.LocalNICIP = Multiple_NIC_Scaner.multiple_NIC_Scaner.Multiple_NIC_collection[NIC_collect.SelectedIndex].NIC_IP1;
            selected = true;
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // With no adapters the application exits here, since no IP can be chosen.
            if (Multiple_NIC_Scaner.multiple_NIC_Scaner.Multiple_NIC_collection.Count == 0)
            {
                NoAdapterLabel.Visibility = Visibility.Visible;
                Environment.Exit(0);
                GC.Collect();
            }

            // Closing by any means, not only through the Select button, takes the IP of the
            // currently selected adapter.
            MainWindow.LocalNICIP = Multiple_NIC_Scaner.multiple_NIC_Scaner.Multiple_NIC_collection[NIC_collect.SelectedIndex].NIC_IP1;
            selected = true;
            Close();
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            NoAdapterLabel.Visibility = Visibility.Hidden;
            Multiple_NIC_Scaner.multiple_NIC_Scaner.refresh();
            nicNames.Clear();
            for (int i = 0; i < Multiple_NIC_Scaner.multiple_NIC_Scaner.Multiple_NIC_collection.Count; i++)
            {
                nicNames.Add(Multiple_NIC_Scaner.multiple_NIC_Scaner.Multiple_NIC_collection[i].NIC_Name1);
            }
            // Collection<string> raises no change notifications, so the source is cleared and
            // reassigned to make the combo box reread the refreshed names.
            NIC_collect.ItemsSource = null;
            NIC_collect.ItemsSource = nicNames;
            if (nicNames.Count > 0)
            {
                NIC_collect.SelectedIndex = 0;
            }
        }
        #region 语言
        private void initLanguage()
        {
            LanguageComboBox.ItemsSource = Languages;
            INITool iniTool = new INITool(AppDomain.CurrentDomain.BaseDirectory + @"Setting.ini");
            // The stored value is used directly as the combo box index, and a missing or
            // non-numeric value falls back to 0. Changing the index raises the combo box's
            // SelectionChanged event, so for a stored 1 the handler applies sp-AN and writes 1
            // back.
            if (int.TryParse(iniTool.IniReadvalue("Setting", "Lang").Trim(), out int lang))
            {
                LanguageComboBox.SelectedIndex = lang;
            }
            else
            {
                LanguageComboBox.SelectedIndex = 0;
            }
        }

        private void LanguageComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            INITool iniTool = new INITool(AppDomain.CurrentDomain.BaseDirectory + @"Setting.ini");
            // Each handled index sets the culture, then notifies the language, version and
            // ReceiveNewACK listeners so they refresh their text, and saves the index; any other
            // index changes nothing.
            switch (LanguageComboBox.SelectedIndex)
            {
                case 0:
                    LocalizationManager.Language = "en-US";
                    MyMessager.Notify("Lanuage");
                    MyMessager.Notify("version");
                    MyMessager.Notify(ReceiveNewACK);
                    iniTool.IniWritevalue("Setting", "Lang", "0");
                    break;
                case 1:
                    LocalizationManager.Language = "sp-AN";
                    MyMessager.Notify("Lanuage");
                    MyMessager.Notify("version");
                    MyMessager.Notify(ReceiveNewACK);
                    iniTool.IniWritevalue("Setting", "Lang", "1");
                    break;
                case 2:
                    LocalizationManager.Language = "sk-SK";
                    MyMessager.Notify("Lanuage");
                    MyMessager.Notify("version");
                    MyMessager.Notify(ReceiveNewACK);
                    iniTool.IniWritevalue("Setting", "Lang", "2");
                    break;
                case 90:
                    LocalizationManager.Language = "zh-CN";
                    MyMessager.Notify("Lanuage");
                    MyMessager.Notify("version");
                    MyMessager.Notify(ReceiveNewACK);
                    iniTool.IniWritevalue("Setting", "Lang", "0");
                    break;
            }
        }
        #endregion


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            INITool iniTool = new INITool(AppDomain.CurrentDomain.BaseDirectory + @"Setting.ini");
            // Final.sysTitle takes the WindowTitle entry of Setting.ini and echoes it to the
            // console.
            Final.sysTitle = iniTool.IniReadvalue("Setting", "WindowTitle");
            Console.WriteLine(Final.sysTitle);
        }
    }
}
