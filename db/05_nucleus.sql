-- Tables the application server keeps: stage access rights, user settings cache,
-- mail mapping fields and the stages of manual workflows.

-- Access rights of workflow stages (TEAM_TEMPLATE 0: WF_ID is a workflow, 1: a team).
CREATE TABLE IF NOT EXISTS wf_stage_security (
    wf_id integer,
    stage_id integer,
    team_template integer,
    security_id integer,
    object_type integer,
    value text,
    last_edited_by text
);

-- Settings kept per user.
CREATE TABLE IF NOT EXISTS nucleus_cache (
    login_name text,
    cache_type integer,
    cache_item_type integer,
    cache_item_id text,
    cache_value text,
    last_edited_on timestamp
);

-- Mail mappings: one row per team, object type, source and destination stage, response and mail type.
ALTER TABLE wf_team_mail_mapping_dtls ADD COLUMN IF NOT EXISTS wf_mail_mapping_id integer;
ALTER TABLE wf_team_mail_mapping_dtls ADD COLUMN IF NOT EXISTS object_type integer;
ALTER TABLE wf_team_mail_mapping_dtls ADD COLUMN IF NOT EXISTS wf_mail_type integer;
ALTER TABLE wf_team_mail_mapping_dtls ADD COLUMN IF NOT EXISTS content_type integer;
ALTER TABLE wf_team_mail_mapping_dtls ADD COLUMN IF NOT EXISTS subject_bulk text;
ALTER TABLE wf_team_mail_mapping_dtls ADD COLUMN IF NOT EXISTS message_bulk text;

-- Fields (MAPPING_MASTER) shown in the table of a mail mapping.
CREATE TABLE IF NOT EXISTS wf_team_mail_map_fields (
    wf_mail_mapping_id integer,
    field_id integer,
    sl_no integer
);

-- Stages offered for manual (unguided) sending.
CREATE TABLE IF NOT EXISTS wf_unguided_stage_mstr (
    stage_id integer,
    stage_name text,
    approval_of_stage integer,
    stage_type integer
);

ALTER TABLE sys_counters ADD COLUMN IF NOT EXISTS next_wf_mail_mapping_id integer;
