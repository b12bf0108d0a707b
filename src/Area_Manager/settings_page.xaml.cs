/*
 * Imports semicolon-separated lists into per-record data folders, creates PDFs and PNGs, and opens
 * the card-path dialog. All three import handlers follow the same steps. Each picks a file, asks
 * for confirmation, empties the target folder and skips the header line. It then writes one
 * Windows-1252 .area file per remaining line, with selected fields joined by ';'. Any exception
 * during an import is caught, both streams are closed and an error box is shown; files deleted or
 * written before the failure stay that way.
 */
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Color = System.Windows.Media.Color;
using Ghostscript.NET.Rasterizer;

namespace Area_Manager
{
    /// <summary>
    /// Interaction logic for settings_page.xaml
    /// </summary>
    public partial class settings_page : Page
    {
        private string default_path;
        /// <summary>
        /// Folders for area, proclaimer, program and not-visit data under the current user's Area
        /// Manager folder; the statistics page reads the same area folder.
        /// </summary>
        string path = "/Users/" + Environment.UserName + "/Area Manager/area data";
        string path_1 = "/Users/" + Environment.UserName + "/Area Manager/proclaimer data";
        string path_2 = "/Users/" + Environment.UserName + "/Area Manager/programm data";
        string path_3 = "/Users/" + Environment.UserName + "/Area Manager/not visit data";
        public settings_page(string default_Path)
        {
            InitializeComponent();
            this.default_path = default_Path;
        }

        private void Converter_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() != true)
            {
                return;
            }
            
            Cursor = System.Windows.Input.Cursors.Wait;
            string[] read_array;
            StreamReader reader = null;
            StreamWriter writer = null;
            string path_file = openFileDialog.FileName;
            if (MessageBox.Show("Wirklich neue Gebiete konvertieren? Alte Gebiete und Zuteilungen werden gelöscht", "löschen?",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                Cursor = System.Windows.Input.Cursors.Wait;
                try
                {
                    int number_of_cards = File.ReadLines(path_file).Count();
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    DirectoryInfo directory = new DirectoryInfo(path);
                    // All old area files are deleted before any input line is parsed, so an import
                    // that fails leaves the folder partly or fully empty.
                    foreach (FileInfo file in directory.GetFiles())
                    {
                        file.Delete();
                    }

                    reader = new StreamReader(path_file, System.Text.Encoding.GetEncoding(1252));
                    // Reads and discards the header line; for an empty input file ReadLine returns
                    // null, the Split throws and the catch shows the error.
                    read_array = reader.ReadLine().Split(';');
                    for (int count_one = 1; count_one < number_of_cards; count_one++)
                    {
                        string content_of_this_areas_file = "";
                        read_array = reader.ReadLine().Split(';');
                        // Lines sharing the same first two fields go into one file: the earlier
                        // content is read back and the new record appended after it, so duplicates
                        // add lines instead of replacing each other.
                        if (File.Exists(path + "/" + read_array[0] + "_" + read_array[1] + ".area"))
                        {
                            StreamReader reader_two = new StreamReader(path + "/" + read_array[0] + "_" + read_array[1] + ".area", System.Text.Encoding.GetEncoding(1252));
                            content_of_this_areas_file = reader_two.ReadToEnd();
                            reader_two.Close();
                        }

                        writer = new StreamWriter(path + "/" + read_array[0] + "_" + read_array[1] +
                        ".area", false, System.Text.Encoding.GetEncoding(1252));
                        // Each input line needs at least ten fields, or the indexing throws into
                        // the catch. Input 'N;7;a;b;c;d;e;f;g;h' becomes file N_7.area with the
                        // line 'N;7;c;f;g;h;'. The statistics page reads slot 2 of this line as
                        // proclaimer and slot 3 as a month.day.year date.
                        writer.WriteLine(content_of_this_areas_file + read_array[0] + ";" + read_array[1] + ";" + read_array[4] + ";" + read_array[7] + ";" + read_array[8] + ";" + read_array[9] + ";");
                        writer.Close();
                    }
                    reader.Close();

                }
                catch
                {
                    reader?.Close();
                    writer?.Close();
                    MessageBox.Show("Die Datei konnte nicht konvertiert werden", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // Reached after both success and a caught error, because the catch does not
                // rethrow.
                Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        private void Converter_proclaimer_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() != true)
            {
                return;
            }

            string[] read_array;
            StreamReader reader = null;
            StreamWriter writer = null;
            string path_file = openFileDialog.FileName;
            if (MessageBox.Show("Wirklich neue Verkündiger konvertieren? Alte Verkündiger und Zuteilungen werden gelöscht", "löschen?",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                Cursor = System.Windows.Input.Cursors.Wait;
                try
                {
                    int number_of_proclaimers = File.ReadLines(path_file).Count();
                    if (!Directory.Exists(path_1))
                    {
                        Directory.CreateDirectory(path_1);
                    }

                    DirectoryInfo directory = new DirectoryInfo(path_1);
                    foreach (FileInfo file in directory.GetFiles())
                    {
                        file.Delete();
                    }

                    reader = new StreamReader(path_file, System.Text.Encoding.GetEncoding(1252));
                    read_array = reader.ReadLine().Split(';');
                    for (int count_one = 1; count_one < number_of_proclaimers; count_one++)
                    {
                        read_array = reader.ReadLine().Split(';');

                        // Unlike the area import, a repeated first-two-field key overwrites the
                        // earlier file, so the last such line wins; each line needs at least five
                        // fields for index 4.
                        writer = new StreamWriter(path_1 + "/" + read_array[0] + "_" + read_array[1] +
                        ".area", false, System.Text.Encoding.GetEncoding(1252));
                        writer.WriteLine(read_array[0] + ";" + read_array[1] + ";" + read_array[2] + ";" + read_array[4] + ";");
                        writer.Close();
                    }
                    reader.Close();

                }
                catch
                {
                    reader?.Close();
                    writer?.Close();
                    MessageBox.Show("Die Datei konnte nicht konvertiert werden", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        private void Create_pdf_Click(object sender, RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;
            DirectoryInfo directory = new DirectoryInfo(path);
            string[] read_line;
            // Only the first line of each area file is read; its first two fields and the default
            // path go to a new PDF_Creater, one per file.
            foreach (FileInfo file in directory.GetFiles())
            {
                StreamReader reader = new StreamReader(file.FullName, System.Text.Encoding.GetEncoding(1252));
                read_line = reader.ReadLine().Split(';');
                new PDF_Creater(read_line[0], read_line[1], this.default_path);
                reader.Close();
            }
            Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void Create_png_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == true)
            {
                // Renders a page of the chosen file through Ghostscript with 100 and 100 as the
                // resolution arguments, then saves it beside the source under the same name with a
                // .png extension.
                var rasterizer = new GhostscriptRasterizer();
                rasterizer.Open(openFileDialog.FileName);

                var img = rasterizer.GetPage(100, 100, 0);
                img.Save(Path.ChangeExtension(openFileDialog.FileName, ".png"),
                ImageFormat.Png);
                img.Dispose();
                rasterizer.Dispose();
            }
        }

        private void Converter_not_visit_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() != true)
            {
                return;
            }

            string[] read_array;
            StreamReader reader = null;
            StreamWriter writer = null;
            string path_file = openFileDialog.FileName;
            if (MessageBox.Show("Wirklich neue Nicht-besuchen-Adressen konvertieren? Alte Adressen werden gelöscht", "löschen?",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                Cursor = System.Windows.Input.Cursors.Wait;
                try
                {
                    int number_of_people = File.ReadLines(path_file).Count();
                    if (!Directory.Exists(path_3))
                    {
                        Directory.CreateDirectory(path_3);
                    }

                    DirectoryInfo directory = new DirectoryInfo(path_3);
                    foreach (FileInfo file in directory.GetFiles())
                    {
                        file.Delete();
                    }

                    reader = new StreamReader(path_file, System.Text.Encoding.GetEncoding(1252));
                    read_array = reader.ReadLine().Split(';');
                    for (int count_one = 1; count_one < number_of_people; count_one++)
                    {
                        read_array = reader.ReadLine().Split(';');

                        // Files are named by line index, 1.area up to (line count - 1).area, so
                        // records with equal content are all kept; each line needs at least four
                        // fields.
                        writer = new StreamWriter(path_3 + "/" + count_one + ".area", false, System.Text.Encoding.GetEncoding(1252));
                        writer.WriteLine(read_array[0] + ";" + read_array[1] + ";" + read_array[2] + ";" + read_array[3] + ";");
                        writer.Close();
                    }
                    reader.Close();

                }
                catch
                {
                    reader?.Close();
                    writer?.Close();
                    MessageBox.Show("Die Datei konnte nicht konvertiert werden", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        private void Card_path_define_Click(object sender, RoutedEventArgs e)
        {
            // Rereads the stored path just as the window's navigation does. It then hands the path
            // to the define_Card_path dialog, which ShowDialog keeps modal until it closes.
            StreamReader reader = new StreamReader(path_2 + "/default_path.area", System.Text.Encoding.GetEncoding(1252));
            default_path = reader.ReadToEnd();
            reader.Close();

            define_Card_path card_page = new define_Card_path(this.default_path);
            card_page.ShowDialog();
        }
    }
}
