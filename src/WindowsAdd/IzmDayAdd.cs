/*
 * Saves one row of tabletime_change_day with a date, a day and a type. An id of 0 inserts a new
 * row, and any other id updates that row. After saving it rebinds the dataDay grid of the
 * MainWindow in main and closes. If a field is left empty it shows a message and stays open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MySql.Data.MySqlClient;
using timetable.Windows;

namespace timetable.WindowsAdd
{
    /// <summary>
    /// Логика взаимодействия для IzmDayAdd.xaml
    /// </summary>
    public partial class IzmDayAdd : Window
    {
        public IzmDayAdd()
        {
            InitializeComponent();
        }

        public int id;
        /// <summary>
        /// Must be set before saving, since both branches rebind main.dataDay.
        /// </summary>
        public MainWindow main;
        private void ok_Click(object sender, RoutedEventArgs e)
        {
            MySqlCommand command;
            MySqlDataReader read;
            if (id == 0)
            {
                // The non-short-circuit & evaluates all three checks, and all three must hold;
                // only the combo box texts are stored.
                if (date.SelectedDate.HasValue &(Day.SelectedItem!=null & Type.SelectedItem !=null))
                {
                    command = new MySqlCommand("INsert Into tabletime_change_day(date_table, day, type) Values (@date, @day, @type)", DB.conn);
                    // The control's string form is parsed back to a DateTime with the current
                    // culture and written as four-digit year, month and day separated by hyphens,
                    // the form MySQL reads as a DATE.
                    command.Parameters.AddWithValue("@date", Convert.ToDateTime(date.ToString()).ToString("yyyy-MM-dd"));
                    command.Parameters.AddWithValue("@day", Day.Text);
                    command.Parameters.AddWithValue("@type", Type.Text);
                    read = command.ExecuteReader();
                    read.Close();
                    main.dataDay.ItemsSource = Print.PrintTable("tabletime_change_day").DefaultView;
                    Close();
                }
                else
                    MessageBox.Show("Заполните данные!");
            }
            else
            {
                if (date.SelectedDate.HasValue & (Day.SelectedItem != null & Type.SelectedItem != null))
                {
                    command = new MySqlCommand("UPDATE tabletime_change_day SET date_table = @date, day = @day, type = @type where id = @id",
                        DB.conn);
                    command.Parameters.AddWithValue("@date", Convert.ToDateTime(date.ToString()).ToString("yyyy-MM-dd"));
                    command.Parameters.AddWithValue("@day", Day.Text);
                    command.Parameters.AddWithValue("@type", Type.Text);
                    command.Parameters.AddWithValue("@id", id);
                    read = command.ExecuteReader();
                    read.Close();
                    main.dataDay.ItemsSource = Print.PrintTable("tabletime_change_day").DefaultView;
                    Close();
                }
                else
                    MessageBox.Show("Заполните данные!");
            }
        }

        /// <summary>
        /// Closes the dialog without saving anything.
        /// </summary>
        private void delete_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
