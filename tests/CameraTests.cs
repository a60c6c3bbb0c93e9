using UnityEngine;
using Xunit;

public class CameraTests
{
	[Fact]
	public void L17_WasdPansWithinTheBoundsQeOrbitsRTogglesOverheadAndCtrlWsZooms()
	{
		Level.Start();
		GameCamera cam = Camera.main.GetComponent<GameCamera>();
		Transform pivot = cam.pivot;
		Level.Do("key D 0.5");
		Assert.Equal(17.5f, pivot.position.x, 1);
		Level.Do("key D 5", "key W 5", "key Q 0.5");
		Assert.Equal((50f, 50f, 270), (pivot.position.x, pivot.position.z, Mathf.RoundToInt(pivot.eulerAngles.y)));
		Level.Do("key LeftControl+W");
		Assert.Equal(8f, cam.notFov);
		Level.Do("key LeftControl+S 0.2");
		Assert.Equal(-43.75f, cam.notFov);
		// Overhead eases to 30 degrees' pitch facing north, and Q/E can't turn it; R again eases back.
		Level.Do("key R", "key Q 0.5", "wait 0.5");
		Assert.Equal((30, 0), (Mathf.RoundToInt(pivot.eulerAngles.x), Mathf.RoundToInt(pivot.eulerAngles.y) % 360));
		Level.Do("key R", "wait 1.5");
		Assert.Equal((0, 270), (Mathf.RoundToInt(pivot.eulerAngles.x), Mathf.RoundToInt(pivot.eulerAngles.y)));
		// Back in the free view, Q/E turn it again and it stays turned.
		Level.Do("key Q 0.5", "wait 1");
		Assert.Equal(180, Mathf.RoundToInt(pivot.eulerAngles.y));
	}

	[Fact]
	public void TheWheelZoomsWithLeftCtrlHeldAndAVerticalDragPitchesAtThePitchSpeed()
	{
		Level.Start();
		GameCamera cam = Camera.main.GetComponent<GameCamera>();
		// With Ctrl held but neither W nor S, the wheel zooms; a vertical drag pitches at rotXSpeedModifier.
		Input.SetAxis("Mouse ScrollWheel", -0.25f);
		Input.SetKey(KeyCode.LeftControl, true);
		Level.Do("wait 0.02");
		Input.SetKey(KeyCode.LeftControl, false);
		Input.SetAxis("Mouse ScrollWheel", 0f);
		Assert.Equal(-5f, cam.notFov);
		cam.rotXSpeedModifier = 0.5f;
		Gesture.onMFDraggingE(new DragInfo { delta = new Vector2(0f, 20f) });
		Level.Do("wait 0.02");
		Assert.Equal(10, Mathf.RoundToInt(cam.pivot.eulerAngles.x));
	}

	[Fact]
	public void AFocusAfterAPanZoomsOnTheSpotWithoutAJump()
	{
		Level.Start();
		GameCamera cam = Camera.main.GetComponent<GameCamera>();
		Transform pivot = cam.pivot;
		// A zoom, then a pan: a focus on the spot where the camera now is zooms there, anchored on the pointer, not on the zoom's old spot.
		Level.Do("key LeftControl+S", "key D 0.5");
		Vector3 at = pivot.position;
		cam.IsoFocus(at, cam.notFov + 10f);
		Level.Do("wait 0.1");
		Assert.InRange((pivot.position - at).magnitude, 0f, 2f);
	}
}
