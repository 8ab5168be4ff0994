/*
 * Shows the basic timetable in two linked grids: dataDay lists the rows of tabletime_basic_day,
 * and dataRasp lists the lessons of tabletime_basic whose day column equals the selected day's id,
 * joined to office, gruppa and teacher for display names. Choosing a day, choosing a lesson number
 * in Para, or choosing a group in Search and pressing OK runs a query on the shared DB.conn and
 * rebinds dataRasp to a new DataTable. Adding and editing go through the DayAdd and ttBasicAdd
 * dialogs, which get this window in their rasp field. Deletions run here directly and then rebind
 * the affected grid.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using MySql.Data.MySqlClient;
using timetable.WindowsAdd;

namespace timetable.Windows
{
    /// <summary>
    /// Логика взаимодействия для BasicRasp.xaml
    /// </summary>
    public partial class BasicRasp : Window
    {

        public BasicRasp()
        {
            InitializeComponent();
        }

        private void BasicRasp_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Lessons are loaded with Rasp(0) before any day is selected, so they come from the
            // first row of the days table. Setting SelectedIndex afterwards raises
            // dataDay_SelectionChanged when the selection changes, and that handler reloads the
            // lessons by the selected day's id.
            dataDay.ItemsSource = Print.PrintTable("tabletime_basic_day").DefaultView;
            dataRasp.ItemsSource = Rasp(0).DefaultView;
            Search.ItemsSource = Print.PrintTable("gruppa").DefaultView;
            dataDay.SelectedIndex = 0;
        }

        /// <summary>
        /// Вывод основного расписания в зависимости от выбранного дня (0 - вывод первого дня из таблицы дней)
        /// </summary>
        public DataTable Rasp(int id)
        {
            // With id 0 and at least one day row, the day key is the first column of the first row
            // of a freshly loaded days table. Otherwise id itself is the key, but only while a day
            // is selected in dataDay. If neither holds, for example id 0 with an empty days table,
            // the method returns an empty DataTable with no columns. Inner joins drop any lesson
            // whose cabinet, group or teacher has no matching row.
            DataTable tablerasp = new DataTable();
            MySqlCommand command;
            MySqlDataReader read;
            if (id == 0 && Print.PrintTable("tabletime_basic_day").Rows.Count > 0)
            {
                command = new MySqlCommand("SELECT tabletime_basic.id, para, day, type, concat(office.name) as cab, gruppa.name, disciplina, CONCAT(teacher.first_name, ' ', teacher.middle_name, ' ', teacher.last_name) as FIO, subgroup FROM tabletime.tabletime_basic " +
                                                            "JOIN office ON office.id = tabletime_basic.cabinet " +
                                                            "JOIN gruppa ON gruppa.id = tabletime_basic.gruppa " +
                                                            "JOIN teacher ON teacher.id = tabletime_basic.teacher where day = @day", DB.conn);
                // A second PrintTable call loads the days table again here only to read its first
                // cell.
                command.Parameters.AddWithValue("@day", Print.PrintTable("tabletime_basic_day").Rows[0][0]?.ToString());
                read = command.ExecuteReader();
                // Load builds the table's columns from the reader, so the column set follows the
                // SELECT list.
                tablerasp.Load(read);
                read.Close();
            }
            else
            {
                if (dataDay.SelectedItem != null)
                {
                    command = new MySqlCommand("SELECT tabletime_basic.id, para, type, day, concat(office.name) as cab, gruppa.name, disciplina, CONCAT(teacher.first_name, ' ', teacher.middle_name, ' ', teacher.last_name) as FIO, subgroup FROM tabletime.tabletime_basic " +
                                                                "JOIN office ON office.id = tabletime_basic.cabinet " +
                                                                "JOIN gruppa ON gruppa.id = tabletime_basic.gruppa " +
                                                                "JOIN teacher ON teacher.id = tabletime_basic.teacher where day = @day", DB.conn);
                    command.Parameters.AddWithValue("@day", id);
                    read = command.ExecuteReader();
                    tablerasp.Load(read);
                    read.Close();
                }
            }
            return tablerasp;
        }

        //Выгрузка конкретного дня
        private void dataDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dataDay.SelectedItem != null)
            {
                DataRowView row = dataDay.SelectedItem as DataRowView;
                // The cast needs the id column to hold Int32 values; any other type throws
                // InvalidCastException.
                dataRasp.ItemsSource = Rasp((int)row["id"]).DefaultView;
            }
        }

        //Кнопка ОТМЕНА
        private void Otmena_OnClick(object sender, RoutedEventArgs e)
        {
            if (dataDay.SelectedItem != null)
            {
                // Clearing the group choice and reloading the whole day undoes the filter from
                // Ok_OnClick; the Para choice is left as it is.
                Search.SelectedIndex = -1;
                DataRowView row = dataDay.SelectedItem as DataRowView;
                dataRasp.ItemsSource = Rasp((int)row["id"]).DefaultView;
            }
        }

        //Отбор по паре
        private void Para_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dataDay.SelectedItem != null)
            {
                var row = dataDay.SelectedItem as DataRowView;
                // Index 0 of Para shows all lessons of the day. Any other index is used directly
                // as the lesson number, so the item at index 3 filters on para = 3.
                if (Para.SelectedIndex != 0)
                {
                    MySqlCommand command = new MySqlCommand("SELECT tabletime_basic.id, para, day, type, concat(office.name) as cab, gruppa.name, disciplina, CONCAT(teacher.first_name, ' ', teacher.middle_name, ' ', teacher.last_name) as FIO, subgroup FROM tabletime.tabletime_basic " +
                                                            "JOIN office ON office.id = tabletime_basic.cabinet " +
                                                            "JOIN gruppa ON gruppa.id = tabletime_basic.gruppa " +
                                                            "JOIN teacher ON teacher.id = tabletime_basic.teacher where day = @day and para = @para", DB.conn);
                    command.Parameters.AddWithValue("@day", row["id"]);
                    command.Parameters.AddWithValue("@para", Para.SelectedIndex);
                    MySqlDataReader read = command.ExecuteReader();
                    DataTable tablerasp = new DataTable();
                    tablerasp.Load(read);
                    dataRasp.ItemsSource = tablerasp.DefaultView;
                    read.Close();
                }
                else
                    dataRasp.ItemsSource = Rasp((int)row["id"]).DefaultView;
            }
        }


        //Кнопка ОК
        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            // Narrows the selected day's lessons to one group; both a day and a group from Search
            // must be selected, otherwise nothing happens.
            if (Search.SelectedItem != null && dataDay.SelectedItem != null)
            {
                var selectitem = Search.SelectedItem as DataRowView;
                var row = dataDay.SelectedItem as DataRowView;
                MySqlCommand command = new MySqlCommand("SELECT tabletime_basic.id, para, day, type, concat(office.name) as cab, gruppa.name, disciplina, CONCAT(teacher.first_name, ' ', teacher.middle_name, ' ', teacher.last_name) as FIO, subgroup FROM tabletime.tabletime_basic " +
                                                        "JOIN office ON office.id = tabletime_basic.cabinet " +
                                                        "JOIN gruppa ON gruppa.id = tabletime_basic.gruppa " +
                                                        "JOIN teacher ON teacher.id = tabletime_basic.teacher where day = @day and gruppa = @gruppa", DB.conn);
                command.Parameters.AddWithValue("@day", row["id"]);
                // The group is matched by the id column of the Search row, not by its displayed
                // name.
                command.Parameters.AddWithValue("@gruppa", selectitem["id"]);
                MySqlDataReader read = command.ExecuteReader();
                DataTable tablerasp = new DataTable();
                tablerasp.Load(read);
                dataRasp.ItemsSource = tablerasp.DefaultView;
                read.Close();
            }
        }


        #region Кнопки для дней

        private void addDay_Click(object sender, RoutedEventArgs e)
        {
            // DayAdd gets this window so it can rebind dataDay after saving; its id stays 0, which
            // selects its insert branch.
            DayAdd day = new DayAdd();
            day.rasp = this;
            day.ShowDialog();
        }


        private void deleteDay_Click(object sender, RoutedEventArgs e)
        {
            if (dataDay.SelectedItem != null)
            {
                // The delete runs only on the OK button of the confirmation box; Cancel or closing
                // the box leaves the data unchanged.
                if (MessageBox.Show("Yдалить запись?", "Удаление", MessageBoxButton.OKCancel, MessageBoxImage.Hand) ==
                    MessageBoxResult.OK)
                {
                    var row = dataDay.SelectedItem as DataRowView;
                    MySqlCommand command = new MySqlCommand("DELETE FROM tabletime_basic_day WHERE id = @id", DB.conn);
                    command.Parameters.AddWithValue("@id", row["id"]);
                    MySqlDataReader read = command.ExecuteReader();
                    read.Close();
                    // Only the days grid is rebound here; dataRasp keeps showing the lessons it
                    // held before.
                    dataDay.ItemsSource = Print.PrintTable("tabletime_basic_day").DefaultView;
                }
            }
        }


        private void editDay_Click(object sender, RoutedEventArgs e)
        {
            if (dataDay.SelectedItem != null)
            {
                var row = dataDay.SelectedItem as DataRowView;
                DayAdd day = new DayAdd();
                day.rasp = this;
                day.Day.Text = row["day"].ToString();
                // A positive id makes DayAdd update this row instead of inserting a new one.
                day.id = (int)row["id"];
                day.ShowDialog();
            }
        }
        #endregion

        #region Кнопки для основного расписания с таблицей
        private void delete_Click(object sender, RoutedEventArgs e)
        {
            if (dataRasp.SelectedItem != null)
            {
                if (MessageBox.Show("Yдалить запись?", "Удаление", MessageBoxButton.OKCancel, MessageBoxImage.Hand) ==
                    MessageBoxResult.OK)
                {
                    var row = dataRasp.SelectedItem as DataRowView;
                    MySqlCommand command = new MySqlCommand("DELETE FROM tabletime_basic WHERE id = @id", DB.conn);
                    command.Parameters.AddWithValue("@id", row["id"]);
                    MySqlDataReader read = command.ExecuteReader();
                    read.Close();
                    // The refresh takes the day from the deleted row's view, which still holds the
                    // loaded values after the database delete. It reloads the full day, which
                    // drops any Para or group filter.
                    command = new MySqlCommand("SELECT tabletime_basic.id, para, day, type, concat(office.name) as cab, gruppa.name, disciplina, CONCAT(teacher.first_name, ' ', teacher.middle_name, ' ', teacher.last_name) as FIO, subgroup FROM tabletime.tabletime_basic " +
                                               "JOIN office ON office.id = tabletime_basic.cabinet " +
                                               "JOIN gruppa ON gruppa.id = tabletime_basic.gruppa " +
                                              "JOIN teacher ON teacher.id = tabletime_basic.teacher where day = @day", DB.conn);
                    command.Parameters.AddWithValue("@day", row["day"]?.ToString());
                    read = command.ExecuteReader();
                    var rasptable = new DataTable();
                    rasptable.Load(read);
                    read.Close();
                    dataRasp.ItemsSource = rasptable.DefaultView;
                }
            }
        }


        private void add_Click(object sender, RoutedEventArgs e)
        {
            if (dataDay.SelectedItem != null)
            {
                var row = dataDay.SelectedItem as DataRowView;
                ttBasicAdd add = new ttBasicAdd();
                add.rasp = this;
                // The new lesson is tied to the day selected in dataDay.
                add.dayid = (int)row["id"];
                add.PrintTable();
                add.ShowDialog();
            }
        }


        private void edit_Click(object sender, RoutedEventArgs e)
        {
            if (dataRasp.SelectedItem != null)
            {
                var row = dataRasp.SelectedItem as DataRowView;
                ttBasicAdd add = new ttBasicAdd();
                add.rasp = this;
                add.PrintTable();
                // The day comes from the lesson row itself. The dialog fields get display text:
                // Cab gets the office name, Group the group name and Teacher the joined full name.
                add.dayid = (int)row["day"];
                add.id = (int)row["id"];
                add.Cab.Text = row["cab"].ToString();
                add.Type.Text = row["type"].ToString();
                add.Group.Text = row["name"].ToString();
                add.Para.Text = row["para"].ToString();
                add.Podgroup.Text = row["subgroup"].ToString();
                add.Disc.Text = row["disciplina"].ToString();
                add.Teacher.Text = row["FIO"].ToString();
                add.ShowDialog();
            }
        }
        #endregion



        private void exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
