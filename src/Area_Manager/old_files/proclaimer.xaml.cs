/*
 * Lists proclaimers from the "proclaimer data" folder and, for the selected one, the areas
 * assigned to them from the "area data" folder. Each list entry comes from the first line of a
 * file, split on ';'. Navigation buttons build the target window with default_path, close this one
 * and show the new one. Any action that changes files (edit, new, give back, delete) reopens a new
 * proclaimer window, which rereads everything from disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;

namespace Area_Manager
{
    /// <summary>
    /// Interaction logic for proclaimer.xaml
    /// </summary>
    public partial class proclaimer : Window
    {
        string default_path;
        string path = "/Users/" + Environment.UserName + "/Area Manager/proclaimer data"; //string: enthält Daten für alle Verkünder, Daten pro Datei: Vorname;Name;Email;Rechte
        string path_1 = "/Users/" + Environment.UserName + "/Area Manager/area data"; //string: enthält alle Gebiet-Dateien, Daten pro Datei: (Gebiet-Name, Gebiets-Nummer, Verkünder Vorname Name, Ausgabe-Datum, Rückgabe-Datum);
        /// <summary>
        /// default_path is only passed on to the other windows; the proclaimer list is filled once
        /// here.
        /// </summary>
        public proclaimer(string default_Path)
        {
            InitializeComponent();
            default_path = default_Path;
            proclaimer_list.ItemsSource = CreateProclaimerList();
        }
        private void Button_oldes_editing_Click(object sender, RoutedEventArgs e)
        {
            oldes_editing oldes_editing = new oldes_editing(default_path);
            Close();
            oldes_editing.Show();
        }

        private void Button_all_areas_Click(object sender, RoutedEventArgs e)
        {
            all_areas all_areas = new all_areas(default_path);
            Close();
            all_areas.Show();
        }

        private void Button_proclaimer_Click(object sender, RoutedEventArgs e)
        {
            // Opening a new instance of this same window acts as a refresh from disk.
            proclaimer proclaimer_List = new proclaimer(default_path);
            Close();
            proclaimer_List.Show();
        }

        private void Button_settings_Click(object sender, RoutedEventArgs e)
        {
            settings settings = new settings(default_path);
            Close();
            settings.Show();
        }
        private void Button_logout_Click(object sender, RoutedEventArgs e)
        {
            // Logging out builds a new MainWindow, whose constructor runs the folder and seed-file
            // setup again.
            MainWindow main = new MainWindow();
            Close();
            main.Show();
        }

        private void Button_statistics_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The folder is created if missing, so an empty list comes back instead of an exception;
        /// every file in it must have at least four ';'-separated fields on its first line.
        /// </summary>
        private List<Proclaimer> CreateProclaimerList()
        {
            List<Proclaimer> List = new List<Proclaimer>();
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            DirectoryInfo di = new DirectoryInfo(path);
            string[] proclaimer_data;
            foreach (FileInfo file in di.GetFiles())
            {
                StreamReader sr = new StreamReader(file.FullName, System.Text.Encoding.GetEncoding(1252));
                // Only the first line of each file is used.
                proclaimer_data = sr.ReadLine().Split(';');
                sr.Close();

                List.Add(new Proclaimer() { prename = proclaimer_data[0], name = proclaimer_data[1], e_mail = proclaimer_data[2], rights = proclaimer_data[3] });
            }

            // Sorted by the second field (name), not by the first name.
            return List.OrderBy(o => o.name).ToList();
        }
        /// <summary>
        /// Reads SelectedItem directly, so it relies on a proclaimer being selected when it is
        /// called.
        /// </summary>
        private List<Area> CreateProclaimerAreaList()
        {
            List<Area> area_List = new List<Area>();

            DirectoryInfo di = new DirectoryInfo(path_1);
            string[] area_data;
            foreach (FileInfo file in di.GetFiles())
            {
                StreamReader sr = new StreamReader(file.FullName, System.Text.Encoding.GetEncoding(1252));
                area_data = sr.ReadLine().Split(';');
                sr.Close();
                // An area counts as held by this proclaimer when field 2 equals "prename name"
                // with one space, and field 4 (the return date) is empty; a returned area has a
                // date there and drops out.
                if (area_data[2] == (proclaimer_list.SelectedItem as Proclaimer).prename + " " + (proclaimer_list.SelectedItem as Proclaimer).name && area_data[4] == "")
                {
                    area_List.Add(new Area() { area = area_data[0], number = area_data[1], give_date = area_data[3] });
                }

            }

            // Within one area name, ordering by number length first makes numbers sort like
            // integers: "2" comes before "10" because it is shorter, and only same-length numbers
            // are compared as text.
            return area_List.OrderBy(o => o.area).ThenBy(o => o.number.Length).ThenBy(o => o.number).ToList();

        }

        private void Proclaimer_list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The area list is rebuilt whenever the selected proclaimer changes.
            proclaimer_area_list.ItemsSource = CreateProclaimerAreaList();
        }

        private void Proclaimer_area_list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Give_back_button_Click(object sender, RoutedEventArgs e)
        {
            Area current_area = proclaimer_area_list.SelectedItem as Area;
            if (current_area == null)
            {
                return;
            }
            // Return gets the area name, the number and the area folder, which together identify
            // the file area_number.area.
            Return return_page = new Return(current_area.area, current_area.number, path_1);
            return_page.ShowDialog();
            // The window is only reloaded when the dialog was not aborted; otherwise the lists
            // stay as they are.
            if (!return_page.Abort)
            {
                proclaimer proclaimer_List = new proclaimer(default_path);
                Close();
                proclaimer_List.Show();
            }
        }

        private void Edit_button_Click(object sender, RoutedEventArgs e)
        {
            Proclaimer current_proclaimer = proclaimer_list.SelectedItem as Proclaimer;
            if (current_proclaimer == null)
            {
                return;
            }
            // The proclaimer is identified to the dialog only by first name and name.
            edit_proclaimer edit = new edit_proclaimer(current_proclaimer.prename, current_proclaimer.name);
            edit.ShowDialog();
            // Reloads after the dialog closes, whatever the result, so any changes it saved show
            // up.
            proclaimer proclaimer_List = new proclaimer(default_path);
            Close();
            proclaimer_List.Show();
        }

        private void New_button_Click(object sender, RoutedEventArgs e)
        {
            create_proclaimer create = new create_proclaimer();
            create.ShowDialog();
            proclaimer proclaimer_List = new proclaimer(default_path);
            Close();
            proclaimer_List.Show();
        }

        private void Delete_button_Click(object sender, RoutedEventArgs e)
        {
            Area current_area = proclaimer_area_list.SelectedItem as Area;
            // If nothing is selected in the area list, current_area is null, the file path cannot
            // be built, and the catch shows the error box instead.
            try
            {
                // No is the default button, so pressing Enter does not delete.
                if (MessageBox.Show("Zuteilung wirklich löschen?", "löschen?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    StreamReader sr = new StreamReader(path_1 + "/" + current_area.area + "_" + current_area.number + ".area", System.Text.Encoding.GetEncoding(1252));
                    // Each line is one assignment record, and only the first line is what
                    // CreateProclaimerAreaList reads as the current one.
                    string[] lines = sr.ReadToEnd().Split('\n');
                    sr.Close();
                    StreamWriter sw = new StreamWriter(path_1 + "/" + current_area.area + "_" + current_area.number + ".area", false, System.Text.Encoding.GetEncoding(1252));
                    // Starting at index 1 drops the first record and writes the rest back joined
                    // by '\n'; ["A","B",""] becomes "B\n", which keeps the trailing newline.
                    for(int i = 1; i < lines.Count(); i++)
                    {
                        sw.Write(lines[i]);
                        if (i < lines.Count() - 1)
                        {
                            sw.Write("\n");
                        }
                    }
                    // If nothing but blank lines remains, a placeholder line with the area name
                    // and number and empty fields is written, so the file still has a first line
                    // that can be parsed; ["A",""] ends up as just that placeholder.
                    if (lines.Skip(1).All(line => line.Trim() == ""))
                    {
                        sw.Write(current_area.area + ";" + current_area.number + ";;;;;\n");
                    }
                    sw.Close();
                    proclaimer proclaimer_List = new proclaimer(default_path);
                    Close();
                    proclaimer_List.Show();
                }
            }
            catch { MessageBox.Show("Die Zuteilung konnte nicht gelöscht werden", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
    }
}
