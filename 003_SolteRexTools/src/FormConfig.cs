/*
 * 参数配置: the Config rows of scope.xml in a grid, the connection strings decoded. OK writes the
 * edits back with the connection strings encoded again; Cancel writes nothing.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DBHelper;
using MyHelper;

namespace SolteRex.Tools
{
    public partial class FormConfig : Form
    {
        DataSet m_Scope = new DataSet();

        public FormConfig()
        {
            InitializeComponent();
            m_Scope.ReadXml(PathHelper.GetBinFileName("scope.xml"));
            DataTable config = m_Scope.Tables["Config"];
            foreach (DataRow row in config.Rows)
            {
                if (IsConnectionString(row))
                    row["Value"] = DataHelper.DesDecode(row["Value"].ToString());
            }
            config.Columns["Key"].ReadOnly = true;
            gridConfig.DataSource = config;
        }

        /// <summary>
        /// Only a filled connection string is kept encoded; INI mode may leave both empty.
        /// </summary>
        static bool IsConnectionString(DataRow row)
        {
            return row["Key"].ToString().EndsWith("ConnectionString") && row["Value"].ToString().Length > 0;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            gridConfig.EndEdit();
            BindingContext[gridConfig.DataSource].EndCurrentEdit();
            foreach (DataRow row in m_Scope.Tables["Config"].Rows)
            {
                if (IsConnectionString(row))
                    row["Value"] = DataHelper.DesEncode(row["Value"].ToString());
            }
            m_Scope.WriteXml(PathHelper.GetBinFileName("scope.xml"));
        }
    }
}
