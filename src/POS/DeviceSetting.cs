/*
 * Stores and reads POS device settings: communication type, serial port values, IP endpoint, SSL
 * flag and certificate, swipe timeout and logging level. Add, Update and Delete stamp one stored
 * procedure and a function tag on the passed object, set RecordID where an id is given, and call
 * Process. Process sends every field and returns DB.SetData's string. List and GetDeviceRecord use
 * a second procedure through ProcessValue, which sends only the record id and tag. They return the
 * first table of the resulting DataSet.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using DrateFen.BLL;
using DrateFen.DAL;

namespace DrateFen.BLL.POS
{
    /// <summary>Business logic layer class for table Rx_DeviceSetting</summary>
    public class DeviceSetting
    {
        /// <summary>
        /// Every field is a string, including ones sent as Int or BigInt; such values must be
        /// numeric text for the parameter conversion at execution to succeed.
        /// </summary>
        public string RecordID;
        public string Type;
        public string DeviceID;
        public string CommType;
        public string ComPort;
        public string Baud;
        public string Databits;
        public string Parity;
        public string IPAddress;
        public string IPPort;
        public string IPSSL;
        public string SSLCertificate;
        public string SwipeTimeout;
        public string LoggingLevel;

        public string Procedure;
        public string Function;

        #region Process

        /// <summary>
        /// Reads all values from objDevice. DeviceID and IPSSL are typed Int and RecordID VarChar
        /// here, while ProcessValue sends RecordID as BigInt.
        /// </summary>
        public string Process(DeviceSetting objDevice)
        {
            try
            {
                SqlCommand command = DBAccess.GetCommand(objDevice.Procedure);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@RecordID", SqlDbType.VarChar).Value = objDevice.RecordID;
                command.Parameters.Add("@Type", SqlDbType.VarChar).Value = objDevice.Type;
                command.Parameters.Add("@DeviceID", SqlDbType.Int).Value = objDevice.DeviceID;
                command.Parameters.Add("@CommType", SqlDbType.VarChar).Value = objDevice.CommType;
                command.Parameters.Add("@ComPort", SqlDbType.VarChar).Value = objDevice.ComPort;
                command.Parameters.Add("@Baud", SqlDbType.VarChar).Value = objDevice.Baud;
                command.Parameters.Add("@Databits", SqlDbType.VarChar).Value = objDevice.Databits;
                command.Parameters.Add("@Parity", SqlDbType.VarChar).Value = objDevice.Parity;
                command.Parameters.Add("@IPAddress", SqlDbType.VarChar).Value = objDevice.IPAddress;
                command.Parameters.Add("@IPPort", SqlDbType.VarChar).Value = objDevice.IPPort;
                command.Parameters.Add("@IPSSL", SqlDbType.Int).Value = objDevice.IPSSL;
                command.Parameters.Add("@SSLCertificate", SqlDbType.VarChar).Value = objDevice.SSLCertificate;
                command.Parameters.Add("@SwipeTimeout", SqlDbType.VarChar).Value = objDevice.SwipeTimeout;
                command.Parameters.Add("@LoggingLevel", SqlDbType.VarChar).Value = objDevice.LoggingLevel;

                command.Parameters.Add("@func", SqlDbType.VarChar).Value = objDevice.Function;
                command.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                command.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;

                return DB.SetData(command);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        #endregion

        #region AddDevice

        /// <summary>
        /// RecordID is not touched, so whatever the object already holds is sent with the add.
        /// </summary>
        public string AddDevice(DeviceSetting objDevice)
        {
            try
            {
                objDevice.Procedure = "Rxp_POS_DeviceSetting";
                objDevice.Function = "ADDDevice";
                return objDevice.Process(objDevice);

            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        #endregion

        #region UpdateDevice

        /// <summary>
        /// The id argument replaces RecordID on the passed object, so after the call the object
        /// keeps that id.
        /// </summary>
        public string UpdateDevice(DeviceSetting objDevice, string id)
        {
            try
            {
                objDevice.Procedure = "Rxp_POS_DeviceSetting";
                objDevice.Function = "UpdateDevice";
                objDevice.RecordID = id;
                return objDevice.Process(objDevice);

            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        #endregion

        #region DeleteDevice

        /// <summary>
        /// Delete goes through the same full-field Process as add and update; only the tag and the
        /// id supplied here differ.
        /// </summary>
        public string DeleteDevice(DeviceSetting objDevice, string id)
        {
            try
            {
                objDevice.Procedure = "Rxp_POS_DeviceSetting";
                objDevice.Function = "DeleteDevice";
                objDevice.RecordID = id;
                return objDevice.Process(objDevice);

            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        #endregion

        #region List

        /// <summary>
        /// RecordID is forced to "0" before listing, and ProcessValue sends it as the BigInt 0.
        /// </summary>
        public DataTable List(DeviceSetting objDevice)
        {
            try
            {
                objDevice.Procedure = "Rxp_POS_GetDeviceList";
                objDevice.Function = "Device.GetDeviceList";
                objDevice.RecordID = "0";

                return objDevice.ProcessValue(objDevice).Tables[0];
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        #endregion

        #region GetDeviceRecord

        /// <summary>
        /// id is copied into RecordID; a null id throws at ToString before any command is built.
        /// </summary>
        public DataTable GetDeviceRecord(DeviceSetting objDevice, string id)
        {
            try
            {
                objDevice.Procedure = "Rxp_POS_GetDeviceList";
                objDevice.Function = "Device.GetDeviceRecord";
                objDevice.RecordID = id.ToString();

                return objDevice.ProcessValue(objDevice).Tables[0];
            }
            catch (Exception exp)
            {
                throw exp;
            }

        }

        #endregion

        #region ProcessValue

        public DataSet ProcessValue(DeviceSetting objDevice)
        {
            try
            {
                SqlCommand command = DBAccess.GetCommand(objDevice.Procedure);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = objDevice.RecordID;
                command.Parameters.Add("@func", SqlDbType.VarChar).Value = objDevice.Function;
                command.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                command.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                using (DataSet dsRes = DBAccess.GetDataset(command))
                    return dsRes;

            }
            catch (Exception exp)
            {
                throw exp;
            }
        }


        #endregion
    }
}
