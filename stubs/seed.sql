-- Stand-in for the Oracle server used by the project's programs, over PostgreSQL: the Oracle
-- catalogue objects the programs read and one sample owner schema as the server side of these
-- programs keeps it. setup.sh loads it, as the PostgreSQL superuser, into a new database.
--
-- Names. Oracle folds unquoted names to upper case, PostgreSQL to lower case. Users are roles
-- with Oracle's upper-case names (created quoted), each owner's schema is named like its role
-- ("PORTRET"), so the default search_path ("$user", public) finds it. Every table, view and
-- column is created unquoted, so in lower case, and the programs' unquoted names reach them;
-- the catalogue views (USER_TAB_COLUMNS and the others) report names in upper case, as Oracle
-- does, and the client stand-in gives column names back in upper case.
--
-- Schemas: public holds what Oracle keeps public (DUAL, the functions, the views); sys holds
-- SYS.USER_AUDIT_OBJECT; standin holds the stand-in's own tables, which users reach only
-- through the views and the functions below.

\set ON_ERROR_STOP on
set client_encoding = 'UTF8';
set client_min_messages = warning;

-- Users: the two administrators, the sample owner and a user that owns nothing.
do $$
declare
    r record;
begin
    for r in select * from (values ('SYS', 'change_on_install'), ('SYSTEM', 'manager'),
                                   ('PORTRET', 'portret'), ('SCOTT', 'tiger')) as u (name, pass)
    loop
        if not exists (select from pg_roles where rolname = r.name) then
            execute format('create role %I login', r.name);
        end if;
        execute format('alter role %I login password %L', r.name, r.pass);
    end loop;
end
$$;

revoke create on schema public from public;

create schema standin;
revoke all on schema standin from public;
grant usage on schema standin to public;

create schema sys;
grant usage on schema sys to public;

---------------------------------------------------------------------------------------------
-- The stand-in's own tables.
---------------------------------------------------------------------------------------------

-- Product components: V$VERSION's banners and PRODUCT_COMPONENT_VERSION, whose first VERSION
-- is what OracleConnection.ServerVersion returns.
create table standin.component
(
    ord integer primary key,
    product varchar(80) not null,
    version varchar(20) not null,
    status varchar(20) not null
);

insert into standin.component values
    (1, 'Oracle Database 10g Enterprise Edition ', '10.2.0.1.0', 'Prod'),
    (2, 'PL/SQL ', '10.2.0.1.0', 'Production'),
    (3, 'CORE ', '10.2.0.1.0', 'Production'),
    (4, 'NLSRTL ', '10.2.0.1.0', 'Production');

-- Instance parameters (V$PARAMETER); ALTER SYSTEM SET writes here.
create table standin.parameter
(
    name varchar(80) primary key,
    value varchar(512)
);

insert into standin.parameter (name, value) values ('audit_trail', 'NONE');

-- System privileges held; the functions below check them.
create table standin.sys_priv
(
    grantee varchar(128) not null,
    privilege varchar(40) not null,
    primary key (grantee, privilege)
);

insert into standin.sys_priv values ('SYSTEM', 'ALTER SYSTEM');

-- SYS's packages that can be granted (nothing runs them: the stand-in has no PL/SQL).
create table standin.sys_object
(
    owner varchar(128) not null,
    name varchar(128) not null,
    primary key (owner, name)
);

insert into standin.sys_object values ('SYS', 'DBMS_RLS');

-- Object privileges granted (USER_TAB_PRIVS).
create table standin.tab_priv
(
    grantee varchar(128) not null,
    owner varchar(128) not null,
    table_name varchar(128) not null,
    grantor varchar(128) not null,
    privilege varchar(40) not null,
    primary key (grantee, owner, table_name, privilege)
);

-- Object audit options set by AUDIT and NOAUDIT (USER_OBJ_AUDIT_OPTS): 'success/failure', each
-- side '-' (not audited) or 'A' (by access).
create table standin.obj_audit_opt
(
    owner varchar(128) not null,
    object_name varchar(128) not null,
    sel varchar(3) not null default '-/-',
    ins varchar(3) not null default '-/-',
    upd varchar(3) not null default '-/-',
    del varchar(3) not null default '-/-',
    primary key (owner, object_name)
);

-- The audit trail (SYS.USER_AUDIT_OBJECT). The stand-in records nothing here by itself; the
-- rows below are samples.
create table standin.aud
(
    os_username varchar(255),
    username varchar(30),
    timestamp date,
    owner varchar(30),
    obj_name varchar(128),
    action_name varchar(28),
    returncode numeric,
    sql_text varchar(2000)
);

-- The hash kept in an H_ column: the first 22 characters of the Base64 MD5 of the value.
create function standin.bin_hash(bytea) returns varchar(22)
    language sql immutable as $$ select left(encode(decode(md5($1), 'hex'), 'base64'), 22)::varchar(22) $$;

---------------------------------------------------------------------------------------------
-- What Oracle keeps public: DUAL, functions, catalogue views.
---------------------------------------------------------------------------------------------

create table public.dual (dummy varchar(1));
insert into public.dual values ('X');
grant select on public.dual to public;

-- DECODE(expr, search, result[, default]) with Oracle's rule that null matches null.
create function public.decode(text, text, numeric, numeric default null) returns numeric
    language sql immutable as $$ select case when $1 is not distinct from $2 then $3 else $4 end $$;

create view public.v$version as
    select (product || 'Release ' || version || ' - ' || status)::varchar(80) as banner
    from standin.component order by ord;
grant select on public.v$version to public;

create view public.product_component_version as
    select product, version, status from standin.component order by ord;
grant select on public.product_component_version to public;

-- V$PARAMETER: for the administrators only, as on Oracle.
create view public.v$parameter as
    select name, value from standin.parameter;
grant select on public.v$parameter to "SYS", "SYSTEM";

create view standin.tab_column as
    select upper(n.nspname)::varchar(128) as owner,
           upper(c.relname)::varchar(128) as table_name,
           upper(a.attname)::varchar(128) as column_name,
           c.oid as relid,
           n.nspname as schema_name
    from pg_class c
    join pg_namespace n on n.oid = c.relnamespace
    join pg_attribute a on a.attrelid = c.oid and a.attnum > 0 and not a.attisdropped
    where c.relkind in ('r', 'v', 'm', 'p', 'f')
      and n.nspname not in ('pg_catalog', 'information_schema', 'pg_toast', 'standin')
      and n.nspname not like 'pg_temp%';

-- The columns of the current user's tables and views.
create view public.user_tab_columns as
    select table_name, column_name
    from standin.tab_column
    where schema_name = current_user;
grant select on public.user_tab_columns to public;

-- The columns of the tables and views the current user may read.
create view public.all_tab_columns as
    select owner, table_name, column_name
    from standin.tab_column
    where has_table_privilege(relid, 'SELECT');
grant select on public.all_tab_columns to public;

create view public.user_tab_privs as
    select grantee, owner, table_name, grantor, privilege
    from standin.tab_priv
    where current_user::text in (grantee, owner, grantor);
grant select on public.user_tab_privs to public;

-- Every table and view of the current user, with its audit options ('-/-' when none was set).
create view public.user_obj_audit_opts as
    select upper(c.relname)::varchar(128) as object_name,
           coalesce(o.del, '-/-')::varchar(3) as del,
           coalesce(o.ins, '-/-')::varchar(3) as ins,
           coalesce(o.sel, '-/-')::varchar(3) as sel,
           coalesce(o.upd, '-/-')::varchar(3) as upd
    from pg_class c
    join pg_namespace n on n.oid = c.relnamespace
    left join standin.obj_audit_opt o on o.owner = n.nspname and o.object_name = upper(c.relname)
    where n.nspname = current_user and c.relkind in ('r', 'v', 'm', 'p');
grant select on public.user_obj_audit_opts to public;

-- Audit trail records of the current user's actions and of actions on its objects.
create view sys.user_audit_object as
    select os_username, username, timestamp, owner, obj_name, action_name, returncode, sql_text
    from standin.aud
    where current_user::text in (username, owner);
grant select on sys.user_audit_object to public;

---------------------------------------------------------------------------------------------
-- The statements the client stand-in rewrites (ALTER SYSTEM, AUDIT, NOAUDIT) and the grants
-- of the sqlplus stand-in become calls of these functions. They run as their owner, check the
-- privileges of the logged-in user (session_user) themselves and raise Oracle's errors as
-- 'ORA-nnnnn: text', which the client stand-in turns into OracleException with that Code.
---------------------------------------------------------------------------------------------

create function standin.has_sys_priv(username text, priv text) returns boolean
    language sql stable as $$
    select username = 'SYS' or exists
        (select from standin.sys_priv where grantee = username and privilege = priv)
    $$;

-- ALTER SYSTEM SET name = value SCOPE = SPFILE
create function standin.alter_system(p_name text, p_value text) returns void
    language plpgsql security definer set search_path = standin, pg_catalog as $$
begin
    if not standin.has_sys_priv(session_user, 'ALTER SYSTEM') then
        raise exception 'ORA-01031: insufficient privileges';
    end if;
    update standin.parameter set value = p_value where name = p_name;
    if not found then
        raise exception 'ORA-02065: illegal option for ALTER SYSTEM';
    end if;
end
$$;

-- AUDIT option ON object BY ACCESS / NOAUDIT option ON object, for an object of the logged-in
-- user: p_value is the option's new value ('A/A' or '-/-').
create function standin.audit_object(p_option text, p_object text, p_value text) returns void
    language plpgsql security definer set search_path = standin, pg_catalog as $$
declare
    v_name text := upper(p_object);
    v_column text := case p_option
        when 'SELECT' then 'sel' when 'INSERT' then 'ins'
        when 'UPDATE' then 'upd' when 'DELETE' then 'del' end;
begin
    if not exists (select from pg_class c join pg_namespace n on n.oid = c.relnamespace
                   where n.nspname = session_user and upper(c.relname) = v_name
                     and c.relkind in ('r', 'v', 'm', 'p')) then
        raise exception 'ORA-00942: table or view does not exist';
    end if;
    if v_column is null then
        raise exception 'ORA-00956: missing or invalid auditing option';
    end if;
    insert into standin.obj_audit_opt (owner, object_name) values (session_user, v_name)
        on conflict do nothing;
    execute format('update standin.obj_audit_opt set %I = $1 where owner = $2 and object_name = $3',
                   v_column) using p_value, session_user, v_name;
end
$$;

-- GRANT privileges ON package TO grantees, for one of SYS's packages.
create function standin.object_privilege(p_privileges text[], p_object text, p_grantees text[])
    returns void
    language plpgsql security definer set search_path = standin, pg_catalog as $$
declare
    v_name text := upper(p_object);
    v_owner text;
    v_priv text;
    v_grantee text;
begin
    select owner into v_owner from standin.sys_object where name = v_name;
    if v_owner is null then
        raise exception 'ORA-00942: table or view does not exist';
    end if;
    if v_owner <> session_user and not standin.has_sys_priv(session_user, 'GRANT ANY OBJECT PRIVILEGE') then
        raise exception 'ORA-01031: insufficient privileges';
    end if;
    foreach v_grantee in array p_grantees loop
        if not exists (select from pg_roles where rolname = v_grantee) then
            raise exception 'ORA-01917: user or role ''%'' does not exist', v_grantee;
        end if;
        foreach v_priv in array p_privileges loop
            insert into standin.tab_priv (grantee, owner, table_name, grantor, privilege)
                values (v_grantee, v_owner, v_name, session_user, v_priv)
                on conflict do nothing;
        end loop;
    end loop;
end
$$;

-- GRANT system privileges TO grantees.
create function standin.system_privilege(p_privileges text[], p_grantees text[]) returns void
    language plpgsql security definer set search_path = standin, pg_catalog as $$
declare
    v_priv text;
    v_grantee text;
begin
    if not standin.has_sys_priv(session_user, 'GRANT ANY PRIVILEGE') then
        raise exception 'ORA-01031: insufficient privileges';
    end if;
    foreach v_grantee in array p_grantees loop
        if not exists (select from pg_roles where rolname = v_grantee) then
            raise exception 'ORA-01917: user or role ''%'' does not exist', v_grantee;
        end if;
        foreach v_priv in array p_privileges loop
            insert into standin.sys_priv (grantee, privilege) values (v_grantee, v_priv)
                on conflict do nothing;
        end loop;
    end loop;
end
$$;

---------------------------------------------------------------------------------------------
-- The sample owner PORTRET, as the server side of these programs keeps a schema:
--   ALL_SB_OBJECTS: one row an object; NAME is its data table (OBJnnn), COMM its display name.
--   ALL_SB_ATTRS: one row an attribute; O_NAME its object, NAME its column (A_nnn), COMM its
--     display name, ATYPE its kind (CHAR, VARCHAR, LONGVARCHAR, NUMBER, DATE, TIME, FILE,
--     LONGVARBINARY, BARS), ASIZE and APRECISION its size, NULLABLE 'Y' or 'N'.
--   ALL_SB_LINKS: one row a link; NAME (LINKn), COMM its display name, PARENT_NAME and
--     CHILD_NAME the objects, REF_COLUMN the child's column (R_n) holding the parent's
--     SYS_KEY, DEL_CAS 'Y' when deleting the parent deletes the children.
--   ALL_SB_USERS: the users of the schema, the owner among them.
--   GET_OWNER: the owner's name, callable by everyone.
-- A data table has SYS_KEY, a column for each attribute (TIME values are text 'HH24:MI:SS'),
-- and for the binary kinds: H_<col> the hash (the first 22 characters of the Base64 MD5 of
-- the value), T_<col> a FILE's type (its extension), AD_<col> and NI_<col> a BARS value's two
-- companion values; and an R_n column for each link to it as the child.
---------------------------------------------------------------------------------------------

create schema "PORTRET" authorization "PORTRET";

create function public.get_owner() returns varchar
    language sql stable as $$ select 'PORTRET'::varchar $$;
alter function public.get_owner() owner to "PORTRET";

set role "PORTRET";
set search_path = "PORTRET";

create table all_sb_objects
(
    name varchar(30) primary key,
    comm varchar(255) not null
);

create table all_sb_attrs
(
    o_name varchar(30) not null references all_sb_objects (name),
    name varchar(30) not null,
    comm varchar(255) not null,
    atype varchar(20) not null,
    asize numeric(10) not null default 0,
    aprecision numeric(10) not null default 0,
    nullable char(1) not null default 'Y',
    primary key (o_name, name)
);

create table all_sb_links
(
    name varchar(30) primary key,
    comm varchar(255) not null,
    parent_name varchar(30) not null references all_sb_objects (name),
    child_name varchar(30) not null references all_sb_objects (name),
    ref_column varchar(30) not null,
    del_cas char(1) not null default 'N'
);

create table all_sb_users
(
    name varchar(30) primary key
);

insert into all_sb_objects (name, comm) values
    ('OBJ001', 'Подразделение'),
    ('OBJ002', 'Сотрудник\Кадры'),
    ('OBJ003', 'Документ');

insert into all_sb_attrs (o_name, name, comm, atype, asize, aprecision, nullable) values
    ('OBJ001', 'A_001', 'Название', 'VARCHAR', 100, 0, 'N'),
    ('OBJ001', 'A_002', 'Код', 'NUMBER', 10, 0, 'Y'),
    ('OBJ002', 'A_001', 'Фамилия', 'VARCHAR', 60, 0, 'N'),
    ('OBJ002', 'A_002', 'Пол', 'CHAR', 1, 0, 'Y'),
    ('OBJ002', 'A_003', 'Дата рождения', 'DATE', 0, 0, 'Y'),
    ('OBJ002', 'A_004', 'Начало работы', 'TIME', 0, 0, 'Y'),
    ('OBJ002', 'A_005', 'Оклад', 'NUMBER', 12, 2, 'Y'),
    ('OBJ002', 'A_006', 'Фотография', 'LONGVARBINARY', 0, 0, 'Y'),
    ('OBJ003', 'A_001', 'Заголовок', 'VARCHAR', 200, 0, 'N'),
    ('OBJ003', 'A_002', 'Текст', 'LONGVARCHAR', 0, 0, 'Y'),
    ('OBJ003', 'A_003', 'Файл', 'FILE', 0, 0, 'Y'),
    ('OBJ003', 'A_004', 'Отпечаток', 'BARS', 0, 0, 'Y');

insert into all_sb_links (name, comm, parent_name, child_name, ref_column, del_cas) values
    ('LINK1', 'Сотрудники подразделения', 'OBJ001', 'OBJ002', 'R_1', 'Y'),
    ('LINK2', 'Документы сотрудника', 'OBJ002', 'OBJ003', 'R_1', 'N');

insert into all_sb_users (name) values ('PORTRET'), ('IVANOV'), ('PETROVA');

create table obj001
(
    sys_key numeric(15) primary key,
    a_001 varchar(100) not null,
    a_002 numeric(10)
);

-- OBJ002.A_006 (LONGVARBINARY) has its hash column.
create table obj002
(
    sys_key numeric(15) primary key,
    a_001 varchar(60) not null,
    a_002 char(1),
    a_003 date,
    a_004 varchar(8),
    a_005 numeric(12, 2),
    a_006 bytea,
    h_a_006 varchar(22),
    r_1 numeric(15) references obj001 (sys_key) on delete cascade
);

-- OBJ003.A_003 (FILE) has its type and hash columns; A_004 (BARS) its two companion columns
-- and no hash column.
create table obj003
(
    sys_key numeric(15) primary key,
    a_001 varchar(200) not null,
    a_002 text,
    a_003 bytea,
    t_a_003 varchar(10),
    h_a_003 varchar(22),
    a_004 bytea,
    ad_a_004 bytea,
    ni_a_004 bytea,
    r_1 numeric(15) references obj002 (sys_key)
);

insert into obj001 (sys_key, a_001, a_002) values
    (1, 'Бухгалтерия', 10),
    (2, 'Отдел кадров', 20);

insert into obj002 (sys_key, a_001, a_002, a_003, a_004, a_005, a_006, h_a_006, r_1)
    select sys_key, a_001, a_002, a_003, a_004, a_005, a_006, standin.bin_hash(a_006), r_1
    from (values
        (1, 'Иванов', 'М', date '1970-03-15', '09:00:00', 45000.50, '\x89504e470d0a1a0a0000000d49484452'::bytea, 1),
        (2, 'Петрова', 'Ж', date '1985-11-02', '08:30:00', 52000, null, 2),
        (3, 'Сидоров', null, null, null, null, null, null)) as v (sys_key, a_001, a_002, a_003, a_004, a_005, a_006, r_1);

insert into obj003 (sys_key, a_001, a_002, a_003, t_a_003, h_a_003, a_004, ad_a_004, ni_a_004, r_1)
    select sys_key, a_001, a_002, a_003, t_a_003, standin.bin_hash(a_003), a_004, ad_a_004, ni_a_004, r_1
    from (values
        (1, 'Приказ № 1', 'О приёме на работу', convert_to('Приказ о приёме на работу', 'UTF8'), 'txt',
         '\x0102030405'::bytea, '\x0a0b'::bytea, '\x0c0d'::bytea, 1),
        (2, 'Служебная записка', null, null, null, null, null, null, 2))
        as v (sys_key, a_001, a_002, a_003, t_a_003, a_004, ad_a_004, ni_a_004, r_1);

reset role;
reset search_path;

-- Audit options already set on two of the objects, and a few audit trail records.
insert into standin.obj_audit_opt (owner, object_name, sel, ins, upd, del) values
    ('PORTRET', 'OBJ001', 'A/A', '-/-', '-/-', 'A/A'),
    ('PORTRET', 'OBJ002', 'A/A', 'A/A', 'A/A', 'A/A');

insert into standin.aud (os_username, username, timestamp, owner, obj_name, action_name, returncode,
                         sql_text) values
    ('ivanov', 'IVANOV', timestamp '2010-02-01 10:15:00', 'PORTRET', 'OBJ001', 'SELECT', 0,
     'select SYS_KEY, A_001, A_002 from PORTRET.OBJ001'),
    ('ivanov', 'IVANOV', timestamp '2010-02-01 10:16:30', 'PORTRET', 'OBJ002', 'UPDATE', 0,
     'update PORTRET.OBJ002 set A_005 = 46000 where SYS_KEY = :1'),
    ('petrova', 'PETROVA', timestamp '2010-02-02 09:05:00', 'PORTRET', 'OBJ002', 'DELETE', 2004,
     'delete from PORTRET.OBJ002 where SYS_KEY = :1');

-- SYS keeps the dictionary: it may change the stand-in's tables (a test can, say, take
-- "Enterprise" out of the V$VERSION banner through standin.component).
grant select, insert, update, delete on all tables in schema standin to "SYS";
