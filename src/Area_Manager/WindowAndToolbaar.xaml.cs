/*
 * Hosts the main window: a row of navigation buttons above a content area that shows one page at a
 * time. Every navigation click runs in the same order. First reset_buttons_color greys out all six
 * buttons and rereads the stored default path from disk. Then the clicked button is darkened and a
 * fresh page is built with that path. Logout swaps this window for a new MainWindow.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System;
using System.Text;
using System.IO;
using Microsoft.Win32;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Area_Manager
{
    /// <summary>
    /// Interaction logic for WindowAndToolbaar.xaml
    /// </summary>
    public partial class WindowAndToolbaar : Window
    {
        /// <summary>
        /// Program data folder under the current user's Area Manager folder; its default_path.area
        /// file holds the path handed to every page.
        /// </summary>
        string path_2 = "/Users/" + Environment.UserName + "/Area Manager/programm data";
        private string default_path;

        /// <summary>
        /// The default_Path argument is overwritten right away by reset_buttons_color, which loads
        /// the stored file; the oldes_editing page opens as the start page.
        /// </summary>
        public WindowAndToolbaar(string default_Path)
        {
            InitializeComponent();
            this.default_path = default_Path;
            reset_buttons_color();
            button_oldes_editing.Background = Brushes.DimGray;
            MainContent.Content = new oldes_editing_page(default_path);
        }

        private void Button_oldes_editing_Click(object sender, RoutedEventArgs e)
        {
            // Must run before the highlight, since it sets every button back to LightGray, and
            // before the page is built, so the page receives the freshly read path.
            reset_buttons_color();
            button_oldes_editing.Background = Brushes.DimGray;
            MainContent.Content = new oldes_editing_page(default_path);
        }

        private void Button_all_areas_Click(object sender, RoutedEventArgs e)
        {
            reset_buttons_color();
            button_all_areas.Background = Brushes.DimGray;
            MainContent.Content = new all_areas_page(default_path);
        }

        private void Button_proclaimer_Click(object sender, RoutedEventArgs e)
        {
            reset_buttons_color();
            button_proclaimer.Background = Brushes.DimGray;
            MainContent.Content = new proclaimer_page(default_path);
        }

        private void Button_settings_Click(object sender, RoutedEventArgs e)
        {
            reset_buttons_color();
            button_settings.Background = Brushes.DimGray;
            MainContent.Content = new settings_page(default_path);
        }
        private void Button_statistics_Click(object sender, RoutedEventArgs e)
        {
            reset_buttons_color();
            button_statistics.Background = Brushes.DimGray;
            MainContent.Content = new statistics__page(default_path);
        }

        // Creates new MainWindow and closes old MainWindow
        private void Button_logout_Click(object sender, RoutedEventArgs e)
        {
            // The replacement window is created before this one closes and is shown after.
            MainWindow newMainPage = new MainWindow();
            Close();
            newMainPage.Show();
        }

        // resets color of all buttons, so that when one is pressed, the other color are back to normal
        // and updates default_Path
        private void reset_buttons_color()
        {
            button_oldes_editing.Background = Brushes.LightGray;
            button_all_areas.Background = Brushes.LightGray;
            button_proclaimer.Background = Brushes.LightGray;
            button_settings.Background = Brushes.LightGray;
            button_statistics.Background = Brushes.LightGray;
            button_not_visit.Background = Brushes.LightGray;

            // Reads the whole file in Windows-1252 as the new default_path, so a changed setting
            // reaches the next page opened. The file must exist, or the StreamReader constructor
            // throws and no page opens.
            StreamReader reader = new StreamReader(path_2 + "/default_path.area", System.Text.Encoding.GetEncoding(1252));
            default_path = reader.ReadToEnd();
            reader.Close();
        }

        private void Button_not_visit_Click(object sender, RoutedEventArgs e)
        {
            reset_buttons_color();
            button_not_visit.Background = Brushes.DimGray;
            MainContent.Content = new not_visit_page(default_path);
        }
    }
}
