/*
 * Runs a WPF window that keeps a group's money contributions in the SQLite file database.db3,
 * found by a relative path from the working directory. The flow is: store the group size in
 * NoOfUsers, enter that many names into Users, then record payments, which raise each member's
 * running Amount_Paid and append a history row to UserDetails. At startup the constructor checks
 * the file and tables and shows one of three canvases: size entry, name entry or home. Each
 * handler opens and closes its own connection, so the only shared state is the file, the count
 * field and which canvases are visible.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;
using System.Data.SQLite;
using System.Xml;
using System.Reflection;

namespace MoneyContribution
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The order matters: check_no_of_user picks a canvas from whether Users exists, then
        /// check_number_of_user can override that choice after comparing the stored size with the
        /// stored names, and only then is the member list bound.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            
            check();
            check_no_of_user();
            check_number_of_user();
            btn_go_to_home.Visibility = Visibility.Hidden;
            bind_user_names();
        }

        /// <summary>
        /// Names added through btn_add_Click in this run of the window; it starts at 0 on every
        /// launch and is compared with the latest stored group size.
        /// </summary>
        int count=0;

        public void Calculate_Total_Money_of_Individual()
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
                            if (TableExists("Users", conn) == true)
                            {
                                cmd.CommandText = "select Amount_Paid FROM Users where Name=";

                                cmd.ExecuteNonQuery();
                                SQLiteDataAdapter dA = new SQLiteDataAdapter();
                                dA.SelectCommand = cmd;
                                DataTable dt = new DataTable();
                                dA.Fill(dt);
                                int rows = dt.Rows.Count;

                            }
                            conn.Close();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Compares the latest group size in NoOfUsers with the number of rows in Users. With more
        /// size than names, Users is dropped and every name is asked for again; with equal counts,
        /// home is shown. With fewer size than names, or with no Users table, the visible canvas is
        /// left as it was. Errors, such as a missing NoOfUsers table, are shown in a message box.
        /// </summary>
        public void check_number_of_user()
        {
            try
            {
                int no_of_users=0;
                int no_of_names = 0;
                if (File.Exists("database.db3"))
                {
                    using (var conn = new SQLiteConnection("data source=database.db3"))
                    {
                        using (var cmd = new SQLiteCommand(conn))
                        {
                            conn.Open();
                            cmd.CommandText = "SELECT CASE WHEN Users = 'name' THEN 1 ELSE 0 END FROM sqlite_master WHERE Users = 'name' AND type = 'table'";

                            cmd.CommandText = "select noOfUser FROM sqlite_master WHERE type='table' AND name='NoOfUsers' ORDER BY ID DESC LIMIT 1";
                            // Only this last command text is run: ORDER BY ID DESC LIMIT 1 takes
                            // the newest saved size, so a later save replaces an earlier one.
                            cmd.CommandText = "select noOfUser FROM NoOfUsers ORDER BY ID DESC LIMIT 1";
                            cmd.ExecuteNonQuery();
                            SQLiteDataAdapter dA = new SQLiteDataAdapter();
                            dA.SelectCommand = cmd;
                            DataTable dt = new DataTable();
                            dA.Fill(dt);
                            // With no saved size, no_of_users stays 0, so neither branch below can
                            // fire unless Users is empty as well.
                            if (dt.Rows.Count > 0)
                            {
                                no_of_users = Convert.ToInt32(dt.Rows[0].ItemArray[0].ToString());
                            }
                            if (TableExists("Users", conn) == true)
                            {
                                cmd.CommandText = "SELECT Name FROM Users";
                                cmd.ExecuteNonQuery();
                                SQLiteDataReader dr = cmd.ExecuteReader();
                                // Counts rows one by one through the reader; the reader is closed
                                // before cmd runs the next statement on the same connection.
                                while (dr.Read())
                                {
                                    no_of_names = no_of_names + 1;
                                }
                                dr.Close();
                                // Example: stored size 4 with 2 names present, so Users is
                                // dropped, runFirst prompts for the 1st user, and all 4 names must
                                // be entered again while count starts from 0.
                                if (no_of_users>no_of_names)
                                {
                                    string sql = "drop table if exists Users";

                                    cmd.CommandText = sql;
                                    cmd.ExecuteNonQuery();
                                    lbl_less_user.Content = "Please enter name of every users again!";
                                    runFirst();
                                    canvas_no_user.Visibility = Visibility.Visible;
                                    canvas_home.Visibility = Visibility.Hidden;
                                    canvas_number_of_users.Visibility = Visibility.Hidden;
                                }
                                if (no_of_users==no_of_names)
                                {
                                    bind_user_names();
                                    canvas_home.Visibility = Visibility.Visible;
                                    canvas_no_user.Visibility = Visibility.Hidden;
                                    canvas_number_of_users.Visibility = Visibility.Hidden;
                                }
                            }
                            conn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Looks the name up in sqlite_master through a parameter and returns true when at least
        /// one table row matches; the caller must pass a connection that is already open.
        /// </summary>
        public static bool TableExists(string tableName, SQLiteConnection connection)
        {
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.Connection = connection;
                cmd.CommandText = "SELECT COUNT(*) AS QtRecords FROM sqlite_master WHERE type = 'table' AND name = @name";
                cmd.Parameters.AddWithValue("@name", tableName);

                if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Chooses the first canvas at startup: with the file and a Users table, home is shown;
        /// with the file but no Users table, name entry is shown. Any exception is ignored.
        /// </summary>
        public void check_no_of_user()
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
                            cmd.CommandText = "SELECT Name FROM sqlite_master WHERE type='table' AND name='Users'";
                            cmd.ExecuteNonQuery();
                            SQLiteDataAdapter dA = new SQLiteDataAdapter();
                            dA.SelectCommand = cmd;
                            DataTable dt = new DataTable();
                            dA.Fill(dt);
                            if (dt.Rows.Count > 0)
                            {
                                canvas_home.Visibility = Visibility.Visible;
                                canvas_no_user.Visibility = Visibility.Hidden;
                                canvas_number_of_users.Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                runFirst();
                                canvas_home.Visibility = Visibility.Hidden;
                                canvas_no_user.Visibility = Visibility.Visible;
                                canvas_number_of_users.Visibility = Visibility.Hidden;
                            }

                        }
                    }
                }
                else
                {
                    // With no database yet, only the size-entry canvas is made visible; the others
                    // keep their visibility from the XAML.
                    canvas_number_of_users.Visibility = Visibility.Visible;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Puts the name-entry canvas into its first step using the newest stored size. If
        /// NoOfUsers has no rows, nothing changes; a missing table ends in a message box.
        /// </summary>
        public void runFirst()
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

                            cmd.CommandText = "SELECT noOfUser FROM NoOfUsers ORDER BY ID DESC LIMIT 1";
                            cmd.ExecuteNonQuery();
                            SQLiteDataAdapter dA = new SQLiteDataAdapter();
                            dA.SelectCommand = cmd;
                            DataTable dt = new DataTable();
                            dA.Fill(dt);
                            if (dt.Rows.Count > 0)
                            {
                                string No_of_Users = dt.Rows[0].ItemArray[0].ToString();
                                lbl_show_number_of_users.Content = "Enter " + No_of_Users + " user names!";
                                canvas_no_user.Visibility = Visibility.Visible;
                                canvas_number_of_users.Visibility = Visibility.Hidden;
                                // Resets the prompt to the first user, but count is not reset
                                // here.
                                lbl_enter_name_of_users.Content = "Enter name of 1st user";
                            }
                            conn.Close();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Shows home when Users has at least one row. When the file is missing it asks for the
        /// group size, and runFirst changes nothing there because it needs the file. Exceptions are
        /// ignored.
        /// </summary>
        public void retrieve()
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
                            cmd.CommandText = "SELECT Name FROM Users";
                            cmd.ExecuteNonQuery();
                            SQLiteDataAdapter dA = new SQLiteDataAdapter();
                            dA.SelectCommand = cmd;
                            DataTable dt = new DataTable();
                            dA.Fill(dt);
                            if (dt.Rows.Count > 0)
                            {
                                canvas_home.Visibility = Visibility.Visible;
                                canvas_no_user.Visibility = Visibility.Hidden;
                                canvas_number_of_users.Visibility = Visibility.Hidden;
                            }
                        }
                    }
                }
                else
                {
                    runFirst();
                    canvas_number_of_users.Visibility = Visibility.Visible;
                    canvas_no_user.Visibility = Visibility.Hidden;
                    canvas_home.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lets only text that parses as an int stay in the box: when the new text fails to parse,
        /// the characters of the first change are cut out again.
        /// </summary>
        private void txt_no_of_users_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox _TextBox = sender as TextBox;
                int x = -1;
                // Example: "12" plus a typed "a" gives "12a", which fails, so Remove(2, 1)
                // restores "12" and the nested TextChanged then parses cleanly. An empty box also
                // fails to parse, but its change adds 0 characters, so clearing stays possible,
                // and a digit that pushes the value past int range is removed.
                if (!int.TryParse(_TextBox.Text, out x))
                {
                    TextChange textChange = e.Changes.ElementAt(0);
                    int iAddedLength = textChange.AddedLength;
                    int iOffset = textChange.Offset;
                    _TextBox.Text = _TextBox.Text.Remove(iOffset, iAddedLength);
                }
            }
            catch (Exception)
            {
            }
        }

        private void txt_no_of_users_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
          
        }

        /// <summary>
        /// Saves the group size and moves on to name entry. It creates database.db3 and the
        /// NoOfUsers table when they are missing, and a failure is shown in lbl_message.
        /// </summary>
        private void btn_Save_No_Of_Users_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                #region Create No of Users Table

                string sql = @"CREATE TABLE IF NOT EXISTS [NoOfUsers] (
                          [ID] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
                          
                          [noOfUser] numeric(10) NULL
                          )";

                #endregion

                // An empty box, 0 or a negative size would never let btn_add_Click lock the input,
                // so nothing is saved and the size is asked for again.
                int no_of_users = 0;
                if (!int.TryParse(txt_no_of_users.Text, out no_of_users) || no_of_users < 1)
                {
                    lbl_message.Content = "Please enter number of users!";
                }
                else if (File.Exists("database.db3"))
                {
                    using (var conn = new SQLiteConnection("data source=database.db3"))
                    {
                        using (var cmd = new SQLiteCommand(conn))
                        {
                            conn.Open();
                            cmd.CommandText = sql;
                            cmd.ExecuteNonQuery();
                            // Each save appends a new row rather than updating one; every reader
                            // takes the highest ID, so the newest size counts.
                            cmd.CommandText = "insert into NoOfUsers (noOfUser) values(@noOfUser)";
                            // The box text goes in as a string; the numeric column affinity stores
                            // text such as "3" as the number 3.
                            cmd.Parameters.AddWithValue("@noOfUser", txt_no_of_users.Text);
                            cmd.ExecuteNonQuery();
                            lbl_message.Content = "";
                            txt_no_of_users.Text = "";
                            canvas_number_of_users.Visibility = Visibility.Hidden;
                            canvas_no_user.Visibility = Visibility.Visible;
                            conn.Close();
                        }
                    }
                }
                else
                {
                    // Only this branch creates the file; the branch above relies on it already
                    // existing.
                    SQLiteConnection.CreateFile("database.db3");
                    using (var conn = new SQLiteConnection("data source=database.db3"))
                    {
                        using (var cmd = new SQLiteCommand(conn))
                        {
                            conn.Open();
                            cmd.CommandText = sql;
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = "insert into NoOfUsers (noOfUser) values(@noOfUser)";
                            cmd.Parameters.AddWithValue("@noOfUser", txt_no_of_users.Text);
                            cmd.ExecuteNonQuery();
                            lbl_message.Content = "";
                            txt_no_of_users.Text = "";
                            canvas_number_of_users.Visibility = Visibility.Hidden;
                            canvas_no_user.Visibility = Visibility.Visible;
                            conn.Close();
                            // Called after the insert and Close so it reads the size just saved
                            // and fills in the "Enter N user names!" label.
                            runFirst();
                        }
                    }

                }
            }
            catch (Exception ex)
            {

                lbl_message.Content = ex.Message;
            }
        }

        /// <summary>
        /// Adds one member name per click. After the stored size is reached, it locks the input and
        /// offers the way to home. A blank or whitespace-only name is refused before count moves.
        /// </summary>
        private void btn_add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txt_add_name.Text.Trim() == "")
                {
                    MessageBox.Show("Please enter a name!");
                }
                else
                {
                    // count rises before the database is touched, so it counts attempts that got
                    // past the blank check.
                    count = count + 1;

                    if (File.Exists("database.db3"))
                    {
                        using (var conn = new SQLiteConnection("data source=database.db3"))
                        {
                            using (var cmd = new SQLiteCommand(conn))
                            {
                                conn.Open();


                                cmd.CommandText = "SELECT noOfUser FROM NoOfUsers ORDER BY ID DESC LIMIT 1";
                                cmd.ExecuteNonQuery();
                                SQLiteDataAdapter dA = new SQLiteDataAdapter();
                                dA.SelectCommand = cmd;
                                DataTable dt = new DataTable();
                                dA.Fill(dt);
                                if (dt.Rows.Count > 0)
                                {
                                    string No_of_Users = dt.Rows[0].ItemArray[0].ToString();

                                    // Sets the prompt for the next name from count + 1: count 1
                                    // gives "2nd", count 2 gives "3rd", and any larger count gives
                                    // a "th" ending.
                                    if (count == 1)
                                    {
                                        lbl_enter_name_of_users.Content = "Enter name of " + (count + 1) + "nd user";
                                    }
                                    else if (count == 2)
                                    {
                                        lbl_enter_name_of_users.Content = "Enter name of " + (count + 1) + "rd user";
                                    }
                                    else if (count == 3)
                                    {
                                        lbl_enter_name_of_users.Content = "Enter name of " + (count + 1) + "th user";
                                    }
                                    else if (count == 4)
                                    {
                                        lbl_enter_name_of_users.Content = "Enter name of " + (count + 1) + "th user";
                                    }
                                    else
                                    {
                                        lbl_enter_name_of_users.Content = "Enter name of " + (count + 1) + "th user";
                                    }
                                    #region Here to save default user name
                                    // Users is first created by the first added name, which is why
                                    // other methods test TableExists("Users") before reading it.
                                    string sql = @"CREATE TABLE IF NOT EXISTS [Users] (
                                                                [ID] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
                                                                [Name] VARCHAR(2048)  NULL,
                                                                [Amount_Paid] INTEGER NULL,
                                                                [Total_Amount] INTEGER NULL,
                                                                [DateTime] VARCHAR(100) NULL
                                                                )";
                                    cmd.CommandText = sql;
                                    cmd.ExecuteNonQuery();
                                    // Every new member starts with Amount_Paid 0, so
                                    // btn_add_money_Click can read a number back for them.
                                    cmd.CommandText = "insert into Users (Name,Amount_Paid) values(@name,'0')";
                                    cmd.Parameters.AddWithValue("@name", txt_add_name.Text.Trim());
                                    cmd.ExecuteNonQuery();
                                    #endregion
                                    txt_add_name.Text = "";
                                    txt_add_name.Focus();
                                    if (count == 1)
                                    {
                                        lbl_message_add.Content = count + " User added!";
                                    }
                                    else
                                    {
                                        lbl_message_add.Content = count + " Users added!";
                                    }
                                    // Only equality is tested. Example: with size 3, the third
                                    // name sets count to 3, shows "3 Users added!", disables the
                                    // box and button, and reveals the home button.
                                    if (count == Convert.ToInt32(No_of_Users))
                                    {
                                        txt_add_name.IsEnabled = false;
                                        btn_add.IsEnabled = false;
                                        btn_go_to_home.Visibility = Visibility.Visible;
                                        btn_go_to_home.FontSize = 18;
                                        btn_go_to_home.Content = "Go to home now!";
                                    }
                                }

                                conn.Close();
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Rebinds the member list before showing home so that the names just entered can be
        /// chosen.
        /// </summary>
        private void btn_go_to_home_Click(object sender, RoutedEventArgs e)
        {
            canvas_no_user.Visibility = Visibility.Hidden;
            canvas_number_of_users.Visibility = Visibility.Hidden;
            bind_user_names();
            canvas_home.Visibility = Visibility.Visible;
        }

        private void menu_exit_Click(object sender, RoutedEventArgs e)
        {
            App.Current.Shutdown();
        }

        /// <summary>
        /// Applies the same int-only filter as the size box, so txt_money holds digits that fit an
        /// int or is empty; here any error is shown instead of ignored.
        /// </summary>
        private void txt_money_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox _TextBox = sender as TextBox;
                int x = -1;
                if (!int.TryParse(_TextBox.Text, out x))
                {
                    TextChange textChange = e.Changes.ElementAt(0);
                    int iAddedLength = textChange.AddedLength;
                    int iOffset = textChange.Offset;
                    _TextBox.Text = _TextBox.Text.Remove(iOffset, iAddedLength);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Binds the window's own dd_user_name through the static overload.
        /// </summary>
        public void bind_user_names()
        {
            bind_user_names(dd_user_name);
        }

        /// <summary>
        /// Lists Name from Users in the given ComboBox. Manage lists its members with it too.
        /// </summary>
        public static void bind_user_names(ComboBox dd_user_name)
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
                            // The list is cleared only when Users exists, so with no table the
                            // items already in the box stay.
                            if (TableExists("Users", conn) == true)
                            {

                                cmd.CommandText = "select Name from Users";
                                cmd.ExecuteNonQuery();
                                SQLiteDataReader dr = cmd.ExecuteReader();
                                dd_user_name.Items.Clear();
                                while (dr.Read())
                                {
                                    // Rows keep table order and duplicate names appear twice; a
                                    // NULL Name reads as DBNull and shows as an empty string.
                                    dd_user_name.Items.Add(dr["Name"].ToString());
                                }
                            }
                            conn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Records one payment: it adds the amount to the chosen member's running total in Users
        /// and appends a row with the payment, the new total and the time to UserDetails, creating
        /// that table on first use. An empty amount or no selection only sets lbl_add_money.
        /// </summary>
        private void btn_add_money_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txt_money.Text == "")
                {
                    lbl_add_money.Content = "Please enter valid amount!";
                }
                else if (dd_user_name.SelectedIndex == -1)
                {
                    lbl_add_money.Content = "Please select a name!";
                }
                else
                {
                    if (File.Exists("database.db3"))
                    {
                        using (var conn = new SQLiteConnection("data source=database.db3"))
                        {
                            using (var cmd = new SQLiteCommand(conn))
                            {
                                int amount_paid=0;
                                conn.Open();
                                cmd.CommandText = "select Amount_Paid from Users where Name=@name";
                                cmd.Parameters.AddWithValue("@name", dd_user_name.SelectedItem.ToString());
                                cmd.ExecuteNonQuery();
                                SQLiteDataAdapter dA = new SQLiteDataAdapter();
                                dA.SelectCommand = cmd;
                                DataTable dt = new DataTable();
                                dA.Fill(dt);
                                if (dt.Rows.Count > 0)
                                {
                                    // Takes the first matching row; a NULL Amount_Paid becomes an
                                    // empty string, Convert.ToInt32 throws, and the message box
                                    // shows the error.
                                    amount_paid = Convert.ToInt32(dt.Rows[0].ItemArray[0].ToString());
                                }
                                // Example: a stored 100 plus an entered 50 gives 150, which is
                                // written back and also logged as Total_Amount.
                                amount_paid = amount_paid + Convert.ToInt32(txt_money.Text);
                                // The @name parameter from the select is still attached, so this
                                // update reuses it and changes every row with that name.
                                cmd.CommandText = "update users set Amount_Paid=@amount_paid where name=@name";
                                cmd.Parameters.AddWithValue("@amount_paid", amount_paid);
                                cmd.ExecuteNonQuery();
                                // Cleared so that adding @name again for the insert does not
                                // duplicate the parameter already present.
                                cmd.Parameters.Clear();
                                string sql = @"CREATE TABLE IF NOT EXISTS [UserDetails] (
                                                                [ID] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
                                                                [Name] VARCHAR(2048)  NULL,
                                                                [Amount_Paid] INTEGER NULL,
                                                                [Total_Amount] INTEGER NULL,
                                                                [DateTime] VARCHAR(100) NULL
                                                                )";
                                cmd.CommandText = sql;
                                cmd.ExecuteNonQuery();
                                cmd.CommandText = "insert into UserDetails (Name,Amount_Paid,Total_Amount,DateTime) values(@name,@amount,@total_amount,@date_time)";
                                cmd.Parameters.AddWithValue("@name", dd_user_name.SelectedItem.ToString());
                                // Amount_Paid in the history holds this single payment, while
                                // Total_Amount holds the running total after it.
                                cmd.Parameters.AddWithValue("@amount", txt_money.Text);
                                cmd.Parameters.AddWithValue("@total_amount", amount_paid);
                                // The time is stored as text in the current culture's format.
                                // btn_show_all_Click orders history by ID, not by this column.
                                cmd.Parameters.AddWithValue("@date_time", DateTime.Now.ToString());
                                cmd.ExecuteNonQuery();
                                lbl_add_money.Content = "Successfully saved!";
                                txt_money.Text = "";
                                dd_user_name.SelectedIndex = -1;
                                conn.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Shows the group's total and each member's running amount. The total passes through
        /// Total_Money, which is emptied again straight away, so it never holds more than this one
        /// row after the handler ends.
        /// </summary>
        private void btn_show_data_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (File.Exists("database.db3"))
                {
                    using (var conn = new SQLiteConnection("data source=database.db3"))
                    {
                        using (var cmd = new SQLiteCommand(conn))
                        {
                            int amount_paid = 0;
                            conn.Open();
                            // SUM always returns one row; with no rows in Users its value is NULL,
                            // which becomes an empty string, so Convert.ToInt32 throws and the
                            // message box shows the error.
                            cmd.CommandText = "select sum(Amount_Paid) from Users";
                            cmd.ExecuteNonQuery();
                            SQLiteDataAdapter dA = new SQLiteDataAdapter();
                            dA.SelectCommand = cmd;
                            DataTable dt = new DataTable();
                            dA.Fill(dt);
                            if (dt.Rows.Count > 0)
                            {
                                amount_paid = Convert.ToInt32(dt.Rows[0].ItemArray[0].ToString());
                            }
                            #region show total money and delete
                            string sql = @"CREATE TABLE IF NOT EXISTS [Total_Money] (
                                                                [ID] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
                                                                [Total_Amount] INTEGER NULL,
                                                                [DateTime] VARCHAR(100) NULL
                                                                )";
                            cmd.CommandText = sql;
                            cmd.ExecuteNonQuery();
                            // Both values are written as quoted literals, with the time as text in
                            // the current culture's format.
                            cmd.CommandText = "insert into Total_Money(Total_Amount,DateTime) values('" + amount_paid + "','" + DateTime.Now.ToString() + "')";
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = "select Total_Amount from Total_Money";
                            cmd.ExecuteNonQuery();
                            SQLiteDataAdapter dA1 = new SQLiteDataAdapter();
                            dA1.SelectCommand = cmd;
                            DataTable dt1 = new DataTable();
                            dA1.Fill(dt1);
                            if (dt1.Rows.Count > 0)
                            {
                                // The grid is bound to the filled DataTable in memory, so deleting
                                // the rows below does not empty the grid.
                                grd_total_money.ItemsSource = dt1.DefaultView;
                            }

                            cmd.CommandText = "delete from Total_Money";
                            cmd.ExecuteNonQuery();
                            #endregion
                            // Newest members first by ID; if Users is empty, grd_show keeps
                            // whatever it showed before.
                            cmd.CommandText = "select Name,Amount_Paid from users order by ID DESC";
                            cmd.ExecuteNonQuery();
                            SQLiteDataAdapter dA2 = new SQLiteDataAdapter();
                            dA2.SelectCommand = cmd;
                            DataTable dt2 = new DataTable();
                            dA2.Fill(dt2);
                            if (dt2.Rows.Count > 0)
                            {
                                grd_show.ItemsSource = dt2.DefaultView;
                            }
                            conn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void menu_manage_users_Click(object sender, RoutedEventArgs e)
        {
            Manage man = new Manage();
            // ShowDialog returns when Manage closes. dd_user_name is then bound again, so a
            // member added or renamed there can be paid at once.
            man.ShowDialog();
            bind_user_names();
        }
        /// <summary>
        /// Lists the payment history from UserDetails, newest first. Before the first payment the
        /// table is missing, so the query throws and a message box appears while the grid is
        /// already visible.
        /// </summary>
        private void btn_show_all_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (File.Exists("database.db3"))
                {
                    using (var conn = new SQLiteConnection("data source=database.db3"))
                    {
                        using (var cmd = new SQLiteCommand(conn))
                        {
                            grd_show_all.Visibility = Visibility.Visible;
                            conn.Open();
                            cmd.CommandText = "select Name,Amount_Paid,Total_Amount,DateTime from UserDetails order by ID DESC";
                            cmd.ExecuteNonQuery();
                            SQLiteDataAdapter dA2 = new SQLiteDataAdapter();
                            dA2.SelectCommand = cmd;
                            DataTable dt2 = new DataTable();
                            dA2.Fill(dt2);
                            if (dt2.Rows.Count > 0)
                            {
                                grd_show_all.ItemsSource = dt2.DefaultView;
                            }
                            conn.Close();
                        }
                    }
                }
                else
                {
                    grd_show_all.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// This also runs when btn_add_money_Click resets SelectedIndex to -1, so focus returns to
        /// the amount box for the next entry.
        /// </summary>
        private void dd_user_name_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            txt_money.Focus();
        }

        /// <summary>
        /// After a Yes, empties Users and the history tables but keeps NoOfUsers, then leaves one
        /// placeholder member so the list is not empty.
        /// </summary>
        private void menu_delete_data_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Do you want to delete all data?", "Confirmation", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                if (File.Exists("database.db3"))
                {
                    using (var conn = new SQLiteConnection("data source=database.db3"))
                    {
                        using (var cmd = new SQLiteCommand(conn))
                        {
                            conn.Open();
                            cmd.CommandText = "delete from Users";
                            cmd.ExecuteNonQuery();
                            // UserDetails first appears with the first payment and Total_Money with the
                            // first Show Data, so each is emptied only when it exists.
                            if (TableExists("UserDetails", conn) == true)
                            {
                                cmd.CommandText = "delete from UserDetails";
                                cmd.ExecuteNonQuery();
                            }
                            if (TableExists("Total_Money", conn) == true)
                            {
                                cmd.CommandText = "delete from Total_Money";
                                cmd.ExecuteNonQuery();
                            }
                            // The placeholder has a NULL Amount_Paid. Example: with a stored size
                            // of 3, the next startup finds 1 name against 3, drops Users and asks
                            // for all names again; with a size of 1 the counts match and home
                            // shows 'No Data' as the only member.
                            cmd.CommandText = "insert into Users(Name) values('No Data')";
                            cmd.ExecuteNonQuery();
                            // Rebinds so the drop-down shows only the placeholder straight away.
                            bind_user_names();
                            MessageBox.Show("All the data are deleted successfully!");
                            conn.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads an XML document whose root element must be ourfancyapp and turns the text inside a
        /// version element into a Version, then shows the running assembly's version. Any exception
        /// is ignored.
        /// </summary>
        public void check_for_new_version()
        {
            try
            {
                XmlTextReader reader;
                OpenFileDialog dlg = new OpenFileDialog();
                string url = dlg.FileName;
                reader = new XmlTextReader(url);
                // With no resolver, external DTDs and entities are not fetched while reading.
                reader.XmlResolver = null;
                reader.MoveToContent();
                string elementName = "";

                if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "ourfancyapp"))
                {
                    // Walks every node after the root and remembers the latest element name, so a
                    // text node can be matched to the element that encloses it.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                            elementName = reader.Name;
                        else
                        {
                            if ((reader.NodeType == XmlNodeType.Text) && (reader.HasValue))
                            {
                                switch (elementName)
                                {
                                    case "version":
                                        Version webVersion = new Version(reader.Value);
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
                Version currentversion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                MessageBox.Show(currentversion.ToString());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the running assembly's version in a message box; the constructor calls it first,
        /// so this box appears before any database check runs.
        /// </summary>
        public void check()
        {
            Version currentversion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            MessageBox.Show(currentversion.ToString());
        }
    }
}
