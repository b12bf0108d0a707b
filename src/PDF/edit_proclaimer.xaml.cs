/*
 * Edits one proclaimer record, kept as a semicolon-separated line in its own .area file under the
 * proclaimer data folder, together with a matching login line in admin.area. The constructor loads
 * the record and the stored password. Right_combobox_SelectionChanged hides the password boxes for
 * rights index 0 and shows them for any other index. Change_button_Click rewrites both files and
 * then closes the window. A person's login key is the lowercased prename, a dot and the lowercased
 * name, with ö, ä and ü spelled oe, ae and ue, so "Jörg" "Müller" becomes "joerg.mueller".
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace Area_Manager
{
    public partial class edit_proclaimer : Window
    {
        /// <summary>
        /// Folder holding one &lt;prename&gt;_&lt;name&gt;.area file per proclaimer.
        /// </summary>
        string path = "/Users/" + System.Environment.UserName + "/Area Manager/proclaimer data";
        /// <summary>
        /// Folder holding admin.area, whose lines have the form key;password;.
        /// </summary>
        string path_1 = "/Users/" + System.Environment.UserName + "/Area Manager/user data/loggin";
        /// <summary>
        /// Set false around InitializeComponent so the combobox handler leaves the password
        /// controls alone while the window is being built.
        /// </summary>
        bool ready;
        /// <summary>
        /// The values as loaded are kept here so the old file and the old login line can still be
        /// found after the user edits the name fields.
        /// </summary>
        string old_prename;
        string old_name;
        string old_email;
        string old_rights;
        public edit_proclaimer(string Prename, string Name)
        {
            ready = false;
            InitializeComponent();
            ready = true;
            old_prename = Prename;
            old_name = Name;

            // Only the first line is read, with fields prename;name;email;rights. The rights field
            // may hold more words after a space, so only its first word is kept.
            StreamReader reader = new StreamReader(path + "/" + Prename + "_" + Name + ".area", Encoding.GetEncoding(1252));
            string[] line = reader.ReadLine().Split(';');
            reader.Close();
            old_email = line[2];
            old_rights = line[3].Split(' ')[0];
            prename_text.Text = line[0];
            name_text.Text = line[1];
            e_mail_text.Text = line[2];
            // ready is already true here, so setting SelectedIndex runs
            // Right_combobox_SelectionChanged, which shows or hides the password boxes for the
            // loaded rights. A word not listed leaves the combobox unselected.
            switch (line[3].Split(' ')[0])
            {
                case "Verkündiger":
                    right_combobox.SelectedIndex = 0;
                    break;
                case "Ältester":
                    right_combobox.SelectedIndex = 1;
                    break;
                case "Aufseher":
                    right_combobox.SelectedIndex = 2;
                    break;
                case "Administrator":
                    right_combobox.SelectedIndex = 3;
                    break;
            }
            StreamReader loggin_reader = new StreamReader(path_1 + "/admin.area", Encoding.GetEncoding(1252));
            // Every line whose key matches fills both password boxes, so if a key appears twice
            // the last line wins.
            string[] loggins = loggin_reader.ReadToEnd().Split('\n');
            loggin_reader.Close();
            for (int j = 0; j < loggins.Count(); j++)
            {
                if ((Prename.ToLower().Replace("ö", "oe").Replace("ä", "ae").Replace("ü", "ue") + "." + Name.ToLower()).Replace("ö", "oe").Replace("ä", "ae").Replace("ü", "ue") == loggins[j].Split(';')[0])
                {
                    password_box.Password = loggins[j].Split(';')[1];
                    password_confirm_box.Password = loggins[j].Split(';')[1];
                }
            }
        }

        /// <summary>
        /// A disabled password_box is what Change_button_Click reads as "this person has no login",
        /// so the IsEnabled changes here matter as much as the visibility changes.
        /// </summary>
        private void Right_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (right_combobox.SelectedIndex == 0 && ready)
            {
                password_box.Visibility = Visibility.Hidden;
                password_confirm_box.Visibility = Visibility.Hidden;
                password_confirm_label.Visibility = Visibility.Hidden;
                password_label.Visibility = Visibility.Hidden;
                password_box.IsEnabled = false;
                password_confirm_box.IsEnabled = false;
                return;
            }
            if (ready)
            {
                password_box.IsEnabled = true;
                password_confirm_box.IsEnabled = true;
                password_box.Visibility = Visibility.Visible;
                password_confirm_box.Visibility = Visibility.Visible;
                password_confirm_label.Visibility = Visibility.Visible;
                password_label.Visibility = Visibility.Visible;
            }
        }

        private void Change_button_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is written unless both name fields are non-empty.
            if (prename_text.Text != "" && name_text.Text != "")
            {
                // The save is refused when a file for the entered name already exists, the e-mail
                // equals the loaded one, and old_rights equals the selected index as text.
                if (File.Exists(path + "/" + prename_text.Text + "_" + name_text.Text + ".area"))
                {
                    if (old_email == e_mail_text.Text)
                    {
                        if (old_rights == right_combobox.SelectedIndex.ToString())
                        {
                            error_text.Text = "Dieser Verkündiger existiert bereits";
                            return;
                        }
                    }
                }

                // The two passwords must match, unless the boxes are disabled, in which case their
                // contents are ignored.
                if (password_box.Password == password_confirm_box.Password || !password_box.IsEnabled)
                {
                    // On a rename the old file is deleted first, and the record is then written
                    // under the new name.
                    if (old_name != name_text.Text || old_prename != prename_text.Text)
                    {
                        File.Delete(path + "/" + old_prename + "_" + old_name + ".area");
                    }

                    StreamWriter writer = new StreamWriter(path + "/" + prename_text.Text + "_" + name_text.Text + ".area", false, Encoding.GetEncoding(1252));
                    // The fourth field is the displayed text of the selected rights item.
                    writer.Write(prename_text.Text + ";" + name_text.Text + ";" + e_mail_text.Text + ";" + right_combobox.Text + ";" + "\n");
                    writer.Close();

                    // The login file is rewritten when the boxes are disabled (to drop the login)
                    // or when a non-empty password was entered. With the boxes enabled and the
                    // password empty, admin.area is left unchanged.
                    if (!password_box.IsEnabled || password_box.Password != "")
                    {
                        StreamReader loggin_reader = new StreamReader(path_1 + "/admin.area", Encoding.GetEncoding(1252));
                        string loggins = loggin_reader.ReadToEnd();
                        loggin_reader.Close();
                        // With the boxes disabled, the Where drops the line keyed by the old name.
                        // With them enabled, every line is kept so the loop below can replace that
                        // line.
                        string[] logginsS = loggins.Split('\n').Where(loggin => password_box.IsEnabled || loggin.Split(';')[0] != old_prename.ToLower().Replace("ö", "oe").Replace("ä", "ae").Replace("ü", "ue") + "." + old_name.ToLower().Replace("ö", "oe").Replace("ä", "ae").Replace("ü", "ue")).ToArray();

                        StreamWriter loggin_writer = new StreamWriter(path_1 + "/admin.area", false, Encoding.GetEncoding(1252));
                        bool done = false;

                        for (int j = 0; j < logginsS.Count(); j++)
                        {

                            // The line keyed by the old name is replaced by the new key and the
                            // current password, which carries a rename over into the login file.
                            if (old_prename.ToLower().Replace("ö", "oe").Replace("ä", "ae").Replace("ü", "ue") + "." + old_name.ToLower().Replace("ö", "oe").Replace("ä", "ae").Replace("ü", "ue") == logginsS[j].Split(';')[0])
                            {
                                logginsS[j] = prename_text.Text.ToLower().Replace("ö", "oe").Replace("ä", "ae").Replace("ü", "ue") + "." + name_text.Text.ToLower().Replace("ö", "oe").Replace("ä", "ae").Replace("ü", "ue") + ";" + password_box.Password + ";";
                                done = true;
                            }
                            // Empty elements are skipped. Every element except the array's last is
                            // followed by a single newline.
                            if (logginsS[j] != "" && logginsS[j] != "\n")
                            { 
                                if (j < logginsS.Count() - 1)
                                {
                                    loggin_writer.Write(logginsS[j].Replace("\n", "") + "\n");
                                }
                                else
                                {
                                    loggin_writer.Write(logginsS[j].Replace("\n", ""));
                                }
                            }
                        }
                        // No line matched the old key, so a new entry is appended on a fresh line,
                        // as happens for a person who had no login yet.
                        if (!done && password_box.IsEnabled)
                        {
                            loggin_writer.Write("\n" + prename_text.Text.ToLower().Replace("ö", "oe").Replace("ä", "ae").Replace("ü", "ue") + "." + name_text.Text.ToLower().Replace("ö", "oe").Replace("ä", "ae").Replace("ü", "ue") + ";" + password_box.Password + ";");
                        }

                        loggin_writer.Close();
                    }
                    Close();
                    return;
                }
                else
                {
                    error_text.Text = "Passwort stimmt nicht überein";
                }
            }
            else
            {
                error_text.Text = "Bitte alle Felder ausfüllen";
            }
        }

        private void Abort_button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Delete_button_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Verkündiger wirklich löschen?", "löschen?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                // Only the record file is deleted; admin.area is not touched.
                File.Delete(path + "/" + old_prename + "_" + old_name + ".area");
                Close();
            }
        }
    }
}
