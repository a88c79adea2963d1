/*
 * Stand-in for coredll.dll, the Windows CE system library that these machines lack.
 * CE.csproj builds it into libcoredll.so beside CE.dll; CE.dll.config maps coredll.dll and
 * Coredll.dll to it. Only the functions that the CE library calls, with the types it declares:
 * - LocalAlloc / LocalFree: heap memory;
 * - KernelIoControl(IOCTL_HAL_GET_DEVICEID): the DEVICE_ID layout, its id bytes from /etc/machine-id;
 * - CreateProcess: starts the image with the arguments of its command line, without waiting;
 *   CloseHandle: its handles are process ids, which hold nothing to release;
 * - the CryptoAPI calls: MD5 hashes, RC2 keys derived from them, CBC with padding on Final,
 *   all handed to OpenSSL's libcrypto;
 * - MsgWaitForMultipleObjects: no message queue and no waitable handles exist here.
 * The last error goes to errno too, where Mono's SetLastError reads it.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <spawn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <openssl/evp.h>
#include <openssl/provider.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED 5
#define ERROR_NOT_SUPPORTED 50
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_MORE_DATA 234
#define NTE_BAD_DATA 0x80090005u
#define NTE_BAD_ALGID 0x80090008u

#define IOCTL_HAL_GET_DEVICEID 0x01010054
#define LMEM_ZEROINIT 0x40
#define CALG_MD5 0x8003
#define CALG_RC2 0x6602
#define WAIT_TIMEOUT 0x102
#define WAIT_FAILED 0xFFFFFFFFu

extern char **environ;

typedef struct {
	int32_t hProcess, hThread, dwProcessId, dwThreadId;
} PROCESS_INFORMATION;

typedef struct {
	EVP_CIPHER_CTX *ctx;
	unsigned char key[16];
	int busy;
} Key;

static __thread uint32_t s_lastError;

static int Fail(uint32_t err)
{
	s_lastError = err;
	errno = (int)err;
	return 0;
}

void *LocalAlloc(int uFlags, int uBytes)
{
	return (uFlags & LMEM_ZEROINIT) ? calloc(1, uBytes) : malloc(uBytes);
}

void *LocalFree(void *hMem)
{
	free(hMem);
	return NULL;
}

/* DEVICE_ID: dwSize, preset id offset and bytes, platform id offset and bytes, then the id bytes */
int KernelIoControl(int code, void *in, int inSize, void *out, int outSize, int *bytesReturned)
{
	unsigned char id[16];
	int32_t head[5] = { 20 + 16, 20, 8, 28, 8 };
	unsigned int i, b;
	FILE *f;
	(void)in;
	(void)inSize;
	if (code != IOCTL_HAL_GET_DEVICEID)
		return Fail(ERROR_NOT_SUPPORTED);
	if (outSize < head[0]) {
		if (out && outSize >= 4)
			memcpy(out, &head[0], 4);
		return Fail(ERROR_INSUFFICIENT_BUFFER);
	}
	f = fopen("/etc/machine-id", "r");
	for (i = 0; f && i < sizeof id && fscanf(f, "%2x", &b) == 1; i++)
		id[i] = (unsigned char)b;
	if (f)
		fclose(f);
	if (i < sizeof id)
		return Fail(ERROR_NOT_SUPPORTED);
	memcpy(out, head, sizeof head);
	memcpy((char *)out + sizeof head, id, sizeof id);
	*bytesReturned = head[0];
	return 1;
}

/* the command line holds the arguments only; blanks part them, double quotes group them */
int CreateProcess(const char *image, const char *cmdLine, void *saProcess, void *saThread, int inherit,
                  int flags, void *env, void *curDir, void *startInfo, PROCESS_INFORMATION *pi)
{
	char *line = strdup(cmdLine ? cmdLine : ""), *p = line, *argv[64];
	int argc = 0, err;
	pid_t pid;
	argv[argc++] = (char *)image;
	while (*p && argc < 63) {
		while (*p == ' ' || *p == '\t')
			p++;
		if (!*p)
			break;
		if (*p == '"') {
			argv[argc++] = ++p;
			p += strcspn(p, "\"");
		} else {
			argv[argc++] = p;
			p += strcspn(p, " \t");
		}
		if (*p)
			*p++ = 0;
	}
	argv[argc] = NULL;
	err = posix_spawn(&pid, image, NULL, NULL, argv, environ);
	free(line);
	if (err)
		return Fail(err == ENOENT ? ERROR_FILE_NOT_FOUND : ERROR_ACCESS_DENIED);
	pi->hProcess = pi->hThread = pi->dwProcessId = pi->dwThreadId = pid;
	return 1;
}

int CloseHandle(void *handle) { return 1; }

int CryptAcquireContext(void **phProv, const char *container, const char *provider, uint32_t provType, uint32_t flags)
{
	static int s_loaded, s_context;
	if (!s_loaded)
		s_loaded = OSSL_PROVIDER_load(NULL, "legacy") && OSSL_PROVIDER_load(NULL, "default");
	if (!s_loaded)
		return Fail(ERROR_NOT_SUPPORTED);
	*phProv = &s_context;
	return 1;
}

int CryptReleaseContext(void *hProv, uint32_t flags) { return 1; }

int CryptCreateHash(void *hProv, uint32_t algid, void *hKey, uint32_t flags, EVP_MD_CTX **phHash)
{
	if (algid != CALG_MD5)
		return Fail(NTE_BAD_ALGID);
	*phHash = EVP_MD_CTX_new();
	return EVP_DigestInit_ex(*phHash, EVP_md5(), NULL);
}

int CryptHashData(EVP_MD_CTX *hHash, const unsigned char *data, uint32_t len, uint32_t flags)
{
	return EVP_DigestUpdate(hHash, data, len);
}

int CryptDestroyHash(EVP_MD_CTX *hHash)
{
	EVP_MD_CTX_free(hHash);
	return 1;
}

/* the key is the hash's value */
int CryptDeriveKey(void *hProv, uint32_t algid, EVP_MD_CTX *hHash, uint32_t flags, Key **phKey)
{
	EVP_MD_CTX *copy;
	Key *k;
	if (algid != CALG_RC2)
		return Fail(NTE_BAD_ALGID);
	copy = EVP_MD_CTX_new();
	k = calloc(1, sizeof *k);
	EVP_MD_CTX_copy_ex(copy, hHash);
	EVP_DigestFinal_ex(copy, k->key, NULL);
	EVP_MD_CTX_free(copy);
	k->ctx = EVP_CIPHER_CTX_new();
	*phKey = k;
	return 1;
}

int CryptDestroyKey(Key *hKey)
{
	EVP_CIPHER_CTX_free(hKey->ctx);
	free(hKey);
	return 1;
}

/* in place; a chain goes on over calls until one is Final, which pads */
static int Cipher(Key *k, int enc, int final, unsigned char *data, uint32_t *pdwDataLen)
{
	static const unsigned char iv[8];
	int n = 0, m = 0;
	if (!k->busy && !EVP_CipherInit_ex(k->ctx, EVP_rc2_cbc(), NULL, k->key, iv, enc))
		return Fail(NTE_BAD_ALGID);
	k->busy = !final;
	EVP_CIPHER_CTX_set_padding(k->ctx, final);
	if (!EVP_CipherUpdate(k->ctx, data, &n, data, (int)*pdwDataLen) || (final && !EVP_CipherFinal_ex(k->ctx, data + n, &m))) {
		k->busy = 0;
		return Fail(NTE_BAD_DATA);
	}
	*pdwDataLen = (uint32_t)(n + m);
	return 1;
}

int CryptEncrypt(Key *hKey, void *hHash, int final, uint32_t flags, unsigned char *data, uint32_t *pdwDataLen, uint32_t dwBufLen)
{
	uint32_t needed = final ? (*pdwDataLen / 8 + 1) * 8 : *pdwDataLen;
	if (!data || dwBufLen < needed) {
		*pdwDataLen = needed;
		return data ? Fail(ERROR_MORE_DATA) : 1;
	}
	return Cipher(hKey, 1, final, data, pdwDataLen);
}

int CryptDecrypt(Key *hKey, void *hHash, int final, uint32_t flags, unsigned char *data, uint32_t *pdwDataLen)
{
	return Cipher(hKey, 0, final, data, pdwDataLen);
}

uint32_t GetLastError(void) { return s_lastError; }

uint32_t FormatMessage(uint32_t flags, const char *source, uint32_t id, uint32_t lang, char *buffer, uint32_t size, char **args)
{
	const char *text;
	switch (id) {
	case ERROR_FILE_NOT_FOUND: text = "The system cannot find the file specified."; break;
	case ERROR_ACCESS_DENIED: text = "Access is denied."; break;
	case ERROR_NOT_SUPPORTED: text = "The request is not supported."; break;
	case ERROR_INSUFFICIENT_BUFFER: text = "The data area passed to a system call is too small."; break;
	case ERROR_MORE_DATA: text = "More data is available."; break;
	case NTE_BAD_DATA: text = "Bad Data."; break;
	case NTE_BAD_ALGID: text = "Invalid algorithm specified."; break;
	default: return 0;
	}
	snprintf(buffer, size, "%s", text);
	return (uint32_t)strlen(buffer);
}

/* with no handles it waits dwMilliseconds; no handle is known here */
uint32_t MsgWaitForMultipleObjects(uint32_t nCount, const uint32_t *handles, int waitAll, uint32_t ms, uint32_t wakeMask)
{
	struct timespec t = { ms / 1000, (long)(ms % 1000) * 1000000 };
	if (nCount)
		return WAIT_FAILED;
	while (nanosleep(&t, &t) && errno == EINTR)
		;
	return WAIT_TIMEOUT;
}
