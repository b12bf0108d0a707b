/*
 * Dialog that creates a proclaimer file, and for roles with a password, a login entry. The
 * proclaimer file holds one line: first name;last name;e-mail;rights. The list of assign
 * suggestions reads its first four fields. A login entry is added to admin.area in the user data
 * folder only when the password fields are enabled and filled.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Area_Manager
{
    /// <summary>
    /// Interaction logic for create_proclaimer.xaml
    /// </summary>
    public partial class create_proclaimer : Window
    {
        private string path = "/Users/" + Environment.UserName + "/Area Manager/proclaimer data";
        private string path_1 = "/Users/" + Environment.UserName + "/Area Manager/user data/loggin";
        public create_proclaimer()
        {
            // The combo box can raise SelectionChanged during InitializeComponent, before the
            // password controls exist. ready makes the handler skip those calls.
            ready = false;
            InitializeComponent();
            ready = true;
            
        }
        private bool ready;
        private void Right_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 is a role without a password, so the password fields are hidden and
            // disabled.
            if (right_combobox.SelectedIndex == 0 && ready)
            {
                password_box.Visibility = Visibility.Hidden;
                password_confirm_box.Visibility = Visibility.Hidden;
                password_confirm_label.Visibility = Visibility.Hidden;
                password_label.Visibility = Visibility.Hidden;
                password_box.IsEnabled = false;
                password_confirm_box.IsEnabled = false;
            }
            else if(ready)
            {
                password_box.IsEnabled = true;
                password_confirm_box.IsEnabled = true;
                password_box.Visibility = Visibility.Visible;
                password_confirm_box.Visibility = Visibility.Visible;
                password_confirm_label.Visibility = Visibility.Visible;
                password_label.Visibility = Visibility.Visible;
            }
        }

        private void Create_button_Click(object sender, RoutedEventArgs e)
        {
            if (prename_text.Text != "" && name_text.Text != "")
            {
                // The file name comes from the two names, so a second proclaimer with the same
                // names is refused.
                if(File.Exists(path + "/" + prename_text.Text + "_" + name_text.Text + ".area"))
                {
                    error_text.Text = "Dieser Verkündiger existiert bereits";
                }
                else if (password_box.Password == password_confirm_box.Password || !password_box.IsEnabled)
                {
                    var write = new StreamWriter(path + "/" + prename_text.Text + "_" + name_text.Text + ".area", false, Encoding.GetEncoding(1252));
                    write.Write(prename_text.Text + ";" + name_text.Text + ";" + e_mail_text.Text + ";" + right_combobox.Text + ";\n");
                    write.Close();
                    if(password_box.IsEnabled && password_box.Password != "")
                    {
                        // Rewrites the old content followed by a line break, then adds the new
                        // entry after it.
                        var read = new StreamReader(path_1 + "/admin.area", Encoding.GetEncoding(1252));
                        string prew_Content = read.ReadToEnd();
                        read.Close();
                        var write_1 = new StreamWriter(path_1 + "/admin.area", false, Encoding.GetEncoding(1252));
                        write_1.WriteLine(prew_Content);
                        // The login name is first.last in lower case, with ö, ä and ü written out,
                        // so "Äx" and "Üy" give "aex.uey". Upper-case umlauts are covered because
                        // ToLower runs first.
                        write_1.Write(prename_text.Text.ToLower().Replace("ö", "oe").Replace("ä", "ae").Replace("ü", "ue") + "." + name_text.Text.ToLower().Replace("ö", "oe").Replace("ä", "ae").Replace("ü", "ue") + ";" +
                            password_box.Password + ";");
                        write_1.Close();
                    }
                    Close();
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
    }
}
