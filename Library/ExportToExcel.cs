using System.Data;
using System.Text;
using System.Web;

namespace CeaseFireLibrary
{
    public static class ExportToExcel
    {
        /// <summary>
        /// Sends the table as the download fileName.xls, an HTML table that Excel opens: the heading
        /// (when given), a row of column names, then the rows. The response ends there, so no page
        /// markup follows.
        /// </summary>
        public static void ConvertDtToExcel(DataTable table, string fileName, string heading)
        {
            StringBuilder html = new StringBuilder("<table border=\"1\">");
            if (!string.IsNullOrEmpty(heading))
            {
                html.Append("<tr><th colspan=\"" + table.Columns.Count + "\">" + HttpUtility.HtmlEncode(heading) + "</th></tr>");
            }
            html.Append("<tr>");
            foreach (DataColumn column in table.Columns)
            {
                html.Append("<th>" + HttpUtility.HtmlEncode(column.ColumnName) + "</th>");
            }
            html.Append("</tr>");
            foreach (DataRow row in table.Rows)
            {
                html.Append("<tr>");
                foreach (object value in row.ItemArray)
                {
                    html.Append("<td>" + HttpUtility.HtmlEncode(value.ToString()) + "</td>");
                }
                html.Append("</tr>");
            }
            html.Append("</table>");

            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            response.AddHeader("Content-Disposition", "attachment; filename=" + fileName + ".xls");
            response.Write(html.ToString());
            response.End();
        }
    }
}
