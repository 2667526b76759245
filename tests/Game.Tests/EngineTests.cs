/*
 * Registers a scene with a 2D camera, the persistent objects and two named 2D buttons, then checks
 * that tapping one button calls touchEnded on a TouchLogic subclass with that button's name only.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EngineTests : TestKit
	{
		class TapRecorder : TouchLogic
		{
			public readonly List<string> ended = new List<string>();
			public override void touchEnded(string btnName) { ended.Add(btnName); }
		}

		[Fact]
		public void TapOnNamedColliderReachesTouchEnded()
		{
			EngineHost.RegisterScene("TapTest", () =>
			{
				Camera cam = SceneKit.Camera2D();
				Persistent.Build();
				cam.gameObject.AddComponent<TapRecorder>();
				SceneKit.Button2D("LeftBtn", null, -100, 0, 80, 80);
				SceneKit.Button2D("RightBtn", null, 100, 0, 80, 80);
			});
			Load("TapTest");
			TapRecorder rec = Camera.main.GetComponent<TapRecorder>();

			Assert.Equal("tapped RightBtn", Run("tap RightBtn"));
			// A single entry shows that the tap ended on RightBtn alone and never reached LeftBtn.
			Assert.Equal(new[] { "RightBtn" }, rec.ended);
		}
	}
}
