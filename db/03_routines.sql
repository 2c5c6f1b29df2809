-- Functions and procedures the module's SQL calls.

-- Where a user stands in the sequence of a routing: 1 when a user of an earlier sequence is still
-- pending, 0 when another user of the same sequence is still pending, otherwise 2 (last user).
CREATE FUNCTION wf_is_last_user_in_sequence(p_routing_id integer, p_login_name text, p_sequence integer)
RETURNS integer LANGUAGE sql STABLE AS $$
    SELECT CASE
        WHEN EXISTS (SELECT 1 FROM wf_run_routing_history
                      WHERE routing_id = p_routing_id AND status = 0
                        AND sequence IS NOT NULL AND sequence < p_sequence) THEN 1
        WHEN EXISTS (SELECT 1 FROM wf_run_routing_history
                      WHERE routing_id = p_routing_id AND status = 0
                        AND COALESCE(sequence, 0) = COALESCE(p_sequence, 0)
                        AND upper(sent_to) <> upper(p_login_name)) THEN 0
        ELSE 2 END
$$;

-- Whether the team's stage asks for a transmittal.
CREATE FUNCTION wf_is_transmittal_needed(p_object_id integer, p_wf_team_id integer, p_object_type integer, p_stage_id integer)
RETURNS integer LANGUAGE sql STABLE AS $$
    SELECT COALESCE((SELECT MAX(COALESCE(transmittal_needed, 0)) FROM wf_team_stage_det
                      WHERE wf_team_id = p_wf_team_id AND stage_id = p_stage_id), 0)
$$;

-- The progress-and-closure flag of a routing step.
CREATE FUNCTION wf_progress_and_closure(p_routing_id integer, p_routing_sub_id integer)
RETURNS integer LANGUAGE sql STABLE AS $$
    SELECT COALESCE((SELECT MAX(COALESCE(progress_and_closure, 0)) FROM wf_run_routing_history
                      WHERE routing_id = p_routing_id AND routing_sub_id = p_routing_sub_id), 0)
$$;

-- Whether the team's stage is a receipt stage.
CREATE FUNCTION wf_is_receipt_stage(p_wf_team_id integer, p_stage_id integer)
RETURNS integer LANGUAGE sql STABLE AS $$
    SELECT COALESCE((SELECT MAX(COALESCE(receipt_stage, 0)) FROM wf_team_stage_det
                      WHERE wf_team_id = p_wf_team_id AND stage_id = p_stage_id), 0)
$$;

-- Who holds the routing step, or an empty string when it is not held.
CREATE FUNCTION wf_isheld(p_routing_id integer)
RETURNS text LANGUAGE sql STABLE AS $$
    SELECT COALESCE((SELECT MAX(held_by) FROM wf_run_stage_status
                      WHERE routing_id = p_routing_id AND is_held = 1), '')
$$;

-- Genealogy key of a document (0) or task (1).
CREATE FUNCTION chk_get_genokey(p_object_type integer, p_object_id integer)
RETURNS integer LANGUAGE sql STABLE AS $$
    SELECT CASE p_object_type
        WHEN 0 THEN (SELECT MAX(geno_key) FROM doc_info WHERE idoc_id = p_object_id)
        ELSE (SELECT MAX(geno_key) FROM wbs_details WHERE task_id = p_object_id)
    END
$$;

-- Check list items of a team's stage.
CREATE FUNCTION chk_getchecklist_objects(p_wf_team_id integer, p_stage_id integer, p_object_type integer, p_geno_key integer)
RETURNS TABLE (chkl_id integer, descr text, obj_type integer, geno_key integer)
LANGUAGE sql STABLE AS $$
    SELECT c.chk_id, m.descr, p_object_type, p_geno_key
      FROM wf_team_stage_chk_lst_det c
      LEFT JOIN chkl_mstr m ON m.chkl_id = c.chk_id
     WHERE c.wf_team_id = p_wf_team_id AND c.stage_id = p_stage_id
     ORDER BY c.chk_id
$$;

-- Document genealogy of a task and whether the task stands for a document.
CREATE FUNCTION chk_getdocgeno_for_task(p_task_id integer)
RETURNS TABLE (doc_geno_key integer, is_documenttask integer)
LANGUAGE sql STABLE AS $$
    SELECT w.doc_geno_key, CASE WHEN w.doc_geno_key IS NULL THEN 0 ELSE 1 END
      FROM wbs_details w WHERE w.task_id = p_task_id
$$;

-- Check list transactions recorded for an object at a routing step and stage.
CREATE FUNCTION chk_getchecklist_route_id_stage(p_object_type integer, p_routing_id integer, p_run_id integer, p_stage_id integer)
RETURNS TABLE (chkl_trn_id integer, chkl_id integer, descr text, obj_id integer, obj_type integer, status integer)
LANGUAGE sql STABLE AS $$
    SELECT h.chkl_trn_id, h.chkl_id, m.descr, h.obj_id, h.obj_type, h.status
      FROM chkl_trn_hdr h
      LEFT JOIN chkl_mstr m ON m.chkl_id = h.chkl_id
     WHERE h.obj_type = p_object_type AND h.routing_id = p_routing_id AND h.stage_id = p_stage_id
$$;

-- 0 while the stage has check list items the object has not completed at this routing step, else 1.
CREATE FUNCTION chk_getstatus(p_object_type integer, p_object_id integer, p_routing_id integer, p_stage_id integer, p_wf_team_id integer)
RETURNS TABLE (status integer)
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN EXISTS (
        SELECT 1 FROM wf_team_stage_chk_lst_det c
         WHERE c.wf_team_id = p_wf_team_id AND c.stage_id = p_stage_id
           AND NOT EXISTS (SELECT 1 FROM chkl_trn_hdr h
                            WHERE h.chkl_id = c.chk_id AND h.obj_type = p_object_type AND h.obj_id = p_object_id
                              AND h.routing_id = p_routing_id AND h.status = 1)) THEN 0 ELSE 1 END
$$;

-- Users of a project's system and area (named directly or through their groups).
CREATE FUNCTION get_system_area_res(p_order_id integer, p_system_id integer, p_area_id integer)
RETURNS TABLE (login_name text)
LANGUAGE sql STABLE AS $$
    SELECT DISTINCT r.login_name FROM (
        SELECT osr.login_name, osr.user_group_id
          FROM order_system os JOIN order_system_resources osr ON osr.ord_sys_id = os.ord_sys_id
         WHERE os.order_id = p_order_id AND p_system_id > 0 AND os.ord_sys_id = p_system_id
        UNION ALL
        SELECT oar.login_name, oar.user_group_id
          FROM order_area oa JOIN order_area_resources oar ON oar.ord_area_id = oa.ord_area_id
         WHERE oa.order_id = p_order_id AND p_area_id > 0 AND oa.ord_area_id = p_area_id) x
      JOIN LATERAL (SELECT x.login_name WHERE x.login_name IS NOT NULL
                    UNION SELECT u.login_name FROM users_in_group u WHERE u.group_code = x.user_group_id) r ON TRUE
$$;

-- Stage resources of a team: users named on the stage and members of the stage's groups.
CREATE FUNCTION get_team_resources(p_wf_team_id integer)
RETURNS TABLE (wf_team_id integer, stage_id integer, stage_name text, login_name text, user_name text, sequence integer,
               approve_type integer, send_mail integer, resource_type integer, lock_sequence integer, stage_type integer)
LANGUAGE sql STABLE AS $$
    SELECT r.wf_team_id, r.stage_id, ts.stage_name, r.login_name, um.user_name, r.sequence, COALESCE(r.approve_type, 0),
           COALESCE(r.send_mail, 0), COALESCE(r.resource_type, 2), COALESCE(r.lock_sequence, 0), ts.stage_type
      FROM wf_team_res_det r JOIN user_mstr um ON um.login_name = r.login_name
      JOIN wf_team_stage_det ts ON ts.wf_team_id = r.wf_team_id AND ts.stage_id = r.stage_id
     WHERE r.wf_team_id = p_wf_team_id AND r.login_name IS NOT NULL AND r.login_name <> ''
    UNION
    SELECT g.wf_team_id, g.stage_id, ts.stage_name, u.login_name, um.user_name, NULL::integer, 0, 0, 2, 0, ts.stage_type
      FROM wf_team_stage_res_group g
      JOIN users_in_group u ON u.group_code = g.group_code
      JOIN user_mstr um ON um.login_name = u.login_name
      JOIN wf_team_stage_det ts ON ts.wf_team_id = g.wf_team_id AND ts.stage_id = g.stage_id
     WHERE g.wf_team_id = p_wf_team_id
$$;

-- Team resources that are also resources of the project.
CREATE FUNCTION get_resourcepool_order(p_wf_team_id integer, p_order_id integer, p_object_id integer, p_object_type text)
RETURNS TABLE (wf_team_id integer, stage_id integer, stage_name text, login_name text, user_name text, sequence integer,
               approve_type integer, send_mail integer, resource_type integer, lock_sequence integer, stage_type integer)
LANGUAGE sql STABLE AS $$
    SELECT t.* FROM get_team_resources(p_wf_team_id) t
     WHERE p_order_id <= 0
        OR EXISTS (SELECT 1 FROM order_resources o WHERE o.order_id = p_order_id AND o.login_name = t.login_name)
     ORDER BY t.stage_id, t.sequence, t.login_name
$$;

-- Team resources that are in the resource pool of the document's level.
CREATE FUNCTION get_resourcepool_geno(p_wf_team_id integer, p_geno_key integer, p_object_id integer, p_object_type text)
RETURNS TABLE (wf_team_id integer, stage_id integer, stage_name text, login_name text, user_name text, sequence integer,
               approve_type integer, send_mail integer, resource_type integer, lock_sequence integer, stage_type integer)
LANGUAGE sql STABLE AS $$
    SELECT t.* FROM get_team_resources(p_wf_team_id) t
     WHERE EXISTS (SELECT 1 FROM view_dp_level_doc_resource_pool v
                    WHERE v.geno_key = p_geno_key AND v.login_name = t.login_name)
     ORDER BY t.stage_id, t.sequence, t.login_name
$$;

-- Team resources that are resources of the project's system or area.
CREATE FUNCTION get_resourcepool_system_area(p_wf_team_id integer, p_order_id integer, p_system_id integer, p_area_id integer,
                                             p_object_id integer, p_object_type text)
RETURNS TABLE (wf_team_id integer, stage_id integer, stage_name text, login_name text, user_name text, sequence integer,
               approve_type integer, send_mail integer, resource_type integer, lock_sequence integer, stage_type integer)
LANGUAGE sql STABLE AS $$
    SELECT t.* FROM get_team_resources(p_wf_team_id) t
     WHERE EXISTS (SELECT 1 FROM get_system_area_res(p_order_id, p_system_id, p_area_id) s
                    WHERE s.login_name = t.login_name)
     ORDER BY t.stage_id, t.sequence, t.login_name
$$;

-- Operation log of a task ('TSK') or document ('DOC'), newest first.
CREATE FUNCTION objectwise_operation_log(p_object_id integer, p_object_type text)
RETURNS TABLE (log_time timestamp, user_name text, description text, object_id integer, object_type integer,
               operation_type integer, related_obj_id integer, related_obj_type integer)
LANGUAGE sql STABLE AS $$
    SELECT ol.log_time, COALESCE(um.user_name, ol.login_name), ol.description, ol.object_id, ol.object_type,
           ol.operation_type, ol.related_obj_id, ol.related_obj_type
      FROM operation_log ol LEFT JOIN user_mstr um ON um.login_name = ol.login_name
     WHERE ol.object_id = p_object_id
       AND ol.object_type = CASE upper(p_object_type) WHEN 'TSK' THEN 1 ELSE 0 END
     ORDER BY ol.log_time DESC
$$;
