/*
 * Registers the engine callbacks and prints build info, then writes a whole float buffer, a
 * two-sample slice, short samples and an empty buffer to one 8000 Hz mono stream.
 */
using System;

AudioStream.InitializeCallbacks();
Console.WriteLine(AudioNative.GetBuildInfo());
AudioStream stream = new AudioStream(new AudioNative.SessionConfig { AccountUuid = "id", ApiKey = "key", SessionName = "example", SampleRate = 8000, Channels = 1 });
float[] tone = { 0f, 0.5f, 0f, -0.5f };
stream.WriteFloatSamples(tone, 8000);
stream.WriteFloatSamples(new ArraySegment<float>(tone, 0, 2), 8000);
stream.WriteShortSamples(new short[] { 1000, -3000 }, 8000);
stream.WriteFloatSamples(new float[0], 8000);
AudioStream.ReleaseCallbacks();
