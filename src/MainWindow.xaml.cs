/*
 * Main window that lists timetable change days in one grid and, for the selected day, that day's
 * changed lessons in a second grid, all loaded by SQL over the shared DB connection. The
 * constructor opens that connection, so it must run before any query here or in the dialogs opened
 * from here. Adding and editing days and lessons go through dialogs that receive this window as
 * main, while deletes run directly and then reload a grid. Printing turns one day's lessons into a
 * table with one row per group and seven lesson columns, and writes it into a new Word document.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using MySql.Data.MySqlClient;
using timetable.Windows;
using Word = Microsoft.Office.Interop.Word;

namespace timetable
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // Opened once here and not closed in this class; every later command reuses this same
            // connection.
            DB.conn.Open();

            dataDay.SelectedIndex = 0;
            dataRasp.SelectedIndex = 0;
        }

        private void MenuItem4_OnClick(object sender, RoutedEventArgs e)
        {
            var group = new Groups();
            group.ShowDialog();
        }

        private void MenuItem2_OnClick(object sender, RoutedEventArgs e)
        {
            var teacher = new Windows.Teacher();
            teacher.ShowDialog();
        }

        private void MenuItem3_OnClick(object sender, RoutedEventArgs e)
        {
            var office = new Office();
            office.ShowDialog();
        }

        private void MenuItem1_OnClick(object sender, RoutedEventArgs e)
        {
            var basicRasp = new Windows.BasicRasp();
            basicRasp.ShowDialog();
        }



        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loads every day, and fills the lesson grid from Rasp(0), which falls back to the
            // first day in the table.
            dataDay.ItemsSource = Print.PrintTable("tabletime_change_day").DefaultView;
            dataRasp.ItemsSource = Rasp(0).DefaultView;
        }

        private void dataDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dataDay.SelectedItem != null)
            {
                var item = dataDay.SelectedItem as DataRowView;
                // The (int) unbox only works if the id column arrives as Int32; any other numeric
                // type throws InvalidCastException.
                dataRasp.ItemsSource = Rasp((int)item["id"]).DefaultView;
            }
        }

        /// <summary>
        /// Returns one day's changed lessons, joined with office, group and two teacher names. Id 0
        /// means the first day row: its first column is used as the day, so if the days hold ids 5
        /// and 7 the query runs with day = 5. Any other id is queried only while a day is selected.
        /// With no days, or no selection, an empty table comes back. The teacher joins are LEFT
        /// joins, so a missing teacher leaves FIO or FIO1 NULL (CONCAT with a NULL part gives NULL)
        /// instead of dropping the lesson.
        /// </summary>
        public DataTable Rasp(int id)
        {
            DataTable rows = new DataTable();

            if (id == 0 && Print.PrintTable("tabletime_change_day").Rows.Count > 0)
            {
                var query = new MySqlCommand(
                    @"SELECT tabletime_change.id, para, day, concat(office.name) as cab, subgroup, gruppa.name, disciplina," +
                    @" CONCAT(t2.first_name, ' ', t2.middle_name, ' ', t2.last_name) as FIO," +
                    @" CONCAT(t3.first_name, ' ', t3.middle_name, ' ', t3.last_name) as FIO1" +
                    @" FROM tabletime.tabletime_change" +
                    @" JOIN office ON office.id = tabletime_change.cabinet JOIN gruppa ON gruppa.id = tabletime_change.gruppa" +
                    @" LEft join teacher t2 on t2.id = who_teacher" +
                    @" LEft join teacher t3 on t3.id = whom_teacher" +
                    " where day = @day",
                    DB.conn);
                query.Parameters.AddWithValue("@day", Print.PrintTable("tabletime_change_day").Rows[0][0]);
                MySqlDataReader reader = query.ExecuteReader();
                rows.Load(reader);
                // Closing the reader frees the shared connection, because a MySqlConnection allows
                // only one open reader at a time and the next command would fail while this one is
                // open.
                reader.Close();
            }
            else
            {
                if (dataDay.SelectedItem != null)
                {
                    var query = new MySqlCommand(
                        @"SELECT tabletime_change.id, para, day, concat(office.name) as cab, subgroup, gruppa.name, disciplina," +
                        @" CONCAT(t2.first_name, ' ', t2.middle_name,  ' ', t2.last_name) as FIO," +
                        @" CONCAT(t3.first_name, ' ', t3.middle_name, ' ', t3.last_name) as FIO1" +
                        @" FROM tabletime.tabletime_change" +
                        @" JOIN office ON office.id = tabletime_change.cabinet JOIN gruppa ON gruppa.id = tabletime_change.gruppa" +
                        @" LEft join teacher t2 on t2.id = who_teacher" +
                        @" LEft join teacher t3 on t3.id = whom_teacher" +
                        " where day = @day",
                        DB.conn);
                    query.Parameters.AddWithValue("@day", id);
                    MySqlDataReader reader = query.ExecuteReader();
                    rows.Load(reader);
                    reader.Close();
                }
            }

            return rows;
        }

        private void add_Click(object sender, RoutedEventArgs e)
        {
            var IzmDayAdd = new WindowsAdd.IzmDayAdd();
            // Gives the dialog a reference back to this window.
            IzmDayAdd.main = this;
            IzmDayAdd.ShowDialog();
        }

        private void edit_Click(object sender, RoutedEventArgs e)
        {
            if (dataDay.SelectedItem != null)
            {
                var IzmDayAdd = new WindowsAdd.IzmDayAdd();
                var item = dataDay.SelectedItem as DataRowView;
                // Copies the selected day's id, date, day and type into the dialog's fields before
                // it is shown. The date text comes from ToString and so follows the current
                // culture's format.
                IzmDayAdd.id = (int)item["id"];
                IzmDayAdd.date.Text = item["date_table"].ToString();
                IzmDayAdd.Day.Text = item["day"].ToString();
                IzmDayAdd.Type.Text = item["type"].ToString();
                IzmDayAdd.main = this;
                IzmDayAdd.ShowDialog();
            }
        }

        private void delete_Click(object sender, RoutedEventArgs e)
        {
            if (dataDay.SelectedItem != null)
            {
                // Only the OK button leads to the delete; Cancel or closing the box does nothing.
                var xresult = MessageBox.Show("Yдалить запись?", "Удаление", MessageBoxButton.OKCancel,
                    MessageBoxImage.Hand);
                if (xresult == MessageBoxResult.OK)
                {
                    var row = dataDay.SelectedItem as System.Data.DataRowView;

                    var query = new MySqlCommand(
                        "DELETE FROM tabletime_change_day WHERE id = @id",DB.conn);
                    query.Parameters.AddWithValue("@id", row["id"]);
                    // ExecuteReader runs the DELETE, and the reader is closed at once because no
                    // rows come back.
                    MySqlDataReader reader = query.ExecuteReader();
                    reader.Close();

                    dataDay.ItemsSource = Print.PrintTable("tabletime_change_day").DefaultView;
                }
            }
        }

        private void addIzm_Click(object sender, RoutedEventArgs e)
        {
            if (dataDay.SelectedItem != null)
            {
                var rows = dataDay.SelectedItem as System.Data.DataRowView;
                var TTchangeAdd = new WindowsAdd.ttChangeAdd();
                TTchangeAdd.main = this;
                // The day id and main are set before PrintTable and ShowDialog are called.
                TTchangeAdd.idday = (int)rows["id"];
                TTchangeAdd.PrintTable();
                TTchangeAdd.ShowDialog();
            }
        }

        private void deleteIzm_Click(object sender, RoutedEventArgs e)
        {
            if (dataRasp.SelectedItem != null)
            {
                var xresult = MessageBox.Show("Yдалить запись?", "Удаление", MessageBoxButton.OKCancel,
                    MessageBoxImage.Hand);
                if (xresult == MessageBoxResult.OK)
                {
                    var rows = dataRasp.SelectedItem as System.Data.DataRowView;

                    var query = new MySqlCommand(
                        "DELETE FROM tabletime_change WHERE id = @id",DB.conn);
                    query.Parameters.AddWithValue("@id", rows["id"]);
                    MySqlDataReader reader = query.ExecuteReader();
                    reader.Close();

                    // Reloads lessons for the day taken from the deleted row's DataRowView, which
                    // is still held in rows, so the grid stays on the same day.
                    dataRasp.ItemsSource = Rasp((int)rows["day"]).DefaultView;
                }
            }
        }

        private void editIzm_Click(object sender, RoutedEventArgs e)
        {
            if (dataRasp.SelectedItem != null)
            {
                var item = dataRasp.SelectedItem as DataRowView;

                var dobPara = new WindowsAdd.ttChangeAdd();

                dobPara.main = this;
                // Both the day and the lesson id are passed, together with the values of the
                // lesson being edited.
                dobPara.idday = (int)item["day"];
                dobPara.id = (int)item["id"];

                // PrintTable is called before the text fields below are filled.
                dobPara.PrintTable();

                dobPara.Para.Text = item["para"].ToString();
                dobPara.Cab.Text = item["cab"].ToString();
                dobPara.Disc.Text = item["disciplina"].ToString();
                dobPara.Group.Text = item["name"].ToString();
                dobPara.Who.Text = item["FIO"].ToString();
                dobPara.Whom.Text = item["FIO1"].ToString();

                // Convert.ToInt32 accepts any numeric column type, unlike the (int) casts above.
                // Subgroup 0, 1 and 2 check p1, p2 and p3; any other value leaves all three
                // unchecked.
                switch (Convert.ToInt32(item["subgroup"]))
                {
                    case 0:
                        dobPara.p1.IsChecked = true;
                        break;
                    case 1:
                        dobPara.p2.IsChecked = true;
                        break;
                    case 2:
                        dobPara.p3.IsChecked = true;
                        break;
                }

                dobPara.ShowDialog();
            }
        }

        /// <summary>
        /// Starts a new Word instance and writes three parts: a title built from the day row (day,
        /// date, type), a bordered table, and a signature paragraph. Word is then made visible. The
        /// table d must have eight columns in the order of print_Click's query: the group name,
        /// then p1 to p7.
        /// </summary>
        private void PrintWord(DataRowView rows, DataTable d)
        {
            Word.Application application = new Word.Application();
            Word.Documents documents = application.Documents;


            Word.Document doc = documents.Add();
            Word.Paragraph ph = doc.Paragraphs.Add();

            Word.Range titleRange = ph.Range;
            titleRange.Font.Size = 16;
            titleRange.Font.Bold = 10;
            titleRange.Text =
                "Изменения в расписании на " + rows["day"] + " " +
                Convert.ToDateTime(rows["date_table"]).ToString("yyyy/MM/dd")
                + "(" + rows["type"] + ")";
            ph.set_Style("Обычный");
            titleRange.InsertParagraphAfter();


            Word.Paragraph paragraph1 = doc.Paragraphs.Add();
            Word.Range rangetab1 = paragraph1.Range;

            // The table has one header row plus one row per group, and eight columns: the group
            // plus seven lessons.
            Word.Table table1 = doc.Tables.Add(rangetab1,
                d.Rows.Count + 1, 8);

            table1.Borders.OutsideLineStyle = table1.Borders.InsideLineStyle =
                Word.WdLineStyle.wdLineStyleSingle;

            table1.Range.Cells.VerticalAlignment =
                Word.WdCellVerticalAlignment.wdCellAlignVerticalCenter;

            Word.Range cellRange1 = table1.Cell(1, 1).Range;

            cellRange1.Text = "Группа";
            // Header columns 2 to 8 get the labels for lessons 1 to 7.
            for (int c = 1; c <= 7; c++)
            {
                cellRange1 = table1.Cell(1, c+1).Range;
                cellRange1.Text = c + " пара";
            }

            for (int r = 0; r < d.Rows.Count; r++)
            {
                for (int c1 = 0; c1 < 8; c1++)
                {
                    // Word cells count from 1 and row 1 is the header, so DataTable cell [r][c1]
                    // goes to cell (r+2, c1+1). For example, d.Rows[0][3], the p3 value, lands in
                    // cell (2, 4). NULL values print as empty text because DBNull.ToString() is
                    // empty.
                    cellRange1 = table1.Cell(r+2, c1+1).Range;
                    cellRange1.Text = d.Rows[r][c1].ToString();
                }
            }

            Word.Paragraph signatureParagraph = doc.Paragraphs.Add();
            Word.Range signatureRange = signatureParagraph.Range;
            signatureRange.Text = "Зам. директора по УР __________ И.И.Иванов ";
            signatureRange.Font.Size = 16;
            signatureRange.Font.Bold = 10;
            signatureParagraph.set_Style("Обычный");
            signatureRange.InsertParagraphAfter();
            // Word is shown only after all the content is written, and the application is left
            // open for the user.
            application.Visible = true;
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            if (dataDay.SelectedItem != null)
            {
                var rows = dataDay.SelectedItem as System.Data.DataRowView;

                // Pivots the day's lessons into one row per group. Each MAX(CASE WHEN para = n
                // ...) keeps the non-NULL text for lesson n, because MAX ignores NULLs. For
                // lessons 1 to 6, subgroup 0 gives "discipline office" and other subgroups give
                // "discipline(subgroup) office". For example, para 2, subgroup 1, discipline Math,
                // office 101 gives p2 = "Math(1) 101". Lesson 7 always uses the subgroup form. If
                // a group has two entries for one lesson, only the greater string is kept.
                var query = new MySqlCommand(
                    "SELECT gruppa.name, " +
                    "MAX(CASE when para = 1 THEN if (subgroup = 0, CONCAT(disciplina, ' ', office.name), CONCAT(disciplina, '(', subgroup, ') ', office.name)) ELSE NULL END) AS p1," +
                    "MAX(CASE when para = 2 THEN if (subgroup = 0, CONCAT(disciplina, ' ', office.name), CONCAT(disciplina, '(', subgroup, ') ', office.name)) ELSE NULL END) AS p2," +
                    "MAX(CASE when para = 3 THEN if (subgroup = 0, CONCAT(disciplina, ' ', office.name), CONCAT(disciplina, '(', subgroup, ') ', office.name))ELSE NULL END) AS p3," +
                    "MAX(CASE when para = 4 THEN if (subgroup = 0, CONCAT(disciplina, ' ', office.name), CONCAT(disciplina, '(', subgroup, ') ', office.name)) ELSE NULL END) AS p4," +
                    "MAX(CASE when para = 5 THEN if (subgroup = 0, CONCAT(disciplina, ' ', office.name), CONCAT(disciplina, '(', subgroup, ') ', office.name)) ELSE NULL END) AS p5," +
                    "MAX(CASE when para = 6 THEN if (subgroup = 0, CONCAT(disciplina, ' ', office.name), CONCAT(disciplina, '(', subgroup, ') ', office.name)) ELSE NULL END) AS p6," +
                    "MAX(CASE when para = 7 THEN CONCAT(disciplina, '(', subgroup, ') ', office.name) ELSE NULL END) AS p7 " +
                    "FROM tabletime_change JOIN gruppa On gruppa.id = tabletime_change.gruppa JOIN office On office.id = tabletime_change.cabinet where day = @day GROUP BY gruppa",
                    DB.conn);
                // The selected day's id is matched against tabletime_change.day.
                query.Parameters.AddWithValue("@day", rows["id"]);
                MySqlDataReader reader = query.ExecuteReader();
                DataTable d = new DataTable();
                d.Load(reader);
                reader.Close();

                PrintWord(rows, d);
            }
        }

        private void exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
