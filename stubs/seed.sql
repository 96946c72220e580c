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
    num integer primary key,
    name varchar(80) not null unique,
    type integer not null,
    value varchar(512),
    isdefault varchar(9) not null default 'TRUE',
    description varchar(255)
);

insert into standin.parameter (num, name, type, value, isdefault, description) values
    (1, 'audit_trail', 2, 'NONE', 'TRUE', 'enable system auditing'),
    (2, 'audit_sys_operations', 1, 'FALSE', 'TRUE', 'enable sys auditing'),
    (3, 'compatible', 2, '10.2.0.1.0', 'FALSE', 'Database will be completely compatible with this software version'),
    (4, 'db_name', 2, 'orcl', 'FALSE', 'database name specified in CREATE DATABASE'),
    (5, 'processes', 3, '150', 'FALSE', 'user processes');

-- System privileges held (USER_SYS_PRIVS); the functions below check them.
create table standin.sys_priv
(
    grantee varchar(128) not null,
    privilege varchar(40) not null,
    admin_option varchar(3) not null default 'NO',
    primary key (grantee, privilege)
);

-- The system privileges the stand-in knows.
create table standin.system_privilege_map
(
    name varchar(40) primary key
);

insert into standin.system_privilege_map values
    ('ALTER SYSTEM'), ('AUDIT ANY'), ('AUDIT SYSTEM'), ('CREATE SESSION'), ('CREATE TABLE'),
    ('CREATE VIEW'), ('CREATE SEQUENCE'), ('CREATE PROCEDURE'), ('CREATE TRIGGER'),
    ('CREATE TYPE'), ('CREATE SYNONYM'), ('GRANT ANY PRIVILEGE'), ('GRANT ANY OBJECT PRIVILEGE'),
    ('SELECT ANY DICTIONARY'), ('SELECT ANY TABLE');

insert into standin.sys_priv (grantee, privilege, admin_option)
    select 'SYSTEM', name, 'YES' from standin.system_privilege_map;
insert into standin.sys_priv (grantee, privilege) values
    ('PORTRET', 'CREATE SESSION'), ('PORTRET', 'CREATE TABLE'), ('PORTRET', 'CREATE VIEW'),
    ('PORTRET', 'CREATE SEQUENCE'), ('PORTRET', 'CREATE PROCEDURE'),
    ('SCOTT', 'CREATE SESSION'), ('SCOTT', 'CREATE TABLE');

-- SYS's packages that can be granted (nothing runs them: the stand-in has no PL/SQL).
create table standin.sys_object
(
    owner varchar(128) not null,
    name varchar(128) not null,
    object_type varchar(19) not null,
    primary key (owner, name)
);

insert into standin.sys_object values
    ('SYS', 'DBMS_RLS', 'PACKAGE'), ('SYS', 'DBMS_OUTPUT', 'PACKAGE'), ('SYS', 'DBMS_LOCK', 'PACKAGE');

-- Object privileges granted (USER_TAB_PRIVS).
create table standin.tab_priv
(
    grantee varchar(128) not null,
    owner varchar(128) not null,
    table_name varchar(128) not null,
    grantor varchar(128) not null,
    privilege varchar(40) not null,
    grantable varchar(3) not null default 'NO',
    primary key (grantee, owner, table_name, privilege)
);

-- Object audit options set by AUDIT and NOAUDIT (USER_OBJ_AUDIT_OPTS): 'success/failure', each
-- side '-' (not audited), 'S' (by session) or 'A' (by access).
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
    sessionid numeric not null,
    entryid numeric not null,
    os_username varchar(255),
    username varchar(30),
    userhost varchar(128),
    terminal varchar(255),
    timestamp date,
    owner varchar(30),
    obj_name varchar(128),
    action_name varchar(28),
    returncode numeric,
    sql_bind varchar(2000),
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
create function public.decode(text, text, text, text default null) returns text
    language sql immutable as $$ select case when $1 is not distinct from $2 then $3 else $4 end $$;
create function public.decode(text, text, numeric, numeric default null) returns numeric
    language sql immutable as $$ select case when $1 is not distinct from $2 then $3 else $4 end $$;
create function public.decode(numeric, numeric, numeric, numeric default null) returns numeric
    language sql immutable as $$ select case when $1 is not distinct from $2 then $3 else $4 end $$;
create function public.decode(numeric, numeric, text, text default null) returns text
    language sql immutable as $$ select case when $1 is not distinct from $2 then $3 else $4 end $$;

create function public.nvl(anycompatible, anycompatible) returns anycompatible
    language sql immutable as $$ select coalesce($1, $2) $$;

create function public.nvl2(anyelement, anycompatible, anycompatible) returns anycompatible
    language sql immutable as $$ select case when $1 is not null then $2 else $3 end $$;

-- SYSDATE (the client stand-in turns a bare SYSDATE into this call).
create function public.sysdate() returns timestamp(0)
    language sql stable as $$ select localtimestamp(0) $$;

create view public.v$version as
    select (product || 'Release ' || version || ' - ' || status)::varchar(80) as banner
    from standin.component order by ord;
grant select on public.v$version to public;

create view public.product_component_version as
    select product, version, status from standin.component order by ord;
grant select on public.product_component_version to public;

-- V$PARAMETER: for the administrators only, as on Oracle.
create view public.v$parameter as
    select num, name, type, value, value as display_value, isdefault, description
    from standin.parameter;
grant select on public.v$parameter to "SYS", "SYSTEM";

-- Oracle's type name of a PostgreSQL column type.
create function standin.data_type(typname name, typmod integer) returns varchar
    language sql immutable as $$
    select (case typname
        when 'varchar' then 'VARCHAR2'
        when 'bpchar' then 'CHAR'
        when 'text' then 'CLOB'
        when 'numeric' then 'NUMBER'
        when 'int2' then 'NUMBER'
        when 'int4' then 'NUMBER'
        when 'int8' then 'NUMBER'
        when 'float4' then 'FLOAT'
        when 'float8' then 'FLOAT'
        when 'date' then 'DATE'
        when 'timestamp' then 'TIMESTAMP(6)'
        when 'timestamptz' then 'TIMESTAMP(6) WITH TIME ZONE'
        when 'bytea' then 'BLOB'
        else upper(typname::text) end)::varchar
    $$;

create function standin.data_length(typname name, typmod integer) returns numeric
    language sql immutable as $$
    select case
        when typname in ('varchar', 'bpchar') and typmod > 4 then typmod - 4
        when typname in ('varchar', 'bpchar', 'text', 'bytea') then 4000
        when typname in ('numeric', 'int2', 'int4', 'int8', 'float4', 'float8') then 22
        when typname = 'date' then 7
        when typname in ('timestamp', 'timestamptz') then 11
        else 0 end
    $$;

create view standin.tab_column as
    select upper(n.nspname)::varchar(128) as owner,
           upper(c.relname)::varchar(128) as table_name,
           upper(a.attname)::varchar(128) as column_name,
           standin.data_type(t.typname, a.atttypmod) as data_type,
           standin.data_length(t.typname, a.atttypmod) as data_length,
           (case when t.typname = 'numeric' and a.atttypmod > 4
                 then ((a.atttypmod - 4) >> 16) & 65535 end)::numeric as data_precision,
           (case when t.typname = 'numeric' and a.atttypmod > 4
                 then (a.atttypmod - 4) & 65535 end)::numeric as data_scale,
           (case when a.attnotnull then 'N' else 'Y' end)::varchar(1) as nullable,
           a.attnum::numeric as column_id,
           c.oid as relid,
           n.nspname as schema_name
    from pg_class c
    join pg_namespace n on n.oid = c.relnamespace
    join pg_attribute a on a.attrelid = c.oid and a.attnum > 0 and not a.attisdropped
    join pg_type t on t.oid = a.atttypid
    where c.relkind in ('r', 'v', 'm', 'p', 'f')
      and n.nspname not in ('pg_catalog', 'information_schema', 'pg_toast', 'standin')
      and n.nspname not like 'pg_temp%';

-- The columns of the current user's tables and views.
create view public.user_tab_columns as
    select table_name, column_name, data_type, data_length, data_precision, data_scale,
           nullable, column_id
    from standin.tab_column
    where schema_name = current_user;
grant select on public.user_tab_columns to public;

-- The columns of the tables and views the current user may read.
create view public.all_tab_columns as
    select owner, table_name, column_name, data_type, data_length, data_precision, data_scale,
           nullable, column_id
    from standin.tab_column
    where has_table_privilege(relid, 'SELECT');
grant select on public.all_tab_columns to public;

create view public.user_tab_privs as
    select grantee, owner, table_name, grantor, privilege, grantable, 'NO'::varchar(3) as hierarchy
    from standin.tab_priv
    where current_user::text in (grantee, owner, grantor);
grant select on public.user_tab_privs to public;

create view public.user_sys_privs as
    select grantee as username, privilege, admin_option
    from standin.sys_priv
    where grantee = current_user::text;
grant select on public.user_sys_privs to public;

-- Every table and view of the current user, with its audit options ('-/-' when none was set).
create view public.user_obj_audit_opts as
    select upper(c.relname)::varchar(128) as object_name,
           (case c.relkind when 'v' then 'VIEW' else 'TABLE' end)::varchar(23) as object_type,
           '-/-'::varchar(3) as alt,
           '-/-'::varchar(3) as aud,
           '-/-'::varchar(3) as com,
           coalesce(o.del, '-/-')::varchar(3) as del,
           '-/-'::varchar(3) as gra,
           '-/-'::varchar(3) as ind,
           coalesce(o.ins, '-/-')::varchar(3) as ins,
           '-/-'::varchar(3) as loc,
           '-/-'::varchar(3) as ren,
           coalesce(o.sel, '-/-')::varchar(3) as sel,
           coalesce(o.upd, '-/-')::varchar(3) as upd,
           '-/-'::varchar(3) as ref,
           '-/-'::varchar(3) as exe
    from pg_class c
    join pg_namespace n on n.oid = c.relnamespace
    left join standin.obj_audit_opt o on o.owner = n.nspname and o.object_name = upper(c.relname)
    where n.nspname = current_user and c.relkind in ('r', 'v', 'm', 'p');
grant select on public.user_obj_audit_opts to public;

-- Audit trail records of the current user's actions and of actions on its objects.
create view sys.user_audit_object as
    select os_username, username, userhost, terminal, timestamp, owner, obj_name, action_name,
           sessionid, entryid, returncode, sql_bind, sql_text
    from standin.aud
    where current_user::text in (username, owner);
grant select on sys.user_audit_object to public;

---------------------------------------------------------------------------------------------
-- The statements the client stand-in rewrites (ALTER SYSTEM, AUDIT, NOAUDIT, GRANT, REVOKE)
-- become calls of these functions. They run as their owner, check the privileges of the
-- logged-in user (session_user) themselves and raise Oracle's errors as 'ORA-nnnnn: text',
-- which the client stand-in turns into OracleException with that Code.
---------------------------------------------------------------------------------------------

create function standin.has_sys_priv(username text, priv text) returns boolean
    language sql stable as $$
    select username = 'SYS' or exists
        (select from standin.sys_priv where grantee = username and privilege = priv)
    $$;

-- ALTER SYSTEM SET name = value [SCOPE = ...]
create function standin.alter_system(p_name text, p_value text) returns void
    language plpgsql security definer set search_path = standin, pg_catalog as $$
begin
    if not standin.has_sys_priv(session_user, 'ALTER SYSTEM') then
        raise exception 'ORA-01031: insufficient privileges';
    end if;
    update standin.parameter set value = p_value, isdefault = 'FALSE' where name = lower(p_name);
    if not found then
        raise exception 'ORA-02065: illegal option for ALTER SYSTEM';
    end if;
end
$$;

-- AUDIT / NOAUDIT options ON object: p_success and p_failure are the new sides ('A', 'S' or
-- '-'), or null to leave that side as it is.
create function standin.audit_object(p_options text[], p_object text, p_success text, p_failure text)
    returns void
    language plpgsql security definer set search_path = standin, pg_catalog as $$
declare
    v_owner text;
    v_name text;
    v_option text;
    v_column text;
    v_old text;
    v_new text;
begin
    if position('.' in p_object) > 0 then
        v_owner := upper(split_part(p_object, '.', 1));
        v_name := upper(split_part(p_object, '.', 2));
    else
        v_owner := session_user;
        v_name := upper(p_object);
    end if;

    if not exists (select from pg_class c join pg_namespace n on n.oid = c.relnamespace
                   where n.nspname = v_owner and upper(c.relname) = v_name
                     and c.relkind in ('r', 'v', 'm', 'p')) then
        raise exception 'ORA-00942: table or view does not exist';
    end if;
    if v_owner <> session_user and not standin.has_sys_priv(session_user, 'AUDIT ANY') then
        raise exception 'ORA-01031: insufficient privileges';
    end if;

    insert into standin.obj_audit_opt (owner, object_name) values (v_owner, v_name)
        on conflict do nothing;

    foreach v_option in array p_options loop
        v_column := case upper(v_option)
            when 'SELECT' then 'sel' when 'INSERT' then 'ins'
            when 'UPDATE' then 'upd' when 'DELETE' then 'del' end;
        if upper(v_option) = 'ALL' then
            perform standin.audit_object(array['SELECT', 'INSERT', 'UPDATE', 'DELETE'], p_object,
                                         p_success, p_failure);
            continue;
        end if;
        if v_column is null then
            raise exception 'ORA-00956: missing or invalid auditing option';
        end if;
        execute format('select %I from standin.obj_audit_opt where owner = $1 and object_name = $2',
                       v_column) into v_old using v_owner, v_name;
        v_new := coalesce(p_success, split_part(v_old, '/', 1)) || '/'
                 || coalesce(p_failure, split_part(v_old, '/', 2));
        execute format('update standin.obj_audit_opt set %I = $1 where owner = $2 and object_name = $3',
                       v_column) using v_new, v_owner, v_name;
    end loop;
end
$$;

-- GRANT privileges ON object TO grantees / REVOKE privileges ON object FROM grantees. The
-- object is a table or view of a user (the PostgreSQL grant is made as well) or one of SYS's
-- packages.
create function standin.object_privilege(p_grant boolean, p_privileges text[], p_object text,
                                         p_grantees text[], p_grantable boolean)
    returns void
    language plpgsql security definer set search_path = standin, pg_catalog as $$
declare
    v_owner text;
    v_name text;
    v_schema text;
    v_relname text;
    v_package boolean := false;
    v_privileges text[] := array[]::text[];
    v_priv text;
    v_grantee text;
    v_role text;
begin
    if position('.' in p_object) > 0 then
        v_owner := upper(split_part(p_object, '.', 1));
        v_name := upper(split_part(p_object, '.', 2));
    else
        v_name := upper(p_object);
    end if;

    -- A table or view of the named owner, else of the grantor, else one of SYS's packages.
    select n.nspname, c.relname into v_schema, v_relname
    from pg_class c join pg_namespace n on n.oid = c.relnamespace
    where n.nspname = coalesce(v_owner, session_user) and upper(c.relname) = v_name
      and c.relkind in ('r', 'v', 'm', 'p');
    if v_schema is not null then
        v_owner := v_schema;
    elsif exists (select from standin.sys_object
                  where name = v_name and owner = coalesce(v_owner, owner)) then
        v_owner := (select owner from standin.sys_object
                    where name = v_name and owner = coalesce(v_owner, owner) limit 1);
        v_package := true;
    else
        raise exception 'ORA-00942: table or view does not exist';
    end if;

    if v_owner <> session_user and not standin.has_sys_priv(session_user, 'GRANT ANY OBJECT PRIVILEGE') then
        raise exception 'ORA-01031: insufficient privileges';
    end if;

    -- ALL [PRIVILEGES] is every privilege the object has.
    foreach v_priv in array p_privileges loop
        v_priv := upper(regexp_replace(trim(v_priv), '\s+', ' ', 'g'));
        if v_priv in ('ALL', 'ALL PRIVILEGES') then
            v_privileges := v_privileges || case when v_package then array['EXECUTE', 'DEBUG']
                else array['SELECT', 'INSERT', 'UPDATE', 'DELETE', 'REFERENCES', 'ALTER', 'INDEX'] end;
        else
            v_privileges := v_privileges || v_priv;
        end if;
    end loop;

    foreach v_priv in array v_privileges loop
        if (v_package and v_priv not in ('EXECUTE', 'DEBUG'))
           or (not v_package and v_priv not in ('SELECT', 'INSERT', 'UPDATE', 'DELETE', 'REFERENCES',
                                                'ALTER', 'INDEX')) then
            raise exception 'ORA-00990: missing or invalid privilege';
        end if;
    end loop;

    foreach v_grantee in array p_grantees loop
        v_grantee := upper(v_grantee);
        if v_grantee <> 'PUBLIC' and not exists (select from pg_roles where rolname = v_grantee) then
            raise exception 'ORA-01917: user or role ''%'' does not exist', v_grantee;
        end if;
        v_role := case when v_grantee = 'PUBLIC' then 'public' else quote_ident(v_grantee) end;
        foreach v_priv in array v_privileges loop
            if p_grant then
                insert into standin.tab_priv (grantee, owner, table_name, grantor, privilege, grantable)
                    values (v_grantee, v_owner, v_name, session_user, v_priv,
                            case when p_grantable then 'YES' else 'NO' end)
                    on conflict (grantee, owner, table_name, privilege)
                    do update set grantable = excluded.grantable;
            else
                delete from standin.tab_priv
                where grantee = v_grantee and owner = v_owner and table_name = v_name and privilege = v_priv;
            end if;
            if not v_package and v_priv in ('SELECT', 'INSERT', 'UPDATE', 'DELETE', 'REFERENCES') then
                if p_grant then
                    execute format('grant usage on schema %I to %s', v_schema, v_role);
                    execute format('grant %s on %I.%I to %s', v_priv, v_schema, v_relname, v_role);
                else
                    execute format('revoke %s on %I.%I from %s', v_priv, v_schema, v_relname, v_role);
                end if;
            end if;
        end loop;
    end loop;
end
$$;

-- GRANT system privileges TO grantees / REVOKE system privileges FROM grantees.
create function standin.system_privilege(p_grant boolean, p_privileges text[], p_grantees text[],
                                         p_admin boolean)
    returns void
    language plpgsql security definer set search_path = standin, pg_catalog as $$
declare
    v_priv text;
    v_grantee text;
begin
    if not standin.has_sys_priv(session_user, 'GRANT ANY PRIVILEGE') then
        raise exception 'ORA-01031: insufficient privileges';
    end if;
    foreach v_priv in array p_privileges loop
        if not exists (select from standin.system_privilege_map where name = upper(v_priv)) then
            raise exception 'ORA-00990: missing or invalid privilege';
        end if;
    end loop;
    foreach v_grantee in array p_grantees loop
        v_grantee := upper(v_grantee);
        if not exists (select from pg_roles where rolname = v_grantee) then
            raise exception 'ORA-01917: user or role ''%'' does not exist', v_grantee;
        end if;
        foreach v_priv in array p_privileges loop
            if p_grant then
                insert into standin.sys_priv (grantee, privilege, admin_option)
                    values (v_grantee, upper(v_priv), case when p_admin then 'YES' else 'NO' end)
                    on conflict (grantee, privilege) do update set admin_option = excluded.admin_option;
            else
                delete from standin.sys_priv where grantee = v_grantee and privilege = upper(v_priv);
            end if;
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

insert into standin.aud (sessionid, entryid, os_username, username, userhost, terminal, timestamp,
                         owner, obj_name, action_name, returncode, sql_bind, sql_text) values
    (1001, 1, 'ivanov', 'IVANOV', 'ws-01', 'pts/1', timestamp '2010-02-01 10:15:00', 'PORTRET',
     'OBJ001', 'SELECT', 0, null, 'select SYS_KEY, A_001, A_002 from PORTRET.OBJ001'),
    (1001, 2, 'ivanov', 'IVANOV', 'ws-01', 'pts/1', timestamp '2010-02-01 10:16:30', 'PORTRET',
     'OBJ002', 'UPDATE', 0, ' 1:1', 'update PORTRET.OBJ002 set A_005 = 46000 where SYS_KEY = :1'),
    (1002, 1, 'petrova', 'PETROVA', 'ws-02', 'pts/2', timestamp '2010-02-02 09:05:00', 'PORTRET',
     'OBJ002', 'DELETE', 2004, ' 1:3', 'delete from PORTRET.OBJ002 where SYS_KEY = :1');

-- SYS keeps the dictionary: it may change the stand-in's tables (a test can, say, take
-- "Enterprise" out of the V$VERSION banner through standin.component).
grant select, insert, update, delete on all tables in schema standin to "SYS";
