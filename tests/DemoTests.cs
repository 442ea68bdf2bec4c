/*
 * Drives the Demos scene's scripts through host commands and checks what they leave in the scene:
 * the pad-turned cube and its button tints, the ghost's fade-in and dissolve slices with their
 * low-end fallback, the capsule's lifetime and the missile's explosion. Each test loads the scene
 * through Load, which first clears prefs, input devices and the log. Objects are then found by
 * name and read back through their renderers and transforms.
 */
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>
/// The plug-in scripts of the Demos scene.
/// </summary>
public class DemoTests
{
	/// <summary>
	/// Find returns null for a missing or inactive object, so a name that isn't shown makes this
	/// throw instead of failing an assertion.
	/// </summary>
	private static Material Mesh (string name)
	{
		return GameObject.Find(name).renderer.sharedMaterial;
	}

	[Fact]
	public void PadTurnsTheCubeAndItsButtonsTintIt ()
	{
		Load("Demos");
		GameObject cube = GameObject.Find("BasicExample");
		Run("pad 0 LeftStickX 0.5", "wait 0.1");
		// 6 frames of 500 * 0.5 / 60 degrees each about the world's down axis.
		Assert.Equal(Quaternion.AngleAxis(25, Vector3.down).ToString(), cube.transform.rotation.ToString());
		// Turning alone leaves the colour white until a button is pressed.
		Assert.Equal(Color.white.ToString(), cube.renderer.material.color.ToString());
		Run("pad 0 Action1 1", "wait 0.02");
		// Each button gives its own tint, Action1 (1, 0.5, 0.5) and then Action2 (0.5, 0.5, 0);
		// 0.02 s gives the press about one frame to be read.
		Assert.Equal(new Color(1, 0.5f, 0.5f).ToString(), cube.renderer.material.color.ToString());
		Run("pad 0 Action2 1", "wait 0.02");
		Assert.Equal(new Color(0.5f, 0.5f, 0).ToString(), cube.renderer.material.color.ToString());
	}

	[Fact]
	public void FadeInRunsTheSliceDownToZeroThenRestoresThePlainShader ()
	{
		Load("Demos");
		Run("call Ghost StarDissolveEffect", "wait 0.25");
		Assert.Equal("Custom/DissolveForceField", Mesh("GhostCape").shader.name);
		float early = Mesh("GhostBody").GetFloat("_SliceAmount");
		Run("wait 0.25");
		Assert.True(Mesh("GhostBody").GetFloat("_SliceAmount") < early);
		// A slice of 0.7 to 0.8 after a quarter second that keeps falling means the fade runs
		// downward over about a second; the cape already wears the dissolve shader by then.
		Assert.InRange(early, 0.7f, 0.8f);
		Run("wait 0.6");
		// After 1.1 s in all the fade is over and the body is back on the plain mobile shader.
		Assert.Equal("Mobile/Diffuse", Mesh("GhostBody").shader.name);
	}

	[Fact]
	public void DissolveRunsTheSliceUpAndKeepsTheDissolveShader ()
	{
		Load("Demos");
		// With fadeIn set false before the call the slice rises instead, 0.2 to 0.3 at a quarter
		// second and past 1 by 1.75 s, and the dissolve shader stays on.
		GameObject.Find("Ghost").GetComponent<DissolveShaderController>().fadeIn = false;
		Run("call Ghost StarDissolveEffect", "wait 0.25");
		float early = Mesh("GhostBody").GetFloat("_SliceAmount");
		Assert.InRange(early, 0.2f, 0.3f);
		Run("wait 1.5");
		Assert.True(Mesh("GhostBody").GetFloat("_SliceAmount") > 1f);
		Assert.Equal("Custom/DissolveForceField", Mesh("GhostBody").shader.name);
	}

	[Fact]
	public void LowEndDevicesGetThePlainShaderAndNoDissolve ()
	{
		Reset();
		// The core count must be set after Reset, which puts it back to 4, and before the scene
		// loads, so this calls Host.Program.Load directly; Load would Reset again.
		SystemInfo.processorCount = 1;
		Host.Program.Load("Demos");
		Assert.Equal("Mobile/Diffuse", Mesh("GhostBody").shader.name);
		Run("call Ghost StarDissolveEffect", "wait 0.5");
		// The effect is still called, but the slice stays at 0.
		Assert.Equal(0f, Mesh("GhostBody").GetFloat("_SliceAmount"));
	}

	[Fact]
	public void CapsuleGoesWhenItsLifeTimeRunsOut ()
	{
		Load("Demos");
		Run("wait 9.9");
		// Shown at 9.9 s and gone at 10.1 s, so the capsule lives about 10 s.
		Assert.True(Shown("DemoCapsule"));
		Run("wait 0.2");
		Assert.False(Shown("DemoCapsule"));
	}

	[Fact]
	public void MissileHitExplodesSendsTwoWavesAndLeavesItsFireBehind ()
	{
		Load("Demos");
		Run("call Missile OnCollisionEnter", "wait 0.02");
		// Stripping \r and matching the trailing \n proves the first wave's line ends right after
		// Force, so only the second wave carries a delay.
		Assert.Contains("Shock wave: Sphere at (3.00, 2.00, 0.00), MaxScale 10, Force 100\n", Log.Replace("\r", ""));
		Assert.Contains("Shock wave: Sphere at (3.00, 2.00, 0.00), MaxScale 10, Force 100, Delay 0.2", Log);
		Assert.Equal("(3.00, 2.00, 0.00)", GameObject.Find("Explosion(Clone)").transform.position.ToString());
		Assert.False(Shown("Missile"));
		Assert.False(Shown("Capsule"));
		// The fire stays in the scene after the missile goes, with no parent and no longer
		// playing.
		GameObject fire = GameObject.Find("Particle System");
		Assert.Null(fire.transform.parent);
		Assert.False(fire.GetComponent<ParticleSystem>().isPlaying);
	}
}
