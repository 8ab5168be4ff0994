/*
 * Lists teachers with a combined FIO column and filters them by the start of the first name typed
 * into Search. While Search is unfocused it shows a gray "Поиск:" placeholder.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MySql.Data.MySqlClient;

namespace timetable.Windows
{
    /// <summary>
    /// Логика взаимодействия для Teacher.xaml
    /// </summary>
    public partial class Teacher : Window
    {
        /// <summary>
        /// Shared by the load and search handlers; each query replaces both.
        /// </summary>
        MySqlCommand comm; MySqlDataReader read;
        public Teacher()
        {
            InitializeComponent();
        }

        private void Search_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Clearing the text here raises Search_TextChanged with an empty string, whose pattern
            // "%" lists every teacher with a non-null first name.
            Search.Text = "";
            Search.Foreground = Brushes.Black;
        }

        private void Search_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Search.Text = "Поиск:";
            Search.Foreground = Brushes.Gray;
        }

        private void Teacher_OnLoaded(object sender, RoutedEventArgs e)
        {
            comm = new MySqlCommand("SELECT *, CONCAT(first_name, ' ', middle_name, ' ', last_name) AS FIO FROM teacher", DB.conn);
            read = comm.ExecuteReader();
            DataTable t = new DataTable();
            t.Load(read);
            dataTeacher.ItemsSource = t.DefaultView;
            read.Close();
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The placeholder text is skipped so that restoring it on focus loss runs no search;
            // typing "Ив" searches with first_name LIKE "Ив%".
            if (Search.Text != "Поиск:")
            {
                comm = new MySqlCommand("SELECT *, CONCAT(first_name, ' ', middle_name, ' ', last_name) AS FIO FROM teacher WHERE first_name LIKE @search;", DB.conn);
                comm.Parameters.AddWithValue("@search", Search.Text + "%");
                read = comm.ExecuteReader();
                DataTable t = new DataTable();
                t.Load(read);
                dataTeacher.ItemsSource = t.DefaultView;
            }
        }

        private void exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
