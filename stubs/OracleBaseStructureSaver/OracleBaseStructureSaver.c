/*
 * Stand-in for the outside library OracleBaseStructureSaver.dll, over PostgreSQL through libpq:
 * SaveBaseStructureToXml(user, pass, connStr, xmlFilePath), the strings in UTF-16, connects to
 * the Oracle stand-in the way stubs/OracleClient does (Data Source host[:port]/database, the
 * user a PostgreSQL role named in upper case), reads the owner's ALL_SB_OBJECTS, ALL_SB_ATTRS
 * and ALL_SB_LINKS and writes them to xmlFilePath as the XML that PXmlDatabaseStructureBuilder
 * reads. Objects, attributes and links are named by their COMM, as POracleDataReader names the
 * values it reads. Returns the codes OracleBaseStructureSaver.Int32ResultToString names: a
 * failed connection or query gives SAVEBS_LOAD_BASE_STRUCTURE_FAILED; there is no Oracle plugin
 * to load here, so SAVEBS_LOAD_ORA_PLUGIN_FAILED never comes.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <libpq-fe.h>

#define SAVEBS_SUCCESS 0
#define SAVEBS_FAILED 1
#define SAVEBS_LOAD_BASE_STRUCTURE_FAILED 3
#define SAVEBS_SAVE_BASE_STRUCTURE_FAILED 4

/* A UTF-16 string as UTF-8, in memory the caller frees; NULL for NULL. */
static char *to_utf8(const uint16_t *s)
{
    size_t n = 0, i = 0;
    char *out, *p;
    if (s == NULL)
        return NULL;
    while (s[n] != 0)
        n++;
    out = p = malloc(n * 3 + 1);
    if (out == NULL)
        return NULL;
    while (i < n) {
        uint32_t c = s[i++];
        if (c >= 0xD800 && c < 0xDC00 && i < n && s[i] >= 0xDC00 && s[i] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[i++] - 0xDC00);
        if (c < 0x80) {
            *p++ = (char)c;
        } else if (c < 0x800) {
            *p++ = (char)(0xC0 | (c >> 6));
            *p++ = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            *p++ = (char)(0xE0 | (c >> 12));
            *p++ = (char)(0x80 | ((c >> 6) & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        } else {
            *p++ = (char)(0xF0 | (c >> 18));
            *p++ = (char)(0x80 | ((c >> 12) & 0x3F));
            *p++ = (char)(0x80 | ((c >> 6) & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *p = 0;
    return out;
}

static char *trim(char *s)
{
    char *end = s + strlen(s);
    while (*s != 0 && isspace((unsigned char)*s))
        s++;
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = 0;
    return s;
}

/* Oracle folds an unquoted user name to upper case; a quoted one is taken as written. */
static char *fold_user(char *user)
{
    char *p;
    user = trim(user);
    if (strlen(user) >= 2 && user[0] == '"' && user[strlen(user) - 1] == '"') {
        user[strlen(user) - 1] = 0;
        return user + 1;
    }
    for (p = user; *p != 0; p++)
        *p = (char)toupper((unsigned char)*p);
    return user;
}

/* Connects as stubs/OracleClient does; NULL when the connection fails. */
static PGconn *connect_owner(const char *user, const char *pass, char *data_source)
{
    const char *keys[] = { "host", "port", "dbname", "user", "password", "client_encoding",
                           "application_name", NULL };
    const char *values[8];
    char *host = "127.0.0.1", *port = "5432", *database = "orcl", *p;
    PGconn *conn;

    data_source = trim(data_source);
    if (strncmp(data_source, "//", 2) == 0)
        data_source += 2;
    if (*data_source != 0) {
        char *slash = strchr(data_source, '/');
        if (slash == NULL) {
            database = data_source;
        } else {
            char *colon;
            *slash = 0;
            database = slash + 1;
            colon = strrchr(data_source, ':');
            if (colon != NULL) {
                *colon = 0;
                port = colon + 1;
                if (*port == 0 || strspn(port, "0123456789") != strlen(port))
                    return NULL;
            }
            if (*data_source != 0)
                host = data_source;
        }
        for (p = database; *p != 0; p++)
            *p = (char)tolower((unsigned char)*p);
    }

    values[0] = host;
    values[1] = port;
    values[2] = database;
    values[3] = user;
    values[4] = pass;
    values[5] = "UTF8";
    values[6] = "OracleBaseStructureSaver stand-in";
    values[7] = NULL;
    conn = PQconnectdbParams(keys, values, 0);
    if (PQstatus(conn) != CONNECTION_OK) {
        PQfinish(conn);
        return NULL;
    }
    return conn;
}

static PGresult *query(PGconn *conn, const char *sql, int count, const char *const *params)
{
    PGresult *result = PQexecParams(conn, sql, count, NULL, params, NULL, NULL, 0);
    if (PQresultStatus(result) != PGRES_TUPLES_OK) {
        PQclear(result);
        return NULL;
    }
    return result;
}

static void put_escaped(FILE *f, const char *s)
{
    for (; *s != 0; s++) {
        switch (*s) {
        case '&': fputs("&amp;", f); break;
        case '<': fputs("&lt;", f); break;
        case '>': fputs("&gt;", f); break;
        case '"': fputs("&quot;", f); break;
        default: fputc(*s, f);
        }
    }
}

/* The XML type of an ATYPE, as POracleSysInfoBuilder maps it; NULL for an unknown ATYPE. */
static const char *xml_type(const char *atype, const char *precision)
{
    if (strcmp(atype, "CHAR") == 0 || strcmp(atype, "VARCHAR") == 0)
        return "string";
    if (strcmp(atype, "LONGVARCHAR") == 0)
        return "l.string";
    if (strcmp(atype, "NUMBER") == 0)
        return atoi(precision) > 0 ? "double" : "int";
    if (strcmp(atype, "DATE") == 0)
        return "date";
    if (strcmp(atype, "TIME") == 0)
        return "time";
    if (strcmp(atype, "FILE") == 0)
        return "file";
    if (strcmp(atype, "LONGVARBINARY") == 0)
        return "img";
    if (strcmp(atype, "BARS") == 0)
        return "gaby";
    return NULL;
}

/* One Attribute element from a row of NAME, COMM, ATYPE, ASIZE, APRECISION, NULLABLE. */
static void put_attribute(FILE *f, PGresult *attrs, int row)
{
    const char *type = xml_type(PQgetvalue(attrs, row, 2), PQgetvalue(attrs, row, 4));
    fputs("      <Attribute name=\"", f);
    put_escaped(f, PQgetvalue(attrs, row, 1));
    fprintf(f, "\" type=\"%s\"", type);
    if (strcmp(type, "date") != 0 && strcmp(type, "time") != 0 && strcmp(type, "gaby") != 0
        && strcmp(type, "l.string") != 0)
        fprintf(f, " length=\"%s\"", PQgetvalue(attrs, row, 3));
    if (strcmp(type, "double") == 0)
        fprintf(f, " precision=\"%s\"", PQgetvalue(attrs, row, 4));
    if (strcmp(PQgetvalue(attrs, row, 5), "N") == 0)
        fputs(" nullable=\"no\"", f);
    fputs(" />\n", f);
}

static int save(PGconn *conn, const char *owner, const char *path)
{
    PGresult *objects, *links, **attrs;
    FILE *f;
    int i, j, count, result = SAVEBS_LOAD_BASE_STRUCTURE_FAILED;

    objects = query(conn, "select NAME, COMM from ALL_SB_OBJECTS order by NAME", 0, NULL);
    links = query(conn, "select l.COMM, p.COMM, c.COMM, l.DEL_CAS from ALL_SB_LINKS l "
                        "join ALL_SB_OBJECTS p on p.NAME = l.PARENT_NAME "
                        "join ALL_SB_OBJECTS c on c.NAME = l.CHILD_NAME order by l.NAME", 0, NULL);
    count = objects != NULL ? PQntuples(objects) : 0;
    attrs = calloc(count + 1, sizeof(PGresult *));
    if (objects == NULL || links == NULL || attrs == NULL)
        goto done;
    for (i = 0; i < count; i++) {
        const char *name = PQgetvalue(objects, i, 0);
        attrs[i] = query(conn, "select NAME, COMM, ATYPE, ASIZE, APRECISION, NULLABLE "
                               "from ALL_SB_ATTRS where O_NAME = $1 order by NAME", 1, &name);
        if (attrs[i] == NULL)
            goto done;
        for (j = 0; j < PQntuples(attrs[i]); j++)
            if (xml_type(PQgetvalue(attrs[i], j, 2), PQgetvalue(attrs[i], j, 4)) == NULL)
                goto done;
    }

    result = SAVEBS_SAVE_BASE_STRUCTURE_FAILED;
    f = fopen(path, "wb");
    if (f == NULL)
        goto done;
    fputs("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<PORTRET_5.0_XML_QUERY>\n  <BaseName>", f);
    put_escaped(f, owner);
    fputs("</BaseName>\n  <QUERY_STRUCT>\n", f);
    for (i = 0; i < count; i++) {
        fputs("    <Class name=\"", f);
        put_escaped(f, PQgetvalue(objects, i, 1));
        fputs("\">\n", f);
        for (j = 0; j < PQntuples(attrs[i]); j++)
            put_attribute(f, attrs[i], j);
        fputs("    </Class>\n", f);
    }
    for (i = 0; i < PQntuples(links); i++) {
        fputs("    <Relationship name=\"", f);
        put_escaped(f, PQgetvalue(links, i, 0));
        fputs(strcmp(PQgetvalue(links, i, 3), "Y") == 0 ? "\">\n" : "\" delcascade=\"no\">\n", f);
        fputs("      <Parent name=\"", f);
        put_escaped(f, PQgetvalue(links, i, 1));
        fputs("\" />\n      <Child name=\"", f);
        put_escaped(f, PQgetvalue(links, i, 2));
        fputs("\" />\n    </Relationship>\n", f);
    }
    fputs("  </QUERY_STRUCT>\n</PORTRET_5.0_XML_QUERY>\n", f);
    if (ferror(f) == 0)
        result = SAVEBS_SUCCESS;
    if (fclose(f) != 0)
        result = SAVEBS_SAVE_BASE_STRUCTURE_FAILED;

done:
    for (i = 0; attrs != NULL && i < count; i++)
        PQclear(attrs[i]);
    free(attrs);
    PQclear(links);
    PQclear(objects);
    return result;
}

__attribute__((visibility("default")))
int32_t SaveBaseStructureToXml(const uint16_t *user, const uint16_t *pass, const uint16_t *connStr,
                               const uint16_t *xmlFilePath)
{
    char *u = to_utf8(user), *p = to_utf8(pass), *c = to_utf8(connStr), *x = to_utf8(xmlFilePath);
    int32_t result = SAVEBS_FAILED;
    PGconn *conn;

    if (u != NULL && p != NULL && x != NULL && (connStr == NULL || c != NULL)) {
        char *owner = fold_user(u);
        conn = connect_owner(owner, p, c != NULL ? c : (char *)"");
        if (conn == NULL) {
            result = SAVEBS_LOAD_BASE_STRUCTURE_FAILED;
        } else {
            result = save(conn, owner, x);
            PQfinish(conn);
        }
    }
    free(u);
    free(p);
    free(c);
    free(x);
    return result;
}
