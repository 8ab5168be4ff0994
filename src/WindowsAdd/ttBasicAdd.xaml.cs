/*
 * Lets an administrator create or change one regular lesson row in tabletime_basic. Before showing
 * the window, the caller sets id, dayid and rasp and calls PrintTable to fill the lists.
 * Save_Click then reads the inputs and runs an INSERT when id is 0 or an UPDATE of that row
 * otherwise, reloads rasp's grid for dayid and closes. Cabinet, group and teacher are stored by
 * the id column of the selected row, while period, type, subgroup and subject are stored as the
 * controls' text.
 */
using MySql.Data.MySqlClient;
using System.Data;
using System.Windows;
using timetable.Windows;

namespace timetable.WindowsAdd
{
    public partial class ttBasicAdd : Window
    {
        /// <summary>
        /// Key of the lesson being edited; 0 selects insert mode, and any other value is the id
        /// matched by the UPDATE.
        /// </summary>
        public int id;
        /// <summary>
        /// Day written into new rows and passed to rasp.Rasp for the refresh; the UPDATE leaves a
        /// row's day unchanged.
        /// </summary>
        public int dayid;
        /// <summary>
        /// Window whose dataRasp grid is refilled after a save; it must be assigned before
        /// Save_Click runs, or the refresh dereferences null.
        /// </summary>
        public BasicRasp rasp;
        public ttBasicAdd()
        {
            InitializeComponent();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (id == 0)
            {
                // All seven inputs must be filled; otherwise nothing is written and the window
                // stays open after the message.
                if (Type.SelectedItem != null & Para.SelectedItem != null & Podgroup.SelectedItem!= null & Disc.Text != ""& Cab.SelectedItem != null& Group.SelectedItem != null& Teacher.SelectedItem != null)
                {
                    // Cab, Teacher and Group are bound to DataViews, so each selection is a
                    // DataRowView whose id column is the foreign key saved.
                    DataRowView cabRow = Cab.SelectedItem as DataRowView;
                    DataRowView teacherRow = Teacher.SelectedItem as DataRowView;
                    DataRowView groupRow = Group.SelectedItem as DataRowView;
                    MySqlCommand cmd = new MySqlCommand("INSERT INTO tabletime_basic(para, day, type, cabinet, gruppa, disciplina, teacher, " +
                    "subgroup) VALUES (@para, @day, @type, @cabinet, @gruppa, @disciplina, @teacher, @subgroup)", DB.conn);
                    // Para.Text is the shown period, so choosing 3 stores "3".
                    cmd.Parameters.AddWithValue("@para", Para.Text);
                    cmd.Parameters.AddWithValue("@day", dayid);
                    cmd.Parameters.AddWithValue("@type", Type.Text);
                    cmd.Parameters.AddWithValue("@cabinet", cabRow["id"]);
                    cmd.Parameters.AddWithValue("@gruppa", groupRow["id"]);
                    cmd.Parameters.AddWithValue("@disciplina", Disc.Text);
                    cmd.Parameters.AddWithValue("@teacher", teacherRow["id"]);
                    cmd.Parameters.AddWithValue("@subgroup", Podgroup.Text);
                    // The reader is closed at once so DB.conn is free for the Rasp query that
                    // follows.
                    MySqlDataReader reader = cmd.ExecuteReader();
                    reader.Close();
                    rasp.dataRasp.ItemsSource = rasp.Rasp(dayid).DefaultView;
                    Close();
                }
                else
                    MessageBox.Show("Заполните данные!");
            }
            else if(id!=0)
            {
                if (Type.SelectedItem != null & Para.SelectedItem != null & Podgroup.SelectedItem != null & Disc.Text != "" & Cab.SelectedItem != null & Group.SelectedItem != null & Teacher.SelectedItem != null)
                {
                    DataRowView cabRow = Cab.SelectedItem as DataRowView;
                    DataRowView teacherRow = Teacher.SelectedItem as DataRowView;
                    DataRowView groupRow = Group.SelectedItem as DataRowView;
                    // Overwrites every column except day with the current inputs, for the row
                    // whose id matches.
                    MySqlCommand cmd = new MySqlCommand("UPDATE tabletime_basic SET para = @para, type = @type, " +
                        "cabinet = @cabinet, gruppa = @gruppa, disciplina = @disciplina, teacher = @teacher, subgroup = "
                         + "@subgroup where id = @id", DB.conn);
                    cmd.Parameters.AddWithValue("@para", Para.Text);
                    cmd.Parameters.AddWithValue("@type", Type.Text);
                    cmd.Parameters.AddWithValue("@cabinet", cabRow["id"]);
                    cmd.Parameters.AddWithValue("@gruppa", groupRow["id"]);
                    cmd.Parameters.AddWithValue("@disciplina", Disc.Text);
                    cmd.Parameters.AddWithValue("@teacher", teacherRow["id"]);
                    cmd.Parameters.AddWithValue("@subgroup", Podgroup.Text);
                    cmd.Parameters.AddWithValue("@id", id);
                    MySqlDataReader reader = cmd.ExecuteReader();
                    reader.Close();
                    rasp.dataRasp.ItemsSource = rasp.Rasp(dayid).DefaultView;
                    Close();
                }
                else
                    MessageBox.Show("Заполните данные!");
            }
        }

        public void PrintTable()
        {
            // Must run before Save_Click, since it fills the lists that the save checks; a second
            // call would add periods 1 to 8 to Para again.
            Cab.ItemsSource = Print.PrintTable("office").DefaultView;
            Group.ItemsSource = Print.PrintTable("gruppa").DefaultView;
            for (int i = 1; i <= 8; i++)
                Para.Items.Add(i);
            // Names are joined as first, middle, last into FIO, the column the list displays,
            // while id stays available for saving.
            MySqlCommand cmd = new MySqlCommand("Select id, CONCAT(first_name, ' ', middle_name, ' ', last_name) as FIO from teacher", DB.conn);
            MySqlDataReader reader = cmd.ExecuteReader();
            DataTable dt = new DataTable();
            dt.Load(reader);
            Teacher.ItemsSource = dt.DefaultView;
        }
    }
}
