using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
	[Fact]
	public void BillboardTakesTheMainCamerasForwardAndUp()
	{
		GameObject camera = Make("MainCamera", typeof(Camera));
		camera.transform.LookAt(new Vector3(3f, -2f, 5f));
		GameObject board = Make("Billboard", typeof(CameraFacingBillBoard));
		board.transform.localPosition = new Vector3(1f, 2f, 3f);
		Engine.Frame();
		Near(camera.transform.forward, board.transform.forward);
		Near(camera.transform.up, board.transform.up);
	}

	[Fact]
	public void CameraTargetPicksOneOfTheFirstTwoTargetsEveryThreeSeconds()
	{
		var follow = Make("Camera", typeof(SmoothFollow)).GetComponent<SmoothFollow>();
		var picker = Make("Picker", typeof(CameraTarget)).GetComponent<CameraTarget>();
		picker.mc = follow.gameObject;
		picker.targets = new[] { Make("A"), Make("B"), Make("C") };
		Engine.Run(2.9f);
		Assert.Null(follow.target);
		var picked = new HashSet<Transform>();
		for (int i = 0; i < 30; i++)
		{
			Engine.Run(3f);
			picked.Add(follow.target);
		}
		Assert.True(picked.SetEquals(new[] { picker.targets[0].transform, picker.targets[1].transform }));
	}

	[Fact]
	public void CameraTargetControllerAimsTheCameraAtTheLevelsTarget()
	{
		var camera = Make("MainCamera", typeof(VehicleCamera)).GetComponent<VehicleCamera>();
		var controller = Make("Controller", typeof(CameraTargetController)).GetComponent<CameraTargetController>();
		controller.LevelsTargets = new[] { Make("Level1"), Make("Level2"), Make("Level3") };
		GameObject target = Child(controller.LevelsTargets[1], Vector3.up);
		PlayerPrefs.SetInt("LevelNo", 2);
		Engine.Frame();
		Assert.Same(target.transform, camera.target);
	}
}
