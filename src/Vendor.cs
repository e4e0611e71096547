/*
 * Represents a vendor record that carries its own fields together with a stored-procedure name and
 * function tag, and writes itself to the database. Write methods set Procedure to RXP_Vendor and a
 * Vendor tag on the object passed in, then call that object's Process. Process maps every field to
 * a parameter and returns the string from DB.Process unchanged. Read methods build a DB object
 * against RXP_GetData with a tag and at most one argument, and return the first table of the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using DrateFen.DAL;

namespace DrateFen.BLL
{
    /// <summary>
    /// Unlike Admins, Procedure, Function and Process are public here, so any caller can point an
    /// instance at a different procedure or run it directly.
    /// </summary>
    public class Vendor
    {
        #region "Members"

        private string _Proc;
        private string _Func;
        private Int64 _RecordID;
        private string _VendorID;
        private string _VendorName;
        private string _VendorAccNo;
        private string _CustomerAccNo;
        private string _ContactName;
        private string _Address;
        private string _City;
        private string _State;
        private string _Phone;
        private string _Zip;
        private string _Fax;
        private string _RepresentativeName;
        private string _RepresentativePhone;
        private string _RepresentativeFax;
        private string _RepresentativeEmail;
        private string _Status;
        private DateTime _CreatedDate = ClsGeneral.CurrentDateTime;
        private DateTime _ModifiedDate = ClsGeneral.CurrentDateTime;

        public string Procedure
        {
            get { return _Proc; }
            set { _Proc = value; }
        }

        public string Function
        {
            get { return _Func; }
            set { _Func = value; }
        }

        public Int64 RecordId
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }

        public string VendorID
        {
            get { return _VendorID; }
            set { _VendorID = value; }
        }

        public string VendorName
        {
            get { return _VendorName; }
            set { _VendorName = value; }
        }
        public string VendorAccNo
        {
            get { return _VendorAccNo; }
            set { _VendorAccNo = value; }
        }
        public string CustomerAccNo
        {
            get { return _CustomerAccNo; }
            set { _CustomerAccNo = value; }
        }
        public string ContactName
        {
            get { return _ContactName; }
            set { _ContactName = value; }
        }
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }
        public string City
        {
            get { return _City; }
            set { _City = value; }
        }
        public string State
        {
            get { return _State; }
            set { _State = value; }
        }
        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }
        public string Zip
        {
            get { return _Zip; }
            set { _Zip = value; }
        }
        public string Fax
        {
            get { return _Fax; }
            set { _Fax = value; }
        }
        public string RepresentativeName
        {
            get { return _RepresentativeName; }
            set { _RepresentativeName = value; }
        }
        public string RepresentativePhone
        {
            get { return _RepresentativePhone; }
            set { _RepresentativePhone = value; }
        }
        public string RepresentativeFax
        {
            get { return _RepresentativeFax; }
            set { _RepresentativeFax = value; }
        }
        public string RepresentativeEmail
        {
            get { return _RepresentativeEmail; }
            set { _RepresentativeEmail = value; }
        }
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public DateTime CreatedDate
        {
            get { return _CreatedDate; }
            set { _CreatedDate = value; }
        }

        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set { _ModifiedDate = value; }
        }

        public string Process(Vendor objVendor)
        {
            try
            {
                // objVendor.Procedure must already be set when this runs, since GetCommand
                // receives it. The write methods below set it immediately before calling.
                SqlCommand cmd = DBAccess.GetCommand(objVendor.Procedure);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("@RecordID", System.Data.SqlDbType.BigInt).Value = objVendor.RecordId;
                cmd.Parameters.Add("@VendorID", System.Data.SqlDbType.VarChar).Value = objVendor.VendorID;
                cmd.Parameters.Add("@VendorName", System.Data.SqlDbType.VarChar).Value = objVendor.VendorName;
                cmd.Parameters.Add("@VendorAccNo", System.Data.SqlDbType.VarChar).Value = objVendor.VendorAccNo;
                cmd.Parameters.Add("@CustomerAccNo", System.Data.SqlDbType.VarChar).Value = objVendor.CustomerAccNo;
                cmd.Parameters.Add("@ContactName", System.Data.SqlDbType.VarChar).Value = objVendor.ContactName;
                cmd.Parameters.Add("@Address", System.Data.SqlDbType.VarChar).Value = objVendor.Address;
                cmd.Parameters.Add("@City", System.Data.SqlDbType.VarChar).Value = objVendor.City;
                cmd.Parameters.Add("@State", System.Data.SqlDbType.VarChar).Value = objVendor.State;
                cmd.Parameters.Add("@Phone", System.Data.SqlDbType.VarChar).Value = objVendor.Phone;
                cmd.Parameters.Add("@Fax", System.Data.SqlDbType.VarChar).Value = objVendor.Fax;
                cmd.Parameters.Add("@Zip", System.Data.SqlDbType.VarChar).Value = objVendor.Zip;
                cmd.Parameters.Add("@RepresentativeName", System.Data.SqlDbType.VarChar).Value = objVendor.RepresentativeName;
                cmd.Parameters.Add("@RepresentativePhone", System.Data.SqlDbType.VarChar).Value = objVendor.RepresentativePhone;
                cmd.Parameters.Add("@RepresentativeFax", System.Data.SqlDbType.VarChar).Value = objVendor.RepresentativeFax;
                cmd.Parameters.Add("@RepresentativeEmail", System.Data.SqlDbType.VarChar).Value = objVendor.RepresentativeEmail;
                cmd.Parameters.Add("@Status", System.Data.SqlDbType.VarChar).Value = objVendor.Status;
                cmd.Parameters.Add("@CreatedDate", System.Data.SqlDbType.DateTime).Value = objVendor.CreatedDate;
                cmd.Parameters.Add("@ModifiedDate", System.Data.SqlDbType.DateTime).Value = objVendor.ModifiedDate;
                // @func carries the Vendor tag that tells the RXP_Vendor calls apart, because all
                // of them share the same procedure name.
                cmd.Parameters.Add("@func", System.Data.SqlDbType.VarChar).Value = objVendor.Function;
                cmd.Parameters.Add("@ErrorCode", System.Data.SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;

                return DB.Process(cmd);

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }




        /// <summary>
        /// Add a new Vendor
        /// </summary>
        /// <returns></returns>
        public string AddVendor(Vendor objVendor)
        {
            try
            {
                // Tags the passed object and calls that object's own Process, so the instance this
                // method is called on plays no part. The passed object keeps the new Procedure and
                // Function afterwards.
                objVendor.Procedure = "RXP_Vendor";
                objVendor.Function = "Vendor.Add";
                return objVendor.Process(objVendor);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Update the Vendor status
        /// </summary>
        /// <param name="objVendor"></param>
        /// <returns></returns>
        public string UpdateStatus(Vendor objVendor)
        {
            try
            {
                // Uses the Vendor.Updatestatus tag. Every other field of the object is sent along
                // with Status.
                objVendor.Procedure = "RXP_Vendor";
                objVendor.Function = "Vendor.Updatestatus";
                return objVendor.Process(objVendor);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Update the Vendor Detail
        /// </summary>
        /// <param name="objVendor"></param>
        /// <returns></returns>
        public string UpdateVendorDetail(Vendor objVendor)
        {
            try
            {
                // Same path as AddVendor, but with the Vendor.Update tag. The object's RecordId is
                // sent as @RecordID.
                objVendor.Procedure = "RXP_Vendor";
                objVendor.Function = "Vendor.Update";
                return objVendor.Process(objVendor);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Get the Vendor List
        /// </summary>
        /// <returns></returns>
        public DataTable VendorList()
        {
            try
            {
                // No argument is set; only the Vendor.List tag is given to RXP_GetData before
                // ProcessValue0 runs. If the result holds no tables, Tables[0] throws.
                DB DB = new DB();
                DB.Procedure = "RXP_GetData";
                DB.Function = "Vendor.List";
                return DB.ProcessValue0().Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Search the Vendor
        /// </summary>
        /// <param name="vendor"></param>
        /// <returns></returns>
        public DataTable SearchVendor(string vendor)
        {
            try
            {
                // The search text goes as argument1 under the Vendor.Search tag, and the first
                // result table is returned.
                DB DB = new DB();
                DB.Procedure = "RXP_GetData";
                DB.Function = "Vendor.Search";
                DB.argument1 = vendor;
                return DB.ProcessValue1().Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Get the Vendor id
        /// </summary>
        /// <param name="vendorID"></param>
        /// <returns></returns>
        public DataTable GetID(string vendorID)
        {
            try
            {
                // Takes the vendor id as a string and passes it as argument1 under Vendor.GetID.
                // Admins.GetID, by contrast, passes an Int64.
                DB DB = new DB();
                DB.Procedure = "RXP_GetData";
                DB.Function = "Vendor.GetID";
                DB.argument1 = vendorID;
                return DB.ProcessValue1().Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        #endregion
    }
}
