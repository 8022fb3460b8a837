using System;
using AOT;

public class AudioStream
{
	private AudioNative.InstanceHandle instance;

	private bool isInitialized;

	public void Flush()
	{
	}

	public void SetInputDevice(string name)
	{
	}

	public void SetOutputDevice(string name)
	{
	}

	public void WriteFloatSamples(float[] samples, int sampleRate, int channels = 1)
	{
	}

	public void WriteFloatSamples(ArraySegment<float> samples, int sampleRate, int channels = 1)
	{
	}

	public void WriteShortSamples(short[] samples, int sampleRate, int channels = 1)
	{
	}

	public static void InitializeCallbacks()
	{
	}

	public static void ReleaseCallbacks()
	{
	}

	/// <summary>
	/// IL2CPP only lets static methods with this attribute be called back from native code.
	/// </summary>
	[MonoPInvokeCallback(typeof(AudioNative.LogCallback))]
	public static void OnLogMessage(string message)
	{
	}

	[MonoPInvokeCallback(typeof(AudioNative.LogCallback))]
	public static void OnErrorMessage(string message)
	{
	}

	public static void OnStatusChanged(AudioNative.ResultCode result, string message)
	{
	}
}
