/* Stand-in for the native voice engine: checks what it is sent and logs it. */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { OK, UNKNOWN, BAD_INSTANCE, BAD_CONFIG, BAD_ACCOUNT_UUID, BAD_API_KEY, BAD_PLAYER_NAME, BAD_SESSION_NAME, BAD_AUDIO, BAD_SAMPLE_RATE, NO_SESSION_SET = 11, BAD_TENANT_PREFIX = 13 };
enum { ACCOUNT_UUID, API_KEY, SESSION_NAME, PLAYER_NAME, TENANT_PREFIX };
typedef char *session[5];
typedef struct { const char *text[3]; int sample_rate, channels, level; } config;
typedef void (*callback)(const char *);
static callback log_callback, error_callback;
static int started;

static int report(int result, const char *reason)
{
	callback to = result ? error_callback : log_callback;
	if (to)
		to(reason);
	return result;
}

static int empty(const char *text)
{
	return !text || !*text;
}

int Initialize(void)
{
	started = 1;
	return OK;
}

int CreateSession(session **instance, const config *c)
{
	if (!started)
		return report(UNKNOWN, "not started");
	if (c->channels < 1 || (unsigned)c->level > 2)
		return report(BAD_CONFIG, "bad config");
	if (c->sample_rate <= 0)
		return report(BAD_SAMPLE_RATE, "bad sample rate");
	if (empty(c->text[ACCOUNT_UUID]))
		return report(BAD_ACCOUNT_UUID, "no account uuid");
	if (empty(c->text[API_KEY]))
		return report(BAD_API_KEY, "no api key");
	*instance = calloc(1, sizeof(session));
	for (int i = 0; i < 3; i++)
		(**instance)[i] = c->text[i] ? strdup(c->text[i]) : NULL;
	return OK;
}

int Shutdown(session **instance)
{
	if (!*instance)
		return report(BAD_INSTANCE, "no session");
	for (int i = 0; i < 5; i++)
		free((**instance)[i]);
	free(*instance);
	*instance = NULL;
	return OK;
}

static int set(session **instance, int field, const char *text, int bad)
{
	if (!*instance)
		return report(BAD_INSTANCE, "no session");
	if (empty(text))
		return report(bad, "empty value");
	free((**instance)[field]);
	(**instance)[field] = strdup(text);
	return OK;
}

#define SETTER(name, field, bad) int name(session **instance, const char *text) { return set(instance, field, text, bad); }
SETTER(SetAccountUuid, ACCOUNT_UUID, BAD_ACCOUNT_UUID)
SETTER(SetApiKey, API_KEY, BAD_API_KEY)
SETTER(SetPlayerName, PLAYER_NAME, BAD_PLAYER_NAME)
SETTER(SetSessionName, SESSION_NAME, BAD_SESSION_NAME)
SETTER(SetTenantPrefix, TENANT_PREFIX, BAD_TENANT_PREFIX)

static int send(session **instance, const float *floats, const short *shorts, unsigned count, unsigned rate, unsigned channels)
{
	float peak = 0;
	char line[256];
	if (!*instance)
		return report(BAD_INSTANCE, "no session");
	if (!count || !channels)
		return report(BAD_AUDIO, "bad audio");
	if (!rate)
		return report(BAD_SAMPLE_RATE, "bad sample rate");
	if (!(**instance)[SESSION_NAME])
		return report(NO_SESSION_SET, "no session name");
	for (unsigned i = 0; i < count; i++)
		peak = fmaxf(peak, fabsf(floats ? floats[i] : shorts[i] / 32768.0f));
	snprintf(line, sizeof line, "%s: %u samples, %u Hz, %u channels, peak %.3f", (**instance)[SESSION_NAME], count, rate, channels, peak);
	return report(OK, line);
}

int SendFloatSamples(session **instance, const float *samples, unsigned count, unsigned rate, unsigned channels) { return send(instance, samples, NULL, count, rate, channels); }
int SendShortSamples(session **instance, const short *samples, unsigned count, unsigned rate, unsigned channels) { return send(instance, NULL, samples, count, rate, channels); }
int RegisterLogCallback(callback to) { log_callback = to; return OK; }
int RegisterErrorCallback(callback to) { error_callback = to; return OK; }
const char *GetBuildInfoNative(void) { return "audionative stand-in: uploads nothing"; }
