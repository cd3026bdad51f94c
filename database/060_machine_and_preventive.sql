-- Machines and their preventive maintenance plan (MachineAndPreventiveDB), screen 12.5.11.

CREATE TABLE IF NOT EXISTS machine_and_preventive (
    id                     serial PRIMARY KEY,
    code                   text,
    name                   text,
    acquisition_date       date,
    serial_no              text,
    equipment_model        text,
    machine_specification  text,
    supplier_id            integer NOT NULL DEFAULT 0,
    location_id            integer NOT NULL DEFAULT 0,
    status                 text,
    remarks                text,
    disable                boolean NOT NULL DEFAULT false,
    user_id                integer NOT NULL DEFAULT 0
);

-- syBa_spMachineAndPreventiveSelectSingleItem: the machine with the given id.
DROP FUNCTION IF EXISTS syba_spmachineandpreventiveselectsingleitem CASCADE;
CREATE FUNCTION syba_spmachineandpreventiveselectsingleitem(
    INOUT id                   integer,
    OUT code                   text,
    OUT name                   text,
    OUT acquisition_date       date,
    OUT serial_no              text,
    OUT equipment_model        text,
    OUT machine_specification  text,
    OUT supplier_id            integer,
    OUT location_id            integer,
    OUT status                 text,
    OUT remarks                text,
    OUT disable                boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT m.id, coalesce(m.code, ''), coalesce(m.name, ''), m.acquisition_date,
           coalesce(m.serial_no, ''), coalesce(m.equipment_model, ''),
           coalesce(m.machine_specification, ''), m.supplier_id, m.location_id,
           coalesce(m.status, ''), coalesce(m.remarks, ''), m.disable
    FROM machine_and_preventive m
    WHERE m.id = p_id;
END
$$;

-- syBa_spMachineAndPreventiveSearchList: machines matching code and name (partial, any case)
-- and id (0 = any). With record_count given, one row whose record_count is the number of
-- matches.
DROP FUNCTION IF EXISTS syba_spmachineandpreventivesearchlist CASCADE;
CREATE FUNCTION syba_spmachineandpreventivesearchlist(
    INOUT record_count         integer DEFAULT NULL,
    INOUT code                 text DEFAULT NULL,
    INOUT name                 text DEFAULT NULL,
    INOUT id                   integer DEFAULT 0,
    OUT acquisition_date       date,
    OUT serial_no              text,
    OUT equipment_model        text,
    OUT machine_specification  text,
    OUT supplier_id            integer,
    OUT location_id            integer,
    OUT status                 text,
    OUT remarks                text,
    OUT disable                boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_code text := code;
    p_name text := name;
    p_id integer := coalesce(id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::text, NULL::text, NULL::integer, NULL::date, NULL::text,
               NULL::text, NULL::text, NULL::integer, NULL::integer, NULL::text, NULL::text,
               NULL::boolean
        FROM machine_and_preventive m
        WHERE (p_code IS NULL OR m.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR m.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR m.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(m.code, ''), coalesce(m.name, ''), m.id,
               m.acquisition_date, coalesce(m.serial_no, ''), coalesce(m.equipment_model, ''),
               coalesce(m.machine_specification, ''), m.supplier_id, m.location_id,
               coalesce(m.status, ''), coalesce(m.remarks, ''), m.disable
        FROM machine_and_preventive m
        WHERE (p_code IS NULL OR m.code ILIKE '%' || p_code || '%')
          AND (p_name IS NULL OR m.name ILIKE '%' || p_name || '%')
          AND (p_id = 0 OR m.id = p_id)
        ORDER BY m.code, m.id;
    END IF;
END
$$;

-- syBa_spMachineAndPreventiveInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that machine. rows_affected is 0 when no machine has the id.
DROP FUNCTION IF EXISTS syba_spmachineandpreventiveinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spmachineandpreventiveinsertupdatesingleitem(
    code                   text,
    name                   text,
    acquisition_date       date,
    serial_no              text,
    equipment_model        text,
    machine_specification  text,
    supplier_id            integer,
    location_id            integer,
    status                 text,
    remarks                text,
    INOUT id               integer,
    user_id                integer,
    OUT rows_affected      integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO machine_and_preventive AS m (code, name, acquisition_date, serial_no,
                                                 equipment_model, machine_specification,
                                                 supplier_id, location_id, status, remarks,
                                                 user_id)
        VALUES (code, name, acquisition_date, serial_no, equipment_model, machine_specification,
                supplier_id, location_id, status, remarks, user_id)
        RETURNING m.id INTO id;
    ELSE
        UPDATE machine_and_preventive AS m
        SET code = code, name = name, acquisition_date = acquisition_date, serial_no = serial_no,
            equipment_model = equipment_model, machine_specification = machine_specification,
            supplier_id = supplier_id, location_id = location_id, status = status,
            remarks = remarks, user_id = user_id
        WHERE m.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spMachineAndPreventiveDeleteSingleItem: deletes the machine; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spmachineandpreventivedeletesingleitem CASCADE;
CREATE FUNCTION syba_spmachineandpreventivedeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM machine_and_preventive AS m WHERE m.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
