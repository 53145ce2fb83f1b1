// Stand-in for BasesParaFormasDeMantenimiento, the maker's library of base forms, which no registry
// serves. The program uses nothing of it but its namespace; here it also holds the search dialog that
// the two picker stand-ins (BuscaAlumnoADetalle, BuscaProfesores) share.
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Npgsql;

namespace BasesParaFormasDeMantenimiento
{
    /// <summary>
    /// Lists the rows of a table of people (key and names) whose key or full name holds the text
    /// typed (Enter searches); a double click on a row picks it into Elegido and closes.
    /// </summary>
    public class FormBuscaEnTabla : Form
    {
        private readonly string cadena_conexion, consulta;
        private readonly TextBox textBoxBuscar = new TextBox { Dock = DockStyle.Top };
        private readonly DataGridView dataGridViewResultados = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        protected DataRow Elegido;

        public FormBuscaEnTabla(string cadena_conexion, string titulo, string tabla, string columna_clave)
        {
            this.cadena_conexion = cadena_conexion;
            consulta = "select * from (select " + columna_clave + " as clave, apellido_paterno || ' ' || apellido_materno || ' ' || nombre as nombre from " + tabla +
                ") t where cast(clave as text) like @buscar or upper(nombre) like upper(@buscar) order by nombre";
            Text = titulo;
            ClientSize = new Size(480, 320);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(dataGridViewResultados);
            Controls.Add(textBoxBuscar);
            textBoxBuscar.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Busca(); };
            dataGridViewResultados.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Elige(e.RowIndex); };
            Load += (s, e) => Busca();
        }

        private void Busca()
        {
            DataTable resultados = new DataTable();
            using (NpgsqlConnection conexion = new NpgsqlConnection(cadena_conexion))
            using (NpgsqlDataAdapter adaptador = new NpgsqlDataAdapter(consulta, conexion))
            {
                adaptador.SelectCommand.Parameters.AddWithValue("buscar", "%" + textBoxBuscar.Text.Trim() + "%");
                adaptador.Fill(resultados);
            }
            dataGridViewResultados.DataSource = resultados;
        }

        private void Elige(int fila)
        {
            Elegido = ((DataTable)dataGridViewResultados.DataSource).Rows[fila];
            Close();
        }
    }
}
