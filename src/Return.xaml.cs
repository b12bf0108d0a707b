/*
 * Dialog that records the return of one assigned area by rewriting the first line of its .area
 * file, a semicolon-separated record in Windows-1252. The constructor reads that line to preset
 * the description combo box and the notes box. The OK handler reads the file again, checks the
 * chosen date against the take date, then writes the updated first line followed by the remaining
 * lines unchanged. The Abort property tells the caller whether anything was written, so it knows
 * whether to refresh.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Area_Manager
{
    /// <summary>
    /// Interaktionslogik für Return.xaml
    /// </summary>
    public partial class Return : Window {
        /// <summary>
        /// Set only by the picker's change event; OK refuses to save until it is true.
        /// </summary>
        private bool date_isSelectetd = false;
        private string area;
        private string number;
        private string path;

        /// <summary>
        /// Stays true unless OK has written the file, so closing through the Abort button or the
        /// title bar reports an abort.
        /// </summary>
        public bool Abort
        {
            get
            {
                return abort;
            }
            set
            {
                abort = value;
            }
        }
        private bool abort = true;

        /// <summary>
        /// Area and Number form the file name Area_Number.area inside Path; that file's first line
        /// must hold at least six fields.
        /// </summary>
        public Return(string Area, string Number, string Path)
        {
            InitializeComponent();
            area = Area;
            number = Number;
            path = Path;
            date_picker.SelectedDate = DateTime.Now;

            StreamReader strReader = new StreamReader(path + "/" + area + "_" + number + ".area", Encoding.GetEncoding(1252));
            string[] active_area_1 = strReader.ReadLine().Split(';');
            strReader.Close();
            // Field 5 holds the description: its prefix picks combo index 0 to 2, anything else
            // falls to index 3, and the text after the first colon (up to any second colon) goes
            // into the notes box.
            if (active_area_1[5].StartsWith("Gruppendienst"))
            {
                shordiscription.SelectedIndex = 0;
            }
            else if (active_area_1[5].StartsWith("Einladungen"))
            {
                shordiscription.SelectedIndex = 1;
            }
            else if (active_area_1[5].StartsWith("Aktion"))
            {
                shordiscription.SelectedIndex = 2;
            }
            else
            {
                shordiscription.SelectedIndex = 3;
            }

            string[] notes = active_area_1[5].Split(':');
            if(notes.Count() > 1)
            {
                notes_textbox.Text = notes[1];
            }
        }

        private void Ok_button_Click(object sender, RoutedEventArgs e)
        {
            //übernehme eingaben wie abgabedatum, shortdiscription; rückgabe
            if (date_isSelectetd)
            {
                StreamReader strReader = new StreamReader(path + "/" + area + "_" + number + ".area", Encoding.GetEncoding(1252));
                // Split on '\n' alone; index 0 is the record being replaced, and later entries are
                // written back untouched.
                string[] container = strReader.ReadToEnd().Split('\n');
                strReader.Close();

                StreamReader strReader_1 = new StreamReader(path + "/" + area + "_" + number + ".area", Encoding.GetEncoding(1252));
                string[] active_area_1 = strReader_1.ReadLine().Split(';');
                strReader_1.Close();

                // The first space-separated token of the picker text is read as day.month.year and
                // stored reordered as month.day.year, e.g. DD.MM.YYYY becomes MM.DD.YYYY, the same
                // order field 3 uses.
                string[] divided_date = date_picker.ToString().Split(' ')[0].Split('.');
                string stored_format_date = divided_date[1] + "." + divided_date[0] + "." + divided_date[2];
                DateTime giveDate = new DateTime(
                                        Convert.ToInt16(divided_date[2]),
                                        Convert.ToInt16(divided_date[1]),
                                        Convert.ToInt16(divided_date[0])
                                        );
                // Field 3, the take date, is parsed in month.day.year order, so a return may fall
                // on the take day but not before it.
                divided_date = active_area_1[3].Split('.');
                DateTime takeDate = new DateTime(
                                        Convert.ToInt16(divided_date[2]),
                                        Convert.ToInt16(divided_date[0]),
                                        Convert.ToInt16(divided_date[1])
                                        );

                if (takeDate <= giveDate)
                {
                    StreamWriter streamWriter = new StreamWriter(
                                            path + "/" + area + "_" + number + ".area",
                                            false,
                                            Encoding.GetEncoding(1252)
                                            );
                    // New first line: fields 0 to 3 unchanged, the return date in field 4, and the
                    // combo text directly followed by the notes in field 5; WriteLine ends it with
                    // the platform newline.
                    streamWriter.WriteLine(active_area_1[0] + ";" +
                                            active_area_1[1] + ";" +
                                            active_area_1[2] + ";" +
                                            active_area_1[3] + ";" +
                                            stored_format_date + ";" +
                                            shordiscription.SelectionBoxItem +
                                            notes_textbox.Text + ";"
                        );
                    // Starts at 1 to skip the old first line and writes '\n' only between entries,
                    // so no trailing newline is added.
                    for (int i = 1; i < container.Count(); i++)
                    {
                        streamWriter.Write(container[i]);
                        if (i < container.Count() - 1)
                        {
                            streamWriter.Write("\n");
                        }
                    }
                    streamWriter.Close();
                    // Cleared only after a successful write, so the caller reloads its lists.
                    abort = false;
                    Close();
                }
                else
                {
                    error_text.Text = "Bitte gültiges Datum angeben";
                }
            }
            else
            {
                error_text.Text = "bitte alle Felder ausfüllen";
            }
        }

        private void Abort_button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Date_picker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            date_isSelectetd = true;
        }
    }
}
