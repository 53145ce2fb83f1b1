/*
 * Starts the program: turns on visual styles and runs the main form on the connection string named
 * CadenaConexion in the application configuration.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace ListasDeExamenesProfesionalesYDeGrado
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormExamenesProfesionales_Grado(ConfigurationManager.ConnectionStrings["CadenaConexion"].ConnectionString));
        }
    }
}
