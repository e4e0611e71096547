/*
 * Represents a user record and sends it to the RXP_User stored procedure and to read queries
 * through the DB helper. Write and login methods set a private procedure name and function tag on
 * an Admins object, then pass it to Process. Process copies every property into a stored-procedure
 * command, encrypts the password fields, runs the command and turns the @ErrorCode output into a
 * result string. Most read methods build a DB object with RXP_GetData, a function tag and at most
 * one argument, and return the first table of the result. GetMyPermissions and GetMyPreferences
 * build a smaller command of their own and read a single value from the returned rows.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using DrateFen.DAL;
using DrateFen.Utils;

namespace DrateFen.BLL
{
    /// <summary>
    /// Class Admins
    /// </summary>
    public class Admins
    {

        #region "Members"
        /// <summary>
        /// Name of the stored procedure that Process and GetCommand receive. The property over it
        /// is private, so only this class's methods choose which procedure runs.
        /// </summary>
        private string _Proc;
        private string _Func;
        private Int64 _RecordID;
        private string _UserID;
        private string _FirstName;
        private string _LastName;
        private string _Username;
        private string _Rph_Initials;
        private string _Pass;
        private string _AccesCode;
        private string _OldPass;
        private string _Address;
        private string _City;
        private string _State;
        private string _Zip;
        private string _Phone;
        private string _Fax;
        private string _Social_Security;
        private string _EmailID;
        private string _Product_ID_Qualifier;
        private string _ProviderID;
        private string _Allowed_add_update;
        private string _Status;
        private DateTime _LastLogin = System.DateTime.Now;
        private DateTime _CreatedDate = System.DateTime.Now;
        private DateTime _ModifiedDate = System.DateTime.Now;
        /// <summary>
        /// Kept as text but sent as a BigInt; see the conversion in Process.
        /// </summary>
        private string _PCChargeUserID;
        private Int64 _Permissions;
        private Int64 _UserPreferences;
        private int _UserType;

        /// <summary>
        /// Get\Set Permissions.
        /// </summary>
        public Int64 Permissions
        {
            get { return _Permissions; }
            set { _Permissions = value; }
        }

        /// <summary>
        /// Get\Set Preferences.
        /// </summary>
        public Int64 UserPreferences
        {
            get { return _UserPreferences; }
            set { _UserPreferences = value; }
        }

        /// <summary>
        /// Get\Set UserType.
        /// </summary>
        public int UserType
        {
            get { return _UserType; }
            set { _UserType = value; }
        }


        /// <summary>
        /// Get\Set AccesCode.
        /// </summary>
        public string AccesCode
        {
            get { return _AccesCode; }
            set { _AccesCode = value; }
        }
        private string Procedure
        {
            get { return _Proc; }
            set { _Proc = value; }
        }
        /// <summary>
        /// Get\Set PCChargeUserID
        /// </summary>
        public string PCChargeUserID
        {
            get { return _PCChargeUserID; }
            set { _PCChargeUserID = value; }
        }
        private string Function
        {
            get { return _Func; }
            set { _Func = value; }
        }
        public Int64 RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }
        /// <summary>
        /// Set UserID
        /// </summary>
        public string UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }
        /// <summary>
        /// Set First Name
        /// </summary>
        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }
        /// <summary>
        /// Set LastName
        /// </summary>
        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }
        /// <summary>
        /// Set LoginName
        /// </summary>
        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }
        /// <summary>
        /// Set Rph_Initials
        /// </summary>
        public string Rph_Initials
        {
            get { return _Rph_Initials; }
            set { _Rph_Initials = value; }
        }
        /// <summary>
        /// Set Pass
        /// </summary>
        public string Pass
        {
            get { return _Pass; }
            set { _Pass = value; }
        }
        public string OldPass
        {
            get { return _OldPass; }
            set { _OldPass = value; }
        }
        /// <summary>
        /// Set Address
        /// </summary>
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }
        /// <summary>
        /// Set City
        /// </summary>
        public string City
        {
            get { return _City; }
            set { _City = value; }
        }
        /// <summary>
        /// Set State
        /// </summary>
        public string State
        {
            get { return _State; }
            set { _State = value; }
        }
        /// <summary>
        /// Set Zip
        /// </summary>
        public string Zip
        {
            get { return _Zip; }
            set { _Zip = value; }
        }
        /// <summary>
        /// Set Phone
        /// </summary>
        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }
        /// <summary>
        /// Set Fax
        /// </summary>
        public string Fax
        {
            get { return _Fax; }
            set { _Fax = value; }
        }
        /// <summary>
        /// Set State_License
        /// </summary>
        public string Social_Security
        {
            get { return _Social_Security; }
            set { _Social_Security = value; }
        }
        /// <summary>
        /// Set EmailID
        /// </summary>
        public string EmailID
        {
            get { return _EmailID; }
            set { _EmailID = value; }
        }
        /// <summary>
        /// Set Product_ID_Qualifier
        /// </summary>
        public string Product_ID_Qualifier
        {
            get { return _Product_ID_Qualifier; }
            set { _Product_ID_Qualifier = value; }
        }
        /// <summary>
        /// Set ProviderID
        /// </summary>
        public string ProviderID
        {
            get { return _ProviderID; }
            set { _ProviderID = value; }
        }
        /// <summary>
        /// Set Allowed_add_update
        /// </summary>
        public string Allowed_add_update
        {
            get { return _Allowed_add_update; }
            set { _Allowed_add_update = value; }
        }
        /// <summary>
        /// Set Status
        /// </summary>
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        /// <summary>
        /// Set LastLogin
        /// </summary>
        public DateTime LastLogin
        {
            get { return _LastLogin; }
            set { _LastLogin = value; }
        }
        /// <summary>
        /// Set CreatedDate
        /// </summary>
        public DateTime CreatedDate
        {
            get { return _CreatedDate; }
            set { _CreatedDate = value; }
        }
        /// <summary>
        /// Set ModifiedDate
        /// </summary>
        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set { _ModifiedDate = value; }
        }

        private string Process(Admins _Admins)
        {
            SqlCommand _scmd;
            string _Result = "";
            try
            {
                _scmd = DBAccess.GetCommand(_Admins.Procedure);
                _scmd.CommandType = System.Data.CommandType.StoredProcedure;

                // Every call sends the full parameter set. A login or last-login call therefore
                // also passes the unset fields of its fresh object, with null values.
                _scmd.Parameters.Add("@RecordID", System.Data.SqlDbType.BigInt).Value = _Admins.RecordID;
                _scmd.Parameters.Add("@UserID", System.Data.SqlDbType.VarChar).Value = _Admins.UserID;
                _scmd.Parameters.Add("@FirstName", System.Data.SqlDbType.VarChar).Value = _Admins.FirstName;
                _scmd.Parameters.Add("@LastName", System.Data.SqlDbType.VarChar).Value = _Admins.LastName;
                _scmd.Parameters.Add("@Username", System.Data.SqlDbType.VarChar).Value = _Admins.Username;
                _scmd.Parameters.Add("@Rph_Initials", System.Data.SqlDbType.VarChar).Value = _Admins.Rph_Initials;
                // A null password is sent as an empty string and is not encrypted. Any other
                // value, including an empty string, goes through Encrypt.encryptPassword, so the
                // parameter never carries the plain text the caller gave.
                _scmd.Parameters.Add("@Pass", System.Data.SqlDbType.VarChar).Value = _Admins.Pass == null ? "" : Encrypt.encryptPassword(_Admins.Pass);
                _scmd.Parameters.Add("@Address", System.Data.SqlDbType.VarChar).Value = _Admins.Address;
                _scmd.Parameters.Add("@OldPassword", System.Data.SqlDbType.VarChar).Value = _Admins.OldPass == null ? "" : Encrypt.encryptPassword(_Admins.OldPass);
                _scmd.Parameters.Add("@City", System.Data.SqlDbType.VarChar).Value = _Admins.City;
                _scmd.Parameters.Add("@State", System.Data.SqlDbType.VarChar).Value = _Admins.State;
                _scmd.Parameters.Add("@Zip", System.Data.SqlDbType.VarChar).Value = _Admins.Zip;
                _scmd.Parameters.Add("@Phone", System.Data.SqlDbType.VarChar).Value = _Admins.Phone;
                _scmd.Parameters.Add("@Fax", System.Data.SqlDbType.VarChar).Value = _Admins.Fax;
                _scmd.Parameters.Add("@State_license", System.Data.SqlDbType.VarChar).Value = _Admins.Social_Security;
                _scmd.Parameters.Add("@EmailID", System.Data.SqlDbType.VarChar).Value = _Admins.EmailID;
                _scmd.Parameters.Add("@Product_ID_Qualifier", System.Data.SqlDbType.VarChar).Value = _Admins.Product_ID_Qualifier;
                _scmd.Parameters.Add("@ProviderID", System.Data.SqlDbType.VarChar).Value = _Admins.ProviderID;
                _scmd.Parameters.Add("@Allowed_add_update", System.Data.SqlDbType.VarChar).Value = _Admins.Allowed_add_update;
                _scmd.Parameters.Add("@Status", System.Data.SqlDbType.VarChar).Value = _Admins.Status;
                // Convert.ToInt64 turns a null PCChargeUserID into 0. Text that is not a whole
                // number throws a FormatException before the command runs, so no write takes
                // place.
                _scmd.Parameters.Add("@PCChargeUserID", System.Data.SqlDbType.BigInt).Value = Convert.ToInt64(_Admins.PCChargeUserID);
                _scmd.Parameters.Add("@LastLogin", System.Data.SqlDbType.DateTime).Value = _Admins.LastLogin;
                _scmd.Parameters.Add("@Created_Date", System.Data.SqlDbType.DateTime).Value = _Admins.CreatedDate;
                _scmd.Parameters.Add("@Modified_Date", System.Data.SqlDbType.DateTime).Value = _Admins.ModifiedDate;
                _scmd.Parameters.Add("@UserType", System.Data.SqlDbType.Int).Value = _Admins.UserType;
                _scmd.Parameters.Add("@AccesCode", System.Data.SqlDbType.VarChar).Value = _Admins.AccesCode;
                _scmd.Parameters.Add("@func", System.Data.SqlDbType.VarChar).Value = _Admins.Function;
                // @ErrorCode is an output parameter. Its value can only be read after DB.GetData
                // has executed the command, which is why every check below comes after that call.
                _scmd.Parameters.Add("@ErrorCode", System.Data.SqlDbType.BigInt).Value = 0;
                _scmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                // For a stored-procedure command SqlClient matches parameters by name, so adding
                // these two last does not change how they bind.
                _scmd.Parameters.Add("@Permission", System.Data.SqlDbType.BigInt).Value = _Admins.Permissions;
                _scmd.Parameters.Add("@Preferences", System.Data.SqlDbType.BigInt).Value = _Admins.UserPreferences;
                DB.GetData(_scmd);

                // The output is compared as text. 12345 maps to Invalid_Login, 12381 to
                // Account_Blocked, and both 12354 and 12417 to Password_Not_Exist, each returned
                // as the ToString text of the matching Result member. For example, an output of
                // 12381 makes the method return the text of Result.Account_Blocked.
                if (_scmd.Parameters["@ErrorCode"].Value.ToString() == "12345")
                {
                    _Result = Result.Invalid_Login.ToString();
                }
                else if (_scmd.Parameters["@ErrorCode"].Value.ToString() == "12381")
                {
                    _Result = Result.Account_Blocked.ToString();
                }
                else if (_scmd.Parameters["@ErrorCode"].Value.ToString() == "12354")
                {
                    _Result = Result.Password_Not_Exist.ToString();
                }
                else if (_scmd.Parameters["@ErrorCode"].Value.ToString() == "12417")
                {
                    _Result = Result.Password_Not_Exist.ToString();
                }
                else if (_scmd.Parameters["@ErrorCode"].Value.ToString() == "1")
                {
                    _Result = "1";
                }
                else if (_scmd.Parameters["@ErrorCode"].Value.ToString() == "2")
                {
                    _Result = "2";
                }
                else
                {
                    // Any code not matched above goes back to the caller unchanged as text.
                    _Result = _scmd.Parameters["@ErrorCode"].Value.ToString();
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Checks a username and plain-text password on a fresh object tagged Admins.Auth, so only
        /// Username and Pass carry caller data. The return value is Process's mapped code; for
        /// example, an output of 12345 gives the Invalid_Login text.
        /// </summary>
        public string Auth(string un, string pwd)
        {
            Admins _Admins = new Admins();
            try
            {
                _Admins.Procedure = "RXP_User";
                _Admins.Function = "Admins.Auth";
                _Admins.Username = un;
                _Admins.Pass = pwd;

                return Process(_Admins);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Differs from Auth only in the Admins.Authenticate tag; the username and password flow
        /// through Process in the same way.
        /// </summary>
        public string AdminAuth(string un, string pwd)
        {
            Admins _Admins = new Admins();
            try
            {
                _Admins.Procedure = "RXP_User";
                _Admins.Function = "Admins.Authenticate";
                _Admins.Username = un;
                _Admins.Pass = pwd;

                return Process(_Admins);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Returns the Opening Balance
        /// </summary>
        /// <returns>Balance</returns>
        public DataTable CheckOpeningBalence()
        {
            try
            {
                // Only the procedure name is set before ProcessValue11; no function tag or
                // argument is given. If the result holds no tables, Tables[0] throws.
                DB DB = new DB();
                DB.Procedure = "RXP_CheckOpeningBalence";
                return DB.ProcessValue11().Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Uses the same Admins.Auth tag as Auth but also sends the given Rph_Initials. One tag
        /// therefore serves both a plain login and a login that carries initials.
        /// </summary>
        public string AutheSignUser(string un, string pwd,string Rph_Initials)
        {
            Admins _Admins = new Admins();
            try
            {
                _Admins.Procedure = "RXP_User";
                _Admins.Function = "Admins.Auth";
                _Admins.Username = un;
                _Admins.Pass = pwd;
                _Admins.Rph_Initials = Rph_Initials;

                return Process(_Admins);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }


        /// <summary>
        /// Only RecordID is set, so the update sends the fresh object's LastLogin, which holds the
        /// clock time from when that object was built. The mapped result is discarded, so only
        /// exceptions reach the caller.
        /// </summary>
        public void UpdateLastLogin(Int64 ID)
        {
            Admins _Admins = new Admins();
            try
            {
                _Admins.Procedure = "RXP_User";
                _Admins.Function = "Admins.UpdateLastLogin";
                _Admins.RecordID = ID;

                Process(_Admins);

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Callers pass both passwords in plain text, and Process encrypts each one before sending.
        /// A null old password is sent as an empty string instead.
        /// </summary>
        public string UpdatePassword(string Username, string newpassword, string OldPassword)
        {
            Admins _Admins = new Admins();
            try
            {
                _Admins.Procedure = "RXP_User";
                _Admins.Function = "Admins.UpdatePassword";
                _Admins.Username = Username;
                _Admins.Pass = newpassword;
                _Admins.OldPass = OldPassword;
                return Process(_Admins);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        /// <summary>
        /// Setting User Permissions in RXP_USER
        /// </summary>
        /// <returns>String</returns>
        public string SetPermissions()
        {
            try
            {
                // Unlike Auth, this sends the current instance, so RecordID, Permissions and every
                // other field go out with whatever they hold at that moment. The call also leaves
                // this object's Procedure and Function changed.
                Procedure = "RXP_User";
                Function = "Admins.SetPermissions";
                return Process(this);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Setting User Preferences in RXP_USER
        /// </summary>
        /// <returns>String</returns>
        public string SetPreferences()
        {
            try
            {
                // Same pattern as SetPermissions, but with the Admins.SetPreferences tag;
                // UserPreferences travels as @Preferences.
                Procedure = "RXP_User";
                Function = "Admins.SetPreferences";
                return Process(this);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Returns the user matching the RecordID
        /// </summary>
        /// <param name="adminid">RecordID</param>
        /// <returns>datatable</returns>
        public DataTable GetID(Int64 adminid)
        {
            try
            {
                // The Int64 id is passed as argument1 to RXP_GetData under the Admins.GetID tag,
                // and the first result table is returned.
                DB DB = new DB();
                DB.Procedure = "RXP_GetData";
                DB.Function = "Admins.GetID";
                DB.argument1 = adminid;

                return DB.ProcessValue1().Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Get User details based on user name and password passed as parameter
        /// </summary>
        /// <param name="username">User Name</param>
        /// <param name="pass">Password</param>
        /// <returns>Returns a datatable</returns>
        public DataTable GetUserData(string username, string pass)
        {
            try
            {
                DB db = new DB();
                // The password is encrypted before DB.GetUserData receives it, using the same
                // Encrypt.encryptPassword call that Process applies to @Pass.
                return db.GetUserData(username, Encrypt.encryptPassword(pass)).Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }


        /// <summary>
        /// Add New User
        /// </summary>
        /// <param name="objAdmins"></param>
        /// <returns></returns>
        public string Add(Admins objAdmins)
        {
            try
            {
                // Sets the tags on the object passed in, not on this instance, then sends all of
                // that object's fields through Process. The passed object keeps the new Procedure
                // and Function after the call.
                objAdmins.Procedure = "RXP_User";
                objAdmins.Function = "Admins.Add";
                return Process(objAdmins);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        public string Update(Admins objAdmins)
        {
            try
            {
                // Same path as Add, but with the Admins.Update tag. The passed object's RecordID
                // is sent as @RecordID along with every other field.
                objAdmins.Procedure = "RXP_User";
                objAdmins.Function = "Admins.Update";
                return Process(objAdmins);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Update the User status
        /// </summary>
        /// <param name="objAdmins"></param>
        /// <returns>string</returns>
        public string UpdateStatus(Admins objAdmins)
        {
            try
            {
                // Sends the whole passed object under Admins.UpdateStatus, so every field besides
                // Status goes along as well.
                objAdmins.Procedure = "RXP_User";
                objAdmins.Function = "Admins.UpdateStatus";
                return Process(objAdmins);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        /// <summary>
        /// Returns the Username
        /// </summary>
        /// <returns></returns>
        public DataTable GetUsername()
        {
            try
            {
                // No argument is set before ProcessValue0. Only the function tag separates this
                // query from List and ListCombo.
                DB DB = new DB();
                DB.Procedure = "RXP_GetData";
                DB.Function = "Admins.Username";
                return DB.ProcessValue0().Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Returns the List of Users 
        /// </summary>
        /// <returns></returns>
        public DataTable List()
        {
            try
            {
                DB DB = new DB();
                // Same shape as GetUsername, but with the Admins.List tag.
                DB.Procedure = "RXP_GetData";
                DB.Function = "Admins.List";
                return DB.ProcessValue0().Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Returns the Users for a Combo box
        /// </summary>
        /// <returns></returns>
        public DataTable ListCombo()
        {
            try
            {
                DB DB = new DB();
                // Same shape again, but with the Admins.ListCombo tag.
                DB.Procedure = "RXP_GetData";
                DB.Function = "Admins.ListCombo";
                return DB.ProcessValue0().Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Get my Permissions based on Record Id
        /// </summary>
        /// <returns></returns>
        public Int64 GetMyPermissions()
        {
            // Sets this instance's Procedure and Function, then builds its own command with only
            // @RecordID, @func and @ErrorCode instead of calling Process. As a result, no password
            // encryption or error-code mapping happens here.
            Procedure = "RXP_User";
            Function = "Admins.GetMyPermissionOnRecID";
            try
            {
                SqlCommand cmd = DBAccess.GetCommand(Procedure);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("@RecordID", System.Data.SqlDbType.BigInt).Value = this.RecordID;
                cmd.Parameters.Add("@func", System.Data.SqlDbType.VarChar).Value = this.Function;
                cmd.Parameters.Add("@ErrorCode", System.Data.SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                // Reads the returned rows, not the output code. Exactly one row yields its first
                // column as an Int64; for example, a cell holding 37 returns 37. Zero rows or
                // several rows return 0. A DBNull cell turns into an empty string, which
                // Convert.ToInt64 rejects with a FormatException.
                DataTable returnddt = DB.GetData(cmd);
                if (returnddt.Rows.Count == 1)
                    return Convert.ToInt64(returnddt.Rows[0][0].ToString());
                else
                    return 0;
            }

            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Get my Preferences based on Record Id
        /// </summary>
        /// <returns></returns>
        public Int64 GetMyPreferences()
        {
            // Mirrors GetMyPermissions, but with the Admins.GetMyPreferencesOnRecID tag, and
            // follows the same one-row rule that returns 0 otherwise.
            Procedure = "RXP_User";
            Function = "Admins.GetMyPreferencesOnRecID";
            try
            {
                SqlCommand cmd = DBAccess.GetCommand(Procedure);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("@RecordID", System.Data.SqlDbType.BigInt).Value = this.RecordID;
                cmd.Parameters.Add("@func", System.Data.SqlDbType.VarChar).Value = this.Function;
                cmd.Parameters.Add("@ErrorCode", System.Data.SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                DataTable returnddt = DB.GetData(cmd);
                if (returnddt.Rows.Count == 1)
                    return Convert.ToInt64(returnddt.Rows[0][0].ToString());
                else
                    return 0;
            }

            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Search the Username
        /// </summary>
        /// <param name="uname"></param>
        /// <returns>Datatable</returns>
        public DataTable Search(string uname)
        {
            try
            {
                // The search text goes to RXP_GetData as argument1 under the Admins.Search tag,
                // and the first result table is returned.
                DB DB = new DB();
                DB.Procedure = "RXP_GetData";
                DB.Function = "Admins.Search";
                DB.argument1 = uname;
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
