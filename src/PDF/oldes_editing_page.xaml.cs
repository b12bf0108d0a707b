/*
 * Page version of the oldest-areas view. It builds the same date-sorted list from the area data
 * folder, shows the selected area's detail and overview maps, and writes new assignments. After an
 * assignment, it rebuilds the list in place through reload instead of reopening itself. reload
 * turns the selection handler off while the list is replaced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Area_Manager
{
    public partial class oldes_editing_page : Page
    {
        string path = "/Users/" + System.Environment.UserName + "/Area Manager/area data";
        /// <summary>
        /// reload sets this false so that replacing ItemsSource and restoring the index neither
        /// load images nor show warnings.
        /// </summary>
        bool Area_list_SelectionChanged_activate = true;
        /// <summary>
        /// Root folder of the map images.
        /// </summary>
        string default_path;
        public oldes_editing_page(string default_Path)
        {
            InitializeComponent();
            default_path = default_Path;
            area_list.ItemsSource = CreateAreaList();
        }
        /// <summary>
        /// Same reading rules as the window version. Only the first line of each file is read, the
        /// fifth field is parsed as month.day.year, records with an empty fourth or fifth field are
        /// skipped, and the result is sorted with the earliest date first.
        /// </summary>
        private List<Area> CreateAreaList()
        {
            List<Area> items = new List<Area>();
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            DirectoryInfo Ordner = new DirectoryInfo(path);
            String[] daten;
            foreach (FileInfo datei in Ordner.GetFiles())
            {
                StreamReader sr = new StreamReader(datei.FullName, Encoding.GetEncoding(1252));
                daten = sr.ReadLine().Split(';');
                if (daten[4] != "" && daten[3] != "")
                {
                    string[] date = daten[4].Split('.');
                    DateTime a = new DateTime(Convert.ToInt16(date[2]), Convert.ToInt16(date[0]), Convert.ToInt16(date[1]));
                    items.Add(new Area { area = daten[0], number = daten[1], date = (a.Day).ToString() + "." + (a.Month).ToString() + "." + (a.Year).ToString(), date_ = a, proclaimer = daten[2], notes = daten[5] });
                }
                sr.Close();
            }

            return items.OrderBy(o => o.date_).ToList();
        }

        private void Area_list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Area_list_SelectionChanged_activate)
            {
                Area selectedItem = (Area)area_list.SelectedItem;
                // Spaces are removed from the number, so "12 b" becomes "12b" in the file name.
                string[] temp = selectedItem.number.Split(' ');
                string spaceless_number = "";
                for (int i = 0; i < temp.Length; i++)
                {
                    spaceless_number += temp[i];
                }
                // Tries area and number joined directly, then joined with a space. A warning
                // appears only when both fail, and the overview image below follows the same
                // steps.
                try
                {
                    aktuell_area_detail.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(default_path + "/" + selectedItem.area + "/2-JPEG/" + selectedItem.area + spaceless_number + "-Detail-1.jpg"));
                }
                catch
                {
                    try
                    {
                        aktuell_area_detail.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(default_path + "/" + selectedItem.area + "/2-JPEG/" + selectedItem.area + " " + spaceless_number + "-Detail-1.jpg"));
                    }
                    catch
                    {
                        MessageBox.Show("Die angegeben Gebietskarte konnte nicht gefunden werden", "falscher Pfad", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                }
                try
                {
                    aktuell_area_overview.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(default_path + "/" + selectedItem.area + "/2-JPEG/" + selectedItem.area + spaceless_number + "-Übersicht-1.jpg"));
                }
                catch
                {
                    try
                    {
                        aktuell_area_overview.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(default_path + "/" + selectedItem.area + "/2-JPEG/" + selectedItem.area + " " + spaceless_number + "-Übersicht-1.jpg"));
                    }
                    catch
                    {
                        MessageBox.Show("Die angegeben Gebietskarte konnte nicht gefunden werden", "falscher Pfad", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
        }

        private void Assing_button_Click(object sender, RoutedEventArgs e)
        {
            if (area_list.SelectedItem == null)
            {
                return;
            }
            Assing a = new Assing();
            a.ShowDialog();
            // The record is written only when the dialog was not aborted.
            if (!a.Abort)
            {
                Area selectedArea = (Area)area_list.SelectedItem;
                // The existing content is read first so the new record can be prepended.
                string history = "";
                if (File.Exists(path + "/" + selectedArea.area + "_" + selectedArea.number + ".area"))
                {
                    StreamReader reader = new StreamReader(path + "/" + selectedArea.area + "_" + selectedArea.number + ".area", Encoding.GetEncoding(1252));
                    history = reader.ReadToEnd();
                    reader.Close();
                }
                StreamWriter sw = new StreamWriter(path + "/" + selectedArea.area + "_" + selectedArea.number + ".area", false, Encoding.GetEncoding(1252));
                // The new line has an empty fifth field, so this area drops out of the rebuilt
                // list.
                sw.Write(selectedArea.area + ";" + selectedArea.number + ";" + a.Name_proclaimer + ";" + a.Date + ";;" + a.Note + ";\n" + history);
                sw.Close();
                reload();
            }
        }
        private void reload()
        {
            Area_list_SelectionChanged_activate = false;
            // The index is kept, not the item. Because the assigned area leaves the list, the
            // restored index selects whichever area now sits at that position.
            int i = area_list.SelectedIndex;
            area_list.ItemsSource = CreateAreaList();
            area_list.SelectedIndex = i;
            // Turned back on only after the index is restored, so the restored selection loads no
            // images.
            Area_list_SelectionChanged_activate = true;
        }
    }


}
