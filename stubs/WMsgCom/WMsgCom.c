/*
 * Stand-in for WMsgCom.dll, the message bridge between the program and the NCK navigator (a host
 * program that is not rebuilt here). Built into libWMsgCom.so beside the exe. Only the Nck*
 * functions that the program's calls reach, with the types CNckNavigation declares:
 * - registration always succeeds;
 * - a navigation request appends its destination to NckNavigation.log beside this library;
 * - address to coordinates and back are answered from NckPlaces.txt beside this library
 *   ("country;city;postal code;street;house number;longitude;latitude" a line): an address takes
 *   the place it matches, coordinates take the nearest place; the answer is ready on the first poll.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

#define FIELD 64

typedef struct {
	char country[FIELD], city[FIELD], postal[FIELD], street[FIELD], hno[FIELD];
	float lon, lat;
} Place;

static int s_registered = 0;
static int s_coordReady = 0;
static float s_lon, s_lat;
static int s_addressReady = 0;
static Place s_address;

/* path of a file beside this library */
static void Beside(const char *name, char *path, size_t size)
{
	Dl_info info;
	const char *slash = NULL;
	path[0] = 0;
	if (dladdr((void *)Beside, &info) && info.dli_fname)
		slash = strrchr(info.dli_fname, '/');
	if (slash)
		snprintf(path, size, "%.*s/%s", (int)(slash - info.dli_fname), info.dli_fname, name);
	else
		snprintf(path, size, "%s", name);
}

/* UTF-16 (as the program passes strings) to Latin-1 */
static void FromWide(const uint16_t *w, char *s)
{
	int i = 0;
	for (; w && w[i] && i < FIELD - 1; i++)
		s[i] = (char)(w[i] < 256 ? w[i] : '?');
	s[i] = 0;
}

/* Latin-1 to the UTF-16 buffer that CCEStringHelper.WideCharToString reads */
static void ToWide(const char *s, uint8_t *w)
{
	int i = 0;
	for (; s[i] && i < 127; i++) {
		w[2 * i] = (uint8_t)s[i];
		w[2 * i + 1] = 0;
	}
	w[2 * i] = w[2 * i + 1] = 0;
}

static int ReadPlace(FILE *f, Place *p)
{
	char line[512];
	while (fgets(line, sizeof line, f)) {
		if (line[0] == '#' || line[0] == '\n')
			continue;
		if (sscanf(line, "%63[^;];%63[^;];%63[^;];%63[^;];%63[^;];%f;%f", p->country, p->city, p->postal,
		           p->street, p->hno, &p->lon, &p->lat) == 7)
			return 1;
	}
	return 0;
}

static FILE *OpenPlaces(void)
{
	char path[4096];
	Beside("NckPlaces.txt", path, sizeof path);
	return fopen(path, "r");
}

int NckRegisterNavigation(void) { s_registered = 1; return 1; }
int NckIsRegistered(void) { return s_registered; }
int NckResetRegistered(void) { s_registered = 0; return 1; }

int NckNavigateToWgs84(float *lon, float *lat)
{
	char path[4096];
	FILE *f;
	if (!s_registered)
		return 0;
	Beside("NckNavigation.log", path, sizeof path);
	f = fopen(path, "a");
	if (!f)
		return 0;
	fprintf(f, "navigate to %.6f %.6f\n", *lon, *lat);
	fclose(f);
	return 1;
}

int NckAddressToWGS84(const uint16_t *country, const uint16_t *city, const uint16_t *postal,
                      const uint16_t *street, const uint16_t *hno)
{
	Place want, p;
	int best = 0;
	FILE *f = OpenPlaces();
	s_coordReady = 0;
	if (!f)
		return 0;
	FromWide(city, want.city);
	FromWide(postal, want.postal);
	FromWide(street, want.street);
	while (ReadPlace(f, &p)) {
		int score = 0;
		if (want.postal[0] && strcasecmp(want.postal, p.postal) == 0)
			score += 2;
		if (want.city[0] && strcasecmp(want.city, p.city) == 0)
			score += 2;
		if (score && want.street[0] && strcasecmp(want.street, p.street) == 0)
			score += 1;
		if (score > best) {
			best = score;
			s_lon = p.lon;
			s_lat = p.lat;
		}
	}
	fclose(f);
	s_coordReady = best > 0;
	(void)country;
	(void)hno;
	return s_coordReady;
}

int NckResultForAddressToCoord(float *lon, float *lat)
{
	if (!s_coordReady)
		return 0;
	*lon = s_lon;
	*lat = s_lat;
	return 1;
}

int NckWGS84ToAddress(float *lon, float *lat)
{
	Place p;
	float best = -1;
	FILE *f = OpenPlaces();
	s_addressReady = 0;
	if (!f)
		return 0;
	while (ReadPlace(f, &p)) {
		float d = (p.lon - *lon) * (p.lon - *lon) + (p.lat - *lat) * (p.lat - *lat);
		if (best < 0 || d < best) {
			best = d;
			s_address = p;
		}
	}
	fclose(f);
	s_addressReady = best >= 0;
	return s_addressReady;
}

int NckResultForCoordToAddress(uint8_t *country, uint8_t *city, uint8_t *postal, uint8_t *street, uint8_t *hno)
{
	if (!s_addressReady)
		return 0;
	ToWide(s_address.country, country);
	ToWide(s_address.city, city);
	ToWide(s_address.postal, postal);
	ToWide(s_address.street, street);
	ToWide(s_address.hno, hno);
	return 1;
}
