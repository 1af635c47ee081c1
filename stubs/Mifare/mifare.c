/* Stand-in, not the maker's library: Mifare.dll, the desktop Mifare reader with its gate, built as
   libMifare.so, which Mono loads for DllImport("Mifare.dll") from beside the assembly. It exports
   the 13 entry points that MifareDesktopControl declares; each answers 1 for done and 0 for failed.
   The card held to the reader is the decimal serial in RFID_TAG; each card's 64 blocks keep their
   data for the life of the process. */
#include <stdlib.h>
#include <string.h>

#define CARDS 16

typedef struct { unsigned int serial; unsigned char blocks[64][16]; } card_t;

static card_t cards[CARDS];
static int ncards, opened, configured, led, gate, sector = -1;
static card_t *selected;

static unsigned int held_tag(void)
{
    const char *tag = getenv("RFID_TAG");
    return tag ? (unsigned int)strtoul(tag, NULL, 10) : 0;
}

static unsigned int serial_of(const int *csn)
{
    return (unsigned int)(csn[0] & 0xFF) | (unsigned int)(csn[1] & 0xFF) << 8
        | (unsigned int)(csn[2] & 0xFF) << 16 | (unsigned int)(csn[3] & 0xFF) << 24;
}

/* A new card: block 0 holds the serial and its check byte, every sector trailer key A FF..FF. */
static card_t *card(unsigned int serial)
{
    static const unsigned char trailer[16] = {0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x07, 0x80, 0x69,
                                              0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF};
    int i;
    card_t *c;
    for (i = 0; i < ncards; i++)
        if (cards[i].serial == serial) return &cards[i];
    if (ncards == CARDS) return NULL;
    c = &cards[ncards++];
    c->serial = serial;
    for (i = 0; i < 4; i++) c->blocks[0][i] = (unsigned char)(serial >> (8 * i));
    c->blocks[0][4] = c->blocks[0][0] ^ c->blocks[0][1] ^ c->blocks[0][2] ^ c->blocks[0][3];
    for (i = 3; i < 64; i += 4) memcpy(c->blocks[i], trailer, 16);
    return c;
}

static int ready(void) { return opened && configured; }

/* Opens a port named "COMn:" or "\\.\COMn" (n >= 1). */
int MF500InterfaceOpen(const char *port)
{
    const char *p = port;
    char *end;
    int device_path;
    if (!p) return 0;
    device_path = strncmp(p, "\\\\.\\", 4) == 0;
    if (device_path) p += 4;
    if (strncmp(p, "COM", 3) != 0 || p[3] < '1' || p[3] > '9') return 0;
    strtol(p + 3, &end, 10);
    if (strcmp(end, device_path ? "" : ":") != 0) return 0;
    opened = 1;
    configured = 0;
    selected = NULL;
    sector = -1;
    return 1;
}

int MF500PcdConfig(void)
{
    if (!opened) return 0;
    configured = 1;
    return 1;
}

int MF500PiccRequest(int mode, int *atq)
{
    if (!ready() || !held_tag()) return 0;
    atq[0] = 0x0004; /* Mifare Classic 1K */
    atq[1] = 0;
    return 1;
}

int MF500PiccAnticoll(int param, int *csn)
{
    unsigned int tag = held_tag();
    int i;
    if (!ready() || !tag) return 0;
    for (i = 0; i < 4; i++) csn[i] = (tag >> (8 * i)) & 0xFF;
    return 1;
}

int MF500PiccSelect(int *csn, int *param)
{
    unsigned int tag = held_tag();
    if (!ready() || !tag || serial_of(csn) != tag || !(selected = card(tag))) return 0;
    sector = -1;
    *param = 0x08; /* SAK of a 1K card */
    return 1;
}

/* Each key byte becomes two, one a nibble: the inverted nibble above the nibble itself. */
int MF500HostCodeKey(const unsigned char *key, unsigned char *coded)
{
    int i;
    for (i = 0; i < 6; i++)
    {
        unsigned char hi = key[i] >> 4, lo = key[i] & 0x0F;
        coded[2 * i] = (unsigned char)((~hi & 0x0F) << 4 | hi);
        coded[2 * i + 1] = (unsigned char)((~lo & 0x0F) << 4 | lo);
    }
    return 1;
}

int MF500PiccAuthKey(int mode, int *csn, const unsigned char *coded, int block)
{
    unsigned char key[6] = {0};
    int i;
    sector = -1;
    if (!ready() || !selected || mode != 0x60 || block < 0 || block > 63 || serial_of(csn) != selected->serial) return 0;
    for (i = 0; i < 12; i++)
    {
        unsigned char nibble = coded[i] & 0x0F;
        if ((coded[i] >> 4) != (~nibble & 0x0F)) return 0;
        key[i / 2] |= (unsigned char)(i % 2 ? nibble : nibble << 4);
    }
    if (memcmp(key, selected->blocks[block / 4 * 4 + 3], 6) != 0) return 0;
    sector = block / 4;
    return 1;
}

static int reachable(int block)
{
    return ready() && selected && block >= 0 && block < 64 && block / 4 == sector;
}

int MF500PiccRead(int block, unsigned char *data)
{
    if (!reachable(block)) return 0;
    memcpy(data, selected->blocks[block], 16);
    return 1;
}

int MF500PiccWrite(int block, const unsigned char *data)
{
    if (!reachable(block) || block == 0) return 0; /* block 0 is the maker's */
    memcpy(selected->blocks[block], data, 16);
    return 1;
}

int MF500PiccHalt(void)
{
    if (!ready() || !selected) return 0;
    selected = NULL;
    sector = -1;
    return 1;
}

int MF500SwitchLed(int new_led, int new_gate)
{
    if (!opened) return 0;
    led = new_led;
    gate = new_gate;
    return 1;
}

/* The gate state last set: 1 = unlocked. */
int MF500TripodLocked(unsigned char *state)
{
    if (!opened) return 0;
    *state = (unsigned char)gate;
    return 1;
}

int MF500InterfaceClose(void)
{
    int was_open = opened;
    opened = configured = 0;
    selected = NULL;
    sector = -1;
    return was_open;
}
