/*
 * Edits how map file paths are built for one or two cards and which folder is the map root,
 * storing these in the per-user program data folder. The constructor fills the form from
 * Path_Card_1.area and Path_Card_2.area when they exist. Ok_button_Click deletes both files,
 * writes back the files matching the chosen card count and saves the root folder to
 * default_path.area.
 */
namespace Area_Manager
{
    using System;
    using System.IO;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;


    public partial class define_Card_path : Window
    {
        /// <summary>
        /// Ends with a slash, so card file names are appended directly.
        /// </summary>
        private string path = $"/Users/{Environment.UserName}" + "/Area Manager/programm data/";
        /// <summary>
        /// Each card file holds four semicolon-separated fields: the shared own_content text, two
        /// text parts and a file extension. A file with fewer than four fields throws
        /// IndexOutOfRangeException.
        /// </summary>
        public define_Card_path(string default_path)
        {
            this.InitializeComponent();
            this.home_path.Text = default_path;
            if (File.Exists(this.path + "Path_Card_1.area"))
            {
                StreamReader sR = new StreamReader(this.path + "Path_Card_1.area", Encoding.GetEncoding(1252));
                var fields = sR.ReadToEnd().Split(';');
                sR.Close();
                this.own_content.Text = fields[0];
                this.own_content_card_1.Text = fields[1];
                this.own_content_2_card_1.Text = fields[2];
                // Extensions map to combo indices 0 .jpeg, 1 .png and 2 .pdf; any other value
                // leaves the selection unchanged.
                if (fields[3] == ".jpeg")
                {
                    this.filetype_1.SelectedIndex = 0;
                }
                else if (fields[3] == ".png")
                {
                    this.filetype_1.SelectedIndex = 1;
                }
                else if (fields[3] == ".pdf")
                {
                    this.filetype_1.SelectedIndex = 2;
                }
            }
            // A card 2 file selects two cards. Its first field overwrites own_content, so when
            // both files exist the card 2 value is shown.
            if (File.Exists(this.path + "Path_Card_2.area"))
            {
                StreamReader sR = new StreamReader(this.path + "Path_Card_2.area", Encoding.GetEncoding(1252));
                var fields = sR.ReadToEnd().Split(';');
                sR.Close();
                this.Nummber_of_cards.SelectedIndex = 1;
                this.own_content.Text = fields[0];
                this.own_content_card_2.Text = fields[1];
                this.own_content_2_card_2.Text = fields[2];
                if (fields[3] == ".jpeg")
                {
                    this.filetype_2.SelectedIndex = 0;
                }
                else if (fields[3] == ".png")
                {
                    this.filetype_2.SelectedIndex = 1;
                }
                else if (fields[3] == ".pdf")
                {
                    this.filetype_2.SelectedIndex = 2;
                }
            }
        }
        private void Ok_button_Click(object sender, RoutedEventArgs e)
        {
            // Both card files are deleted first, so switching from two cards to one leaves no card
            // 2 file behind. If the count index is neither 0 nor 1, no card file is written.
            if (File.Exists(this.path + "Path_Card_1.area"))
            {
                File.Delete(this.path + "Path_Card_1.area");
            }
            if (File.Exists(this.path + "Path_Card_2.area"))
            {
                File.Delete(this.path + "Path_Card_2.area");
            }
            if (this.Nummber_of_cards.SelectedIndex == 0)
            {
                StreamWriter sW = new StreamWriter(this.path + "Path_Card_1.area", false, Encoding.GetEncoding(1252));
                sW.Write(this.own_content.Text + ";" + this.own_content_card_1.Text + ";" + this.own_content_2_card_1.Text + ";");
                // The extension follows the same index mapping the constructor reads. With no
                // selection the file ends after the third separator, giving an empty fourth field.
                if (this.filetype_1.SelectedIndex == 0)
                {
                    sW.Write(".jpeg");
                }
                else if (this.filetype_1.SelectedIndex == 1)
                {
                    sW.Write(".png");
                }
                else if (this.filetype_1.SelectedIndex == 2)
                {
                    sW.Write(".pdf");
                }
                sW.Close();
            }
            else if (this.Nummber_of_cards.SelectedIndex == 1)
            {
                // Card 1 is written as in the one-card case, then card 2 with the same own_content
                // text.
                StreamWriter sW = new StreamWriter(this.path + "Path_Card_1.area", false, Encoding.GetEncoding(1252));
                sW.Write(this.own_content.Text + ";" + this.own_content_card_1.Text + ";" + this.own_content_2_card_1.Text + ";");
                if (this.filetype_1.SelectedIndex == 0)
                {
                    sW.Write(".jpeg");
                }
                else if (this.filetype_1.SelectedIndex == 1)
                {
                    sW.Write(".png");
                }
                else if (this.filetype_1.SelectedIndex == 2)
                {
                    sW.Write(".pdf");
                }
                sW.Close();
                sW = new StreamWriter(this.path + "Path_Card_2.area", false, Encoding.GetEncoding(1252));
                sW.Write(this.own_content.Text + ";" + this.own_content_card_2.Text + ";" + this.own_content_2_card_2.Text + ";");
                if (this.filetype_2.SelectedIndex == 0)
                {
                    sW.Write(".jpeg");
                }
                else if (this.filetype_2.SelectedIndex == 1)
                {
                    sW.Write(".png");
                }
                else if (this.filetype_2.SelectedIndex == 2)
                {
                    sW.Write(".pdf");
                }
                sW.Close();
            }
            // Backslashes become forward slashes, so C:\Maps is saved as C:/Maps.
            StreamWriter sW2 = new StreamWriter(this.path + "/default_path.area", false, Encoding.GetEncoding(1252));
            sW2.Write(this.home_path.Text.Replace("\\", "/"));
            sW2.Close();
            this.Close();
        }
        /// <summary>
        /// Opens the Windows Forms folder picker at the current home path; the text changes only
        /// when the user confirms with OK.
        /// </summary>
        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.SelectedPath = this.home_path.Text;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.home_path.Text = dialog.SelectedPath;
            }
        }
    }
}
