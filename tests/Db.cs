using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrateFen.Tests
{
    /// <summary>
    /// Plain SQL through the stand-in, for test data that nothing in the library writes and for
    /// reading rows back. Values go as @p0, @p1 ...
    /// </summary>
    static class Db
    {
        public static DataTable Query(string sql, params object[] values)
        {
            using (var conn = new SqlConnection(ConfigurationManager.ConnectionStrings["DrateFen"].ConnectionString))
            using (var cmd = new SqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                var dt = new DataTable();
                new SqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        public static object Scalar(string sql, params object[] values)
        {
            DataTable dt = Query(sql, values);
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0];
        }
    }
}
