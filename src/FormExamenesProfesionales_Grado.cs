/*
 * Windows Forms screen with two tabs. The first tab lists professional and graduate exams by exam
 * type and by a date range or a student key. It shows the selected exam's board in ten sinodal
 * slots and adds, edits or removes exams. The second tab builds a report of each exam's board with
 * payment order numbers and exports it to Excel. Searches go from the filter controls through
 * tomaFiltrosBusqueda into FILTROS_BUSQUEDA, then cargaListaAlumnosTitulados queries the table
 * adapters and fills the grid, and estableceFiltros writes that snapshot back to the controls.
 * Editing runs Agregar or Modificar, then habilitaOrdenesPago, then Guardar, while DANDO_ALTA,
 * MODIFICANDO and MANTENERSE_EN lock the list and pin a tab.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BasesParaFormasDeMantenimiento;
using ListasDeExamenesProfesionalesYDeGrado.DataSetPeticionesTableAdapters;
using ListasDeExamenesProfesionalesYDeGrado.ReporteImpresionOrdenPagoAdminTableAdapters;
using ListasDeExamenesProfesionalesYDeGrado.SpAdministraListasProfesionalYTesisTableAdapters;
using System.Data.SqlClient;
using BuscaProfesores;
using BuscaAlumnoADetalle;
using MandarGridAExcel;


namespace ListasDeExamenesProfesionalesYDeGrado
{
    public partial class FormExamenesProfesionales_Grado:Form
    {
        /// <summary>
        /// Snapshot of the list tab's filters, taken by tomaFiltrosBusqueda and written back by
        /// estableceFiltros, so the list can be rebuilt the same way after an add, edit or removal.
        /// </summary>
        private struct FiltrosBusqueda
        {
            /// <summary>
            /// Index 0 to 3 into "LEMD"; cargaListaAlumnosTitulados and buttonGUARDAR_Click take
            /// the letter at this position, so any other value throws there.
            /// </summary>
            public int tipo_examen;
            /// <summary>
            /// Kept only when the text parses as a date, otherwise empty; an empty bound is widened
            /// to FECHA_MINIMA or FECHA_MAXIMA when querying.
            /// </summary>
            public string fecha_inicio, fecha_fin;
            /// <summary>
            /// Grid index of the row that was selected, reselected after reloading if the new list
            /// is still long enough; 0 when nothing was selected.
            /// </summary>
            public int n_selec;
            /// <summary>
            /// Digits of the student key when the key box is shown, "-1" when its text does not
            /// convert, or "%" when the list is filtered by dates instead.
            /// </summary>
            public string clave_unica;
        }

        /// <summary>
        /// Starts as the struct default: type 0, null dates, row 0 and a null key, which
        /// estableceFiltros shows as empty date boxes at startup.
        /// </summary>
        private FiltrosBusqueda FILTROS_BUSQUEDA;
        /// <summary>
        /// Keys of the board members already stored for the exam being edited, each wrapped in "~"
        /// and joined by commas, built by habilitaOrdenesPago and read by buttonGUARDAR_Click.
        /// </summary>
        private string SINODALES_CARGADOS = "";
        /// <summary>
        /// Number of sinodal slots on the form; obtenTextBoxSinodales reads the slot from one
        /// trailing character, which covers slots 1 to 10 only.
        /// </summary>
        private int NUMERO_SINODALES = 10;
        /// <summary>
        /// Changed only through estableceModo; at most one is true, and they decide whether the
        /// pickers and the save path act as add or edit.
        /// </summary>
        private bool DANDO_ALTA = false, MODIFICANDO = false;
        private string CADENA_CONEXION;
        /// <summary>
        /// Open bounds for date queries when a date box is empty or unparseable; 1753-01-01 is the
        /// lowest value SQL Server's datetime type holds.
        /// </summary>
        private DateTime FECHA_MINIMA = new DateTime(1753, 1, 1), FECHA_MAXIMA = new DateTime(9999, 12, 31);
        /// <summary>
        /// 1 lays out the report as key and name, 2 as exam date and "key - name"; set by
        /// buttonGenerarRelacion_MouseClick and read by timerGeneraRelacion_Tick.
        /// </summary>
        private int TIPO_LISTA = 1;
        /// <summary>
        /// Tab index that tabControlPestanas_Selecting forces back while work is in progress, or -1
        /// when tabs may change freely.
        /// </summary>
        private int MANTENERSE_EN = -1;

        public FormExamenesProfesionales_Grado(string cadena_conexion)
        {
            CADENA_CONEXION = cadena_conexion;
            // Set before InitializeComponent runs, so the connection string is in place on
            // AdaptadorTabla before the form's components are built.
            AdaptadorTabla.CadenaConexion = cadena_conexion;
            InitializeComponent();
            // Selecting index 0 on these combos fires their SelectedIndexChanged handlers where
            // wired, which lay out the date filters and fill the mirror text boxes.
            comboBoxTIPO_FECHA_LISTA.SelectedIndex = 0;
            comboBoxTipoExamenRelacion.SelectedIndex = 0;
            comboBoxTIPO_FECHA_RELACION.SelectedIndex = 0;
            // Shows the default filters; no list is loaded until the user picks a date, presses
            // Enter or picks a student.
            estableceFiltros();
        }

        /// <summary>
        /// The date written in the text in the current culture, or DateTime(0) for an empty or
        /// unparseable text.
        /// </summary>
        private DateTime convierteCadenaAFecha(string cadena)
        {
            DateTime fecha;
            return DateTime.TryParse(cadena, out fecha) ? fecha : new DateTime(0);
        }

        /// <summary>Sinodal slot s's box of the kind "RPE", "NOMBRE" or "ORDEN_PAGO".</summary>
        private TextBox obtenTextBoxSinodal(string tipo, int s)
        {
            // Any kind other than "RPE" or "NOMBRE" falls to the order-number box; for example
            // ("NOMBRE", 3) finds textBoxNOMBRE_PROFESOR3.
            string nombre = tipo == "RPE" ? "textBoxRPE" : tipo == "NOMBRE" ? "textBoxNOMBRE_PROFESOR" : "textBoxNUMERO_ORDEN_PAGO";
            // Searches all nested controls; a slot number with no matching box makes the [0] index
            // throw.
            return (TextBox)(this.Controls.Find(nombre + s, true)[0]);
        }

        /// <summary>
        /// Opens the professor picker; the professor picked has the name put in the box. Returns the
        /// RPE, or -1 when none was picked.
        /// </summary>
        private decimal buscaUnProfesor(TextBox textboxNOMBRE)
        {
            FormBuscaProfesores formBuscaProfesores = new FormBuscaProfesores(CADENA_CONEXION);
            formBuscaProfesores.ShowDialog();
            // rpe_obtenido is read after the modal dialog has closed and before the picker is
            // disposed.
            decimal rpe = formBuscaProfesores.rpe_obtenido;

            if (rpe != -1)
                textboxNOMBRE.Text = formBuscaProfesores.nombre_obtenido;

            formBuscaProfesores.Dispose();
            return rpe;
        }

        /// <summary>
        /// Lists the exams of the filters' exam type: of the student key unless it is "%" ("-1"
        /// matches nobody), else in the date range of the date kind chosen. Selects row n_selec again.
        /// </summary>
        private void cargaListaAlumnosTitulados()
        {
            // Only the chosen type's position carries its letter, for example tipo_examen 2 gives
            // {"~", "~", "M", "~"}; the other positions stay "~".
            string[] tipos = { "~", "~", "~", "~" };
            tipos[FILTROS_BUSQUEDA.tipo_examen] = "LEMD".Substring(FILTROS_BUSQUEDA.tipo_examen, 1);
            DateTime fecha_min = convierteCadenaAFecha(FILTROS_BUSQUEDA.fecha_inicio);
            DateTime fecha_max = convierteCadenaAFecha(FILTROS_BUSQUEDA.fecha_fin);
            string fecha_listada = "fecha_examen";
            DataTable examenes;

            // DateTime(0) is convierteCadenaAFecha's mark for an empty or unparseable text, so
            // such a bound becomes the widest date.
            if (fecha_min == new DateTime(0))
                fecha_min = FECHA_MINIMA;
            if (fecha_max == new DateTime(0))
                fecha_max = FECHA_MAXIMA;

            // A student key takes priority over the date kind: any value other than "%", including
            // "-1", queries by key and ignores the dates.
            if (FILTROS_BUSQUEDA.clave_unica != "%")
                examenes = clavesAlumnos3TableAdapter.GetData(tipos[0], tipos[1], tipos[2], tipos[3], System.Convert.ToDecimal(FILTROS_BUSQUEDA.clave_unica));
            else if (comboBoxTIPO_FECHA_LISTA.SelectedIndex == 1)
            {
                examenes = clavesAlumnos2TableAdapter.GetData(tipos[0], tipos[1], tipos[2], tipos[3], fecha_min, fecha_max);
                fecha_listada = "fecha_entrego_recibo";
            }
            else
                examenes = clavesAlumnosTableAdapter.GetData(fecha_min, fecha_max, tipos[0], tipos[1], tipos[2], tipos[3]);

            // Rows are cleared and added by hand, not bound, so the cell positions below are what
            // the rest of the form reads by index.
            dataGridViewLISTA_EXAMENES.Rows.Clear();
            // Columns: 0 listed date, 1 student key, 2 name, 3 exam type, 4 receipt, 5
            // opportunity, 6 career, 7 exam date, 8 receipt date, 9 titulación; "{0:d}" prints the
            // short date.
            foreach (DataRow examen in examenes.Rows)
                dataGridViewLISTA_EXAMENES.Rows.Add(string.Format("{0:d}", examen[fecha_listada]), examen["clave_unica"], examen["nombre_alumno"], examen["tipo_examen"], examen["numero_recibo"],
                    examen["numero_oportunidad"], examen["clave_carrera"], string.Format("{0:d}", examen["fecha_examen"]), string.Format("{0:d}", examen["fecha_entrego_recibo"]), examen["tipo_titulacion"]);

            dataGridViewLISTA_EXAMENES.ClearSelection();
            // The saved index may point past the end after a removal or a new filter, in which
            // case nothing is selected.
            if (FILTROS_BUSQUEDA.n_selec < dataGridViewLISTA_EXAMENES.Rows.Count)
                dataGridViewLISTA_EXAMENES.Rows[FILTROS_BUSQUEDA.n_selec].Selected = true;
        }

        /// <summary>Shows the selected exam's receipt, dates, titulación and board.</summary>
        private void cargaDetalleExamen()
        {
            // Needs at least one selected row; callers check for exactly one before calling.
            DataGridViewRow examen = dataGridViewLISTA_EXAMENES.SelectedRows[0];
            textBoxNUMERO_RECIBO.Text = examen.Cells[4].Value.ToString();
            textBoxFECHA_EXAMEN.Text = examen.Cells[7].Value.ToString();
            textBoxFECHA_ENTREGO_RECIBO.Text = examen.Cells[8].Value.ToString();
            textBoxTipoTitulacion.Text = examen.Cells[9].Value.ToString();
            // An exam is keyed by student key, career and opportunity number, taken from cells 1,
            // 6 and 5.
            DataTable sinodales = sinodalesTableAdapter.GetData(System.Convert.ToInt32(examen.Cells[1].Value), examen.Cells[6].Value.ToString(), System.Convert.ToInt16(examen.Cells[5].Value));

            for (int s = 1; s <= NUMERO_SINODALES; s++)
            {
                TextBox rpe = obtenTextBoxSinodal("RPE", s), nombre = obtenTextBoxSinodal("NOMBRE", s), orden = obtenTextBoxSinodal("ORDEN_PAGO", s);
                // Slot s shows board row s-1, so with 3 board members slots 1 to 3 are filled and
                // shown and slots 4 to 10 are emptied and hidden; rows past the tenth are not
                // shown.
                DataRow sinodal = s <= sinodales.Rows.Count ? sinodales.Rows[s - 1] : null;
                rpe.Text = sinodal != null ? sinodal["rpe_profesor"].ToString() : "";
                nombre.Text = sinodal != null ? sinodal["apellido_paterno"] + " " + sinodal["apellido_materno"] + " " + sinodal["nombre"] : "";
                orden.Text = sinodal != null ? sinodal["numero_orden_pago"].ToString() : "";
                rpe.Visible = nombre.Visible = orden.Visible = sinodal != null;
            }
        }

        /// <summary>Empties the detail and hides the sinodal slots, their order numbers read-only.</summary>
        private void limpiaDetalleExamen()
        {
            textBoxCLAVE_UNICA.Text = textBoxNUMERO_RECIBO.Text = textBoxFECHA_EXAMEN.Text = textBoxFECHA_ENTREGO_RECIBO.Text = textBoxTipoTitulacion.Text = "";

            for (int s = 1; s <= NUMERO_SINODALES; s++)
            {
                TextBox rpe = obtenTextBoxSinodal("RPE", s), nombre = obtenTextBoxSinodal("NOMBRE", s), orden = obtenTextBoxSinodal("ORDEN_PAGO", s);
                rpe.Text = nombre.Text = orden.Text = "";
                rpe.Visible = nombre.Visible = orden.Visible = false;
                // Order boxes go back to read-only here; only habilitaOrdenesPago makes them
                // editable again.
                orden.ReadOnly = true;
            }
        }

        /// <summary>
        /// Enters or leaves the add or edit mode: the list and the other actions are locked and tab 0
        /// stays pinned meanwhile; only an add edits the exam's own data.
        /// </summary>
        private void estableceModo(bool dando_alta, bool modificando)
        {
            DANDO_ALTA = dando_alta;
            MODIFICANDO = modificando;
            bool editando = dando_alta || modificando;
            // Pins the list tab while adding or editing; leaving the mode frees the tabs.
            MANTENERSE_EN = editando ? 0 : -1;
            dataGridViewLISTA_EXAMENES.Enabled = buttonAGREGAR.Enabled = buttonMODIFICAR.Enabled = buttonQUITAR.Enabled = !editando;
            buttonGUARDAR.Enabled = buttonCANCELAR.Enabled = editando;
            // Key, receipt and dates can be typed only during an add; in an edit, only the board
            // slots change.
            textBoxCLAVE_UNICA.ReadOnly = textBoxNUMERO_RECIBO.ReadOnly = textBoxFECHA_EXAMEN.ReadOnly = textBoxFECHA_ENTREGO_RECIBO.ReadOnly = !dando_alta;
            comboBoxTipoTitulacion.Enabled = dando_alta;
        }

        private void buttonAGREGAR_Click(object sender, EventArgs e)
        {
            // The filters and selected row are saved before the list is locked, so Guardar or
            // Cancelar can restore them.
            tomaFiltrosBusqueda();
            // Every slot is hidden here, so habilitaOrdenesPago finds slot 1 hidden and opens all
            // ten slots empty, leaving SINODALES_CARGADOS empty.
            limpiaDetalleExamen();
            estableceModo(true, false);
            habilitaOrdenesPago();
            textBoxCLAVE_UNICA.Focus();
        }

        private void buttonMODIFICAR_Click(object sender, EventArgs e)
        {
            if (dataGridViewLISTA_EXAMENES.SelectedRows.Count == 1)
            {
                tomaFiltrosBusqueda();
                cargaDetalleExamen();
                // A non-empty key box also makes dataGridViewLISTA_EXAMENES_CellClick stop
                // reloading the detail.
                textBoxCLAVE_UNICA.Text = dataGridViewLISTA_EXAMENES.SelectedRows[0].Cells[1].Value.ToString();
                estableceModo(false, true);
                habilitaOrdenesPago();
            }
            else
                MessageBox.Show("Debe estar seleccionado el examen que desees modificar", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// An add inserts the exam, of the list's exam type, as the student's next opportunity in the
        /// career; then every filled slot is saved: the members loaded (SINODALES_CARGADOS) get their
        /// order number updated, the others are added.
        /// </summary>
        private void buttonGUARDAR_Click(object sender, EventArgs e)
        {
            try
            {
                // A key that does not convert throws into the catch below, before anything is
                // written.
                int clave = System.Convert.ToInt32(textBoxCLAVE_UNICA.Text.Trim());
                string carrera;
                short oportunidad;

                if (DANDO_ALTA)
                {
                    // The career comes from the student's first data row; a student with no rows
                    // throws here and nothing is inserted.
                    carrera = datosAlumnoTableAdapter.GetData(clave).Rows[0]["clave_carrera"].ToString();
                    // Insertar returns the opportunity number given to the new exam, which keys
                    // the board rows saved below.
                    oportunidad = administraAlumnosTituladosTableAdapter.Insertar(clave, carrera, "LEMD".Substring(FILTROS_BUSQUEDA.tipo_examen, 1), textBoxNUMERO_RECIBO.Text.Trim(),
                        convierteCadenaAFecha(textBoxFECHA_ENTREGO_RECIBO.Text), convierteCadenaAFecha(textBoxFECHA_EXAMEN.Text), textBoxTipoTitulacion.Text);
                }
                else
                {
                    // In an edit the exam already exists, so its career and opportunity come from
                    // the selected grid row, cells 6 and 5.
                    carrera = dataGridViewLISTA_EXAMENES.SelectedRows[0].Cells[6].Value.ToString();
                    oportunidad = System.Convert.ToInt16(dataGridViewLISTA_EXAMENES.SelectedRows[0].Cells[5].Value);
                }

                for (int s = 1; s <= NUMERO_SINODALES; s++)
                {
                    string rpe = obtenTextBoxSinodal("RPE", s).Text.Trim();
                    // Slots with no RPE are skipped, so emptying a slot's RPE does not remove that
                    // member.
                    if (rpe == "")
                        continue;

                    // A filled slot needs a numeric order number; an empty or non-numeric one
                    // throws, and slots already saved in this loop stay saved.
                    int orden = System.Convert.ToInt32(obtenTextBoxSinodal("ORDEN_PAGO", s).Text.Trim());
                    // The "~" delimiters make the match exact: with SINODALES_CARGADOS
                    // "~123~,~45~", RPE 45 is updated and RPE 4 is inserted.
                    if (SINODALES_CARGADOS.Contains("~" + rpe + "~"))
                        administraSinodalAlumnosTituladosTableAdapter.ModificarOrdenPago(clave, carrera, oportunidad, System.Convert.ToInt32(rpe), orden);
                    else
                        administraSinodalAlumnosTituladosTableAdapter.Insertar(clave, carrera, oportunidad, System.Convert.ToInt32(rpe), orden);
                }

                // Leaving the mode before clearing unlocks the grid; estableceFiltros puts back
                // the saved filter texts, and the list is then reloaded with them.
                estableceModo(false, false);
                limpiaDetalleExamen();
                estableceFiltros();
                cargaListaAlumnosTitulados();
            }
            catch
            {
                // On any failure the form stays in add or edit mode with its values, so the user
                // can correct them and save again.
                MessageBox.Show("No se pudo guardar el examen correctamente", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonCANCELAR_Click(object sender, EventArgs e)
        {
            // Leaves without writing anything; the restored filter texts may empty the list
            // through their TextChanged handlers, and it is not reloaded here.
            estableceModo(false, false);
            limpiaDetalleExamen();
            estableceFiltros();
        }

        private void dateTimePickerFECHA_EXAMEN_INICIO_FILTRO_CloseUp(object sender, EventArgs e)
        {
            // Writes the picked date as short text, then searches at once with the new bound.
            textBoxFECHA_EXAMEN_INICIO_FILTRO.Text = dateTimePickerFECHA_EXAMEN_INICIO_FILTRO.Value.Date.ToShortDateString();
            tomaFiltrosBusqueda();
            cargaListaAlumnosTitulados();
        }

        private void dateTimePickerFECHA_EXAMEN_TERMINO_FILTRO_CloseUp(object sender, EventArgs e)
        {
            textBoxFECHA_EXAMEN_TERMINO_FILTRO.Text = dateTimePickerFECHA_EXAMEN_TERMINO_FILTRO.Value.Date.ToShortDateString();
            tomaFiltrosBusqueda();
            cargaListaAlumnosTitulados();
        }

        private void textBoxFECHA_FILTRO_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter in a date filter box runs the search with the typed text.
            if (e.KeyCode == Keys.Enter)
            {
                tomaFiltrosBusqueda();
                cargaListaAlumnosTitulados();
            }
        }

        private void tomaFiltrosBusqueda()
        {
            // Index of the exam type combo, used as the position in "LEMD"; -1 with nothing
            // selected would throw later.
            FILTROS_BUSQUEDA.tipo_examen = comboBoxGRADO_FILTRO.SelectedIndex;

            // A date text that does not parse is stored as empty, which widens that bound.
            if (convierteCadenaAFecha(textBoxFECHA_EXAMEN_INICIO_FILTRO.Text) != new DateTime(0))
                FILTROS_BUSQUEDA.fecha_inicio = textBoxFECHA_EXAMEN_INICIO_FILTRO.Text;
            else
                FILTROS_BUSQUEDA.fecha_inicio = ""; 

            if (convierteCadenaAFecha(textBoxFECHA_EXAMEN_TERMINO_FILTRO.Text) != new DateTime(0))
                FILTROS_BUSQUEDA.fecha_fin = textBoxFECHA_EXAMEN_TERMINO_FILTRO.Text; 
            else
                FILTROS_BUSQUEDA.fecha_fin = "";

            // Remembers the first selected row's index so cargaListaAlumnosTitulados can select it
            // again.
            if (dataGridViewLISTA_EXAMENES.Rows.Count > 0)
            {
                if (dataGridViewLISTA_EXAMENES.SelectedRows.Count > 0)
                {
                    FILTROS_BUSQUEDA.n_selec = dataGridViewLISTA_EXAMENES.SelectedRows[0].Index;
                }
                else
                    FILTROS_BUSQUEDA.n_selec = 0;
            }
            else
                FILTROS_BUSQUEDA.n_selec = 0;

            // The key box is shown only when the date kind is "Clave Única", so its visibility
            // decides between a key search and a date search.
            if (textBoxClaveUnicaLE.Visible)
            {
                try
                {
                    // An empty, non-numeric or too large text throws, giving "-1", so the key
                    // search returns exams of no valid key.
                    decimal clave = System.Convert.ToInt32(textBoxClaveUnicaLE.Text.Trim());
                    FILTROS_BUSQUEDA.clave_unica = clave.ToString();
                }
                catch
                {
                    FILTROS_BUSQUEDA.clave_unica = "-1";
                }
            }
            else
                FILTROS_BUSQUEDA.clave_unica = "%";
        }


        /// <summary>
        /// Reverse of tomaFiltrosBusqueda: puts the saved exam type and date texts back into the
        /// controls.
        /// </summary>
        private void estableceFiltros()
        {
            comboBoxGRADO_FILTRO.SelectedIndex = FILTROS_BUSQUEDA.tipo_examen;
            textBoxFECHA_EXAMEN_INICIO_FILTRO.Text = FILTROS_BUSQUEDA.fecha_inicio;
            textBoxFECHA_EXAMEN_TERMINO_FILTRO.Text = FILTROS_BUSQUEDA.fecha_fin;
        }

        /// <summary>
        /// Makes the order numbers of the slots already shown editable and records their RPEs in
        /// SINODALES_CARGADOS. From the first hidden slot onward, every slot is emptied, shown and
        /// made editable so new members can be typed.
        /// </summary>
        private void habilitaOrdenesPago()
        {
            SINODALES_CARGADOS = "";

            for (int s = 1; s <= NUMERO_SINODALES; s++)
            {
                TextBox textBoxORDEN_PAGO_SINODAL = obtenTextBoxSinodal("ORDEN_PAGO", s);

                // Shown slots are contiguous from slot 1 after cargaDetalleExamen, so the first
                // hidden one ends the loaded members.
                if (textBoxORDEN_PAGO_SINODAL.Visible == false)
                {
                    // Reuses s, so this inner loop opens the current slot and all later ones; the
                    // break then ends the outer loop.
                    for (; s <= NUMERO_SINODALES; s++)
                    {
                        obtenTextBoxSinodal("RPE", s).Text = "";
                        obtenTextBoxSinodal("RPE", s).Visible = true;

                        obtenTextBoxSinodal("NOMBRE", s).Text = "";
                        obtenTextBoxSinodal("NOMBRE", s).Visible = true;

                        obtenTextBoxSinodal("ORDEN_PAGO", s).Text = "";
                        obtenTextBoxSinodal("ORDEN_PAGO", s).Visible = true;
                        obtenTextBoxSinodal("ORDEN_PAGO", s).ReadOnly = false;
                    }
                    break;
                }
                else
                {
                    textBoxORDEN_PAGO_SINODAL.ReadOnly = false;
                    // With loaded RPEs 123 and 45 this builds "~123~,~45~,", and the Trim below
                    // drops the last comma.
                    SINODALES_CARGADOS = SINODALES_CARGADOS + "~" + obtenTextBoxSinodal("RPE", s).Text.Trim()+"~,";
                }
            }

            SINODALES_CARGADOS = SINODALES_CARGADOS.Trim(',');
        }

        private void textBoxFECHA_EXAMEN_INICIO_FILTRO_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through number characters, "/" and backspace; other keys are discarded.
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != '/' && e.KeyChar != '\b')
                e.Handled = true;
        }

        private void textBoxFECHA_EXAMEN_TERMINO_FILTRO_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != '/' && e.KeyChar != '\b')
                e.Handled = true;
        }

        private void textBoxCLAVE_UNICA_DoubleClick(object sender, EventArgs e)
        {
            // Only during an add can the student be picked, since an edit keeps the exam's key.
            if (DANDO_ALTA)
            {
                FormBuscaAlumnoADetalle formBuscaAlumnoADetalle = new FormBuscaAlumnoADetalle(CADENA_CONEXION);

                formBuscaAlumnoADetalle.ShowDialog();

                string clave_unica_obtenida = formBuscaAlumnoADetalle.clave_obtenida;
                
                
                formBuscaAlumnoADetalle.Dispose();

                // An empty clave_obtenida is how the picker reports that no student was picked.
                if (clave_unica_obtenida != "")
                {
                    textBoxCLAVE_UNICA.Text = clave_unica_obtenida.Trim();
                    textBoxNUMERO_RECIBO.Focus();
                }
            }
        }

        private void textBoxFECHA_EXAMEN_INICIO_FILTRO_TextChanged(object sender, EventArgs e)
        {
            // Changing a filter date empties the list so it never shows results that do not match
            // the boxes.
            dataGridViewLISTA_EXAMENES.Rows.Clear();
        }

        private void textBoxFECHA_EXAMEN_TERMINO_FILTRO_TextChanged(object sender, EventArgs e)
        {
            dataGridViewLISTA_EXAMENES.Rows.Clear();
        }

        private void textBoxFECHA_EXAMEN_KeyPress(object sender, KeyPressEventArgs e)
        {
            // teclasPermitidasFecha returns true for the keys to discard, so its result goes
            // straight into Handled.
            e.Handled = teclasPermitidasFecha(e.KeyChar);
        }

        private void textBoxFECHA_ENTREGO_RECIBO_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = teclasPermitidasFecha(e.KeyChar);
        }

        /// <summary>
        /// Returns false for ASCII digits, "/" and backspace, and true for every other key; unlike
        /// Char.IsNumber in the filter boxes, digits from other scripts are rejected.
        /// </summary>
        private bool teclasPermitidasFecha(char tecla)
        {
            switch (tecla)
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                case '/':
                case '\b':
                    return false;
            }

            return true;
        }

        private void dataGridViewLISTA_EXAMENES_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Several selected rows, for example after "select all", or none empties the detail.
            if (dataGridViewLISTA_EXAMENES.SelectedRows.Count != 1)
            {
                limpiaDetalleExamen();
            }
            else
            {
                // The detail is loaded only while the key box is empty, which is true outside
                // Modificar, since cargaDetalleExamen never fills that box.
                if(textBoxCLAVE_UNICA.Text=="")
                    cargaDetalleExamen();
            }
        }

        private void dateTimePickerFechaInicioRelacion_CloseUp(object sender, EventArgs e)
        {
            // The text change clears the report through its TextChanged handler; the report is not
            // rebuilt until asked for.
            textBoxFechaInicioRelacion.Text=dateTimePickerFechaInicioRelacion.Value.Date.ToShortDateString();
        }

        private void dateTimePickerFechaTerminoRelacion_CloseUp(object sender, EventArgs e)
        {
            textBoxFechaTerminoRelacion.Text = dateTimePickerFechaTerminoRelacion.Value.Date.ToShortDateString();
        }

        private void textBoxFechaInicioRelacion_TextChanged(object sender, EventArgs e)
        {
            // Any change to a report filter discards the report and hides the export so a stale
            // report cannot be exported.
            dataGridViewRelacionExamenes.Rows.Clear();
            buttonMandarAExcelRelacion.Visible = false;
        }

        private void textBoxFechaTerminoRelacion_TextChanged(object sender, EventArgs e)
        {
            dataGridViewRelacionExamenes.Rows.Clear();
            buttonMandarAExcelRelacion.Visible = false;
        }

        private void buttonGenerarRelacion_MouseClick(object sender, MouseEventArgs e)
        {
                // A click under 65 pixels from the button's left edge picks list type 1, and any
                // other click picks type 2; the column captions follow.
                if (e.X < 65)
                {
                    TIPO_LISTA = 1;
                    labelClave.Text = "Clave";
                    labelNombre.Text = "Nombre";
                }
                else
                {
                    TIPO_LISTA = 2;
                    labelClave.Text = "Fecha";
                    labelNombre.Text = "Clave y Nombre";
                }
            panelArribaRelacion.Enabled = false;
            panelAbajoRelacion.Enabled = false;
            pictureBoxEsperaRelacion.Visible = true;

            // Pins the report tab while the report is built; the tick sets it back to -1.
            MANTENERSE_EN = 1;
            dataGridViewRelacionExamenes.Rows.Clear();
            buttonMandarAExcelRelacion.Visible = false;  
            // The work runs in the timer's Tick, so the form can show the disabled panels and the
            // wait picture before the queries start on the UI thread.
            timerGeneraRelacion.Start();
        }

        private void timerGeneraRelacion_Tick(object sender, EventArgs e)
        {
            // Stopped first so each start produces exactly one run, on an empty report.
            timerGeneraRelacion.Stop();
            dataGridViewRelacionExamenes.Rows.Clear();

            string claves = "~";
            DateTime fecha_min = convierteCadenaAFecha(textBoxFechaInicioRelacion.Text);
            DateTime fecha_max = convierteCadenaAFecha(textBoxFechaTerminoRelacion.Text);

            // An unparseable bound text is cleared on screen and the widest date is used, so the
            // boxes show which bounds applied.
            if (fecha_min == new DateTime(0))
            {
                textBoxFechaInicioRelacion.Text = "";
                fecha_min = FECHA_MINIMA;
            }

            if (fecha_max == new DateTime(0))
            {
                textBoxFechaTerminoRelacion.Text = "";
                fecha_max = FECHA_MAXIMA;
            }

            string tipo_profesional = "";
            string tipo_tesis = "";
            string tipo_maestria = "";
            string tipo_doctorado = "";

            // Index 0 queries only "L" exams; any other index queries the three letters "E", "M"
            // and "D", with "~" in the unused positions.
            if (comboBoxTipoExamenRelacion.SelectedIndex == 0)
            {
                tipo_profesional = "L";
                tipo_tesis = "~";
                tipo_maestria = "~";
                tipo_doctorado = "~";
            }
            else
            {
                tipo_profesional = "~";
                tipo_tesis = "E";
                tipo_maestria = "M";
                tipo_doctorado = "D";
            }

            decimal clave = -1;

            if (textBoxClaveUnicaRE.Visible)
            {
                // This writes the list tab's FILTROS_BUSQUEDA.clave_unica as well; the next
                // tomaFiltrosBusqueda overwrites it.
                FILTROS_BUSQUEDA.clave_unica = textBoxClaveUnicaRE.Text.Trim();
                try
                {
                    clave = System.Convert.ToInt32(FILTROS_BUSQUEDA.clave_unica);
                }
                catch
                {
                    clave = -1;
                }
            }
            else
                clave = -1;

            DataTable claves_alumnos = new DataTable();

            // The query follows the date kind combo: 0 by exam date, 1 by receipt date, 2 by
            // student key, where the dates are ignored; any other index leaves the table empty.
            if (comboBoxTIPO_FECHA_RELACION.SelectedIndex == 0)
                claves_alumnos = clavesAlumnosTableAdapter.GetData(fecha_min, fecha_max, tipo_profesional, tipo_tesis, tipo_maestria, tipo_doctorado);
            else if (comboBoxTIPO_FECHA_RELACION.SelectedIndex == 1)
                claves_alumnos = clavesAlumnos2TableAdapter.GetData(tipo_profesional, tipo_tesis, tipo_maestria, tipo_doctorado, fecha_min, fecha_max);
            else if (comboBoxTIPO_FECHA_RELACION.SelectedIndex == 2)
                claves_alumnos = clavesAlumnos3TableAdapter.GetData(tipo_profesional, tipo_tesis, tipo_maestria, tipo_doctorado, clave);

            // Reduces the rows to one per student key, kept as "key,career,opportunity,date"
            // entries between "~" marks in the claves string.
            for (int n = 0; n < claves_alumnos.Rows.Count; n++)
            {

                // Matching "~key," finds a key only at the start of an entry, so rows (101,A,1),
                // (101,B,1), (22,A,2) keep only the first row for 101 and the row for 22.
                if (!claves.Contains("~" + claves_alumnos.Rows[n]["clave_unica"].ToString() + ","))
                {
                    // The exam date's text is cut at the first space, leaving the date part in the
                    // culture's own format.
                    claves = claves + claves_alumnos.Rows[n]["clave_unica"].ToString() + "," + claves_alumnos.Rows[n]["clave_carrera"] + "," + claves_alumnos.Rows[n]["numero_oportunidad"] + "," + claves_alumnos.Rows[n]["fecha_examen"].ToString().Split(' ')[0] + "~";
                }
            }

            // With no rows, claves is just "~" and becomes empty, so nothing is added to the
            // report.
            claves = claves.Trim('~');

            if (claves != "")
            {
                string[] vector_claves = claves.Split('~');

                for (int c = 0; c < vector_claves.Length; c++)
                {
                    // Each entry splits into key [0], career [1], opportunity [2] and exam date
                    // [3].
                    string[] clave_carrera = vector_claves[c].Split(','); 
                    DataTable datos_alumno = datosAlumnoTableAdapter.GetData(System.Convert.ToInt32(clave_carrera[0]));

                    // Students with no data row, or exams with no board, are left out of the
                    // report.
                    if(datos_alumno.Rows.Count>0)
                    {
                        DataTable sinodales = sinodalesTableAdapter.GetData(System.Convert.ToInt32(clave_carrera[0]),clave_carrera[1],System.Convert.ToInt16(clave_carrera[2]));
                        if (sinodales.Rows.Count > 0)
                        {
                            // One header row per exam, followed by one row per board member; an
                            // exam with 3 members adds 4 rows.
                            dataGridViewRelacionExamenes.Rows.Add();
                            int nn = dataGridViewRelacionExamenes.Rows.Count - 1;
                            // Type 1 puts the key in the first cell and the name in the second;
                            // type 2 puts the exam date first and "key - name" second.
                            dataGridViewRelacionExamenes.Rows[nn].Cells[0].Value = TIPO_LISTA == 1 ? clave_carrera[0] : clave_carrera[3]; 
                            dataGridViewRelacionExamenes.Rows[nn].Cells[1].Value = TIPO_LISTA == 1 ? datos_alumno.Rows[0]["apellido_paterno"].ToString() + " " + datos_alumno.Rows[0]["apellido_materno"].ToString() + " " + datos_alumno.Rows[0]["nombre"].ToString() : datos_alumno.Rows[0]["clave_unica"].ToString() + " - " + datos_alumno.Rows[0]["apellido_paterno"].ToString() + " " + datos_alumno.Rows[0]["apellido_materno"].ToString() + " " + datos_alumno.Rows[0]["nombre"].ToString(); 
                            dataGridViewRelacionExamenes.Rows[nn].Cells[2].Value = "";

                            // Member rows leave the first cell empty and carry the member's order
                            // number in the third cell, prefixed by the RPE in type 2.
                            for (int s = 0; s < sinodales.Rows.Count; s++)
                            {
                                dataGridViewRelacionExamenes.Rows.Add();
                                nn = nn + 1;
                                dataGridViewRelacionExamenes.Rows[nn].Cells[0].Value = "";
                                dataGridViewRelacionExamenes.Rows[nn].Cells[1].Value = TIPO_LISTA == 1 ? sinodales.Rows[s]["apellido_paterno"].ToString() + " " + sinodales.Rows[s]["apellido_materno"].ToString() + " " + sinodales.Rows[s]["nombre"].ToString() : sinodales.Rows[s]["rpe_profesor"].ToString() + " - "+ sinodales.Rows[s]["apellido_paterno"].ToString() + " " + sinodales.Rows[s]["apellido_materno"].ToString() + " " + sinodales.Rows[s]["nombre"].ToString(); 
                                dataGridViewRelacionExamenes.Rows[nn].Cells[2].Value = sinodales.Rows[s]["numero_orden_pago"].ToString();
                            }
                        }
                    }
                }
            }


            // Export is offered only when the report has rows.
            if (dataGridViewRelacionExamenes.Rows.Count > 0)
                buttonMandarAExcelRelacion.Visible = true;
            else
                buttonMandarAExcelRelacion.Visible = false;

            pictureBoxEsperaRelacion.Visible = false;
            panelArribaRelacion.Enabled = true;
            panelAbajoRelacion.Enabled = true;
            // Unpins the tabs once the report is on screen.
            MANTENERSE_EN = -1;
        }

        private void buttonMandarAExcelRelacion_Click(object sender, EventArgs e)
        {
            // Same pattern as report generation: the controls are locked and the wait picture is
            // shown, then the export runs in a timer tick.
            panelArribaRelacion.Enabled = false;
            panelAbajoRelacion.Enabled = false;
            pictureBoxEsperaRelacion.Visible = true;
            MANTENERSE_EN = 1;
            timerEnviarExcel.Start();
        }

        private void timerEnviarExcel_Tick(object sender, EventArgs e)
        {
            timerEnviarExcel.Stop();

            // The title suffix follows the exam type combo: index 0 is " Profesionales", any other
            // index " de Grado".
            string pro_o_tes=comboBoxTipoExamenRelacion.SelectedIndex==0 ? " Profesionales" : " de Grado";
            FormMandarAExcel formMandarAExcel = new FormMandarAExcel();
            formMandarAExcel.ExportarDatosExcel(dataGridViewRelacionExamenes, "Relación de Ordenes de Pago de Exámenes" + pro_o_tes); 
           
            pictureBoxEsperaRelacion.Visible = false;
            panelArribaRelacion.Enabled = true;
            panelAbajoRelacion.Enabled = true;

            MANTENERSE_EN = -1;
        }

        private void textBoxTipoExamenRelacion_TextChanged(object sender, EventArgs e)
        {
            dataGridViewRelacionExamenes.Rows.Clear();
            buttonMandarAExcelRelacion.Visible = false;
        }

        private void comboBoxTipoExamenRelacion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Mirrors the combo into its text box, whose own TextChanged handler also clears the
            // report.
            textBoxTipoExamenRelacion.Text=comboBoxTipoExamenRelacion.Text;
            dataGridViewRelacionExamenes.Rows.Clear();
            buttonMandarAExcelRelacion.Visible = false;
        }

        private void textBoxFechaInicioRelacion_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != '/' && e.KeyChar != '\b')
                e.Handled = true;
        }

        private void textBoxFechaTerminoRelacion_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != '/' && e.KeyChar != '\b')
                e.Handled = true;
        }

        private void textBoxFechaInicioRelacion_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter rebuilds the report with the TIPO_LISTA and captions of the last button click,
            // since only the button click changes them.
            if (e.KeyCode == Keys.Enter)
            {
                panelArribaRelacion.Enabled = false;
                panelAbajoRelacion.Enabled = false;
                pictureBoxEsperaRelacion.Visible = true;
                timerGeneraRelacion.Start();
            }
        }

        private void textBoxFechaTerminoRelacion_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                panelArribaRelacion.Enabled = false;
                panelAbajoRelacion.Enabled = false;
                pictureBoxEsperaRelacion.Visible = true;
                timerGeneraRelacion.Start();
            }
        }

        private void comboBoxTipoTitulacion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The mirror text box is what Guardar sends as the titulación, so a selection here is
            // what gets stored.
            textBoxTipoTitulacion.Text = comboBoxTipoTitulacion.Text; 
        }

        private void tabControlPestanas_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // While work is in progress, a switch is sent back to the pinned tab by setting
            // SelectedIndex.
            if (MANTENERSE_EN >= 0)
            {
                tabControlPestanas.SelectedIndex = MANTENERSE_EN;
            }
        }

        private void comboBoxTIPO_FECHA_LISTA_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBoxTIPO_FECHA_LISTA.Text = comboBoxTIPO_FECHA_LISTA.Text;

            // Index 0 and 1 show the date range boxes and hide the key box; index 2 does the
            // reverse, and tomaFiltrosBusqueda reads that visibility to choose the search.
            if (comboBoxTIPO_FECHA_LISTA.SelectedIndex == 0)
            {
                labelFECHA_FILTROS_LISTA.Text = "Fecha del Examen";
                labelFECHA_LISTA.Text = "Fecha del Examen"; 
                
                
                textBoxClaveUnicaLE.Visible = false;
                labelClaveUnicaLE.Visible = false;


                labelFFin.Visible = true;
                dateTimePickerFECHA_EXAMEN_INICIO_FILTRO.Visible = true;
                textBoxFECHA_EXAMEN_INICIO_FILTRO.Visible = true;
                textBoxFECHA_EXAMEN_INICIO_FILTRO.BringToFront();
                labelFIni.Visible = true;
                labelFSep.Visible = true;
                dateTimePickerFECHA_EXAMEN_TERMINO_FILTRO.Visible = true;
                textBoxFECHA_EXAMEN_TERMINO_FILTRO.Visible = true;
                textBoxFECHA_EXAMEN_TERMINO_FILTRO.BringToFront();
            }
            else if (comboBoxTIPO_FECHA_LISTA.SelectedIndex == 1)
            {
                // Only the captions change from index 0; cargaListaAlumnosTitulados reads the
                // combo itself to query by receipt date.
                labelFECHA_FILTROS_LISTA.Text = "Fecha del Recibo";
                labelFECHA_LISTA.Text = "Fecha del Recibo";


                textBoxClaveUnicaLE.Visible = false;
                labelClaveUnicaLE.Visible = false;


                labelFFin.Visible = true;
                dateTimePickerFECHA_EXAMEN_INICIO_FILTRO.Visible = true;
                textBoxFECHA_EXAMEN_INICIO_FILTRO.Visible = true;
                textBoxFECHA_EXAMEN_INICIO_FILTRO.BringToFront();
                labelFIni.Visible = true;
                labelFSep.Visible = true;
                dateTimePickerFECHA_EXAMEN_TERMINO_FILTRO.Visible = true;
                textBoxFECHA_EXAMEN_TERMINO_FILTRO.Visible = true;
                textBoxFECHA_EXAMEN_TERMINO_FILTRO.BringToFront();
            }
            else if (comboBoxTIPO_FECHA_LISTA.SelectedIndex == 2)
            {
                labelFECHA_FILTROS_LISTA.Text = "Clave Única";
                labelFECHA_LISTA.Text = "Fecha del Examen"; 
                
                labelFFin.Visible = false;
                dateTimePickerFECHA_EXAMEN_INICIO_FILTRO.Visible = false;
                textBoxFECHA_EXAMEN_INICIO_FILTRO.Visible = false;
                labelFIni.Visible = false;
                labelFSep.Visible = false;
                dateTimePickerFECHA_EXAMEN_TERMINO_FILTRO.Visible = false;
                textBoxFECHA_EXAMEN_TERMINO_FILTRO.Visible = false;
                textBoxClaveUnicaLE.Visible = true;
                labelClaveUnicaLE.Visible = true;
            }
        }

        private void comboBoxTIPO_FECHA_RELACION_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The report is discarded before the filter layout changes, as with the other report
            // filters.
            dataGridViewRelacionExamenes.Rows.Clear();
            buttonMandarAExcelRelacion.Visible = false;
            textBoxTIPO_FECHA_RELACION.Text=comboBoxTIPO_FECHA_RELACION.Text; 

            if (comboBoxTIPO_FECHA_RELACION.SelectedIndex == 0)
            {
                labelFECHA_FILTROS_RELACION.Text = "Fecha del Examen";
                textBoxClaveUnicaRE.Visible = false;
                dateTimePickerFechaInicioRelacion.Visible = true;
                textBoxFechaInicioRelacion.Visible = true;
                textBoxFechaInicioRelacion.BringToFront();
                labelRIni.Visible = true;
                labelRSep.Visible = true;
                dateTimePickerFechaTerminoRelacion.Visible = true;
                textBoxFechaTerminoRelacion.Visible = true;
                textBoxFechaTerminoRelacion.BringToFront();
                labelRFin.Visible = true;
            }
            else if (comboBoxTIPO_FECHA_RELACION.SelectedIndex == 1)
            {
                labelFECHA_FILTROS_RELACION.Text = "Fecha del Recibo";
                textBoxClaveUnicaRE.Visible = false;
                dateTimePickerFechaInicioRelacion.Visible = true;
                textBoxFechaInicioRelacion.Visible = true;
                textBoxFechaInicioRelacion.BringToFront();
                labelRIni.Visible = true;
                labelRSep.Visible = true;
                dateTimePickerFechaTerminoRelacion.Visible = true;
                textBoxFechaTerminoRelacion.Visible = true;
                textBoxFechaTerminoRelacion.BringToFront();
                labelRFin.Visible = true;
            }
            else if (comboBoxTIPO_FECHA_RELACION.SelectedIndex == 2)
            {
                labelFECHA_FILTROS_RELACION.Text = "Clave Única";
                // The timer reads this box only while it is visible, so in the date layouts the
                // key is always -1.
                textBoxClaveUnicaRE.Visible = true;
                dateTimePickerFechaInicioRelacion.Visible = false;
                textBoxFechaInicioRelacion.Visible = false;
                labelRIni.Visible = false;
                labelRSep.Visible = false;
                dateTimePickerFechaTerminoRelacion.Visible = false;
                textBoxFechaTerminoRelacion.Visible = false;
                labelRFin.Visible = false;
            }
        }

        private void textBoxClaveUnicaRE_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The key box takes digits and backspace only, without "/".
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != '\b')
                e.Handled = true;
        }

        private void linkLabelSeleccionarTodos_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Selects every row; with more than one selected, Modificar and Quitar refuse and a
            // cell click clears the detail.
            for (int r = 0; r < dataGridViewLISTA_EXAMENES.Rows.Count; r++)
                dataGridViewLISTA_EXAMENES.Rows[r].Selected = true;
        }

        private void textBoxClaveUnicaLE_DoubleClick(object sender, EventArgs e)
        {
            // Outside add or edit mode, double-clicking the key box opens the student picker.
            if (!DANDO_ALTA && !MODIFICANDO)
            {
                FormBuscaAlumnoADetalle formBuscaAlumnoADetalle = new FormBuscaAlumnoADetalle(CADENA_CONEXION);

                formBuscaAlumnoADetalle.ShowDialog();

                string clave_unica_obtenida = formBuscaAlumnoADetalle.clave_obtenida;


                formBuscaAlumnoADetalle.Dispose();

                if (clave_unica_obtenida != "")
                {
                    textBoxClaveUnicaLE.Text = clave_unica_obtenida.Trim();
                }
            }


            // The list is searched again whether or not a student was picked.
            tomaFiltrosBusqueda();
            cargaListaAlumnosTitulados();
        }

        private void buttonQUITAR_Click(object sender, EventArgs e)
        {
            // With an empty list the button does nothing, with no message.
            if (dataGridViewLISTA_EXAMENES.Rows.Count > 0)
            {
                if (dataGridViewLISTA_EXAMENES.SelectedRows.Count == 1)
                {
                    DialogResult r = MessageBox.Show("Estas seguro que deseas quitar este examen", "ERROR", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (r == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            // The exam's board rows are removed first, then the exam row itself,
                            // both by key, career and opportunity from cells 1, 6 and 5.
                            administraSinodalAlumnosTituladosTableAdapter.QuitarSinodales(System.Convert.ToInt32(dataGridViewLISTA_EXAMENES.SelectedRows[0].Cells[1].Value.ToString()), dataGridViewLISTA_EXAMENES.SelectedRows[0].Cells[6].Value.ToString(), System.Convert.ToInt16(dataGridViewLISTA_EXAMENES.SelectedRows[0].Cells[5].Value.ToString()));
                            administraAlumnosTituladosTableAdapter.Quitar(System.Convert.ToInt32(dataGridViewLISTA_EXAMENES.SelectedRows[0].Cells[1].Value.ToString()), dataGridViewLISTA_EXAMENES.SelectedRows[0].Cells[6].Value.ToString(), System.Convert.ToInt16(dataGridViewLISTA_EXAMENES.SelectedRows[0].Cells[5].Value.ToString()));
                            tomaFiltrosBusqueda();
                            cargaListaAlumnosTitulados();
                        }
                        catch 
                        {
                            MessageBox.Show("No se pudo quitar el examen correctamente","ERROR",MessageBoxButtons.OK,MessageBoxIcon.Error);
                        }
                    }
                }
                else
                    MessageBox.Show("Debe estar seleccionado el examen que desees quitar", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error); 
            }
        } 

        private void obtenTextBoxSinodales(object sender, ref TextBox textboxRPE, ref TextBox textboxNOMBRE, ref TextBox textboxNUMERO)
        {
            TextBox textBoxDonador=(TextBox)sender;
            // The slot number is the sender name's last character, for example
            // textBoxNOMBRE_PROFESOR7 gives "7"; textBoxRPE10 ends in "0", which is mapped to slot
            // 10.
            string vnumero = textBoxDonador.Name.Substring(textBoxDonador.Name.Length - 1);

            if (vnumero == "0")
                vnumero = "10";
            
            textboxRPE = (TextBox)(this.Controls.Find("textBoxRPE" + vnumero, true)[0]);
            textboxNOMBRE = (TextBox)(this.Controls.Find("textBoxNOMBRE_PROFESOR" + vnumero, true)[0]);
            textboxNUMERO = (TextBox)(this.Controls.Find("textBoxNUMERO_ORDEN_PAGO" +vnumero, true)[0]);
        }

        private void accionBuscaSinodalEditando(object sender)
        {
            // The professor picker opens only while adding or editing; otherwise the slots do
            // nothing.
            if (DANDO_ALTA || MODIFICANDO)
            {
                TextBox textboxRPE = null, textboxNOMBRE = null, textboxNUMERO = null;
                obtenTextBoxSinodales(sender, ref textboxRPE, ref textboxNOMBRE, ref textboxNUMERO);
                // buscaUnProfesor writes the picked name into the slot's name box itself.
                decimal prof = buscaUnProfesor(textboxNOMBRE);

                if (prof != -1)
                {
                    textboxRPE.Text = prof.ToString();
                    // A newly picked member starts with order number 0, which can be edited before
                    // saving.
                    textboxNUMERO.Text = "0";
                }
            }
        }

        private void textBoxRPE_DoubleClick(object sender, EventArgs e)
        {
            accionBuscaSinodalEditando(sender);
        }

        private void textBoxNOMBRE_PROFESOR_DoubleClick(object sender, EventArgs e)
        {
            accionBuscaSinodalEditando(sender);
        }

        private void textBoxRPE_KeyDown(object sender, KeyEventArgs e)
        {
            // Unlike the name box, any key pressed in an RPE box opens the picker while editing.
            accionBuscaSinodalEditando(sender); 
        }

        private void textBoxNOMBRE_PROFESOR_KeyDown(object sender, KeyEventArgs e)
        {
            // In the name box only Enter opens the picker, so typing there is not interrupted.
            if (e.KeyCode == Keys.Enter)
                accionBuscaSinodalEditando(sender);
        }

        private void textBoxClaveUnicaLE_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != '\b')
                e.Handled = true;
        }

        private void textBoxClaveUnicaLE_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                tomaFiltrosBusqueda();
                cargaListaAlumnosTitulados();
            }
        }
        
        private void tabControlPestanas_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlPestanas.SelectedIndex == 1)
                tabControlPestanas.SelectedIndex = 0;
        }

        protected override void Dispose(bool disposing)
        {
            // Designer pattern: disposes the components container on an explicit Dispose, then
            // lets the base Form release the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
