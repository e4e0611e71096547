/*
 * Reads and writes inventory movement rows for items through stored procedures. The add, update,
 * status and delete methods all stamp the same procedure on the passed object and differ only in
 * the Function tag. They then go through Process, which maps the fields to parameters and returns
 * the string from DB.Process. ReturnInventory builds its own command for the return procedure and
 * goes through DB.SetData instead. The read methods configure a DB object's Procedure, Function
 * and argument slots and return the DataSet, or its first table, from one of its ProcessValue
 * calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using DrateFen.BLL;
using DrateFen.DAL;

namespace DrateFen.BLL
{
	/// <summary>Business logic layer class for inventory updates</summary>
	public class InventoryUpdate
	{

		#region Param

		public string Procedure;
		public string Function;
		public long RecordID;
		public string RefRecordID;
		public string VendorID;
		/// <summary>
		/// Quantities, cost and ids are held as strings and sent as VarChar, so no numeric check
		/// happens in this class.
		/// </summary>
		public string AcqCost;
		public string ItemID;
		public string ItemName;
        public string QtyAlreadyReturned;
        public Decimal Quantity;
        public string Particular;
		public string InvoiceNO;
        public DateTime PurchseDate = ClsGeneral.CurrentDateTime;
		public string QtyPurchased;
		public string QtyDebited;
		public string QtyCrebited;
		public string Remark;
		public string CreatedBy;
        /// <summary>
        /// InventoryType, IsDelete and IsEditMode start as "0", so an object built with defaults
        /// sends that flag value unless the caller changes it.
        /// </summary>
        public string InventoryType = "0";
        /// <summary>
        /// These stamps are set at construction; Process and ReturnInventory take their dates from
        /// the current time rather than from these fields.
        /// </summary>
        public DateTime _CreatedDate = ClsGeneral.CurrentDateTime;
        public DateTime _ModifiedDate = ClsGeneral.CurrentDateTime;
        public string IsDelete = "0";
        public string IsEditMode = "0";
		public string Type;
        public string Reason;
        public string ItemUPC;

		#endregion

		#region Process

		public string Process(InventoryUpdate objInventoryUpdate)
		{
			try
			{
				SqlCommand command = DBAccess.GetCommand(objInventoryUpdate.Procedure);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.Add("@RecordID",SqlDbType.BigInt).Value = objInventoryUpdate.RecordID;
				command.Parameters.Add("@Type",SqlDbType.VarChar).Value = objInventoryUpdate.Type;
                command.Parameters.Add("@ItemID", SqlDbType.VarChar).Value = objInventoryUpdate.ItemID;
                command.Parameters.Add("@PurchaseDate", SqlDbType.DateTime).Value = objInventoryUpdate.PurchseDate;
				command.Parameters.Add("@VendorID",SqlDbType.VarChar).Value = objInventoryUpdate.VendorID;
				command.Parameters.Add("@Remark",SqlDbType.VarChar).Value = objInventoryUpdate.Remark;
				command.Parameters.Add("@Particular",SqlDbType.VarChar).Value = objInventoryUpdate.Particular;
				command.Parameters.Add("@InvoiceNo",SqlDbType.VarChar).Value = objInventoryUpdate.InvoiceNO;
				command.Parameters.Add("@AcqCost",SqlDbType.VarChar).Value = objInventoryUpdate.AcqCost;
				command.Parameters.Add("@QtyCredited",SqlDbType.VarChar).Value = objInventoryUpdate.QtyCrebited;
				command.Parameters.Add("@QtyDebited",SqlDbType.VarChar).Value = objInventoryUpdate.QtyDebited;
				command.Parameters.Add("@RefRecordID",SqlDbType.VarChar).Value = objInventoryUpdate.RefRecordID;
				command.Parameters.Add("@CreatedBy",SqlDbType.VarChar).Value = objInventoryUpdate.CreatedBy;
                // Created and modified stamps both come from the clock when the command is built,
                // so adds and edits alike send the current moment.
                command.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                command.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                command.Parameters.Add("@Reason", SqlDbType.VarChar).Value = objInventoryUpdate.Reason;
                // Blank or whitespace-only types become "0" and others are sent trimmed; for
                // example, " 2 " goes as "2". A null InventoryType makes Trim throw.
                command.Parameters.Add("@InventoryType", SqlDbType.VarChar).Value = objInventoryUpdate.InventoryType.Trim() == "" ? "0" : objInventoryUpdate.InventoryType.Trim();
				command.Parameters.Add("@func",SqlDbType.VarChar).Value = objInventoryUpdate.Function;
				command.Parameters.Add("@ErrorCode",SqlDbType.BigInt).Value = 0;
				command.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                
				return DB.Process(command);
			}
			catch (Exception exp)
			{
				throw exp;
			}
		}
        #endregion


        #region Return Inventory
        public string ReturnInventory(InventoryUpdate objInventoryUpdate)
        {
            try
            {
                SqlCommand command = new SqlCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "RXP_POSInventoryReturn";
                command.Parameters.Add("@VendorID", SqlDbType.VarChar).Value = objInventoryUpdate.VendorID;
                command.Parameters.Add("@ItemID", SqlDbType.VarChar).Value = objInventoryUpdate.ItemID;
                command.Parameters.Add("@Particular", SqlDbType.VarChar).Value = objInventoryUpdate.Particular;
                command.Parameters.Add("@InvoiceNo", SqlDbType.VarChar).Value = objInventoryUpdate.InvoiceNO;
                command.Parameters.Add("@QtyDebited", SqlDbType.VarChar).Value = objInventoryUpdate.QtyDebited;
                command.Parameters.Add("@AcqCost", SqlDbType.VarChar).Value = objInventoryUpdate.AcqCost;
                command.Parameters.Add("@CreatedBy", SqlDbType.VarChar).Value = objInventoryUpdate.CreatedBy;
                command.Parameters.Add("@Recordid", SqlDbType.BigInt).Value = objInventoryUpdate.RecordID;
                command.Parameters.Add("@IsEditMode", SqlDbType.VarChar).Value = objInventoryUpdate.IsEditMode;
                command.Parameters.Add("@IsDelete", SqlDbType.VarChar).Value = objInventoryUpdate.IsDelete;
                command.Parameters.Add("@InventoryType", SqlDbType.VarChar).Value = objInventoryUpdate.InventoryType.Trim() == "" ? "0" : objInventoryUpdate.InventoryType.Trim();
                // The return is stamped with the current time at the moment the command is built.
                command.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;

                return DB.SetData(command);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
        #endregion

		#region Add

		public string AddInventoryUpdateDetail(InventoryUpdate objInventoryUpdate)
		{
			try
			{
				// Add, UpdateStatus, Update and Delete all target POSP_InventoryUpdate; only the
				// Function tag sent as @func tells them apart, and each one overwrites the tag
				// already on the object.
				objInventoryUpdate.Procedure = "POSP_InventoryUpdate";
                objInventoryUpdate.Function = "InventoryUpdate.Add";
				return objInventoryUpdate.Process(objInventoryUpdate);	
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}

		#endregion
        #region Update
        /// <summary>
        /// Sends the full field set from Process, with the InventoryUpdate.Status tag.
        /// </summary>
        public string UpdateStatus(InventoryUpdate objInventoryUpdate)
        {
            try
            {
                objInventoryUpdate.Procedure = "POSP_InventoryUpdate";
                objInventoryUpdate.Function = "InventoryUpdate.Status";
                return objInventoryUpdate.Process(objInventoryUpdate);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
        #endregion
		#region Update

		public string UpdateInventoryUpdateDetail(InventoryUpdate objInventoryUpdate)
		{
			try
			{
				objInventoryUpdate.Procedure = "POSP_InventoryUpdate";
                objInventoryUpdate.Function = "InventoryUpdate.Update";
				return objInventoryUpdate.Process(objInventoryUpdate);	
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}

		#endregion

		#region Delete

		/// <summary>
		/// Also sends every field through Process; the InventoryUpdate.Delete tag is the only
		/// difference from an update.
		/// </summary>
		public string DeleteInventoryDetail(InventoryUpdate objInventoryUpdate)
		{
			try
			{
				objInventoryUpdate.Procedure = "POSP_InventoryUpdate";
				objInventoryUpdate.Function = "InventoryUpdate.Delete";
				return objInventoryUpdate.Process(objInventoryUpdate);	
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}

		#endregion

		#region GetKey

		/// <summary>
		/// The DB object is configured slot by slot: Procedure and Function name the query,
		/// argument1 carries the record id, and ProcessValue1 runs it. The whole DataSet is
		/// returned.
		/// </summary>
		public DataSet GetID(long RecordId)
		{

			try
			{
				DB objDB = new DB();
				objDB.Procedure = "RXP_Getdata";
                objDB.Function = "Inventory.GetID";
                objDB.argument1 = RecordId;

				return objDB.ProcessValue1();
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}

		#endregion

        #region List

        /// <summary>
        /// No argument slots are set, so ProcessValue0 is used. Only the first table of the result
        /// is returned, and indexing Tables[0] throws if the result holds no tables.
        /// </summary>
        public DataTable List()
        {
            try
            {
                DB objDB = new DB();
                
                objDB.Procedure = "RXP_Getdata";
                objDB.Function = "Inventory.List";
                return objDB.ProcessValue0().Tables[0];
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
        #endregion

        #region GetKey

        /// <summary>
        /// Uses the same procedure and id slot as GetID, but with the GetPOSOneClick tag, and
        /// returns only the first table.
        /// </summary>
        public DataTable GetIDInventory(long RecordId)
        {

            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata";
                objDB.Function = "Inventory.GetPOSOneClick";
                objDB.argument1 = RecordId;

                return objDB.ProcessValue1().Tables[0];
                
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        #endregion

        #region Search Drug Name
        /// <summary>
        /// The search text goes through argument1 unchanged; no trimming or wildcard is added here.
        /// </summary>
        public DataTable SearchDrug(string strDrug)
        {

            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata";
                objDB.Function = "Inventory.DrugSearch";
                objDB.argument1 = strDrug;

                return objDB.ProcessValue1().Tables[0];
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
        #endregion
        #region OTC Value
        /// <summary>
        /// Dates arrive as strings and are forwarded as they are, so their format is set by the
        /// caller. argument4 carries the vendor, and argument5 is also filled.
        /// </summary>
        public DataSet GetIDForOTC(string RecordId, string strFromDate, string strToDate, string VenderId)
        {
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetdataDrug";
                objDB.Function = "Inventory.GetIDForOTCDrug";
                objDB.argument1 = RecordId;
                objDB.argument2 = strFromDate;
                objDB.argument3 = strToDate;
                objDB.argument4 = VenderId;
                objDB.argument5 = "";
                return objDB.ProcessValue1();
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Uses the same slots as GetIDForOTC without the vendor, with a total tag, and returns the
        /// whole DataSet.
        /// </summary>
        public DataSet GetIDForOTCtotal(string RecordId, string strFromDate, string strToDate)
        {
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetdataDrug";
                objDB.Function = "Inventory.GetIDForOTCDrugTotal";
                objDB.argument1 = RecordId;
                objDB.argument2 = strFromDate;
                objDB.argument3 = strToDate;
                return objDB.ProcessValue1();
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        #endregion

        #region Narcotic Drug

        /// <summary>
        /// Only the id slot is set; the result comes from ProcessNarcotic rather than from a
        /// ProcessValue call.
        /// </summary>
        public DataSet GetAllRecordOTC(string RecordId)
        {
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetdataDrug";
                objDB.Function = "Inventory.GetAllOTCDrug";
                objDB.argument1 = RecordId;

                return objDB.ProcessNarcotic();
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Argument order differs from the OTC lookups: the two dates fill argument1 and argument2
        /// and the record id fills argument3, matching a three-slot ProcessValue3 call.
        /// </summary>
        public DataTable NarcoticDrugDetail(string strFromDate, string strToDate, string RecordId)
        {
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_NarcoticInvMgmt";
                objDB.Function = "Process.Narcotic";
                objDB.argument1 = strFromDate;
                objDB.argument2 = strToDate;
                objDB.argument3 = RecordId;
                return objDB.ProcessValue3().Tables[0];
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        #endregion
	}
}
