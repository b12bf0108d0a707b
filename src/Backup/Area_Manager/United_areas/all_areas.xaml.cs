/*
 * Shows the area records from the per-user area data folder in a list. It lets the user assign,
 * return or undo an assignment for the selected area, and it switches to other windows.
 * CreateAreaList reads only the first line of each file. The assign handler keeps the newest
 * record in that first line by writing it above the existing history. The selection handler shows
 * or hides buttons depending on whether that record has a return date. Each handler that changes a
 * file opens a new window so the list is rebuilt from disk, passing on default_path, the root of
 * the map image folders.
 */
namespace Area_Manager
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;

    public partial class all_areas : Window
    {
        /// <summary>
        /// Folder holding one file per area, named area_number.area. The assign and delete handlers
        /// rebuild that name from the selected area's two values.
        /// </summary>
        private string path = "/Users/" + Environment.UserName + "/Area Manager/area data";
        private string default_path;
        /// <summary>
        /// default_Path is used to build map image paths and is handed on to every window opened
        /// from here except MainWindow.
        /// </summary>
        public all_areas(string default_Path)
        {
            this.InitializeComponent();
            this.default_path = default_Path;
            this.area_list.ItemsSource = CreateAreaList();
        }

        /// <summary>
        /// Navigation handlers here build the target window with default_path, close this window
        /// and then show the target.
        /// </summary>
        private void Button_oldes_editing_Click(object sender, RoutedEventArgs e)
        {
            oldes_editing oldes_editing = new oldes_editing(this.default_path);
            this.Close();
            oldes_editing.Show();
        }

        private void Button_all_areas_Click(object sender, RoutedEventArgs e)
        {
            all_areas all_Areas = new all_areas(this.default_path);
            this.Close();
            all_Areas.Show();
        }

        private void Button_proclaimer_Click(object sender, RoutedEventArgs e)
        {
            proclaimer proclaimer = new proclaimer(this.default_path);
            this.Close();
            proclaimer.Show();
        }

        private void Button_settings_Click(object sender, RoutedEventArgs e)
        {
            settings settings = new settings(this.default_path);
            this.Close();
            settings.Show();
        }

        private void Button_logout_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = new MainWindow();
            this.Close();
            mainWindow.Show();
        }

        private void Button_statistics_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Builds the list from the first line of each file, in the form
        /// area;number;proclaimer;give date;return date;notes. Dates are stored month.day.year and
        /// shown as day.month.year: a stored 3.14.&lt;year&gt; becomes day 14, month 3, shown as
        /// 14.3.&lt;year&gt;.
        /// </summary>
        private List<Area> CreateAreaList()
        {
            var areaList = new List<Area>();
            DirectoryInfo info = new DirectoryInfo(this.path);
            FileInfo[] files = info.GetFiles();
            foreach (FileInfo file in files)
            {
                // Files are read and written with code page 1252 here and in the assign and delete
                // handlers, so names and notes round-trip only while every writer uses that
                // encoding.
                StreamReader sR = new StreamReader(file.FullName, Encoding.GetEncoding(1252));
                var line = sR.ReadLine();
                // An empty file yields a null first line and is skipped.
                if (line == null)
                {
                    sR.Close();
                    continue;
                }
                // A line with fewer than five fields throws at the next check, and one with fewer
                // than six throws when the notes are read.
                var fields = line.Split(';');
                // Both dates present means the area was returned: date_ holds the return date and
                // give_date_ the assignment date.
                if (fields[4] != "" && fields[3] != "")
                {
                    var datum = fields[4].Split('.');
                    var datum_ = new DateTime(Convert.ToInt16(datum[2]), Convert.ToInt16(datum[0]), Convert.ToInt16(datum[1]));
                    var datum2 = fields[3].Split('.');
                    var datum2_ = new DateTime(Convert.ToInt16(datum2[2]), Convert.ToInt16(datum2[0]), Convert.ToInt16(datum2[1]));
                    areaList.Add(new Area { area = fields[0], number = fields[1], date = datum_.Day.ToString() + "." + datum_.Month.ToString() + "." + datum_.Year.ToString(), date_ = datum_, give_date = datum2_.Day.ToString() + "." + datum2_.Month.ToString() + "." + datum2_.Year.ToString(), give_date_ = datum2_, proclaimer = fields[2], notes = fields[5] });
                }
                else if (fields[4] == "" && fields[3] != "")
                {
                    // A give date alone means the area is still assigned, so date stays null,
                    // which the selection handler uses. A line without a give date, such as the
                    // placeholder the delete handler writes, matches neither branch and is left
                    // out of the list.
                    var datum = fields[3].Split('.');
                    var datum_ = new DateTime(Convert.ToInt16(datum[2]), Convert.ToInt16(datum[0]), Convert.ToInt16(datum[1]));
                    areaList.Add(new Area { area = fields[0], number = fields[1], give_date = datum_.Day.ToString() + "." + datum_.Month.ToString() + "." + datum_.Year.ToString(), give_date_ = datum_, proclaimer = fields[2], notes = fields[5] });
                }

                sR.Close();
            }
            // Sorting by number length before the number itself orders digit strings numerically,
            // so 2 comes before 10, where a plain string sort would put 10 first.
            return areaList.OrderBy(o => o.area).ThenBy(o => o.number.Length).ThenBy(o => o.number).ToList();
        }
        /// <summary>
        /// The selection handler acts only while this flag is true; nothing in this class sets it
        /// false.
        /// </summary>
        bool Area_list_SelectionChanged_activate = true;
        private void Area_list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.Area_list_SelectionChanged_activate)
            {
                Area myarea = (Area)this.area_list.SelectedItem;
                // A null date marks a current assignment, so return and delete are offered;
                // otherwise only assign is.
                if (myarea.date == null)
                {
                    this.give_back_button.Visibility = System.Windows.Visibility.Visible;
                    this.delete_button.Visibility = System.Windows.Visibility.Visible;
                    this.assing_button.Visibility = System.Windows.Visibility.Hidden;
                    this.give_back_button.IsEnabled = true;
                    this.delete_button.IsEnabled = true;
                    this.assing_button.IsEnabled = false;
                }
                else
                {
                    this.give_back_button.Visibility = System.Windows.Visibility.Hidden;
                    this.delete_button.Visibility = System.Windows.Visibility.Hidden;
                    this.assing_button.Visibility = System.Windows.Visibility.Visible;
                    this.give_back_button.IsEnabled = false;
                    this.delete_button.IsEnabled = false;
                    this.assing_button.IsEnabled = true;
                }
                // Spaces are removed from the number for the image file name, so number "1 2"
                // gives "12".
                var split = myarea.number.Split(' ');
                var mynumber = "";
                for (int c = 0; c < split.Length; c++)
                {
                    mynumber += split[c];
                }
                try
                {
                    // The detail map is tried first with area and number joined directly: area A
                    // and number 12 give default_path/A/2-JPEG/A12-Detail-1.jpg. If that throws,
                    // the name with a space, "A 12-Detail-1.jpg", is tried, and a message appears
                    // only when both fail.
                    this.aktuell_area_detail.Source = new BitmapImage(new Uri(this.default_path + "/" + myarea.area + "/2-JPEG/" + myarea.area + mynumber + "-Detail-1.jpg"));
                }
                catch
                {
                    try
                    {
                        this.aktuell_area_detail.Source = new BitmapImage(new Uri(this.default_path + "/" + myarea.area + "/2-JPEG/" + myarea.area + " " + mynumber + "-Detail-1.jpg"));
                    }
                    catch { MessageBox.Show("Die angegeben Gebietskarte konnte nicht gefunden werden", "falscher Pfad", MessageBoxButton.OK, MessageBoxImage.Exclamation); }
                }
                try
                {
                    // The overview map uses the same two-name fallback with the -Übersicht-1.jpg
                    // suffix.
                    this.aktuell_area_overview.Source = new BitmapImage(new Uri(this.default_path + "/" + myarea.area + "/2-JPEG/" + myarea.area + mynumber + "-Übersicht-1.jpg"));
                }
                catch
                {
                    try
                    {
                        this.aktuell_area_overview.Source = new BitmapImage(new Uri(this.default_path + "/" + myarea.area + "/2-JPEG/" + myarea.area + " " + mynumber + "-Übersicht-1.jpg"));
                    }
                    catch { MessageBox.Show("Die angegeben Gebietskarte konnte nicht gefunden werden", "falscher Pfad", MessageBoxButton.OK, MessageBoxImage.Exclamation); }
                }
            }
        }

        /// <summary>
        /// Nothing happens when no area is selected.
        /// </summary>
        private void Assing_button_Click(object sender, RoutedEventArgs e)
        {
            if (this.area_list.SelectedItem == null)
            {
                return;
            }
            // Assing is shown modally, so its Abort, Name_proclaimer, Date and Note are read only
            // after it closes.
            Assing assing = new Assing();
            assing.ShowDialog();
            if (!assing.Abort)
            {
                Area myArea = (Area)this.area_list.SelectedItem;
                string history = "";
                // The old content is kept so the new record can go above it as the first line, the
                // only one CreateAreaList reads.
                if (File.Exists(this.path + "/" + myArea.area + "_" + myArea.number + ".area"))
                {
                    StreamReader sR = new StreamReader(this.path + "/" + myArea.area + "_" + myArea.number + ".area", Encoding.GetEncoding(1252));
                    history = sR.ReadToEnd();
                    sR.Close();
                }
                StreamWriter sW = new StreamWriter(this.path + "/" + myArea.area + "_" + myArea.number + ".area", false, Encoding.GetEncoding(1252));
                // The return date field is left empty, marking the area as assigned. Date is
                // written as given and must be in the month.day.year form that CreateAreaList
                // parses, or loading the list throws.
                sW.Write(myArea.area + ";" + myArea.number + ";" + assing.Name_proclaimer + ";" + assing.Date + ";;" + assing.Note + ";\n" + history);
                sW.Close();
                // Opening a new window rebuilds the list from the files instead of patching
                // ItemsSource.
                all_areas all_Areas = new all_areas(this.default_path);
                this.Close();
                all_Areas.Show();
            }

        }

        private void Give_back_button_Click(object sender, RoutedEventArgs e)
        {
            Area myArea = (Area)this.area_list.SelectedItem;
            // Return is given the area, number and data folder; the list is reloaded only if the
            // dialog was not aborted.
            Return ret = new Return(myArea.area, myArea.number, this.path);
            ret.ShowDialog();
            if (!ret.Abort)
            {
                all_areas all_Areas = new all_areas(this.default_path);
                this.Close();
                all_Areas.Show();
            }
        }

        /// <summary>
        /// Undoes the current assignment by dropping the first line of the area's file, so the
        /// previous record becomes the current one.
        /// </summary>
        private void Delete_button_Click(object sender, RoutedEventArgs e)
        {
            Area myArea = (Area)this.area_list.SelectedItem;
            var result = MessageBox.Show("Zuteilung wirklich löschen?", "löschen?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (result == MessageBoxResult.Yes)
            {
                StreamReader sR = new StreamReader(this.path + "/" + myArea.area + "_" + myArea.number + ".area", Encoding.GetEncoding(1252));
                var lines = sR.ReadToEnd().Split('\n');
                sR.Close();
                StreamWriter sW = new StreamWriter(this.path + "/" + myArea.area + "_" + myArea.number + ".area", false, Encoding.GetEncoding(1252));
                // Lines after the first are written back joined by \n, so a trailing newline
                // survives: X\nY\n splits into X, Y and an empty string and is written back as
                // Y\n.
                for (int c = 1; c < lines.Count(); c++)
                {
                    sW.Write(lines[c]);
                    if (c < lines.Count() - 1)
                    {
                        sW.Write("\n");
                    }
                }
                // When only blank lines remain, as for content X\n, a placeholder with just area
                // and number is written; its empty give date keeps the area out of CreateAreaList.
                if (lines.Skip(1).All(line => line.Trim() == ""))
                {
                    sW.Write(myArea.area + ";" + myArea.number + ";;;;;\n");
                }
                sW.Close();
                all_areas all_Areas = new all_areas(this.default_path);
                this.Close();
                all_Areas.Show();

            }
        }
    }
}
