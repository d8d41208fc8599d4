/*
 * Stand-in for Windows' kernel32.dll on this machine (Linux, under Mono).
 *
 * It holds only the nine functions that Telbetra.Framework.Interop.Win32.Kernel32 declares, doing their
 * real work: INI files are read as Windows reads them (section and key names without regard to case, the
 * default when missing, '\' taken as a path separator too), and a resource library is loaded as a PE file
 * whose resource directory is walked by type, then name, compared without regard to case, taking the
 * first language. Mono finds it through the dllmap in Telbetra.Framework.ApplicationServices.dll.config.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* ---- INI files ---- */

static void to_path(const char *name, char *path, size_t size)
{
    size_t i;
    for (i = 0; name[i] && i + 1 < size; i++)
        path[i] = name[i] == '\\' ? '/' : name[i];
    path[i] = '\0';
}

static char *trim(char *text)
{
    char *end;
    while (isspace((unsigned char)*text))
        text++;
    end = text + strlen(text);
    while (end > text && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return text;
}

/* Copies the value of the key in the first section of that name; returns 0 when either is missing. */
static int read_value(const char *section, const char *key, const char *file, char *value, size_t size)
{
    char path[4096], line[4096];
    int inside = 0, found = 0;
    FILE *stream;

    if (section == NULL || key == NULL || file == NULL)
        return 0;
    to_path(file, path, sizeof path);
    stream = fopen(path, "r");
    if (stream == NULL)
        return 0;
    while (!found && fgets(line, sizeof line, stream)) {
        char *text = trim(line), *end;
        if (*text == '[' && (end = strchr(text, ']')) != NULL) {
            if (inside)
                break;
            *end = '\0';
            inside = strcasecmp(trim(text + 1), section) == 0;
        } else if (inside && *text != ';' && (end = strchr(text, '=')) != NULL) {
            *end = '\0';
            if (strcasecmp(trim(text), key) == 0) {
                snprintf(value, size, "%s", trim(end + 1));
                found = 1;
            }
        }
    }
    fclose(stream);
    return found;
}

int GetPrivateProfileString(const char *section, const char *key, const char *defaultValue,
                            char *buffer, int size, const char *file)
{
    char value[4096];
    if (buffer == NULL || size <= 0)
        return 0;
    if (!read_value(section, key, file, value, sizeof value))
        snprintf(value, sizeof value, "%s", defaultValue ? defaultValue : "");
    snprintf(buffer, (size_t)size, "%s", value);
    return (int)strlen(buffer);
}

int GetPrivateProfileInt(const char *section, const char *key, int defaultValue, const char *file)
{
    char value[4096];
    if (!read_value(section, key, file, value, sizeof value))
        return defaultValue;
    return (int)strtol(value, NULL, 10);
}

/* ---- Resource libraries ---- */

typedef struct {
    unsigned char *data;
    size_t size;
    uint32_t resources;      /* file offset of the resource directory */
    uint32_t section_rva;    /* RVA and file offset of the section that holds it */
    uint32_t section_offset;
} module_t;

static uint32_t u16(const unsigned char *p) { return p[0] | p[1] << 8; }
static uint32_t u32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }

/* The bytes at offset, or NULL when fewer than length bytes are left. */
static unsigned char *at(const module_t *module, uint64_t offset, uint64_t length)
{
    return offset + length <= module->size ? module->data + offset : NULL;
}

static int locate_resources(module_t *module)
{
    unsigned char *header, *optional, *section;
    uint32_t pe, count, directory, rva, i;

    if (!at(module, 0, 64) || module->data[0] != 'M' || module->data[1] != 'Z')
        return 0;
    pe = u32(module->data + 0x3c);
    header = at(module, pe, 24);
    if (header == NULL || memcmp(header, "PE\0\0", 4) != 0)
        return 0;
    count = u16(header + 6);
    optional = at(module, pe + 24, u16(header + 20));
    if (optional == NULL)
        return 0;
    /* Data directory 2 (resources), after the PE32 or PE32+ fields. */
    directory = (u16(optional) == 0x20b ? 112 : 96) + 2 * 8;
    if (directory + 8 > u16(header + 20))
        return 0;
    rva = u32(optional + directory);
    for (i = 0; i < count; i++) {
        section = at(module, pe + 24 + u16(header + 20) + i * 40, 40);
        if (section == NULL)
            return 0;
        if (rva >= u32(section + 12) && rva < u32(section + 12) + u32(section + 16)) {
            module->section_rva = u32(section + 12);
            module->section_offset = u32(section + 20);
            module->resources = module->section_offset + rva - module->section_rva;
            return rva != 0;
        }
    }
    return 0;
}

void *LoadLibraryEx(const char *fileName, void *file, unsigned int flags)
{
    char path[4096];
    module_t *module;
    FILE *stream;
    long length;

    (void)file;
    (void)flags; /* Only the resources are read: nothing is resolved or run. */
    if (fileName == NULL)
        return NULL;
    to_path(fileName, path, sizeof path);
    stream = fopen(path, "rb");
    if (stream == NULL)
        return NULL;
    module = calloc(1, sizeof *module);
    if (module != NULL && fseek(stream, 0, SEEK_END) == 0 && (length = ftell(stream)) > 0 &&
        fseek(stream, 0, SEEK_SET) == 0 && (module->data = malloc((size_t)length)) != NULL &&
        fread(module->data, 1, (size_t)length, stream) == (size_t)length) {
        module->size = (size_t)length;
        if (locate_resources(module)) {
            fclose(stream);
            return module;
        }
    }
    fclose(stream);
    if (module != NULL)
        free(module->data);
    free(module);
    return NULL;
}

int FreeLibrary(void *handle)
{
    module_t *module = handle;
    if (module == NULL)
        return 0;
    free(module->data);
    free(module);
    return 1;
}

/* Compares a counted UTF-16 name of the directory with a name, without regard to case. */
static int same_name(const module_t *module, uint32_t offset, const char *name)
{
    const unsigned char *text = at(module, module->resources + (uint64_t)offset, 2);
    uint32_t length, i;
    if (text == NULL)
        return 0;
    length = u16(text);
    if (length != strlen(name) || !at(module, module->resources + (uint64_t)offset + 2, 2 * (uint64_t)length))
        return 0;
    for (i = 0; i < length; i++) {
        uint32_t c = u16(text + 2 + 2 * i);
        if (c > 127 || toupper((int)c) != toupper((unsigned char)name[i]))
            return 0;
    }
    return 1;
}

/* The entry of the directory at offset that matches name, or the first entry when name is NULL. */
static uint32_t find_entry(const module_t *module, uint32_t directory, const char *name)
{
    const unsigned char *header = at(module, module->resources + (uint64_t)directory, 16), *entry;
    uint32_t count, i;
    if (header == NULL)
        return 0;
    count = u16(header + 12) + u16(header + 14);
    for (i = 0; i < count; i++) {
        entry = at(module, module->resources + (uint64_t)directory + 16 + 8 * i, 8);
        if (entry == NULL)
            return 0;
        if (name == NULL || ((u32(entry) & 0x80000000u) && same_name(module, u32(entry) & 0x7fffffffu, name)))
            return u32(entry + 4);
    }
    return 0;
}

void *FindResource(void *handle, const char *name, const char *type)
{
    module_t *module = handle;
    uint32_t names, languages, data;
    if (module == NULL || name == NULL || type == NULL)
        return NULL;
    names = find_entry(module, 0, type);
    if (!(names & 0x80000000u))
        return NULL;
    languages = find_entry(module, names & 0x7fffffffu, name);
    if (!(languages & 0x80000000u))
        return NULL;
    data = find_entry(module, languages & 0x7fffffffu, NULL);
    if (data == 0 || (data & 0x80000000u))
        return NULL;
    return at(module, module->resources + (uint64_t)data, 16);
}

void *LoadResource(void *handle, void *info)
{
    module_t *module = handle;
    uint32_t rva;
    if (module == NULL || info == NULL)
        return NULL;
    rva = u32(info);
    if (rva < module->section_rva)
        return NULL;
    return at(module, (uint64_t)module->section_offset + rva - module->section_rva, u32((unsigned char *)info + 4));
}

int SizeofResource(void *handle, void *info)
{
    return handle != NULL && info != NULL ? (int)u32((unsigned char *)info + 4) : 0;
}

void *LockResource(void *data)
{
    return data;
}

int FreeResource(void *data)
{
    (void)data; /* The data stays with its module until FreeLibrary. */
    return 0;
}
