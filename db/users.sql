-- Users, sign-in and module rights. Passwords are stored as the library's
-- Encrypt.encryptPassword gives them. RXP_User's @ErrorCode: 1 done, 2 user name taken,
-- 12345 wrong user name or password, 12381 inactive (blocked) user, 12354 no password set,
-- 12417 old password wrong.

CREATE TABLE Rx_User (
    RecordID bigserial PRIMARY KEY,
    UserID varchar(50),
    FirstName varchar(100),
    LastName varchar(100),
    Username varchar(100),
    Rph_Initials varchar(10),
    Pass varchar(200),
    Address varchar(200),
    City varchar(100),
    State varchar(50),
    Zip varchar(20),
    Phone varchar(50),
    Fax varchar(50),
    State_license varchar(50),
    EmailID varchar(200),
    Product_ID_Qualifier varchar(20),
    ProviderID varchar(50),
    Allowed_add_update varchar(20),
    Status varchar(20),
    PCChargeUserID bigint,
    LastLogin timestamp,
    Created_Date timestamp,
    Modified_Date timestamp,
    UserType int,                          -- 1 = administrator
    AccesCode varchar(50),
    Permission bigint DEFAULT 0,
    Preferences bigint DEFAULT 0
);

CREATE FUNCTION RXP_User(p jsonb, OUT errorcode bigint, OUT rs refcursor) LANGUAGE plpgsql AS $$
DECLARE
    id bigint := (p->>'recordid')::bigint;
    newpass text := nullif(p->>'pass', '');
    u Rx_User;
BEGIN
    errorcode := 1;
    p := p || jsonb_build_object('pass', newpass);
    CASE lower(p->>'func')
    WHEN 'admins.auth', 'admins.authenticate' THEN
        SELECT * INTO u FROM Rx_User WHERE lower(Username) = lower(p->>'username');
        IF NOT FOUND THEN
            errorcode := 12345;
        ELSIF u.Pass IS NULL THEN
            errorcode := 12354;
        ELSIF u.Pass IS DISTINCT FROM newpass
           OR (p ? 'rph_initials' AND upper(u.Rph_Initials) IS DISTINCT FROM upper(p->>'rph_initials'))
           OR (lower(p->>'func') = 'admins.authenticate' AND u.UserType IS DISTINCT FROM 1) THEN
            errorcode := 12345;
        ELSIF lower(u.Status) = 'inactive' THEN
            errorcode := 12381;
        END IF;
    WHEN 'admins.updatelastlogin' THEN
        UPDATE Rx_User SET LastLogin = (p->>'lastlogin')::timestamp WHERE RecordID = id;
    WHEN 'admins.updatepassword' THEN
        SELECT * INTO u FROM Rx_User WHERE lower(Username) = lower(p->>'username');
        IF NOT FOUND OR u.Pass IS NULL THEN
            errorcode := 12354;
        ELSIF u.Pass IS DISTINCT FROM p->>'oldpassword' THEN
            errorcode := 12417;
        ELSE
            UPDATE Rx_User SET Pass = newpass, Modified_Date = localtimestamp(0) WHERE RecordID = u.RecordID;
        END IF;
    WHEN 'admins.add' THEN
        IF EXISTS (SELECT 1 FROM Rx_User WHERE lower(Username) = lower(p->>'username')) THEN
            errorcode := 2;
        ELSE
            PERFORM insert_row('Rx_User', p - 'lastlogin');
        END IF;
    WHEN 'admins.update' THEN
        IF EXISTS (SELECT 1 FROM Rx_User WHERE lower(Username) = lower(p->>'username') AND RecordID <> id) THEN
            errorcode := 2;
        ELSE
            -- The password stays when none is sent; masks, last login and creation have their own calls.
            PERFORM update_row('Rx_User', CASE WHEN newpass IS NULL THEN p - 'pass' ELSE p END, 'recordid',
                               ARRAY['lastlogin', 'created_date', 'permission', 'preferences']);
        END IF;
    WHEN 'admins.updatestatus' THEN
        UPDATE Rx_User SET Status = p->>'status', Modified_Date = (p->>'modified_date')::timestamp WHERE RecordID = id;
    WHEN 'admins.setpermissions' THEN
        UPDATE Rx_User SET Permission = (p->>'permission')::bigint WHERE RecordID = id;
    WHEN 'admins.setpreferences' THEN
        UPDATE Rx_User SET Preferences = (p->>'preferences')::bigint WHERE RecordID = id;
    WHEN 'admins.getmypermissiononrecid' THEN
        OPEN rs FOR SELECT Permission FROM Rx_User WHERE RecordID = id;
    WHEN 'admins.getmypreferencesonrecid' THEN
        OPEN rs FOR SELECT Preferences FROM Rx_User WHERE RecordID = id;
    END CASE;
END $$;

-- DB.GetUserData: the signed-in user's row.
CREATE FUNCTION RXP_GetUserData(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT * FROM Rx_User WHERE lower(Username) = lower(p->>'username') AND Pass = p->>'pass';
END $$;

-- One row a user and module; AppId is the module's id.
CREATE TABLE UserRights (
    RecordId varchar(50),
    AppId varchar(50),
    UserId varchar(50),
    FullAccess int,
    ReadOnly int
);

CREATE FUNCTION RXP_UpdateUserRights(p jsonb) RETURNS void LANGUAGE sql AS $$
    INSERT INTO UserRights SELECT * FROM jsonb_populate_record(null::UserRights, p);
$$;
