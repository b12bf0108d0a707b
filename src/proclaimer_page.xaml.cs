/*
 * Page listing the people stored in the proclaimer data folder and, for the selected one, the
 * areas assigned to them and not yet returned, taken from the area data folder. Only the first
 * semicolon-separated line of each file is read, in Windows-1252. Buttons open dialogs to return,
 * edit or create entries, or drop an area's current assignment. Afterwards each rebuilds both
 * lists through reload, which suppresses the selection handler while it restores the previous
 * selections by index.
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
    /// <summary>
    /// Interaktionslogik für proclaimer_page.xaml
    /// </summary>
    public partial class proclaimer_page : Page
    {
        private string default_path;
        /// <summary>
        /// Both folders sit under /Users/&lt;login name&gt;/Area Manager, a rooted path resolved
        /// against the current drive.
        /// </summary>
        private string path = "/Users/" + Environment.UserName + "/Area Manager/proclaimer data";
        private string path_1 = "/Users/" + Environment.UserName + "/Area Manager/area data";
        /// <summary>
        /// False while reload swaps ItemsSource, so selection changes in the person list do not
        /// rebuild the area list in between.
        /// </summary>
        private bool proclaimer_area_list_activate = true;

        public proclaimer_page(string default_Path)
        {
            InitializeComponent();
            default_path = default_Path;
            proclaimer_list.ItemsSource = CreateProclaimerList();
        }

        /// <summary>
        /// Creates the folder on first use, then turns the first line of every file into a record;
        /// each such line must hold at least four fields.
        /// </summary>
        private List<Proclaimer> CreateProclaimerList()
        {
            List<Proclaimer> proclaimer_list = new List<Proclaimer>();

            //erstelle Ordner welcher Verkündigerdateien speichert
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            foreach (var file in directoryInfo.GetFiles())
            {
                string[] proclaimer_content;
                using (StreamReader strReader = new StreamReader(file.FullName, Encoding.GetEncoding(1252)))
                {
                    proclaimer_content = strReader.ReadLine().Split(';');
                }
                proclaimer_list.Add(new Proclaimer
                {
                    prename = proclaimer_content[0],
                    name = proclaimer_content[1],
                    e_mail = proclaimer_content[2],
                    rights = proclaimer_content[3]
                });
            }

            return proclaimer_list.OrderBy(o => o.name).ToList();
        }

        /// <summary>
        /// Keeps only files whose field 2 equals the selected person's prename and name joined by
        /// one space and whose field 4, the return date written by Return, is empty; with no
        /// selection the result is empty.
        /// </summary>
        private List<Area> CreateProclaimerAreaList()
        {
            List<Area> container_list = new List<Area>();
            DirectoryInfo directoryInfo = new DirectoryInfo(path_1);

            foreach (var file in directoryInfo.GetFiles())
            {
                string[] container_content;
                using (StreamReader strReader = new StreamReader(file.FullName, Encoding.GetEncoding(1252)))
                {
                    container_content = strReader.ReadLine().Split(';');
                }
                Proclaimer current_proclaimer = (Proclaimer)proclaimer_list.SelectedItem;
                if (current_proclaimer != null && container_content[2] == current_proclaimer.prename + " " + current_proclaimer.name && container_content[4] == "")
                {
                    container_list.Add(new Area
                    {
                        area = container_content[0],
                        number = container_content[1],
                        give_date = container_content[3]
                    });
                }

            }

            // Ordering by length before text sorts unpadded digit numbers numerically, e.g. 2, 9,
            // 10 instead of 10, 2, 9.
            return container_list.OrderBy(o => o.area).ThenBy(o => o.number.Length).ThenBy(o => o.number).ToList();
        }

        private void Proclaimer_list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (proclaimer_area_list_activate)
            {
                proclaimer_area_list.ItemsSource = CreateProclaimerAreaList();
            }
        }

        private void Proclaimer_area_list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Give_back_button_Click(object sender, RoutedEventArgs e)
        {
            Area current = (Area)proclaimer_area_list.SelectedItem;
            if (current == null)
            {
                return;
            }
            // The dialog writes into path_1; reload runs only when it reports that the file was
            // actually changed.
            Return return_page = new Return(current.area, current.number, path_1);
            return_page.ShowDialog();
            if (!return_page.Abort)
            {
                reload();
            }
        }

        private void Edit_button_Click(object sender, RoutedEventArgs e)
        {
            //öffne seite edit_proclaimer.xaml
            Proclaimer current_proclaimer = (Proclaimer)proclaimer_list.SelectedItem;
            if (current_proclaimer == null)
            {
                return;
            }
            edit_proclaimer edit_page = new edit_proclaimer(
                                                            current_proclaimer.prename,
                                                            current_proclaimer.name
                                                            );
            // Reload runs unconditionally here because these dialogs return no result to this
            // page.
            edit_page.ShowDialog();
            reload();
        }

        private void New_button_Click(object sender, RoutedEventArgs e)
        {
            //öffne seite create_proclaimer.xaml
            create_proclaimer create_proclaimer_page = new create_proclaimer();
            create_proclaimer_page.ShowDialog();
            reload();
        }

        private void Delete_button_Click(object sender, RoutedEventArgs e)
        {
            Area current_area = (Area)proclaimer_area_list.SelectedItem;
            try
            {
                // On confirmation the first line, the current assignment, is dropped and the
                // remaining lines are written back joined by '\n'.
                if (MessageBox.Show("Zuteilung wirklich löschen?", "löschen?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    StreamReader strReader = new StreamReader(
                                            path_1 + "/" + current_area.area + "_" + current_area.number + ".area",
                                            Encoding.GetEncoding(1252));
                    string[] container = strReader.ReadToEnd().Split('\n');
                    strReader.Close();

                    StreamWriter streamWriter = new StreamWriter(
                                                path_1 + "/" + current_area.area + "_" + current_area.number + ".area",
                                                false,
                                                Encoding.GetEncoding(1252));

                    for (int i = 1; i < container.Count(); i++)
                    {
                        streamWriter.Write(container[i]);
                        if (i < container.Count() - 1)
                        {
                            streamWriter.Write("\n");
                        }
                    }
                    // If only blank lines remain, a record keeping just area and number with empty
                    // other fields is written, so the file still has a first line that Return and
                    // the list builder can split.
                    if (container.Skip(1).All(line => line.Trim() == ""))
                    {
                        streamWriter.Write(current_area.area + ";" + current_area.number + ";;;;;\n");
                    }
                    streamWriter.Close();
                    reload();
                }
            }
            catch
            {
                // Any exception in the block ends here, including a missing area selection once
                // the user has confirmed.
                MessageBox.Show("Die Zuteilung konnte nicht gelöscht werden", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void reload()
        {
            //reload current page
            proclaimer_area_list_activate = false;
            // Selections are restored by position, so a changed file set can put a different entry
            // at the same index. The person selection is restored before the area list is rebuilt
            // because CreateProclaimerAreaList reads it.
            int proclaimer_index = proclaimer_list.SelectedIndex;
            proclaimer_list.ItemsSource = CreateProclaimerList();
            proclaimer_list.SelectedIndex = proclaimer_index;
            int index = proclaimer_area_list.SelectedIndex;
            proclaimer_area_list.ItemsSource = CreateProclaimerAreaList();
            proclaimer_area_list.SelectedIndex = index;
            proclaimer_area_list_activate = true;
        }
    }
}
