/*
 * Holds a department, its category list and one-click item fields, and writes them to SQL Server
 * inside transactions. DeptAdd inserts the department, reads the new id from an output parameter
 * and, on the same command and transaction, calls CateAdd for each entry in this instance's
 * posCategory before committing; DeptUpdate does the same with CateUpdate and the existing
 * DepartmantId. OneClickItemAdd sends one item row, with @fun and @RecordID chosen by the caller.
 * The GetDeptinfoID overloads read department rows into a DataTable. Every method opens its own
 * connection through ConnManager and closes it in finally.
 */
using System;
using DrateFen.DAL;
using System.Data.SqlClient;
using System.Data;

namespace DrateFen.BLL.POS
{
    public class POSDept
    {
        private string _DepartmentName;
        /// <summary>
        /// These public fields default to empty strings, and the flags below to "0", so
        /// OneClickItemAdd sends those values rather than null for anything the caller leaves
        /// unset.
        /// </summary>
        public string ShortItemName = "";
        public string Manufacturer = "";
        public string UnitAcqCost = "";
        public string Discount = "";
        public string PkgSize = "";
        public string UPC = "";
        public string MckessonItemNo = "";
        public string MinQtyOnHand = "";
        public string MaxQtyOnHand = "";
        public string QtyInHand = "";
        public string DiscountableItem = "0";
        public string FoodStamp = "0";
        public string Coupons = "0";
        public string FSAType = "0";
        #region Constracturs
        #endregion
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
        public string  Amount
        {
            get
            {
                return _Amount;
            }
            set
            {
                _Amount = value;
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
        /// DeptAdd and DeptUpdate iterate this array on the instance the method runs on, not on the
        /// _POSDept argument. An empty array adds no categories, and null makes the foreach throw,
        /// which rolls the department back.
        /// </summary>
        public POSCategory[] posCategory;
        public string Procedure
        {
            get
            {
                return _Procedure;
            }
            set
            {
                _Procedure = value;
            }
        }
        public string DepartmentName
        {
            get
            {
                return _DepartmentName;
            }
            set
            {
                _DepartmentName = value;
            }
        }
        /// <summary>
        /// An int that OneClickItemAdd binds as a VarChar parameter, so 1 is sent as the text "1".
        /// </summary>
        public int IsDispalyOnPOS;
        /// <summary>
        /// DepartmantId is a string, but DeptUpdate binds it as BigInt, so it must parse as an
        /// integer such as "15"; DeptUpdate also passes it to CateUpdate as the parent id.
        /// </summary>
        public string DepartmantId
        {
            get
            {
                return _DepartmentId;
            }
            set
            {
                _DepartmentId = value;
            }
        }
        public string DeptDescription
        {
            get
            {
                return _DeptDescription;
            }
            set
            {
                _DeptDescription = value;
            }
        }
        /// <summary>
        /// Tax is a decimal; DeptAdd and OneClickItemAdd bind it as VarChar, while DeptUpdate binds
        /// it as Decimal.
        /// </summary>
        public decimal Tax
        {
            get
            {
                return _Tax;
            }
            set
            {
                _Tax = value;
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

        public string OneClickItemName
        {
            get
            {
                return _OneClickItemName;
            }
            set
            {
                _OneClickItemName = value;
            }
        }

        public string OneClickItemPrice
        {
            get
            {
                return _OneClickItemPrice;
            }
            set
            {
                _OneClickItemPrice = value;
            }
        }

        public string BarCode
        {
            get
            {
                return _BarCode;
            }
            set
            {
                _BarCode = value;
            }
        }

        /// <summary>
        /// Inserts the department and its categories so that they commit together at the end, and
        /// any exception along the way rolls all of them back.
        /// </summary>
        public bool DeptAdd(POSDept _POSDept)
        {
            string ID = "";
            SqlCommand cmd = new SqlCommand();
            SqlTransaction objTran = null;
            ConnManager cManager = new ConnManager();
            // OpenDBConnection must yield an open connection, because BeginTransaction is later
            // called on it without an Open call.
            cmd.Connection = cManager.OpenDBConnection;
            try
            {
                cmd.CommandText = "[POS_DepartmentInsert]";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@Dept_Name", SqlDbType.VarChar).Value = _POSDept.DepartmentName;
                cmd.Parameters.Add("@Description", SqlDbType.VarChar).Value = _POSDept.DeptDescription;
                cmd.Parameters.Add("@Tax", SqlDbType.VarChar).Value = _POSDept.Tax;
                cmd.Parameters.Add("@Is_Active", SqlDbType.VarChar).Value = _POSDept.Active;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.Int).Value = _POSDept.Createdby;
                // @Department_ID is an output parameter seeded with 0; after ExecuteNonQuery it
                // holds what the procedure wrote.
                cmd.Parameters.Add("@Department_ID", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@Department_ID"].Direction = ParameterDirection.Output;
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                // The transaction starts only after all parameters are bound. The command must be
                // enlisted in it, because SqlClient rejects a command that runs on a connection
                // with a pending transaction but is not assigned to that transaction.
                objTran = cmd.Connection.BeginTransaction();
                cmd.Transaction = objTran;
                cmd.ExecuteNonQuery();
                // An output left as DBNull becomes an empty string through ToString, so ID == ""
                // means no id came back; the method then returns false before any category is
                // inserted and without committing.
                ID = cmd.Parameters["@Department_ID"].Value.ToString();
                if (ID == "")
                    return false;

                foreach(POSCategory PCat in posCategory)
                {
                    // CateAdd reuses cmd, so its category inserts run on this connection and
                    // transaction; after the loop cmd no longer holds the department parameters.
                    CateAdd(PCat, ID, ref cmd);
                }

                // Commit happens only after every category insert has succeeded; one failing
                // category throws into the catch and undoes the department too.
                objTran.Commit();
                return true;
            }
            catch (Exception ex)
            {
                objTran.Rollback();
                throw ex;
            }
            finally
            {
                // Runs on every path, including the early return of false.
                cmd.Connection.Close();
            }

        }

        public bool OneClickItemAdd(POSDept _POSDept, string function, string Recordid)
        {
            SqlCommand cmd = new SqlCommand();
            SqlTransaction objTran = null;
            ConnManager cManager = new ConnManager();
            cmd.Connection = cManager.OpenDBConnection;
            try
            {
                cmd.CommandText = "POS_OneClickItemInsert";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@ItemName", SqlDbType.VarChar).Value = _POSDept.OneClickItemName;
                cmd.Parameters.Add("@Price", SqlDbType.VarChar).Value = _POSDept.OneClickItemPrice;
                cmd.Parameters.Add("@Is_Active", SqlDbType.VarChar).Value = _POSDept.Active;
                cmd.Parameters.Add("@Tax", SqlDbType.VarChar).Value = _POSDept.Tax;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.Int).Value = _POSDept.Createdby;
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                cmd.Parameters.Add("@BarCode", SqlDbType.VarChar).Value = _POSDept.BarCode;
                cmd.Parameters.Add("@IsDispalyOnPOS", SqlDbType.VarChar).Value = _POSDept.IsDispalyOnPOS;
                //For Update purpos - 
                cmd.Parameters.Add("@fun", SqlDbType.VarChar).Value = function;
                cmd.Parameters.Add("@RecordID", SqlDbType.VarChar).Value = Recordid;
                
                cmd.Parameters.Add("@ShortItemName", SqlDbType.VarChar).Value = _POSDept.ShortItemName;
                cmd.Parameters.Add("@Manufacturer", SqlDbType.VarChar).Value = _POSDept.Manufacturer;
                cmd.Parameters.Add("@UnitAcqCost", SqlDbType.VarChar).Value = _POSDept.UnitAcqCost;
                cmd.Parameters.Add("@Discount", SqlDbType.VarChar).Value = _POSDept.Discount;
                cmd.Parameters.Add("@PkgSize", SqlDbType.VarChar).Value = _POSDept.PkgSize;
                cmd.Parameters.Add("@UPC", SqlDbType.VarChar).Value = _POSDept.UPC;
                cmd.Parameters.Add("@MckessonItemNo", SqlDbType.VarChar).Value = _POSDept.MckessonItemNo;
                cmd.Parameters.Add("@MinQtyOnHand", SqlDbType.VarChar).Value = _POSDept.MinQtyOnHand;
                cmd.Parameters.Add("@MaxQtyOnHand", SqlDbType.VarChar).Value = _POSDept.MaxQtyOnHand;
                cmd.Parameters.Add("@DiscountableItem", SqlDbType.VarChar).Value = _POSDept.DiscountableItem;
                cmd.Parameters.Add("@FoodStamp", SqlDbType.VarChar).Value = _POSDept.FoodStamp;
                cmd.Parameters.Add("@Coupons", SqlDbType.VarChar).Value = _POSDept.Coupons;
                cmd.Parameters.Add("@FSAType", SqlDbType.VarChar).Value = _POSDept.FSAType;

                objTran = cmd.Connection.BeginTransaction();
                cmd.Transaction = objTran;
                cmd.ExecuteNonQuery();
                objTran.Commit();
                return true;
            }
            catch (Exception ex)
            {
                objTran.Rollback();
                throw ex;
            }
            finally
            {
                cmd.Connection.Close();
            }

        }

        /// <summary>
        /// Inserts one category under department ID using the caller's command, so it joins the
        /// caller's connection and transaction and commits or rolls back with it. It returns true
        /// whenever ExecuteNonQuery does not throw; there is no false path.
        /// </summary>
        public bool CateAdd(POSCategory objPOSCategory,string ID, ref SqlCommand cmd)
        {
            try
            {
                // Clear is needed because cmd still carries the department's parameters, or the
                // previous category's; without it they would be sent along with the new ones.
                cmd.Parameters.Clear();
                cmd.CommandText = "POS_CategoryInsert";
                cmd.CommandType = CommandType.StoredProcedure;
               // ID is the department id as text, such as "15", bound as VarChar even though
               // DeptAdd read it from a BigInt output.
               cmd.Parameters.Add("@Department_ID", SqlDbType.VarChar).Value = ID;
               cmd.Parameters.Add("@Category_Name", SqlDbType.VarChar).Value = objPOSCategory.CategoryName;
               cmd.Parameters.Add("@Description", SqlDbType.VarChar).Value = objPOSCategory.CategoryDescription;
               cmd.Parameters.Add("@Is_Active", SqlDbType.VarChar).Value = objPOSCategory.Active;
               cmd.Parameters.Add("@CreatedBy", SqlDbType.Int).Value = objPOSCategory.Createdby;
               cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
               cmd.ExecuteNonQuery();
               return true;
            }
            catch(Exception ex)
            {
                throw ex;
            }
 
        }

        /// <summary>
        /// Updates the department row and then calls CateUpdate for every entry in this instance's
        /// posCategory, all in one transaction that commits only if every call succeeds.
        /// </summary>
        public bool DeptUpdate(POSDept _POSDept)
        {
            SqlCommand cmd = new SqlCommand();
            SqlTransaction objTran = null;
            ConnManager cManager = new ConnManager();
            cmd.Connection = cManager.OpenDBConnection;
            try
            {
                cmd.CommandText = "[POS_DeptUpdate]";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@DeptID", SqlDbType.BigInt).Value = _POSDept.DepartmantId;
                cmd.Parameters.Add("@Dept_Name", SqlDbType.VarChar).Value = _POSDept.DepartmentName;
                cmd.Parameters.Add("@Description", SqlDbType.VarChar).Value = _POSDept.DeptDescription;
                cmd.Parameters.Add("@Tax", SqlDbType.Decimal).Value = _POSDept.Tax;
                cmd.Parameters.Add("@Is_Active", SqlDbType.VarChar).Value = _POSDept.Active;
                // ModifiedBy is sent as VarChar here, whereas the insert methods bind Createdby as
                // Int.
                cmd.Parameters.Add("@Modifiedby", SqlDbType.VarChar).Value = _POSDept.ModifiedBy;
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                objTran = cmd.Connection.BeginTransaction();
                cmd.Transaction = objTran;
                cmd.ExecuteNonQuery();

                    foreach(POSCategory PCat in posCategory)
                    {
                        CateUpdate(PCat, _POSDept.DepartmantId, ref cmd);
                    }
                objTran.Commit();
                return true;
            }
            catch (Exception ex)
            {
                objTran.Rollback();
                throw ex;
            }
            finally
            {
                cmd.Connection.Close();
            }
        }
        /// <summary>
        /// Runs the same POS_CategoryInsert procedure with the same parameters as CateAdd, so the
        /// category's Createdby is sent and its ModifiedBy is not.
        /// </summary>
        public bool CateUpdate(POSCategory objPOSCategory, string ID, ref SqlCommand cmd)
        {
            try
            {
                cmd.Parameters.Clear();
                cmd.CommandText = "POS_CategoryInsert";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@Department_ID", SqlDbType.VarChar).Value = ID;
                cmd.Parameters.Add("@Category_Name", SqlDbType.VarChar).Value = objPOSCategory.CategoryName;
                cmd.Parameters.Add("@Description", SqlDbType.VarChar).Value = objPOSCategory.CategoryDescription;
                cmd.Parameters.Add("@Is_Active", SqlDbType.VarChar).Value = objPOSCategory.Active;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.Int).Value = objPOSCategory.Createdby;
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Returns the rows of POS_GetDeptInfo, which takes no parameters; the connection is opened
        /// before the try and closed in finally, because Fill leaves an already-open connection
        /// open.
        /// </summary>
        public DataTable GetDeptinfoID()
        {
            SqlCommand cmd = new SqlCommand();
            ConnManager cManager = new ConnManager();
            cmd.Connection = cManager.OpenDBConnection;
            try
            {
                cmd.CommandText = "POS_GetDeptInfo";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.ExecuteNonQuery();
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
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

        /// <summary>
        /// Works like the parameterless overload but runs POS_GetDeptInfo_byId for one department
        /// id.
        /// </summary>
        public DataTable GetDeptinfoID(string Deptid)
        {
            SqlCommand cmd = new SqlCommand();
            ConnManager cManager = new ConnManager();
            cmd.Connection = cManager.OpenDBConnection;
            try
            {
                cmd.CommandText = "POS_GetDeptInfo_byId";
                cmd.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the parameter type from the string, so Deptid is sent as
                // NVarChar text.
                cmd.Parameters.AddWithValue("Department_ID", Deptid);
                cmd.ExecuteNonQuery();
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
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
        /// <summary>
        /// Backing fields for the properties above; _Tax defaults to 0 and the strings to null
        /// until they are set.
        /// </summary>
        private string _DepartmentId;
        private decimal _Tax;
        private string _DeptDescription;
        private string _Active;
        private string _CategoryName;
        private string _CategoryDescription;
        private string _Procedure;
        private string _Func;
        private string _Createdby;
        private string _ModifiedBy;
        private string _Amount;
        private string _OneClickItemName;
        private string _OneClickItemPrice;
        private string _BarCode;
        #endregion
    }
}
