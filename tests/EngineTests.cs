/*
 * Exercises the audio engine directly and through AudioStream, redirecting Console output and
 * error to one StringWriter so everything reported by writes and refusals can be compared as exact
 * text.
 */
using System;
using System.IO;
using Xunit;

// One class: these tests share the engine's callbacks and Console.
public class EngineTests
{
	private static AudioNative.SessionConfig config = new AudioNative.SessionConfig { AccountUuid = "id", ApiKey = "key", SessionName = "s", SampleRate = 8000, Channels = 1 };

	private readonly StringWriter output = new StringWriter();

	public EngineTests()
	{
		Console.SetOut(output);
		Console.SetError(output);
	}

	[Fact]
	public void SessionLifeRefusalsAndBuildInfo()
	{
		AudioNative.InstanceHandle instance = default;
		// A session created without a name refuses sends with TOX_NO_SESSION_SET until
		// SetSessionName supplies one.
		AudioNative.SessionConfig unnamed = config with { SessionName = null };
		AudioNative.Initialize();
		AudioNative.CreateSession(ref instance, ref unnamed);
		Assert.Equal(AudioNative.ResultCode.TOX_NO_SESSION_SET, AudioNative.SendFloatSamples(ref instance, new float[1], 1, 8000, 1));
		AudioNative.SetSessionName(ref instance, "s");
		Assert.Equal(AudioNative.ResultCode.TOX_NO_ERROR, AudioNative.SendFloatSamples(ref instance, new float[1], 1, 8000, 1) | AudioNative.Shutdown(ref instance));
		// Shutting down an already shut down handle reports TOX_BAD_INSTANCE.
		Assert.Equal(AudioNative.ResultCode.TOX_BAD_INSTANCE, AudioNative.Shutdown(ref instance));
		Assert.Contains("stand-in", AudioNative.GetBuildInfo());
	}

	[Fact]
	public void StreamWritesReachEngineAndRefusalsAreReported()
	{
		AudioStream.InitializeCallbacks();
		AudioStream stream = new AudioStream(config);
		AudioStream refused = new AudioStream(config with { ApiKey = "" });
		stream.WriteFloatSamples(new float[] { 0.1f, -0.5f, 0.2f }, 8000);
		// Offset 1 and count 2 select only 0.2 and -0.3, so the expected peak of 0.300 shows the
		// slice bounds are honoured.
		stream.WriteFloatSamples(new ArraySegment<float>(new float[] { 0.9f, 0.2f, -0.3f, 0.9f }, 1, 2), 8000);
		// The expected peak of 0.250 matches 8192 / 32768.
		stream.WriteShortSamples(new short[] { -8192 }, 8000);
		stream.WriteFloatSamples(new float[0], 8000);
		refused.WriteFloatSamples(new float[1], 8000);
		AudioStream.ReleaseCallbacks();
		stream.WriteFloatSamples(new float[1], 8000);
		// Each accepted write adds one line with its sample count, rate, channels and peak
		// absolute value to three decimals.
		Assert.Equal("new session\nno api key\nTOX_BAD_API_KEY: new session\ns: 3 samples, 8000 Hz, 1 channels, peak 0.500\ns: 2 samples, 8000 Hz, 1 channels, peak 0.300\ns: 1 samples, 8000 Hz, 1 channels, peak 0.250\nbad audio\nTOX_BAD_AUDIO: refused\n", output.ToString());
	}
}
