using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace Area_Manager
{
    /// <summary>
    /// Interaktionslogik für settings.xaml
    /// </summary>
    public partial class settings : Window {
        private string default_path;
        /// <summary>
        /// The three data folders sit under the current user's folder on the current drive and do
        /// not depend on default_path.
        /// </summary>
        private string path = "/Users/" + Environment.UserName + "/Area Manager/area data";
        private string path_1 = "/Users/" + Environment.UserName + "/Area Manager/proclaimer data";
        private string path_2 = "/Users/" + Environment.UserName + "/Area Manager/programm data";

        public settings(string default_Path)
        {
            InitializeComponent();
            default_path = default_Path;
            DefaultPath.Text = default_path;
        }

        //hauptnavigation
        private void Button_oldes_editing_Click(object sender, RoutedEventArgs e)
        {
            // Navigation opens the target window and closes this one. It passes default_path
            // along, so a path typed here carries over.
            oldes_editing oldes_listitem = new oldes_editing(default_path);
            this.Close();
            oldes_listitem.Show();
        }

        private void Button_all_areas_Click(object sender, RoutedEventArgs e)
        {
            all_areas all_areas = new all_areas(default_path);
            this.Close();
            all_areas.Show();
        }

        private void Button_proclaimer_Click(object sender, RoutedEventArgs e)
        {
            proclaimer proclaimer = new proclaimer(default_path);
            this.Close();
            proclaimer.Show();
        }

        private void Button_settings_Click(object sender, RoutedEventArgs e)
        {
            settings settings = new settings(default_path);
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
        //hauptnavigation ende

        #region Converter
        private void Converter_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // Nothing changes unless a file is picked and the deletion prompt is confirmed. No is
            // the default answer.
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            string[] container;
            StreamReader file_container = null;
            StreamWriter converter = null;
            string file = dialog.FileName;
            if (MessageBox.Show("Wirklich neue Gebiete konvertieren? Alte Gebiete und Zuteilungen werden gelöscht", "löschen?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                Cursor = Cursors.Wait;
                try
                {
                    int lines_in_file = File.ReadLines(file).Count();
                    // The target folder is emptied before import, so a failed conversion leaves
                    // only the files written before the error.
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    DirectoryInfo directoryInfo = new DirectoryInfo(path);
                    foreach (var clear_file in directoryInfo.GetFiles())
                    {
                        clear_file.Delete();
                    }
                    file_container = new StreamReader(file, Encoding.GetEncoding(1252));
                    // The first line is a header and is discarded. The loop bound comes from a
                    // separate line count, so it reads each remaining line once.
                    container = file_container.ReadLine().Split(';');
                    string temp;
                    for (int i = 1; i < lines_in_file; i++)
                    {
                        temp = "";
                        container = file_container.ReadLine().Split(';');
                        // Rows with the same columns 0 and 1 share one file. Earlier content is
                        // read back and the new row is appended, so the first line stays the
                        // earliest row.
                        if (File.Exists(path + "/" + container[0] + "_" + container[1] + ".area"))
                        {
                            StreamReader clear_temp_file = new StreamReader(path + "/" + container[0] + "_" + container[1] + ".area", Encoding.GetEncoding(1252));
                            temp = clear_temp_file.ReadToEnd();
                            clear_temp_file.Close();
                        }
                        converter = new StreamWriter(path + "/" + container[0] + "_" + container[1] + ".area", false, Encoding.GetEncoding(1252));
                        // Source columns 0, 1, 4, 7, 8 and 9 become stored fields 0 to 5, the
                        // layout that Return and proclaimer_page read back.
                        converter.WriteLine(temp +
                                            container[0] + ";" +
                                            container[1] + ";" +
                                            container[4] + ";" +
                                            container[7] + ";" +
                                            container[8] + ";" +
                                            container[9] + ";");
                        converter.Close();
                    }
                    file_container.Close();
                }
                catch
                {
                    // Whichever streams are still open are closed so the files are not left
                    // locked. Either one may still be null.
                    file_container?.Close();
                    converter?.Close();
                    MessageBox.Show("Die Datei konnte nicht konvertiert werden", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // The catch takes every exception, so the cursor is reset on both success and
                // failure.
                Cursor = Cursors.Arrow;
            }
        }

        private void Converter_proclaimer_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            string[] container;
            StreamReader file_container = null;
            StreamWriter converter = null;
            string file = dialog.FileName;
            if (MessageBox.Show("Wirklich neue Verkündiger konvertieren? Alte Verkündiger und Zuteilungen werden gelöscht", "löschen?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                Cursor = Cursors.Wait;
                try
                {
                    int lines_in_file = File.ReadLines(file).Count();
                    if (!Directory.Exists(path_1))
                    {
                        Directory.CreateDirectory(path_1);
                    }
                    DirectoryInfo directoryInfo = new DirectoryInfo(path_1);
                    foreach (var clear_file in directoryInfo.GetFiles())
                    {
                        clear_file.Delete();
                    }
                    file_container = new StreamReader(file, Encoding.GetEncoding(1252));
                    container = file_container.ReadLine().Split(';');
                    for (int i = 1; i < lines_in_file; i++)
                    {
                        container = file_container.ReadLine().Split(';');
                        // Each person gets a file named by columns 0 and 1. A repeated pair
                        // overwrites the earlier file, so the last row wins.
                        converter = new StreamWriter(path_1 + "/" + container[0] + "_" + container[1] + ".area", false, Encoding.GetEncoding(1252));
                        // Source column 3 is skipped. The four stored fields are the ones
                        // proclaimer_page reads as indices 0 to 3.
                        converter.WriteLine(container[0] + ";" +
                                           container[1] + ";" +
                                           container[2] + ";" +
                                           container[4] + ";");
                        converter.Close();
                    }
                    file_container.Close();
                }
                catch
                {
                    file_container?.Close();
                    converter?.Close();
                    MessageBox.Show("Die Datei konnte nicht konvertiert werden", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                Cursor = Cursors.Arrow;
            }
        }
        #endregion Converter
        #region others
        private void DefaultPath_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Backslashes become '/' to match the other paths. The value is saved on every text
            // change, so partly typed paths are written too.
            default_path = DefaultPath.Text.Replace("\\", "/");
            if (!Directory.Exists(path_2))
            {
                Directory.CreateDirectory(path_2);
            }
            // The file is overwritten each time and holds only the path, with no line break.
            StreamWriter streamWriter = new StreamWriter(path_2 + "/default_path.area", false, Encoding.GetEncoding(1252));
            streamWriter.Write(default_path);
            streamWriter.Close();
        }

        private void Create_pdf_Click(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            foreach (var file in directoryInfo.GetFiles())
            {
                StreamReader area_container = new StreamReader(file.FullName, Encoding.GetEncoding(1252));
                string[] area_array = area_container.ReadLine().Split(';');
                // One call per area file, using area and number from that file's first line.
                new PDF_Creater(area_array[0], area_array[1], default_path);
                area_container.Close();
            }

            Cursor = Cursors.Arrow;
        }

        private void Create_png_Click(object sender, RoutedEventArgs e)
        {
            Ghostscript.NET.Rasterizer.GhostscriptRasterizer rasterizer1 = new Ghostscript.NET.Rasterizer.GhostscriptRasterizer();
            rasterizer1.Open("C:/Area Manager/Anwil 1.pdf");
            System.Drawing.Image image = rasterizer1.GetPage(100, 100, 0);
            image.Save("C:/Area Manager/Anwil 1.png", System.Drawing.Imaging.ImageFormat.Png);
            image.Dispose();
            rasterizer1.Dispose();

        }

        private void Converter_not_visit_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion others
    }
}
