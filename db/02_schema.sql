-- Tables the workflow module reads and writes. Column types follow how the code writes and reads them.

CREATE TABLE bom_group_master (
    bom_group_id integer
);

CREATE TABLE bom_hdr (
    bom_group_id integer,
    bom_id integer,
    bom_usage_id integer,
    int_rev_no integer,
    parent_part_id integer
);

CREATE TABLE bom_usage_master (
    bom_usage_id integer
);

CREATE TABLE chkl_trn_hdr (
    chkl_id integer,
    chkl_trn_id integer,
    obj_id integer,
    obj_type integer,
    status integer,
    routing_id integer,
    stage_id integer
);

CREATE TABLE config_bom (
    bom_routing integer
);

CREATE TABLE config_integration (
    integrate_part integer
);

CREATE TABLE cr_mst (
    cr_id integer,
    cr_ref_no text,
    status integer
);

CREATE TABLE cr_objects (
    cr_id integer,
    int_rev_no integer,
    object_id integer,
    object_type integer
);

CREATE TABLE custom_bom_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_boq_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_change_note_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_change_request_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_char_mstr (
    char_id integer
);

CREATE TABLE custom_class_workflow_link (
    char_id integer,
    class_id integer,
    destination_stage_id integer,
    is_mandatory integer,
    o_c_link_id integer,
    source_stage_id integer,
    wf_id integer,
    wf_team_id integer
);

CREATE TABLE custom_crs_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_doc_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_geno_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_issue_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_object_type_char_link (
    char_id integer,
    field_name text,
    object_type integer
);

CREATE TABLE custom_obj_type_class_link (
    field_object_type integer,
    obj_type_id integer,
    o_c_link_id integer
);

CREATE TABLE custom_part_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_product_structure_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_product_system_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_project_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_project_order_type_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_quality_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_rule_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_safety_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_snag_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_submittal_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_task_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_task_rule_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_timesheet_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_transmittal_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_user_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE custom_user_origin_char_details (
    object_id integer,
    object_rev_no integer,
    object_type integer
);

CREATE TABLE dcn_mst (
    dcn_id integer,
    dcn_ref_no text,
    status integer
);

CREATE TABLE dcn_objects (
    dcn_id integer,
    object_id integer,
    object_type integer,
    revision_no integer
);

CREATE TABLE document_commenting (
    idoc_id integer,
    login_name text,
    machine_name text,
    path text,
    version_no integer
);

CREATE TABLE document_review_commenting (
    id integer,
    idoc_id integer,
    login_name text,
    machine_name text,
    path text,
    version_no integer
);

CREATE TABLE doc_correspondence (
    corr_id integer,
    idoc_id integer,
    mail_direction integer
);

CREATE TABLE doc_correspondence_det (
    corr_id integer,
    group_caption text,
    group_corr_id integer,
    object_id integer,
    object_type integer,
    parent_corr_id integer
);

CREATE TABLE doc_info (
    app_status_code integer,
    app_stat_code integer,
    association_status integer,
    created_on timestamp,
    doc_description text,
    doc_no text,
    doc_status integer,
    file_composition integer,
    file_id integer,
    geno_key integer,
    idoc_id integer,
    int_rev_no integer,
    order_id integer,
    rev_no_value text,
    sheet_no text,
    sheet_size text,
    user_rev_no_value text,
    version_no integer
);

CREATE TABLE doc_info_asso (
    association_type integer,
    asso_id integer,
    asso_ver_no integer,
    created_by text,
    created_on timestamp,
    description text,
    doc_id_asso integer,
    file_id integer,
    link_object_id integer,
    link_object_int_rev_no integer,
    link_object_ver_no integer,
    routing_id integer,
    routing_sub_id integer,
    run_id integer,
    assoc_purpose integer,
    asso_int_rev_no integer,
    link_object_type integer,
    auto_attach integer
);

CREATE TABLE doc_info_links (
    idoc_id integer,
    int_rev_no integer
);

CREATE TABLE doc_ref_doc (
    doc_int_rev_no integer,
    idoc_id integer,
    last_edited_on timestamp,
    ref_file_id integer,
    ref_idoc_id integer,
    ref_int_rev_no integer,
    ref_version_no integer
);

CREATE TABLE doc_size_mstr (
    sht_size text
);

CREATE TABLE dp_level_doc_notification_group_pool (
    filter_projects integer,
    geno_key integer,
    group_code integer
);

CREATE TABLE dp_level_doc_notification_resource_pool (
    filter_projects integer,
    geno_key integer,
    login_name text
);

CREATE TABLE dp_object_link_geno (
    linked_geno_key integer,
    object_id integer
);

CREATE TABLE file_index (
    cout_by text,
    doc_type text,
    file_id integer,
    file_type text,
    original_f_name text,
    server_id integer,
    upload_status integer
);

CREATE TABLE file_replica (
    file_id integer,
    server_id integer
);

CREATE TABLE form_menu_mstr (
    form_name text,
    login_name text,
    menu_id integer,
    menu_name text,
    object integer
);

CREATE TABLE genealogy (
    genealogy_string text,
    geno_key integer
);

CREATE TABLE mail_box (
    mail_id integer,
    mail_origin integer,
    mail_from text,
    mail_to text,
    subject text,
    message text,
    object_id integer,
    object_type integer,
    created_on timestamp
);

CREATE TABLE mapping_master (
    field_id integer,
    field_name text,
    field_name_display text,
    object_type integer,
    table_name text
);

CREATE TABLE menu_item_details (
    is_denied integer,
    menu_id integer,
    menu_item_name text,
    menu_order integer,
    sl_no integer,
    visible integer
);

CREATE TABLE message_content_master (
    message_content text,
    message_content_id integer
);

CREATE TABLE mom_ai_actionee (
    actionee text,
    item_id integer,
    mom_id integer,
    status integer
);

CREATE TABLE mom_details (
    item_description text,
    item_id integer,
    mom_id integer,
    status integer
);

CREATE TABLE mom_master (
    mom_id integer,
    mom_ref_no text
);

CREATE TABLE operation_log (
    description text,
    login_name text,
    log_time timestamp,
    object_id integer,
    object_type integer,
    operation_id integer,
    operation_type integer,
    related_obj_id integer,
    related_obj_type integer
);

CREATE TABLE order_area (
    areacode_id integer,
    area_code text,
    filter_task_res_area integer,
    order_id integer,
    ord_area_id integer
);

CREATE TABLE order_area_resources (
    login_name text,
    ord_area_id integer,
    user_group_id integer
);

CREATE TABLE order_master (
    order_description text,
    order_id integer,
    order_no text
);

CREATE TABLE order_resources (
    login_name text,
    order_id integer
);

CREATE TABLE order_res_group (
    login_name text,
    order_id integer,
    user_group_id integer
);

CREATE TABLE order_system (
    filter_task_res_system integer,
    order_id integer,
    ord_sys_id integer,
    part_id integer
);

CREATE TABLE order_system_resources (
    login_name text,
    ord_sys_id integer,
    user_group_id integer
);

CREATE TABLE origin (
    origin integer,
    origin_code text,
    origin_name text
);

CREATE TABLE part_documents (
    idoc_id integer,
    link_type integer,
    part_id integer
);

CREATE TABLE part_master (
    geno_key integer,
    int_rev_no integer,
    part_id integer,
    part_no text,
    rev_series_id integer,
    part_desc text
);

CREATE TABLE response_master (
    response integer,
    response_code integer,
    response_id integer
);

CREATE TABLE rev_series_dtl_mstr (
    internal_rev_no integer,
    rev_series_id integer
);

CREATE TABLE routing_views (
    file_id integer,
    login_name text,
    old_active integer,
    view_name text
);

CREATE TABLE sys_config (
    chklst_tobe_completed integer,
    show_fc_wf_entry integer,
    wf_approved_all_manual_stage integer
);

CREATE TABLE sys_counters (
    next_wf_config_map_id integer,
    next_wf_id integer,
    next_team_id integer,
    next_run_id integer,
    next_rout_id integer,
    next_file_id integer,
    next_queue_id integer
);

CREATE TABLE task_relationship (
    task_id integer
);

CREATE TABLE temp_wf_sent_to_res (
    forward integer,
    login_name text,
    routing_id integer,
    routing_sub_id integer,
    run_id integer
);

CREATE TABLE temp_wf_start_res (
    approve_type integer,
    lock_sequence integer,
    login_name text,
    object_id integer,
    object_type text,
    resource_type integer,
    send_mail integer,
    sequence integer,
    stage_id integer
);

CREATE TABLE time_sheet_mst (
    approved integer,
    duration_in_mins integer,
    routing_id integer,
    routing_sub_id integer,
    run_id integer
);

CREATE TABLE transmittal_mst (
    trans_id integer,
    trans_ref_no text
);

CREATE TABLE trans_doc_det (
    idoc_id integer,
    trans_id integer
);

CREATE TABLE trans_queue (
    next_routing_id integer,
    next_routing_sub_id integer,
    next_stage_user_count integer,
    object_id integer,
    object_type text,
    queue_id integer,
    run_id integer,
    status integer,
    queue_type integer
);

CREATE TABLE users_in_group (
    group_code integer,
    login_name text
);

CREATE TABLE user_accessibilty (
    allow integer,
    mandatory integer,
    property_id integer,
    property_name text,
    property_name_de text,
    property_name_es text,
    property_name_fr text,
    property_name_hi text,
    property_name_ja text,
    property_name_pt text,
    property_name_ru text,
    property_name_zh_cn text
);

CREATE TABLE user_cache (
    login_name text,
    send_mail_through_outlook integer,
    wf_grid_style integer
);

CREATE TABLE user_group_mstr (
    group_code integer,
    group_desc text
);

CREATE TABLE user_mstr (
    login_id integer,
    login_name text,
    userdisabled integer,
    user_name text
);

CREATE TABLE wbs_details (
    app_status_code integer,
    app_stat_code integer,
    doc_no text,
    geno_key integer,
    is_deleted integer,
    status integer,
    task_id integer,
    task_name text,
    task_revno integer,
    wbs_id integer,
    client_doc_no text,
    doc_geno_key integer,
    sheet_no text
);

CREATE TABLE wbs_header (
    order_id integer,
    wbs_id integer,
    wbs_name text
);

CREATE TABLE wbs_objects (
    last_edited_on timestamp,
    link_type integer,
    object_id integer,
    object_type integer,
    progress_and_closure integer,
    task_id integer
);

CREATE TABLE wbs_task_resource_dur (
    login_name text,
    task_id integer
);

CREATE TABLE wf_config_active_details (
    activate_date_time timestamp,
    config_activate_id integer,
    config_map_id integer,
    last_edited_by text,
    last_edited_on timestamp,
    status integer,
    -- the run whose arrival at the rule's stage raised the alert
    run_id integer
);

CREATE TABLE wf_config_map_mstr (
    can_forward integer,
    config_map_id integer,
    id integer,
    iteration integer,
    last_edited_by text,
    last_edited_on timestamp,
    perform_action integer,
    perform_time integer,
    sp_id integer,
    wf_stage_id integer,
    wf_team_id integer
);

CREATE TABLE wf_config_map_param_val (
    config_map_id integer,
    id integer,
    param_id integer,
    param_type integer,
    param_val text,
    param_val_disp text,
    sp_param_det_id integer
);

CREATE TABLE wf_config_sp_det (
    sp_id integer,
    sp_name text
);

CREATE TABLE wf_config_sp_param_det (
    param_id integer,
    sp_id integer,
    sp_param_det_id integer,
    data_type text,
    field_name text,
    param_name text,
    selection_type text,
    sql text,
    -- default value of the parameter (the mapping screen edits it in the row)
    param_val text,
    param_val_disp text
);

CREATE TABLE wf_defaults (
    completed_stage_fillcolor integer,
    completed_stage_forecolor integer,
    current_stage_fillcolor integer,
    current_stage_forecolor integer,
    default_stage_fillcolor integer,
    default_stage_forecolor integer,
    draw_width integer,
    holded_stage_fillcolor integer,
    holded_stage_forecolor integer,
    server_id integer
);

CREATE TABLE wf_link_det (
    wf_id integer,
    link_id integer,
    source_stage_id integer,
    destination_stage_id integer,
    link_type integer,
    link_text text,
    last_edited_by text,
    last_edited_on timestamp
);

CREATE TABLE wf_module_manger (
    module_id integer,
    wf_team_id integer
);

CREATE TABLE wf_mst (
    file_id integer,
    last_edited_by text,
    last_edited_on timestamp,
    locked_by text,
    locked_on timestamp,
    next_obj_id integer,
    server_id integer,
    status integer,
    wf_doc_id integer,
    wf_id integer,
    wf_name text,
    zoom_pixel integer
);

CREATE TABLE wf_object_config_mail (
    destination_stage_id integer,
    mail_content text,
    mail_subject text,
    object_id integer,
    object_type text,
    reminder_date timestamp,
    response integer,
    source_stage_id integer
);

CREATE TABLE wf_response (
    acc_rej_more integer,
    response integer
);

CREATE TABLE wf_run (
    guided_unguided integer,
    last_edited_by text,
    last_edited_on timestamp,
    object_id integer,
    object_type text,
    routing_sub_id integer,
    run_id integer,
    status integer,
    wf_team_id integer
);

CREATE TABLE wf_run_routing_history (
    alert_status integer,
    due_date timestamp,
    from_routing_id integer,
    from_routing_sub_id integer,
    from_rout_sub_id integer,
    from_stage_id integer,
    guided_unguided integer,
    held_on timestamp,
    hold_duration numeric(18,2),
    is_read integer,
    is_redirected integer,
    last_edited_by text,
    last_edited_on timestamp,
    percent_user_completed numeric(18,2),
    plan_date timestamp,
    progress_and_closure integer,
    progress_mode integer,
    reassign_details text,
    receivers_comments text,
    receivers_comments_id integer,
    request text,
    response integer,
    route_status integer,
    route_sub_type integer,
    routing_comments text,
    routing_comments_id integer,
    routing_id integer,
    routing_sub_id integer,
    run_id integer,
    send_mail integer,
    sent_by text,
    sent_date timestamp,
    sent_to text,
    sent_to_stage_id integer,
    sequence integer,
    status integer,
    user_percent_desc text,
    usr_access integer,
    check_out_duration integer,
    held_details text
);

CREATE TABLE wf_run_routing_history_rev (
    by_user_name text,
    clip text,
    cycle integer,
    dur_hh_mm text,
    from_routing_id integer,
    from_routing_sub_id integer,
    from_stage_name text,
    hold_duration numeric(18,2),
    last_edited_on timestamp,
    object_id integer,
    object_type text,
    percent_user_completed numeric(18,2),
    plan_date timestamp,
    reassign_details text,
    request text,
    route_sub_type integer,
    routing_comments text,
    routing_comments_id integer,
    routing_id integer,
    routing_sub_id integer,
    run_id integer,
    sentby text,
    sentto text,
    sent_by text,
    sent_date timestamp,
    sent_to text,
    sent_to_stage_id integer,
    sequence integer,
    sl_no integer,
    stage_name text,
    status integer,
    time_spent_format text,
    user_name text,
    user_percent_desc text,
    wf_team_id integer
);

CREATE TABLE wf_run_stage_cc_res_list (
    login_name text,
    run_id integer,
    stage_id integer
);

CREATE TABLE wf_run_stage_res_list (
    lock_sequence integer,
    login_name text,
    plan_date timestamp,
    run_id integer,
    send_mail integer,
    sequence integer,
    stage_id integer
);

CREATE TABLE wf_run_stage_status (
    activated_on timestamp,
    alert_date timestamp,
    approval_of_stage integer,
    closed_on timestamp,
    held_by text,
    held_date timestamp,
    is_external integer,
    is_held integer,
    response integer,
    routing_id integer,
    run_id integer,
    stage_id integer,
    stage_type integer,
    status integer
);

CREATE TABLE wf_stage_det (
    stage_id integer,
    stage_type integer,
    transmittal_needed integer,
    wf_id integer,
    approval_of_stage integer,
    stage_name text,
    receipt_stage integer,
    time_allot numeric(18,2),
    sequence integer,
    -- stage settings of the design (the stage rows the designer saves)
    is_cond integer,
    approval_of_parallel_stages integer,
    accepted text,
    rejected text,
    moreinfo text,
    percent_comp integer,
    def_mail_intimate integer,
    auto_route integer,
    alert_days_before_plan_finish integer,
    alert_days_after_plan_finish integer,
    recurring_alert_reqd_after_plan_finish integer,
    single_stage_close integer,
    can_override_plan_date integer,
    enforce_sequence_for_stage_activation integer,
    extend_access_to_forwarded_users integer,
    block_progress_if_ref_doc_revised integer,
    app_stat_code_mandatory integer,
    calendar_id integer,
    user_access_edit_transmittal_released integer,
    user_access_edit_cp integer,
    user_access_specter_mandatory integer,
    user_access_comment_markup_mandatory integer,
    user_access_attachment_mandatory integer,
    user_access_squadcheck_mandatory integer,
    user_access_link_mandatory integer,
    user_access_refer_mandatory integer,
    user_access_client_comments_mandatory integer,
    user_access_refer_document_mandatory integer,
    user_access_int_appr_status_code_mandatory integer,
    file_upload_mandatory integer,
    filter_esc_mail_grp_using_prj integer,
    filter_esc_mail_usr_using_prj integer,
    last_edited_by text,
    last_edited_on timestamp
);

CREATE TABLE wf_stage_tmplt_mstr (
    accepted text,
    approval_of_parallel_stages integer,
    approval_of_stage integer,
    def_mail_intimate integer,
    is_cond integer,
    moreinfo text,
    percent_comp numeric(18,2),
    rejected text,
    stage_name text,
    stage_type integer,
    time_allot integer,
    tmplt_id integer,
    tmplt_type integer,
    user_access_markup integer,
    usr_access integer
);

CREATE TABLE wf_team_cc_res_det (
    login_name text,
    stage_id integer,
    wf_team_id integer,
    stage_name text,
    criteria text,
    is_criteria integer
);

CREATE TABLE wf_team_cus_mail_group_det (
    group_code integer,
    last_edited_by text,
    last_edited_on timestamp,
    stage_id integer,
    wf_mail_mapping_id integer,
    wf_team_id integer
);

CREATE TABLE wf_team_cus_mail_res_det (
    last_edited_by text,
    last_edited_on timestamp,
    login_name text,
    stage_id integer,
    wf_mail_mapping_id integer,
    wf_team_id integer
);

CREATE TABLE wf_team_escal_group (
    wf_team_id integer,
    stage_id integer,
    stage_name text,
    group_code integer
);

CREATE TABLE wf_team_escal_user (
    wf_team_id integer,
    stage_id integer,
    stage_name text,
    login_name text
);

CREATE TABLE wf_team_link_det (
    destination_stage_id integer,
    link_id integer,
    link_type integer,
    source_stage_id integer,
    wf_team_id integer
);

CREATE TABLE wf_team_mail_intimation_dtl (
    source_stage_id integer,
    target_stage_id integer,
    wf_team_id integer
);

CREATE TABLE wf_team_mail_mapping_dtls (
    destination_stage_id integer,
    message text,
    response integer,
    source_stage_id integer,
    subject text,
    wf_team_id integer
);

CREATE TABLE wf_team_mst (
    all_stage_res_mandatory integer,
    bypass_first_stage_on_start integer,
    last_edited_by text,
    last_edited_on timestamp,
    locked_by text,
    locked_on timestamp,
    show_only_assigned_origins integer,
    status integer,
    wf_id integer,
    wf_team_id integer,
    wf_team_name text
);

CREATE TABLE wf_team_res_det (
    group_code integer,
    login_name text,
    stage_id integer,
    wf_team_id integer,
    stage_name text,
    sequence integer,
    approve_type integer,
    send_mail integer,
    resource_type integer,
    lock_sequence integer
);

CREATE TABLE wf_team_stage_cc_res_group (
    group_code integer,
    stage_id integer,
    wf_team_id integer
);

CREATE TABLE wf_team_stage_chk_lst_det (
    wf_team_id integer,
    stage_id integer,
    stage_name text,
    chk_id integer
);

CREATE TABLE wf_team_stage_det (
    accepted text,
    approval_of_parallel_stages integer,
    approval_of_stage integer,
    can_override_plan_date integer,
    enforce_sequence_for_stage_activation integer,
    extend_access_to_forwarded_users integer,
    filter_esc_mail_grp_using_prj integer,
    filter_esc_mail_usr_using_prj integer,
    is_cond integer,
    moreinfo text,
    receipt_stage integer,
    rejected text,
    sequence integer,
    stage_id integer,
    stage_name text,
    stage_type integer,
    time_allot integer,
    transmittal_needed integer,
    user_access_attachment integer,
    user_access_client_comments text,
    user_access_comment_markup integer,
    user_access_link integer,
    user_access_refer integer,
    user_access_refer_document integer,
    user_access_specter integer,
    user_access_squadcheck integer,
    wf_team_id integer
);

CREATE TABLE wf_team_stage_origin_dtls (
    stage_id integer,
    wf_origin text,
    wf_origin_type text,
    wf_team_id integer
);

CREATE TABLE wf_team_stage_response_det (
    response_id integer,
    stage_id integer,
    wf_team_id integer
);

CREATE TABLE wf_team_stage_res_group (
    group_code integer,
    stage_id integer,
    wf_team_id integer
);

-- Resource pool of a document's level: users named directly plus members of the named groups.
CREATE VIEW view_dp_level_doc_resource_pool AS
    SELECT geno_key, login_name FROM dp_level_doc_notification_resource_pool
    UNION
    SELECT g.geno_key, u.login_name
      FROM dp_level_doc_notification_group_pool g
      JOIN users_in_group u ON u.group_code = g.group_code;

-- Document rows with the project (order) they belong to, their number and description.
CREATE VIEW docdetails_view AS
    SELECT idoc_id, order_id, doc_no, doc_description FROM doc_info;

-- Masters read by the pickers and the check lists.
CREATE TABLE chkl_mstr (chkl_id integer PRIMARY KEY, descr text NOT NULL, status integer DEFAULT 0);
CREATE TABLE chkl_det (chkl_id integer NOT NULL, chkp_id integer NOT NULL, descr text NOT NULL, seq integer DEFAULT 0, is_mandatory integer DEFAULT 0, PRIMARY KEY (chkl_id, chkp_id));
CREATE TABLE chkl_trn_det (chkl_trn_id integer NOT NULL, chkp_id integer NOT NULL, ch_value integer DEFAULT 0, remarks text, last_edited_by text, last_edited_on timestamp, PRIMARY KEY (chkl_trn_id, chkp_id));
CREATE TABLE comment_mstr (comment_id integer PRIMARY KEY, comment_text text NOT NULL);
CREATE TABLE trans_type_mstr (trans_code text PRIMARY KEY, trans_desc text NOT NULL, order_id integer);
CREATE TABLE discipline_mstr (displn_code text PRIMARY KEY, displn_name text NOT NULL);
CREATE TABLE order_type_mstr (order_type_id integer PRIMARY KEY, order_type_desc text NOT NULL);
CREATE TABLE calendar_mstr (calendar_id integer PRIMARY KEY, calendar_name text NOT NULL);
CREATE TABLE distribution_list_mstr (dl_id integer PRIMARY KEY, dl_name text NOT NULL);
CREATE TABLE wf_team_stage_dl_det (wf_team_id integer NOT NULL, stage_id integer NOT NULL, dl_id integer NOT NULL);
