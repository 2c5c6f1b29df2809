-- Least data to log in and work: one administrator, the system settings row and the id counters.
INSERT INTO user_mstr (login_id, login_name, user_name, userdisabled) VALUES ('1', 'ADMIN', 'Administrator', 0);

INSERT INTO sys_config (chklst_tobe_completed, show_fc_wf_entry, wf_approved_all_manual_stage) VALUES (0, 0, 0);

-- Workflow 1 and team 1 are kept back (the screens leave them out of every list), so the first
-- workflow and team saved are 2.
INSERT INTO sys_counters (next_wf_config_map_id, next_wf_id, next_team_id, next_run_id, next_rout_id, next_file_id)
VALUES (0, 1, 1, 0, 0, 0);
