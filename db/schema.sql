-- Tables of the master screens. The first column of each table is its id.
CREATE TABLE CountryMaster (
    CountryID uuid PRIMARY KEY,
    CountryName text,
    CurrencyName text,
    IsInternational boolean
);

CREATE TABLE StateMaster (
    StateID uuid PRIMARY KEY,
    StateCode text,
    StateName text,
    CountryID uuid,
    IsActive boolean,
    StateType text,
    IsGST boolean,
    GSTNo text
);

CREATE TABLE DesignationMaster (
    DesignationID uuid PRIMARY KEY,
    ParentDesignationID uuid,
    DesignationName text,
    ShortName text,
    IsActive boolean
);

-- Lookups that the employee screen resolves and no screen maintains.
CREATE TABLE OfficeMaster (
    OfficeID uuid PRIMARY KEY,
    OfficeCode text,
    OfficeName text
);

CREATE TABLE DepartmentMaster (
    DepartmentID uuid PRIMARY KEY,
    DepartmentName text
);

CREATE TABLE CityMaster (
    CityID uuid PRIMARY KEY,
    CityCode text,
    CityName text
);

CREATE TABLE RoleMaster (
    RoleID uuid PRIMARY KEY,
    RoleName text,
    IsActive boolean
);

CREATE TABLE EmployeeMaster (
    EmployeeID uuid PRIMARY KEY,
    EmployeeCode text,
    EmployeeName text,
    ReportTo uuid,
    OfficeID uuid,
    DepartmentID uuid,
    DesignationID uuid,
    Guardian text,
    GuardianName text,
    Gender text,
    OfficeMobile text,
    OfficePhone text,
    OfficeExt text,
    OfficeEmailID text,
    PersonalMobileNo text,
    PersonalAltMobileNo text,
    PersonalPhoneNo text,
    PersonalEmailID text,
    PresentAdd1 text,
    PresentAdd2 text,
    PresentPincode text,
    PresentCityID uuid,
    PresentStateID uuid,
    PermanentAdd1 text,
    PermanentAdd2 text,
    PermanentPincode text,
    PermanentCityID uuid,
    PermanentStateID uuid,
    DOB date,
    JoiningDate date,
    IsResign boolean,
    LastWorkingDate date,
    AadhaarNo text,
    DLNo text,
    DLExpiryDate date,
    ElectionCardNo text,
    PANNo text,
    PassportNo text,
    PassportExpiryDate date,
    ImagePath text,
    LoginID text,
    Password text,
    RoleID uuid,
    AllowMobileApp boolean
);

INSERT INTO OfficeMaster VALUES
    (gen_random_uuid(), 'HO', 'HEAD OFFICE'),
    (gen_random_uuid(), 'MUM', 'MUMBAI BRANCH'),
    (gen_random_uuid(), 'DEL', 'DELHI BRANCH');

INSERT INTO DepartmentMaster VALUES
    (gen_random_uuid(), 'ADMINISTRATION'),
    (gen_random_uuid(), 'ACCOUNTS'),
    (gen_random_uuid(), 'SALES');

INSERT INTO CityMaster VALUES
    (gen_random_uuid(), 'MUM', 'MUMBAI'),
    (gen_random_uuid(), 'PUN', 'PUNE'),
    (gen_random_uuid(), 'BLR', 'BENGALURU'),
    (gen_random_uuid(), 'DEL', 'NEW DELHI');

INSERT INTO RoleMaster VALUES
    (gen_random_uuid(), 'ADMIN', true),
    (gen_random_uuid(), 'USER', true);

INSERT INTO DesignationMaster VALUES
    (gen_random_uuid(), NULL, 'ADMINISTRATOR', 'ADMIN', true);

-- The first user: login ADMIN, password admin.
INSERT INTO EmployeeMaster (EmployeeID, EmployeeCode, EmployeeName, OfficeID, DepartmentID, DesignationID, LoginID, Password, RoleID, AllowMobileApp)
SELECT gen_random_uuid(), 'E001', 'ADMINISTRATOR', o.OfficeID, d.DepartmentID, g.DesignationID, 'ADMIN', 'admin', r.RoleID, false
FROM OfficeMaster o, DepartmentMaster d, DesignationMaster g, RoleMaster r
WHERE o.OfficeCode = 'HO' AND d.DepartmentName = 'ADMINISTRATION' AND g.DesignationName = 'ADMINISTRATOR' AND r.RoleName = 'ADMIN';
