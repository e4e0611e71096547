/*
 * Exercises the user, user-rights, pharmacy and vendor objects of the business layer against the
 * configured database, one scenario per fact. Each fact creates its own rows through the library,
 * then reads them back through the library's getters or through plain SQL in Db. Results are
 * compared as the strings the library returns: "1" for a user call that succeeded,
 * "Invalid_Login", "Account_Blocked" or "Password_Not_Exist" otherwise, and "12345" for pharmacy
 * and vendor adds. The data for each call travels in an object passed as an argument, and the
 * shared instance only receives the calls.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using DrateFen.BLL;
using Xunit;

namespace DrateFen.Tests
{
    public class AdminTests
    {
        static readonly Admins admins = new Admins();

        /// <summary>
        /// Adds an active user named Pat plus the username and returns its RecordID. The ID is
        /// found by reading the user back with the same username and password, so a failed add
        /// fails the assertion before that lookup runs.
        /// </summary>
        static long AddUser(string username, string password, int userType = 0, string initials = null)
        {
            var user = new Admins { Username = username, Pass = password, FirstName = "Pat", LastName = username, Status = "Active", UserType = userType, Rph_Initials = initials };
            Assert.Equal("1", admins.Add(user));
            return (long)admins.GetUserData(username, password).Rows[0]["RecordID"];
        }

        [Fact]
        public void A1_A4_AddedUserSignsInIsLoadedAndStampedLastLogin()
        {
            long id = AddUser("jdoe", "s3cret");
            // The same name in capitals comes back "2" instead of "1", so the username clash is
            // caught regardless of case.
            Assert.Equal("2", admins.Add(new Admins { Username = "JDOE", Pass = "x" }));
            Assert.Equal("1", admins.Auth("jdoe", "s3cret"));
            Assert.Equal("Invalid_Login", admins.Auth("jdoe", "wrong"));
            Assert.Equal("Invalid_Login", admins.Auth("nobody", "s3cret"));
            Assert.Empty(admins.GetUserData("jdoe", "wrong").Rows);

            // LastLogin stays null until UpdateLastLogin stamps it with the current time, which is
            // checked to within the last minute.
            Assert.Equal(DBNull.Value, admins.GetID(id).Rows[0]["LastLogin"]);
            admins.UpdateLastLogin(id);
            Assert.InRange((DateTime)admins.GetID(id).Rows[0]["LastLogin"], DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void A1_AdminAuthAcceptsOnlyAnAdministrator()
        {
            AddUser("boss", "pw", userType: 1);
            AddUser("clerk", "pw");
            // Only the user added with UserType 1 passes AdminAuth; the UserType 0 clerk with the
            // same password is refused.
            Assert.Equal("1", admins.AdminAuth("boss", "pw"));
            Assert.Equal("Invalid_Login", admins.AdminAuth("clerk", "pw"));
        }

        [Fact]
        public void A2_SignOffChecksTheRphInitials()
        {
            AddUser("rph1", "pw", initials: "JK");
            // The initials match although typed in lower case, so the check ignores case;
            // different initials fail even with the right password.
            Assert.Equal("1", admins.AutheSignUser("rph1", "pw", "jk"));
            Assert.Equal("Invalid_Login", admins.AutheSignUser("rph1", "pw", "XX"));
        }

        [Fact]
        public void A3_PasswordChangesOnlyWithTheOldOne()
        {
            AddUser("amy", "old");
            // The arguments are username, new password, old password. A wrong old one is refused,
            // and the next line shows that the stored password is left as it was.
            Assert.Equal("Password_Not_Exist", admins.UpdatePassword("amy", "new", "wrong"));
            Assert.Equal("1", admins.Auth("amy", "old"));
            Assert.Equal("1", admins.UpdatePassword("amy", "new", "old"));
            Assert.Equal("1", admins.Auth("amy", "new"));
            Assert.Equal("Invalid_Login", admins.Auth("amy", "old"));
        }

        [Fact]
        public void A4_UpdateKeepsThePasswordAndAnInactiveUserIsBlocked()
        {
            long id = AddUser("ben", "pw");
            // Pass is left unset here, and sign-in with the old password still works afterwards,
            // so Update does not overwrite the password.
            var edit = new Admins { RecordID = id, Username = "ben", FirstName = "Benjamin", Status = "Active" };
            Assert.Equal("1", admins.Update(edit));
            Assert.Equal("Benjamin", admins.GetID(id).Rows[0]["FirstName"]);
            Assert.Equal("1", admins.Auth("ben", "pw"));

            edit.Status = "Inactive";
            admins.UpdateStatus(edit);
            // With the status Inactive, the right password gets Account_Blocked while a wrong one
            // still gets Invalid_Login, so the password is checked before the status.
            Assert.Equal("Account_Blocked", admins.Auth("ben", "pw"));
            Assert.Equal("Invalid_Login", admins.Auth("ben", "bad"));
        }

        [Fact]
        public void A5_UsersAreFoundByIdListsAndName()
        {
            long id = AddUser("zed.quinn", "pw");
            Assert.Equal("zed.quinn", admins.GetID(id).Rows[0]["Username"]);
            Assert.Contains(admins.GetUsername().Rows.Cast<DataRow>(), r => (string)r["Username"] == "zed.quinn");
            Assert.Contains(admins.List().Rows.Cast<DataRow>(), r => (long)r["RecordID"] == id);
            // ListCombo joins first and last name with one space: FirstName "Pat" and LastName
            // "zed.quinn" give "Pat zed.quinn".
            Assert.Contains(admins.ListCombo().Rows.Cast<DataRow>(), r => (string)r["Name"] == "Pat zed.quinn");
            Assert.Single(admins.Search("ZED.Q").Rows);
        }

        [Fact]
        public void A6_PermissionAndPreferenceMasksAreStoredApart()
        {
            long id = AddUser("mask", "pw");
            var user = new Admins { RecordID = id, Permissions = 0x7FFF00000001, UserPreferences = 6 };
            user.SetPermissions();
            // SetPermissions alone leaves the preferences at 0, so the two masks are written
            // separately. A fresh Admins carrying only RecordID reads them, and the permission
            // mask, with bits beyond the 32-bit range, survives the round trip whole.
            Assert.Equal(0L, new Admins { RecordID = id }.GetMyPreferences());
            user.SetPreferences();
            var me = new Admins { RecordID = id };
            Assert.Equal(0x7FFF00000001, me.GetMyPermissions());
            Assert.Equal(6L, me.GetMyPreferences());
        }

        /// <summary>
        /// Builds one right for a module and user; ReadOnly is always the opposite of FullAccess,
        /// so full 1 gives read-only 0 and full 0 gives read-only 1.
        /// </summary>
        static UserRightsChild Right(long module, string user, int full) => new UserRightsChild { ApplicationId = module.ToString(), UserId = user, FullAccess = full, ReadOnly = 1 - full };

        [Fact]
        public void A8_UserRightsAreReplacedAsOneUnit()
        {
            var rights = new UserRights { objUserRightChild = new ArrayList { Right(3, "u7", 1), Right(4, "u7", 0) } };
            Assert.True(rights.UpdateUserRights("u7"));
            rights.objUserRightChild = new ArrayList { Right(5, "u7", 1) };
            Assert.True(rights.UpdateUserRights("u7"));
            // Saving a second list for u7 replaces the first: modules 3 and 4 are gone and only
            // module 5 remains.
            DataTable saved = Db.Query("select AppId, FullAccess, ReadOnly from UserRights where UserId = 'u7'");
            Assert.Equal("5", saved.Rows.Cast<DataRow>().Single()["AppId"]);

            rights.objUserRightChild = new ArrayList { Right(6, "u7", 1), "not a right" };
            // A list holding something other than a UserRightsChild makes the update return false,
            // and AppId 5 is still found for u7, so the failed call did not clear the earlier set.
            Assert.False(rights.UpdateUserRights("u7"));
            Assert.Equal("5", Db.Scalar("select AppId from UserRights where UserId = 'u7'"));
        }

        /// <summary>
        /// Builds an active pharmacy with fixed identifiers, city and active start and end times;
        /// only the name varies between callers.
        /// </summary>
        static Pharmacy Store(string name) => new Pharmacy
        {
            Name = name, NCPDP = "1234567", NPI = "1999999999", City = "Albany", Status = "Active",
            SSActiveStrtTime = new DateTime(2026, 1, 1), SSactiveEndTime = new DateTime(2027, 1, 1)
        };

        [Fact]
        public void A9_A12_A13_PharmacyIsAddedEditedAndFound()
        {
            var p = Store("Main Street Pharmacy");
            // The pharmacy passes itself to Add, and its new RecordID is then found by searching
            // part of its name in lower case.
            Assert.Equal("12345", p.Add(p));
            p.RecordID = (long)p.Search("main street").Rows[0]["RecordID"];
            p.City = "Troy";
            p.Update(p);
            p.Remark = "open sundays";
            p.UpdateRemark(p);
            p.Status = "Inactive";
            p.UpdateStatus(p);

            DataRow row = p.GetID(p.RecordID).Rows[0];
            Assert.Equal("Troy", row["City"]);
            Assert.Equal("open sundays", row["Remark"]);
            Assert.Equal("Inactive", row["Status"]);
            Assert.Equal("1234567", row["NCPDP"]);
            Assert.Contains(p.List().Rows.Cast<DataRow>(), r => (long)r["RecordID"] == p.RecordID);
            Assert.Empty(p.Search("no such store").Rows);
            // GetPharmacyName puts first the name of the pharmacy with the lowest RecordID,
            // compared here with List sorted by RecordID.
            object top = p.GetPharmacyName().Rows[0][0];
            Assert.Equal((string)p.List().Rows.Cast<DataRow>().OrderBy(r => (long)r["RecordID"]).First()["Name"], top);
        }

        [Fact]
        public void A10_TransferPharmacyDirectoryAddsAndUpdates()
        {
            var tp = new Pharmacy { Name = "Lakeside Drugs", NCPDP = "7654321", Phone = "518-555-0100", Status = "Active" };
            Assert.Equal("12345", tp.AddPharmacy(tp));
            tp.RecordID = Convert.ToInt64(Db.Scalar("select RecordID from Rx_TransferPharmacy where Name = 'Lakeside Drugs'"));
            tp.Phone = "518-555-0199";
            tp.UpdatePharmacy(tp);
            Assert.Equal("518-555-0199", Db.Scalar("select Phone from Rx_TransferPharmacy where RecordID = @p0", tp.RecordID));
        }

        [Fact]
        public void A11_TransferInPharmacyOfAnRxIsRecorded()
        {
            var tp = new Pharmacy { RecordID = 88001, Name = "Hillside Rx", RPH = "K. Moss", NCPDP = "1112223" };
            // The same transfer-in row for RecordID 88001 is added twice. The first call answers
            // "12345" and the second "12381", and the update afterwards changes RPH while the name
            // stays.
            Assert.Equal("12345", tp.AddTransferInPharmacy(tp));
            Assert.Equal("12381", tp.AddTransferInPharmacy(tp));
            tp.RPH = "L. Park";
            tp.UpdateTransferPharmacy(tp);
            DataRow row = Db.Query("select * from Rx_TransferRX where RecordID = 88001").Rows[0];
            Assert.Equal("L. Park", row["RPH"]);
            Assert.Equal("Hillside Rx", row["Name"]);
        }

        [Fact]
        public void A14_A15_VendorIsAddedEditedDeactivatedAndFound()
        {
            var v = new Vendor { VendorID = "MCK", VendorName = "McKesson", City = "Dallas", Status = "Active" };
            Assert.Equal("12345", v.AddVendor(v));
            // Adding vendor MCK a second time answers "12381", and the SearchVendor below still
            // finds a single match, so no second row was made.
            Assert.Equal("12381", v.AddVendor(v));
            v.RecordId = (long)v.GetID("MCK").Rows[0]["RecordID"];
            v.RepresentativeName = "Sam Ortiz";
            v.UpdateVendorDetail(v);
            v.Status = "Inactive";
            v.UpdateStatus(v);

            DataRow row = v.SearchVendor("kesson").Rows.Cast<DataRow>().Single();
            Assert.Equal("Sam Ortiz", row["RepresentativeName"]);
            Assert.Equal("Inactive", row["Status"]);
            Assert.Contains(v.VendorList().Rows.Cast<DataRow>(), r => (string)r["VendorID"] == "MCK");
        }
    }
}
