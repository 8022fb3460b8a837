/*
 * Wraps one native audio session per instance. The constructor starts the engine, creates the
 * session and records in isInitialized whether both succeeded. Sample writes are skipped when it
 * is false. Failing result codes go to standard error instead of being thrown. Callback
 * registration is static and separate from sessions: InitializeCallbacks registers both log paths,
 * and ReleaseCallbacks unregisters them.
 */
using System;
using AOT;

public class AudioStream
{
	private AudioNative.InstanceHandle instance;

	private bool isInitialized;

	/// <summary>
	/// The delegates live in static fields so they stay reachable while the native side holds their
	/// function pointers.
	/// </summary>
	private static AudioNative.LogCallback logCallback;

	private static AudioNative.LogCallback errorCallback;

	public AudioStream(AudioNative.SessionConfig config)
	{
		AudioNative.ResultCode result = AudioNative.Initialize();
		if (result == AudioNative.ResultCode.TOX_NO_ERROR)
		{
			// This runs only after Initialize succeeds, so result holds whichever step failed
			// first.
			result = AudioNative.CreateSession(ref instance, ref config);
		}
		isInitialized = result == AudioNative.ResultCode.TOX_NO_ERROR;
		OnStatusChanged(result, "new session");
	}

	public void Flush()
	{
		// Nothing is held: each write goes to the engine at once.
	}

	public void SetInputDevice(string name)
	{
		// No engine entry point: the game captures the audio.
	}

	public void SetOutputDevice(string name)
	{
		// No engine entry point: the game plays the audio.
	}

	public void WriteFloatSamples(float[] samples, int sampleRate, int channels = 1)
	{
		if (isInitialized)
		{
			// The count is the array's full length in values, not frames: 960 floats with 2
			// channels send sampleCount 960. A null array throws here, before any native call.
			CheckResult(AudioNative.SendFloatSamples(ref instance, samples, (uint)samples.Length, (uint)sampleRate, (uint)channels));
		}
	}

	public void WriteFloatSamples(ArraySegment<float> samples, int sampleRate, int channels = 1)
	{
		// ToArray copies only the segment's slice, so a segment with offset 100 and count 480
		// sends 480 values.
		WriteFloatSamples(samples.ToArray(), sampleRate, channels);
	}

	public void WriteShortSamples(short[] samples, int sampleRate, int channels = 1)
	{
		if (isInitialized)
		{
			CheckResult(AudioNative.SendShortSamples(ref instance, samples, (uint)samples.Length, (uint)sampleRate, (uint)channels));
		}
	}

	public static void InitializeCallbacks()
	{
		logCallback = OnLogMessage;
		errorCallback = OnErrorMessage;
		CheckResult(AudioNative.RegisterLogCallback(logCallback));
		CheckResult(AudioNative.RegisterErrorCallback(errorCallback));
	}

	public static void ReleaseCallbacks()
	{
		// The native registration is cleared before the fields are nulled, so the native side
		// never keeps a pointer to a delegate that could be collected.
		CheckResult(AudioNative.RegisterLogCallback(null));
		CheckResult(AudioNative.RegisterErrorCallback(null));
		logCallback = null;
		errorCallback = null;
	}

	/// <summary>
	/// The attribute lets an ahead-of-time compiled runtime generate a native-callable entry for
	/// this static method.
	/// </summary>
	[MonoPInvokeCallback(typeof(AudioNative.LogCallback))]
	public static void OnLogMessage(string message)
	{
		Console.Out.WriteLine(message);
	}

	[MonoPInvokeCallback(typeof(AudioNative.LogCallback))]
	public static void OnErrorMessage(string message)
	{
		Console.Error.WriteLine(message);
	}

	public static void OnStatusChanged(AudioNative.ResultCode result, string message)
	{
		if (result == AudioNative.ResultCode.TOX_NO_ERROR)
		{
			OnLogMessage(message);
		}
		else
		{
			// Enum formatting gives the member name, so a failed write prints "TOX_BAD_AUDIO:
			// refused".
			OnErrorMessage(result + ": " + message);
		}
	}

	private static void CheckResult(AudioNative.ResultCode result)
	{
		if (result != AudioNative.ResultCode.TOX_NO_ERROR)
		{
			OnStatusChanged(result, "refused");
		}
	}
}
