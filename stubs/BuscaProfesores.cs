// Stand-in for BuscaProfesores, the maker's professor picker, which no registry serves: searches the
// professors table and lets the user pick one.
using System;
using BasesParaFormasDeMantenimiento;

namespace BuscaProfesores
{
    public class FormBuscaProfesores : FormBuscaEnTabla
    {
        public FormBuscaProfesores(string cadena_conexion) : base(cadena_conexion, "Buscar Profesor", "profesores", "rpe") { }

        /// <summary>The RPE of the professor picked, -1 until one is picked.</summary>
        public decimal rpe_obtenido { get { return Elegido == null ? -1 : Convert.ToDecimal(Elegido["clave"]); } }

        public string nombre_obtenido { get { return Elegido == null ? "" : Elegido["nombre"].ToString(); } }
    }
}
