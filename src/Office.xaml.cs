/*
 * Grid editor for the office table. Add inserts a blank office row in the database at once,
 * reloads the grid and sets add mode. Edit remembers the selected row and sets edit mode. Pressing
 * Enter in the grid then writes name and comment back with an UPDATE: from the last grid row in
 * add mode, or from the remembered row in edit mode. The mode field starts at 0, so Enter writes
 * nothing until Add or Edit has been clicked, and the mode stays set after a write.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MySql.Data.MySqlClient;

namespace timetable
{
    /// <summary>
    /// Логика взаимодействия для Office.xaml
    /// </summary>
    public partial class Office : Window
    {
        //1-Add, 2-Edit
        int addoredit;
        System.Data.DataRowView view;
        public Office()
        {
            InitializeComponent();
        }

        private void Office_OnLoaded(object sender, RoutedEventArgs e)
        {
            dataOffice.ItemsSource = Print.PrintTable("office").DefaultView;
        }

        private void add_Click(object sender, RoutedEventArgs e)
        {
            dataOffice.CanUserAddRows = true;

            // Reaches the grid's ScrollViewer through its first visual child, a Decorator, and
            // scrolls to the bottom. This happens before the reload below.
            if (dataOffice.Items.Count > 0)
                if (VisualTreeHelper.GetChild(dataOffice, 0) is Decorator border)
                    if (border.Child is ScrollViewer scroll)
                        scroll.ScrollToEnd();

            // From here on the row exists in the table with an empty name and comment, whether or
            // not it is ever filled in.
            var query = new MySqlCommand( "INSERT INTO office(name, comment) VALUES ('', '')", DB.conn);
            MySqlDataReader reader = query.ExecuteReader();
            reader.Close();


            dataOffice.ItemsSource = Print.PrintTable("office").DefaultView;
            dataOffice.CanUserAddRows = false;

            addoredit = 1;
        }

        private void dataOffice_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (Key.Return == e.Key)
            {
                if (addoredit == 1)
                {
                    // Takes the last grid item to be the row that Add inserted.
                    var row = dataOffice.Items[dataOffice.Items.Count - 1] as System.Data.DataRowView;

                    // A row whose name is still empty is not written. Pressing Enter again after
                    // typing a name writes it.
                    if (row["name"].ToString() != "")
                    {
                        var query = new MySqlCommand(
                            "UPDATE office SET name = @name, comment = @comment WHERE id = @id",DB.conn);
                        query.Parameters.AddWithValue("@name", row["name"].ToString());
                        query.Parameters.AddWithValue("@comment", row["comment"].ToString());
                        query.Parameters.AddWithValue("@id", row["id"]);
                        MySqlDataReader reader = query.ExecuteReader();
                        reader.Close();
                    }
                }
                else if (addoredit == 2)
                    if (view["name"].ToString() != "")
                {
                    var query = new MySqlCommand(
                        "UPDATE office SET name = @name, comment = @comment WHERE id = @id",DB.conn);
                    query.Parameters.AddWithValue("@name", view["name"].ToString());
                    query.Parameters.AddWithValue("@comment", view["comment"].ToString());
                    query.Parameters.AddWithValue("@id", view["id"]);
                    MySqlDataReader reader = query.ExecuteReader();
                    reader.Close();
                }

            }
        }

        private void edit_Click(object sender, RoutedEventArgs e)
        {
            if (dataOffice.SelectedItem != null)
            {
                // The remembered row view is what Enter writes later, so in this mode edits made
                // in other rows are not saved.
                view = dataOffice.Items[dataOffice.SelectedIndex] as System.Data.DataRowView;
                addoredit = 2;
            }
        }

        private void delete_Click(object sender, RoutedEventArgs e)
        {
            if (dataOffice.SelectedItem != null)
            {
                var xresult = MessageBox.Show("Yдалить запись?", "Удаление", MessageBoxButton.OKCancel,
                    MessageBoxImage.Hand);
                if (xresult == MessageBoxResult.OK)
                {
                    var rows = dataOffice.SelectedItem as System.Data.DataRowView;

                    var query = new MySqlCommand(
                        "DELETE FROM office WHERE id = @id",DB.conn);
                    query.Parameters.AddWithValue("@id", rows["id"]);
                    MySqlDataReader reader = query.ExecuteReader();
                    reader.Close();

                    // Reloads from the database so the deleted office disappears from the grid.
                    dataOffice.ItemsSource = Print.PrintTable("office").DefaultView;
                }
            }
        }

        private void exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
