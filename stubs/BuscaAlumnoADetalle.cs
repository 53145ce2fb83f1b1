// Stand-in for BuscaAlumnoADetalle, the maker's student picker, which no registry serves: searches
// the students table and lets the user pick one.
using BasesParaFormasDeMantenimiento;

namespace BuscaAlumnoADetalle
{
    public class FormBuscaAlumnoADetalle : FormBuscaEnTabla
    {
        public FormBuscaAlumnoADetalle(string cadena_conexion) : base(cadena_conexion, "Buscar Alumno", "alumnos", "clave_unica") { }

        /// <summary>The key of the student picked, "" until one is picked.</summary>
        public string clave_obtenida { get { return Elegido == null ? "" : Elegido["clave"].ToString(); } }
    }
}
