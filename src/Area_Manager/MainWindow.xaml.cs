/*
 * Shows a login screen, makes sure the per-user storage folders and seed files exist, and checks
 * typed credentials against a semicolon-separated list. The constructor creates the four folders,
 * writes default_path.area and admin.area only when they are missing, then reads default_path.area
 * into default_path. The login button and the Return key both call password_check and, on a match,
 * call open_start_page, which hands default_path to the next window and closes this one.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;

namespace Area_Manager
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Every folder sits under the current user's "Area Manager" directory, so each OS account
        /// has its own data; proclaimer.xaml.cs builds the same "proclaimer data" and "area data"
        /// paths.
        /// </summary>
        string path = "/Users/"+Environment.UserName+"/Area Manager/user data/loggin";
        string path_2 = "/Users/" + Environment.UserName + "/Area Manager/programm data";
        string path_3 = "/Users/" + Environment.UserName + "/Area Manager/proclaimer data";
        string path_4 = "/Users/" + Environment.UserName + "/Area Manager/area data";
        string default_path;
        /// <summary>
        /// The folders are created before any file is touched, because the StreamWriter and
        /// StreamReader calls below need them to exist.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (!Directory.Exists(path_2))
            {
                Directory.CreateDirectory(path_2);
            }
            if (!Directory.Exists(path_3))
            {
                Directory.CreateDirectory(path_3);
            }
            if (!Directory.Exists(path_4))
            {
                Directory.CreateDirectory(path_4);
            }
            if (!Directory.Exists(path_2))
            {
                Directory.CreateDirectory(path_2);
            }
            // Created only when missing, so a path already stored in the file is never overwritten
            // on later starts.
            if (!File.Exists(path_2 + "/default_path.area"))
            {
                // Files in this window and in proclaimer are read and written with the
                // Windows-1252 code page, so both sides have to keep using the same encoding.
                StreamWriter sw = new StreamWriter(path_2 + "/default_path.area", false, System.Text.Encoding.GetEncoding(1252));
                sw.Write(default_path);
                sw.Close();
            }
            // Seeds the credential file in the user;password; format that password_check parses,
            // and only when no file is there yet.
            if (!File.Exists(path + "/admin.area"))
            {
                StreamWriter sw = new StreamWriter(path + "/admin.area", false, System.Text.Encoding.GetEncoding(1252));
                sw.Write("admin;admin;");
                sw.Close();
            }
            // Runs after the file-creation step above, so the file always exists when it is read
            // here.
            StreamReader sr = new StreamReader(path_2 + "/default_path.area", System.Text.Encoding.GetEncoding(1252));
            default_path = sr.ReadToEnd();
            sr.Close();
        }

        private void Login_button_Click(object sender, RoutedEventArgs e)
        {
            // Green text and borders mark a match, red marks a failure; the fields keep what was
            // typed, so the user can correct it.
            if (password_check(user_name.Text, password.Password))
            {
                user_name.Foreground = Brushes.Green;
                password.Foreground = Brushes.Green;
                user_name.BorderBrush = Brushes.Green;
                password.BorderBrush = Brushes.Green;
                open_start_page();
            }
            else
            {
                user_name.Foreground = Brushes.Red;
                password.Foreground = Brushes.Red;
                user_name.BorderBrush = Brushes.Red;
                password.BorderBrush = Brushes.Red;
            }
        }
        private void Write_app_storage(string Key, string username, string password)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            StreamWriter sw = new StreamWriter(path + "/" + Key + ".area");
            sw.WriteLine(username); sw.WriteLine(password);
            sw.Close();
        }

        private string[] Read_app_data(string Key)
        {
            string[] username_and_password = new string[2];
            if (File.Exists(path + "/" + Key + ".area"))
            {
                StreamReader sr = new StreamReader(path + "/" + Key + ".area");
                username_and_password[0] = sr.ReadLine();
                username_and_password[1] = sr.ReadLine();
                sr.Close();
                return username_and_password;
            }
            else
            {
                username_and_password[0] = ""; username_and_password[1] = "";
                return username_and_password;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Return logs in only while the password box has focus, and then runs the same check
            // as the login button.
            if (e.Key == Key.Return & password.IsFocused == true)
            {
                if (password_check(user_name.Text, password.Password))
                {
                    user_name.Foreground = Brushes.Green;
                    password.Foreground = Brushes.Green;
                    user_name.BorderBrush = Brushes.Green;
                    password.BorderBrush = Brushes.Green;
                    open_start_page();
                }
                else
                {
                    user_name.Foreground = Brushes.Red;
                    password.Foreground = Brushes.Red;
                    user_name.BorderBrush = Brushes.Red;
                    password.BorderBrush = Brushes.Red;
                }
            }
        }
        /// <summary>
        /// Reads admin.area on every call, so edits to that file take effect at the next attempt
        /// without a restart.
        /// </summary>
        private bool password_check(string user, string password)
        {
            StreamReader sr = new StreamReader(path + "/admin.area", System.Text.Encoding.GetEncoding(1252));
            // One account per line; the file is read as a whole and split only on '\n'.
            string[] admins = sr.ReadToEnd().Split('\n');
            sr.Close();
            foreach (string admin in admins)
            {
                // With "anna;pw1;\r" the split gives ["anna","pw1","\r"], so the trailing ';'
                // keeps a '\r' from a Windows line ending out of the password field.
                string[] admin_details = admin.Split(';');
                // The && stops before index 1 when the user name differs, so a line with no ';'
                // (such as an empty last line) is only read at index 1 if the typed user name
                // matches its whole text.
                if (user == admin_details[0] && password == admin_details[1])
                {
                    return true;
                }
            }
            return false;
        }
        private void open_start_page()
        {
            // The start page gets default_path, which was read in the constructor.
            WindowAndToolbaar basis = new WindowAndToolbaar(default_path);
            Close();
            basis.Show();
        }
    }
}
