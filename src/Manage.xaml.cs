using System;
using System.Windows;
using System.IO;
using System.Data.SQLite;

namespace MoneyContribution
{
    /// <summary>
    /// Interaction logic for Manage.xaml: adds, renames and deletes the members in Users.
    /// </summary>
    public partial class Manage : Window
    {
        public Manage()
        {
            InitializeComponent();
            MainWindow.bind_user_names(dd_user_name);
        }

        private void btn_add_Click(object sender, RoutedEventArgs e)
        {
            if (txt_name.Text.Trim() == "")
            {
                lbl_message.Content = "Please enter a name!";
            }
            else
            {
                // Amount_Paid starts as '0', as in MainWindow.btn_add_Click.
                save("insert into Users (Name,Amount_Paid) values(@name,'0')", true);
            }
        }

        private void btn_rename_Click(object sender, RoutedEventArgs e)
        {
            if (txt_name.Text.Trim() == "")
            {
                lbl_message.Content = "Please enter a name!";
            }
            else if (dd_user_name.SelectedIndex == -1)
            {
                lbl_message.Content = "Please select a name!";
            }
            else
            {
                save("update Users set Name=@name where Name=@selected_name", false);
            }
        }

        private void btn_delete_Click(object sender, RoutedEventArgs e)
        {
            if (dd_user_name.SelectedIndex == -1)
            {
                lbl_message.Content = "Please select a name!";
            }
            else
            {
                save("delete from Users where Name=@selected_name", true);
            }
        }

        /// <summary>
        /// Runs sql with @name as the typed name and @selected_name as the chosen member. When
        /// the number of members changes, that number is appended to NoOfUsers as the latest
        /// group size, so that check_number_of_user keeps the members on the next start.
        /// </summary>
        private void save(string sql, bool save_no_of_users)
        {
            try
            {
                if (File.Exists("database.db3"))
                {
                    using (var conn = new SQLiteConnection("data source=database.db3"))
                    {
                        using (var cmd = new SQLiteCommand(conn))
                        {
                            conn.Open();
                            cmd.CommandText = sql;
                            cmd.Parameters.AddWithValue("@name", txt_name.Text.Trim());
                            cmd.Parameters.AddWithValue("@selected_name", Convert.ToString(dd_user_name.SelectedItem));
                            cmd.ExecuteNonQuery();
                            if (save_no_of_users == true)
                            {
                                cmd.CommandText = "insert into NoOfUsers (noOfUser) select count(*) from Users";
                                cmd.ExecuteNonQuery();
                            }
                            lbl_message.Content = "Successfully saved!";
                            txt_name.Text = "";
                            conn.Close();
                        }
                    }
                    MainWindow.bind_user_names(dd_user_name);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
