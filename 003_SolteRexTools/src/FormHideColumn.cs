/*
 * 隐藏字段配置: the ScopeTableHide rows of scope.xml in a grid, to add, edit and delete. Each row
 * names a column of a scope's table and the protection value that the other side gets in its
 * place. OK writes the rows back to scope.xml; Cancel writes nothing.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MyHelper;

namespace SolteRex.Tools
{
    public partial class FormHideColumn : Form
    {
        DataSet m_Scope = new DataSet();

        public FormHideColumn()
        {
            InitializeComponent();
            m_Scope.ReadXml(PathHelper.GetBinFileName("scope.xml"));
            // A scope.xml whose last hidden column was deleted has no ScopeTableHide table left.
            DataTable hide = m_Scope.Tables["ScopeTableHide"];
            if (hide == null)
            {
                hide = m_Scope.Tables.Add("ScopeTableHide");
                foreach (string column in new[] { "scope_name", "table_name", "column_name", "column_value" })
                    hide.Columns.Add(column);
            }
            gridHide.DataSource = hide;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            gridHide.EndEdit();
            BindingContext[gridHide.DataSource].EndCurrentEdit();
            m_Scope.WriteXml(PathHelper.GetBinFileName("scope.xml"));
        }
    }
}
