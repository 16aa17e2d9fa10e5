/*
 * Each lookup hands GetID a query that compares the upper case of one column with the upper case
 * of @p0, so "delhi" matches "DELHI". GetID trims the value, appends LIMIT 1 so that duplicate
 * codes or names yield a single id, and maps the absence of a row to Guid.Empty.
 */
using System;

namespace CeaseFireLibrary
{
    /// <summary>
    /// The id of a master row found by its code or name, without regard to case, or Guid.Empty
    /// where there is none.
    /// </summary>
    public static class PKMaster
    {
        public static Guid GetDesignationID(string designationName)
        {
            return GetID("SELECT DesignationID FROM DesignationMaster WHERE upper(DesignationName) = upper(@p0)", designationName);
        }

        public static Guid GetEmployeeID(string employeeCode)
        {
            return GetID("SELECT EmployeeID FROM EmployeeMaster WHERE upper(EmployeeCode) = upper(@p0)", employeeCode);
        }

        public static Guid GetOfficeID(string officeCode)
        {
            return GetID("SELECT OfficeID FROM OfficeMaster WHERE upper(OfficeCode) = upper(@p0)", officeCode);
        }

        public static Guid GetDepartmentID(string departmentName)
        {
            return GetID("SELECT DepartmentID FROM DepartmentMaster WHERE upper(DepartmentName) = upper(@p0)", departmentName);
        }

        public static Guid GetCityID(string cityCode)
        {
            return GetID("SELECT CityID FROM CityMaster WHERE upper(CityCode) = upper(@p0)", cityCode);
        }

        public static Guid GetStateIDByName(string stateName)
        {
            return GetID("SELECT StateID FROM StateMaster WHERE upper(StateName) = upper(@p0)", stateName);
        }

        private static Guid GetID(string sql, string value)
        {
            // The value must not be null, because Trim is called on it. " dl " is looked up as
            // "DL".
            object id = DataAccess.ExecuteScalar(sql + " LIMIT 1", value.Trim());
            // ExecuteScalar gives null when no row matches, and that case becomes Guid.Empty.
            return id == null ? Guid.Empty : (Guid)id;
        }
    }
}
