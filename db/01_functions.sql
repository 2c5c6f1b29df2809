-- Helper functions and operators that let the module's T-SQL run on PostgreSQL
-- (the statement rewriting itself is done by the client-side dialect layer).

-- ISNULL(a, b)
CREATE FUNCTION isnull(anycompatible, anycompatible) RETURNS anycompatible
    LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE($1, $2)';

-- ISNULL(date - date, 0): the difference in days, as SQL Server's datetime arithmetic gives.
CREATE FUNCTION isnull(interval, integer) RETURNS numeric
    LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE(EXTRACT(EPOCH FROM $1) / 86400.0, $2)';

CREATE FUNCTION getdate() RETURNS timestamp
    LANGUAGE sql STABLE AS 'SELECT LOCALTIMESTAMP(3)';

-- LEN ignores trailing blanks.
CREATE FUNCTION len(text) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT length(rtrim($1))';

-- DATEDIFF(part, start, end): number of part boundaries crossed.
CREATE FUNCTION datediff(text, timestamp, timestamp) RETURNS integer
    LANGUAGE plpgsql IMMUTABLE AS $$
BEGIN
    IF $2 IS NULL OR $3 IS NULL THEN
        RETURN NULL;
    END IF;
    CASE lower($1)
        WHEN 'yy', 'yyyy', 'year' THEN
            RETURN date_part('year', $3) - date_part('year', $2);
        WHEN 'mm', 'm', 'month' THEN
            RETURN (date_part('year', $3) - date_part('year', $2)) * 12 + date_part('month', $3) - date_part('month', $2);
        WHEN 'dd', 'd', 'day' THEN
            RETURN $3::date - $2::date;
        WHEN 'wk', 'ww', 'week' THEN
            RETURN (date_trunc('week', $3)::date - date_trunc('week', $2)::date) / 7;
        WHEN 'hh', 'hour' THEN
            RETURN floor(EXTRACT(EPOCH FROM date_trunc('hour', $3) - date_trunc('hour', $2)) / 3600);
        WHEN 'mi', 'n', 'minute' THEN
            RETURN floor(EXTRACT(EPOCH FROM date_trunc('minute', $3) - date_trunc('minute', $2)) / 60);
        WHEN 'ss', 's', 'second' THEN
            RETURN floor(EXTRACT(EPOCH FROM date_trunc('second', $3) - date_trunc('second', $2)));
        ELSE
            RETURN floor(EXTRACT(EPOCH FROM $3 - $2) * 1000);
    END CASE;
END $$;

-- CONVERT(varchar, date, style)
CREATE FUNCTION convert_style(timestamp, integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS $$
SELECT CASE $2
    WHEN 100 THEN to_char($1, 'Mon DD YYYY HH12:MIAM')
    WHEN 101 THEN to_char($1, 'MM/DD/YYYY')
    WHEN 103 THEN to_char($1, 'DD/MM/YYYY')
    WHEN 104 THEN to_char($1, 'DD.MM.YYYY')
    WHEN 105 THEN to_char($1, 'DD-MM-YYYY')
    WHEN 106 THEN to_char($1, 'DD Mon YYYY')
    WHEN 107 THEN to_char($1, 'Mon DD, YYYY')
    WHEN 108 THEN to_char($1, 'HH24:MI:SS')
    WHEN 110 THEN to_char($1, 'MM-DD-YYYY')
    WHEN 111 THEN to_char($1, 'YYYY/MM/DD')
    WHEN 112 THEN to_char($1, 'YYYYMMDD')
    WHEN 113 THEN to_char($1, 'DD Mon YYYY HH24:MI:SS:MS')
    WHEN 120 THEN to_char($1, 'YYYY-MM-DD HH24:MI:SS')
    WHEN 121 THEN to_char($1, 'YYYY-MM-DD HH24:MI:SS.MS')
    ELSE to_char($1, 'Mon DD YYYY HH12:MIAM')
END $$;

CREATE FUNCTION convert_style(text, integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT $1';

CREATE FUNCTION convert_style(numeric, integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT $1::text';

-- 'a' + 'b'
CREATE FUNCTION text_plus(text, text) RETURNS text
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 || $2';
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = text_plus);

-- Comparisons between a number and a character value: SQL Server converts the character side
-- to a number; equality compares the text forms so that non-numeric text simply does not match.
CREATE FUNCTION int_eq_text(integer, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::text = btrim($2)';
CREATE FUNCTION text_eq_int(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT btrim($1) = $2::text';
CREATE FUNCTION int_ne_text(integer, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::text <> btrim($2)';
CREATE FUNCTION text_ne_int(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT btrim($1) <> $2::text';
CREATE FUNCTION int_lt_text(integer, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 < $2::numeric';
CREATE FUNCTION int_gt_text(integer, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 > $2::numeric';
CREATE FUNCTION int_le_text(integer, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 <= $2::numeric';
CREATE FUNCTION int_ge_text(integer, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 >= $2::numeric';
CREATE FUNCTION text_lt_int(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::numeric < $2';
CREATE FUNCTION text_gt_int(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::numeric > $2';
CREATE FUNCTION text_le_int(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::numeric <= $2';
CREATE FUNCTION text_ge_int(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::numeric >= $2';
CREATE OPERATOR =  (LEFTARG = integer, RIGHTARG = text, FUNCTION = int_eq_text);
CREATE OPERATOR =  (LEFTARG = text, RIGHTARG = integer, FUNCTION = text_eq_int);
CREATE OPERATOR <> (LEFTARG = integer, RIGHTARG = text, FUNCTION = int_ne_text);
CREATE OPERATOR <> (LEFTARG = text, RIGHTARG = integer, FUNCTION = text_ne_int);
CREATE OPERATOR <  (LEFTARG = integer, RIGHTARG = text, FUNCTION = int_lt_text);
CREATE OPERATOR >  (LEFTARG = integer, RIGHTARG = text, FUNCTION = int_gt_text);
CREATE OPERATOR <= (LEFTARG = integer, RIGHTARG = text, FUNCTION = int_le_text);
CREATE OPERATOR >= (LEFTARG = integer, RIGHTARG = text, FUNCTION = int_ge_text);
CREATE OPERATOR <  (LEFTARG = text, RIGHTARG = integer, FUNCTION = text_lt_int);
CREATE OPERATOR >  (LEFTARG = text, RIGHTARG = integer, FUNCTION = text_gt_int);
CREATE OPERATOR <= (LEFTARG = text, RIGHTARG = integer, FUNCTION = text_le_int);
CREATE OPERATOR >= (LEFTARG = text, RIGHTARG = integer, FUNCTION = text_ge_int);
