/*
 * Declares the managed bindings to the native "audionative" engine: start it up, create a session
 * that fills an instance handle, set identity strings, send float or 16-bit sample buffers,
 * register log and error callbacks, and read a build-info string. Every native call returns a
 * ResultCode, and that enum's order has to match the native numbering. Callers pass the handle by
 * reference, so one pointer-sized field is shared between the managed and native sides for the
 * whole session.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

public class AudioNative
{
	private const string LibraryName = "audionative";

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	public static extern AudioNative.ResultCode Initialize();

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	public static extern AudioNative.ResultCode CreateSession(ref AudioNative.InstanceHandle instance, ref AudioNative.SessionConfig config);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	public static extern AudioNative.ResultCode Shutdown(ref AudioNative.InstanceHandle instance);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	public static extern AudioNative.ResultCode SetAccountUuid(ref AudioNative.InstanceHandle instance, [MarshalAs(UnmanagedType.LPStr)] string accountUuid);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	public static extern AudioNative.ResultCode SetApiKey(ref AudioNative.InstanceHandle instance, [MarshalAs(UnmanagedType.LPStr)] string apiKey);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	public static extern AudioNative.ResultCode SetPlayerName(ref AudioNative.InstanceHandle instance, [MarshalAs(UnmanagedType.LPStr)] string playerName);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	public static extern AudioNative.ResultCode SetSessionName(ref AudioNative.InstanceHandle instance, [MarshalAs(UnmanagedType.LPStr)] string sessionName);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	public static extern AudioNative.ResultCode SendFloatSamples(ref AudioNative.InstanceHandle instance, [In] float[] samples, uint sampleCount, uint sampleRate, uint channels);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	public static extern AudioNative.ResultCode SendShortSamples(ref AudioNative.InstanceHandle instance, [In] short[] samples, uint sampleCount, uint sampleRate, uint channels);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	public static extern AudioNative.ResultCode SetTenantPrefix(ref AudioNative.InstanceHandle instance, [MarshalAs(UnmanagedType.LPStr)] string tenantPrefix);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	public static extern AudioNative.ResultCode RegisterLogCallback(AudioNative.LogCallback callback);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	public static extern AudioNative.ResultCode RegisterErrorCallback(AudioNative.LogCallback callback);

	public static string GetBuildInfo()
	{
		// The native string is copied into a managed string, and a zero pointer yields null.
		return Marshal.PtrToStringAnsi(GetBuildInfoNative());
	}

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[DllImport(LibraryName)]
	private static extern IntPtr GetBuildInfoNative();

	/// <summary>
	/// The values are numbered implicitly from zero in declaration order, so TOX_NO_ERROR is 0.
	/// Inserting or reordering members shifts every code that follows.
	/// </summary>
	public enum ResultCode
	{
		TOX_NO_ERROR,
		TOX_UNKNOWN_ERROR,
		TOX_BAD_INSTANCE,
		TOX_BAD_CONFIG,
		TOX_BAD_ACCOUNT_UUID,
		TOX_BAD_API_KEY,
		TOX_BAD_PLAYER_NAME,
		TOX_BAD_SESSION_NAME,
		TOX_BAD_AUDIO,
		TOX_BAD_SAMPLE_RATE,
		TOX_SAMPLES_SKIPPED,
		TOX_NO_SESSION_SET,
		TOX_UPLOAD_METADATA_FAILED,
		TOX_BAD_TENANT_PREFIX,
		TOX_BAD_PLAYER_ALIAS,
		TOX_BAD_SESSION_ALIAS,
		TOX_BAD_SESSION_DATA
	}

	public enum LoadLevel
	{
		TOX_NONE,
		TOX_LIGHT,
		TOX_HEAVY
	}

	/// <summary>
	/// It wraps a single pointer so the struct has pointer layout, and passing it by reference
	/// hands the native side a pointer to that pointer.
	/// </summary>
	public struct InstanceHandle
	{
		private IntPtr pointer;
	}

	/// <summary>
	/// The field order is the layout the native side reads, so the fields must not be reordered.
	/// </summary>
	public struct SessionConfig
	{
		public string AccountUuid;

		public string ApiKey;

		public string SessionName;

		public int SampleRate;

		public int Channels;

		public AudioNative.LoadLevel Level;
	}

	public delegate void LogCallback([MarshalAs(UnmanagedType.LPStr), In] string message);
}
