/*
 * Tests the exam form against a PostgreSQL database. Each test gets a new instance, so it starts
 * from the same freshly seeded exams and boards. It reads private fields and calls private
 * handlers by reflection, passing the events a click or a key would raise. Modal windows that a
 * handler opens are answered in advance through AlAbrirse, whose timer still ticks while the
 * handler waits. Results are checked both in the form's grids and by querying the tables directly.
 */
using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BasesParaFormasDeMantenimiento;
using ClosedXML.Excel;
using ListasDeExamenesProfesionalesYDeGrado;
using Npgsql;
using Xunit;

// The form as Main builds it, on the tests' database, driven through its own private handlers.
public class PruebasExamenes : IDisposable
{
    /// <summary>
    /// Read from the test host's own configuration, under the same name that Main uses.
    /// </summary>
    static readonly string CADENA = ConfigurationManager.ConnectionStrings["CadenaConexion"].ConnectionString;
    readonly FormExamenesProfesionales_Grado forma;

    public PruebasExamenes()
    {
        // Board rows are deleted first, then the exams. The seed holds professional exams for
        // 145001 (two board members) and 145002 (one), plus a master's exam for 98001 (one
        // member). alumnos and profesores are not touched, so the names the tests expect come from
        // those tables as they already are.
        Sql("delete from sinodales_alumnos_titulados; delete from alumnos_titulados; insert into alumnos_titulados values " +
            "(145001, 'ICO', 1, 'L', 'R-1', '2026-02-01', '2026-03-10', 'Tesis'), (145002, 'IME', 1, 'L', 'R-2', '2026-04-15', '2026-05-20', 'Promedio'), " +
            "(98001, 'MCC', 1, 'M', 'R-3', '2026-02-20', '2026-03-15', 'Tesis'); " +
            "insert into sinodales_alumnos_titulados (clave_unica, clave_carrera, numero_oportunidad, rpe_profesor, numero_orden_pago) values " +
            "(145001, 'ICO', 1, 1201, 501), (145001, 'ICO', 1, 1202, 502), (145002, 'IME', 1, 1203, 503), (98001, 'MCC', 1, 1204, 504)");
        forma = new FormExamenesProfesionales_Grado(CADENA);
        // Show raises the form's Load event, and DoEvents runs the pending messages before any
        // handler is invoked.
        forma.Show();
        Application.DoEvents();
    }

    public void Dispose()
    {
        // Leaves the database as the test left it; the next constructor reseeds it.
        forma.Dispose();
    }

    /// <summary>
    /// Accepts several statements joined by semicolons; for statements that return no result, the
    /// table stays empty.
    /// </summary>
    static DataTable Sql(string sql)
    {
        DataTable tabla = new DataTable();
        using (NpgsqlConnection conexion = new NpgsqlConnection(CADENA))
            new NpgsqlDataAdapter(sql, conexion).Fill(tabla);
        return tabla;
    }

    /// <summary>
    /// Uses the current culture's short date pattern, the same text a user would type into the
    /// form's date boxes.
    /// </summary>
    static string Fecha(int a, int m, int d) => new DateTime(a, m, d).ToShortDateString();

    /// <summary>
    /// GetField returns null for an unknown name, so a misspelled field shows up as a
    /// NullReferenceException.
    /// </summary>
    T Campo<T>(string nombre) => (T)typeof(FormExamenesProfesionales_Grado).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(forma);

    /// <summary>
    /// Exceptions thrown inside the handler arrive wrapped in TargetInvocationException.
    /// </summary>
    object Invoca(string metodo, params object[] valores) => typeof(FormExamenesProfesionales_Grado).GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(forma, valores);

    /// <summary>
    /// The type is "RPE", "NOMBRE" or "ORDEN_PAGO", and s is a board position from 1 to 10.
    /// </summary>
    TextBox Sinodal(string tipo, int s) => (TextBox)Invoca("obtenTextBoxSinodal", tipo, s);

    DataGridView Lista => Campo<DataGridView>("dataGridViewLISTA_EXAMENES");

    /// <summary>
    /// Column 1 of the list is Clave Única.
    /// </summary>
    string[] Claves() => Lista.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()).ToArray();

    /// <summary>
    /// Calls ToString on every cell, so a null cell throws here.
    /// </summary>
    string[][] Relacion() => Campo<DataGridView>("dataGridViewRelacionExamenes").Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value.ToString()).ToArray()).ToArray();

    void Enter(string manejador) => Invoca(manejador, null, new KeyEventArgs(Keys.Enter));

    /// <summary>
    /// tipo_fecha follows the combo's items: 0 is the exam date, 1 the receipt date and 2 the
    /// student key.
    /// </summary>
    void Listar(int tipo_fecha, string desde, string hasta)
    {
        Campo<ComboBox>("comboBoxTIPO_FECHA_LISTA").SelectedIndex = tipo_fecha;
        Campo<TextBox>("textBoxFECHA_EXAMEN_INICIO_FILTRO").Text = desde;
        Campo<TextBox>("textBoxFECHA_EXAMEN_TERMINO_FILTRO").Text = hasta;
        Enter("textBoxFECHA_FILTRO_KeyDown");
    }

    void Selecciona(params int[] filas)
    {
        Lista.ClearSelection();
        foreach (int f in filas)
            Lista.Rows[f].Selected = true;
        // The click is raised on the first row given, after the whole selection is in place, just
        // as a user's selection would be.
        Invoca("dataGridViewLISTA_EXAMENES_CellClick", null, new DataGridViewCellEventArgs(0, filas[0]));
    }

    /// <summary>Runs the action on the next modal window (a dialog or a message box) once it shows.</summary>
    static void AlAbrirse(Action<Form> accion)
    {
        // A Windows Forms timer still ticks inside a modal window's message loop, so it must be
        // started before the call that opens the window.
        Timer espera = new Timer { Interval = 100 };
        espera.Tick += (s, e) =>
        {
            Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            // Keeps polling every 100 ms until a modal form is open.
            if (modal == null)
                return;
            // Disposed before the action runs, so the action runs once.
            espera.Dispose();
            accion(modal);
        };
        espera.Start();
    }

    /// <summary>Searches the text in the picker that opens next and picks the first row found.</summary>
    static void Elige(string buscar)
    {
        AlAbrirse(buscador =>
        {
            // Types into the picker's only text box, then searches and picks row 0, which is the
            // first match in name order. Elige in the base form closes the picker. If nothing
            // matches, Rows[0] throws.
            buscador.Controls.OfType<TextBox>().First().Text = buscar;
            typeof(FormBuscaEnTabla).GetMethod("Busca", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(buscador, null);
            typeof(FormBuscaEnTabla).GetMethod("Elige", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(buscador, new object[] { 0 });
        });
    }

    static void Responde(DialogResult respuesta, Action<Form> vista = null)
    {
        AlAbrirse(mensaje =>
        {
            vista?.Invoke(mensaje);
            // Setting DialogResult on a modal form closes it; vista runs first, so it can read the
            // window, for example its title.
            mensaje.DialogResult = respuesta;
        });
    }

    [Fact]
    public void ElProgramaArrancaConSuConfiguracion()
    {
        // A program still running after 5 s is taken to have started; an early exit, such as one
        // from a missing connection string, fails the assert.
        Process programa = Process.Start("mono", "ListasDeExamenesProfesionalesYDeGrado.exe");
        bool termino = programa.WaitForExit(5000);
        if (!termino)
            programa.Kill();
        Assert.False(termino);
    }

    [Fact]
    public void ListaPorFechaDelExamenDelReciboYClave()
    {
        Listar(0, Fecha(2026, 3, 1), Fecha(2026, 3, 31));
        Assert.Equal(new[] { "145001" }, Claves());
        // Editing a date without pressing Enter is expected to empty the list.
        Campo<TextBox>("textBoxFECHA_EXAMEN_TERMINO_FILTRO").Text = Fecha(2026, 3, 30);
        Assert.Empty(Claves());

        // Index 2 is Maestría, so only 98001, the master's exam, appears.
        Campo<ComboBox>("comboBoxGRADO_FILTRO").SelectedIndex = 2;
        Listar(0, Fecha(2026, 3, 1), Fecha(2026, 3, 31));
        Assert.Equal(new[] { "98001" }, Claves());

        Campo<ComboBox>("comboBoxGRADO_FILTRO").SelectedIndex = 0;
        // With an empty end date, the receipt date search still finds 145002 (receipt 2026-04-15),
        // and column 0 then shows the receipt date.
        Listar(1, Fecha(2026, 4, 1), "");
        Assert.Equal(new[] { "145002" }, Claves());
        Assert.Equal(Fecha(2026, 4, 15), Lista.Rows[0].Cells[0].Value);

        Listar(2, "", "");
        // Each pair is the key typed and the key expected; null means that nothing is listed.
        foreach (var clave in new[] { new[] { "145002", "145002" }, new[] { "999", null }, new[] { "", null } })
        {
            Campo<TextBox>("textBoxClaveUnicaLE").Text = clave[0];
            Enter("textBoxClaveUnicaLE_KeyDown");
            Assert.Equal(clave.Skip(1).Where(c => c != null), Claves());
        }
        Elige("García");
        Invoca("textBoxClaveUnicaLE_DoubleClick", null, EventArgs.Empty);
        Assert.Equal(new[] { "145001" }, Claves());
    }

    [Fact]
    public void DetalleDelExamenSeleccionado()
    {
        // Empty dates list all professional exams, with 145001 (exam 2026-03-10) in row 0.
        Listar(0, "", "");
        Selecciona(0);
        Assert.Equal(new[] { "R-1", Fecha(2026, 3, 10), Fecha(2026, 2, 1), "Tesis" }, new[] { "textBoxNUMERO_RECIBO", "textBoxFECHA_EXAMEN", "textBoxFECHA_ENTREGO_RECIBO", "textBoxTipoTitulacion" }.Select(t => Campo<TextBox>(t).Text));
        Assert.Equal(new[] { "1202", "Ramírez Castillo Luis", "502" }, new[] { "RPE", "NOMBRE", "ORDEN_PAGO" }.Select(t => Sinodal(t, 2).Text));
        // 145001 has two board members, so position 2 shows and position 3 stays hidden.
        Assert.True(Sinodal("ORDEN_PAGO", 2).Visible);
        Assert.False(Sinodal("ORDEN_PAGO", 3).Visible);

        // With both rows selected, a click is expected to clear and hide the detail.
        Invoca("linkLabelSeleccionarTodos_LinkClicked", null, null);
        Invoca("dataGridViewLISTA_EXAMENES_CellClick", null, new DataGridViewCellEventArgs(0, 0));
        Assert.Equal("", Sinodal("RPE", 1).Text);
        Assert.False(Sinodal("RPE", 1).Visible);
    }

    [Fact]
    public void QuitaElExamenYSuJurado()
    {
        Listar(0, "", "");
        // With two rows selected, Quitar is expected to show an ERROR window and delete nothing.
        Selecciona(0, 1);
        string aviso = null;
        Responde(DialogResult.OK, m => aviso = m.Text);
        Invoca("buttonQUITAR_Click", null, EventArgs.Empty);
        Assert.Equal("ERROR", aviso);
        Assert.Equal(3, Sql("select * from alumnos_titulados").Rows.Count);

        Selecciona(0);
        // With one row selected and the question answered Yes, the exam and its board go, and the
        // list refreshes.
        Responde(DialogResult.Yes);
        Invoca("buttonQUITAR_Click", null, EventArgs.Empty);
        Assert.Empty(Sql("select * from alumnos_titulados where clave_unica = 145001").Rows);
        Assert.Empty(Sql("select * from sinodales_alumnos_titulados where clave_unica = 145001").Rows);
        Assert.Equal(new[] { "145002" }, Claves());
    }

    [Fact]
    public void AgregaUnExamenConSuJurado()
    {
        Listar(0, "", "");
        Invoca("buttonAGREGAR_Click", null, EventArgs.Empty);
        // The key typed here must be discarded by Cancelar; Guardar on the empty form is then
        // expected to fail with ERROR.
        Campo<TextBox>("textBoxCLAVE_UNICA").Text = "145003";
        Invoca("buttonCANCELAR_Click", null, EventArgs.Empty);
        Invoca("buttonAGREGAR_Click", null, EventArgs.Empty);
        string aviso = null;
        Responde(DialogResult.OK, m => aviso = m.Text);
        Invoca("buttonGUARDAR_Click", null, EventArgs.Empty);
        Assert.Equal("ERROR", aviso);
        Assert.Equal(3, Sql("select * from alumnos_titulados").Rows.Count);

        Elige("Martínez");
        Invoca("textBoxCLAVE_UNICA_DoubleClick", null, EventArgs.Empty);
        Campo<TextBox>("textBoxNUMERO_RECIBO").Text = "R-9";
        Campo<TextBox>("textBoxFECHA_ENTREGO_RECIBO").Text = Fecha(2026, 3, 1);
        Campo<TextBox>("textBoxFECHA_EXAMEN").Text = Fecha(2026, 3, 20);
        Campo<ComboBox>("comboBoxTipoTitulacion").SelectedIndex = 2;
        string[] profesores = { "Torres", "Ramírez", "Flores" };
        for (int s = 1; s <= 3; s++)
        {
            Elige(profesores[s - 1]);
            Invoca("textBoxNOMBRE_PROFESOR_DoubleClick", Sinodal("NOMBRE", s), EventArgs.Empty);
            // A newly picked board member starts with payment order "0".
            Assert.Equal("0", Sinodal("ORDEN_PAGO", s).Text);
            Sinodal("ORDEN_PAGO", s).Text = "60" + s;
        }
        Invoca("buttonGUARDAR_Click", null, EventArgs.Empty);

        DataTable examen = Sql("select * from alumnos_titulados where clave_unica = 145003");
        // 145003 has no earlier exam, so its opportunity is 1. Combo index 2 is Promedio.
        Assert.Equal(new object[] { "ICO", (short)1, "L", "R-9", new DateTime(2026, 3, 20), "Promedio" }, new[] { "clave_carrera", "numero_oportunidad", "tipo_examen", "numero_recibo", "fecha_examen", "tipo_titulacion" }.Select(c => examen.Rows[0][c]));
        // Sorted as text: 1201, 1202 and 1203 are the three professors picked in order.
        Assert.Equal("1201:601 1202:602 1203:603", string.Join(" ", Sql("select rpe_profesor || ':' || numero_orden_pago from sinodales_alumnos_titulados where clave_unica = 145003 order by 1").Rows.Cast<DataRow>().Select(r => r[0])));
        Assert.Contains("145003", Claves());
    }

    [Fact]
    public void ModificaLasOrdenesDePagoYAgregaUnSinodal()
    {
        Listar(0, "", "");
        Selecciona(0);
        Invoca("buttonMODIFICAR_Click", null, EventArgs.Empty);
        Sinodal("ORDEN_PAGO", 1).Text = "700";
        // In Modificar, the next empty board position (3 here) is expected to become visible for a
        // new member.
        Assert.True(Sinodal("NOMBRE", 3).Visible);
        Elige("Sánchez");
        Invoca("textBoxNOMBRE_PROFESOR_KeyDown", Sinodal("NOMBRE", 3), new KeyEventArgs(Keys.Enter));
        Sinodal("ORDEN_PAGO", 3).Text = "703";
        Invoca("buttonGUARDAR_Click", null, EventArgs.Empty);

        // 1202 keeps its seeded order 502, and 1204 is the professor added at position 3.
        Assert.Equal("1201:700 1202:502 1204:703", string.Join(" ", Sql("select rpe_profesor || ':' || numero_orden_pago from sinodales_alumnos_titulados where clave_unica = 145001 order by 1").Rows.Cast<DataRow>().Select(r => r[0])));
    }

    [Fact]
    public void RelacionEnSusDosTiposYTresClasesDeFechaYAExcel()
    {
        Campo<TabControl>("tabControlPestanas").SelectedIndex = 1;
        // x = 10 falls in the "Clave" half of the button, giving one row per exam (key and name)
        // followed by a row per board member. The click only arms timerGeneraRelacion, so the test
        // runs its Tick directly.
        Invoca("buttonGenerarRelacion_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
        Invoca("timerGeneraRelacion_Tick", null, EventArgs.Empty);
        Assert.Equal(new[] { "145001", "García López Ana María", "" }, Relacion()[0]);
        Assert.Equal(new[] { "", "Torres Medina Rosa", "501" }, Relacion()[1]);
        // Two exams plus their three members make 5 rows.
        Assert.Equal(5, Relacion().Length);
        Enter("textBoxFechaInicioRelacion_KeyDown");
        Invoca("timerGeneraRelacion_Tick", null, EventArgs.Empty);
        Assert.Equal(5, Relacion().Length);

        File.Delete("Relación de Ordenes de Pago de Exámenes Profesionales.xlsx");
        Invoca("buttonMandarAExcelRelacion_Click", null, EventArgs.Empty);
        Invoca("timerEnviarExcel_Tick", null, EventArgs.Empty);
        // MandarAExcel writes grid row r to sheet row r + 3, so the board member in grid row 1
        // lands in row 4.
        using (XLWorkbook libro = new XLWorkbook("Relación de Ordenes de Pago de Exámenes Profesionales.xlsx"))
            Assert.Equal("Torres Medina Rosa", libro.Worksheet(1).Cell(4, 2).GetString());

        Campo<ComboBox>("comboBoxTIPO_FECHA_RELACION").SelectedIndex = 1;
        Campo<TextBox>("textBoxFechaInicioRelacion").Text = Fecha(2026, 4, 1);
        // x = 100 falls in the "Fecha" half, which puts the date in the first column and "key -
        // name" in the second.
        Invoca("buttonGenerarRelacion_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 100, 5, 0));
        Invoca("timerGeneraRelacion_Tick", null, EventArgs.Empty);
        Assert.Equal(new[] { new[] { Fecha(2026, 5, 20), "145002 - Hernández Ruiz Carlos", "" }, new[] { "", "1203 - Flores Vega Elena", "503" } }, Relacion());

        Campo<ComboBox>("comboBoxTIPO_FECHA_RELACION").SelectedIndex = 2;
        Campo<ComboBox>("comboBoxTipoExamenRelacion").SelectedIndex = 1;
        Campo<TextBox>("textBoxClaveUnicaRE").Text = "98001";
        Invoca("buttonGenerarRelacion_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 100, 5, 0));
        Invoca("timerGeneraRelacion_Tick", null, EventArgs.Empty);
        Assert.Equal(new[] { "", "1204 - Sánchez Ortiz Miguel", "504" }, Relacion()[1]);
    }

    [Fact]
    public void FiltrosYFechasEscritas()
    {
        // new DateTime(0), the zero-tick value, stands for an empty or unreadable date.
        Assert.Equal(new DateTime(0), Invoca("convierteCadenaAFecha", ""));
        Assert.Equal(new DateTime(0), Invoca("convierteCadenaAFecha", "31/31/31/2026"));
        Assert.Equal(new DateTime(2026, 3, 10), Invoca("convierteCadenaAFecha", Fecha(2026, 3, 10)));

        Func<string, string> filtro = campo => (string)Campo<object>("FILTROS_BUSQUEDA").GetType().GetField(campo).GetValue(Campo<object>("FILTROS_BUSQUEDA"));
        Campo<TextBox>("textBoxFECHA_EXAMEN_INICIO_FILTRO").Text = "99/99/2026";
        Campo<TextBox>("textBoxFECHA_EXAMEN_TERMINO_FILTRO").Text = Fecha(2026, 3, 10);
        Invoca("tomaFiltrosBusqueda");
        // An unreadable start date becomes "", a valid end date is kept, and the key is "%" when
        // the search is not by key.
        Assert.Equal(new[] { "", Fecha(2026, 3, 10), "%" }, new[] { filtro("fecha_inicio"), filtro("fecha_fin"), filtro("clave_unica") });

        Campo<ComboBox>("comboBoxTIPO_FECHA_LISTA").SelectedIndex = 2;
        // In key mode, "007" is expected to become "7", and text that is not a number, or is
        // empty, is expected to become "-1".
        foreach (var clave in new[] { new[] { "007", "7" }, new[] { "abc", "-1" }, new[] { "", "-1" } })
        {
            Campo<TextBox>("textBoxClaveUnicaLE").Text = clave[0];
            Invoca("tomaFiltrosBusqueda");
            Assert.Equal(clave[1], filtro("clave_unica"));
        }
    }
}
