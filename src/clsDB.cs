using System;
using System.Data;
using System.Data.SqlClient;

namespace secSqlMng
{
    class clsDB
    {
        /// <summary>
        /// Fills a DataSet from one query on a new connection. Errors reach the caller.
        /// </summary>
        public DataSet getDataSetBySql(string oStrSql)
        {
            DataSet ds = new DataSet();
            using (SqlConnection conn = new SqlConnection(clsGlobal.connectString))
            {
                conn.Open();
                SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(oStrSql, conn) { CommandTimeout = 300 });
                adapter.Fill(ds);
                conn.Close();
            }
            return ds;
        }
    }
}
