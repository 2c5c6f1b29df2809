-- Rights read by the security checks (WSecurity.CSecurity.SM_CheckSecurity and the application server's cSecurity).
-- A row grants (is_granted 1) or denies (0) one right to a user (login_name) or to a user group
-- (group_code, see users_in_group) on one object (object_id) or on every object of the type
-- (object_id -1). object_type: DOCUMENT, TASK, WORKFLOW, ... or '*' for every type.
-- access_right: VIEW, EDIT, WRITE, CREATE, DELETE, RELEASE, EDIT_STATUS, REASSIGN,
-- REPLACEDOCUMENTS, VIEWASSOCIATEDDOC, WATCH, or ALL for every right. A deny wins over a grant.
CREATE TABLE sec_rights (
    right_id serial PRIMARY KEY,
    object_type text NOT NULL,
    object_id integer NOT NULL DEFAULT -1,
    login_name text,
    group_code integer,
    access_right text NOT NULL,
    is_granted integer NOT NULL DEFAULT 1,
    CHECK (login_name IS NOT NULL OR group_code IS NOT NULL)
);

-- The administrator of the seed data holds every right.
INSERT INTO sec_rights (object_type, object_id, login_name, access_right, is_granted)
VALUES ('*', -1, 'ADMIN', 'ALL', 1);
