/*
 * Holds one pharmacy record in memory and saves or reads it through SQL Server stored procedures.
 * The add and update methods write a procedure name into Procedure and a function tag into
 * Function on the object they are given. They then call one of four builders (Process, Process1,
 * ProcessTF, Process2), which copy that object's properties into stored-procedure parameters and
 * hand the command to DB.Process or DB.ProcessTF. The read methods take a different path: they
 * fill a DB object with RXP_GetData, a tag and an argument, except GetPharmacyName, which opens
 * its own connection. Procedure must be set before a builder runs, because it names the command
 * and decides whether @Currentdate is added.
 */
using System;
using System.Collections.Generic;
using DrateFen.DAL;
using System.Data;
using System.Data.SqlClient;

namespace DrateFen.BLL
{
    public class Pharmacy
    {
        #region :: [ PRIVATE VARIABLE ] ::
        /// <summary>
        /// Name of the stored procedure the builders run. DBAccess.GetCommand receives it, and
        /// Process and Process1 compare it with fixed names.
        /// </summary>
        private string _Proc;
        private string _Func;

        private long _RecordID = 0;
        private string _PharmacyID;
        private string _Name;
        private string _Address;
        private string _City;
        private string _State;
        private string _Zip;
        private string _Phone;
        private string _Fax;
        private string _NCPDP;
        private string _NPI;
        /// <summary>
        /// Taken from ClsGeneral.CurrentDateTime when the object is constructed, so a record that
        /// is never given a price date sends its creation time.
        /// </summary>
        private DateTime _Last_Price_Update = ClsGeneral.CurrentDateTime;
        private string _Medicaid_Provider;
        private string _DEA;
        private string _ContactName;
        private string _RPH;
        private string _State_License_DPS;
        private string _Medicaid_Pin;
        private string _NY_Magnetic_Supplier;
        private string _NY_Magnetic_Serial;
        private string _Next_Ny_Medicaid_Invoice;
        private string _Remark;
        private string _Status;
        private string _SoftwareVenderId;
        private string _IsAcceptsAssignment;
        private string _ServiceType;
        private string _EmailId;
        private string _StoreNo;
        private DateTime _SSActiveStrtTime ;
        private DateTime _SSactiveEndTime ;
        private string _SsServicelevel;
        private string _SpecialityID;
        private string _ShortnameOfPharmacy;


         Validate objvalidate = new Validate();

         /// <summary>
         /// Both stamps are taken when the object is built. Process sends both on add and on
         /// update, so an update also sends a fresh CreatedDate unless the caller assigns the
         /// stored value first.
         /// </summary>
         private DateTime _CreatedDate = ClsGeneral.CurrentDateTime;
         private DateTime _ModifiedDate = ClsGeneral.CurrentDateTime;

        #endregion :: [ PRIVATE VARIABLE ] ::

         public string ShortnameOfPharmacy
         {
             get { return _ShortnameOfPharmacy; }
             set { _ShortnameOfPharmacy = value; }
         }
        public string SpecialityID
        {
            get { return _SpecialityID; }
            set { _SpecialityID = value; }
        }


         public string StoreNo
         {
             get { return _StoreNo; }
             set { _StoreNo = value; }
         }
         /// <summary>
         /// Only Process passes the two service times and StoreNo, so they reach the database only
         /// through Add, Update, UpdateRemark and UpdateStatus.
         /// </summary>
         public DateTime SSActiveStrtTime
         {
             get { return _SSActiveStrtTime; }
             set { _SSActiveStrtTime = value; }
         }
         public DateTime SSactiveEndTime
         {
             get { return _SSactiveEndTime; }
             set { _SSactiveEndTime = value; }
         }
        public string SsServicelevel
         {
             get { return _SsServicelevel; }
             set { _SsServicelevel = value; }
         }

        public string ServiceType
        {
            get { return _ServiceType; }
            set { _ServiceType = value; }
        }
        public string EmailId
        {
            get { return _EmailId; }
            set { _EmailId = value; }
        }
        public string IsAcceptsAssignment
        {
            get { return _IsAcceptsAssignment; }
            set { _IsAcceptsAssignment = value; }
        }
        public string SoftwareVenderId
        {
            get { return _SoftwareVenderId; }
            set { _SoftwareVenderId = value; }
        }
        /// <summary>
        /// Set by each execution method just before it calls a builder. The value stays on the
        /// caller's object after the call returns.
        /// </summary>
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
        public string ContactName
        {
            get { return _ContactName; }
            set { _ContactName = value; }
        }
        public string RPH
        {
            get { return _RPH; }
            set { _RPH = value; }
        }
        #region :: [ PUBLIC PROPERTIES ] ::
        public long RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }
        public string PharmacyID
        {
            get { return _PharmacyID; }
            set { _PharmacyID = value; }
        }
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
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
        public string Zip
        {
            get { return _Zip; }
            set { _Zip = value; }
        }
        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }
        public string Fax
        {
            get { return _Fax; }
            set { _Fax = value; }
        }
        public string NCPDP
        {
            get { return _NCPDP; }
            set { _NCPDP = value; }
        }
        public string NPI
        {
            get { return _NPI; }
            set { _NPI = value; }
        }
        public DateTime Last_Price_Update
        {
            get { return _Last_Price_Update; }
            set { _Last_Price_Update = value; }
        }
        public string Medicaid_Provider
        {
            get { return _Medicaid_Provider; }
            set { _Medicaid_Provider = value; }
        }
        public string DEA
        {
            get { return _DEA; }
            set { _DEA = value; }
        }
        public string State_License_DPS
        {
            get { return _State_License_DPS; }
            set { _State_License_DPS = value; }
        }
        public string Medicaid_Pin
        {
            get { return _Medicaid_Pin; }
            set { _Medicaid_Pin = value; }
        }
        public string NY_Magnetic_Supplier
        {
            get { return _NY_Magnetic_Supplier; }
            set { _NY_Magnetic_Supplier = value; }
        }
        public string NY_Magnetic_Serial
        {
            get { return _NY_Magnetic_Serial; }
            set { _NY_Magnetic_Serial = value; }
        }
        public string Next_Ny_Medicaid_Invoice
        {
            get { return _Next_Ny_Medicaid_Invoice; }
            set { _Next_Ny_Medicaid_Invoice = value; }
        }
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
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

        public string faclityId = "";
        #endregion :: [ PUBLIC PROPERTIES ] ::

        #region :: [ DATABASE ] ::

        /// <summary>
        /// Builds the largest parameter set, used for the RXP_Pharmacy calls: Add, Update,
        /// UpdateRemark and UpdateStatus. It reads every value from the argument, not from this
        /// instance, so the object the method is called on does not matter. It returns the string
        /// that DB.Process produces.
        /// </summary>
        public string Process(Pharmacy _Pharmacy)
        {
            try
            {
                // The command is created from the argument's Procedure, so a caller that calls
                // this directly must set Procedure first or the wrong procedure runs.
                SqlCommand objCmd = DBAccess.GetCommand(_Pharmacy.Procedure);
                objCmd.CommandType = CommandType.StoredProcedure;


                // A null string property leaves a parameter's Value as null. ADO.NET then treats
                // that parameter as not supplied rather than as DBNull, so the procedure's default
                // for that parameter applies.
                objCmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Pharmacy.RecordID;
                objCmd.Parameters.Add("@Address", SqlDbType.VarChar).Value = _Pharmacy.Address;
                objCmd.Parameters.Add("@City", SqlDbType.VarChar).Value = _Pharmacy.City;
                objCmd.Parameters.Add("@DEA", SqlDbType.VarChar).Value = _Pharmacy.DEA;
                objCmd.Parameters.Add("@Fax", SqlDbType.VarChar).Value = _Pharmacy.Fax;
                // Reads the backing fields for EmailId, ServiceType, SoftwareVenderId and
                // IsAcceptsAssignment directly. This gives the same values as the properties,
                // because those accessors only get and set.
                objCmd.Parameters.Add("@EmailId", SqlDbType.VarChar).Value = _Pharmacy._EmailId;
                objCmd.Parameters.Add("@Last_Price_Update", SqlDbType.DateTime).Value = _Pharmacy.Last_Price_Update;
                objCmd.Parameters.Add("@Medicaid_Pin", SqlDbType.VarChar).Value = _Pharmacy.Medicaid_Pin;
                objCmd.Parameters.Add("@Medicaid_Provider", SqlDbType.VarChar).Value = _Pharmacy.Medicaid_Provider;
                objCmd.Parameters.Add("@Name", SqlDbType.VarChar).Value = _Pharmacy.Name;
                objCmd.Parameters.Add("@NCPDP", SqlDbType.VarChar).Value = _Pharmacy.NCPDP;
                objCmd.Parameters.Add("@Contact", SqlDbType.VarChar).Value = _Pharmacy.ContactName;
                objCmd.Parameters.Add("@RPH", SqlDbType.VarChar).Value = _Pharmacy.RPH;
                objCmd.Parameters.Add("@Next_Ny_Medicaid_Invoice", SqlDbType.VarChar).Value = _Pharmacy.Next_Ny_Medicaid_Invoice;
                objCmd.Parameters.Add("@NPI", SqlDbType.VarChar).Value = _Pharmacy.NPI;
                objCmd.Parameters.Add("@NY_Magnetic_Serial", SqlDbType.VarChar).Value = _Pharmacy.NY_Magnetic_Serial;
                objCmd.Parameters.Add("@NY_Magnetic_Supplier", SqlDbType.VarChar).Value = _Pharmacy.NY_Magnetic_Supplier;
                objCmd.Parameters.Add("@PharmacyID", SqlDbType.VarChar).Value = _Pharmacy.PharmacyID;
                objCmd.Parameters.Add("@Phone", SqlDbType.VarChar).Value = _Pharmacy.Phone;
                objCmd.Parameters.Add("@Remark", SqlDbType.VarChar).Value = _Pharmacy.Remark;
                objCmd.Parameters.Add("@State", SqlDbType.VarChar).Value = _Pharmacy.State;
                objCmd.Parameters.Add("@State_License_DPS", SqlDbType.VarChar).Value = _Pharmacy.State_License_DPS;
                objCmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Pharmacy.Status;
                objCmd.Parameters.Add("@ServiceType", SqlDbType.VarChar).Value = _Pharmacy._ServiceType;
                // The only place faclityId leaves the object. Process1, ProcessTF and Process2
                // send no facility code.
                objCmd.Parameters.Add("@FacilityCode", SqlDbType.VarChar).Value = _Pharmacy.faclityId;
                objCmd.Parameters.Add("@Zip", SqlDbType.VarChar).Value = _Pharmacy.Zip;
                objCmd.Parameters.Add("@SoftwareVenderId", SqlDbType.VarChar).Value = _Pharmacy._SoftwareVenderId;
                objCmd.Parameters.Add("@IsAcceptsAssignment", SqlDbType.VarChar).Value = _Pharmacy._IsAcceptsAssignment;
                objCmd.Parameters.Add("@StoreNo", SqlDbType.VarChar).Value = _Pharmacy.StoreNo;
                objCmd.Parameters.Add("@SpecialityID", SqlDbType.VarChar).Value = _Pharmacy.SpecialityID;
                objCmd.Parameters.Add("@SSActiveStrtTime", SqlDbType.DateTime).Value = _Pharmacy.SSActiveStrtTime;
                objCmd.Parameters.Add("@SSactiveEndTime", SqlDbType.DateTime).Value = _Pharmacy.SSactiveEndTime;
                objCmd.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _Pharmacy.CreatedDate;
                objCmd.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _Pharmacy.ModifiedDate;
                objCmd.Parameters.Add("@NickName", SqlDbType.VarChar).Value = _Pharmacy.ShortnameOfPharmacy;
                objCmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Pharmacy.Function;
                // @ErrorCode is declared as an output parameter with a starting value of 0. The
                // procedure can write a status into it, and that status is read back after
                // DB.Process runs the command.
                objCmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                objCmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;

                // @Currentdate is added only for RXP_Pharmacy. Every execution method that calls
                // Process sets exactly that name, so on those paths it is always sent, while a
                // direct call with another procedure name leaves it out.
                if (_Pharmacy.Procedure == "RXP_Pharmacy")
                {
                    objCmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                }
                
                // DB.Process runs the prepared command and produces the string that each execution
                // method passes back to its caller.
                return DB.Process(objCmd);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// Builder for RXP_TransferRX, used by AddTransferInPharmacy and UpdateTransferPharmacy. It
        /// sends the address, identifiers, contact and RPH fields. It leaves out StoreNo,
        /// SpecialityID, the service times, the created and modified dates, the nickname,
        /// SoftwareVenderId and the facility code.
        /// </summary>
        public string Process1(Pharmacy _Pharmacy)
        {
            try
            {
                SqlCommand objCmd = DBAccess.GetCommand(_Pharmacy.Procedure);
                objCmd.CommandType = CommandType.StoredProcedure;

                objCmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Pharmacy.RecordID;
                objCmd.Parameters.Add("@PharmacyID", SqlDbType.VarChar).Value = _Pharmacy.PharmacyID;
                objCmd.Parameters.Add("@Name", SqlDbType.VarChar).Value = _Pharmacy.Name;
                objCmd.Parameters.Add("@Address", SqlDbType.VarChar).Value = _Pharmacy.Address;
                objCmd.Parameters.Add("@City", SqlDbType.VarChar).Value = _Pharmacy.City ;
                objCmd.Parameters.Add("@State", SqlDbType.VarChar).Value = _Pharmacy.State;
                objCmd.Parameters.Add("@Zip", SqlDbType.VarChar).Value = _Pharmacy.Zip;
                objCmd.Parameters.Add("@Phone", SqlDbType.VarChar).Value = _Pharmacy.Phone;
                objCmd.Parameters.Add("@Fax", SqlDbType.VarChar).Value = _Pharmacy.Fax;
                objCmd.Parameters.Add("@EmailId", SqlDbType.VarChar).Value = _Pharmacy._EmailId;
                objCmd.Parameters.Add("@NCPDP", SqlDbType.VarChar).Value = _Pharmacy.NCPDP;
                objCmd.Parameters.Add("@NPI", SqlDbType.VarChar).Value = _Pharmacy.NPI;
                objCmd.Parameters.Add("@Medicaid_Provider", SqlDbType.VarChar).Value = _Pharmacy.Medicaid_Provider;
                objCmd.Parameters.Add("@DEA", SqlDbType.VarChar).Value = _Pharmacy.DEA;
                objCmd.Parameters.Add("@State_License_DPS", SqlDbType.VarChar).Value = _Pharmacy.State_License_DPS;
                objCmd.Parameters.Add("@NY_Magnetic_Supplier", SqlDbType.VarChar).Value = _Pharmacy.NY_Magnetic_Supplier;
                objCmd.Parameters.Add("@NY_Magnetic_Serial", SqlDbType.VarChar).Value = _Pharmacy.NY_Magnetic_Serial;
                objCmd.Parameters.Add("@Next_Ny_Medicaid_Invoice", SqlDbType.VarChar).Value = _Pharmacy.Next_Ny_Medicaid_Invoice;
                objCmd.Parameters.Add("@Remark", SqlDbType.VarChar).Value = _Pharmacy.Remark;
                objCmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Pharmacy.Status;
                objCmd.Parameters.Add("@Contact", SqlDbType.VarChar).Value = _Pharmacy.ContactName;
                objCmd.Parameters.Add("@RPH", SqlDbType.VarChar).Value = _Pharmacy.RPH;
                objCmd.Parameters.Add("@IsAcceptsAssignment", SqlDbType.VarChar).Value = _Pharmacy._IsAcceptsAssignment;
                objCmd.Parameters.Add("@ServiceType", SqlDbType.VarChar).Value = _Pharmacy._ServiceType;
                objCmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Pharmacy.Function;
                objCmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                objCmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                // Same rule as in Process, keyed to this builder's own procedure name: both
                // callers set RXP_TransferRX, so @Currentdate is sent on every call made through
                // them.
                if (_Pharmacy.Procedure == "RXP_TransferRX")
                {
                    objCmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                }
                // Like Process, it hands the command to DB.Process. Only the parameter list
                // differs.
                return DB.Process(objCmd);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }


        public string ProcessTF(Pharmacy _TransferPharmacy)
        {
            try
            {
                SqlCommand objCmd = DBAccess.GetCommand(_TransferPharmacy.Procedure);
                objCmd.CommandType = CommandType.StoredProcedure;


                objCmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _TransferPharmacy.RecordID;
                objCmd.Parameters.Add("@PharmacyID", SqlDbType.VarChar).Value = _TransferPharmacy.PharmacyID;
                objCmd.Parameters.Add("@Name", SqlDbType.VarChar).Value = _TransferPharmacy.Name;
                objCmd.Parameters.Add("@Address", SqlDbType.VarChar).Value = _TransferPharmacy.Address;
                objCmd.Parameters.Add("@City", SqlDbType.VarChar).Value = _TransferPharmacy.City;
                objCmd.Parameters.Add("@State", SqlDbType.VarChar).Value = _TransferPharmacy.State;
                objCmd.Parameters.Add("@Zip", SqlDbType.VarChar).Value = _TransferPharmacy.Zip;
                objCmd.Parameters.Add("@EmailId", SqlDbType.VarChar).Value = _TransferPharmacy.EmailId;
                objCmd.Parameters.Add("@Phone", SqlDbType.VarChar).Value = _TransferPharmacy.Phone;
                objCmd.Parameters.Add("@Fax", SqlDbType.VarChar).Value = _TransferPharmacy.Fax;
                objCmd.Parameters.Add("@ServiceType", SqlDbType.VarChar).Value = _TransferPharmacy.ServiceType;
                objCmd.Parameters.Add("@NCPDP", SqlDbType.VarChar).Value = _TransferPharmacy.NCPDP;
                objCmd.Parameters.Add("@Medicaid_Provider", SqlDbType.VarChar).Value = _TransferPharmacy.Medicaid_Provider;
                objCmd.Parameters.Add("@NPI", SqlDbType.VarChar).Value = _TransferPharmacy.NPI;
                objCmd.Parameters.Add("@State_License_DPS", SqlDbType.VarChar).Value = _TransferPharmacy.State_License_DPS;
                objCmd.Parameters.Add("@DEA", SqlDbType.VarChar).Value = _TransferPharmacy.DEA;
                objCmd.Parameters.Add("@Remark", SqlDbType.VarChar).Value = _TransferPharmacy.Remark;
                objCmd.Parameters.Add("@NY_Magnetic_Serial", SqlDbType.VarChar).Value = _TransferPharmacy.NY_Magnetic_Serial;
                objCmd.Parameters.Add("@IsAcceptsAssignment", SqlDbType.VarChar).Value = _TransferPharmacy.IsAcceptsAssignment;
                objCmd.Parameters.Add("@NY_Magnetic_Supplier", SqlDbType.VarChar).Value = _TransferPharmacy.NY_Magnetic_Supplier;
                objCmd.Parameters.Add("@RPH", SqlDbType.VarChar).Value = _TransferPharmacy.RPH;
                objCmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _TransferPharmacy.Function;
                objCmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _TransferPharmacy.Status;
                objCmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                objCmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                // The only builder that sends its command to DB.ProcessTF rather than DB.Process.
                // Choosing between this method and Process2 therefore chooses which DB routine
                // runs the same parameters.
                return DB.ProcessTF(objCmd);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// Builds the same RXP_TransferPharmacy parameters as ProcessTF, but runs them through
        /// DB.Process. UpdatePharmacy relies on it.
        /// </summary>
        public string Process2(Pharmacy _TransferPharmacy)
        {
            try
            {
                SqlCommand objCmd = DBAccess.GetCommand(_TransferPharmacy.Procedure);
                objCmd.CommandType = CommandType.StoredProcedure;

                objCmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _TransferPharmacy.RecordID;
                objCmd.Parameters.Add("@PharmacyID", SqlDbType.VarChar).Value = _TransferPharmacy.PharmacyID;
                objCmd.Parameters.Add("@Name", SqlDbType.VarChar).Value = _TransferPharmacy.Name;
                objCmd.Parameters.Add("@Address", SqlDbType.VarChar).Value = _TransferPharmacy.Address;
                objCmd.Parameters.Add("@City", SqlDbType.VarChar).Value = _TransferPharmacy.City;
                objCmd.Parameters.Add("@State", SqlDbType.VarChar).Value = _TransferPharmacy.State;
                objCmd.Parameters.Add("@Zip", SqlDbType.VarChar).Value = _TransferPharmacy.Zip;
                objCmd.Parameters.Add("@EmailId", SqlDbType.VarChar).Value = _TransferPharmacy.EmailId;
                objCmd.Parameters.Add("@Phone", SqlDbType.VarChar).Value = _TransferPharmacy.Phone;
                objCmd.Parameters.Add("@Fax", SqlDbType.VarChar).Value = _TransferPharmacy.Fax;
                objCmd.Parameters.Add("@ServiceType", SqlDbType.VarChar).Value = _TransferPharmacy.ServiceType;
                objCmd.Parameters.Add("@NCPDP", SqlDbType.VarChar).Value = _TransferPharmacy.NCPDP;
                objCmd.Parameters.Add("@Medicaid_Provider", SqlDbType.VarChar).Value = _TransferPharmacy.Medicaid_Provider;
                objCmd.Parameters.Add("@NPI", SqlDbType.VarChar).Value = _TransferPharmacy.NPI;
                objCmd.Parameters.Add("@State_License_DPS", SqlDbType.VarChar).Value = _TransferPharmacy.State_License_DPS;
                objCmd.Parameters.Add("@DEA", SqlDbType.VarChar).Value = _TransferPharmacy.DEA;
                objCmd.Parameters.Add("@Remark", SqlDbType.VarChar).Value = _TransferPharmacy.Remark;
                objCmd.Parameters.Add("@NY_Magnetic_Serial", SqlDbType.VarChar).Value = _TransferPharmacy.NY_Magnetic_Serial;
                objCmd.Parameters.Add("@IsAcceptsAssignment", SqlDbType.VarChar).Value = _TransferPharmacy.IsAcceptsAssignment;
                objCmd.Parameters.Add("@NY_Magnetic_Supplier", SqlDbType.VarChar).Value = _TransferPharmacy.NY_Magnetic_Supplier;
                objCmd.Parameters.Add("@RPH", SqlDbType.VarChar).Value = _TransferPharmacy.RPH;
                objCmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _TransferPharmacy.Function;
                objCmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _TransferPharmacy.Status;
                objCmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                objCmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                // Uses DB.Process, so the returned string comes from the same routine that serves
                // the RXP_Pharmacy and RXP_TransferRX saves.
                return DB.Process(objCmd);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }
        #endregion

        #region :: [ EXECUTION METHODs ] ::
        /// <summary>
        /// Adds a record through RXP_TransferPharmacy with the tag "Pharmacy.AddPharmacy". It
        /// overwrites Procedure and Function on the argument, then calls the argument's own
        /// ProcessTF.
        /// </summary>
        public string AddPharmacy(Pharmacy _TransferPharmacy)
        {
            try
            {
                // Procedure and Function must both be assigned before the builder runs. GetCommand
                // reads the first, and the second becomes @func, which the procedure receives as
                // the operation tag.
                _TransferPharmacy.Procedure = "RXP_TransferPharmacy";
                _TransferPharmacy.Function = "Pharmacy.AddPharmacy";

                return _TransferPharmacy.ProcessTF(_TransferPharmacy);

            }
            catch (Exception e)
            {
                throw (e);
            }
        }


        /// <summary>
        /// Same procedure as AddPharmacy, told apart only by the tag "Pharmacy.UpdatePharmacy". It
        /// goes through Process2, and so through DB.Process, instead of ProcessTF.
        /// </summary>
        public string UpdatePharmacy(Pharmacy _TransferPharmacy)
        {
            try
            {
                _TransferPharmacy.Procedure = "RXP_TransferPharmacy";
                _TransferPharmacy.Function = "Pharmacy.UpdatePharmacy";
                return _TransferPharmacy.Process2(_TransferPharmacy);

            }
            catch (Exception e)
            {
                throw (e);
            }
        }


        /// <summary>
        /// Saves a new pharmacy through RXP_Pharmacy with the tag "Pharmacy.Add". Process sends the
        /// full parameter set, including the facility code and the service times.
        /// </summary>
        public string Add(Pharmacy objPharmacy)
        {
            try
            {
                objPharmacy.Procedure = "RXP_Pharmacy";
                objPharmacy.Function = "Pharmacy.Add";
                return objPharmacy.Process(objPharmacy);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }


        public string AddTransferInPharmacy(Pharmacy objPharmacy)
        {
            try
            {
                // This exact name is what makes Process1 add @Currentdate, so changing it here
                // also drops that parameter.
                objPharmacy.Procedure = "RXP_TransferRX";
                objPharmacy.Function = "Pharmacy.AddTransferPharmacy";
                return objPharmacy.Process1(objPharmacy);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        public string UpdateTransferPharmacy(Pharmacy objPharmacy)
        {
            try
            {
                objPharmacy.Procedure = "RXP_TransferRX";
                objPharmacy.Function = "Pharmacy.UpdateTransferPharmacy";
                return objPharmacy.Process1(objPharmacy);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// Updates through RXP_Pharmacy with the full Process parameter set. Every field on the
        /// argument is sent, so unset properties go out as their defaults or unsupplied nulls.
        /// </summary>
        public string Update(Pharmacy objPharmacy)
        {
            try
            {
                objPharmacy.Procedure = "RXP_Pharmacy";
                objPharmacy.Function = "Pharmacy.Update";
                return objPharmacy.Process(objPharmacy);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// Uses the same full parameter set as Update. Only the tag "Pharmacy.UpdateRemark" marks
        /// it as a remark change, so any narrowing to the remark field depends on that tag.
        /// </summary>
        public string UpdateRemark(Pharmacy objPharmacy)
        {
            try
            {
                objPharmacy.Procedure = "RXP_Pharmacy";
                objPharmacy.Function = "Pharmacy.UpdateRemark";
                return objPharmacy.Process(objPharmacy);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// Like UpdateRemark, it sends every field and tells the procedure its purpose only through
        /// the tag.
        /// </summary>
        public string UpdateStatus(Pharmacy objPharmacy)
        {
            try
            {
                objPharmacy.Procedure = "RXP_Pharmacy";
                // The tag is written as "Pharmacy.Updatestatus" with a lowercase s. The procedure
                // receives this exact string, so any comparison against it must use the same
                // spelling.
                objPharmacy.Function = "Pharmacy.Updatestatus";
                return objPharmacy.Process(objPharmacy);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// Reads one record by its numeric id through the shared RXP_GetData procedure. The
        /// "Pharmacy.GetID" tag selects the query and argument1 carries the id.
        /// </summary>
        public DataTable GetID(long recordid)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "Pharmacy.GetID";
                db.argument1 = recordid;

                // ProcessValue1 returns a DataSet and only its first table is returned. If the
                // DataSet holds no table, indexing Tables[0] throws, and the catch block passes
                // the exception on.
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// Reads pharmacy names through RXP_GetTopPharmacyName on a connection this method opens
        /// itself, instead of going through the DB helper.
        /// </summary>
        public DataTable GetPharmacyName()
        {
            SqlCommand cmd = new SqlCommand();
            ConnManager cManager = new ConnManager();
            // The connection comes from ConnManager.OpenDBConnection and is used open. The finally
            // block is the only place that closes it.
            cmd.Connection = cManager.OpenDBConnection;
            try
            {
                cmd.CommandText = "RXP_GetTopPharmacyName";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.ExecuteNonQuery();
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                // When the command's connection is already open, SqlDataAdapter.Fill leaves it
                // open, so the close in finally is still needed after a successful fill.
                sda.Fill(dt);
                return dt;
            }
            catch (Exception e)
            {
                throw (e);
            }
            finally
            {
                // Runs on success and on failure alike, so the connection opened above is released
                // either way.
                cmd.Connection.Close();
            }
        }



        /// <summary>
        /// Returns the first table of RXP_GetData for the tag "Pharmacy.List". ProcessValue0 is the
        /// variant that takes no argument.
        /// </summary>
        public DataTable List()
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "Pharmacy.List";

                // As in GetID, only Tables[0] is returned, and a result with no tables throws.
                return db.ProcessValue0().Tables[0];

            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// Passes the search text unchanged as argument1 with the tag "Pharmacy.Search". How the
        /// text is matched is up to RXP_GetData.
        /// </summary>
        public DataTable Search(string pname)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "Pharmacy.Search";
                // A null or empty pname is passed through as given, because no check is made
                // before the call.
                db.argument1 = pname;

                return db.ProcessValue1().Tables[0];
            }
            catch (Exception e)
            {
                throw (e);
            }

        }

        #endregion
    }
}
