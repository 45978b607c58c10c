/*
 * Voting page that sets the vote length and exports the current tally to a text file. Choosing an
 * entry in timeselect writes the number of minutes into the static MinuteCount of the progress
 * view model, which reads it the next time a vote is previewed or started. The button runs a fixed
 * chain: saveLog shows a save dialog, GetDt builds a one-row DataTable, calculateDatas fills it
 * from the counts in ConferenceData, and ExportToTxtFile writes the table as tab-separated text.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;
using System.Data;
using System;
using System.Windows;
using System.Windows.Controls;

using DCS_100.Model;
using DCS_100.BasicClass;
using static DCS_100.Model.ViewModelCommunication;
using DCS_100.MyDatas;

namespace DCS_100.MainPage
{
    public partial class ConferenceVote : Page, ICanMove
    {
        /// <summary>
        /// One snapshot of the three vote counts. Each percentage property divides its count by the
        /// sum of all three. If every count is zero, that is 0/0 in double arithmetic, which gives
        /// NaN instead of throwing.
        /// </summary>
        public class VoteStatus
        {
            public int AgreeNum;
            public int DisAgreeNum;
            public int AbstainNum;
            public VoteStatus()
            {
                AgreeNum = 0;
                DisAgreeNum = 0;
                AbstainNum = 0;
            }

            public string gAgreePre
            {
                get
                {
                    // The value is rounded to three decimal places before "P" formatting, so the
                    // percentage keeps one meaningful decimal. For example, 1 of 3 gives 0.3333,
                    // which rounds to 0.333 and is shown as 33.30 % (exact spacing depends on
                    // culture).
                    double dVal = (double)AgreeNum / (AgreeNum + DisAgreeNum + AbstainNum);
                    dVal = System.Math.Round(dVal, 3);
                    return dVal.ToString("P");
                }
            }
            public string gDisAgreePre
            {
                get
                {
                    double dVal = (double)DisAgreeNum / (AgreeNum + DisAgreeNum + AbstainNum);
                    dVal = System.Math.Round(dVal, 3);
                    return dVal.ToString("P");
                }
            }
            public string gAbstainPre
            {
                get
                {
                    double dVal = (double)AbstainNum / (AgreeNum + DisAgreeNum + AbstainNum);
                    dVal = System.Math.Round(dVal, 3);
                    return dVal.ToString("P");
                }
            }

            /// <summary>
            /// Builds the cell text "count , percent", for example "3 , 50.00 %" for 3 of 6 votes.
            /// GetDt writes these strings into the table columns.
            /// </summary>
            public string strAgree()
            {
                return string.Format("{0} , {1}", AgreeNum, gAgreePre);
            }
            public string strDisAgree()
            {
                return string.Format("{0} , {1}", DisAgreeNum, gDisAgreePre);
            }
            public string strAbstain()
            {
                return string.Format("{0} , {1}", AbstainNum, gAbstainPre);
            }
        }
        /// <summary>
        /// Rebuilt by every calculateDatas call. It then holds exactly one VoteStatus, so the
        /// export always has one data row.
        /// </summary>
        List<VoteStatus> mListData = new List<VoteStatus>();
        public ConferenceVote()
        {
            InitializeComponent();
            // The items are minutes. Index 1 makes 2 minutes the initial selection.
            timeselect.ItemsSource = new int[] { 1, 2, 3, 5, 10 };
            timeselect.SelectedIndex = 1;

        }

        /// <summary>
        /// Because MinuteCount is static, the new length applies to every progress view model. A
        /// vote already counting down keeps the interval it was started with.
        /// </summary>
        private void timeselect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Vote length in minutes for the progress page.
            MinorPage.ConferenceProgressWindowViewModel.MinuteCount = (int)timeselect.SelectedItem;
        }

        public bool CanMoveForward
        {
            get;
            set;
        }

        public bool CanMoveBackward
        {
            get;
            set;
        }

        public int ForwardIndex
        {
            get;
            set;
        }

        public int BackwardIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Fixed identity used by navigation to recognise this page as the voting page.
        /// </summary>
        public PageType PageType
        {
            get
            {
                return PageType.VotingPage;
            }
        }

        /// <summary>
        /// Export starts only from this button. Nothing else on the page calls saveLog.
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            saveLog();
        }

        /// <summary>
        /// Copies the live totals from ConferenceData at call time, so each export reflects the
        /// counts at the moment the file is saved.
        /// </summary>
        public void calculateDatas()
        {
            mListData.Clear();
            VoteStatus vs = new VoteStatus();
            vs.AgreeNum = ConferenceData.AgreeCount;
            vs.DisAgreeNum = ConferenceData.DisagreeCount;
            vs.AbstainNum = ConferenceData.AbandonCount;
            mListData.Add(vs);
        }

        /// <summary>
        /// The column names here become the header line of the exported file. They must match the
        /// keys used to fill each row below.
        /// </summary>
        private DataTable GetDt()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Agree Vote", typeof(string));
            dt.Columns.Add("Disagree Vote", typeof(string));
            dt.Columns.Add("Abstain Vote", typeof(string));
            calculateDatas();

            DataRow dr = dt.NewRow();
            foreach (VoteStatus voteItem in mListData)
            {
                dr = dt.NewRow();
                dr["Agree Vote"] = voteItem.strAgree();
                dr["Disagree Vote"] = voteItem.strDisAgree();
                dr["Abstain Vote"] = voteItem.strAbstain();
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// The dialog opens in the application's base directory and allows only .txt files.
        /// OverwritePrompt asks before replacing an existing file. Cancelling the dialog writes
        /// nothing.
        /// </summary>
        public void saveLog()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Text(*.txt)|*.txt";
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
            if (saveFileDialog.ShowDialog() == true)
            {
                ExportToTxtFile(GetDt(), saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Writes one header line of column names, then one line per row. Each value is followed by
        /// three tabs and each line ends with CRLF. StreamWriter(path) creates the file or
        /// truncates an existing one, and the success message appears only after the writer is
        /// closed.
        /// </summary>
        public void ExportToTxtFile(DataTable dt, string path)
        {
            StreamWriter sw = new StreamWriter(path);//path把datatable的資料匯出到指定檔案裡

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                str.Append(dt.Columns[i].ColumnName + "\t" + "\t" + "\t");
            }
            str.Append("\r\n");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    str.Append(dt.Rows[i][j].ToString() + "\t" + "\t" + "\t");
                }
                str.Append("\r\n");
            }
            sw.Write(str.ToString());
            sw.Flush();
            sw.Close();
            sw.Dispose();

            MessageBox.Show("Save sucessfully!");
        }
    }
}
