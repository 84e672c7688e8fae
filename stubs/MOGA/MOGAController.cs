// Stand-in for the MOGA gamepad SDK's controller bridge (MOGAController), used by RRControllerMogaAndroid:
// no MOGA pad exists here, so it always reports disconnected, every key released and every axis at rest.

public class MOGAController
{
	// Values of the MOGA state and key queries (see RRControllerMogaAndroid.Controller).
	private const int ACTION_UP = 1;
	private const int ACTION_DISCONNECTED = 0;

	public void onResume()
	{
	}

	public void onPause()
	{
	}

	public void exit()
	{
	}

	public int getState(int state)
	{
		return ACTION_DISCONNECTED;
	}

	public int getKeyCode(int keyCode)
	{
		return ACTION_UP;
	}

	public float getAxisValue(int axis)
	{
		return 0f;
	}
}
