using System;
using System.Data.Odbc;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MobosPC.Common;

namespace SelneVel.SubForms
{
    /// <summary>
    /// Editor of the Lists table: group and element rows in their sort order. Rows dragged to a
    /// new place in the list are saved in their new order.
    /// </summary>
    public class ListsEdit : Form
    {
        private CustomListBox _lbLists;

        public ListsEdit()
        {
            _lbLists = new CustomListBox();
            _lbLists.Dock = DockStyle.Fill;
            _lbLists.DrawMode = DrawMode.OwnerDrawFixed;
            _lbLists.SelectionMode = SelectionMode.MultiSimple;
            _lbLists.groupType = 1;
            _lbLists.elementType = 2;
            _lbLists.Drop += OnLbLists_Drop;
            Controls.Add(_lbLists);
            BackColor = InterFormCommunication.Singleton.StandardBackGroundColor;
            Text = "Rute";
            LoadLists();
        }

        private void LoadLists()
        {
            try
            {
                using (OdbcConnection odbcConnection = new OdbcConnection(InterFormCommunication.Singleton.ConnectionString))
                {
                    odbcConnection.Open();
                    using (OdbcCommand odbcCommand = new OdbcCommand("SELECT Id, Name, LineType FROM Lists ORDER BY SortOrder", odbcConnection))
                    using (OdbcDataReader dataReader = odbcCommand.ExecuteReader())
                    {
                        while (dataReader.Read())
                            _lbLists.Items.Add(new ItemElement(Convert.ToInt32(dataReader["Id"]), dataReader["Name"].ToString(), Convert.ToInt32(dataReader["LineType"])));
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("Napaka pri branju seznamov: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes every row's position in the list back as its SortOrder and repaints the list.
        /// </summary>
        private void OnLbLists_Drop(object sender, EventArgs e)
        {
            try
            {
                using (OdbcConnection odbcConnection = new OdbcConnection(InterFormCommunication.Singleton.ConnectionString))
                {
                    odbcConnection.Open();
                    using (OdbcCommand odbcCommand = new OdbcCommand("UPDATE Lists SET SortOrder = ? WHERE Id = ?", odbcConnection))
                    {
                        for (int i = 0; i < _lbLists.Items.Count; i++)
                        {
                            odbcCommand.Parameters.Clear();
                            odbcCommand.Parameters.AddWithValue("1", i);
                            odbcCommand.Parameters.AddWithValue("2", ((ItemElement)_lbLists.Items[i]).Id);
                            odbcCommand.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("Napaka pri shranjevanju vrstnega reda: " + ex.Message);
            }
            // Under Mono the rows are repainted while CustomListBox is still dragging; this paints
            // them once more after the drop has finished.
            _lbLists.Invalidate();
        }
    }
}
