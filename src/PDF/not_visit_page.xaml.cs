/*
 * Reads each file in a per-user "not visit data" folder, splitting its first line on semicolons
 * into name, address, area-and-number and an optional last-visit date. It then binds the records,
 * sorted by area-and-number, to not_visit_list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;

namespace Area_Manager
{
    public partial class not_visit_page : Page
    {
        string path = "/Users/" + System.Environment.UserName + "/Area Manager/not visit data";
        string default_path;
        public not_visit_page(string default_Path)
        {
            InitializeComponent();
            default_path = default_Path;
            not_visit_list.ItemsSource = CreateNotVisitList();
        }
        private List<not_visit_people> CreateNotVisitList()
        {
            List<not_visit_people> items = new List<not_visit_people>();
            if (!Directory.Exists(path))
            {
                // Creating the folder first lets GetFiles return an empty list on first run.
                Directory.CreateDirectory(path);
            }
            DirectoryInfo Ordner = new DirectoryInfo(path);
            String[] daten;
            foreach (FileInfo datei in Ordner.GetFiles())
            {
                StreamReader sr = new StreamReader(datei.FullName, Encoding.GetEncoding(1252));
                daten = sr.ReadLine().Split(';');
                sr.Close();
                not_visit_people people = new not_visit_people { name = daten[0], adress = daten[1], area_and_number = daten[2] };
                // An empty fourth field leaves last_visit unset.
                if (daten[3] != "")
                {
                    string[] date = daten[3].Split('.');
                    // The date is month.day.year, so "03.14.2023" gives year 2023, month 3, day
                    // 14.
                    people.last_visit = new DateTime(Convert.ToInt16(date[2]), Convert.ToInt16(date[0]), Convert.ToInt16(date[1]));
                }
                items.Add(people);
            }

            return items.OrderBy(o => o.area_and_number).ToList();
        }
    }
}
