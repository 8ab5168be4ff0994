/*
 * Lets an administrator create or change one replacement row in tabletime_change, which stores two
 * teachers, Who and Whom. Before showing the window, the caller sets id, idday and main and calls
 * PrintTable to fill the lists. Save_Click checks six inputs and then INSERTs when id is 0 or
 * UPDATEs that row otherwise. It then reloads main's grid for idday and closes. Cabinet, group and
 * both teachers are saved by the id column of their selected rows, and the subgroup comes from
 * three radio buttons through RadioB.
 */
using MySql.Data.MySqlClient;
using System.Data;
using System.Windows;

namespace timetable.WindowsAdd
{
    public partial class ttChangeAdd : Window
    {
        /// <summary>
        /// Key of the replacement being edited; 0 means a new row is inserted.
        /// </summary>
        public int id;
        /// <summary>
        /// Day stored with new rows and used for the refresh; edits keep the row's existing day.
        /// </summary>
        public int idday;
        /// <summary>
        /// Window whose dataRasp grid is refilled after each save; it must be assigned before
        /// saving.
        /// </summary>
        public MainWindow main;
        public ttChangeAdd()
        {
            InitializeComponent();
        }

        public void PrintTable()
        {
            // Periods 1 to 8 are added as items, so calling this twice would list them twice.
            for (int i = 1; i <= 8; i++)
                Para.Items.Add(i);
            Group.ItemsSource = Print.PrintTable("gruppa").DefaultView;
            Cab.ItemsSource = Print.PrintTable("office").DefaultView;
            // Both teacher lists are bound to the view of this one table, and each shows the
            // joined FIO name while keeping id for saving.
            MySqlCommand cmd = new MySqlCommand("Select id, CONCAT(first_name, ' ', middle_name, ' ', last_name) as FIO from teacher", DB.conn);
           MySqlDataReader reader = cmd.ExecuteReader();
            DataTable dt = new DataTable();
            dt.Load(reader);
            Who.ItemsSource = dt.DefaultView;
            Whom.ItemsSource = dt.DefaultView;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            MySqlCommand cmd;
            MySqlDataReader reader;
            if (id == 0)
            {
                // Every list needs a selection and the subject text must be non-empty; the
                // subgroup needs no check because RadioB always returns a value.
                if (Para.SelectedItem != null & Cab.SelectedItem != null & Disc.Text!=""& Group.SelectedItem!= null& Who.SelectedItem!= null& Whom.SelectedItem != null)
                {
                    // Selections are DataRowView rows, and their id columns become the keys for
                    // cabinet, group and both teachers.
                    DataRowView cabRow = Cab.SelectedItem as DataRowView;
                    DataRowView groupRow = Group.SelectedItem as DataRowView;
                    DataRowView whoRow = Who.SelectedItem as DataRowView;
                    DataRowView whomRow = Whom.SelectedItem as DataRowView;

                    cmd = new MySqlCommand("INSERT INTO tabletime_change(para, gruppa, disciplina, cabinet, day, who_teacher, whom_teacher, subgroup) VALUES " +
                        "(@para, @gruppa, @disciplina, @cabinet, @day, @who_teacher, @whom_teacher, @subgroup)", DB.conn);
                    cmd.Parameters.AddWithValue("@para", Para.Text);
                    cmd.Parameters.AddWithValue("@gruppa", groupRow["id"]);
                    cmd.Parameters.AddWithValue("@disciplina", Disc.Text);
                    cmd.Parameters.AddWithValue("@cabinet", cabRow["id"]);
                    cmd.Parameters.AddWithValue("@day", idday);
                    cmd.Parameters.AddWithValue("@who_teacher", whoRow["id"]);
                    cmd.Parameters.AddWithValue("@whom_teacher", whomRow["id"]);
                    cmd.Parameters.AddWithValue("@subgroup", RadioB());
                    // Closing the reader right away frees DB.conn for the Rasp query used in the
                    // refresh.
                    reader = cmd.ExecuteReader();
                    reader.Close();
                    main.dataRasp.ItemsSource = main.Rasp(idday).DefaultView;
                    Close();
                }
                else
                    MessageBox.Show("Заполните данные!");
                }
            else if(id != 0)
            {
                if (Para.SelectedItem != null & Cab.SelectedItem != null & Disc.Text != "" & Group.SelectedItem != null & Who.SelectedItem != null & Whom.SelectedItem != null)
                {
                    DataRowView cabRow = Cab.SelectedItem as DataRowView;
                    DataRowView groupRow = Group.SelectedItem as DataRowView;
                    DataRowView whoRow = Who.SelectedItem as DataRowView;
                    DataRowView whomRow = Whom.SelectedItem as DataRowView;

                    // Day is not in the SET list, so an edited replacement stays on the day it was
                    // first saved with.
                    cmd = new MySqlCommand("UPDATE tabletime_change SET para = @para, gruppa = @gruppa, disciplina = @disciplina, cabinet = @cabinet,"+
                        " who_teacher = @who_teacher, whom_teacher = @whom_teacher, subgroup = @subgroup where id = @id", DB.conn);
                    cmd.Parameters.AddWithValue("@para", Para.Text);
                    cmd.Parameters.AddWithValue("@gruppa", groupRow["id"]);
                    cmd.Parameters.AddWithValue("@disciplina", Disc.Text);
                    cmd.Parameters.AddWithValue("@cabinet", cabRow["id"]);
                    cmd.Parameters.AddWithValue("@who_teacher", whoRow["id"]);
                    cmd.Parameters.AddWithValue("@whom_teacher", whomRow["id"]);
                    cmd.Parameters.AddWithValue("@subgroup", RadioB());
                    cmd.Parameters.AddWithValue("@id", id);
                    reader = cmd.ExecuteReader();
                    reader.Close();
                    main.dataRasp.ItemsSource = main.Rasp(idday).DefaultView;
                    Close();
                }
                else
                    MessageBox.Show("Заполните данные!");
            }
        }
        /// <summary>
        /// Maps the checked button to a subgroup string: p2 gives "1", p3 gives "2", and p1 or no
        /// choice at all gives "0".
        /// </summary>
        public string RadioB()
        {
            if (p2.IsChecked == true)
                return "1";
            else if (p3.IsChecked == true)
                return "2";
            else
                return "0";
        }
        /// <summary>
        /// Closes without writing anything, so the grid is left as it was.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
