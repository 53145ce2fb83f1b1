using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ListasDeExamenesProfesionalesYDeGrado.DataSetPeticionesTableAdapters;
using ListasDeExamenesProfesionalesYDeGrado.ReporteImpresionOrdenPagoAdminTableAdapters;
using ListasDeExamenesProfesionalesYDeGrado.SpAdministraListasProfesionalYTesisTableAdapters;

namespace ListasDeExamenesProfesionalesYDeGrado
{
    partial class FormExamenesProfesionales_Grado
    {
        private IContainer components = null;

        private void InitializeComponent()
        {
            components = new Container();
            timerGeneraRelacion = new Timer(components) { Interval = 100 };
            timerEnviarExcel = new Timer(components) { Interval = 100 };
            tabControlPestanas = new TabControl { Dock = DockStyle.Fill };
            TabPage tabExamenes = new TabPage("Exámenes"), tabRelacion = new TabPage("Relación de Ordenes de Pago");
            tabControlPestanas.TabPages.AddRange(new[] { tabExamenes, tabRelacion });

            // Tab 0: the list's filters, the list and its actions.
            Pon(tabExamenes, new Label(), 10, 8, 150, "Tipo de Examen");
            comboBoxGRADO_FILTRO = Combo(tabExamenes, 10, 25, "Profesional", "Especialidad", "Maestría", "Doctorado");
            Pon(tabExamenes, new Label(), 170, 8, 150, "Buscar por");
            comboBoxTIPO_FECHA_LISTA = Combo(tabExamenes, 170, 25, "Fecha del Examen", "Fecha del Recibo", "Clave Única");
            textBoxTIPO_FECHA_LISTA = Sobre(comboBoxTIPO_FECHA_LISTA, true);
            labelFECHA_FILTROS_LISTA = Pon(tabExamenes, new Label(), 330, 8, 200);
            labelFIni = Pon(tabExamenes, new Label(), 330, 28, 25, "De");
            dateTimePickerFECHA_EXAMEN_INICIO_FILTRO = Pon(tabExamenes, new DateTimePicker(), 355, 25, 110);
            textBoxFECHA_EXAMEN_INICIO_FILTRO = Sobre(dateTimePickerFECHA_EXAMEN_INICIO_FILTRO, false);
            labelFSep = Pon(tabExamenes, new Label(), 470, 28, 15, "a");
            dateTimePickerFECHA_EXAMEN_TERMINO_FILTRO = Pon(tabExamenes, new DateTimePicker(), 490, 25, 110);
            textBoxFECHA_EXAMEN_TERMINO_FILTRO = Sobre(dateTimePickerFECHA_EXAMEN_TERMINO_FILTRO, false);
            labelFFin = Pon(tabExamenes, new Label(), 610, 28, 150, "(Enter para buscar)");
            labelClaveUnicaLE = Pon(tabExamenes, new Label(), 330, 28, 40, "Clave");
            textBoxClaveUnicaLE = Pon(tabExamenes, new TextBox(), 370, 25, 100);
            labelFECHA_LISTA = Pon(tabExamenes, new Label(), 10, 58, 200);
            linkLabelSeleccionarTodos = Pon(tabExamenes, new LinkLabel(), 740, 58, 130, "Seleccionar todos");
            dataGridViewLISTA_EXAMENES = Rejilla(tabExamenes, "Fecha", "Clave Única", "Nombre", "Tipo", "Recibo", "Oportunidad", "Carrera", "Examen", "Entregó Recibo", "Titulación");
            dataGridViewLISTA_EXAMENES.SetBounds(10, 75, 860, 215);
            dataGridViewLISTA_EXAMENES.Columns[2].Width = 300;
            for (int c = 7; c < 10; c++)
                dataGridViewLISTA_EXAMENES.Columns[c].Visible = false;
            buttonAGREGAR = Pon(tabExamenes, new Button(), 10, 296, 90, "Agregar");
            buttonMODIFICAR = Pon(tabExamenes, new Button(), 105, 296, 90, "Modificar");
            buttonQUITAR = Pon(tabExamenes, new Button(), 200, 296, 90, "Quitar");
            buttonGUARDAR = Pon(tabExamenes, new Button { Enabled = false }, 295, 296, 90, "Guardar");
            buttonCANCELAR = Pon(tabExamenes, new Button { Enabled = false }, 390, 296, 90, "Cancelar");

            // Tab 0: the selected exam's detail and its board of up to ten sinodales.
            string[] encabezados = { "Clave Única", "Número de Recibo", "Entregó Recibo", "Fecha del Examen", "Titulación" };
            for (int c = 0; c < encabezados.Length; c++)
                Pon(tabExamenes, new Label(), 10 + 120 * c, 330, 115, encabezados[c]);
            textBoxCLAVE_UNICA = Pon(tabExamenes, new TextBox { ReadOnly = true }, 10, 347, 110);
            textBoxNUMERO_RECIBO = Pon(tabExamenes, new TextBox { ReadOnly = true }, 130, 347, 110);
            textBoxFECHA_ENTREGO_RECIBO = Pon(tabExamenes, new TextBox { ReadOnly = true }, 250, 347, 110);
            textBoxFECHA_EXAMEN = Pon(tabExamenes, new TextBox { ReadOnly = true }, 370, 347, 110);
            comboBoxTipoTitulacion = Combo(tabExamenes, 490, 347, "Tesis", "Examen General de Conocimientos", "Promedio", "Memoria de Trabajo Profesional");
            comboBoxTipoTitulacion.Enabled = false;
            comboBoxTipoTitulacion.Width = 260;
            textBoxTipoTitulacion = Sobre(comboBoxTipoTitulacion, true);
            for (int s = 1; s <= NUMERO_SINODALES; s++)
            {
                int x = s <= 5 ? 10 : 445, y = 400 + 26 * ((s - 1) % 5);
                if (s == 1 || s == 6)
                {
                    Pon(tabExamenes, new Label(), x, 380, 60, "RPE");
                    Pon(tabExamenes, new Label(), x + 65, 380, 260, "Sinodal");
                    Pon(tabExamenes, new Label(), x + 330, 380, 90, "Orden de Pago");
                }
                TextBox rpe = Pon(tabExamenes, new TextBox { Name = "textBoxRPE" + s, ReadOnly = true, Visible = false }, x, y, 60);
                TextBox nombre = Pon(tabExamenes, new TextBox { Name = "textBoxNOMBRE_PROFESOR" + s, ReadOnly = true, Visible = false }, x + 65, y, 260);
                Pon(tabExamenes, new TextBox { Name = "textBoxNUMERO_ORDEN_PAGO" + s, ReadOnly = true, Visible = false }, x + 330, y, 90);
                rpe.DoubleClick += textBoxRPE_DoubleClick;
                rpe.KeyDown += textBoxRPE_KeyDown;
                nombre.DoubleClick += textBoxNOMBRE_PROFESOR_DoubleClick;
                nombre.KeyDown += textBoxNOMBRE_PROFESOR_KeyDown;
            }

            // Tab 1: the report, between its filters (top) and its export button (bottom).
            dataGridViewRelacionExamenes = Rejilla(tabRelacion, "Clave", "Nombre", "Orden de Pago");
            dataGridViewRelacionExamenes.Dock = DockStyle.Fill;
            dataGridViewRelacionExamenes.ColumnHeadersVisible = false;
            dataGridViewRelacionExamenes.Columns[1].Width = 450;
            dataGridViewRelacionExamenes.Columns[2].Width = 150;
            panelArribaRelacion = Pon(tabRelacion, new Panel { Dock = DockStyle.Top, Height = 85 }, 0, 0, 0);
            panelAbajoRelacion = Pon(tabRelacion, new Panel { Dock = DockStyle.Bottom, Height = 40 }, 0, 0, 0);
            pictureBoxEsperaRelacion = Pon(tabRelacion, new PictureBox { Visible = false, Height = 64 }, 400, 200, 64);
            pictureBoxEsperaRelacion.BringToFront();
            Pon(panelArribaRelacion, new Label(), 10, 8, 150, "Tipo de Examen");
            comboBoxTipoExamenRelacion = Combo(panelArribaRelacion, 10, 25, "Profesionales", "de Grado");
            textBoxTipoExamenRelacion = Sobre(comboBoxTipoExamenRelacion, true);
            Pon(panelArribaRelacion, new Label(), 170, 8, 150, "Buscar por");
            comboBoxTIPO_FECHA_RELACION = Combo(panelArribaRelacion, 170, 25, "Fecha del Examen", "Fecha del Recibo", "Clave Única");
            textBoxTIPO_FECHA_RELACION = Sobre(comboBoxTIPO_FECHA_RELACION, true);
            labelFECHA_FILTROS_RELACION = Pon(panelArribaRelacion, new Label(), 330, 8, 200);
            labelRIni = Pon(panelArribaRelacion, new Label(), 330, 28, 25, "De");
            dateTimePickerFechaInicioRelacion = Pon(panelArribaRelacion, new DateTimePicker(), 355, 25, 110);
            textBoxFechaInicioRelacion = Sobre(dateTimePickerFechaInicioRelacion, false);
            labelRSep = Pon(panelArribaRelacion, new Label(), 470, 28, 15, "a");
            dateTimePickerFechaTerminoRelacion = Pon(panelArribaRelacion, new DateTimePicker(), 490, 25, 110);
            textBoxFechaTerminoRelacion = Sobre(dateTimePickerFechaTerminoRelacion, false);
            labelRFin = Pon(panelArribaRelacion, new Label(), 605, 28, 20, "");
            textBoxClaveUnicaRE = Pon(panelArribaRelacion, new TextBox(), 330, 25, 100);
            buttonGenerarRelacion = Pon(panelArribaRelacion, new Button { Height = 30 }, 640, 20, 130, "Clave   |   Fecha");
            labelClave = Pon(panelArribaRelacion, new Label(), 5, 65, 100);
            labelNombre = Pon(panelArribaRelacion, new Label(), 105, 65, 300);
            Pon(panelArribaRelacion, new Label(), 555, 65, 150, "Orden de Pago");
            buttonMandarAExcelRelacion = Pon(panelAbajoRelacion, new Button { Visible = false }, 10, 8, 150, "Mandar a Excel");

            // Handlers.
            comboBoxTIPO_FECHA_LISTA.SelectedIndexChanged += comboBoxTIPO_FECHA_LISTA_SelectedIndexChanged;
            textBoxFECHA_EXAMEN_INICIO_FILTRO.KeyPress += textBoxFECHA_EXAMEN_INICIO_FILTRO_KeyPress;
            textBoxFECHA_EXAMEN_TERMINO_FILTRO.KeyPress += textBoxFECHA_EXAMEN_TERMINO_FILTRO_KeyPress;
            textBoxFECHA_EXAMEN_INICIO_FILTRO.TextChanged += textBoxFECHA_EXAMEN_INICIO_FILTRO_TextChanged;
            textBoxFECHA_EXAMEN_TERMINO_FILTRO.TextChanged += textBoxFECHA_EXAMEN_TERMINO_FILTRO_TextChanged;
            textBoxFECHA_EXAMEN_INICIO_FILTRO.KeyDown += textBoxFECHA_FILTRO_KeyDown;
            textBoxFECHA_EXAMEN_TERMINO_FILTRO.KeyDown += textBoxFECHA_FILTRO_KeyDown;
            dateTimePickerFECHA_EXAMEN_INICIO_FILTRO.CloseUp += dateTimePickerFECHA_EXAMEN_INICIO_FILTRO_CloseUp;
            dateTimePickerFECHA_EXAMEN_TERMINO_FILTRO.CloseUp += dateTimePickerFECHA_EXAMEN_TERMINO_FILTRO_CloseUp;
            textBoxClaveUnicaLE.KeyPress += textBoxClaveUnicaLE_KeyPress;
            textBoxClaveUnicaLE.KeyDown += textBoxClaveUnicaLE_KeyDown;
            textBoxClaveUnicaLE.DoubleClick += textBoxClaveUnicaLE_DoubleClick;
            linkLabelSeleccionarTodos.LinkClicked += linkLabelSeleccionarTodos_LinkClicked;
            dataGridViewLISTA_EXAMENES.CellClick += dataGridViewLISTA_EXAMENES_CellClick;
            buttonAGREGAR.Click += buttonAGREGAR_Click;
            buttonMODIFICAR.Click += buttonMODIFICAR_Click;
            buttonQUITAR.Click += buttonQUITAR_Click;
            buttonGUARDAR.Click += buttonGUARDAR_Click;
            buttonCANCELAR.Click += buttonCANCELAR_Click;
            textBoxCLAVE_UNICA.DoubleClick += textBoxCLAVE_UNICA_DoubleClick;
            textBoxFECHA_EXAMEN.KeyPress += textBoxFECHA_EXAMEN_KeyPress;
            textBoxFECHA_ENTREGO_RECIBO.KeyPress += textBoxFECHA_ENTREGO_RECIBO_KeyPress;
            comboBoxTipoTitulacion.SelectedIndexChanged += comboBoxTipoTitulacion_SelectedIndexChanged;
            tabControlPestanas.Selecting += tabControlPestanas_Selecting;
            comboBoxTipoExamenRelacion.SelectedIndexChanged += comboBoxTipoExamenRelacion_SelectedIndexChanged;
            textBoxTipoExamenRelacion.TextChanged += textBoxTipoExamenRelacion_TextChanged;
            comboBoxTIPO_FECHA_RELACION.SelectedIndexChanged += comboBoxTIPO_FECHA_RELACION_SelectedIndexChanged;
            dateTimePickerFechaInicioRelacion.CloseUp += dateTimePickerFechaInicioRelacion_CloseUp;
            dateTimePickerFechaTerminoRelacion.CloseUp += dateTimePickerFechaTerminoRelacion_CloseUp;
            textBoxFechaInicioRelacion.TextChanged += textBoxFechaInicioRelacion_TextChanged;
            textBoxFechaTerminoRelacion.TextChanged += textBoxFechaTerminoRelacion_TextChanged;
            textBoxFechaInicioRelacion.KeyPress += textBoxFechaInicioRelacion_KeyPress;
            textBoxFechaTerminoRelacion.KeyPress += textBoxFechaTerminoRelacion_KeyPress;
            textBoxFechaInicioRelacion.KeyDown += textBoxFechaInicioRelacion_KeyDown;
            textBoxFechaTerminoRelacion.KeyDown += textBoxFechaTerminoRelacion_KeyDown;
            textBoxClaveUnicaRE.KeyPress += textBoxClaveUnicaRE_KeyPress;
            buttonGenerarRelacion.MouseClick += buttonGenerarRelacion_MouseClick;
            buttonMandarAExcelRelacion.Click += buttonMandarAExcelRelacion_Click;
            timerGeneraRelacion.Tick += timerGeneraRelacion_Tick;
            timerEnviarExcel.Tick += timerEnviarExcel_Tick;

            ClientSize = new Size(890, 560);
            Controls.Add(tabControlPestanas);
            Text = "Exámenes Profesionales y de Grado";
        }

        private static T Pon<T>(Control padre, T control, int x, int y, int ancho, string texto = null) where T : Control
        {
            control.Location = new Point(x, y);
            if (ancho > 0)
                control.Width = ancho;
            if (texto != null)
                control.Text = texto;
            padre.Controls.Add(control);
            return control;
        }

        private static ComboBox Combo(Control padre, int x, int y, params string[] elementos)
        {
            ComboBox combo = Pon(padre, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, x, y, 150);
            combo.Items.AddRange(elementos);
            return combo;
        }

        /// <summary>A text box over a combo or a date picker, leaving its drop-down button showing.</summary>
        private static TextBox Sobre(Control debajo, bool solo_lectura)
        {
            TextBox texto = Pon(debajo.Parent, new TextBox { ReadOnly = solo_lectura }, debajo.Left, debajo.Top, debajo.Width - 20);
            texto.BringToFront();
            return texto;
        }

        private static DataGridView Rejilla(Control padre, params string[] columnas)
        {
            DataGridView rejilla = Pon(padre, new DataGridView { AllowUserToAddRows = false, AllowUserToDeleteRows = false, ReadOnly = true, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect }, 0, 0, 0);
            foreach (string columna in columnas)
                rejilla.Columns.Add(columna, columna);
            return rejilla;
        }

        private TabControl tabControlPestanas;
        private Timer timerGeneraRelacion, timerEnviarExcel;
        private ComboBox comboBoxGRADO_FILTRO, comboBoxTIPO_FECHA_LISTA, comboBoxTipoTitulacion, comboBoxTipoExamenRelacion, comboBoxTIPO_FECHA_RELACION;
        private TextBox textBoxTIPO_FECHA_LISTA, textBoxFECHA_EXAMEN_INICIO_FILTRO, textBoxFECHA_EXAMEN_TERMINO_FILTRO, textBoxClaveUnicaLE;
        private TextBox textBoxCLAVE_UNICA, textBoxNUMERO_RECIBO, textBoxFECHA_EXAMEN, textBoxFECHA_ENTREGO_RECIBO, textBoxTipoTitulacion;
        private TextBox textBoxTipoExamenRelacion, textBoxTIPO_FECHA_RELACION, textBoxFechaInicioRelacion, textBoxFechaTerminoRelacion, textBoxClaveUnicaRE;
        private DateTimePicker dateTimePickerFECHA_EXAMEN_INICIO_FILTRO, dateTimePickerFECHA_EXAMEN_TERMINO_FILTRO, dateTimePickerFechaInicioRelacion, dateTimePickerFechaTerminoRelacion;
        private Label labelFECHA_FILTROS_LISTA, labelFIni, labelFSep, labelFFin, labelClaveUnicaLE, labelFECHA_LISTA;
        private Label labelFECHA_FILTROS_RELACION, labelRIni, labelRSep, labelRFin, labelClave, labelNombre;
        private LinkLabel linkLabelSeleccionarTodos;
        private DataGridView dataGridViewLISTA_EXAMENES, dataGridViewRelacionExamenes;
        private Button buttonAGREGAR, buttonMODIFICAR, buttonQUITAR, buttonGUARDAR, buttonCANCELAR, buttonGenerarRelacion, buttonMandarAExcelRelacion;
        private Panel panelArribaRelacion, panelAbajoRelacion;
        private PictureBox pictureBoxEsperaRelacion;
        private clavesAlumnosTableAdapter clavesAlumnosTableAdapter = new clavesAlumnosTableAdapter();
        private clavesAlumnos2TableAdapter clavesAlumnos2TableAdapter = new clavesAlumnos2TableAdapter();
        private clavesAlumnos3TableAdapter clavesAlumnos3TableAdapter = new clavesAlumnos3TableAdapter();
        private datosAlumnoTableAdapter datosAlumnoTableAdapter = new datosAlumnoTableAdapter();
        private sinodalesTableAdapter sinodalesTableAdapter = new sinodalesTableAdapter();
        private administraAlumnosTituladosTableAdapter administraAlumnosTituladosTableAdapter = new administraAlumnosTituladosTableAdapter();
        private administraSinodalAlumnosTituladosTableAdapter administraSinodalAlumnosTituladosTableAdapter = new administraSinodalAlumnosTituladosTableAdapter();
    }
}
