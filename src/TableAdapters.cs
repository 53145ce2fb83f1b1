/*
 * Wraps the program's database work in small adapter classes over PostgreSQL through Npgsql.
 * AdaptadorTabla holds one static connection string shared by every adapter: Consulta fills a
 * DataTable from a query, and Ejecuta runs a statement and returns the first column of its first
 * row. Both open a fresh connection for each call and bind their values in order through Comando.
 * The three list adapters append a date-range or key condition to one shared select of exams of
 * four type codes. The administra adapters insert and remove exams and the members of their
 * boards, and change a member's payment order.
 */
using System;
using System.Data;
using Npgsql;

namespace ListasDeExamenesProfesionalesYDeGrado
{
    /// <summary>
    /// Base of the table adapters of the program's three data sets: each query runs on its own
    /// connection to CadenaConexion, with its values as the parameters @p0, @p1, ...
    /// </summary>
    public class AdaptadorTabla
    {
        /// <summary>
        /// Static, so assigning it once serves every adapter instance, including ones created
        /// before the assignment; it is read anew on each call.
        /// </summary>
        public static string CadenaConexion;

        /// <summary>
        /// NpgsqlDataAdapter.Fill opens and closes the connection itself, so no Open call is needed
        /// here; a query matching nothing gives a table with its columns but no rows.
        /// </summary>
        protected static DataTable Consulta(string sql, params object[] valores)
        {
            DataTable tabla = new DataTable();
            using (NpgsqlConnection conexion = new NpgsqlConnection(CadenaConexion))
            using (NpgsqlDataAdapter adaptador = new NpgsqlDataAdapter(Comando(conexion, sql, valores)))
                adaptador.Fill(tabla);
            return tabla;
        }

        /// <summary>
        /// Returns null when the statement yields no rows, as the deletes and the update do; only
        /// Insertar uses the value, through its RETURNING clause.
        /// </summary>
        protected static object Ejecuta(string sql, params object[] valores)
        {
            using (NpgsqlConnection conexion = new NpgsqlConnection(CadenaConexion))
            {
                conexion.Open();
                return Comando(conexion, sql, valores).ExecuteScalar();
            }
        }

        private static NpgsqlCommand Comando(NpgsqlConnection conexion, string sql, object[] valores)
        {
            NpgsqlCommand comando = new NpgsqlCommand(sql, conexion);
            for (int p = 0; p < valores.Length; p++)
                comando.Parameters.AddWithValue("p" + p, valores[p]);
            return comando;
        }
    }
}

namespace ListasDeExamenesProfesionalesYDeGrado.ReporteImpresionOrdenPagoAdminTableAdapters
{
    /// <summary>Exams of the four type codes (L, E, M, D; "~" matches none), by exam date.</summary>
    public class clavesAlumnosTableAdapter : AdaptadorTabla
    {
        /// <summary>
        /// Ends with a space so that callers can append "and ..." directly. In PostgreSQL, || with
        /// a null operand gives null, so a student with a null surname or name gets a null
        /// nombre_alumno.
        /// </summary>
        public const string EXAMENES_DE_TIPOS = "select t.*, a.apellido_paterno || ' ' || a.apellido_materno || ' ' || a.nombre as nombre_alumno " +
            "from alumnos_titulados t join alumnos a on a.clave_unica = t.clave_unica where t.tipo_examen in (@p0, @p1, @p2, @p3) ";

        public DataTable GetData(DateTime fecha_minima, DateTime fecha_maxima, string tipo_profesional, string tipo_tesis, string tipo_maestria, string tipo_doctorado)
        {
            // Both ends of between are inclusive. The types always fill @p0 to @p3 and the dates
            // @p4 and @p5, although this method's signature takes the dates first.
            return Consulta(EXAMENES_DE_TIPOS + "and t.fecha_examen between @p4 and @p5 order by t.fecha_examen, t.clave_unica",
                tipo_profesional, tipo_tesis, tipo_maestria, tipo_doctorado, fecha_minima, fecha_maxima);
        }
    }

    /// <summary>The same exams by the date the receipt was handed in.</summary>
    public class clavesAlumnos2TableAdapter : AdaptadorTabla
    {
        public DataTable GetData(string tipo_profesional, string tipo_tesis, string tipo_maestria, string tipo_doctorado, DateTime fecha_minima, DateTime fecha_maxima)
        {
            return Consulta(clavesAlumnosTableAdapter.EXAMENES_DE_TIPOS + "and t.fecha_entrego_recibo between @p4 and @p5 order by t.fecha_entrego_recibo, t.clave_unica",
                tipo_profesional, tipo_tesis, tipo_maestria, tipo_doctorado, fecha_minima, fecha_maxima);
        }
    }

    /// <summary>The same exams of one student key.</summary>
    public class clavesAlumnos3TableAdapter : AdaptadorTabla
    {
        public DataTable GetData(string tipo_profesional, string tipo_tesis, string tipo_maestria, string tipo_doctorado, decimal clave_unica)
        {
            // Unlike the other adapters, the key arrives here as a decimal.
            return Consulta(clavesAlumnosTableAdapter.EXAMENES_DE_TIPOS + "and t.clave_unica = @p4 order by t.fecha_examen",
                tipo_profesional, tipo_tesis, tipo_maestria, tipo_doctorado, clave_unica);
        }
    }
}

namespace ListasDeExamenesProfesionalesYDeGrado.DataSetPeticionesTableAdapters
{
    public class datosAlumnoTableAdapter : AdaptadorTabla
    {
        public DataTable GetData(int clave_unica)
        {
            // Returns no rows when the key is not in alumnos.
            return Consulta("select * from alumnos where clave_unica = @p0", clave_unica);
        }
    }

    /// <summary>The board of one exam, in the order its members were added.</summary>
    public class sinodalesTableAdapter : AdaptadorTabla
    {
        public DataTable GetData(int clave_unica, string clave_carrera, short numero_oportunidad)
        {
            // An inner join, so a board row whose RPE has no match in profesores is left out of
            // the result.
            return Consulta("select s.rpe_profesor, p.apellido_paterno, p.apellido_materno, p.nombre, s.numero_orden_pago " +
                "from sinodales_alumnos_titulados s join profesores p on p.rpe = s.rpe_profesor " +
                "where s.clave_unica = @p0 and s.clave_carrera = @p1 and s.numero_oportunidad = @p2 order by s.id",
                clave_unica, clave_carrera, numero_oportunidad);
        }
    }
}

namespace ListasDeExamenesProfesionalesYDeGrado.SpAdministraListasProfesionalYTesisTableAdapters
{
    public class administraAlumnosTituladosTableAdapter : AdaptadorTabla
    {
        /// <summary>Adds the student's next opportunity in the career and returns its number.</summary>
        public short Insertar(int clave_unica, string clave_carrera, string tipo_examen, string numero_recibo, DateTime fecha_entrego_recibo, DateTime fecha_examen, string tipo_titulacion)
        {
            // Computes the opportunity inside the same statement: an aggregate with no group by
            // always yields one row, so the insert always adds exactly one. With no earlier rows,
            // max is null and coalesce makes it 1; after opportunities 1 and 2, it gives 3. The
            // select's columns follow the table's column order, and the (short) unboxing requires
            // numero_oportunidad to come back as a smallint.
            return (short)Ejecuta("insert into alumnos_titulados select @p0, @p1, coalesce(max(numero_oportunidad), 0) + 1, @p2, @p3, @p4, @p5, @p6 " +
                "from alumnos_titulados where clave_unica = @p0 and clave_carrera = @p1 returning numero_oportunidad",
                clave_unica, clave_carrera, tipo_examen, numero_recibo, fecha_entrego_recibo, fecha_examen, tipo_titulacion);
        }

        public void Quitar(int clave_unica, string clave_carrera, short numero_oportunidad)
        {
            // Deletes the exam row only; its board rows are removed by a separate call to
            // QuitarSinodales.
            Ejecuta("delete from alumnos_titulados where clave_unica = @p0 and clave_carrera = @p1 and numero_oportunidad = @p2",
                clave_unica, clave_carrera, numero_oportunidad);
        }
    }

    public class administraSinodalAlumnosTituladosTableAdapter : AdaptadorTabla
    {
        public void Insertar(int clave_unica, string clave_carrera, short numero_oportunidad, int rpe_profesor, int numero_orden_pago)
        {
            Ejecuta("insert into sinodales_alumnos_titulados (clave_unica, clave_carrera, numero_oportunidad, rpe_profesor, numero_orden_pago) values (@p0, @p1, @p2, @p3, @p4)",
                clave_unica, clave_carrera, numero_oportunidad, rpe_profesor, numero_orden_pago);
        }

        public void ModificarOrdenPago(int clave_unica, string clave_carrera, short numero_oportunidad, int rpe_profesor, int numero_orden_pago)
        {
            // Changes only the payment order of the one member matched by the exam's full key and
            // the RPE; if the professor is not on that board, nothing changes.
            Ejecuta("update sinodales_alumnos_titulados set numero_orden_pago = @p4 where clave_unica = @p0 and clave_carrera = @p1 and numero_oportunidad = @p2 and rpe_profesor = @p3",
                clave_unica, clave_carrera, numero_oportunidad, rpe_profesor, numero_orden_pago);
        }

        public void QuitarSinodales(int clave_unica, string clave_carrera, short numero_oportunidad)
        {
            // Removes every member of the board of one exam opportunity at once.
            Ejecuta("delete from sinodales_alumnos_titulados where clave_unica = @p0 and clave_carrera = @p1 and numero_oportunidad = @p2",
                clave_unica, clave_carrera, numero_oportunidad);
        }
    }
}
