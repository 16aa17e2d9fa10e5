/*
 * Builds the read-only lists that the master screens show and looks up an employee's office code
 * at login. Each list comes from one query through DataAccess.GetDataSet, with the columns renamed
 * to the labels the screens use. The methods share no state, so every call runs its query again.
 */
using System.Data;

namespace CeaseFireLibrary
{
    /// <summary>
    /// The lists behind the master screens: the id first, then the columns under the names that
    /// the screens show and read. Flags show as YES or NO, dates as dd/MM/yyyy, and a looked-up
    /// office, city or employee as "NAME [CODE]", the form in which the screens take them back.
    /// </summary>
    public static class InformationManager
    {
        /// <summary>
        /// Countries come back sorted by name. IsInternational comes back as the text YES or NO, so
        /// anything that reads it compares strings, not booleans.
        /// </summary>
        public static DataSet GetCountryMaster()
        {
            return DataAccess.GetDataSet(@"SELECT CountryID AS ""CountryID"", CountryName AS ""Country Name"", CurrencyName AS ""Currency Name"",
                CASE WHEN IsInternational THEN 'YES' ELSE 'NO' END AS ""International""
                FROM CountryMaster ORDER BY CountryName");
        }

        /// <summary>
        /// The left join keeps a state whose country row is missing; that state shows an empty
        /// Country Name.
        /// </summary>
        public static DataSet GetStateDetail()
        {
            return DataAccess.GetDataSet(@"SELECT s.StateID AS ""StateID"", s.StateCode AS ""State Code"", s.StateName AS ""State Name"",
                c.CountryName AS ""Country Name"", s.StateType AS ""State Type"", s.GSTNo AS ""GST Number"",
                CASE WHEN s.IsActive THEN 'YES' ELSE 'NO' END AS ""Active""
                FROM StateMaster s LEFT JOIN CountryMaster c ON c.CountryID = s.CountryID ORDER BY s.StateName");
        }

        /// <summary>
        /// The designation table is joined to itself to get the parent. COALESCE gives a top-level
        /// designation an empty string instead of NULL.
        /// </summary>
        public static DataSet GetDesignationMaster()
        {
            return DataAccess.GetDataSet(@"SELECT d.DesignationID AS ""DesignationID"", COALESCE(p.DesignationName, '') AS ""Parent Designation"",
                d.DesignationName AS ""Designation Name"", d.ShortName AS ""Short Name"",
                CASE WHEN d.IsActive THEN 'YES' ELSE 'NO' END AS ""Active""
                FROM DesignationMaster d LEFT JOIN DesignationMaster p ON p.DesignationID = d.ParentDesignationID ORDER BY d.DesignationName");
        }

        /// <summary>
        /// Feeds the employee screen, which reads these exact column names back. Each LEFT JOIN
        /// keeps employees whose links are unset. The concatenated NAME [CODE] columns then come
        /// out NULL, because || with a NULL operand yields NULL, so an employee with no ReportTo
        /// has no Reporting Person. Rows are sorted by employee code.
        /// </summary>
        public static DataSet GetEmployeeMaster()
        {
            return DataAccess.GetDataSet(@"SELECT e.EmployeeID AS ""EmployeeID"", e.EmployeeCode AS ""Employee Code"", e.EmployeeName AS ""Employee Name"",
                r.EmployeeName || ' [' || r.EmployeeCode || ']' AS ""Reporting Person"", o.OfficeName || ' [' || o.OfficeCode || ']' AS ""Office Name"",
                d.DepartmentName AS ""Department Name"", g.DesignationName AS ""Designation Name"",
                to_char(e.JoiningDate, 'DD/MM/YYYY') AS ""Joining Date"", to_char(e.LastWorkingDate, 'DD/MM/YYYY') AS ""Last Working Date"",
                e.OfficePhone AS ""Office Phone"", e.OfficeExt AS ""Office Ext"", e.OfficeMobile AS ""Office Mobile"", e.OfficeEmailID AS ""Office Email ID"",
                to_char(e.DOB, 'DD/MM/YYYY') AS ""Date Of Birth"", e.AadhaarNo AS ""Aadhaar No"", e.DLNo AS ""Driving Licence"",
                to_char(e.DLExpiryDate, 'DD/MM/YYYY') AS ""DL Expiry Date"", e.ElectionCardNo AS ""Election Card No"", e.PANNo AS ""Pan No"",
                e.PassportNo AS ""Passport No"", to_char(e.PassportExpiryDate, 'DD/MM/YYYY') AS ""Passport Expiry Date"",
                e.Guardian AS ""Guardian"", e.GuardianName AS ""Guardian Name"", e.Gender AS ""Gender"",
                e.PersonalMobileNo AS ""Personal Mobile No"", e.PersonalPhoneNo AS ""Personal Phone No"", e.PersonalEmailID AS ""Personal Email ID"",
                e.PresentAdd1 AS ""Present Add1"", e.PresentAdd2 AS ""Present Add2"", ps.StateName AS ""Present State"",
                pc.CityName || ' [' || pc.CityCode || ']' AS ""Present City"", e.PresentPincode AS ""Present Pincode"",
                e.PermanentAdd1 AS ""Permanent Add1"", e.PermanentAdd2 AS ""Permanent Add2"", ms.StateName AS ""Permanent State"",
                mc.CityName || ' [' || mc.CityCode || ']' AS ""Permanent City"", e.PermanentPincode AS ""Permanent Pincode"",
                e.LoginID AS ""Login Name"", ro.RoleName AS ""Role""
                FROM EmployeeMaster e
                LEFT JOIN EmployeeMaster r ON r.EmployeeID = e.ReportTo
                LEFT JOIN OfficeMaster o ON o.OfficeID = e.OfficeID
                LEFT JOIN DepartmentMaster d ON d.DepartmentID = e.DepartmentID
                LEFT JOIN DesignationMaster g ON g.DesignationID = e.DesignationID
                LEFT JOIN StateMaster ps ON ps.StateID = e.PresentStateID
                LEFT JOIN CityMaster pc ON pc.CityID = e.PresentCityID
                LEFT JOIN StateMaster ms ON ms.StateID = e.PermanentStateID
                LEFT JOIN CityMaster mc ON mc.CityID = e.PermanentCityID
                LEFT JOIN RoleMaster ro ON ro.RoleID = e.RoleID
                ORDER BY e.EmployeeCode");
        }

        /// <summary>
        /// Returns only active roles, sorted by name. The RoleID and RoleName aliases are the field
        /// names that the role list binds to.
        /// </summary>
        public static DataSet GetActiveRole()
        {
            return DataAccess.GetDataSet(@"SELECT RoleID AS ""RoleID"", RoleName AS ""RoleName"" FROM RoleMaster WHERE IsActive ORDER BY RoleName");
        }

        /// <summary>
        /// The office code of the employee with this login name (kept upper case) and password, or
        /// null where there is none.
        /// </summary>
        public static string GetLogInOfficeCode(string loginID, string password)
        {
            // Login and password go in as the parameters @p0 and @p1, not into the SQL text.
            // upper(@p0) matches the upper-cased LoginID written on save, so the case the user
            // types does not matter. LIMIT 1 keeps a single row even if several employees share a
            // login. The as cast turns any non-string result into null.
            return DataAccess.ExecuteScalar(@"SELECT o.OfficeCode FROM EmployeeMaster e JOIN OfficeMaster o ON o.OfficeID = e.OfficeID
                WHERE e.LoginID = upper(@p0) AND e.Password = @p1 LIMIT 1", loginID, password) as string;
        }
    }
}
