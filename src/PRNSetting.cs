/*
 * Replaces a set of print-layout coordinates in one transaction. The caller fills objPRNSetting
 * with ChildPRNSetting items, then calls InsertPRNSetting. With Type "save" it deletes the rows
 * for one FromType and inserts each item through one procedure; with any other Type it clears the
 * test table and inserts through another procedure. Any failure inside the try rolls back and
 * returns false, and the connection is closed either way.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using DrateFen.DAL;

namespace DrateFen.BLL
{
	/// <summary>Business logic layer class for print layout settings</summary>
	public class PRNSetting
	{
		/// <summary>
		/// Must hold only ChildPRNSetting items; a null list or an item of another type throws
		/// inside the try, which rolls back and returns false.
		/// </summary>
		public ArrayList objPRNSetting;
		
		public bool InsertPRNSetting(string Type, string FromType)
		{
			SqlCommand cmd = new SqlCommand();
            SqlTransaction transPriv = null;
            ConnManager cManager = new ConnManager();
			cmd.Connection = cManager.OpenDBConnection;
			transPriv = cmd.Connection.BeginTransaction();	
			cmd.Transaction = transPriv;

            // The delete runs as plain text because CommandType is still at its default; the same
            // command is then switched to stored procedure for the inserts.
            if (Type == "save")
            {
                cmd.CommandText = "delete from Rx_PRNSetting where FromType = @FromType";
                cmd.Parameters.Add("@FromType", SqlDbType.VarChar).Value = FromType;
            }
            else
                cmd.CommandText = "delete from dbo.Rx_TestPRNReport ";

            try
			{
				cmd.ExecuteNonQuery();
				foreach(ChildPRNSetting childPRNSettng in objPRNSetting)
				{
					// Parameters are cleared on each pass because the command is reused; otherwise
					// each insert would add another set of the same parameters.
					cmd.Parameters.Clear();
					cmd.CommandType = CommandType.StoredProcedure;
                   if(Type == "save")
                   {
                    cmd.CommandText = "[RXP_InsertPRNSetting]";
                    cmd.Parameters.Add("@Item",SqlDbType.VarChar).Value = childPRNSettng.ItemName;
				    cmd.Parameters.Add("@X",SqlDbType.Int).Value = childPRNSettng.X;
				    cmd.Parameters.Add("@Y",SqlDbType.Int).Value = childPRNSettng.Y;
				    cmd.Parameters.Add("@CrLeft",SqlDbType.VarChar).Value = childPRNSettng.Left;
				    cmd.Parameters.Add("@CrTop",SqlDbType.VarChar).Value = childPRNSettng.Top;
                    cmd.Parameters.Add("@FromType", SqlDbType.VarChar).Value = childPRNSettng.FormType;
                   }
                   else
                   {
                       cmd.CommandText = "[RXP_InsertTestPRN]";
                       cmd.Parameters.Add("@Item", SqlDbType.VarChar).Value = childPRNSettng.ItemName;
                       cmd.Parameters.Add("@X", SqlDbType.Int).Value = childPRNSettng.X;
                       cmd.Parameters.Add("@Y", SqlDbType.Int).Value = childPRNSettng.Y;
                       cmd.Parameters.Add("@CrLeft", SqlDbType.VarChar).Value = childPRNSettng.Left;
                       cmd.Parameters.Add("@CrTop", SqlDbType.VarChar).Value = childPRNSettng.Top;
                   }
				    cmd.ExecuteNonQuery();
				}
			
				transPriv.Commit();
				return true;
			}
			catch
			{
				transPriv.Rollback();
				return false;
			}
			finally
			{
				cmd.Connection.Close();
			}
		}
	}
}
