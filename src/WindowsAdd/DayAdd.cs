/*
 * Saves one basic-timetable day. With id 0 or below it inserts the chosen day into
 * tabletime_basic_day, and otherwise it updates the row with that id. It then rebinds the days
 * grid of the BasicRasp window in rasp and closes.
 */
using System.Windows;
using System.Windows.Controls;
using MySql.Data.MySqlClient;
using timetable.Windows;

namespace timetable.WindowsAdd
{
    /// <summary>
    /// Логика взаимодействия для DayAdd.xaml
    /// </summary>
    public partial class DayAdd : Window
    {
        public DayAdd()
        {
            InitializeComponent();
        }

        public int id;
        /// <summary>
        /// Must be set before saving, since both branches rebind rasp.dataDay.
        /// </summary>
        public BasicRasp rasp;
        private void add_Click(object sender, RoutedEventArgs e)
        {
            if (id <= 0)
            {
                // Nothing is saved and the dialog stays open until a day is selected; the stored
                // value is the combo box text, not the item.
                if (Day.SelectedItem != null)
                {
                    MySqlCommand command = new MySqlCommand("Insert INTO tabletime_basic_day(day) VALUES (@day)", DB.conn);
                    command.Parameters.AddWithValue("@day", Day.Text);
                    MySqlDataReader read = command.ExecuteReader();
                    read.Close();
                    rasp.dataDay.ItemsSource = Print.PrintTable("tabletime_basic_day").DefaultView;
                    Close();
                }
            }
            else
            {
                if (Day.SelectedItem != null)
                {
                    MySqlCommand command = new MySqlCommand("UPDATE tabletime_basic_day SET day = @day where id = @id", DB.conn);
                    command.Parameters.AddWithValue("@day", Day.Text);
                    command.Parameters.AddWithValue("@id", id);
                    MySqlDataReader read = command.ExecuteReader();
                    read.Close();                    
                    rasp.dataDay.ItemsSource = Print.PrintTable("tabletime_basic_day").DefaultView;
                    Close();
                }
            }
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
