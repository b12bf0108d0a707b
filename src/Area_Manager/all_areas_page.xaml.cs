/*
 * Builds the list of territory areas from the per-area files in the area data folder and lets the
 * user assign, return or delete the newest assignment of the selected area. Each file's first line
 * is its newest record and the only one read. Assigning puts a new record at the top, and deleting
 * removes the top record. After each change, reload rebuilds and re-sorts the list and sets the
 * buttons to match the selection. Choosing an area loads its two map images from names built from
 * the config files in the program data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;

namespace Area_Manager
{
    /// <summary>
    /// Interaction logic for all_areas_page.xaml
    /// </summary>
    public partial class all_areas_page : Page
    {
        /// <summary>
        /// Root folder for the map images, passed in by the constructor's caller.
        /// </summary>
        private string default_path;
        /// <summary>
        /// Folder holding one ".area" file per area, named area_number.area.
        /// </summary>
        private string path = "/Users/" + Environment.UserName + "/Area Manager/area data";
        /// <summary>
        /// Folder holding Path_Card_1.area and Path_Card_2.area, which give the name pieces for the
        /// map image paths.
        /// </summary>
        private string path2 = "/Users/" + Environment.UserName + "/Area Manager/programm data";
        public all_areas_page(string default_Path)
        {
            InitializeComponent();
            default_path = default_Path;
            area_list.ItemsSource = CreateAreaList();
        }

        /// <summary>
        /// Reads only the first line of each file as semicolon-separated fields: 0 area, 1 number,
        /// 2 proclaimer, 3 assign date, 4 return date, 5 notes. Dates are stored as month.day.year
        /// and shown as day.month.year. A line with an empty assign date is not listed.
        /// </summary>
        private List<Area> CreateAreaList()
        {
            
            List<Area> tempA = new List<Area>();
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            foreach (var file in dirInfo.GetFiles())
            {
                var read = new StreamReader(file.FullName, Encoding.GetEncoding(1252));
                string[] readed = read.ReadLine().Split(';');
                // Both dates are set, so the last assignment was returned and the area is free.
                if (readed[4] != "" && readed[3] != "")
                {
                    string[] d1 = readed[4].Split('.');
                    DateTime d_Date = new DateTime(Convert.ToInt16(d1[2]), Convert.ToInt16(d1[0]), Convert.ToInt16(d1[1]));
                    string[] d2 = readed[3].Split('.');
                    DateTime g_Date = new DateTime(Convert.ToInt16(d2[2]), Convert.ToInt16(d2[0]), Convert.ToInt16(d2[1]));
                    tempA.Add(new Area() { area = readed[0], number = readed[1],
                        date = d_Date.Day.ToString() + "." + d_Date.Month.ToString() + "." + d_Date.Year.ToString(), date_ = d_Date,
                        give_date = g_Date.Day.ToString() + "." + g_Date.Month.ToString() + "." + g_Date.Year.ToString(), give_date_ = g_Date,
                        proclaimer = readed[2], notes = readed[5]});
                }
                else if(readed[4] == "" && readed[3] != "")
                {
                    string[] d2 = readed[3].Split('.');
                    DateTime g_Date = new DateTime(Convert.ToInt16(d2[2]), Convert.ToInt16(d2[0]), Convert.ToInt16(d2[1]));
                    tempA.Add(new Area()
                    {
                        area = readed[0],
                        number = readed[1],
                        give_date = g_Date.Day.ToString() + "." + g_Date.Month.ToString() + "." + g_Date.Year.ToString(),
                        give_date_ = g_Date,
                        proclaimer = readed[2],
                        notes = readed[5]
                    });
                }
                read.Close();
            }
            // Sorting by length before text puts plain numbers in numeric order: "10", "2", "3"
            // have lengths 2, 1, 1, so the result is "2", "3", "10".
            return tempA.OrderBy(o => o.area).ThenBy(o => o.number.Length).ThenBy(o => o.number).ToList();
        }

        /// <summary>
        /// Set to false by reload, so that the selection changes caused by replacing ItemsSource
        /// and restoring SelectedIndex are ignored.
        /// </summary>
        private bool Area_list_SelectionChanged_activate = true;
        private void Area_list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Area_list_SelectionChanged_activate)
            {
                Area area = (Area)area_list.SelectedItem;
                // A null return date means the area is out, so it can be given back or have its
                // assignment deleted but not assigned again.
                if (area.date == null)
                {
                    give_back_button.Visibility = Visibility.Visible;
                    delete_button.Visibility = Visibility.Visible;
                    assing_button.Visibility = Visibility.Hidden;
                    give_back_button.IsEnabled = true;
                    delete_button.IsEnabled = true;
                    assing_button.IsEnabled = false;
                }
                else
                {
                    give_back_button.Visibility = Visibility.Hidden;
                    delete_button.Visibility = Visibility.Hidden;
                    assing_button.Visibility = Visibility.Visible;
                    give_back_button.IsEnabled = false;
                    delete_button.IsEnabled = false;
                    assing_button.IsEnabled = true;
                }
                // Removes all spaces from the number for the image file name, so "1 2" becomes
                // "12".
                string[] splitt = area.number.Split(' ');
                string spaceless_Number = "";
                for (int i = 0; i < splitt.Length; i++)
                {
                    spaceless_Number += splitt[i];
                }
                try
                {
                    // The config holds at least four ';'-separated pieces. The URI is
                    // default_path/area+p0/area+p1+number+p2+p3.
                    if (File.Exists(path2 + "/Path_Card_1.area"))
                    {
                        var read = new StreamReader(path2 + "/Path_Card_1.area", Encoding.GetEncoding(1252));
                        string[] readed2 = read.ReadToEnd().Split(';');
                        read.Close();
                        aktuell_area_detail.Source = new BitmapImage(new Uri(default_path + "/" + area.area + readed2[0] + "/" + area.area + readed2[1] + spaceless_Number + readed2[2] + readed2[3]));
                    }
                }
                catch
                {
                    MessageBox.Show("Die angegeben Gebietskarte konnte nicht gefunden werden", "falscher Pfad", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

                try
                {
                    if (File.Exists(path2 + "/Path_Card_2.area"))
                    {
                        var read = new StreamReader(path2 + "/Path_Card_2.area", Encoding.GetEncoding(1252));
                        string[] readed2 = read.ReadToEnd().Split(';');
                        read.Close();
                        aktuell_area_overview.Source = new BitmapImage(new Uri(default_path + "/" + area.area + readed2[0] + "/" + area.area + readed2[1] + spaceless_Number + readed2[2] + readed2[3]));
                    }
                }
                catch
                {
                    MessageBox.Show("Die angegeben Gebietskarte konnte nicht gefunden werden", "falscher Pfad", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Returns at once if no area is selected. Writes only when the dialog ends without Abort.
        /// </summary>
        private void Assing_button_Click(object sender, RoutedEventArgs e)
        {
            if (area_list.SelectedItem == null)
            {
                return;
            }
            Assing sAssing = new Assing();
            sAssing.ShowDialog();
            if (!sAssing.Abort)
            {
                Area temp_A = (Area)area_list.SelectedItem;
                string prew_Content_Kladde = "";
                if (File.Exists(path + "/" + temp_A.area + "_" + temp_A.number + ".area"))
                {
                    var read = new StreamReader(path + "/" + temp_A.area + "_" + temp_A.number + ".area", Encoding.GetEncoding(1252));
                    prew_Content_Kladde = read.ReadToEnd();
                    read.Close();
                }
                var write = new StreamWriter(path + "/" + temp_A.area + "_" + temp_A.number + ".area", false, Encoding.GetEncoding(1252));
                // The new record goes before the old content, with an empty return field (";;"),
                // so the area now reads as assigned. The date comes from the dialog in
                // month.day.year form.
                write.Write(temp_A.area + ";" + temp_A.number + ";" + sAssing.Name_proclaimer + ";" + sAssing.Date + ";;" + sAssing.Note + ";\n" + prew_Content_Kladde);
                write.Close();
                reload();
            }
        }

        private void Give_back_button_Click(object sender, RoutedEventArgs e)
        {
            Area temp_A = (Area)area_list.SelectedItem;
            if (temp_A == null)
            {
                return;
            }
            // The dialog gets the file folder with the area and number. The list is reloaded only
            // if the dialog was not aborted.
            Return sReturn = new Return(temp_A.area, temp_A.number, path);
            sReturn.ShowDialog();
            if (!sReturn.Abort)
            {
                reload();
            }
        }

        /// <summary>
        /// After a Yes, the first line of the file (the newest record) is dropped and the other
        /// lines are written back.
        /// </summary>
        private void Delete_button_Click(object sender, RoutedEventArgs e)
        {
            Area temp_A = (Area)area_list.SelectedItem;
            if (temp_A == null)
            {
                return;
            }
            if (MessageBox.Show("Zuteilung wirklich löschen?", "löschen?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes) {
                var read = new StreamReader(path + "/" + temp_A.area + "_" + temp_A.number + ".area", Encoding.GetEncoding(1252));
                // Text written by Assing ends in "\n", so the split leaves a trailing empty
                // element. Skipping the "\n" after the last element keeps the line endings as they
                // were.
                string[] readed = read.ReadToEnd().Split('\n');
                read.Close();
                var write = new StreamWriter(path + "/" + temp_A.area + "_" + temp_A.number + ".area", false, Encoding.GetEncoding(1252));
                for (int i = 1; i < readed.Count(); i++)
                {
                    write.Write(readed[i]);
                    if (i < readed.Count() - 1)
                    {
                        write.Write("\n");
                    }
                }
                // If no older record is left, a record with only area and number is written, so
                // the file is not left empty.
                if (readed.Skip(1).All(line => line.Trim() == ""))
                {
                    write.Write(temp_A.area + ";" + temp_A.number + ";;;;;\n");
                }
                write.Close();
                reload();
            }
        }

        /// <summary>
        /// Keeps the selection by index, not by item, after the list is rebuilt. The map images are
        /// not reloaded, because the selection handler is switched off for this time.
        /// </summary>
        private void reload()
        {
            Area_list_SelectionChanged_activate = false;
            int selected = area_list.SelectedIndex;
            area_list.ItemsSource = CreateAreaList();
            area_list.SelectedIndex = selected;
            // Same button states as the selection handler. A null selection is treated like a free
            // area.
            if (area_list.SelectedItem != null && ((Area)area_list.SelectedItem).date == null)
            {
                give_back_button.Visibility = Visibility.Visible;
                delete_button.Visibility = Visibility.Visible;
                assing_button.Visibility = Visibility.Hidden;
                give_back_button.IsEnabled = true;
                delete_button.IsEnabled = true;
                assing_button.IsEnabled = false;
            }
            else
            {
                give_back_button.Visibility = Visibility.Hidden;
                delete_button.Visibility = Visibility.Hidden;
                assing_button.Visibility = Visibility.Visible;
                give_back_button.IsEnabled = false;
                delete_button.IsEnabled = false;
                assing_button.IsEnabled = true;
            }
            Area_list_SelectionChanged_activate = true;
        }
    }
    /// <summary>
    /// One row of the list, built from the first line of an area file.
    /// </summary>
    class Area
    {
        public string area { get; set; }
        public string number { get; set; }
        /// <summary>
        /// Return date as day.month.year text, or null while the area is out. date_ holds the same
        /// date as a DateTime.
        /// </summary>
        public string date { get; set; }
        public DateTime date_ { get; set; }
        public string give_date { get; set; }
        public DateTime give_date_ { get; set; }
        public string proclaimer { get; set; }
        public string notes { get; set; }
        public string time_span { get; set; }
        public TimeSpan time_span_ { get; set; }
    }
}
