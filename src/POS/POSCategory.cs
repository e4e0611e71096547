/*
 * Holds one category's fields as strings for POSDept, whose CateAdd and CateUpdate read
 * CategoryName, CategoryDescription, Active and Createdby when inserting categories under a
 * department. Its one method, GetID, opens a connection, runs POS_GetDeptId with no parameters and
 * returns the rows as a DataTable, closing the connection in finally whether or not the call
 * fails.
 */
using System;
using System.Data.SqlClient;
using DrateFen.DAL;
using System.Data;

namespace DrateFen.BLL.POS
{
    public class POSCategory
    {
        private string _CategoryName;
        #region Constracturs
       
        #endregion
        public string  CategoryId
        {
            get
            {
                return _CategoryId;
            }
            set
            {
                _CategoryId = value;
            }
        }
        public string Department_ID
        {
            get
            {
                return _Department_ID;
            }
            set
            {
                _Department_ID = value;
            }
        }

        /// <summary>
        /// POSDept binds Createdby as an Int parameter, so it must hold an integer string such as
        /// "7"; the conversion happens when the command executes.
        /// </summary>
        public string Createdby
        {
            get
            {
                return _Createdby;
            }
            set
            {
                _Createdby = value;
            }
        }


        public string ModifiedBy
        {
            get
            {
                return _ModifiedBy;
            }
            set
            {
                _ModifiedBy = value;
            }
        }

        /// <summary>
        /// Procedure and Function are stored but are not read by GetID or by POSDept's category
        /// methods.
        /// </summary>
        public string Procedure{
            get
            {
                return _Procedure;
            }
            set
            {
                _Procedure = value;
            }
        }

        public string Active
        {
            get
            {
                return _Active;
            }
            set
            {
                _Active = value;
            }
        }
        public string CategoryName
        {
            get
            {
                return _CategoryName;
            }
            set
            {
                _CategoryName = value;
            }
        }
        public string CategoryDescription
        {
            get
            { 
                return _CategoryDescription;
            }
            set
            {
                _CategoryDescription = value;
            }
        }
        public string Function
        {
            get
            {
                return _Func;
            }
            set
            {
                _Func = value;
            }
        }

        /// <summary>
        /// The connection is opened before the try, so a failure to open propagates straight out
        /// without reaching finally.
        /// </summary>
        public DataTable GetID()
        {
            SqlCommand cmd = new SqlCommand();
            ConnManager cManager = new ConnManager();
            cmd.Connection = cManager.OpenDBConnection;
            try
            {
                cmd.CommandText = "POS_GetDeptId";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.ExecuteNonQuery();

                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                // Fill finds the connection already open and leaves it open, which is why finally
                // closes it explicitly on both success and failure.
                sda.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cmd.Connection.Close();
            }
        }
        #region Private
        private string _CategoryId;
        private string _Department_ID;
        private string _CategoryDescription;
        private string _Active;
        private string _Procedure;
        private string _Func;
        private string _Createdby;
        private string _ModifiedBy;
        #endregion

    }
}
