-- Least data to log in and work: one administrator, the system settings row and the id counters.
INSERT INTO user_mstr (login_id, login_name, user_name, userdisabled) VALUES ('1', 'ADMIN', 'Administrator', 0);

INSERT INTO sys_config (chklst_tobe_completed, show_fc_wf_entry, wf_approved_all_manual_stage) VALUES (0, 0, 0);

-- Workflow 1 and team 1 are kept back (the screens leave them out of every list), so the first
-- workflow and team saved are 2.
INSERT INTO sys_counters (next_wf_config_map_id, next_wf_id, next_team_id, next_run_id, next_rout_id, next_file_id)
VALUES (0, 1, 1, 0, 0, 0);

-- The stage user rights the stage properties offer, by PROPERTY_ID (Enumerators.UserAccessibilitySettings).
INSERT INTO user_accessibilty (property_id, property_name, allow, mandatory) VALUES
    (1, 'Attachment', 1, 0), (2, 'Client Comments', 1, 0), (3, 'Comment Markup', 1, 0), (4, 'Link', 1, 0),
    (5, 'Refer', 1, 0), (6, 'Reference Document', 1, 0), (7, 'Specter', 1, 0), (8, 'Squad Check', 1, 0),
    (9, 'BOM', 1, 0), (10, 'Check In / Check Out', 1, 0), (11, 'Internal Approval Status Code', 1, 0),
    (12, 'Edit Commercial Partner', 0, 0), (13, 'Edit Transmittal Released', 0, 0), (14, 'View Document', 1, 0);
