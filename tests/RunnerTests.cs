/*
 * Drives the runner's reactions, happy ending, magnet and camera directly on a built scene by
 * calling TiplerUI, TiplerController and CameraFollow methods instead of playing. Timed reactions
 * set an animator flag that clears itself after a span of game time. Setting
 * GameManager.timeFactor to 0 stops that clock, and the camera checks read its orthographic size
 * and offset as time advances.
 */
using System;
using UnityEngine;
using Xunit;

public class RunnerTests : TestBase
{
	[Fact]
	public void TiplerUIReactionsSetTheirAnimationsAndEffectsThenEnd()
	{
		Scene scene = Scene.Build();
		TiplerUI ui = TiplerUI.instance;
		Animator animator = scene.tipler.GetComponent<Animator>();
		// Each pair is a reaction and the animator bool it sets. The loop expects the bool to be
		// set after 0.1 s and cleared by 2.6 s.
		var timed = new (Action, string)[] { (ui.Electrocute, "electrocute"), (ui.BurnHead, "headBurning"), (ui.AcidShower, "acidShower"), (ui.Syringe, "isHyperBoost"), (ui.NutSmack, "nutSmack") };
		foreach (var (react, flag) in timed)
		{
			react();
			Scene.Wait(0.1f);
			Assert.True(animator.GetBool(flag), flag);
			Scene.Wait(2.5f);
			Assert.False(animator.GetBool(flag), flag);
		}

		ui.Electrocute();
		Scene.Wait(0.1f);
		Assert.Equal(1, ui.tiplerMaterial.GetFloat("_Electrocution"));
		ui.Syringe();
		Scene.Wait(0.1f);
		Assert.True(ui.puke.isPlaying);
		// The pineapple takes two calls: the first sets the animator flag, and the second shows
		// the pineapple object within a second.
		ui.PinappleInButt_1();
		Assert.True(animator.GetBool("pineappleInButt"));
		ui.PinappleInButt_2();
		Scene.Wait(1);
		Assert.True(ui.pineapple.activeSelf);

		ui.HyperBoostIntro();
		Assert.True(animator.GetBool("isHyperBoostIntro"));
		ui.HyperBoostActivate();
		Assert.False(animator.GetBool("isHyperBoostIntro"));
		Assert.True(animator.GetBool("isHyperBoost") && ui.superMegaHyperTrail.enabled);
		ui.HyperBoostDeactivate();
		Assert.False(animator.GetBool("isHyperBoost") || ui.superMegaHyperTrail.enabled);

		ui.CutHand();
		// Decapitate and Explode return coroutines, so they only run once they are started here.
		ui.StartCoroutine(ui.Decapitate());
		ui.StartCoroutine(ui.Explode());
		Scene.Wait(0.1f);
		Assert.True(animator.GetBool("isArmBleeding") && animator.GetBool("decapitation") && animator.GetBool("explode"));
		Assert.True(ui.bloodSplash.isPlaying);
		ui.SuperTiplerActivate();
		// Super Tipler widens the runner's collider to 8, and deactivating it returns the radius
		// to the normal 1.25.
		Assert.Equal(8, scene.tipler.col.radius);
		ui.SuperTiplerDeactivate();
		Assert.Equal(1.25f, scene.tipler.col.radius);
	}

	[Fact]
	public void HappyEndingSlidesToTheTargetWithTimeFrozenAndMagnetSwitches()
	{
		Scene scene = Scene.Build();
		scene.Click("Play");
		bool next = false;
		// The callback has run and time is frozen within 0.5 s, with the runner at x 5. Time stays
		// frozen until EndHappyEnding sets the factor back to 1.
		scene.tipler.StartHappyEnding(new Vector3(5, 0, 0), delegate { next = true; });
		Scene.Wait(0.5f);
		Assert.Equal(5, scene.tipler.transform.position.x, 2);
		Assert.Equal(0, GameManager.instance.timeFactor);
		Assert.True(next);
		scene.tipler.EndHappyEnding();
		Assert.Equal(1, GameManager.instance.timeFactor);

		scene.tipler.EnableMagnet(true);
		Assert.True(scene.tipler.magnetCollider.enabled && scene.tipler.isMagnetOn);
		scene.tipler.EnableMagnet(false);
		Assert.False(scene.tipler.magnetCollider.enabled);
	}

	[Fact]
	public void AReactionLastsItsGameTimeAndWaitsWhileTimeIsFrozen()
	{
		Scene scene = Scene.Build();
		Animator animator = scene.tipler.GetComponent<Animator>();
		// The flag is still on at 1.9 s, survives 3 s of frozen time, and is off 0.2 s after time
		// resumes. So the reaction lasts between 1.9 and 2.1 s of game time, and wall time spent
		// frozen does not count.
		TiplerUI.instance.BurnHead();
		Scene.Wait(1.9f);
		Assert.True(animator.GetBool("headBurning"));
		GameManager.instance.timeFactor = 0;
		Scene.Wait(3);
		Assert.True(animator.GetBool("headBurning"));
		GameManager.instance.timeFactor = 1;
		Scene.Wait(0.2f);
		Assert.False(animator.GetBool("headBurning"));
	}

	[Fact]
	public void CameraFollowsTheRunnerZoomsForCloseUpAndCutsceneAndShakes()
	{
		Scene scene = Scene.Build();
		Camera camera = Camera.main;
		Transform rig = CameraFollow.instance.transform;
		scene.Click("Play");
		Scene.Wait(2);
		// After 2 s of running, the rig stays level and up to one unit behind the runner, with the
		// default view size of 16.5.
		Assert.InRange(scene.tipler.transform.position.x - rig.position.x, 0, 1);
		Assert.InRange(rig.position.y, -0.1f, 0.1f);
		Assert.Equal(16.5f, camera.orthographicSize, 2);

		CameraFollow.instance.EnableCloseUp(true);
		Scene.Wait(0.5f);
		// Close-up eases the view to size 5 within half a second, and the cutscene eases it to 15.
		Assert.Equal(5, camera.orthographicSize, 2);
		CameraFollow.instance.EnableCloseUp(false);
		CameraFollow.instance.EnableCutscene(true);
		Scene.Wait(0.5f);
		Assert.Equal(15, camera.orthographicSize, 2);

		GameManager.instance.cameraShake.DoShake(1, 1);
		float most = 0;
		// Samples every frame for 50 frames and keeps the camera's largest local offset, which
		// must be noticeable but below one unit.
		for (int i = 0; i < 50; i++)
		{
			Scene.Wait(Scene.FrameLength);
			most = Mathf.Max(most, camera.transform.localPosition.magnitude);
		}
		Assert.InRange(most, 0.01f, 1);
	}
}
