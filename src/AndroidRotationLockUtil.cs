/// <summary>
/// Reads the device's rotation lock. The device here has no system lock, so rotation is allowed.
/// </summary>
public static class AndroidRotationLockUtil {
	public static bool AllowAutorotation () {
		return true;
	}
}
