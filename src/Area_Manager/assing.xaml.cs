/*
 * Dialog that picks a proclaimer, an assign date and a note for a new assignment. The caller reads
 * Abort, Name_proclaimer, Date and Note after ShowDialog returns. Typing filters the proclaimer
 * files by first-name or last-name prefix. OK only accepts once a name has been picked from the
 * suggestions and a date is set. Abort starts true and becomes false only when OK succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Area_Manager
{
    /// <summary>
    /// Interaction logic for assing.xaml
    /// </summary>
    public partial class Assing : Window
    {
        private string name_proclaimer;
        public string Name_proclaimer { get { return name_proclaimer; } set { name_proclaimer = value; } }
        private string note;
        private string date;
        /// <summary>
        /// False after the suggestion list is rebuilt with a match. True once a suggestion has been
        /// picked. OK requires it to be true.
        /// </summary>
        private bool do_not_change;
        private bool date_selected;
        public string Date { get { return date; } set { date = value; } }
        private bool abort = true;
        public bool Abort { get { return abort; } set { abort = value; } }
        public string Note { get { return note; } set { note = value; } }

        public Assing()
        {
            InitializeComponent();
            date_picker.SelectedDate = DateTime.Now;
        }

        /// <summary>
        /// Reads the first line of each proclaimer file as first name;last name;e-mail;rights, and
        /// returns "first last" for each proclaimer whose first or last name starts with the typed
        /// text, ignoring case.
        /// </summary>
        private List<string> CreateProclaimerList()
        {
            string path = "/Users/" + Environment.UserName + "/Area Manager/proclaimer data";
            List<Proclaimer> tempP = new List<Proclaimer>();
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            foreach (var file in dirInfo.GetFiles())
            {
                var reader = new StreamReader(file.FullName, Encoding.GetEncoding(1252));
                var read = reader.ReadLine().Split(';');
                reader.Close();
                tempP.Add(new Proclaimer() { prename = read[0], name = read[1], e_mail = read[2], rights = read[3] });
            }
            List<string> temp = new List<string>();
            foreach (Proclaimer proc in tempP)
            {
                if (proc.prename.ToLower().StartsWith(name_of_proclaimer.Text.ToLower()))
                {
                    temp.Add(proc.prename + " " + proc.name);
                    do_not_change = false;
                }
                else if (proc.name.ToLower().StartsWith(name_of_proclaimer.Text.ToLower()))
                {
                    temp.Add(proc.prename + " " + proc.name);
                    do_not_change = false;
                }
            }
            return temp;
        }

        /// <summary>
        /// The short delay lets the rest of the current event handling finish before the
        /// suggestions are replaced.
        /// </summary>
        private async void Name_of_proclaimer_TextChanged(object sender, TextChangedEventArgs e)
        {
            await Task.Delay(30);
            list_of_possibilities.ItemsSource = CreateProclaimerList();
        }

        private void List_of_possibilities_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!do_not_change)
            {
                // Writing the picked name into the text box starts TextChanged, which rebuilds the
                // list with the full name as the filter.
                string name = (string)list_of_possibilities.SelectedItem;
                name_of_proclaimer.Text = name;
                name_proclaimer = name;
                do_not_change = true;
            }
        }

        private void Ok_button_Click(object sender, RoutedEventArgs e)
        {
            if (do_not_change && date_selected)
            {
                // Takes the day.month.year part of the picker's text and swaps the first two parts
                // into month.day.year, the order that all_areas_page parses.
                string[] date_prew = date_picker.ToString().Split(' ')[0].Split('.');
                date = date_prew[1] + "." + date_prew[0] + "." + date_prew[2];
                // The note is the chosen short description followed directly by the free text.
                note = shordiscription.SelectionBoxItem + notes_textbox.Text;
                abort = false;
                this.Close();
            }
            else
            {
                error_text.Text = "bitte alle Felder ausfüllen";
            }
        }

        private void Abort_button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Date_picker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            date_selected = true;
        }
    }
}
