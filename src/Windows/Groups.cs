/*
 * Edits the gruppa table in an editable grid. Adding first inserts a row with an empty name and
 * rebinds the grid; editing only remembers the selected row. The private addoredit field records
 * which of the two happened last. The Enter key in the grid then writes the typed name back: after
 * an add it updates or removes the last row, and after an edit it updates the remembered row.
 * Deleting asks for confirmation and then rebinds the grid.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MySql.Data.MySqlClient;

namespace timetable.Windows
{
    /// <summary>
    /// Логика взаимодействия для Groups.xaml
    /// </summary>
    public partial class Groups : Window
    {
        public Groups()
        {
            InitializeComponent();
        }

        private void Groups_OnLoaded(object sender, RoutedEventArgs e)
        {
            dataGroup.ItemsSource = Print.PrintTable("gruppa").DefaultView;
            if (dataGroup.Items.Count > 0)
                dataGroup.SelectedItem = dataGroup.Items[0];
        }

        /// <summary>
        /// 0 means neither add nor edit has been clicked, 1 means add and 2 means edit. No shown
        /// code sets it back to 0, so every later Enter repeats the action of the last mode.
        /// </summary>
        private int addoredit = 0;
        #region Кнопки
        private void add_Click(object sender, RoutedEventArgs e)
        {
            dataGroup.CanUserAddRows = true;
            if (dataGroup.Items.Count > 0)
            {
                // The grid's first visual child is taken to be a Decorator that wraps a
                // ScrollViewer; if either type test fails, scrolling is skipped. Scrolling runs
                // before the insert, so it reaches the end of the old rows.
                if (VisualTreeHelper.GetChild(dataGroup, 0) is Decorator border)
                    if (border.Child is ScrollViewer scroll)
                        scroll.ScrollToEnd();
            }

            // The row is stored at once with an empty name; the Enter handler later fills in the
            // name or deletes the row by its id.
            MySqlCommand command = new MySqlCommand("INSERT INTO gruppa(name) VALUES ('')", DB.conn);
            MySqlDataReader read = command.ExecuteReader();
            read.Close();
            dataGroup.ItemsSource = Print.PrintTable("gruppa").DefaultView;
            dataGroup.CanUserAddRows = false;
            addoredit = 1;
        }

        #region Изменение и добавление в таблицу

        DataRowView editRow;

        private void dataGroup_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (System.Windows.Input.Key.Return == e.Key)
            {
                if (addoredit == 1)
                {
                    MySqlCommand command;
                    MySqlDataReader read;
                    // The last grid item is taken as the row that add_Click inserted; a name still
                    // empty when Enter is pressed deletes that row from the database.
                    var row = dataGroup.Items[dataGroup.Items.Count - 1] as DataRowView;
                    if (row["name"].ToString() != "")
                    {
                        command = new MySqlCommand("UPDATE gruppa SET name = @name WHERE id = @id", DB.conn);
                        command.Parameters.AddWithValue("@name", row["name"]);
                        command.Parameters.AddWithValue("@id", row["id"]);
                        read = command.ExecuteReader();
                        read.Close();
                    }
                    else
                    {
                        command = new MySqlCommand("DELETE FROM gruppa WHERE id = @id", DB.conn);
                        command.Parameters.AddWithValue("@id", row["id"]);
                        read = command.ExecuteReader();
                        read.Close();
                    }
                }
                else
                if (addoredit == 2)
                {
                    // An empty name is not written, so the database keeps the old name.
                    if (editRow["name"].ToString() != "")
                    {
                        MySqlCommand command = new MySqlCommand("UPDATE gruppa SET name = @name WHERE id = @id", DB.conn);
                        command.Parameters.AddWithValue("@name", editRow["name"]);
                        command.Parameters.AddWithValue("@id", editRow["id"]);
                        MySqlDataReader read = command.ExecuteReader();
                        read.Close();
                    }
                }
            }

        }
        #endregion

        private void delete_Click(object sender, RoutedEventArgs e)
        {
            if (dataGroup.SelectedItem != null)
            {
                if (MessageBox.Show("Yдалить запись?", "Удаление", MessageBoxButton.OKCancel, MessageBoxImage.Hand) ==
                    MessageBoxResult.OK)
                {
                    var row = dataGroup.SelectedItem as DataRowView;
                    MySqlCommand command =
                        new MySqlCommand("DELETE FROM gruppa WHERE id = @id", DB.conn);
                    command.Parameters.AddWithValue("@id", row["id"]);
                    MySqlDataReader read = command.ExecuteReader();
                    read.Close();
                    dataGroup.ItemsSource = Print.PrintTable("gruppa").DefaultView;
                }
            }
        }

        private void edit_Click(object sender, RoutedEventArgs e)
        {
            if (dataGroup.SelectedItem != null)
            {
                // The row view is kept from the moment of the click, and the cell edits made in
                // the grid afterwards are read from it when Enter is pressed.
                editRow = dataGroup.Items[dataGroup.SelectedIndex] as DataRowView;
                addoredit = 2;
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

    }
}
