/*
 * Reads the first line of every area file and shows how many areas count as done within a chosen
 * period. It also lists long-held areas, and that list can be printed. refresh_statistic turns the
 * time_spawn selection into a start and end date, classifies each file and sizes two bars; it runs
 * on construction and on each selection change. CreateAreaList and Print_Click use the same filter
 * to find areas dated more than 120 days ago. Print_Click lays them out as a fixed-width text
 * table, stores it in stringToPrint and prints it through pd_PrintPage.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Area_Manager
{
    /// <summary>
    /// Interaction logic for statistics__page.xaml
    /// </summary>
    public partial class statistics__page : Page
    {
        private string default_path;
        /// <summary>
        /// Start of the period counted by refresh_statistic, rewritten on every call.
        /// </summary>
        private DateTime last_time_statistic;
        private DateTime storage_date_today;
        string path = "/Users/" + Environment.UserName + "/Area Manager/area data";
        string path_2 = "/Users/" + Environment.UserName + "/Area Manager/programm data";
        public statistics__page(string default_Path)
        {
            InitializeComponent();
            this.default_path = default_Path;
            time_spawn.SelectedIndex = 0;

            storage_date_today = DateTime.Now;

            refresh_statistic();
            editing_to_long_list.ItemsSource = CreateAreaList(); 
        }

        void refresh_statistic()
        {
            int area_done = 0;
            int area_not_done = 0;
            string[] area_string;

            DirectoryInfo directory_area = new DirectoryInfo(this.path);
            storage_date_today = DateTime.Now;
            DateTime storage_date_spawn = DateTime.Now;

            // Indexes 0 and 1 count from midnight one or two years back up to now. Index 2 covers
            // the last completed September-to-September year, and index 3 the year running since
            // the last 1 September. The test compares against the current time, so from just after
            // midnight on 1 September the new year already applies. Example for index 2: on 15 Oct
            // 2024 the period is 1.9.2023 - 1.9.2024; on 1 Mar 2024 it is 1.9.2022 - 1.9.2023.
            switch (time_spawn.SelectedIndex)
            {
                case 0:
                    last_time_statistic = storage_date_today.Date.AddYears(-1);
                    break;
                case 1:
                    last_time_statistic = storage_date_today.Date.AddYears(-2);
                    break;
                case 2:
                    if (storage_date_today > new DateTime(storage_date_today.Year, 9, 1))
                    {
                        last_time_statistic = new DateTime(storage_date_today.Year - 1, 9, 1);
                        storage_date_spawn = new DateTime(storage_date_today.Year, 9, 1);
                    }
                    else
                    {
                        last_time_statistic = new DateTime(storage_date_today.Year - 2, 9, 1);
                        storage_date_spawn = new DateTime(storage_date_today.Year - 1, 9, 1);
                    }
                    break;
                case 3:
                    if (storage_date_today > new DateTime(storage_date_today.Year, 9, 1))
                    {
                        last_time_statistic = new DateTime(storage_date_today.Year, 9, 1);
                    }
                    else
                    {
                        last_time_statistic = new DateTime(storage_date_today.Year - 1, 9, 1);
                    }
                    break;
            }
            
            foreach (FileInfo file_area in directory_area.GetFiles())
            {
                StreamReader reader_area = new StreamReader(file_area.FullName, System.Text.Encoding.GetEncoding(1252));
                area_string = reader_area.ReadLine().Split(';');
                if(area_string[3] != "")
                {
                    // Slot 3 holds a date as month.day.year, so '3.15.2024' is 15 March 2024; a
                    // non-numeric part or an impossible date throws and is not caught here.
                    string[] time_span_to_compair_area = area_string[3].Split('.');
                    DateTime date_of_card_spawn = new DateTime(Convert.ToInt16(time_span_to_compair_area[2]), Convert.ToInt16(time_span_to_compair_area[0]), Convert.ToInt16(time_span_to_compair_area[1]));
                    // An area counts as not done when its date lies before the period start; any
                    // later date counts as done, including one after the end of the index 2
                    // period.
                    if(date_of_card_spawn < last_time_statistic && date_of_card_spawn <= storage_date_spawn)
                    {
                        area_not_done++;
                    }
                    else
                    {
                        area_done++;
                    }
                }
                else
                {
                    // An area with no date is always counted as not done.
                    area_not_done++;
                }
                reader_area.Close();
            }
            label_done.Content = area_done.ToString();
            label_not_done.Content = area_not_done.ToString();
            // Each area adds 2 units of bar height, so 30 done areas give a 60-unit bar.
            done_rectangle.Height = 2 * area_done;
            not_done_rectangle.Height = 2 * area_not_done;
            // Shown day.month.year, unlike the month-first order stored in the files.
            time_spwn_text.Text = last_time_statistic.Day.ToString() + "." + last_time_statistic.Month.ToString() + "." + last_time_statistic.Year.ToString()
                + " - " + storage_date_spawn.Day.ToString() + "." + storage_date_spawn.Month.ToString() + "." + storage_date_spawn.Year.ToString();
        }

        private void Editing_to_long_list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

        /// <summary>
        /// Collects areas whose slot 4 is empty and whose slot 3 date is more than 120 days before
        /// now; records without a date are skipped, and the first line needs at least five fields.
        /// Months are whole 30-day blocks from integer division and days are the remainder, so 200
        /// days give 6 Monat(e) and 20 Tag(e). The result is sorted by elapsed time, longest first.
        /// </summary>
        private List<Area> CreateAreaList()
        {
            List<Area> oldes_card = new List<Area>();
            string[] splitted_area;
            StreamReader reader_gebiete;
            TimeSpan four_months = new TimeSpan(120, 0, 0, 0);
            DateTime storage_date_today = DateTime.Now;

            // The folder is created if missing, so with no data the list comes back empty.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            DirectoryInfo directory_area = new DirectoryInfo(path);
            foreach (FileInfo file_area in directory_area.GetFiles())
            {
                reader_gebiete = new StreamReader(file_area.FullName, System.Text.Encoding.GetEncoding(1252));
                splitted_area = reader_gebiete.ReadLine().Split(';');
                if (splitted_area[4] == "")
                {
                    if (splitted_area[3] != "")
                    {
                        string[] time_span_splitted = splitted_area[3].Split('.');
                        DateTime selected_date = new DateTime(Convert.ToInt16(time_span_splitted[2]), Convert.ToInt16(time_span_splitted[0]), Convert.ToInt16(time_span_splitted[1]));
                        TimeSpan time_span = storage_date_today - selected_date;
                        if (time_span.TotalDays > four_months.TotalDays)
                        {
                            double months = Math.Truncate(Convert.ToDouble(time_span.Days / 30));
                            double days = time_span.Days - (months * 30);
                            oldes_card.Add(new Area() { area = splitted_area[0], number = splitted_area[1], proclaimer = splitted_area[2], time_span_ = time_span,
                            time_span = months.ToString() + "Monat(e)\n" + days.ToString() + "Tag(e)"});
                        }
                    }
                }
                
                reader_gebiete.Close();
            }
            return  oldes_card.OrderByDescending(o => o.time_span_).ToList();
        }

        private void Print_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the list at print time with the same filter and month/day split as
            // CreateAreaList.
            List<Area> oldes_card = new List<Area>();
            string[] splitted_area;
            StreamReader reader_gebiete;
            TimeSpan four_months = new TimeSpan(120, 0, 0, 0);
            DateTime storage_date_today = DateTime.Now;

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            DirectoryInfo directory_area = new DirectoryInfo(path);
            foreach (FileInfo file_area in directory_area.GetFiles())
            {
                reader_gebiete = new StreamReader(file_area.FullName, System.Text.Encoding.GetEncoding(1252));
                splitted_area = reader_gebiete.ReadLine().Split(';');
                if (splitted_area[4] == "")
                {
                    if (splitted_area[3] != "")
                    {
                        string[] time_span_splitted = splitted_area[3].Split('.');
                        DateTime selected_date = new DateTime(Convert.ToInt16(time_span_splitted[2]), Convert.ToInt16(time_span_splitted[0]), Convert.ToInt16(time_span_splitted[1]));
                        TimeSpan time_span = storage_date_today - selected_date;
                        if (time_span.TotalDays > four_months.TotalDays)
                        {
                            double months = Math.Truncate(Convert.ToDouble(time_span.Days / 30));
                            double days = time_span.Days - (months * 30);
                            oldes_card.Add(new Area()
                            {
                                area = splitted_area[0],
                                number = splitted_area[1],
                                proclaimer = splitted_area[2],
                                time_span_ = time_span,
                                time_span = months.ToString() + "Monat(e)\n" + days.ToString() + "Tag(e)"
                            });
                        }
                    }
                }

                reader_gebiete.Close();
            }

            List<Area> oldes_cards = oldes_card.OrderByDescending(o => o.time_span_).ToList();

            // The table goes to print.area in the program data folder and is then read back as one
            // string. Each row is a separator line, an empty '[]' box, then proclaimer, area with
            // number, and elapsed time, centered in columns of 25, 25 and 27 characters to match
            // the header.
            StreamWriter writer = new StreamWriter(path_2 + "/print.area", false, System.Text.Encoding.GetEncoding(1252));
            writer.WriteLine("  Ok  |       Verkündiger       |         Gebiet          |       zugeteilt seit      |");
            foreach(Area selected_area in oldes_cards)
            {
                writer.WriteLine("------|-------------------------|-------------------------|---------------------------|");
                writer.Write("  []  |");
                write_in_tabel_lenght(selected_area.proclaimer, 25, writer);
                write_in_tabel_lenght(selected_area.area + " " + selected_area.number, 25, writer);
                double months = Math.Truncate(Convert.ToDouble(selected_area.time_span_.Days / 30));
                double days = selected_area.time_span_.Days - (months * 30);
                write_in_tabel_lenght(months.ToString() + "Monat(e) " + days.ToString() + "Tag(e)", 27, writer);
                writer.WriteLine();
            }
            writer.Close();

            // Prints to the default printer without asking for one; stringToPrint must be filled
            // before Print because pd_PrintPage consumes it.
            PrintDocument pd = new PrintDocument();
            StreamReader reader = new StreamReader(path_2 + "/print.area", System.Text.Encoding.GetEncoding(1252));
            stringToPrint = reader.ReadToEnd();
            reader.Close();
            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            pd.Print();
        }

        /// <summary>
        /// Text still to print; Print_Click fills it and pd_PrintPage cuts off each printed page.
        /// </summary>
        string stringToPrint;
        void pd_PrintPage(object sender, PrintPageEventArgs ev)
        {
            Font printFont = new Font("Consolas", 10, System.Drawing.FontStyle.Bold);
            int charactersOnPage = 0;
            int linesPerPage = 0;
            // Measures how many characters fit in the margin rectangle in monospaced Consolas,
            // which keeps the padded columns aligned. After drawing, that count is removed so the
            // next page starts where this one stopped, and HasMorePages requests another call
            // while text remains.
            ev.Graphics.MeasureString(stringToPrint, printFont, ev.MarginBounds.Size, StringFormat.GenericTypographic, out charactersOnPage, out linesPerPage);
            ev.Graphics.DrawString(stringToPrint, printFont, System.Drawing.Brushes.Black, ev.MarginBounds, StringFormat.GenericTypographic);
            stringToPrint = stringToPrint.Substring(charactersOnPage);
            ev.HasMorePages = stringToPrint.Length > 0;
        }

        /// <summary>
        /// Centers content in a column of width characters and closes it with '|'. Left padding is
        /// half the spare space, rounded toward zero, and right padding is the rest. 'Nord 5' (6
        /// chars) in width 25 gets 9 spaces before and 10 after. Content longer than width gets no
        /// padding and widens the column.
        /// </summary>
        private void write_in_tabel_lenght(string content, double width, StreamWriter writer)
        {
            int length_of_content = content.Length;
            double length_of_front_of_content = Math.Truncate((width - length_of_content) / 2);
            for (int i_two = 0; i_two < length_of_front_of_content; i_two++)
            {
                writer.Write(" ");
            }
            writer.Write(content);
            for (int i_two = 0; i_two < width - length_of_content - length_of_front_of_content; i_two++)
            {
                writer.Write(" ");
            }
            writer.Write("|");
        }

        /// <summary>
        /// Recomputes the counts and bars whenever another period is chosen.
        /// </summary>
        private void Time_spawn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            refresh_statistic();
        }
    }
}
