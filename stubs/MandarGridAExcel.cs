// Stand-in for MandarGridAExcel, the maker's grid-to-Excel library, which no registry serves: writes
// the title and the grid's cells to a workbook named after the title, in the current folder.
using System;
using System.Windows.Forms;
using ClosedXML.Excel;

namespace MandarGridAExcel
{
    public class FormMandarAExcel
    {
        public void ExportarDatosExcel(DataGridView grid, string titulo)
        {
            using (XLWorkbook libro = new XLWorkbook())
            {
                IXLWorksheet hoja = libro.Worksheets.Add("Hoja1");
                hoja.Cell(1, 1).Value = titulo;
                for (int r = 0; r < grid.Rows.Count; r++)
                    for (int c = 0; c < grid.Columns.Count; c++)
                        hoja.Cell(r + 3, c + 1).SetValue(Convert.ToString(grid.Rows[r].Cells[c].Value));
                libro.SaveAs(titulo + ".xlsx");
            }
        }
    }
}
